using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BCF_Manager;

namespace BCF_Manager
{
	internal static class IDSPaletteVisibilityHandler
    {
		/// <summary>
		/// Requested visibility of the IDS palette.
		/// </summary>
		public enum Visibility
		{
			Visible,
			Hidden,
			Toggle,
		}

		/// <summary>
		/// Handles the opening and closing of the IDS palette.
		/// </summary>
		public static void Execute(UIApplication app, Visibility newVisibility)
		{
			// Nothing happens while the palette pane does not exist.
			var idsPalette = ApplicationCommand.GetDockablePane(DockConstants.IDSPaletteId);
			if (idsPalette == null)
			{
				return;
			}

			var oldVisibility = idsPalette.IsShown() ? Visibility.Visible : Visibility.Hidden;
			// Toggle never equals the current state, so it always goes on to flip the palette.
			if (newVisibility == oldVisibility)
			{
				return;
			}

			if (newVisibility == Visibility.Hidden || (newVisibility == Visibility.Toggle && oldVisibility == Visibility.Visible))
			{
				idsPalette.Hide();
			}
			else if (newVisibility == Visibility.Visible || (newVisibility == Visibility.Toggle && oldVisibility == Visibility.Hidden))
			{
				// Zoom is applied and the open is tracked before the palette is shown.
				ApplicationCommand.IDSPaletteView.ApplyZoomLevel();
				SharedAnalytics.TrackEvent("IDS", "PaletteOpened"); // Track IDS palette open

				idsPalette.Show();
			}
		}
	}
}
