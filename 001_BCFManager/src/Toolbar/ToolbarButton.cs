/*
 * Pairs a Windows Forms toolbar button with the name of its icon.
 */
using System.Windows.Forms;

namespace Toolbar
{
    internal struct ToolbarButton
    {
        public string iconName;
        public ToolStripButton control;
        public ToolbarButton(ToolStripButton button, string icon)
        {
            iconName = icon;
            control = button;
        }
    }
}
