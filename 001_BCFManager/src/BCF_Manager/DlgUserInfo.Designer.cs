namespace BCF_Manager
{
    partial class DlgUserInfo
    {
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
            this.components = new System.ComponentModel.Container();
            this.bOK = new System.Windows.Forms.Button();
            this.gbEmail = new System.Windows.Forms.GroupBox();
            this.cbRoles = new System.Windows.Forms.ComboBox();
            this.lblRole = new System.Windows.Forms.Label();
            this.lblLastname = new System.Windows.Forms.Label();
            this.tbLastname = new System.Windows.Forms.TextBox();
            this.tbFirstname = new System.Windows.Forms.TextBox();
            this.lblFirstname = new System.Windows.Forms.Label();
            this.tbEmail = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblExplain = new System.Windows.Forms.Label();
            this.bCancel = new System.Windows.Forms.Button();
            this.gbEmail.SuspendLayout();
            this.SuspendLayout();
            // 
            // DlgUserInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(365, 299);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.lblExplain);
            this.Controls.Add(this.gbEmail);
            this.Controls.Add(this.bOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = global::BcfManagerResources.Resources.Icon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExtranetInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgUserInfo_FormClosing);
            // 
            // gbEmail
            // 
            this.gbEmail.Controls.Add(this.cbRoles);
            this.gbEmail.Controls.Add(this.lblRole);
            this.gbEmail.Controls.Add(this.lblLastname);
            this.gbEmail.Controls.Add(this.tbLastname);
            this.gbEmail.Controls.Add(this.tbFirstname);
            this.gbEmail.Controls.Add(this.lblFirstname);
            this.gbEmail.Controls.Add(this.tbEmail);
            this.gbEmail.Controls.Add(this.lblEmail);
            this.gbEmail.Location = new System.Drawing.Point(25, 31);
            this.gbEmail.Name = "gbEmail";
            this.gbEmail.Size = new System.Drawing.Size(605, 118);
            this.gbEmail.TabIndex = 0;
            this.gbEmail.TabStop = false;
            // 
            // tbEmail
            // 
            this.tbEmail.Location = new System.Drawing.Point(296, 7);
            this.tbEmail.Margin = new System.Windows.Forms.Padding(3);
            this.tbEmail.MaxLength = 175;
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Size = new System.Drawing.Size(297, 41);
            this.tbEmail.TabIndex = 169;
            this.tbEmail.TextChanged += new System.EventHandler(this.tbEmail_TextChanged);
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(6, 13);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(189, 38);
            this.lblEmail.TabIndex = 0;
            this.lblEmail.Text = "STNG_EMAIL";
            // 
            // lblExplain
            // 
            this.lblExplain.Location = new System.Drawing.Point(19, 19);
            this.lblExplain.Name = "lblExplain";
            this.lblExplain.Size = new System.Drawing.Size(364, 105);
            this.lblExplain.TabIndex = 7;
            this.lblExplain.Text = "USER_INFO_RECONFIRM_EMAIL";
            // 
            // lblRole
            // 
            this.lblRole.Location = new System.Drawing.Point(6, 140);
            this.lblRole.Name = "lblLastname";
            this.lblRole.Size = new System.Drawing.Size(189, 38);
            this.lblRole.TabIndex = 180;
            this.lblRole.Text = "GUI_ROLE";
            // 
            // lblLastname
            // 
            this.lblLastname.Location = new System.Drawing.Point(6, 73);
            this.lblLastname.Name = "lblFirstname";
            this.lblLastname.Size = new System.Drawing.Size(189, 38);
            this.lblLastname.TabIndex = 29;
            this.lblLastname.Text = "GUI_LASTNAME";
            // 
            // tbLastname
            // 
            this.tbLastname.Location = new System.Drawing.Point(296, 7);
            this.tbLastname.MaxLength = 175;
            this.tbLastname.Name = "tbLastname";
            this.tbLastname.Size = new System.Drawing.Size(297, 41);
            this.tbLastname.TabIndex = 295;
            this.tbLastname.TextChanged += new System.EventHandler(this.tbLastname_TextChanged);
            //
            // tbFirstname
            //
            this.tbFirstname.Name = "tbFirstname";
            this.tbFirstname.Location = new System.Drawing.Point(296, 118);
            this.tbFirstname.MaxLength = 175;
            this.tbFirstname.TabIndex = 133;
            this.tbFirstname.Size = new System.Drawing.Size(297, 41);
            this.tbFirstname.TextChanged += new System.EventHandler(this.tbFirstname_TextChanged);
            //
            // lblFirstname
            //
            this.lblFirstname.Location = new System.Drawing.Point(6, 0);
            this.lblFirstname.Name = "lblFromData2";
            this.lblFirstname.Size = new System.Drawing.Size(189, 38);
            this.lblFirstname.TabIndex = 55;
            this.lblFirstname.Text = "GUI_FIRSTNAME";
            //
            // cbRoles
            //
            this.cbRoles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRoles.FormattingEnabled = true;
            this.cbRoles.Location = new System.Drawing.Point(296, 159);
            this.cbRoles.Name = "cbRoles";
            this.cbRoles.Size = new System.Drawing.Size(200, 33);
            this.cbRoles.TabIndex = 61;
            this.cbRoles.SelectedIndexChanged += new System.EventHandler(this.cbRoles_SelectedIndexChanged);

            //
            // bOK
            //
            this.bOK.Location = new System.Drawing.Point(194, 174);
            this.bOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Name = "bOK";
            this.bOK.Enabled = false;
            this.bOK.Size = new System.Drawing.Size(101, 17);
            this.bOK.TabIndex = 42;
            this.bOK.Text = "GUI_OK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            //
            // bCancel
            //
            this.bCancel.Location = new System.Drawing.Point(203, 174);
            this.bCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(101, 17);
            this.bCancel.TabIndex = 8;
            this.bCancel.Text = "GUI_CANCEL";
            this.bCancel.UseVisualStyleBackColor = true;
            this.gbEmail.ResumeLayout(false);
            this.gbEmail.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.GroupBox gbEmail;
        private System.Windows.Forms.TextBox tbEmail;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblExplain;
        private System.Windows.Forms.Label lblRole;
        private System.Windows.Forms.Label lblLastname;
        private System.Windows.Forms.TextBox tbLastname;
        private System.Windows.Forms.TextBox tbFirstname;
        private System.Windows.Forms.Label lblFirstname;
        private System.Windows.Forms.ComboBox cbRoles;
        private System.Windows.Forms.Button bCancel;
    }
}
