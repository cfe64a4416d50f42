/*
 * Stores ViewpointCreationMode as one Int32 field in an extensible storage schema with a fixed
 * GUID. The schema is built on first use if Revit does not know it yet.
 */
using System;
using System.Linq;

using Autodesk.Revit.DB.ExtensibleStorage;

namespace BCF_Manager.Revit
{
	public class ProjectSettingsVersion1 : IProjectSettingsData
	{
		/// <summary>
		/// This GUID identifies the stored data; changing it leaves data in existing documents
		/// unreachable.
		/// </summary>
		private static readonly Guid SchemaVersionId = new Guid("BD6899EC-5A27-4360-8F85-DFECAC2DFD03");

		/// <summary>
		/// The field name is part of the schema, so renaming it breaks reading under the same GUID.
		/// </summary>
		private static readonly string ViewpointCreationModeName = "ViewpointCreationMode"; // Do not localize.

		public ViewpointCreationMode ViewpointCreationMode { get; set; }

		public void ResetToDefaults()
		{
			ViewpointCreationMode = ViewpointCreationMode.SurveyPointBase;
		}

		public Schema GetSchema()
		{
			Schema sSchema = Schema.Lookup(SchemaVersionId);
			if (sSchema == null)
			{
				SchemaBuilder sSchemaBuilder = new SchemaBuilder(SchemaVersionId);
				sSchemaBuilder.SetSchemaName(nameof(ProjectSettingsVersion1));
				sSchemaBuilder.AddSimpleField(ViewpointCreationModeName, typeof(Int32));
				sSchema = sSchemaBuilder.Finish();
			}
			return sSchema;
		}

		public void LoadFrom(Entity entity)
		{
			Int32 index = entity.Get<Int32>(ViewpointCreationModeName);

			// A stored number that matches no enum value is ignored, so the value set by
			// ResetToDefaults stays.
			if (Enum.GetValues(typeof(ViewpointCreationMode)).Cast<Int32>().Contains(index))
				ViewpointCreationMode = (ViewpointCreationMode)index;
		}

		public void SaveInto(Entity entity)
		{
			entity.Set<Int32>(ViewpointCreationModeName, (Int32)ViewpointCreationMode);
		}
	}
}
