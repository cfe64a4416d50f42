using System.Collections.Generic;

namespace BCF_Manager
{
    /// <summary>
    /// Case-insensitive, underscore-aware comparer for <see cref="BC_ListItem"/> labels.
    /// </summary>
    internal class BC_ListItem_UnderscoreAwareComparer : IComparer<BC_ListItem>
    {
        /// <inheritdoc />
        public int Compare(BC_ListItem x, BC_ListItem y)
        {
            // A null item or a null label is compared as an empty label.
            return StringHelpersW.CompareUnderscoreAwareCI(x?.Label ?? string.Empty, y?.Label ?? string.Empty);
        }
    }
}
