/*
 * Pairs a Windows Forms menu item with an icon name string in one small value type.
 */
using System.Windows.Forms;

namespace MenuIcons
{
    // control represents the ToolStripItem itself
    internal struct MenuItemIcon
    {
        public string iconName;
        public ToolStripMenuItem control; 
        /// <summary>
        /// Copies of this struct still refer to the same menu item object.
        /// </summary>
        public MenuItemIcon( ToolStripMenuItem menuItem, string icon)
        {
            iconName = icon;
            control = menuItem;
        }
    }
}
