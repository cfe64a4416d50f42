using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;

namespace BCF_Manager
{
	/// <summary> 
	/// Summary description for DlgInfo
	/// </summary>
	internal class DlgInfo : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private GroupBox grpManagerFor;
		private Label lblCopyrightPrivivex;
		private Label lblVersion;
		private Label lblDBversion;
		private Label lblWSversion;
		private Label lblAPIversion;
		private Label lblDBversion1;
		private Label lblWSversion1;
		private Label lblAPIversion1;
		private TableLayoutPanel tableLayoutPanel1;
		private Button btnActivateLicense;
		private TableLayoutPanel tableLayoutPanel2;
		private Button btnOk;
		private TableLayoutPanel tableLayoutPanel3;
		private PictureBox picLogoBCFManagerPrivivex;
		private TableLayoutPanel tableLayoutPanel4;

		#region constructor

		/// <summary>
		/// The order matters: the font is set before the controls are built, and
		/// InitializeComponent has to run before TranslateCaptions, because TranslateCaptions
		/// writes to label and button fields that are still null until InitializeComponent creates
		/// them.
		/// </summary>
		public DlgInfo()
		{
			// better be safe; sometimes the inherited form does not use the right font
			Font = SystemFonts.DefaultFont;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			TranslateCaptions();
		}

