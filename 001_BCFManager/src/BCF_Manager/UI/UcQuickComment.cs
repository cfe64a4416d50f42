/*
 * Lays out a single-line text box with three buttons docked to its right and turns user actions
 * into two events. AddQuickComment carries the trimmed text and whether a snapshot is wanted, and
 * CameraDropDownClick reports the arrow button as sender so the receiver knows where it was
 * clicked. The control never clears its own text; the owner calls ClearComment once the comment
 * has been taken. Localize sets the hint text and tooltips.
 */
using System;
using System.Windows.Forms;

namespace BCF_Manager
{
    /// <summary>
    /// One-line comment box under the issue list. Enter or the send button adds the text as a
    /// comment; the camera button adds it with a snapshot; the arrow beside it opens the capture
    /// mode menu (CameraDropDownClick, with the arrow button as sender).
    /// </summary>
    public class UcQuickComment : UserControl
    {
        /// <summary>
        /// Edit control message that sets the grey hint text shown while the box is empty.
        /// </summary>
        private const int EM_SETCUEBANNER = 0x1501;
        private readonly TextBox txtComment = new TextBox();
        private readonly Button btnSend = new Button();
        private readonly Button btnCamera = new Button();
        private readonly Button btnCameraDropDown = new Button();
        private readonly ToolTip toolTip = new ToolTip();

        public event AddQuickCommentEventHandler AddQuickComment;
        public event EventHandler CameraDropDownClick;

        public UcQuickComment()
        {
            btnCameraDropDown.Dock = DockStyle.Right;
            btnCameraDropDown.Width = 16;
            btnCameraDropDown.Text = "▾";
            btnCameraDropDown.Click += (s, e) => CameraDropDownClick?.Invoke(btnCameraDropDown, EventArgs.Empty);
            btnCamera.Dock = DockStyle.Right;
            btnCamera.Width = 32;
            btnCamera.Image = IconHelper.GetIconWithSuffix("Icon_Camera");
            btnCamera.Click += (s, e) => Send(true);
            btnSend.Dock = DockStyle.Right;
            btnSend.Width = 32;
            btnSend.Image = IconHelper.GetIconWithSuffix("Icon_Add");
            btnSend.Click += (s, e) => Send(false);
            txtComment.Dock = DockStyle.Fill;
            txtComment.KeyDown += TxtComment_KeyDown;
            // Docking is laid out from the last added control back, so the arrow button takes the
            // far right, then the camera and send buttons, and the text box fills what is left.
            Controls.Add(txtComment);
            Controls.Add(btnSend);
            Controls.Add(btnCamera);
            Controls.Add(btnCameraDropDown);
        }

        public void ClearComment()
        {
            txtComment.Clear();
        }

        public void Localize()
        {
            string cue = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_QUICK_COMMENT);
            // Reading Handle creates the window if it does not exist yet; wParam 1 keeps the hint
            // visible while the box has focus.
            WindowsNative.SendMessage(txtComment.Handle, EM_SETCUEBANNER, new IntPtr(1), cue);
            toolTip.SetToolTip(btnSend, PRIVIVEX.Localization.GetText(Globals.GUI_ADD_COMMENT));
            toolTip.SetToolTip(btnCamera, PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_TAKE_SCREENSHOT));
        }

        private void TxtComment_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Keeps the Enter key from going on to the text box once it has been used to send.
                e.SuppressKeyPress = true;
                Send(false);
            }
        }

        private void Send(bool withSnapshot)
        {
            // Raised even when the trimmed text is empty; the handler decides what to do with it.
            AddQuickComment?.Invoke(this, new AddQuickCommentEventArgs(txtComment.Text.Trim(), withSnapshot));
        }
    }
}
