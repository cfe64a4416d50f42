using System.Windows.Forms;

namespace MenuIcons
{
    // control represents the ToolStripItem itself
    internal struct MenuItemIcon
    {
        /// <summary>
        /// Struct copies share the same ToolStripMenuItem reference; reassigning control affects
        /// one copy only.
        /// </summary>
        public string iconName;
        public ToolStripMenuItem control; 
        public MenuItemIcon( ToolStripMenuItem e, string g)
        {
            iconName = g;
            control = e;
        }
    }
}
