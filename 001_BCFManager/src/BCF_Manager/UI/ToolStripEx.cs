using System;
using System.Drawing;
using System.Windows.Forms;

namespace BCF_Manager
{
    /// <summary>
    /// Tool bar of the docked main window: the first click on an inactive window runs the button
    /// instead of only activating the window.
    /// </summary>
    public class ToolStripEx : ToolStrip
    {
        private const int WM_MOUSEACTIVATE = 0x21;
        private const int MA_ACTIVATE = 1;
        private const int MA_ACTIVATEANDEAT = 2;

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr)MA_ACTIVATEANDEAT)
            {
                m.Result = (IntPtr)MA_ACTIVATE;
            }
        }
    }

    /// <summary>
    /// Renderer of the main tool bar: no border line on the transparent bar, and the drop-down
    /// arrows drawn in the item's text colour (grey when disabled).
    /// </summary>
    internal class toolstripArrowRenderer : ToolStripSystemRenderer
    {
        // The bar is transparent: the window shows through (the system renderer would fill it
        // with the transparent colour, which Mono draws black). Its drop-downs are drawn as the
        // other menus.
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
                base.OnRenderToolStripBackground(e);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
                base.OnRenderToolStripBorder(e);
        }

        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            e.ArrowColor = e.Item.Enabled ? e.Item.ForeColor : SystemColors.GrayText;
            base.OnRenderArrow(e);
        }
    }

    /// <summary>Renderer of the viewpoint tool bar: neither background nor border, so the header panel shows through.</summary>
    internal class tsViewpointManagementRenderer : ToolStripSystemRenderer
    {
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