		/// <summary>
		/// Overrides dispose to clean up the component list.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container is released only on an explicit dispose, not when called
			// from a finalizer.
			if (disposing)
			{
				if ((components != null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion


		#region WinForms Designer generated code

        /// <summary>
        /// Translates the captions and texts of the form based on the selected language.
        /// 
        /// </summary>
        public void TranslateCaptions()
		{
			this.Text = "JaltaTra BCF Manager - " + PRIVIVEX.Localization.GetText(Globals.GUI_INFO);
			this.grpManagerFor.Text = "JaltaTra BCF Manager";
			this.btnActivateLicense.Text = PRIVIVEX.Localization.GetText(Globals.LA_OK_ACTIVATE_BTN);
			this.btnOk.Text = PRIVIVEX.Localization.GetText(Globals.GUI_OK);

			this.lblAPIversion1.Text = PRIVIVEX.Localization.GetText(Globals.INFO_LBL_API);
			this.lblWSversion1.Text = PRIVIVEX.Localization.GetText(Globals.INFO_LBL_WS);
			this.lblDBversion1.Text = PRIVIVEX.Localization.GetText(Globals.INFO_LBL_DB);

			// This replaces the placeholder text set in InitializeComponent.
			this.lblCopyrightPrivivex.Text = Globals.sDisplayCopyRight;
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgInfo));
			grpManagerFor = new GroupBox();
			tableLayoutPanel4 = new TableLayoutPanel();
			lblDBversion1 = new Label();
			lblCopyrightPrivivex = new Label();
			lblVersion = new Label();
			lblWSversion1 = new Label();
			lblAPIversion1 = new Label();
			lblDBversion = new Label();
			lblWSversion = new Label();
			lblAPIversion = new Label();
			tableLayoutPanel1 = new TableLayoutPanel();
			tableLayoutPanel3 = new TableLayoutPanel();
			picLogoBCFManagerPrivivex = new PictureBox();
			tableLayoutPanel2 = new TableLayoutPanel();
			btnOk = new Button();
			btnActivateLicense = new Button();
			grpManagerFor.SuspendLayout();
			tableLayoutPanel4.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			tableLayoutPanel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)picLogoBCFManagerPrivivex).BeginInit();
			tableLayoutPanel2.SuspendLayout();
			SuspendLayout();
			// 
			// grpManagerFor
			// 
			grpManagerFor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grpManagerFor.AutoSize = true;
			grpManagerFor.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			grpManagerFor.Controls.Add(tableLayoutPanel4);
			grpManagerFor.Location = new System.Drawing.Point(10, 85);
			grpManagerFor.Margin = new Padding(10, 5, 10, 5);
			grpManagerFor.Name = "grpManagerFor";
			grpManagerFor.Size = new System.Drawing.Size(334, 151);
			grpManagerFor.TabIndex = 0;
			grpManagerFor.TabStop = false;
			grpManagerFor.Text = "JaltaTra BCF Manager";
			// 
			// tableLayoutPanel4
			// 
			tableLayoutPanel4.AutoSize = true;
			tableLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tableLayoutPanel4.ColumnCount = 3;
			tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			tableLayoutPanel4.Controls.Add(lblDBversion1, 0, 4);
			tableLayoutPanel4.Controls.Add(lblCopyrightPrivivex, 0, 6);
			tableLayoutPanel4.Controls.Add(lblVersion, 0, 0);
			tableLayoutPanel4.Controls.Add(lblWSversion1, 0, 3);
			tableLayoutPanel4.Controls.Add(lblAPIversion1, 0, 2);
			tableLayoutPanel4.Controls.Add(lblDBversion, 2, 4);
			tableLayoutPanel4.Controls.Add(lblWSversion, 2, 3);
			tableLayoutPanel4.Controls.Add(lblAPIversion, 2, 2);
			tableLayoutPanel4.Dock = DockStyle.Fill;
			tableLayoutPanel4.Location = new System.Drawing.Point(3, 19);
			tableLayoutPanel4.Margin = new Padding(0);
			tableLayoutPanel4.Name = "tableLayoutPanel4";
			tableLayoutPanel4.RowCount = 7;
			tableLayoutPanel4.RowStyles.Add(new RowStyle());
			tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel4.RowStyles.Add(new RowStyle());
			tableLayoutPanel4.RowStyles.Add(new RowStyle());
			tableLayoutPanel4.RowStyles.Add(new RowStyle());
			tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
			tableLayoutPanel4.RowStyles.Add(new RowStyle());
			tableLayoutPanel4.Size = new System.Drawing.Size(328, 129);
			tableLayoutPanel4.TabIndex = 2;
			// 
			// lblDBversion1
			// 
			lblDBversion1.Anchor = AnchorStyles.Left;
			lblDBversion1.Location = new System.Drawing.Point(3, 74);
			lblDBversion1.Margin = new Padding(3, 1, 3, 1);
			lblDBversion1.Margin = new Padding(4, 2, 4, 2);
			lblDBversion1.Name = "lblDBversion1";
			lblDBversion1.Size = new System.Drawing.Size(146, 13);
			lblDBversion1.TabIndex = 8;
			lblDBversion1.Text = "Database:";
			// 
			// lblCopyrightPrivivex
			// 
			lblCopyrightPrivivex.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			lblCopyrightPrivivex.AutoSize = true;
			tableLayoutPanel4.SetColumnSpan(lblCopyrightPrivivex, 3);
			lblCopyrightPrivivex.Location = new System.Drawing.Point(3, 114);
			lblCopyrightPrivivex.Margin = new Padding(4, 0, 4, 0);
			lblCopyrightPrivivex.Name = "lblCopyrightPrivivex";
			lblCopyrightPrivivex.Size = new System.Drawing.Size(61, 15);
			lblCopyrightPrivivex.TabIndex = 10;
			lblCopyrightPrivivex.Text = "fdgdfgdfg";
			// 
			// lblVersion
			// 
			tableLayoutPanel4.SetColumnSpan(lblVersion, 3);
			lblVersion.Location = new System.Drawing.Point(3, 0);
			lblVersion.Margin = new Padding(4, 0, 4, 0);
			lblVersion.Name = "lblVersion";
			lblVersion.Size = new System.Drawing.Size(146, 13);
			lblVersion.TabIndex = 0;
			lblVersion.Text = "Version x ,rx";
			// 
			// lblWSversion1
			// 
			lblWSversion1.Anchor = AnchorStyles.Left;
			lblWSversion1.Location = new System.Drawing.Point(3, 59);
			lblWSversion1.Margin = new Padding(3, 1, 3, 1);
			lblWSversion1.Margin = new Padding(4, 2, 4, 2);
			lblWSversion1.Name = "lblWSversion1";
			lblWSversion1.Size = new System.Drawing.Size(146, 13);
			lblWSversion1.TabIndex = 6;
			lblWSversion1.Text = "WebService:";
			// 
			// lblAPIversion1
			// 
			lblAPIversion1.Anchor = AnchorStyles.Left;
			lblAPIversion1.Location = new System.Drawing.Point(3, 44);
			lblAPIversion1.Margin = new Padding(3, 1, 3, 1);
			lblAPIversion1.Margin = new Padding(4, 2, 4, 2);
			lblAPIversion1.Name = "lblAPIversion1";
			lblAPIversion1.Size = new System.Drawing.Size(146, 13);
			lblAPIversion1.TabIndex = 4;
			lblAPIversion1.Text = "API:";
			// 
			// lblDBversion
			// 
			lblDBversion.Location = new System.Drawing.Point(177, 73);
			lblDBversion.Margin = new Padding(4, 2, 4, 2);
			lblDBversion.Name = "lblDBversion";
			lblDBversion.Size = new System.Drawing.Size(133, 13);
			lblDBversion.TabIndex = 9;
			lblDBversion.Text = "DB Version x ,rx";
			// 
			// lblWSversion
			// 
			lblWSversion.Location = new System.Drawing.Point(177, 58);
			lblWSversion.Margin = new Padding(4, 2, 4, 2);
			lblWSversion.Name = "lblWSversion";
			lblWSversion.Size = new System.Drawing.Size(133, 13);
			lblWSversion.TabIndex = 7;
			lblWSversion.Text = "WS Version x ,rx";
			// 
			// lblAPIversion
			// 
			lblAPIversion.Location = new System.Drawing.Point(177, 43);
			lblAPIversion.Margin = new Padding(4, 2, 4, 2);
			lblAPIversion.Name = "lblAPIversion";
			lblAPIversion.Size = new System.Drawing.Size(133, 13);
			lblAPIversion.TabIndex = 5;
			lblAPIversion.Text = "API Version x ,rx";
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.ColumnCount = 1;
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 0, 0);
			tableLayoutPanel1.Controls.Add(grpManagerFor, 0, 1);
			tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 2);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			tableLayoutPanel1.Margin = new Padding(0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 3;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 80F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.Size = new System.Drawing.Size(354, 273);
			tableLayoutPanel1.TabIndex = 4;
			// 
			// tableLayoutPanel3
			// 
			tableLayoutPanel3.ColumnCount = 3;
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			tableLayoutPanel3.Controls.Add(picLogoBCFManagerPrivivex, 1, 0);
			tableLayoutPanel3.Dock = DockStyle.Fill;
			tableLayoutPanel3.Location = new System.Drawing.Point(3, 3);
			tableLayoutPanel3.Name = "tableLayoutPanel3";
			tableLayoutPanel3.RowCount = 1;
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel3.Size = new System.Drawing.Size(348, 74);
			tableLayoutPanel3.TabIndex = 1;
			// 
			// picLogoBCFManagerPrivivex
			// 
			picLogoBCFManagerPrivivex.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			picLogoBCFManagerPrivivex.Image = (Image)resources.GetObject("JaltaTra_128x128");
			picLogoBCFManagerPrivivex.Location = new System.Drawing.Point(137, 3);
			picLogoBCFManagerPrivivex.Name = "picLogoBCFManagerPrivivex";
			picLogoBCFManagerPrivivex.Size = new System.Drawing.Size(74, 68);
			picLogoBCFManagerPrivivex.SizeMode = PictureBoxSizeMode.Zoom;
			picLogoBCFManagerPrivivex.TabIndex = 0;
			picLogoBCFManagerPrivivex.TabStop = false;
			// 
			// tableLayoutPanel2
			// 
			tableLayoutPanel2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanel2.AutoSize = true;
			tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tableLayoutPanel2.ColumnCount = 3;
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			tableLayoutPanel2.Controls.Add(btnOk, 2, 0);
			tableLayoutPanel2.Controls.Add(btnActivateLicense, 1, 0);
			tableLayoutPanel2.Location = new System.Drawing.Point(0, 241);
			tableLayoutPanel2.Margin = new Padding(0);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			tableLayoutPanel2.RowCount = 1;
			tableLayoutPanel2.RowStyles.Add(new RowStyle());
			tableLayoutPanel2.Size = new System.Drawing.Size(354, 32);
			tableLayoutPanel2.TabIndex = 0;
			// 
			// btnOk
			// 
			btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnOk.DialogResult = DialogResult.Cancel;
			btnOk.Location = new System.Drawing.Point(276, 0);
			btnOk.Margin = new Padding(0, 0, 10, 10);
			btnOk.Name = "btnOk";
			btnOk.Size = new System.Drawing.Size(68, 22);
			btnOk.TabIndex = 4;
			btnOk.Text = "&OK";
			btnOk.UseVisualStyleBackColor = true;
			// 
			// btnActivateLicense
			// 
			btnActivateLicense.DialogResult = DialogResult.Cancel;
			btnActivateLicense.Location = new System.Drawing.Point(141, 0);
			btnActivateLicense.Margin = new Padding(0, 0, 0, 10);
			btnActivateLicense.Name = "btnActivateLicense";
			btnActivateLicense.Size = new System.Drawing.Size(72, 22);
			btnActivateLicense.TabIndex = 2;
			btnActivateLicense.Text = "&Activate";
			btnActivateLicense.UseVisualStyleBackColor = true;
			btnActivateLicense.Visible = false;
			// 
			// DlgInfo
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			AutoSize = true;
			ClientSize = new System.Drawing.Size(354, 273);
			Controls.Add(tableLayoutPanel1);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = global::BcfManagerResources.Resources.Icon;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "DlgInfo";
			StartPosition = FormStartPosition.CenterParent;
			grpManagerFor.ResumeLayout(false);
			grpManagerFor.PerformLayout();
			tableLayoutPanel4.ResumeLayout(false);
			tableLayoutPanel4.PerformLayout();
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			tableLayoutPanel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)picLogoBCFManagerPrivivex).EndInit();
			tableLayoutPanel2.ResumeLayout(false);
			ResumeLayout(false);
		}



		#endregion

		#region button event handlers

		private void btnOk_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion

		#region Public methods

		public DialogResult ShowForm(BC_ProjectManager dataModel)
		{
			// The localized template gets two values: the display version and the assembly file
			// version.
			lblVersion.Text = PRIVIVEX.Localization.GetText(Globals.INFO_VERSION_BUILD, Globals.sDisplayVersion, Globals.GetAssemblyFileVersion());
			String sValueVersionAPI = dataModel.GetAPIVersionString();
			String sValueVersionWS = dataModel.GetWSVersionString();
			String sValueVersionDBVersion = dataModel.GetDBVersionString();
			// An empty or null API string is shown as "not connected". Unlike the next two lines,
			// no marker string is checked here.
			lblAPIversion.Text = string.IsNullOrEmpty(sValueVersionAPI) ? PRIVIVEX.Localization.GetText(Globals.TEXT_NOT_CONNECTED) : sValueVersionAPI;
			// The value is lowercased before it is compared, so the marker match ignores case only
			// if the marker itself is lowercase.
			lblWSversion.Text = string.IsNullOrEmpty(sValueVersionWS) || sValueVersionWS.ToLower() == Globals.TEXT_NOT_CONNECTED_MESSAGE_FROM_DM ? PRIVIVEX.Localization.GetText(Globals.TEXT_NOT_CONNECTED) : sValueVersionWS;
			lblDBversion.Text = string.IsNullOrEmpty(sValueVersionDBVersion) || sValueVersionDBVersion.ToLower() == Globals.TEXT_NOT_CONNECTED_MESSAGE_FROM_DM ? PRIVIVEX.Localization.GetText(Globals.TEXT_NOT_CONNECTED) : sValueVersionDBVersion;
			// The result of ShowDialog is discarded, so the caller gets OK whichever button closed
			// the dialog.
			ShowDialog();
			return System.Windows.Forms.DialogResult.OK;
		}

		#endregion
	}
}
