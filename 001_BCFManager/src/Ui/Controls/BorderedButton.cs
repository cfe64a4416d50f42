/*
 * Makes a flat button with no visible border by default and a light blue fill on hover and press.
 * It draws its own one-pixel border only while the pointer is over it or in the designer. Mouse
 * enter and leave set the flag that both OnPaint and ShowFocusCues read, so focus cues are hidden
 * while the button is hovered. Text always reads as empty, any assigned text is replaced with an
 * empty string, and both Text and TextAlign are hidden from the property grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ui.Controls
{
    class BorderedButton : System.Windows.Forms.Button
    {
        public BorderedButton()
        {
            {
                this.FlatAppearance.BorderColor = Color.FromArgb(86, 157, 229);
                // Border size 0 hides the built-in flat border, but OnPaint still uses the colour
                // set above for its own rectangle.
                this.FlatAppearance.BorderSize = 0;
                this.FlatAppearance.CheckedBackColor = Color.FromArgb(217, 235, 252);
                this.FlatAppearance.MouseDownBackColor = Color.FromArgb(217, 235, 252);
                this.FlatAppearance.MouseOverBackColor = Color.FromArgb(235, 244, 252);
                this.FlatStyle = FlatStyle.Flat;
            }
        }
        protected override bool ShowFocusCues
        {
            get
            {
                return !this.ShowBorder;
            }
        }
        private bool ShowBorder;
        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            this.ShowBorder = true;
        }
        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            this.ShowBorder = false;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.DesignMode || ShowBorder)
            {
                Pen pen = new Pen(this.FlatAppearance.BorderColor, 1);
                // Width and height minus one keep the right and bottom edges of the rectangle
                // inside the client area.
                Rectangle rect = new Rectangle(0, 0, this.Size.Width - 1, this.Size.Height - 1);
                e.Graphics.DrawRectangle(pen, rect);
            }
        }
        [
        Browsable(false)
        ]
        public override string Text
        {
            get
            {
                return String.Empty;
            }
            set
            {
                base.Text = String.Empty;
            }
        }
        [
        Browsable(false)
        ]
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
    }
}
