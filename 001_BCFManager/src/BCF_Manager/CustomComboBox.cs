using System;
using System.Windows.Forms;
using System.Drawing;

namespace BCF_Manager
{
    /// <summary>
    /// ComboBox that paints its own one-pixel border, plus a divider before the drop-down button,
    /// after every WM_PAINT.
    /// </summary>
    class CustomComboBox : ComboBox
    {
        const int WM_PAINT = 0x000F;

        public Color BorderColor { get; set; }
        public Color FocusColor { get; set; }
        private bool ShowBorder { get; set; }
        
        /// <summary>
        /// Read once when the instance is created, so a later change to the system metric is not
        /// picked up.
        /// </summary>
        private int buttonWidth = SystemInformation.HorizontalScrollBarArrowWidth;

        public CustomComboBox()
        {
            BorderColor = Color.FromArgb(0x7a, 0x7a, 0x7a);
            FocusColor = Color.FromArgb(0x00, 0x78, 0xd7); // based on textbox other colors
        }

        /// <summary>
        /// The base call must come first, or the default painting would cover the lines drawn here.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // call default painting first
            base.WndProc(ref m);

            // draw borders
            if (m.Msg == WM_PAINT)
            {
                // The colour follows Focused, and the focus handlers below invalidate so that the
                // border is repainted when focus changes.
                using (var graphics = Graphics.FromHwnd(Handle))
                using (var pen = new Pen(Focused ? this.FocusColor : this.BorderColor))
                {
                    // borders
                    graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);

                    // complete the right-side borders that are removed when FlatStyle is set to something other than system
                    int offset = FlatStyle == FlatStyle.Popup ? 1 : 0;

                    // the division line between where you can type and the combo button
                    graphics.DrawLine(pen, Width - buttonWidth - offset, 0, Width - buttonWidth - offset, Height);
                }

            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // to redraw borders with different color
            this.Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // to redraw borders with different color
            this.Invalidate();
        }

        // don't show that dotted line that signifies that the button has focus.. 
        // we do that for hot tracking purposes.
        protected override bool ShowFocusCues
        {
            get { return !ShowBorder; }
        }

        /// <summary>
        /// ShowBorder only tracks hover here, and it only affects the focus cues.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            ShowBorder = true;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ShowBorder = false;
        }
    }
}
