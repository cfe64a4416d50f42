namespace BCF_Manager
{
    using Autodesk.Revit.UI;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class DlgIssue
    {
        /// <summary>
        /// Builds the issue dialog; layout stays suspended until every control is configured.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgIssue));
            components = new System.ComponentModel.Container();
            grpTopActions = new System.Windows.Forms.Panel();
            btnApplyValues = new System.Windows.Forms.Button();
            lblApplyValuesInfo = new System.Windows.Forms.Label();
            lblTopAction = new System.Windows.Forms.Label();
            pbTopActionIcon = new System.Windows.Forms.PictureBox();
            grpIssueTop = new System.Windows.Forms.Panel();
            pictPreview = new System.Windows.Forms.PictureBox();
            lblTitle = new System.Windows.Forms.Label();
            txtSubjectTopic = new System.Windows.Forms.TextBox();
            txtComment = new System.Windows.Forms.TextBox();
            btnOk = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            cmbType = new System.Windows.Forms.ComboBox();
            grpCommentSnapshot = new System.Windows.Forms.Panel();
            txtNotification = new System.Windows.Forms.TextBox();
            chckSaveColored = new System.Windows.Forms.CheckBox();
            lblComment = new System.Windows.Forms.Label();
            chckSaveSelection = new System.Windows.Forms.CheckBox();
            lblNotification = new System.Windows.Forms.Label();
            btnResolveAndClose = new System.Windows.Forms.Button();
            btnSetResolved = new System.Windows.Forms.Button();
            btnSetActive = new System.Windows.Forms.Button();
            btnSetClosed = new System.Windows.Forms.Button();
            btnSetReopen = new System.Windows.Forms.Button();
            btnSetApproved = new System.Windows.Forms.Button();
            btnSetDisapproved = new System.Windows.Forms.Button();
            btnHelp = new System.Windows.Forms.Button();
            toolTip = new System.Windows.Forms.ToolTip(components);
            lblMandatoryFields = new System.Windows.Forms.Label();
            lblMandatoryFieldsStar = new System.Windows.Forms.Label();
            richTextLabels = new System.Windows.Forms.RichTextBox();
            lblLabelsStar = new System.Windows.Forms.Label();
            lblMilestoneStar = new System.Windows.Forms.Label();
            lblAreaStar = new System.Windows.Forms.Label();
            lblTypeStar = new System.Windows.Forms.Label();
            lblPriorityStar = new System.Windows.Forms.Label();
            lblDeadlineStar = new System.Windows.Forms.Label();
            lblAssignedToStar = new System.Windows.Forms.Label();
            lblTitleStar = new System.Windows.Forms.Label();
            lblDeadlineValue = new System.Windows.Forms.Label();
            dtpDeadline = new System.Windows.Forms.DateTimePicker();
            lblDeadline = new System.Windows.Forms.Label();
            txtDescription = new System.Windows.Forms.TextBox();
            lblDescription = new System.Windows.Forms.Label();
            cmbAssignedTo = new System.Windows.Forms.ComboBox();
            cmbPriority = new System.Windows.Forms.ComboBox();
            cmbArea = new System.Windows.Forms.ComboBox();
            cmbMilestone = new System.Windows.Forms.ComboBox();
            lblLabels = new System.Windows.Forms.Label();
            lblMilestone = new System.Windows.Forms.Label();
            lblArea = new System.Windows.Forms.Label();
            lblPriority = new System.Windows.Forms.Label();
            lblAssignedTo = new System.Windows.Forms.Label();
            lblType = new System.Windows.Forms.Label();
            pnlLabels = new System.Windows.Forms.Panel();
            pbFavorites = new System.Windows.Forms.PictureBox();
            lblIssueStatus = new System.Windows.Forms.Label();
            customField4Star = new System.Windows.Forms.Label();
            customField3Star = new System.Windows.Forms.Label();
            customField2Star = new System.Windows.Forms.Label();
            customField1Star = new System.Windows.Forms.Label();
            customField4TextBox = new System.Windows.Forms.TextBox();
            customField4Label = new System.Windows.Forms.Label();
            customField3TextBox = new System.Windows.Forms.TextBox();
            customField3Label = new System.Windows.Forms.Label();
            customField2ComboBox = new System.Windows.Forms.ComboBox();
            customField2Label = new System.Windows.Forms.Label();
            customField1ComboBox = new System.Windows.Forms.ComboBox();
            customField1Label = new System.Windows.Forms.Label();
            txtApprovers = new System.Windows.Forms.TextBox();
            lblApprovers = new System.Windows.Forms.Label();
            cmbVisibility = new System.Windows.Forms.ComboBox();
            lblVisibility = new System.Windows.Forms.Label();
            cmbLinkObjects = new System.Windows.Forms.ComboBox();
            lblLinkObjects = new System.Windows.Forms.Label();
            grpIssueBottom = new System.Windows.Forms.Panel();
            grpTopActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pbTopActionIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictPreview)).BeginInit();
            grpIssueTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pbFavorites)).BeginInit();
            grpCommentSnapshot.SuspendLayout();
            grpIssueBottom.SuspendLayout();
            SuspendLayout();
            // 
            // grpTopActions
            // 
            grpTopActions.AccessibleName = "grpTopActions";
            grpTopActions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpTopActions.Controls.Add(btnApplyValues);
            grpTopActions.Controls.Add(lblApplyValuesInfo);
            grpTopActions.Controls.Add(lblTopAction);
            grpTopActions.Controls.Add(pbTopActionIcon);
            grpTopActions.Location = new System.Drawing.Point(10, 4);
            grpTopActions.Margin = new System.Windows.Forms.Padding(0);
            grpTopActions.Name = "grpTopActions";
            grpTopActions.Padding = new System.Windows.Forms.Padding(5);
            grpTopActions.Size = new System.Drawing.Size(1124, 36);
            grpTopActions.TabIndex = 1000;
            grpTopActions.Paint += panel_Paint;
            // 
            // btnApplyValues
            // 
            btnApplyValues.AccessibleName = "btnApplyValues";
            btnApplyValues.Location = new System.Drawing.Point(230, 4);
            btnApplyValues.Name = "btnApplyValues";
            btnApplyValues.Size = new System.Drawing.Size(92, 24);
            btnApplyValues.TabIndex = 0;
            btnApplyValues.Text = "Apply values";
            btnApplyValues.UseVisualStyleBackColor = true;
            btnApplyValues.Click += btnApplyValues_Click;
            // 
            // lblApplyValuesInfo
            // 
            lblApplyValuesInfo.AccessibleName = "lblApplyValuesInfo";
            lblApplyValuesInfo.Location = new System.Drawing.Point(328, 8);
            lblApplyValuesInfo.Name = "lblApplyValuesInfo";
            lblApplyValuesInfo.Size = new System.Drawing.Size(229, 16);
            lblApplyValuesInfo.TabIndex = 1003;
            lblApplyValuesInfo.Text = "(Available after creating your first issue)";
            lblApplyValuesInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTopAction
            // 
            lblTopAction.AccessibleName = "lblTopAction";
            lblTopAction.Location = new System.Drawing.Point(32, 8);
            lblTopAction.Name = "lblTopAction";
            lblTopAction.Size = new System.Drawing.Size(183, 16);
            lblTopAction.TabIndex = 1002;
            lblTopAction.Text = "Copy valus from last created issue";
            lblTopAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pbTopActionIcon
            // 
            pbTopActionIcon.AccessibleName = "pbTopActionIcon";
            pbTopActionIcon.Image = (Image)BcfManagerResources.Resources.ResourceManager.GetObject("NewIssue_Update_20");
            pbTopActionIcon.Location = new System.Drawing.Point(10, 6);
            pbTopActionIcon.Name = "pbTopActionIcon";
            pbTopActionIcon.Size = new System.Drawing.Size(20, 20);
            pbTopActionIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            pbTopActionIcon.TabIndex = 1001;
            pbTopActionIcon.TabStop = false;
            // 
            // grpIssueTop
            // 
            grpIssueTop.AccessibleName = "grpIssue";
            grpIssueTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grpIssueTop.Controls.Add(lblLabelsStar);
            grpIssueTop.Controls.Add(lblMilestoneStar);
            grpIssueTop.Controls.Add(lblAreaStar);
            grpIssueTop.Controls.Add(lblTypeStar);
            grpIssueTop.Controls.Add(lblPriorityStar);
            grpIssueTop.Controls.Add(lblDeadlineStar);
            grpIssueTop.Controls.Add(lblAssignedToStar);
            grpIssueTop.Controls.Add(richTextLabels);
            grpIssueTop.Controls.Add(lblTitleStar);
            grpIssueTop.Controls.Add(txtSubjectTopic);
            grpIssueTop.Controls.Add(lblDeadlineValue);
            grpIssueTop.Controls.Add(dtpDeadline);
            grpIssueTop.Controls.Add(lblDeadline);
            grpIssueTop.Controls.Add(txtDescription);
            grpIssueTop.Controls.Add(lblDescription);
            grpIssueTop.Controls.Add(cmbAssignedTo);
            grpIssueTop.Controls.Add(cmbPriority);
            grpIssueTop.Controls.Add(cmbType);
            grpIssueTop.Controls.Add(cmbArea);
            grpIssueTop.Controls.Add(cmbMilestone);
            grpIssueTop.Controls.Add(lblLabels);
            grpIssueTop.Controls.Add(lblMilestone);
            grpIssueTop.Controls.Add(lblArea);
            grpIssueTop.Controls.Add(lblPriority);
            grpIssueTop.Controls.Add(lblAssignedTo);
            grpIssueTop.Controls.Add(lblType);
            grpIssueTop.Controls.Add(lblTitle);
            grpIssueTop.Controls.Add(pnlLabels);
            grpIssueTop.Location = new System.Drawing.Point(10, 44);
            grpIssueTop.Margin = new System.Windows.Forms.Padding(0);
            grpIssueTop.Name = "grpIssueTop";
            grpIssueTop.Padding = new System.Windows.Forms.Padding(5);
            grpIssueTop.Size = new System.Drawing.Size(1124, 165);
            grpIssueTop.TabIndex = 0;
            grpIssueTop.Paint += panel_Paint;
            // 
            // pictPreview
            // 
            pictPreview.AccessibleName = "pictPreview";
            pictPreview.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictPreview.BorderStyle = BorderStyle.FixedSingle;
            pictPreview.Location = new System.Drawing.Point(841, 13);
            pictPreview.Name = "pictPreview";
            pictPreview.Size = new System.Drawing.Size(240, 143);
            pictPreview.SizeMode = PictureBoxSizeMode.Zoom;
            pictPreview.TabIndex = 190;
            pictPreview.TabStop = false;
            pictPreview.WaitOnLoad = true;
            // 
            // lblTitle
            // 
            lblTitle.AccessibleName = "lblTitle";
            lblTitle.Location = new System.Drawing.Point(27, 21);
            lblTitle.Margin = new System.Windows.Forms.Padding(5);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(81, 13);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "Title";
            lblTitle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtSubjectTopic
            // 
            txtSubjectTopic.AccessibleName = "txtSubjectTopic";
            txtSubjectTopic.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtSubjectTopic.Location = new System.Drawing.Point(118, 18);
            txtSubjectTopic.Margin = new System.Windows.Forms.Padding(5);
            txtSubjectTopic.MaxLength = 250;
            txtSubjectTopic.Name = "txtSubjectTopic";
            txtSubjectTopic.Size = new System.Drawing.Size(994, 20);
            txtSubjectTopic.TabIndex = 0;
            txtSubjectTopic.TextChanged += txtSubjectTopic_TextChanged;
            // 
            // txtComment
            // 
            txtComment.AcceptsReturn = true;
            txtComment.AccessibleName = "txtComment";
            txtComment.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtComment.Location = new System.Drawing.Point(118, 13);
            txtComment.MaxLength = 4000;
            txtComment.Multiline = true;
            txtComment.Name = "txtComment";
            txtComment.ScrollBars = ScrollBars.Vertical;
            txtComment.Size = new System.Drawing.Size(702, 143);
            txtComment.TabIndex = 16;
            txtComment.Tag = "";
            txtComment.TextChanged += txtComment_TextChanged;
            // 
            // btnOk
            // 
            btnOk.AccessibleName = "btnOk";
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(349, 573);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(78, 23);
            btnOk.TabIndex = 27;
            btnOk.Text = "Save";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += btnOk_Click;
            // 
            // btnCancel
            // 
            btnCancel.AccessibleName = "btnCancel";
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(1055, 573);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 35;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // cmbType
            // 
            cmbType.AccessibleName = "cmbType";
            cmbType.DisplayMember = "0";
            cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbType.ItemHeight = 13;
            cmbType.Items.AddRange(new object[] { "Error", "Warning", "Info", "Unknown" });
            cmbType.Location = new System.Drawing.Point(645, 122);
            cmbType.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            cmbType.Name = "cmbType";
            cmbType.Size = new System.Drawing.Size(175, 21);
            cmbType.TabIndex = 5;
            cmbType.SelectedIndexChanged += cmbType_SelectedIndexChanged;
            // 
            // grpCommentSnapshot
            // 
            grpCommentSnapshot.AccessibleName = "grpCommentSnapshot";
            grpCommentSnapshot.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grpCommentSnapshot.Controls.Add(txtNotification);
            grpCommentSnapshot.Controls.Add(chckSaveColored);
            grpCommentSnapshot.Controls.Add(lblComment);
            grpCommentSnapshot.Controls.Add(chckSaveSelection);
            grpCommentSnapshot.Controls.Add(lblLinkObjects);
            grpCommentSnapshot.Controls.Add(cmbLinkObjects);
            grpCommentSnapshot.Controls.Add(lblNotification);
            grpCommentSnapshot.Controls.Add(txtComment);
            grpCommentSnapshot.Controls.Add(pictPreview);
            grpCommentSnapshot.Location = new System.Drawing.Point(10, 351);
            grpCommentSnapshot.Margin = new System.Windows.Forms.Padding(5);
            grpCommentSnapshot.Name = "grpCommentSnapshot";
            grpCommentSnapshot.Padding = new System.Windows.Forms.Padding(5);
            grpCommentSnapshot.Size = new System.Drawing.Size(1124, 216);
            grpCommentSnapshot.TabIndex = 20;
            // 
            // txtNotification
            // 
            txtNotification.AccessibleName = "txtNotification";
            txtNotification.Location = new System.Drawing.Point(118, 170);
            txtNotification.Margin = new System.Windows.Forms.Padding(5);
            txtNotification.Multiline = true;
            txtNotification.Name = "txtNotification";
            txtNotification.ReadOnly = true;
            txtNotification.ScrollBars = ScrollBars.Vertical;
            txtNotification.Size = new System.Drawing.Size(393, 45);
            txtNotification.TabIndex = 70;
            txtNotification.TabStop = false;
            // 
            // chckSaveColored
            // 
            chckSaveColored.AccessibleName = "chckSaveColored";
            chckSaveColored.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chckSaveColored.CheckAlign = ContentAlignment.MiddleRight;
            chckSaveColored.Location = new System.Drawing.Point(512, 197);
            chckSaveColored.Name = "chckSaveColored";
            chckSaveColored.Size = new System.Drawing.Size(321, 17);
            chckSaveColored.TabIndex = 25;
            chckSaveColored.Text = "Save override colors";
            chckSaveColored.TextAlign = ContentAlignment.MiddleRight;
            chckSaveColored.UseVisualStyleBackColor = true;
            // 
            // lblComment
            // 
            lblComment.AccessibleName = "lblComment";
            lblComment.Location = new System.Drawing.Point(28, 16);
            lblComment.Name = "lblComment";
            lblComment.Size = new System.Drawing.Size(80, 13);
            lblComment.TabIndex = 0;
            lblComment.Text = "Comment";
            lblComment.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chckSaveSelection
            // 
            chckSaveSelection.AccessibleName = "chckSaveSelection";
            chckSaveSelection.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chckSaveSelection.CheckAlign = ContentAlignment.MiddleRight;
            chckSaveSelection.Location = new System.Drawing.Point(841, 197);
            chckSaveSelection.Name = "chckSaveSelection";
            chckSaveSelection.Size = new System.Drawing.Size(240, 17);
            chckSaveSelection.TabIndex = 24;
            chckSaveSelection.Text = "Save selection as selected components";
            chckSaveSelection.TextAlign = ContentAlignment.MiddleRight;
            chckSaveSelection.UseVisualStyleBackColor = true;
            // 
            // lblNotification
            // 
            lblNotification.AccessibleName = "lblNotification";
            lblNotification.Location = new System.Drawing.Point(28, 173);
            lblNotification.Name = "lblNotification";
            lblNotification.Size = new System.Drawing.Size(80, 13);
            lblNotification.TabIndex = 60;
            lblNotification.Text = "Notify";
            lblNotification.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnResolveAndClose
            // 
            btnResolveAndClose.AccessibleName = "btnResolveAndClose";
            btnResolveAndClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnResolveAndClose.DialogResult = DialogResult.OK;
            btnResolveAndClose.Location = new System.Drawing.Point(477, 573);
            btnResolveAndClose.Name = "btnResolveAndClose";
            btnResolveAndClose.Size = new System.Drawing.Size(141, 23);
            btnResolveAndClose.TabIndex = 29;
            btnResolveAndClose.Text = "Resolve and close";
            btnResolveAndClose.UseVisualStyleBackColor = true;
            btnResolveAndClose.Visible = false;
            btnResolveAndClose.Click += btnResolveAndClose_Click;
            // 
            // btnSetResolved
            // 
            btnSetResolved.AccessibleName = "btnSetResolved";
            btnSetResolved.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSetResolved.DialogResult = DialogResult.OK;
            btnSetResolved.Location = new System.Drawing.Point(430, 573);
            btnSetResolved.Name = "btnSetResolved";
            btnSetResolved.Size = new System.Drawing.Size(75, 23);
            btnSetResolved.TabIndex = 28;
            btnSetResolved.Text = "Resolve";
            btnSetResolved.UseVisualStyleBackColor = true;
            btnSetResolved.Visible = false;
            btnSetResolved.Click += btnSetResolved_Click;
            // 
            // btnSetActive
            // 
            btnSetActive.AccessibleName = "btnSetActive";
            btnSetActive.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSetActive.DialogResult = DialogResult.OK;
            btnSetActive.Location = new System.Drawing.Point(624, 573);
            btnSetActive.Name = "btnSetActive";
            btnSetActive.Size = new System.Drawing.Size(75, 23);
            btnSetActive.TabIndex = 30;
            btnSetActive.Text = "Reactivate";
            btnSetActive.UseVisualStyleBackColor = true;
            btnSetActive.Visible = false;
            btnSetActive.Click += btnSetActive_Click;
            // 
            // btnSetClosed
            // 
            btnSetClosed.AccessibleName = "btnSetClosed";
            btnSetClosed.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSetClosed.DialogResult = DialogResult.OK;
            btnSetClosed.Location = new System.Drawing.Point(705, 573);
            btnSetClosed.Name = "btnSetClosed";
            btnSetClosed.Size = new System.Drawing.Size(75, 23);
            btnSetClosed.TabIndex = 31;
            btnSetClosed.Text = "Close";
            btnSetClosed.UseVisualStyleBackColor = true;
            btnSetClosed.Visible = false;
            btnSetClosed.Click += btnSetClosed_Click;
            // 
            // btnSetReopen
            // 
            btnSetReopen.AccessibleName = "btnSetReopen";
            btnSetReopen.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSetReopen.DialogResult = DialogResult.OK;
            btnSetReopen.Location = new System.Drawing.Point(783, 573);
            btnSetReopen.Name = "btnSetReopen";
            btnSetReopen.Size = new System.Drawing.Size(90, 23);
            btnSetReopen.TabIndex = 32;
            btnSetReopen.Text = "Reopen";
            btnSetReopen.UseVisualStyleBackColor = true;
            btnSetReopen.Visible = false;
            btnSetReopen.Click += btnSetReopen_Click;
            // 
            // btnSetApproved
            // 
            btnSetApproved.AccessibleName = "btnSetApproved";
            btnSetApproved.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSetApproved.DialogResult = DialogResult.OK;
            btnSetApproved.Location = new System.Drawing.Point(873, 573);
            btnSetApproved.Name = "btnSetApproved";
            btnSetApproved.Size = new System.Drawing.Size(90, 23);
            btnSetApproved.TabIndex = 33;
            btnSetApproved.Text = "Approve";
            btnSetApproved.UseVisualStyleBackColor = true;
            btnSetApproved.Visible = false;
            btnSetApproved.Click += btnSetApproved_Click;
            // 
            // btnSetDisapproved
            // 
            btnSetDisapproved.AccessibleName = "btnSetDisapproved";
            btnSetDisapproved.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSetDisapproved.DialogResult = DialogResult.OK;
            btnSetDisapproved.Location = new System.Drawing.Point(962, 573);
            btnSetDisapproved.Name = "btnSetDisapproved";
            btnSetDisapproved.Size = new System.Drawing.Size(90, 23);
            btnSetDisapproved.TabIndex = 34;
            btnSetDisapproved.Text = "Reject";
            btnSetDisapproved.UseVisualStyleBackColor = true;
            btnSetDisapproved.Visible = false;
            btnSetDisapproved.Click += btnSetDisapproved_Click;
            // 
            // btnHelp
            // 
            btnHelp.AccessibleName = "btnHelp";
            btnHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnHelp.Location = new System.Drawing.Point(9, 573);
            btnHelp.Name = "btnHelp";
            btnHelp.Size = new System.Drawing.Size(75, 23);
            btnHelp.TabIndex = 26;
            btnHelp.Text = "Help";
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += btnHelp_Click;
            // 
            // lblMandatoryFields
            // 
            lblMandatoryFields.AccessibleName = "lblLabels";
            lblMandatoryFields.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblMandatoryFields.AutoSize = true;
            lblMandatoryFields.Location = new System.Drawing.Point(224, 578);
            lblMandatoryFields.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            lblMandatoryFields.Name = "lblMandatoryFields";
            lblMandatoryFields.Size = new System.Drawing.Size(101, 13);
            lblMandatoryFields.TabIndex = 112;
            lblMandatoryFields.Text = "-- mandatory fields --";
            // 
            // lblMandatoryFieldsStar
            // 
            lblMandatoryFieldsStar.AccessibleName = "lblMandatoryFieldsStar";
            lblMandatoryFieldsStar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblMandatoryFieldsStar.BackColor = Color.Transparent;
            lblMandatoryFieldsStar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            lblMandatoryFieldsStar.ForeColor = Color.Blue;
            lblMandatoryFieldsStar.Location = new System.Drawing.Point(174, 573);
            lblMandatoryFieldsStar.Margin = new System.Windows.Forms.Padding(0);
            lblMandatoryFieldsStar.Name = "lblMandatoryFieldsStar";
            lblMandatoryFieldsStar.Size = new System.Drawing.Size(8, 13);
            lblMandatoryFieldsStar.TabIndex = 113;
            lblMandatoryFieldsStar.Text = "*";
            // 
            // richTextLabels
            // 
            richTextLabels.BorderStyle = BorderStyle.None;
            richTextLabels.Location = new System.Drawing.Point(119, 124);
            richTextLabels.Name = "richTextLabels";
            richTextLabels.ReadOnly = true;
            richTextLabels.ScrollBars = RichTextBoxScrollBars.None;
            richTextLabels.Size = new System.Drawing.Size(391, 18);
            richTextLabels.TabIndex = 191;
            richTextLabels.Text = "";
            // 
            // lblLabelsStar
            // 
            lblLabelsStar.AccessibleName = "lblLabelsStar";
            lblLabelsStar.BackColor = Color.Transparent;
            lblLabelsStar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            lblLabelsStar.ForeColor = Color.Blue;
            lblLabelsStar.Location = new System.Drawing.Point(109, 124);
            lblLabelsStar.Margin = new System.Windows.Forms.Padding(0);
            lblLabelsStar.Name = "lblLabelsStar";
            lblLabelsStar.Size = new System.Drawing.Size(8, 13);
            lblLabelsStar.TabIndex = 275;
            lblLabelsStar.Text = "*";
            // 
            // lblMilestoneStar
            // 
            lblMilestoneStar.AccessibleName = "lblMilestoneStar";
            lblMilestoneStar.BackColor = Color.Transparent;
            lblMilestoneStar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            lblMilestoneStar.ForeColor = Color.Blue;
            lblMilestoneStar.Location = new System.Drawing.Point(636, 90);
            lblMilestoneStar.Margin = new System.Windows.Forms.Padding(0);
            lblMilestoneStar.Name = "lblMilestoneStar";
            lblMilestoneStar.Size = new System.Drawing.Size(8, 13);
            lblMilestoneStar.TabIndex = 274;
            lblMilestoneStar.Text = "*";
            // 
            // lblAreaStar
            // 
            lblAreaStar.AccessibleName = "lblAreaStar";
            lblAreaStar.BackColor = Color.Transparent;
            lblAreaStar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            lblAreaStar.ForeColor = Color.Blue;
            lblAreaStar.Location = new System.Drawing.Point(928, 55);
            lblAreaStar.Margin = new System.Windows.Forms.Padding(0);
            lblAreaStar.Name = "lblAreaStar";
            lblAreaStar.Size = new System.Drawing.Size(8, 13);
            lblAreaStar.TabIndex = 273;
            lblAreaStar.Text = "*";
            // 
            // lblTypeStar
            // 
            lblTypeStar.AccessibleName = "lblTypeStar";
            lblTypeStar.BackColor = Color.Transparent;
            lblTypeStar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            lblTypeStar.ForeColor = Color.Blue;
            lblTypeStar.Location = new System.Drawing.Point(636, 124);
            lblTypeStar.Margin = new System.Windows.Forms.Padding(0);
            lblTypeStar.Name = "lblTypeStar";
            lblTypeStar.Size = new System.Drawing.Size(8, 13);
            lblTypeStar.TabIndex = 272;
            lblTypeStar.Text = "*";
            // 
            // lblPriorityStar
            // 
            lblPriorityStar.AccessibleName = "lblPriorityStar";
            lblPriorityStar.BackColor = Color.Transparent;
            lblPriorityStar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            lblPriorityStar.ForeColor = Color.Blue;
            lblPriorityStar.Location = new System.Drawing.Point(928, 124);
            lblPriorityStar.Margin = new System.Windows.Forms.Padding(0);
            lblPriorityStar.Name = "lblPriorityStar";
            lblPriorityStar.Size = new System.Drawing.Size(8, 13);
            lblPriorityStar.TabIndex = 276;
            lblPriorityStar.Text = "*";
            // 
            // lblDeadlineStar
            // 
            lblDeadlineStar.AccessibleName = "lblDeadlineStar";
            lblDeadlineStar.BackColor = Color.Transparent;
            lblDeadlineStar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            lblDeadlineStar.ForeColor = Color.Blue;
            lblDeadlineStar.Location = new System.Drawing.Point(928, 90);
            lblDeadlineStar.Margin = new System.Windows.Forms.Padding(0);
            lblDeadlineStar.Name = "lblDeadlineStar";
            lblDeadlineStar.Size = new System.Drawing.Size(8, 13);
            lblDeadlineStar.TabIndex = 278;
            lblDeadlineStar.Text = "*";
            // 
            // lblAssignedToStar
            // 
            lblAssignedToStar.AccessibleName = "lblAssignedToStar";
            lblAssignedToStar.BackColor = Color.Transparent;
            lblAssignedToStar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            lblAssignedToStar.ForeColor = Color.Blue;
            lblAssignedToStar.Location = new System.Drawing.Point(636, 55);
            lblAssignedToStar.Margin = new System.Windows.Forms.Padding(0);
            lblAssignedToStar.Name = "lblAssignedToStar";
            lblAssignedToStar.Size = new System.Drawing.Size(8, 13);
            lblAssignedToStar.TabIndex = 277;
            lblAssignedToStar.Text = "*";
            // 
            // lblTitleStar
            // 
            lblTitleStar.AccessibleName = "lblTitleStar";
            lblTitleStar.BackColor = Color.Transparent;
            lblTitleStar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            lblTitleStar.ForeColor = Color.Blue;
            lblTitleStar.Location = new System.Drawing.Point(109, 21);
            lblTitleStar.Margin = new System.Windows.Forms.Padding(0);
            lblTitleStar.Name = "lblTitleStar";
            lblTitleStar.Size = new System.Drawing.Size(8, 13);
            lblTitleStar.TabIndex = 271;
            lblTitleStar.Text = "*";
            // 
            // lblDeadlineValue
            // 
            lblDeadlineValue.AccessibleName = "lblDeadlineValue";
            lblDeadlineValue.BackColor = SystemColors.Window;
            lblDeadlineValue.BorderStyle = BorderStyle.Fixed3D;
            lblDeadlineValue.ForeColor = SystemColors.InactiveCaption;
            lblDeadlineValue.Location = new System.Drawing.Point(937, 87);
            lblDeadlineValue.Margin = new System.Windows.Forms.Padding(5);
            lblDeadlineValue.Name = "lblDeadlineValue";
            lblDeadlineValue.Size = new System.Drawing.Size(134, 19);
            lblDeadlineValue.TabIndex = 999;
            lblDeadlineValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblDeadlineValue.Click += lblDeadlineValue_Click;
            // 
            // dtpDeadline
            // 
            dtpDeadline.AccessibleName = "dtpDeadline";
            dtpDeadline.Location = new System.Drawing.Point(937, 87);
            dtpDeadline.MaxDate = new DateTime(2038, 1, 18, 0, 0, 0, 0);
            dtpDeadline.MinDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            dtpDeadline.Name = "dtpDeadline";
            dtpDeadline.Size = new System.Drawing.Size(152, 20);
            dtpDeadline.TabIndex = 7;
            dtpDeadline.ValueChanged += dtpDeadline_ValueChanged;
            dtpDeadline.Enter += dtpDeadline_Enter;
            dtpDeadline.Leave += dtpDeadline_Leave;
            // 
            // lblDeadline
            // 
            lblDeadline.AccessibleName = "lblDeadline";
            lblDeadline.Location = new System.Drawing.Point(838, 90);
            lblDeadline.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            lblDeadline.Name = "lblDeadline";
            lblDeadline.Size = new System.Drawing.Size(90, 13);
            lblDeadline.TabIndex = 160;
            lblDeadline.Text = "Deadline";
            lblDeadline.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtDescription
            // 
            txtDescription.AcceptsReturn = true;
            txtDescription.AccessibleName = "txtDescription";
            txtDescription.Location = new System.Drawing.Point(118, 52);
            txtDescription.Margin = new System.Windows.Forms.Padding(5);
            txtDescription.MaxLength = 3000;
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.ScrollBars = ScrollBars.Vertical;
            txtDescription.Size = new System.Drawing.Size(410, 56);
            txtDescription.TabIndex = 1;
            txtDescription.TextChanged += txtDescription_TextChanged;
            // 
            // lblDescription
            // 
            lblDescription.AccessibleName = "lblDescription";
            lblDescription.Location = new System.Drawing.Point(27, 55);
            lblDescription.Margin = new System.Windows.Forms.Padding(5);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new System.Drawing.Size(81, 13);
            lblDescription.TabIndex = 250;
            lblDescription.Text = "Description";
            lblDescription.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmbAssignedTo
            // 
            cmbAssignedTo.AccessibleName = "cmbAssignedTo";
            cmbAssignedTo.DisplayMember = "0";
            cmbAssignedTo.FormattingEnabled = true;
            cmbAssignedTo.Items.AddRange(new object[] { "Assigned", "Closed", "Open", "Resolved" });
            cmbAssignedTo.Location = new System.Drawing.Point(645, 52);
            cmbAssignedTo.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            cmbAssignedTo.MaxLength = 200;
            cmbAssignedTo.Name = "cmbAssignedTo";
            cmbAssignedTo.Size = new System.Drawing.Size(175, 21);
            cmbAssignedTo.TabIndex = 3;
            cmbAssignedTo.SelectedIndexChanged += cmbAssignedTo_SelectedIndexChanged;
            cmbAssignedTo.TextChanged += cmbAssignedTo_TextChanged;
            // 
            // cmbPriority
            // 
            cmbPriority.AccessibleName = "cmbPriority";
            cmbPriority.DisplayMember = "0";
            cmbPriority.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPriority.FormattingEnabled = true;
            cmbPriority.Items.AddRange(new object[] { "Critical", "Major", "Normal", "Minor", "On hold" });
            cmbPriority.Location = new System.Drawing.Point(937, 122);
            cmbPriority.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            cmbPriority.Name = "cmbPriority";
            cmbPriority.Size = new System.Drawing.Size(175, 21);
            cmbPriority.TabIndex = 9;
            cmbPriority.SelectedIndexChanged += cmbPriority_SelectedIndexChanged;
            // 
            // cmbArea
            // 
            cmbArea.AccessibleName = "cmbArea";
            cmbArea.DisplayMember = "0";
            cmbArea.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbArea.FormattingEnabled = true;
            cmbArea.Location = new System.Drawing.Point(937, 52);
            cmbArea.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            cmbArea.Name = "cmbArea";
            cmbArea.Size = new System.Drawing.Size(175, 21);
            cmbArea.TabIndex = 6;
            cmbArea.SelectedIndexChanged += cmbArea_SelectedIndexChanged;
            // 
            // cmbMilestone
            // 
            cmbMilestone.AccessibleName = "cmbMilestone";
            cmbMilestone.DisplayMember = "0";
            cmbMilestone.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbMilestone.FormattingEnabled = true;
            cmbMilestone.Location = new System.Drawing.Point(645, 87);
            cmbMilestone.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            cmbMilestone.Name = "cmbMilestone";
            cmbMilestone.Size = new System.Drawing.Size(175, 21);
            cmbMilestone.TabIndex = 4;
            cmbMilestone.SelectedIndexChanged += cmbMilestone_SelectedIndexChanged;
            cmbMilestone.TextChanged += cmbMilestone_TextChanged;
            // 
            // lblLabels
            // 
            lblLabels.AccessibleName = "lblLabels";
            lblLabels.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblLabels.Location = new System.Drawing.Point(34, 125);
            lblLabels.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            lblLabels.Name = "lblLabels";
            lblLabels.Size = new System.Drawing.Size(74, 13);
            lblLabels.TabIndex = 90;
            lblLabels.Text = "Labels";
            lblLabels.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMilestone
            // 
            lblMilestone.AccessibleName = "lblMilestone";
            lblMilestone.Location = new System.Drawing.Point(562, 90);
            lblMilestone.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            lblMilestone.Name = "lblMilestone";
            lblMilestone.Size = new System.Drawing.Size(74, 13);
            lblMilestone.TabIndex = 70;
            lblMilestone.Text = "Milestone";
            lblMilestone.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblArea
            // 
            lblArea.AccessibleName = "lblArea";
            lblArea.Location = new System.Drawing.Point(851, 55);
            lblArea.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            lblArea.Name = "lblArea";
            lblArea.Size = new System.Drawing.Size(77, 13);
            lblArea.TabIndex = 50;
            lblArea.Text = "Area";
            lblArea.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblPriority
            // 
            lblPriority.AccessibleName = "lblPriority";
            lblPriority.Location = new System.Drawing.Point(848, 125);
            lblPriority.Margin = new System.Windows.Forms.Padding(5);
            lblPriority.Name = "lblPriority";
            lblPriority.Size = new System.Drawing.Size(80, 13);
            lblPriority.TabIndex = 120;
            lblPriority.Text = "Priority";
            lblPriority.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblAssignedTo
            // 
            lblAssignedTo.AccessibleName = "lblAssignedTo";
            lblAssignedTo.Location = new System.Drawing.Point(559, 55);
            lblAssignedTo.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            lblAssignedTo.Name = "lblAssignedTo";
            lblAssignedTo.Size = new System.Drawing.Size(77, 13);
            lblAssignedTo.TabIndex = 140;
            lblAssignedTo.Text = "Assigned";
            lblAssignedTo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblType
            // 
            lblType.AccessibleName = "lblType";
            lblType.Location = new System.Drawing.Point(556, 125);
            lblType.Margin = new System.Windows.Forms.Padding(5);
            lblType.Name = "lblType";
            lblType.Size = new System.Drawing.Size(80, 13);
            lblType.TabIndex = 30;
            lblType.Text = "Type";
            lblType.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pnlLabels
            // 
            pnlLabels.BorderStyle = BorderStyle.FixedSingle;
            pnlLabels.Location = new System.Drawing.Point(118, 122);
            pnlLabels.Name = "pnlLabels";
            pnlLabels.Size = new System.Drawing.Size(394, 21);
            pnlLabels.TabIndex = 193;
            // 
            // pbFavorites
            // 
            pbFavorites.AccessibleName = "pbFavorites";
            pbFavorites.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pbFavorites.Location = new System.Drawing.Point(93, 575);
            pbFavorites.Name = "pbFavorites";
            pbFavorites.Size = new System.Drawing.Size(16, 16);
            pbFavorites.TabIndex = 262;
            pbFavorites.TabStop = false;
            // 
            // lblIssueStatus
            // 
            lblIssueStatus.AccessibleName = "lblIssueStatus";
            lblIssueStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblIssueStatus.AutoSize = true;
            lblIssueStatus.Location = new System.Drawing.Point(119, 578);
            lblIssueStatus.Name = "lblIssueStatus";
            lblIssueStatus.Size = new System.Drawing.Size(43, 13);
            lblIssueStatus.TabIndex = 20;
            lblIssueStatus.Text = "Status: ";
            lblIssueStatus.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // customField4Star
            // 
            customField4Star.AccessibleName = "customField4Star";
            customField4Star.BackColor = Color.Transparent;
            customField4Star.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            customField4Star.ForeColor = Color.Blue;
            customField4Star.Location = new System.Drawing.Point(517, 54);
            customField4Star.Margin = new System.Windows.Forms.Padding(0);
            customField4Star.Name = "customField4Star";
            customField4Star.Size = new System.Drawing.Size(8, 13);
            customField4Star.TabIndex = 282;
            customField4Star.Text = "*";
            // 
            // customField3Star
            // 
            customField3Star.AccessibleName = "customField3Star";
            customField3Star.BackColor = Color.Transparent;
            customField3Star.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            customField3Star.ForeColor = Color.Blue;
            customField3Star.Location = new System.Drawing.Point(109, 54);
            customField3Star.Margin = new System.Windows.Forms.Padding(0);
            customField3Star.Name = "customField3Star";
            customField3Star.Size = new System.Drawing.Size(8, 13);
            customField3Star.TabIndex = 281;
            customField3Star.Text = "*";
            // 
            // customField2Star
            // 
            customField2Star.AccessibleName = "customField2Star";
            customField2Star.BackColor = Color.Transparent;
            customField2Star.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            customField2Star.ForeColor = Color.Blue;
            customField2Star.Location = new System.Drawing.Point(517, 19);
            customField2Star.Margin = new System.Windows.Forms.Padding(0);
            customField2Star.Name = "customField2Star";
            customField2Star.Size = new System.Drawing.Size(8, 13);
            customField2Star.TabIndex = 280;
            customField2Star.Text = "*";
            // 
            // customField1Star
            // 
            customField1Star.AccessibleName = "customField1Star";
            customField1Star.BackColor = Color.Transparent;
            customField1Star.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            customField1Star.ForeColor = Color.Blue;
            customField1Star.Location = new System.Drawing.Point(109, 19);
            customField1Star.Margin = new System.Windows.Forms.Padding(0);
            customField1Star.Name = "customField1Star";
            customField1Star.Size = new System.Drawing.Size(8, 13);
            customField1Star.TabIndex = 279;
            customField1Star.Text = "*";
            // 
            // customField4TextBox
            // 
            customField4TextBox.AccessibleName = "txtSubjectTopic";
            customField4TextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            customField4TextBox.Location = new System.Drawing.Point(527, 51);
            customField4TextBox.Margin = new System.Windows.Forms.Padding(5);
            customField4TextBox.MaxLength = 1024;
            customField4TextBox.Multiline = true;
            customField4TextBox.Name = "customField4TextBox";
            customField4TextBox.ScrollBars = ScrollBars.Vertical;
            customField4TextBox.Size = new System.Drawing.Size(293, 56);
            customField4TextBox.TabIndex = 13;
            customField4TextBox.TextChanged += customField4TextBox_TextChanged;
            // 
            // customField4Label
            // 
            customField4Label.AccessibleName = "customField4Label";
            customField4Label.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            customField4Label.AutoEllipsis = true;
            customField4Label.Location = new System.Drawing.Point(437, 54);
            customField4Label.Margin = new System.Windows.Forms.Padding(5);
            customField4Label.Name = "customField4Label";
            customField4Label.Size = new System.Drawing.Size(80, 13);
            customField4Label.TabIndex = 269;
            customField4Label.Text = "CustomField4";
            customField4Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // customField3TextBox
            // 
            customField3TextBox.AccessibleName = "txtSubjectTopic";
            customField3TextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            customField3TextBox.Location = new System.Drawing.Point(118, 51);
            customField3TextBox.Margin = new System.Windows.Forms.Padding(5);
            customField3TextBox.MaxLength = 1024;
            customField3TextBox.Multiline = true;
            customField3TextBox.Name = "customField3TextBox";
            customField3TextBox.ScrollBars = ScrollBars.Vertical;
            customField3TextBox.Size = new System.Drawing.Size(293, 56);
            customField3TextBox.TabIndex = 11;
            customField3TextBox.TextChanged += customField3TextBox_TextChanged;
            // 
            // customField3Label
            // 
            customField3Label.AccessibleName = "customField3Label";
            customField3Label.AutoEllipsis = true;
            customField3Label.Location = new System.Drawing.Point(33, 54);
            customField3Label.Margin = new System.Windows.Forms.Padding(5);
            customField3Label.Name = "customField3Label";
            customField3Label.Size = new System.Drawing.Size(75, 13);
            customField3Label.TabIndex = 267;
            customField3Label.Text = "CustomField3";
            customField3Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // customField2ComboBox
            // 
            customField2ComboBox.AccessibleName = "customField2ComboBox";
            customField2ComboBox.DisplayMember = "0";
            customField2ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            customField2ComboBox.FormattingEnabled = true;
            customField2ComboBox.Items.AddRange(new object[] { "Critical", "Major", "Normal", "Minor", "On hold" });
            customField2ComboBox.Location = new System.Drawing.Point(527, 16);
            customField2ComboBox.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            customField2ComboBox.Name = "customField2ComboBox";
            customField2ComboBox.Size = new System.Drawing.Size(293, 21);
            customField2ComboBox.TabIndex = 12;
            customField2ComboBox.SelectedValueChanged += customField2ComboBox_SelectedIndexChanged;
            // 
            // customField2Label
            // 
            customField2Label.AccessibleName = "customField2Label";
            customField2Label.AutoEllipsis = true;
            customField2Label.Location = new System.Drawing.Point(443, 19);
            customField2Label.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            customField2Label.Name = "customField2Label";
            customField2Label.Size = new System.Drawing.Size(74, 13);
            customField2Label.TabIndex = 265;
            customField2Label.Text = "CustomField2";
            customField2Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // customField1ComboBox
            // 
            customField1ComboBox.AccessibleName = "customField1ComboBox";
            customField1ComboBox.DisplayMember = "0";
            customField1ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            customField1ComboBox.FormattingEnabled = true;
            customField1ComboBox.Items.AddRange(new object[] { "Critical", "Major", "Normal", "Minor", "On hold" });
            customField1ComboBox.Location = new System.Drawing.Point(118, 16);
            customField1ComboBox.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            customField1ComboBox.Name = "customField1ComboBox";
            customField1ComboBox.Size = new System.Drawing.Size(293, 21);
            customField1ComboBox.TabIndex = 10;
            customField1ComboBox.SelectedValueChanged += customField1ComboBox_SelectedIndexChanged;
            // 
            // customField1Label
            // 
            customField1Label.AccessibleName = "lblPriority";
            customField1Label.AutoEllipsis = true;
            customField1Label.Location = new System.Drawing.Point(29, 19);
            customField1Label.Margin = new System.Windows.Forms.Padding(5);
            customField1Label.Name = "customField1Label";
            customField1Label.Size = new System.Drawing.Size(80, 13);
            customField1Label.TabIndex = 263;
            customField1Label.Text = "CustomField1";
            customField1Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtApprovers
            // 
            txtApprovers.AccessibleName = "txtApprovers";
            txtApprovers.Location = new System.Drawing.Point(937, 51);
            txtApprovers.Margin = new System.Windows.Forms.Padding(5);
            txtApprovers.Multiline = true;
            txtApprovers.Name = "txtApprovers";
            txtApprovers.ReadOnly = true;
            txtApprovers.Size = new System.Drawing.Size(158, 56);
            txtApprovers.TabIndex = 210;
            txtApprovers.TabStop = false;
            // 
            // lblApprovers
            // 
            lblApprovers.AccessibleName = "lblApprovers";
            lblApprovers.Location = new System.Drawing.Point(847, 54);
            lblApprovers.Margin = new System.Windows.Forms.Padding(5);
            lblApprovers.Name = "lblApprovers";
            lblApprovers.Size = new System.Drawing.Size(81, 13);
            lblApprovers.TabIndex = 200;
            lblApprovers.Text = "Approval";
            lblApprovers.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmbVisibility
            // 
            cmbVisibility.AccessibleName = "cmbVisibility";
            cmbVisibility.DisplayMember = "0";
            cmbVisibility.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbVisibility.FormattingEnabled = true;
            cmbVisibility.Location = new System.Drawing.Point(937, 16);
            cmbVisibility.Margin = new System.Windows.Forms.Padding(5);
            cmbVisibility.Name = "cmbVisibility";
            cmbVisibility.Size = new System.Drawing.Size(175, 21);
            cmbVisibility.TabIndex = 14;
            cmbVisibility.SelectedIndexChanged += cmbVisibility_SelectedIndexChanged;
            // 
            // lblVisibility
            // 
            lblVisibility.AccessibleName = "lblVisibility";
            lblVisibility.Location = new System.Drawing.Point(839, 19);
            lblVisibility.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            lblVisibility.Name = "lblVisibility";
            lblVisibility.Size = new System.Drawing.Size(89, 13);
            lblVisibility.TabIndex = 230;
            lblVisibility.Text = "Visible for";
            lblVisibility.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmbLinkObjects
            // 
            cmbLinkObjects.AccessibleName = "cmbLinkObjects";
            cmbLinkObjects.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbLinkObjects.DisplayMember = "0";
            cmbLinkObjects.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbLinkObjects.FormattingEnabled = true;
            cmbLinkObjects.Items.AddRange(new object[] { "Visible", "Selected", "Whole model" });
            cmbLinkObjects.Location = new System.Drawing.Point(841, 170);
            cmbLinkObjects.Name = "cmbLinkObjects";
            cmbLinkObjects.Size = new System.Drawing.Size(240, 21);
            cmbLinkObjects.TabIndex = 23;
            // 
            // lblLinkObjects
            // 
            lblLinkObjects.AccessibleName = "lblLinkObjects";
            lblLinkObjects.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblLinkObjects.Location = new System.Drawing.Point(590, 173);
            lblLinkObjects.Name = "lblLinkObjects";
            lblLinkObjects.Size = new System.Drawing.Size(243, 13);
            lblLinkObjects.TabIndex = 90;
            lblLinkObjects.Text = "Components in viewpoint";
            lblLinkObjects.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // grpIssueBottom
            // 
            grpIssueBottom.Controls.Add(customField4Star);
            grpIssueBottom.Controls.Add(customField2Star);
            grpIssueBottom.Controls.Add(customField3Star);
            grpIssueBottom.Controls.Add(customField1Star);
            grpIssueBottom.Controls.Add(customField1ComboBox);
            grpIssueBottom.Controls.Add(customField1Label);
            grpIssueBottom.Controls.Add(customField2ComboBox);
            grpIssueBottom.Controls.Add(customField2Label);
            grpIssueBottom.Controls.Add(customField3TextBox);
            grpIssueBottom.Controls.Add(customField3Label);
            grpIssueBottom.Controls.Add(customField4TextBox);
            grpIssueBottom.Controls.Add(txtApprovers);
            grpIssueBottom.Controls.Add(lblApprovers);
            grpIssueBottom.Controls.Add(customField4Label);
            grpIssueBottom.Controls.Add(cmbVisibility);
            grpIssueBottom.Controls.Add(lblVisibility);
            grpIssueBottom.Location = new System.Drawing.Point(10, 214);
            grpIssueBottom.Name = "grpIssueBottom";
            grpIssueBottom.Size = new System.Drawing.Size(1124, 129);
            grpIssueBottom.TabIndex = 121;
            grpIssueBottom.Paint += panel_Paint;
            // 
            // DlgIssue
            // 
            AcceptButton = btnOk;
            AccessibleName = "DlgIssue";
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(1144, 605);
            Controls.Add(grpTopActions);
            Controls.Add(pbFavorites);
            Controls.Add(lblIssueStatus);
            Controls.Add(grpIssueBottom);
            Controls.Add(lblMandatoryFieldsStar);
            Controls.Add(lblMandatoryFields);
            Controls.Add(btnHelp);
            Controls.Add(btnSetDisapproved);
            Controls.Add(btnSetApproved);
            Controls.Add(btnSetReopen);
            Controls.Add(btnSetClosed);
            Controls.Add(btnSetActive);
            Controls.Add(btnSetResolved);
            Controls.Add(btnResolveAndClose);
            Controls.Add(grpCommentSnapshot);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(grpIssueTop);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = BcfManagerResources.Resources.Icon;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgIssue";
            StartPosition = FormStartPosition.CenterParent;
            Text = "New issue";
            grpTopActions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pbTopActionIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictPreview)).EndInit();
            grpIssueTop.ResumeLayout(false);
            grpIssueTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pbFavorites)).EndInit();
            grpCommentSnapshot.ResumeLayout(false);
            grpCommentSnapshot.PerformLayout();
            grpIssueBottom.ResumeLayout(false);
            grpIssueBottom.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
