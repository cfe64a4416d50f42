/*
 * A user control that shows a comment's text in an editable box beside its viewpoint snapshot.
 * Assigning Comment caches the comment's issue, works out whether the active user wrote the
 * comment, and calls UpdateData. UpdateData loads the text, decodes the snapshot bytes into an
 * image, and makes the box read-only unless editing is allowed. Return or focus loss raises a save
 * event, and Escape restores the stored text and raises an abort event; the host acts on both
 * through handlers kept in the control's Events list. A take-snapshot handler can hand back a new
 * image, which stays on screen until the next UpdateData disposes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BCF_Manager
{
    public class UcEditComment : UserControl
    {
        /// <summary>
        /// Desired width of the snapshot box; ReflowLayout copies it onto pictSnapshot.
        /// </summary>
        public int SnapshotImageWidth
        {
            get
            {
                return this.mSnapshotImageWidth;
            }
            set
            {
                // Zero or negative widths are ignored, and so is an unchanged value, so setting
                // the same width twice does no reflow.
                if (value <= 0)
                    return;
                if (value == this.mSnapshotImageWidth)
                    return;
                this.mSnapshotImageWidth = value;
                this.ReflowLayout();
            }
        }

        /// <summary>
        /// Gap between the snapshot box's right edge and the control's right client edge, first
        /// taken from the designer layout in Initialize.
        /// </summary>
        public int SnapshotImageRight
        {
            get
            {
                return this.mSnapshotImageRight;
            }
            set
            {
                // Zero is accepted here, unlike the width, because a flush-right box has no gap.
                if (value < 0)
                    return;
                if (value == this.mSnapshotImageRight)
                    return;
                this.mSnapshotImageRight = value;
                this.ReflowLayout();
            }
        }

        internal BC_Comment Comment
        {
            get
            {
                return mComment;
            }
            set
            {
                this.mComment = value;
                // The parent issue is cached because UpdateData only fills in content when both
                // the comment and its issue are non-null.
                this.mParentIssue = (value != null) ? value.GetIssue() : null;
                // Ownership is reset first, so a null comment or one without a creator always
                // yields a read-only box.
                this.mIsCommentCreatedByCurrentUser = false;
                if (mComment != null)
                {
					BC_User firstAuthor = mComment.GetCreator();
                    if (firstAuthor != null)
                    {
						// Ownership means the creator's email equals the data model's active user,
						// compared as an exact string.
						this.mIsCommentCreatedByCurrentUser = (firstAuthor.GetEmail() == Globals.mDataModel.GetActiveUser());
                    }
                }
                // This must run after the ownership flag is set, because UpdateData reads it to
                // decide whether the text box is read-only.
                UpdateData();
            }
        }

        public string CommentEditText
        {
            get
            {
                return this.edCommentText.Text;
            }
        }

        #region Events

        // Event triggered if the user requests to show the large snapshot.
        public event EditCommentShowLargeSnapshotEventHandler ShowLargeSnapshotClick
        {
            add
            {
                // Handlers live in the control's shared EventHandlerList under a static key, so no
                // delegate field is needed per event.
                this.Events.AddHandler(EVENT_SHOW_LARGE_SNAPSHOT, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_SHOW_LARGE_SNAPSHOT, value);
            }
        }

        // Event triggered if the user requests to show the viewpoint information.
        public event EventHandler ShowViewpointInfoClick
        {
            add
            {
                this.Events.AddHandler(EVENT_SHOW_VIEWPOINT_INFO, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_SHOW_VIEWPOINT_INFO, value);
            }
        }

        // Event triggered if the user requests to repeat the snapshot process for this comment.
        public event EditCommentTakeSnapshotEventHandler TakeSnapshotClick
        {
            add
            {
                this.Events.AddHandler(EVENT_TAKE_SNAPSHOT, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_TAKE_SNAPSHOT, value);
            }
        }

        // Event triggered if the user commits the edit changes to the comment text.
        public event EventHandler SaveCommentTextChanges
        {
            add
            {
                this.Events.AddHandler(EVENT_COMMIT_COMMENT_TEXT_CHANGES, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_COMMIT_COMMENT_TEXT_CHANGES, value);
            }
        }

        // Event triggered if the user cancels the edit changes to the comment text.
        public event EventHandler AbortCommentTextEdit
        {
            add
            {
                this.Events.AddHandler(EVENT_ABORT_COMMENT_TEXT_EDIT, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_ABORT_COMMENT_TEXT_EDIT, value);
            }
        }
        #endregion

        #region Methods
        #region Constructor
        public UcEditComment()
        {
            // The field already starts as true; it is set again so that ReflowLayout, which
            // resizes can trigger during InitializeComponent, stays a no-op until Initialize has
            // captured the designer sizes.
            this.mIsInitializing = true;
            this.InitializeComponent();
            this.Initialize();
            this.mIsInitializing = false;
        }

        private void Initialize()
        {
            // Remember current settings.
            this.mSnapshotImageWidth = this.pictSnapshot.Width;
            // These values are read before any reflow can run, so they hold the designer layout,
            // for example 176 wide with no right gap.
            this.mSnapshotImageRight = this.ClientSize.Width - this.pictSnapshot.Right;
            // Localize controls.
            Localize();
            // Adjust controls to data content.
            this.UpdateData();
        }
        #endregion
        #region Event handling

        public void Localize()
        {
            this.lblCommentLabel.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_COMMENT);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.ReflowLayout();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            // The text box has no border, so a light frame is drawn 2 pixels outside it on every
            // background paint.
            e.Graphics.DrawRectangle(SystemPens.ControlLight, this.edCommentText.Left - 2, this.edCommentText.Top - 2, this.edCommentText.Width + 4, this.edCommentText.Height + 3);
        }

        private void pictSnapshot_DoubleClick(object sender, EventArgs e)
        {
            // A double-click on the snapshot is re-raised as this control's own DoubleClick event,
            // so the host only has to subscribe to the control.
            base.OnDoubleClick(e);
        }
        #endregion

        #region Text edit handling
        private void edCommentText_TextChanged(object sender, EventArgs e)
        {
            // Any assignment to Text, including the ones made in code, marks the box as modified,
            // so those code paths clear Modified straight after assigning.
            this.edCommentText.Modified = true;
        }

        private void edCommentText_KeyDown(object sender, KeyEventArgs e)
        {
            HandleKey(sender, e);
        }

        private void edCommentText_KeyUp(object sender, KeyEventArgs e)
        {
            // Return is acted on in KeyDown only; without this filter a single press would commit
            // twice.
            if (e.KeyCode == Keys.Return)
                return;
            HandleKey(sender, e);
        }

        private void edCommentText_LostFocus(object sender, EventArgs e)
        {
            // An unmodified box raises nothing, and clearing the flag after saving keeps a second
            // focus loss from saving again.
            if (!this.edCommentText.Modified)
                return;
            this.OnSaveCommentTextChanges();
            this.edCommentText.Modified = false;
        }

        private void HandleKey(object sender, KeyEventArgs e)
        {
            // Treat ESC key.
            if (e.KeyCode == Keys.Escape && !e.Control && !e.Alt && !e.Shift)
            {
                // Reset edited content.
                if (this.edCommentText.Modified)
                {
                    // Escape restores the text stored on the comment and puts the caret at its
                    // end; the abort event is raised even when nothing was modified.
                    string commentText = (this.mComment != null) ? this.mComment.GetText() : string.Empty;
                    this.edCommentText.Text = commentText;
                    this.edCommentText.Modified = false;
                    this.edCommentText.Select(this.edCommentText.Text.Length, 0);
                }
                e.Handled = true;
                this.OnAbortCommandTextEdit();
            }
            // Treat Return key.
            if (e.KeyCode == Keys.Return && !e.Control && !e.Alt && !e.Shift)
            {
                // Commit edited content.
                this.OnSaveCommentTextChanges();
                this.edCommentText.Modified = false;
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
            // Treat Shift+Return key.
            if (e.KeyCode == Keys.Return && e.Shift && this.edCommentText.Focused)
            {
                // This is the only way to get the new line into the textbox without causing the beep (new windows behavior for multiline textboxes due to some security stuff).
                WindowsNative.SendMessage(this.edCommentText.Handle, EM_REPLACESEL, new IntPtr(0x0001), "\r\n");
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
        }
        #endregion
        #region Invoke events
        private void OnShowLargeSnapshot(Image image)
        {
            // A null image raises nothing.
            if (image == null)
                return;
            var threadSafeHandler = this.Events[EVENT_SHOW_LARGE_SNAPSHOT] as EditCommentShowLargeSnapshotEventHandler;
            if (threadSafeHandler != null)
            {
                threadSafeHandler(this, new EditCommentShowLargeSnapshotEventArgs(image));
            }
        }

        private void OnShowViewpointInfo()
        {
            var threadSafeHandler = this.Events[EVENT_SHOW_VIEWPOINT_INFO] as EventHandler;
            if (threadSafeHandler != null)
            {
                threadSafeHandler(this, EventArgs.Empty);
            }
        }

        private void OnTakeSnapshot()
        {
            var threadSafeHandler = this.Events[EVENT_TAKE_SNAPSHOT] as EditCommentTakeSnapshotEventHandler;
            if (threadSafeHandler != null)
            {
                var eventArgs = new EditCommentTakeSnapshotEventArgs();
                threadSafeHandler(this, eventArgs);
                // A handler must set IsHandled for its image to be kept; the image is shown at
                // once and then disposed by the next UpdateData.
                if (eventArgs.IsHandled)
                {
                    this.mNewSnapshotImage = eventArgs.SnapshotImage;
                    this.pictSnapshot.Image = this.mNewSnapshotImage;
                }
            }
        }
        private void OnSaveCommentTextChanges()
        {
            var threadSafeHandler = this.Events[EVENT_COMMIT_COMMENT_TEXT_CHANGES] as EventHandler;
            if (threadSafeHandler != null)
            {
                threadSafeHandler(this, EventArgs.Empty);
            }
        }

        private void OnAbortCommandTextEdit()
        {
            var threadSafeHandler = this.Events[EVENT_ABORT_COMMENT_TEXT_EDIT] as EventHandler;
            if (threadSafeHandler != null)
            {
                threadSafeHandler(this, EventArgs.Empty);
            }
        }
        #endregion
        #region Auto size
        protected void ReflowLayout()
        {
            // While the constructor runs this does nothing; afterwards only the snapshot width is
            // applied.
            if (this.mIsInitializing)
                return;
            this.pictSnapshot.Width = this.mSnapshotImageWidth;
        }
        #endregion
        #region Control handling
        private void UpdateData()
        {
            string commentText = string.Empty;
            // Defaults: empty text and the empty tile, which remain whenever a comment, issue,
            // viewpoint or snapshot is missing or decoding fails.
            Image snapshotImage = BcfManagerResources.Resources.Image_CommentTileEmpty;
            if (this.mComment != null && this.mParentIssue != null)
            {
                commentText = this.mComment.GetText();
                if (this.mComment.HasViewPoint())
                {
                    var viewPoint = this.mComment.GetViewPoint();
                    if (viewPoint != null && viewPoint.HasSnapShot())
                    {
                        var snapshot = viewPoint.GetSnapShot();
                        if (snapshot != null)
                        {
                            try
                            {

                                // The size is asked for first so the buffer can be allocated
                                // before GetImage copies the pixel bytes into it.
                                uint size = snapshot.GetImageSize();
                                byte[] pixelBuffer = new byte[size];
                                snapshot.GetImage(pixelBuffer, size);
                                snapshotImage = Globals.ByteArrayToImage(pixelBuffer);
                            }
                            catch (Exception)
                            {
                                // Hint: something goes wrong when transferring image data from db7 to csharp (e.g. corrupt image data in db7)
                            }
                        }
                    }
                }
            }

            // The && short-circuits, so Comment is not touched when the flag is false, which
            // covers a null comment; editing also needs the comment to allow the edit operation.
            bool editAllowed = this.mIsCommentCreatedByCurrentUser && Comment.IsOperationAllowed(BC_Operation.operationCommentActionEdit);

            this.edCommentText.Text = commentText;
            this.edCommentText.Modified = false;
            // The picture box is pointed at the loaded image before the old taken snapshot is
            // disposed below, so it never draws a disposed image.
            this.pictSnapshot.Image = snapshotImage;

            this.edCommentText.ReadOnly = !editAllowed;
            if (this.mNewSnapshotImage != null)
            {
                this.mNewSnapshotImage.Dispose();
                this.mNewSnapshotImage = null;
            }
        }
        #endregion Control Handling Header
        #endregion Methods

        #region Member variables

        /// <summary>
        /// Win32 message number for EM_REPLACESEL, sent to the text box to insert line breaks.
        /// </summary>
        private const int EM_REPLACESEL = 0x00C2;

        private int mSnapshotImageWidth;
        private int mSnapshotImageRight;
        private BC_Comment mComment;
        private BC_Issue mParentIssue;
        private bool mIsCommentCreatedByCurrentUser;
        /// <summary>
        /// A snapshot image supplied by a TakeSnapshotClick handler; this control owns it and
        /// UpdateData disposes it.
        /// </summary>
        private Image mNewSnapshotImage;
        private bool mIsInitializing = true;

        #endregion

        private System.Windows.Forms.Label lblCommentLabel;
        private ToolTip toolTipMgr;

        #region Window Designer generated code
        // Defined events.
        private static readonly object EVENT_SHOW_LARGE_SNAPSHOT = new object();
        /// <summary>
        /// Each key is an object that is compared only by identity and shared by every instance of
        /// the control.
        /// </summary>
        private static readonly object EVENT_SHOW_VIEWPOINT_INFO = new object();
        private static readonly object EVENT_TAKE_SNAPSHOT = new object();
        private static readonly object EVENT_COMMIT_COMMENT_TEXT_CHANGES = new object();
        private static readonly object EVENT_ABORT_COMMENT_TEXT_EDIT = new object();
        /// <summary>
        /// The components container owns toolTipMgr and releases it here.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        
        private System.ComponentModel.IContainer components;
        private TextBox edCommentText;
        private UcPictureBoxWithTools pictSnapshot;
        private TableLayoutPanel tableLayoutPanel1;

		/// <summary>
		/// Layout: a two-column table whose first column takes all spare width, holding the label
		/// over the text box. The snapshot sits in the second column, spans both rows, and is sized
		/// by its own width.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.lblCommentLabel = new System.Windows.Forms.Label();
            this.toolTipMgr = new System.Windows.Forms.ToolTip(this.components);
            this.edCommentText = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pictSnapshot = new BCF_Manager.UcPictureBoxWithTools();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCommentLabel
            // 
            this.lblCommentLabel.AutoSize = true;
            this.lblCommentLabel.Location = new System.Drawing.Point(5, 0);
            this.lblCommentLabel.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblCommentLabel.Name = "lblCommentLabel";
            this.lblCommentLabel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 4);
            this.lblCommentLabel.Size = new System.Drawing.Size(51, 19);
            this.lblCommentLabel.TabIndex = 0;
            this.lblCommentLabel.Text = "Comment";
            // 
            // edCommentText
            // 
            this.edCommentText.AcceptsReturn = true;
            this.edCommentText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edCommentText.AcceptsReturn = true;
            this.edCommentText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.edCommentText.Location = new System.Drawing.Point(4, 23);
            this.edCommentText.Margin = new System.Windows.Forms.Padding(4);
            this.edCommentText.Multiline = true;
            this.edCommentText.Name = "edCommentText";
            this.edCommentText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.edCommentText.Size = new System.Drawing.Size(380, 78);
            this.edCommentText.TabIndex = 4;
            this.edCommentText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edCommentText_KeyDown);
            this.edCommentText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.edCommentText_KeyUp);
            this.edCommentText.LostFocus += new System.EventHandler(this.edCommentText_LostFocus);
            this.edCommentText.TextChanged += new System.EventHandler(this.edCommentText_TextChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.lblCommentLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pictSnapshot, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.edCommentText, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(564, 105);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // pictSnapshot
            // 
            this.pictSnapshot.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictSnapshot.BackColor = System.Drawing.Color.White;
            this.pictSnapshot.Image = null;
            this.pictSnapshot.Location = new System.Drawing.Point(388, 0);
            this.pictSnapshot.Margin = new System.Windows.Forms.Padding(0);
            this.pictSnapshot.Name = "pictSnapshot";
            this.pictSnapshot.Padding = new System.Windows.Forms.Padding(5);
            this.tableLayoutPanel1.SetRowSpan(this.pictSnapshot, 2);
            this.pictSnapshot.Size = new System.Drawing.Size(176, 105);
            this.pictSnapshot.SizeMode = BCF_Manager.UcPictureBoxWithTools.ImageSizeMode.Zoom;
            this.pictSnapshot.TabIndex = 5;
            this.pictSnapshot.Text = "pictSnapshot";
            this.pictSnapshot.Tooltip = null;
            this.pictSnapshot.DoubleClick += new System.EventHandler(this.pictSnapshot_DoubleClick);
            // 
            // UcEditComment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "UcEditComment";
            this.Size = new System.Drawing.Size(564, 105);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
    }
}
