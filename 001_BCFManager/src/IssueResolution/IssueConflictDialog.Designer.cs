namespace IssueResolution
{
    internal partial class IssueConflictDialog
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnViewInBC;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.RadioButton radioKeepChanges;
        private System.Windows.Forms.RadioButton radioDiscardChanges;
        private System.Windows.Forms.Label lblResolveDescription;
        private System.Windows.Forms.GroupBox grpResolveOptions;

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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnViewInBC = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.radioKeepChanges = new System.Windows.Forms.RadioButton();
            this.radioDiscardChanges = new System.Windows.Forms.RadioButton();
            this.lblResolveDescription = new System.Windows.Forms.Label();
            this.grpResolveOptions = new System.Windows.Forms.GroupBox();
            this.grpResolveOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(272, 110);
            this.btnCancel.Name = LookupText(13192);
            this.btnCancel.Size = new System.Drawing.Size(101, 23);
            this.btnCancel.TabIndex = 40;
            this.btnCancel.Text = LookupText(13214);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.cont_Click);
            // 
            // btnViewInBC
            // 
            this.btnViewInBC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnViewInBC.Location = new System.Drawing.Point(11, 110);
            this.btnViewInBC.Name = LookupText(33410);
            this.btnViewInBC.Size = new System.Drawing.Size(149, 23);
            this.btnViewInBC.TabIndex = 20;
            this.btnViewInBC.Text = LookupText(33436);
            this.btnViewInBC.UseVisualStyleBackColor = true;
            this.btnViewInBC.Click += new System.EventHandler(this.btnViewInBC_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(166, 110);
            this.btnOK.Name = LookupText(13170);
            this.btnOK.Size = new System.Drawing.Size(100, 23);
            this.btnOK.TabIndex = 30;
            this.btnOK.Text = LookupText(13184);
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // radioKeepChanges
            // 
            this.radioKeepChanges.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioKeepChanges.Location = new System.Drawing.Point(6, 19);
            this.radioKeepChanges.Name = LookupText(33474);
            this.radioKeepChanges.Size = new System.Drawing.Size(348, 17);
            this.radioKeepChanges.TabIndex = 0;
            this.radioKeepChanges.TabStop = true;
            this.radioKeepChanges.Text = LookupText(33510);
            this.radioKeepChanges.UseVisualStyleBackColor = true;
            this.radioKeepChanges.CheckedChanged += new System.EventHandler(this.radioKeepChanges_CheckedChanged);
            // 
            // radioDiscardChanges
            // 
            this.radioDiscardChanges.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioDiscardChanges.Location = new System.Drawing.Point(6, 42);
            this.radioDiscardChanges.Name = LookupText(33544);
            this.radioDiscardChanges.Size = new System.Drawing.Size(348, 17);
            this.radioDiscardChanges.TabIndex = 10;
            this.radioDiscardChanges.TabStop = true;
            this.radioDiscardChanges.Text = LookupText(33586);
            this.radioDiscardChanges.UseVisualStyleBackColor = true;
            this.radioDiscardChanges.CheckedChanged += new System.EventHandler(this.radioDiscardChanges_CheckedChanged);
            // 
            // lblResolveDescription
            // 
            this.lblResolveDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblResolveDescription.Location = new System.Drawing.Point(13, 13);
            this.lblResolveDescription.Name = LookupText(33678);
            this.lblResolveDescription.Size = new System.Drawing.Size(359, 13);
            this.lblResolveDescription.TabIndex = 0;
            this.lblResolveDescription.Text = LookupText(33724);
            // 
            // grpResolveOptions
            // 
            this.grpResolveOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpResolveOptions.Controls.Add(this.radioDiscardChanges);
            this.grpResolveOptions.Controls.Add(this.radioKeepChanges);
            this.grpResolveOptions.Location = new System.Drawing.Point(12, 33);
            this.grpResolveOptions.Name = LookupText(33832);
            this.grpResolveOptions.Size = new System.Drawing.Size(360, 66);
            this.grpResolveOptions.TabIndex = 10;
            this.grpResolveOptions.TabStop = false;
            this.grpResolveOptions.Text = LookupText(33870);
            // 
            // IssueConflictDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 144);
            this.Controls.Add(this.grpResolveOptions);
            this.Controls.Add(this.lblResolveDescription);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnViewInBC);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = BcfManagerResources.Resources.Icon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = LookupText(33912);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.grpResolveOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
