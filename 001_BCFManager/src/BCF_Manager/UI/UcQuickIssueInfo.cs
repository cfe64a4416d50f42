/*
 * Shows one issue as a thumbnail on the left, a bold title across the top, the description filling
 * the rest and a narrow column of two buttons on the right. Setting Issue fills every part at once
 * and enables each button only when it has something to show; null empties the view and disables
 * both. Button clicks are raised as ShowLargeSnapshotClick and ShowViewpointInfoClick with this
 * control as sender, and double clicks on the picture or labels come out as this control's
 * DoubleClick. GetSnapshot reads the image bytes and hands any exception to the global handler
 * instead of throwing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BCF_Manager
{
    /// <summary>
    /// Short view of one issue: its default snapshot, title and description, with buttons for the
    /// large snapshot and the viewpoint information. A double click anywhere is passed on as this
    /// control's DoubleClick.
    /// </summary>
    public class UcQuickIssueInfo : UserControl
    {
        private readonly PictureBox pbSnapshot = new PictureBox();
        private readonly Label lblTitle = new Label();
        private readonly Label lblDescription = new Label();
        private readonly Button btnLargeSnapshot = new Button();
        private readonly Button btnViewpointInfo = new Button();
        private readonly ToolTip toolTip = new ToolTip();

        public event EventHandler ShowLargeSnapshotClick;
        public event EventHandler ShowViewpointInfoClick;

        public UcQuickIssueInfo()
        {
            pbSnapshot.Dock = DockStyle.Left;
            pbSnapshot.Width = 160;
            // Zoom keeps the snapshot's aspect ratio inside the 160-pixel-wide box.
            pbSnapshot.SizeMode = PictureBoxSizeMode.Zoom;
            pbSnapshot.BackColor = Color.White;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 32, FlowDirection = FlowDirection.TopDown };
            btnLargeSnapshot.Size = btnViewpointInfo.Size = new Size(26, 26);
            btnLargeSnapshot.Image = IconHelper.GetIconWithSuffix("Icon_LargeImage");
            btnViewpointInfo.Image = IconHelper.GetIconWithSuffix("Icon_InfoViewpoint");
            btnLargeSnapshot.Click += (s, e) => ShowLargeSnapshotClick?.Invoke(this, EventArgs.Empty);
            btnViewpointInfo.Click += (s, e) => ShowViewpointInfoClick?.Invoke(this, EventArgs.Empty);
            buttons.Controls.Add(btnLargeSnapshot);
            buttons.Controls.Add(btnViewpointInfo);
            lblTitle.Dock = DockStyle.Top;
            lblTitle.AutoEllipsis = true;
            lblTitle.Font = new Font(Font, FontStyle.Bold);
            lblDescription.Dock = DockStyle.Fill;
            lblDescription.AutoEllipsis = true;
            // Docking runs from the last added control back: the picture takes the left edge
            // first, then the buttons the right, then the title the top of what remains, and the
            // description fills the rest.
            Controls.Add(lblDescription);
            Controls.Add(lblTitle);
            Controls.Add(buttons);
            Controls.Add(pbSnapshot);
            // Raising OnDoubleClick lets a parent subscribe once to this control's DoubleClick
            // instead of to each child.
            foreach (Control c in new Control[] { pbSnapshot, lblTitle, lblDescription })
                c.DoubleClick += (s, e) => OnDoubleClick(e);
        }

        internal BC_Issue Issue
        {
            set
            {
                lblTitle.Text = value != null ? value.GetTitle() : string.Empty;
                lblDescription.Text = value != null ? value.GetDescription() : string.Empty;
                pbSnapshot.Image = value != null ? GetSnapshot(value) : null;
                // Depends on the line above having set the image, so an issue with no snapshot or
                // with unreadable bytes disables the zoom button.
                btnLargeSnapshot.Enabled = pbSnapshot.Image != null;
                btnViewpointInfo.Enabled = value != null && value.GetDefaultViewPoint() != null;
            }
        }

        public void Localize()
        {
            toolTip.SetToolTip(btnLargeSnapshot, PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_ZOOM_SNAPSHOT));
            toolTip.SetToolTip(btnViewpointInfo, PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_SHOW_VIEWPOINT_INFO));
        }

        /// <summary>The default viewpoint's thumbnail, or its full image when it has no thumbnail.</summary>
        private static Image GetSnapshot(BC_Issue issue)
        {
            try
            {
                if (!issue.HasDefaultSnapShot())
                    return null;
                // HasDefaultSnapShot was checked just before, so the default viewpoint is expected
                // here; any exception still falls to the catch below.
                BC_SnapShot snapShot = issue.GetDefaultViewPoint().GetSnapShot();
                if (snapShot.HasThumbnail())
                {
                    // The buffer is sized from the reported thumbnail size and filled in place by
                    // GetThumbnail.
                    byte[] data = new byte[snapShot.GetThumbnailSize()];
                    snapShot.GetThumbnail(data, (uint)data.Length);
                    return Globals.ByteArrayToImage(data);
                }
                if (snapShot.HasImage())
                {
                    byte[] data = new byte[snapShot.GetImageSize()];
                    snapShot.GetImage(data, (uint)data.Length);
                    return Globals.ByteArrayToImage(data);
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
            return null;
        }
    }
}
