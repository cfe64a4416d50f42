using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace BCF_Manager
{
    /// <summary>
    /// Flat button with custom hover and press colours. It draws a one-pixel border while hovered
    /// or in the designer, and its Text is always empty.
    /// </summary>
    class ToolButton : Button
    {
        private bool ShowBorder { get; set; } 

        public ToolButton()
        {
            // set flat style and a couple of states to determine
            // custom colors for buttons and a custom border color
            FlatAppearance.BorderSize = 0;
            FlatAppearance.BorderColor = Color.FromArgb(0x56, 0x9d, 0xe5);
            FlatAppearance.CheckedBackColor = Color.FromArgb(0xd9,0xeb,0xfc);
            FlatAppearance.MouseDownBackColor = Color.FromArgb(0xd9,0xeb,0xfc);
            FlatAppearance.MouseOverBackColor = Color.FromArgb(0xeb, 0xf4, 0xfc);
            // I don't really want flat style, but haven't found a better way to 
            // minimize the hot area of the button.. this is the only style that works
            FlatStyle = FlatStyle.Flat;
        }

        // don't show that dotted line that signifies that the button has focus.. 
        // we do that for hot tracking purposes.
        protected override bool ShowFocusCues
        {
            get { return !ShowBorder; }
        }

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

        protected override void OnPaint(PaintEventArgs e)
        {
            // focus is shown if appropriate
            base.OnPaint(e);

            // should show the border if the control has focus, or if we're in design mode
            // (otherwise you can't make out button borders on forms where the button visual
            // style is set to something other than flat).
            if (DesignMode || ShowBorder)
            {
                var p = new Pen(FlatAppearance.BorderColor, 1);
                // One pixel smaller than the control so the right and bottom edges stay inside the
                // client area.
                var r = new Rectangle(0, 0, Size.Width - 1, Size.Height - 1);
                e.Graphics.DrawRectangle(p, r);
            }
        }

        #region browsable/designer settings
        /// <summary>
        /// Hidden from the designer, and any assigned text is discarded, so the button never shows
        /// a caption.
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            get
            {
                return String.Empty; // text has no meaning in this context.
            }
            set
            {
                base.Text = String.Empty; // text has no meaning in this context.
            }
        }
        [Browsable(false)]
        public override ContentAlignment TextAlign
        {
            get
            {
                return base.TextAlign;
            }
            set
            {
                base.TextAlign = value;
            }
        }
        #endregion
    }
}
