/*
 * Flips the IDS palette between shown and hidden whenever the external event that start-up creates
 * for this handler is raised.
 */
using Autodesk.Revit.UI;

namespace BCF_Manager
{
    internal class ToggleIDSPaletteEventHandler : IExternalEventHandler
    {
		public void Execute(UIApplication app)
		{
			IDSPaletteVisibilityHandler.Execute(app, IDSPaletteVisibilityHandler.Visibility.Toggle);
		}

		public string GetName()
		{
			return $"BCFManager.Revit.{nameof(ToggleIDSPaletteEventHandler)}";
		}
    }
}
