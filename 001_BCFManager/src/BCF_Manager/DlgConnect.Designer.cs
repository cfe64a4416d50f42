using BcfManagerResources;
using System.Windows.Forms;
namespace BCF_Manager
{
    partial class DlgConnect
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.connectTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.cmb_WS = new System.Windows.Forms.ComboBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblService = new System.Windows.Forms.Label();
            this.lblProject = new System.Windows.Forms.Label();
            this.lblSeparator = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnFilter = new System.Windows.Forms.Button();
            this.lblFilterInfo = new System.Windows.Forms.Label();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lvProjects = new System.Windows.Forms.ListView();
            this.colHdrProject = new System.Windows.Forms.ColumnHeader();
            this.pnlProjectList = new System.Windows.Forms.Panel();
            this.lblCurrentUser = new System.Windows.Forms.Label();
            this.linkSwitchUser = new System.Windows.Forms.Label();
            this.connectTableLayout.SuspendLayout();
            this.pnlProjectList.SuspendLayout();
            this.SuspendLayout();
            // 
            // connectTableLayout
            // 
            this.connectTableLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.connectTableLayout.AutoSize = true;
            this.connectTableLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.connectTableLayout.ColumnCount = 2;
            this.connectTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.connectTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.connectTableLayout.Controls.Add(this.cmb_WS, 0, 0);
            this.connectTableLayout.Controls.Add(this.btnConnect, 1, 0);
            this.connectTableLayout.Location = new System.Drawing.Point(12, 29);
            this.connectTableLayout.Name = "connectTableLayout";
            this.connectTableLayout.RowCount = 1;
            this.connectTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.connectTableLayout.Size = new System.Drawing.Size(380, 29);
            this.connectTableLayout.TabIndex = 31;
            // 
            // cmb_WS
            // 
            this.cmb_WS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cmb_WS.FormattingEnabled = true;
            this.cmb_WS.Location = new System.Drawing.Point(3, 4);
            this.cmb_WS.Name = "cmb_WS";
            this.cmb_WS.Size = new System.Drawing.Size(272, 21);
            this.cmb_WS.TabIndex = 1;
            this.cmb_WS.SelectedIndexChanged += new System.EventHandler(this.cmb_WS_SelectedIndexChanged);
            this.cmb_WS.TextChanged += new System.EventHandler(this.cmb_WS_TextChanged);
            // 
            // btnConnect
            // 
            this.btnConnect.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnConnect.AutoSize = true;
            this.btnConnect.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnConnect.Location = new System.Drawing.Point(281, 3);
            this.btnConnect.MinimumSize = new System.Drawing.Size(96, 22);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(96, 23);
            this.btnConnect.TabIndex = 2;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(312, 334);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblService
            // 
            this.lblService.Location = new System.Drawing.Point(9, 12);
            this.lblService.Name = "lblService";
            this.lblService.Size = new System.Drawing.Size(128, 13);
            this.lblService.TabIndex = 21;
            this.lblService.Text = "JaltaTra address";
            // 
            // lblProject
            // 
            this.lblProject.Location = new System.Drawing.Point(9, 117);
            this.lblProject.Name = "lblProject";
            this.lblProject.Size = new System.Drawing.Size(361, 13);
            this.lblProject.TabIndex = 22;
            this.lblProject.Text = "Project:";
            this.lblProject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSeparator
            // 
            this.lblSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSeparator.Location = new System.Drawing.Point(12, 107);
            this.lblSeparator.Name = "lblSeparator";
            this.lblSeparator.Size = new System.Drawing.Size(378, 2);
            this.lblSeparator.TabIndex = 23;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(224, 334);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnFilter
            // 
            this.btnFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnFilter.Image = BcfManagerResources.Resources.Icon_Filter_16;
            this.btnFilter.Location = new System.Drawing.Point(12, 276);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Size = new System.Drawing.Size(24, 24);
            this.btnFilter.TabIndex = 4;
            this.btnFilter.UseVisualStyleBackColor = true;
            this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
            // 
            // lblFilterInfo
            // 
            this.lblFilterInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFilterInfo.AutoEllipsis = true;
            this.lblFilterInfo.Location = new System.Drawing.Point(40, 281);
            this.lblFilterInfo.Margin = new System.Windows.Forms.Padding(0);
            this.lblFilterInfo.Name = "lblFilterInfo";
            this.lblFilterInfo.Size = new System.Drawing.Size(348, 42);
            this.lblFilterInfo.TabIndex = 25;
            this.lblFilterInfo.Text = "Filter info";
            // 
            // lvProjects
            // 
            this.lvProjects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvProjects.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvProjects.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvProjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colHdrProject});
            this.lvProjects.FullRowSelect = true;
            this.lvProjects.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvProjects.HideSelection = false;
            this.lvProjects.LabelWrap = false;
            this.lvProjects.Location = new System.Drawing.Point(1, 1);
            this.lvProjects.Margin = new System.Windows.Forms.Padding(0);
            this.lvProjects.MultiSelect = false;
            this.lvProjects.Name = "lvProjects";
            this.lvProjects.OwnerDraw = true;
            this.lvProjects.Size = new System.Drawing.Size(376, 134);
            this.lvProjects.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvProjects.TabIndex = 3;
            this.lvProjects.UseCompatibleStateImageBehavior = false;
            this.lvProjects.View = System.Windows.Forms.View.Details;
            this.lvProjects.SelectedIndexChanged += new System.EventHandler(this.lvProjects_SelectedIndexChanged);
            this.lvProjects.DrawItem += lvProjects_DrawListViewItem;
            // 
            // colHdrProject
            // 
            this.colHdrProject.Text = "Project";
            // 
            // pnlProjectList
            // 
            this.pnlProjectList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlProjectList.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.pnlProjectList.Controls.Add(this.lvProjects);
            this.pnlProjectList.Location = new System.Drawing.Point(12, 133);
            this.pnlProjectList.Name = "pnlProjectList";
            this.pnlProjectList.Size = new System.Drawing.Size(378, 136);
            this.pnlProjectList.TabIndex = 27;
            // 
            // lblCurrentUser
            // 
            this.lblCurrentUser.Location = new System.Drawing.Point(12, 63);
            this.lblCurrentUser.Name = "lblCurrentUser";
            this.lblCurrentUser.Size = new System.Drawing.Size(292, 13);
            this.lblCurrentUser.TabIndex = 28;
            this.lblCurrentUser.Text = "Current user:";
            this.lblCurrentUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // linkSwitchUser
            // 
            this.linkSwitchUser.AutoSize = true;
            this.linkSwitchUser.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.linkSwitchUser.Location = new System.Drawing.Point(12, 84);
            this.linkSwitchUser.Name = "linkSwitchUser";
            this.linkSwitchUser.Size = new System.Drawing.Size(71, 13);
            this.linkSwitchUser.TabIndex = 30;
            this.linkSwitchUser.TabStop = true;
            this.linkSwitchUser.Text = "Switch user...";
            this.linkSwitchUser.Click += new System.EventHandler(this.linkSwitchUser_Click);
            // 
            // DlgConnect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AcceptButton = this.btnConnect;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(402, 365);
            this.Controls.Add(this.linkSwitchUser);
            this.Controls.Add(this.lblCurrentUser);
            this.Controls.Add(this.pnlProjectList);
            this.Controls.Add(this.connectTableLayout);
            this.Controls.Add(this.lblService);
            this.Controls.Add(this.lblProject);
            this.Controls.Add(this.lblSeparator);
            this.Controls.Add(this.btnFilter);
            this.Controls.Add(this.lblFilterInfo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = BcfManagerResources.Resources.Icon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgConnect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.connectTableLayout.ResumeLayout(false);
            this.connectTableLayout.PerformLayout();
            this.pnlProjectList.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel connectTableLayout;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lblService;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ComboBox cmb_WS;
        private System.Windows.Forms.Button btnFilter;
        private System.Windows.Forms.Label lblFilterInfo;
        private System.Windows.Forms.ToolTip ToolTip1;
        private System.Windows.Forms.Label lblProject;
        private System.Windows.Forms.Label lblSeparator;
        private System.Windows.Forms.ListView lvProjects;
        private System.Windows.Forms.ColumnHeader colHdrProject;
        private System.Windows.Forms.Panel pnlProjectList;
        private System.Windows.Forms.Label lblCurrentUser;
        private System.Windows.Forms.Label linkSwitchUser;
    }
}
