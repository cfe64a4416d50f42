/*
 * A double-buffered control that paints an image centred over its background colour. The image is
 * scaled either to cover the whole client area or to fit inside it, and the control repaints
 * whenever the image, size mode or size changes. It also attaches tooltip text through its own
 * ToolTip component and declares a nested tool descriptor holding an icon, tooltip, state flags
 * and bounds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BCF_Manager
{
    public sealed class UcPictureBoxWithTools : Control
    {
        #region Nested classes

        /// <summary>
        /// Describes one tool icon with its tooltip, enabled and visible state, and bounds; new
        /// tools start enabled and visible.
        /// </summary>
        private class PictureTool
        {
            public int UniqueId { get; private set; }
            public Image IconImage { get; set; }
            public string Tooltip { get; set; }
            public bool Enabled { get; set; }
            public bool Visible { get; set; }
            public Rectangle Bounds { get; set; }

            public PictureTool(Image iconImage, string tooltip)
            {
                this.IconImage = iconImage;
                this.Tooltip = tooltip;
                this.Enabled = true;
                this.Visible = true;
                // The icon's hash fills the upper bits and the low 16 bits of this instance's hash
                // fill the lower bits; a null icon throws here.
                this.UniqueId = (iconImage.GetHashCode() << 16 | this.GetHashCode() & 0xffff);
            }
        }

        /// <summary>
        /// Zoom scales by the larger ratio, so the image covers the control and may be cropped;
        /// MinScale scales by the smaller ratio, so the whole image fits.
        /// </summary>
        public enum ImageSizeMode
        {
            MinScale,
            Zoom,
        }
        #endregion

        public UcPictureBoxWithTools()
        {
            this.InitializeComponent();
            // Double buffering avoids flicker, since each paint clears the control before drawing
            // the image.
            this.DoubleBuffered = true;
        }

        #region Properties

        public Image Image
        {
            get
            {
                return this.mImage;
            }
            set
            {
                // The control keeps only the reference and never disposes it.
                this.mImage = value;
                this.Invalidate();
            }
        }

        public ImageSizeMode SizeMode
        {
            get
            {
                return this.mSizeMode;
            }
            set
            {
                if (this.mSizeMode != value)
                {
                    this.mSizeMode = value;
                    this.Invalidate();
                }
            }
        }

        public string Tooltip
        {
            get
            {
                return this.mTooltip;
            }
            set
            {
                this.mTooltip = value;
                // Passing force applies the text even when the ToolTip's Tag is null.
                this.SetTooltip(true);
            }
        }
        #endregion

        #region Event handling

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            pe.Graphics.FillRectangle(new SolidBrush(this.BackColor), this.ClientRectangle);
            if (this.Image != null)
            {
                var hScale = (float)this.Width / (float)this.Image.Width;
                var vScale = (float)this.Height / (float)this.Image.Height;
                // Example: a 176x105 control and a 352x105 image give scales of 0.5 and 1. Zoom
                // uses 1 and draws 352x105 at left -88, which crops the sides. MinScale uses 0.5
                // and draws 176x52.5 at top 26.25.
                var scale = Math.Max(hScale, vScale);
                if (this.SizeMode == UcPictureBoxWithTools.ImageSizeMode.MinScale)
                {
                    scale = Math.Min(hScale, vScale);
                }
                var scaledImageWidth = scale * this.Image.Width;
                var scaledImageHeight = scale * this.Image.Height;
                var imageLeft = (this.Width - scaledImageWidth) / 2;
                var imageTop = (this.Height - scaledImageHeight) / 2;
                pe.Graphics.DrawImage(this.Image, imageLeft, imageTop, scaledImageWidth, scaledImageHeight);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The scale depends on the control's size, so every resize needs a repaint.
            this.Invalidate();
        }

        #endregion

        private void SetTooltip(bool force = false)
        {
            // Without force, the tooltip is only refreshed while the ToolTip's Tag is set;
            // applying it clears Tag again.
            if (!force && this.toolTipController.Tag == null)
                return;
            this.toolTipController.SetToolTip(this, this.Tooltip);
            this.toolTipController.Tag = null;
        }

        #region Member variables

        private ImageSizeMode mSizeMode = ImageSizeMode.Zoom;
        private Image mImage;
        private string mTooltip;

        #endregion

        #region Designer

        System.ComponentModel.IContainer components;
        private ToolTip toolTipController;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTipController = new ToolTip(this.components);
            this.SuspendLayout();
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
