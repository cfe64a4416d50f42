/*
 * Modal dialog that offers an update. Captions are localized when it is built, More info opens an
 * information page, and Install first tries to launch a local installer executable, then falls
 * back to opening the add-on download URL in the default handler. Install stays disabled when that
 * URL is empty. Launch failures are ignored, so the dialog just stays open.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using PRIVIVEX;

namespace BCF_Manager
{
    internal class DlgNewVersion : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label lblExplanation;
        private Button btnMoreInfo;
        private Button btnInstall;
        private Button btnClose;

        public void TranslateCaptions()
        {
            lblExplanation.Text = Localization.GetText(Globals.TEXT_BCF_MANAGER_DOWNLOAD_NEW_VERSION, "JaltaTra BCF Manager");
            btnMoreInfo.Text = Localization.GetText(Globals.GUI_MOREINFO);
            btnInstall.Text = Localization.GetText(Globals.GUI_INSTALL);
            btnClose.Text = Localization.GetText(Globals.GUI_CLOSE);
        }

        public DlgNewVersion()
        {
            InitializeComponent();

            TranslateCaptions();

            // Install is enabled only when a download URL exists, even if a local installer could
            // be found.
            btnInstall.Enabled = !string.IsNullOrEmpty(Globals.mDataModel.GetAddOnDownloadUrl());
        }

        public void ShowForm(string caption)
        {
            // The caption is set before ShowDialog, which blocks until the dialog closes; Close
            // returns DialogResult.Cancel.
            Text = caption;

            ShowDialog();
        }

        private void btnMoreInfo_Click(object sender, EventArgs e)
        {
            StartUrl(Globals.TEXT_URL_NEWVERSION_INFO_BCFM);
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            string installerDir = "";
            bool launchedJaltaTraInstaller = false;

            if (Globals.GetJaltaTraInstallerLocation(Globals.JALTATRA_INSTALLER, ref installerDir))
            {
                // The directory is concatenated directly, so it must already end with a path
                // separator.
                string installerPath = installerDir + Globals.JALTATRA_INSTALLER + ".exe";
                if (File.Exists(installerPath))
                {
                    try
                    {
                        Process.Start(installerPath);
                        launchedJaltaTraInstaller = true;
                    }
                    catch (Exception) { }
                }
            }

            // Reached when no installer directory is found, when the executable is missing, or
            // when Process.Start throws.
            if (!launchedJaltaTraInstaller)
            {
                StartUrl(Globals.mDataModel.GetAddOnDownloadUrl());
            }
        }

        private void StartUrl(string url)
        {
            try
            {
                // UseShellExecute lets the shell open a URL in its registered handler; any failure
                // is swallowed.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception) { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.lblExplanation = new System.Windows.Forms.Label();
            this.btnMoreInfo = new System.Windows.Forms.Button();
            this.btnInstall = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(0, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            // 
            // lblExplanation
            // 
            this.lblExplanation.Location = new System.Drawing.Point(18, 14);
            this.lblExplanation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblExplanation.Name = "lblExplanation";
            this.lblExplanation.Size = new System.Drawing.Size(588, 88);
            this.lblExplanation.TabIndex = 0;
            this.lblExplanation.Text = "There is an update for this {0} available.\\nWe advise you to install the new vers" +
    "ion as soon as possible to profit from better performance, reliability and funct" +
    "ionality.";
            // 
            // btnMoreInfo
            // 
            this.btnMoreInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnMoreInfo.Location = new System.Drawing.Point(15, 116);
            this.btnMoreInfo.Margin = new System.Windows.Forms.Padding(4);
            this.btnMoreInfo.Name = "btnMoreInfo";
            this.btnMoreInfo.Size = new System.Drawing.Size(188, 34);
            this.btnMoreInfo.TabIndex = 2;
            this.btnMoreInfo.Text = "More info";
            this.btnMoreInfo.UseVisualStyleBackColor = true;
            this.btnMoreInfo.Click += new EventHandler(btnMoreInfo_Click);
            // 
            // btnInstall
            // 
            this.btnInstall.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnInstall.Location = new System.Drawing.Point(218, 116);
            this.btnInstall.Margin = new System.Windows.Forms.Padding(4);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(188, 34);
            this.btnInstall.TabIndex = 1;
            this.btnInstall.Text = "Install";
            this.btnInstall.UseVisualStyleBackColor = true;
            this.btnInstall.Click += new EventHandler(btnInstall_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(420, 116);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(188, 34);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // DlgNewVersion
            // 
            this.Icon = global::BcfManagerResources.Resources.Icon;
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(624, 159);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.btnMoreInfo);
            this.Controls.Add(this.lblExplanation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgNewVersion";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;  
            this.Text = "BCF Manager - New Version";
            this.ResumeLayout(false);
        }
    }
}
