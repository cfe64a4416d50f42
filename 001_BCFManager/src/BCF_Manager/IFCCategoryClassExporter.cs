/*
 * Registered as an IFC exporter server, but instead of writing IFC, ExportIFC builds a map from
 * each built-in Revit category to the IFC entity name given by a category mapping template. The
 * map lives in a static field, so every instance exposes the result of the most recent export.
 * IFCClassByCategory is empty until an export has run through this server.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.IFC;
using System.Collections.Generic;

namespace BCF_Manager
{
	class IFCCategoryClassExporter : IExporterIFC, IExternalServer
	{
		private readonly Guid _serverId = new Guid("963809cd-6cd6-4e7b-81bb-8ff0570eaefb");

		public IReadOnlyDictionary<BuiltInCategory, String> IFCClassByCategory => _ifcClassByCategory;

		static Dictionary<BuiltInCategory, String> _ifcClassByCategory = new Dictionary<BuiltInCategory, string>();

		public Guid GetServerId()
		{
			return _serverId;
		}
		public ExternalServiceId GetServiceId()
		{
			return ExternalServices.BuiltInExternalServices.IFCExporterService;
		}

		public String GetName()
		{
			return nameof(IFCCategoryClassExporter);
		}
		public String GetVendorId()
		{
			return "PRIVIVEX";
		}
		public String GetDescription()
		{
			return "PRIVIVEX";
		}

		public void ExportIFC(Document document, ExporterIFC exporter, View filterView)
		{
			// Cleared first so readers see an empty map if creating the template or its table
			// throws.
			_ifcClassByCategory.Clear();

			var template = IFCCategoryTemplate.Create(document, "kubusdefault");
			var mappingTable = template.GetCategoryMappingTable(document);

			// Categories that throw or do not exist in the document are dropped. Each remaining
			// category takes the first mapping entry whose category or subcategory name equals its
			// name. Entries without a mapping value are left out.
			_ifcClassByCategory = Enum.GetValues(typeof(BuiltInCategory))
				.OfType<BuiltInCategory>()
				.Select(builtInCategory =>
				{
					try
					{
						var category = Category.GetCategory(document, builtInCategory);
						return category != null ? new { builtInCategory, name = category.Name } : null;
					}
					catch
					{
						return null;
					}
				})
				.Where(x => x?.name != null)
				.Select(x =>
				{
					try
					{
						var found = mappingTable.FirstOrDefault(item =>
						item.Key.CategoryName == x.name ||
						item.Key.SubCategoryName == x.name);

						return found.Value != null ? new { x.builtInCategory, export = found.Value?.IFCEntityName } : null;

					}
					catch
					{
						return null;
					}
				})
				.Where(x => x != null)
				.ToDictionary(x => x.builtInCategory, x => x.export);
		}

		/// <summary>
		/// Splits "Entity.Type" into its two parts: "IfcWall.STANDARD" gives "IfcWall" and
		/// "STANDARD". Without a dot, the whole string is the entity and the type is empty. Parts
		/// after the second are ignored.
		/// </summary>
		private static void ExportEntityAndPredefinedType(string symbolClassName, out string exportEntity, out string predefinedTypeStr)
		{
			exportEntity          = symbolClassName;
			predefinedTypeStr     = string.Empty;

			if (! string.IsNullOrEmpty(symbolClassName))
			{
				string[] subStrings  = symbolClassName.Split(new char[] {'.'}, StringSplitOptions.RemoveEmptyEntries);
				if (subStrings.Length > 1)
				{
					exportEntity         = subStrings[0].Trim();
					predefinedTypeStr    = subStrings[1].Trim();
				}
			}
		}
	}
}
