using System;
using System.Drawing;
using System.Windows.Forms;

namespace BCF_Manager
{
    public class DlgURL : System.Windows.Forms.Form
    {
        /// <summary>
        /// Static, so every instance shares it. ShowForm resets it to true before each display, so
        /// closing the window any way other than OK counts as a cancel.
        /// </summary>
        private static bool m_bCancelled = true;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblUrl;
        private System.Windows.Forms.TextBox txtUrl;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.GroupBox grpUrl;
        private System.Windows.Forms.OpenFileDialog fileDlg;
        private System.Windows.Forms.Button btnBrowse;

        public DlgURL()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// sUrl is overwritten only when OK was pressed; on cancel the caller keeps the value it
        /// passed in.
        /// </summary>
        public DialogResult ShowForm(ref string sUrl)
        {

            txtUrl.Text = sUrl;

            m_bCancelled = true;
            DialogResult diResult = this.ShowDialog();
            if (m_bCancelled)
            {
                return DialogResult.Cancel;
            }

            // adjust url according to html
            NormalizeUrl();

            sUrl = txtUrl.Text.Trim();

            return DialogResult.OK;
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            m_bCancelled = false;
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            m_bCancelled = true;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgURL));
            lblUrl = new System.Windows.Forms.Label();
            txtUrl = new System.Windows.Forms.TextBox();
            btnCancel = new System.Windows.Forms.Button();
            btnOk = new System.Windows.Forms.Button();
            grpUrl = new System.Windows.Forms.GroupBox();
            btnBrowse = new System.Windows.Forms.Button();
            fileDlg = new System.Windows.Forms.OpenFileDialog();
            grpUrl.SuspendLayout();
            SuspendLayout();
            // 
            // lblUrl
            // 
            lblUrl.AutoSize = true;
            lblUrl.Location = new System.Drawing.Point(3, 16);
            lblUrl.Name = "lblUrl";
            lblUrl.Size = new System.Drawing.Size(27, 13);
            lblUrl.TabIndex = 0;
            lblUrl.Text = "URL";
            // 
            // txtUrl
            // 
            txtUrl.Location = new System.Drawing.Point(36, 13);
            txtUrl.MaxLength = 262;
            txtUrl.Name = "txtUrl";
            txtUrl.Size = new System.Drawing.Size(198, 20);
            txtUrl.TabIndex = 1;
            txtUrl.TextChanged += new System.EventHandler(txtUrl_TextChanged);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(152, 50);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 25);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // btnOk
            // 
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(46, 50);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(75, 25);
            btnOk.TabIndex = 0;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new System.EventHandler(btnOk_Click);
            // 
            // grpUrl
            // 
            grpUrl.Controls.Add(btnBrowse);
            grpUrl.Controls.Add(lblUrl);
            grpUrl.Controls.Add(txtUrl);
            grpUrl.Location = new System.Drawing.Point(2, 3);
            grpUrl.Name = "grpUrl";
            grpUrl.Size = new System.Drawing.Size(300, 42);
            grpUrl.TabIndex = 3;
            grpUrl.TabStop = false;
            // 
            // btnBrowse
            // 
            btnBrowse.Location = new System.Drawing.Point(240, 10);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(54, 26);
            btnBrowse.TabIndex = 2;
            btnBrowse.Text = "Browse";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += new System.EventHandler(btnBrowse_Click);
            // 
            // fileDlg
            // 
            fileDlg.DefaultExt = "html";
            fileDlg.FileName = "index.html";
            fileDlg.Title = "Select html file";
            // 
            // DlgURL
            // 
            AcceptButton = btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(303, 82);
            Controls.Add(grpUrl);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "DlgURL";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select HTML";
            grpUrl.ResumeLayout(false);
            grpUrl.PerformLayout();
            ResumeLayout(false);

        }
        #endregion

        void btnBrowse_Click(object sender, EventArgs e)
        {
            // Clearing the name stops the designer default "index.html" or the previous pick from
            // being suggested; if the browse is cancelled, the text box keeps its old value.
            fileDlg.FileName = "";
            string url = "";

            DialogResult result = fileDlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                url = fileDlg.FileName;
                txtUrl.Text = url;
            }
        }

        private void NormalizeUrl()
        {
            string sUrl = txtUrl.Text;
            if (!sUrl.Contains("://") && !System.IO.File.Exists(sUrl))
            {
                txtUrl.Text = "http://" + sUrl;
            }
        }

        private void txtUrl_TextChanged(object sender, EventArgs e)
        {
            string sUrl = txtUrl.Text;
            sUrl.Trim();
        }
    }
}
