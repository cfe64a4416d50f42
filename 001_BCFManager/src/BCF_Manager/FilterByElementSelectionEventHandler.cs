using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BCF_Manager
{
	/// <summary>
	/// Narrows the IDS palette to the IFC classes of the selected elements' categories.
	/// </summary>
	public class FilterByElementSelectionEventHandler : IExternalEventHandler
	{
		/// <summary>
		/// IFC class names by Revit category, filled by a temporary IFC export.
		/// </summary>
		private IReadOnlyDictionary<BuiltInCategory, string> _ifcClassByCategory;

		public void Execute(UIApplication? uiApp)
		{
			// A null selection does not count as empty and reaches the lookup below.
			var selection = uiApp?.ActiveUIDocument?.Selection?.GetElementIds();

			// If the selection is empty, or the palette is filtered by model selection, clear IFC Classes.
			if (selection?.Count == 0 || ApplicationCommand.IDSPaletteView.ViewModel.IsFilteredByModelSelection)
			{
				ApplicationCommand.IDSPaletteView.ViewModel.FilterByIFCClasses = Array.Empty<string>();
				return;
			}

			// Reached only with a non-empty selection, so an active document is expected here.
			var doc = uiApp.ActiveUIDocument.Document;

			LoadIFCClassMap(doc);

			try
			{
				var builtInCategoriesType = typeof(BuiltInCategory);
				// Categories outside BuiltInCategory are dropped, and so are categories with no
				// mapped IFC class.
				var ifcClasses = selection.Select((eid) => (int)doc.GetElement(eid).Category.Id.Value)
					.Where((cat) => Enum.IsDefined(builtInCategoriesType, cat))
					.Distinct()
					.Cast<BuiltInCategory>()
					.ToList()
					.Select((cat) => _ifcClassByCategory.TryGetValue(cat, out string? ifcClass) ? ifcClass : string.Empty)
					.Where((ifcClass) => !string.IsNullOrWhiteSpace(ifcClass))
					.Distinct()
					.ToList();

				// Errors while reading elements or categories leave the current filter unchanged.
				ApplicationCommand.IDSPaletteView.ViewModel.FilterByIFCClasses = ifcClasses;
			}
			catch (Exception) { }
		}

		public string GetName()
		{
			return $"BCFManager.Revit.{nameof(FilterByElementSelectionEventHandler)}";
		}

		/// <summary>
		/// Get IFC classes by BuiltInCategories, by exporting through a custom IFC exporter server.
		/// </summary>
		private void LoadIFCClassMap(Document doc)
		{
			// The map is built once; an empty result is retried on the next call.
			if (_ifcClassByCategory?.Count > 0)
			{
				return;
			}

			if (ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.IFCExporterService) is SingleServerService svc)
			{
				try
				{
					// remember the current IFC export server
					var currentServerId = svc.GetActiveServerId();

					// register IFC Category Class exporter as new IFC exporter server
					var exporter = new IFCCategoryClassExporter();
					// The custom exporter becomes the active IFC server only for this one export.
					svc.AddServer(exporter);
					var tempFilePath = string.Empty;
					try
					{
						svc.SetActiveServer(exporter.GetServerId());

						// export a temporary file using the custom IFC exporter
						using var trans = new Autodesk.Revit.DB.Transaction(doc, "IFCCategoryClassExporter");
						// Changes made during the export are rolled back so the document stays
						// unmodified.
						trans.Start();
						tempFilePath = Path.GetTempFileName();
						doc.Export(Path.GetDirectoryName(tempFilePath), Path.GetFileName(tempFilePath), new IFCExportOptions()
						{
							FileVersion = IFCVersion.IFC2x3CV2,
						});
						trans.RollBack();

						// The map comes from the exporter's own record of classes, not from the
						// exported file.
						_ifcClassByCategory = exporter.IFCClassByCategory;
					}
					finally
					{
						// resume the original IFC exporter
						svc.SetActiveServer(currentServerId);
						// The previous server is restored before the custom one is removed, also
						// when the export throws.
						svc.RemoveServer(exporter.GetServerId());

						// temp file clean up
						if (File.Exists(tempFilePath))
						{
							File.Delete(tempFilePath);
						}
					}
				}
				catch (Exception) { }
			}
		}
	}
}
