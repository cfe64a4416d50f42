using System;

namespace BCF_Manager
{
    public class DockConstants
    {
        public const string Name = "JaltaTra BCF Manager";
        /// <summary>
        /// The dock pane id; ShowHideDockCommand uses it to find the registered pane.
        /// </summary>
        public static readonly Guid Id = new Guid("{4DCE8CC8-E624-480B-B021-039F9A7BA27E}");

        public const string IDSPaletteName = "JaltaTra IDS specifications palette"; // DO NOT BREAK saved state (the IDs below are the keys to lookup the dock state)
        public static readonly Guid IDSPaletteId = new Guid("{F335BEF1-4744-40EA-BA9D-E1B71D02EF69}");
    }
}
