/*
 * Modal window that shows one large snapshot image stretched to fill its client area, taken either
 * from a file or from an image the caller passes in. The constructor restores the last position
 * and size from Globals, and closing stores them back and saves the settings. Clicking the picture
 * closes the dialog, and Escape closes it through the designer's cancel button.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BCF_Manager
{
    partial class DlgZoom : Form
    {
        public DlgZoom()
        {
            InitializeComponent();
            TranslateCaptions();

            // Position and size come from Globals before the first resize, so the picture is sized
            // against the restored client area.
            Location = new Point(Globals.iZoomScreenPosX, Globals.iZoomScreenPosY);
            Width = Globals.iZoomScreenSizeX;
            Height = Globals.iZoomScreenSizeY;

            ResizeToMax();
        }

        public void TranslateCaptions()
        {
            this.Text = "JaltaTra BCF Manager - " + PRIVIVEX.Localization.GetText(Globals.GUI_BIG_SNAPSHOT);
            toolTip1.SetToolTip(pictPreview, PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_RESIZE_CLICK));
        }

        private void ResizeToMax()
        {
            pictPreview.Width = ClientSize.Width;
            pictPreview.Height = ClientSize.Height;
        }

        public void ShowForm(String sTempPicturePath)
        {
            try
            {
                // The file name is the given folder path with Globals.FILE_SNAPSHOT appended, so
                // the path must already end with a separator.
                using (FileStream sBmp = new FileStream(sTempPicturePath + Globals.FILE_SNAPSHOT, FileMode.Open, FileAccess.Read))
                using (Image source = Image.FromStream(sBmp))
                {
                    // The image is copied into a new Bitmap because an image from Image.FromStream
                    // needs its stream to stay open; the copy outlives the disposed stream and
                    // source.
                    pictPreview.Image = new Bitmap(source);
                    pictPreview.Invalidate();
                }
            }
            catch (Exception x)
            {
                // Any failure is only reported, and the dialog still opens, possibly with no
                // image.
                Globals.HandleException(x);
            }
            ShowDialog();
        }

        public void ShowForm(Image bigImage)
        {
            // The caller's image is shown as is, without a copy.
            pictPreview.Image = bigImage;
            pictPreview.Invalidate();
            ShowDialog();
        }

        private void DlgZoom_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Persisting here lets the next constructor reopen the dialog at the same place and
            // size.
            Globals.iZoomScreenPosX = this.Location.X;
            Globals.iZoomScreenPosY = this.Location.Y;
            Globals.iZoomScreenSizeX = this.Size.Width;
            Globals.iZoomScreenSizeY = this.Size.Height;
            Globals.SaveSettings();
        }

        private void DlgZoom_Resize(object sender, EventArgs e)
        {
            ResizeToMax();
        }

        private void pictPreview_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void DlgZoom_Shown(object sender, EventArgs e)
        {
            Globals.SetFormLocation(this);
        }
    }
}
