/*
 * Event data holding a list of ItemData and six boolean flags for the red, yellow and green
 * favorites sets.
 */
using System.Collections.Generic;

namespace BCF_Manager
{
    internal class RightClickEventData
    {
        public List<ItemData> ItemData { get; set; }

        public bool AllInFavoritesSetRed { get; set; }
        public bool AllInFavoritesSetYellow { get; set; }
        public bool AllInFavoritesSetGreen { get; set; }

        public bool NoneInFavoritesSetRed { get; set; }
        public bool NoneInFavoritesSetYellow { get; set; }
        public bool NoneInFavoritesSetGreen { get; set; }

        /// <summary>
        /// All six flags start true, so each stays true unless the code filling this object sets it
        /// to false.
        /// </summary>
        public RightClickEventData()
        {
            AllInFavoritesSetRed = true;
            AllInFavoritesSetYellow = true;
            AllInFavoritesSetGreen = true;

            NoneInFavoritesSetRed = true;
            NoneInFavoritesSetYellow = true;
            NoneInFavoritesSetGreen = true;
        }
    }
}
