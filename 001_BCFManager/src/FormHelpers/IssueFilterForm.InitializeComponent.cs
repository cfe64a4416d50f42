/*
 * Builds the issue filter dialog: labelled drop-down filters, deadline picker and clear button,
 * status checkboxes, and OK, Cancel and Reset buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FormHelpers
{
    internal partial class IssueFilterForm : Form
    {
        /// <summary>
        /// The deadline picker starts hidden and sits at the same spot as the clickable deadline
        /// label.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpFilter = new System.Windows.Forms.GroupBox();
            this.lblTypeFilter = new System.Windows.Forms.Label();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.cmbArea = new System.Windows.Forms.ComboBox();
            this.lblAreaFilter = new System.Windows.Forms.Label();
            this.lblMilestoneFilter = new System.Windows.Forms.Label();
            this.cmbMilestone = new System.Windows.Forms.ComboBox();
            this.lblLabelsFilter = new System.Windows.Forms.Label();
            this.cmbLabel = new System.Windows.Forms.ComboBox();
            this.lblAssignedToFilter = new System.Windows.Forms.Label();
            this.cmbAssignedTo = new System.Windows.Forms.ComboBox();
            this.dtpDeadline = new System.Windows.Forms.DateTimePicker();
            this.lblDeadlineFilter = new System.Windows.Forms.Label();
            this.lblCreatedByFilter = new System.Windows.Forms.Label();
            this.cmbCreatedBy = new System.Windows.Forms.ComboBox();
            this.lblDeadlineValue = new System.Windows.Forms.Label();
            this.btnClearDeadline = new ClearDeadlineButton();
            this.lblCustom1Filter = new System.Windows.Forms.Label();
            this.cmbCustom1 = new System.Windows.Forms.ComboBox();
            this.lblPriorityFilter = new System.Windows.Forms.Label();
            this.cmbPriorities = new System.Windows.Forms.ComboBox();
            this.lblCustom2Filter = new System.Windows.Forms.Label();
            this.cmbCustom2 = new System.Windows.Forms.ComboBox();
            this.chkShowActive = new System.Windows.Forms.CheckBox();
            this.chkShowClosed = new System.Windows.Forms.CheckBox();
            this.chkShowResolved = new System.Windows.Forms.CheckBox();
            this.chkShowToApprove = new System.Windows.Forms.CheckBox();
            this.chkHideInvisibleForAll = new System.Windows.Forms.CheckBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpFilter
            // 
            this.grpFilter.AccessibleName = "grpFilter";
            this.grpFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grpFilter.Controls.Add(this.lblCustom2Filter);
            this.grpFilter.Controls.Add(this.lblCustom1Filter);
            this.grpFilter.Controls.Add(this.cmbCustom2);
            this.grpFilter.Controls.Add(this.cmbCustom1);
            this.grpFilter.Controls.Add(this.chkShowToApprove);
            this.grpFilter.Controls.Add(this.lblDeadlineValue);
            this.grpFilter.Controls.Add(this.btnClearDeadline);
            this.grpFilter.Controls.Add(this.dtpDeadline);
            this.grpFilter.Controls.Add(this.lblDeadlineFilter);
            this.grpFilter.Controls.Add(this.lblPriorityFilter);
            this.grpFilter.Controls.Add(this.lblCreatedByFilter);
            this.grpFilter.Controls.Add(this.lblAssignedToFilter);
            this.grpFilter.Controls.Add(this.lblTypeFilter);
            this.grpFilter.Controls.Add(this.lblLabelsFilter);
            this.grpFilter.Controls.Add(this.lblMilestoneFilter);
            this.grpFilter.Controls.Add(this.lblAreaFilter);
            this.grpFilter.Controls.Add(this.chkShowResolved);
            this.grpFilter.Controls.Add(this.chkShowActive);
            this.grpFilter.Controls.Add(this.cmbPriorities);
            this.grpFilter.Controls.Add(this.cmbCreatedBy);
            this.grpFilter.Controls.Add(this.cmbAssignedTo);
            this.grpFilter.Controls.Add(this.cmbType);
            this.grpFilter.Controls.Add(this.cmbArea);
            this.grpFilter.Controls.Add(this.cmbLabel);
            this.grpFilter.Controls.Add(this.cmbMilestone);
            this.grpFilter.Controls.Add(this.chkShowClosed);
            this.grpFilter.Controls.Add(this.chkHideInvisibleForAll);
            this.grpFilter.Location = new System.Drawing.Point(12, 12);
            this.grpFilter.Margin = new System.Windows.Forms.Padding(0);
            this.grpFilter.Name = "grpFilter";
            this.grpFilter.Padding = new System.Windows.Forms.Padding(0);
            this.grpFilter.Size = new System.Drawing.Size(466, 395);
            this.grpFilter.TabIndex = 0;
            this.grpFilter.TabStop = false;
            this.grpFilter.Text = "Filter";
            // 
            // lblTypeFilter
            // 
            this.lblTypeFilter.AccessibleName = "lblTypeFilter";
            this.lblTypeFilter.Location = new System.Drawing.Point(14, 21);
            this.lblTypeFilter.Name = "lblTypeFilter";
            this.lblTypeFilter.Size = new System.Drawing.Size(207, 13);
            this.lblTypeFilter.TabIndex = 39;
            this.lblTypeFilter.Text = "Type";
            // 
            // cmbType
            // 
            this.cmbType.AccessibleName = "cmbType";
            this.cmbType.DisplayMember = "Text";
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Location = new System.Drawing.Point(14, 38);
            this.cmbType.Margin = new System.Windows.Forms.Padding(5);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(207, 21);
            this.cmbType.TabIndex = 0;
            // 
            // cmbArea
            // 
            this.cmbArea.AccessibleName = "cmbArea";
            this.cmbArea.DisplayMember = "Text";
            this.cmbArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbArea.FormattingEnabled = true;
            this.cmbArea.Location = new System.Drawing.Point(14, 82);
            this.cmbArea.Margin = new System.Windows.Forms.Padding(5);
            this.cmbArea.Name = "cmbArea";
            this.cmbArea.Size = new System.Drawing.Size(207, 21);
            this.cmbArea.TabIndex = 2;
            // 
            // lblAreaFilter
            // 
            this.lblAreaFilter.AccessibleName = "lblAreaFilter";
            this.lblAreaFilter.Location = new System.Drawing.Point(14, 65);
            this.lblAreaFilter.Name = "lblAreaFilter";
            this.lblAreaFilter.Size = new System.Drawing.Size(207, 13);
            this.lblAreaFilter.TabIndex = 36;
            this.lblAreaFilter.Text = "Area";
            // 
            // lblMilestoneFilter
            // 
            this.lblMilestoneFilter.AccessibleName = "lblMilestoneFilter";
            this.lblMilestoneFilter.Location = new System.Drawing.Point(14, 109);
            this.lblMilestoneFilter.Name = "lblMilestoneFilter";
            this.lblMilestoneFilter.Size = new System.Drawing.Size(207, 13);
            this.lblMilestoneFilter.TabIndex = 37;
            this.lblMilestoneFilter.Text = "Milestone";
            // 
            // cmbMilestone
            // 
            this.cmbMilestone.AccessibleName = "cmbMilestone";
            this.cmbMilestone.DisplayMember = "Text";
            this.cmbMilestone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMilestone.FormattingEnabled = true;
            this.cmbMilestone.Location = new System.Drawing.Point(14, 126);
            this.cmbMilestone.Margin = new System.Windows.Forms.Padding(5);
            this.cmbMilestone.Name = "cmbMilestone";
            this.cmbMilestone.Size = new System.Drawing.Size(207, 21);
            this.cmbMilestone.TabIndex = 5;
            // 
            // lblLabelsFilter
            // 
            this.lblLabelsFilter.AccessibleName = "lblLabelsFilter";
            this.lblLabelsFilter.Location = new System.Drawing.Point(14, 153);
            this.lblLabelsFilter.Name = "lblLabelsFilter";
            this.lblLabelsFilter.Size = new System.Drawing.Size(207, 13);
            this.lblLabelsFilter.TabIndex = 38;
            this.lblLabelsFilter.Text = "Labels";
            // 
            // cmbLabel
            // 
            this.cmbLabel.AccessibleName = "cmbLabel";
            this.cmbLabel.DisplayMember = "Text";
            this.cmbLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLabel.FormattingEnabled = true;
            this.cmbLabel.Location = new System.Drawing.Point(14, 170);
            this.cmbLabel.Margin = new System.Windows.Forms.Padding(5);
            this.cmbLabel.Name = "cmbLabel";
            this.cmbLabel.Size = new System.Drawing.Size(207, 21);
            this.cmbLabel.TabIndex = 7;
            // 
            // lblAssignedToFilter
            // 
            this.lblAssignedToFilter.AccessibleName = "lblAssignedToFilter";
            this.lblAssignedToFilter.Location = new System.Drawing.Point(246, 21);
            this.lblAssignedToFilter.Name = "lblAssignedToFilter";
            this.lblAssignedToFilter.Size = new System.Drawing.Size(207, 13);
            this.lblAssignedToFilter.TabIndex = 40;
            this.lblAssignedToFilter.Text = "Assigned To";
            // 
            // cmbAssignedTo
            // 
            this.cmbAssignedTo.AccessibleName = "cmbAssignedTo";
            this.cmbAssignedTo.DisplayMember = "Text";
            this.cmbAssignedTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAssignedTo.FormattingEnabled = true;
            this.cmbAssignedTo.Location = new System.Drawing.Point(246, 38);
            this.cmbAssignedTo.Margin = new System.Windows.Forms.Padding(5);
            this.cmbAssignedTo.Name = "cmbAssignedTo";
            this.cmbAssignedTo.Size = new System.Drawing.Size(207, 21);
            this.cmbAssignedTo.TabIndex = 1;
            this.cmbAssignedTo.SelectedIndexChanged += new System.EventHandler(this.OnAssignedToChanged);
            // 
            // dtpDeadline
            // 
            this.dtpDeadline.AccessibleName = "dtpDeadline";
            this.dtpDeadline.Location = new System.Drawing.Point(246, 84);
            this.dtpDeadline.MaxDate = new System.DateTime(2038, 1, 18, 0, 0, 0, 0);
            this.dtpDeadline.MinDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            this.dtpDeadline.Name = "dtpDeadline";
            this.dtpDeadline.Size = new System.Drawing.Size(175, 20);
            this.dtpDeadline.TabIndex = 4;
            this.dtpDeadline.Visible = false;
            this.dtpDeadline.ValueChanged += new System.EventHandler(this.RefreshDeadlineState);
            this.dtpDeadline.Enter += new System.EventHandler(this.OnDeadlineDefaultRequested);
            // 
            // lblDeadlineFilter
            // 
            this.lblDeadlineFilter.AccessibleName = "lblDeadlineFilter";
            this.lblDeadlineFilter.Location = new System.Drawing.Point(246, 65);
            this.lblDeadlineFilter.Name = "lblDeadlineFilter";
            this.lblDeadlineFilter.Size = new System.Drawing.Size(207, 13);
            this.lblDeadlineFilter.TabIndex = 43;
            this.lblDeadlineFilter.Text = "Deadline";
            // 
            // lblCreatedByFilter
            // 
            this.lblCreatedByFilter.AccessibleName = "lblCreatedByFilter";
            this.lblCreatedByFilter.Location = new System.Drawing.Point(246, 109);
            this.lblCreatedByFilter.Name = "lblCreatedByFilter";
            this.lblCreatedByFilter.Size = new System.Drawing.Size(207, 13);
            this.lblCreatedByFilter.TabIndex = 41;
            this.lblCreatedByFilter.Text = "Created by";
            // 
            // cmbCreatedBy
            // 
            this.cmbCreatedBy.AccessibleName = "cmbCreatedBy";
            this.cmbCreatedBy.DisplayMember = "Text";
            this.cmbCreatedBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCreatedBy.FormattingEnabled = true;
            this.cmbCreatedBy.Location = new System.Drawing.Point(246, 126);
            this.cmbCreatedBy.Margin = new System.Windows.Forms.Padding(5);
            this.cmbCreatedBy.Name = "cmbCreatedBy";
            this.cmbCreatedBy.Size = new System.Drawing.Size(207, 21);
            this.cmbCreatedBy.TabIndex = 6;
            // 
            // lblDeadlineValue
            // 
            this.lblDeadlineValue.AccessibleName = "lblDeadlineValue";
            this.lblDeadlineValue.BackColor = System.Drawing.SystemColors.Window;
            this.lblDeadlineValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDeadlineValue.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblDeadlineValue.Location = new System.Drawing.Point(246, 84);
            this.lblDeadlineValue.Name = "lblDeadlineValue";
            this.lblDeadlineValue.Size = new System.Drawing.Size(159, 19);
            this.lblDeadlineValue.TabIndex = 3;
            this.lblDeadlineValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDeadlineValue.Click += new System.EventHandler(this.OnDeadlineResetToDefault);
            // 
            // btnClearDeadline
            // 
            this.btnClearDeadline.AccessibleName = "btnClearDeadline";
            this.btnClearDeadline.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClearDeadline.Image = global::BcfManagerResources.Resources.Icon_Delete_16;
            this.btnClearDeadline.Location = new System.Drawing.Point(427, 80);
            this.btnClearDeadline.Name = "btnClearDeadline";
            this.btnClearDeadline.Size = new System.Drawing.Size(26, 26);
            this.btnClearDeadline.TabIndex = 7;
            this.btnClearDeadline.UseVisualStyleBackColor = true;
            this.btnClearDeadline.Click += new System.EventHandler(this.OnDeadlinePickerChanged);
            // 
            // lblCustom1Filter
            // 
            this.lblCustom1Filter.AccessibleName = "lblLabelsFilter";
            this.lblCustom1Filter.Location = new System.Drawing.Point(246, 153);
            this.lblCustom1Filter.Name = "lblCustom1Filter";
            this.lblCustom1Filter.Size = new System.Drawing.Size(207, 13);
            this.lblCustom1Filter.TabIndex = 47;
            this.lblCustom1Filter.Text = "Custom 1";
            // 
            // cmbCustom1
            // 
            this.cmbCustom1.AccessibleName = "cmbLabel";
            this.cmbCustom1.DisplayMember = "Text";
            this.cmbCustom1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCustom1.FormattingEnabled = true;
            this.cmbCustom1.Location = new System.Drawing.Point(246, 170);
            this.cmbCustom1.Margin = new System.Windows.Forms.Padding(5);
            this.cmbCustom1.Name = "cmbCustom1";
            this.cmbCustom1.Size = new System.Drawing.Size(207, 21);
            this.cmbCustom1.TabIndex = 8;
            // 
            // lblPriorityFilter
            // 
            this.lblPriorityFilter.AccessibleName = "lblPriorityFilter";
            this.lblPriorityFilter.Location = new System.Drawing.Point(14, 197);
            this.lblPriorityFilter.Name = "lblPriorityFilter";
            this.lblPriorityFilter.Size = new System.Drawing.Size(207, 13);
            this.lblPriorityFilter.TabIndex = 42;
            this.lblPriorityFilter.Text = "Priority";
            // 
            // cmbPriorities
            // 
            this.cmbPriorities.AccessibleName = "cmbPriorities";
            this.cmbPriorities.DisplayMember = "Text";
            this.cmbPriorities.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPriorities.FormattingEnabled = true;
            this.cmbPriorities.Location = new System.Drawing.Point(14, 214);
            this.cmbPriorities.Margin = new System.Windows.Forms.Padding(5);
            this.cmbPriorities.Name = "cmbPriorities";
            this.cmbPriorities.Size = new System.Drawing.Size(207, 21);
            this.cmbPriorities.TabIndex = 9;
            // 
            // lblCustom2Filter
            // 
            this.lblCustom2Filter.AccessibleName = "lblPriorityFilter";
            this.lblCustom2Filter.Location = new System.Drawing.Point(246, 197);
            this.lblCustom2Filter.Name = "lblCustom2Filter";
            this.lblCustom2Filter.Size = new System.Drawing.Size(207, 13);
            this.lblCustom2Filter.TabIndex = 48;
            this.lblCustom2Filter.Text = "Custom 2";
            // 
            // cmbCustom2
            // 
            this.cmbCustom2.AccessibleName = "cmbPriorities";
            this.cmbCustom2.DisplayMember = "Text";
            this.cmbCustom2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCustom2.FormattingEnabled = true;
            this.cmbCustom2.Location = new System.Drawing.Point(246, 214);
            this.cmbCustom2.Margin = new System.Windows.Forms.Padding(5);
            this.cmbCustom2.Name = "cmbCustom2";
            this.cmbCustom2.Size = new System.Drawing.Size(207, 21);
            this.cmbCustom2.TabIndex = 10;
            // 
            // chkShowActive
            // 
            this.chkShowActive.AccessibleName = "chkShowActive";
            this.chkShowActive.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShowActive.Location = new System.Drawing.Point(14, 257);
            this.chkShowActive.Name = "chkShowActive";
            this.chkShowActive.Size = new System.Drawing.Size(439, 17);
            this.chkShowActive.TabIndex = 11;
            this.chkShowActive.Text = "Show active issues";
            this.chkShowActive.UseVisualStyleBackColor = true;
            // 
            // chkShowClosed
            // 
            this.chkShowClosed.AccessibleName = "chkShowClosed";
            this.chkShowClosed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShowClosed.Location = new System.Drawing.Point(14, 303);
            this.chkShowClosed.Name = "chkShowClosed";
            this.chkShowClosed.Size = new System.Drawing.Size(439, 17);
            this.chkShowClosed.TabIndex = 13;
            this.chkShowClosed.Text = "Show closed issues";
            this.chkShowClosed.UseVisualStyleBackColor = true;
            // 
            // chkShowResolved
            // 
            this.chkShowResolved.AccessibleName = "chkShowResolved";
            this.chkShowResolved.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShowResolved.Location = new System.Drawing.Point(14, 280);
            this.chkShowResolved.Name = "chkShowResolved";
            this.chkShowResolved.Size = new System.Drawing.Size(439, 17);
            this.chkShowResolved.TabIndex = 12;
            this.chkShowResolved.Text = "Show resolved issues";
            this.chkShowResolved.UseVisualStyleBackColor = true;
            // 
            // chkShowToApprove
            // 
            this.chkShowToApprove.AccessibleName = "chkShowToApprove";
            this.chkShowToApprove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShowToApprove.Location = new System.Drawing.Point(14, 361);
            this.chkShowToApprove.Name = "chkShowToApprove";
            this.chkShowToApprove.Size = new System.Drawing.Size(439, 17);
            this.chkShowToApprove.TabIndex = 15;
            this.chkShowToApprove.Text = "Show to-approve issues";
            this.chkShowToApprove.UseVisualStyleBackColor = true;
            // 
            // chkHideInvisibleForAll
            // 
            this.chkHideInvisibleForAll.AccessibleName = "chkHideInvisibleForAll";
            this.chkHideInvisibleForAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkHideInvisibleForAll.Location = new System.Drawing.Point(14, 338);
            this.chkHideInvisibleForAll.Name = "chkHideInvisibleForAll";
            this.chkHideInvisibleForAll.Size = new System.Drawing.Size(439, 17);
            this.chkHideInvisibleForAll.TabIndex = 14;
            this.chkHideInvisibleForAll.Text = "Hide invisible issues for all users";
            this.chkHideInvisibleForAll.UseVisualStyleBackColor = true;
            // 
            // btnReset
            // 
            this.btnReset.AccessibleName = "btnReset";
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnReset.Location = new System.Drawing.Point(12, 417);
            this.btnReset.Margin = new System.Windows.Forms.Padding(10);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(80, 23);
            this.btnReset.TabIndex = 195;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.OnResetFiltersClicked);
            // 
            // btnOk
            // 
            this.btnOk.AccessibleName = "btnOk";
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(325, 417);
            this.btnOk.Margin = new System.Windows.Forms.Padding(10);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 10;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleName = "btnCancel";
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(406, 417);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 20;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FilterForm
            // 
            this.AcceptButton = this.btnOk;
            this.AccessibleName = "FilterForm";
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(492, 451);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.grpFilter);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::BcfManagerResources.Resources.Icon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Filter";
            this.grpFilter.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
