/*
 * Draws a one-pixel frame over a standard combo box after each native paint, plus a divider beside
 * the drop-down button. The frame uses the focus colour while the control has focus and the border
 * colour otherwise. Gaining or losing focus invalidates the control so the frame is redrawn in the
 * matching colour. Mouse enter and leave toggle a flag that hides focus cues while the pointer is
 * over the box.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ui.Combo
{
    class BorderedComboBox : ComboBox
    {
        private Color Fc;
        private Color Bc;
        private bool ShowBorder;
        private const int WM_PAINT = 0xf;
        private int buttonWidth;
        public Color BorderColor
        {
            get
            {
                return Fc;
            }
            set
            {
                Fc = value;
            }
        }
        public Color FocusColor
        {
            get
            {
                return Bc;
            }
            set
            {
                Bc = value;
            }
        }
        public BorderedComboBox()
        {
            {
                // The divider is placed one system scroll-bar arrow width from the right edge,
                // which is taken as the width of the drop-down button.
                buttonWidth = SystemInformation.HorizontalScrollBarArrowWidth;
                this.FocusColor = Color.FromArgb(0, 120, 215);
            };
            this.BorderColor = Color.FromArgb(122, 122, 122);
        }
        protected override void WndProc(ref Message m)
        {
            // Base painting runs first so the frame drawn below lands on top of the native drawing
            // instead of being painted over.
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT)
            {
                Graphics g = Graphics.FromHwnd(this.Handle);
                Pen p = new Pen(this.Focused ? FocusColor : this.BorderColor, 1);
                g.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1);
                // With Popup style the divider moves one pixel further left; for example, width
                // 121 and arrow width 17 put the line at x 103 instead of 104.
                int withoutIndicator = (this.FlatStyle == FlatStyle.Popup) ? 1 : 0;
                g.DrawLine(p, this.Width - buttonWidth - withoutIndicator, 0, this.Width - buttonWidth - withoutIndicator, this.Height);
                p.Dispose();
                g.Dispose();
            }
        }
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            this.Invalidate();
        }
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.Invalidate();
        }
        protected override bool ShowFocusCues
        {
            get
            {
                return !this.ShowBorder;
            }
        }
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.ShowBorder = true;
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.ShowBorder = false;
        }
    }
}
