/*
 * Keeps project settings in Revit extensible storage. OnStartup subscribes to view activation.
 * Whenever the active view moves to a different document, each persistable setting is reset to its
 * defaults and reloaded from that document's DataStorage element. SaveIntoDocument writes every
 * setting inside one transaction, creating a DataStorage element for a schema that has none.
 * OnShutdown removes the subscription OnStartup added.
 */
using System;
using System.Linq;

using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace BCF_Manager.Revit
{
	static class PersistentStorageMgr
	{
		public static Result OnStartup(UIControlledApplication application)
		{
			application.ViewActivated += Application_OnViewActivated;

			return Result.Succeeded;
		}

		public static Result OnShutdown(UIControlledApplication application)
		{
			application.ViewActivated -= Application_OnViewActivated;

			return Result.Succeeded;
		}

		private static void Application_OnViewActivated(object sender, ViewActivatedEventArgs e)
		{
			// Switching views inside the same document does not reload, so in-memory changes
			// survive.
			if (e.PreviousActiveView?.Document?.Equals(e.CurrentActiveView?.Document) == true)
				return;

			if (e.CurrentActiveView?.Document != null)
				LoadFromDocument(e.CurrentActiveView.Document);
		}

		private static void LoadFromDocument(Autodesk.Revit.DB.Document revitDocument)
		{
			if (revitDocument.IsFamilyDocument ||
				revitDocument.IsLinked || revitDocument.IsDetached)
				return;

			foreach (var projectSettings in ProjectSettings.GetPersistableSettings())
			{
				// Reset first so a document with no stored entity does not keep the previous
				// document's values.
				projectSettings.ResetToDefaults();

				var sSchema = projectSettings.GetSchema();
				var sDataStorage = GetDocumentDataStorage(revitDocument, sSchema);
				var sEntity = sDataStorage?.GetEntity(sSchema);
				if (sEntity != null)
					projectSettings.LoadFrom(sEntity);
			}
		}

		public static void SaveIntoDocument(Autodesk.Revit.DB.Document revitDocument)
		{
			if (revitDocument == null)
				return;

			if (revitDocument.IsFamilyDocument ||
				revitDocument.IsLinked || revitDocument.IsDetached ||
				revitDocument.IsReadOnly)
				return;
			
			var transaction = new Autodesk.Revit.DB.Transaction(revitDocument, "BCFManager Persist Project Settings");
			try 
			{
				transaction.Start();
            
				foreach (var projectSettings in ProjectSettings.GetPersistableSettings())
				{
					var schema = projectSettings.GetSchema();
               
					// A separate DataStorage element is created for each setting whose schema is
					// not stored yet.
					var dataStorage = GetDocumentDataStorage(revitDocument, schema) ?? DataStorage.Create(revitDocument);

					var entity = new Entity(schema);
					projectSettings.SaveInto(entity);

					dataStorage.SetEntity(entity);
				}

				transaction.Commit();
			}
			catch (Exception)
			{
				if (transaction.HasStarted())
					transaction.RollBack();
			}
		}

		private static DataStorage GetDocumentDataStorage(Autodesk.Revit.DB.Document revitDocument, Schema schemaFor)
		{
			var collector = new Autodesk.Revit.DB.FilteredElementCollector(revitDocument);

			collector.OfClass(typeof(DataStorage));

			var documentSettingsStorageList = collector
				.Cast<DataStorage>()
				.Where(ds =>
				{
					var entity = ds.GetEntity(schemaFor);
					return (entity != null && entity.IsValid());
				})
				.ToList();

			// When several elements hold the schema, the first one found is used.
			if (documentSettingsStorageList.Count == 0)
				return null;

			return documentSettingsStorageList[0];
		}
	}
}
