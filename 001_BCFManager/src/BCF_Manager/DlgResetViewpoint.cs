/*
 * Modal dialog that asks which linked objects a viewpoint reset should include. ShowForm fills the
 * combo box with three options, selects the saved choice and shows the dialog; the OK and Cancel
 * click handlers set a static flag that decides the result, and only an OK result stores and saves
 * the choice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace BCF_Manager
{
    public class DlgResetViewpoint : System.Windows.Forms.Form
    {
        /// <summary>
        /// Static, so it is shared by all instances; ShowForm resets it to true before each display
        /// so closing by the title bar counts as cancel.
        /// </summary>
        static bool cancelled = true;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbResetViewpoint;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ComboBox cbLinkObjects;
        private System.Windows.Forms.Label lblQuestion;
        private System.Windows.Forms.Label lblHidden;

        /// <summary>
        /// Shows the dialog and stores the selected option for linked objects
        /// </summary>
        /// <returns>Dialog Result</returns>
        public System.Windows.Forms.DialogResult ShowForm()
        {
            // InitializeComponent already added the same three items in another order; clearing
            // first avoids duplicates and sets the order shown.
            cbLinkObjects.Items.Clear();
            cbLinkObjects.Items.Add(Globals.LINK_OBJECTS_VISIBLE);
            cbLinkObjects.Items.Add(Globals.LINK_OBJECTS_SELECTED);
            cbLinkObjects.Items.Add(Globals.LINK_OBJECTS_NONE);
            // With DropDownList style, setting Text selects the item whose text matches the saved
            // setting.
            cbLinkObjects.Text = Globals.sLinkObjects;
            cancelled = true;
            // Blocks until a button's DialogResult closes the form; its Click handler has already
            // set the flag by then.
            ShowDialog();
            if (cancelled)
                return System.Windows.Forms.DialogResult.Cancel;
            Globals.sLinkObjects = cbLinkObjects.Text;
            Globals.SaveSettings();
            return System.Windows.Forms.DialogResult.OK;
        }

        public DlgResetViewpoint()
        {
            InitializeComponent();
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            cancelled = false;
        }
        void btnCancel_Click(object sender, EventArgs e)
        {
            cancelled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((components != null)) components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgResetViewpoint));
            gbResetViewpoint = new System.Windows.Forms.GroupBox();
            lblHidden = new System.Windows.Forms.Label();
            cbLinkObjects = new System.Windows.Forms.ComboBox();
            lblQuestion = new System.Windows.Forms.Label();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            gbResetViewpoint.SuspendLayout();
            this.SuspendLayout();
            gbResetViewpoint.Controls.Add(lblHidden);
            gbResetViewpoint.Controls.Add(cbLinkObjects);
            gbResetViewpoint.Controls.Add(lblQuestion);
            gbResetViewpoint.Location = new System.Drawing.Point(8, 8);
            gbResetViewpoint.Name = "gbResetViewpoint";
            gbResetViewpoint.Size = new System.Drawing.Size(222, 108);
            gbResetViewpoint.TabIndex = 0;
            gbResetViewpoint.TabStop = false;
            lblHidden.AutoSize = true;
            lblHidden.Location = new System.Drawing.Point(14, 18);
            lblHidden.Name = "lblHidden";
            lblHidden.Size = new System.Drawing.Size(8, 49);
            lblHidden.TabIndex = 1;
            lblHidden.Text = "-";
            lblHidden.Visible = false;
            cbLinkObjects.DisplayMember = "Text";
            cbLinkObjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbLinkObjects.Items.AddRange(new object[] {
            Globals.LINK_OBJECTS_NONE,
            Globals.LINK_OBJECTS_VISIBLE,
            Globals.LINK_OBJECTS_SELECTED});
            cbLinkObjects.FormattingEnabled = true;
            cbLinkObjects.Location = new System.Drawing.Point(16, 76);
            cbLinkObjects.Name = "cbLinkObjects";
            cbLinkObjects.Size = new System.Drawing.Size(190, 23);
            cbLinkObjects.TabIndex = 2;
            lblQuestion.AutoSize = true;
            lblQuestion.Font =
            new System.Drawing.Font("Microsoft Sans Serif",
            8, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            lblQuestion.Location = new System.Drawing.Point(27, 18);
            lblQuestion.Name = "lblQuestion";
            lblQuestion.Size = new System.Drawing.Size(180, 49);
            lblQuestion.TabIndex = 0;
            lblQuestion.Text = "Linked objects:";
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(46, 120);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(73, 25);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(125, 120);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(73, 25);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            this.AcceptButton = btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode =
            System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(238, 151);
            this.Controls.Add(btnCancel);
            this.Controls.Add(btnOK);
            this.Controls.Add(gbResetViewpoint);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgResetViewpoint";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Reset Viewpoint";
            gbResetViewpoint.ResumeLayout(false);
            gbResetViewpoint.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
