using System;

namespace BCF_Manager
{
    /// <summary>
    /// Pane identifiers must stay fixed; Revit keys the registered panes and their saved layout by
    /// these GUIDs.
    /// </summary>
    internal static class DockConstants
    {
        // BCF Manager dockable pane ID, GUID
        public static readonly Guid Id = new Guid("777ec4d9-fb18-467e-9cd2-542a3ededc0d");

        // IDS Palette dockable pane ID, GUID
        public static readonly Guid IDSPaletteId = new Guid("539F81F4-B444-45C6-9CA6-7CD7BFF2E754");
    }
}
