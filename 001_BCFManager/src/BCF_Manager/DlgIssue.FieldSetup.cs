/*
 * Builds the issue dialog's extra controls and fills its choice lists from the project's field
 * setup. InitializeCustomControls creates a labels combo, a deadline clear button, approver and
 * notification combos and a column of snapshot buttons. It places each one relative to an existing
 * control and scales sizes by the icon resize factor. FillTypes, FillPriorities, FillAreas and
 * FillVisibility keep active options plus the issue's current value. When a single edited issue
 * carries a "value made unavailable" error, they write a message to sEnumError instead.
 * DlgIssue_Shown displays that message, so the fills must run before the dialog is shown. The
 * remaining methods set mandatory stars, clear mandatory selections, hide the bottom group and
 * disable custom fields.
 */
using PRIVIVEX;
using PRIVIVEX.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BCF_Manager
{
    /// <summary>
    /// Dialog to input and edit new Issues and Comments.
    /// </summary>
    internal partial class DlgIssue : Form
    {
        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Every position here is computed from the current Location and Size of pnlLabels,
        /// dtpDeadline, txtApprovers, txtNotification and pictPreview, so those controls must
        /// already be laid out when this runs.
        /// </summary>
        private void InitializeCustomControls()
        {
            // Scale applied to all sizes below; for example, a factor of 1.5 turns the 18-pixel
            // combo width into 27 and the 26-pixel buttons into 39.
            float factor = IconHelper.GetResizeScale();
            // Init combo box to select labels
            this.cmbLabels = new ImagedComboBox();
            this.cmbLabels.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbLabels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLabels.FormattingEnabled = true;
            // This height is replaced in DlgIssue_Shown, which copies cmbType's item height into
            // the combo.
            this.cmbLabels.ItemHeight = 13;
            // Starts one pixel inside the right edge of pnlLabels, so the combo overlaps the
            // panel's last pixel column and sits directly beside it.
            this.cmbLabels.Location = new System.Drawing.Point(pnlLabels.Location.X + pnlLabels.Width - 1, pnlLabels.Location.Y);
            this.cmbLabels.MaxDropDownItems = 15;
            this.cmbLabels.Name = "cmbLabels";
            this.cmbLabels.Size = new System.Drawing.Size((int)(18 * factor), (int)(19 * factor));
            this.cmbLabels.TabIndex = 2;
            this.cmbLabels.TabStop = true;
            this.cmbLabels.SelectedIndexChanged += new System.EventHandler(this.cmbLabels_SelectedIndexChanged);
            this.cmbLabels.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cmbLabels_KeyUp);
            this.cmbLabels.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmbLabels_MouseDown);
            this.cmbLabels.CreateControlsInstancePublic();

            // btnClear for DueDate
            int buttonWidth = (int)(26 * factor);
            // Centres the square button vertically on the date picker. With factor 1 and a picker
            // height of 20, yDelta is (26 - 20) / 2 = 3, so the button starts 3 pixels above the
            // picker. A picker taller than the button gives a negative delta and moves the button
            // down; integer division drops odd pixels.
            int yDelta = (buttonWidth - dtpDeadline.Height) / 2;
            this.btnClearDeadline = new ToolButton();
            this.btnClearDeadline.AccessibleName = "btnClearDeadline";
            this.btnClearDeadline.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClearDeadline.Image = global::BcfManagerResources.Resources.Icon_Delete_16;
            // Four pixels to the right of the date picker, lifted by yDelta.
            this.btnClearDeadline.Location = new System.Drawing.Point(dtpDeadline.Location.X + dtpDeadline.Width + 4, dtpDeadline.Location.Y - yDelta);
            this.btnClearDeadline.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            this.btnClearDeadline.Name = "btnClearDeadline";
            this.btnClearDeadline.Size = new System.Drawing.Size(buttonWidth, buttonWidth);
            this.btnClearDeadline.TabIndex = 8;
            this.btnClearDeadline.UseVisualStyleBackColor = true;

            this.btnClearDeadline.Click += new System.EventHandler(this.btnClearDeadline_Click);

            // Add controls to grpBox
            this.grpIssueTop.Controls.Add(this.cmbLabels);
            // Once added to grpIssueTop, the Location values set above are read in that group's
            // client coordinates.
            this.grpIssueTop.Controls.Add(this.btnClearDeadline);

            // Assignee variables
            // Init combo box for Approvers
            this.cmbApprovers = new CustomComboBox();
            this.cmbApprovers.AccessibleName = "cmbApprovers";
            this.cmbApprovers.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.cmbApprovers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbApprovers.DropDownWidth = 50;
            // Same one-pixel overlap rule as cmbLabels, here against the right edge of
            // txtApprovers.
            this.cmbApprovers.Location = new System.Drawing.Point(txtApprovers.Location.X + txtApprovers.Width - 1, txtApprovers.Location.Y);
            this.cmbApprovers.FocusColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(120)))), ((int)(((byte)(215)))));
            this.cmbApprovers.FormattingEnabled = true;
            // The list always holds exactly these five fixed strings, independent of the project.
            this.cmbApprovers.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5"});
            this.cmbApprovers.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            this.cmbApprovers.Name = "cmbApprovers";
            this.cmbApprovers.Size = new System.Drawing.Size((int)(18 * factor), (int)(21 * factor));
            this.cmbApprovers.TabIndex = 15;
            this.cmbApprovers.TabStop = true;
            this.cmbApprovers.SelectedIndexChanged += new System.EventHandler(this.cmbApprovers_SelectedIndexChanged);
            // Add cmbApprovers to BottomGroupBox
            this.grpIssueBottom.Controls.Add(this.cmbApprovers);


            // Topic Comments
            // Init combo box for Notifications
            this.cmbNotification = new CustomComboBox();
            this.cmbNotification.AccessibleName = "cmbNotification";
            this.cmbNotification.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.cmbNotification.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNotification.DropDownWidth = 80;
            this.cmbNotification.FocusColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(120)))), ((int)(((byte)(215)))));
            this.cmbNotification.FormattingEnabled = true;
            this.cmbNotification.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5"});
            // Aligned with txtNotification using the same one-pixel overlap as the approvers
            // combo.
            this.cmbNotification.Location = new System.Drawing.Point(txtNotification.Location.X + txtNotification.Width - 1, txtNotification.Location.Y);
            this.cmbNotification.Margin = new System.Windows.Forms.Padding(5);
            this.cmbNotification.Name = "cmbNotification";
            this.cmbNotification.Size = new System.Drawing.Size((int)(18 * factor), (int)(21 * factor));
            this.cmbNotification.TabIndex = 17;
            this.cmbNotification.SelectedIndexChanged += new System.EventHandler(this.cmbNotification_SelectedIndexChanged);


            // Photo buttons (right of preview)
            // ----------------------------------
            int btnWidth = (int)(26 * factor);
            // Common x for the snapshot button column: 5 pixels right of the preview picture.
            int x = pictPreview.Location.X + pictPreview.Width + 5;

            // Extra top offset that grows with scaling. At factor 1 btnWidth is 26 and the delta
            // is 0; at factor 1.5 btnWidth is 39, and (39 - 26) / 2 = 6 after integer division.
            int yPhotoDelta = (btnWidth - 26) / 2;

            // Button "Take Snapshot"
            this.btnTakeSnapshot = new ToolButton();
            this.btnTakeSnapshot.AccessibleName = "btnTakeSnapshot";
            // Anchored top-right, so each button keeps its distance to the group's right edge when
            // the group is resized.
            this.btnTakeSnapshot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTakeSnapshot.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnTakeSnapshot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTakeSnapshot.Image = global::BcfManagerResources.Resources.Icon_Camera_16;
            // The column starts 19 pixels from the group's top, plus the scaling delta.
            this.btnTakeSnapshot.Location = new System.Drawing.Point(x, 19 + yPhotoDelta);
            this.btnTakeSnapshot.Name = "btnTakeSnapshot";
            this.btnTakeSnapshot.Size = new System.Drawing.Size(btnWidth, btnWidth);
            this.btnTakeSnapshot.TabIndex = 18;
            this.btnTakeSnapshot.UseVisualStyleBackColor = true;

            this.btnTakeSnapshot.Click += new System.EventHandler(this.btnTakeSnapshot_Click);

            // Button "Import Snapshot"
            this.btnChangeSnapshot = new ToolButton();
            this.btnChangeSnapshot.AccessibleName = "btnChangeSnapshot";
            this.btnChangeSnapshot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChangeSnapshot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChangeSnapshot.Image = global::BcfManagerResources.Resources.Icon_OpenImage_16;
            // Each button is placed btnWidth + 1 below the one before it. The stack order is take,
            // change, paste, edit, delete, and at factor 1 the tops are 19, 46, 73, 100 and 127.
            // Reordering buttons means changing which button each Location refers to.
            this.btnChangeSnapshot.Location = new System.Drawing.Point(x, btnTakeSnapshot.Location.Y + btnWidth + 1);
            this.btnChangeSnapshot.Name = "btnChangeSnapshot";
            this.btnChangeSnapshot.Size = new System.Drawing.Size(btnWidth, btnWidth);
            this.btnChangeSnapshot.TabIndex = 19;
            this.btnChangeSnapshot.UseVisualStyleBackColor = true;

            this.btnChangeSnapshot.Click += new System.EventHandler(this.btnChangeSnapshot_Click);

            // Button "Paste Snapshot"
            this.btnPasteSnapshot = new ToolButton();
            this.btnPasteSnapshot.AccessibleName = "btnPasteSnapshot";
            this.btnPasteSnapshot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPasteSnapshot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPasteSnapshot.Image = global::BcfManagerResources.Resources.Icon_Paste_16;
            this.btnPasteSnapshot.Location = new System.Drawing.Point(x, btnChangeSnapshot.Location.Y + btnWidth + 1);
            this.btnPasteSnapshot.Name = "btnPasteSnapshot";
            this.btnPasteSnapshot.Size = new System.Drawing.Size(btnWidth, btnWidth);
            this.btnPasteSnapshot.TabIndex = 20;
            this.btnPasteSnapshot.UseVisualStyleBackColor = true;

            this.btnPasteSnapshot.Click += new System.EventHandler(this.btnPasteSnapshot_Click);

            // Button "Edit Snapshot"
            this.btnEditSnapshot = new ToolButton();
            this.btnEditSnapshot.AccessibleName = "btnEditSnapshot";
            this.btnEditSnapshot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEditSnapshot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEditSnapshot.Image = global::BcfManagerResources.Resources.Icon_Edit_16;
            this.btnEditSnapshot.Location = new System.Drawing.Point(x, btnPasteSnapshot.Location.Y + btnWidth + 1);
            this.btnEditSnapshot.Name = "btnEditSnapshot";
            this.btnEditSnapshot.Size = new System.Drawing.Size(btnWidth, btnWidth);
            this.btnEditSnapshot.TabIndex = 21;
            this.btnEditSnapshot.UseVisualStyleBackColor = true;

            this.btnEditSnapshot.Click += new System.EventHandler(this.btnEditSnapshot_Click);

            // Button "Delete Snapshot"
            this.btnDeleteSnapshot = new ToolButton();
            this.btnDeleteSnapshot.AccessibleName = "btnDeleteSnapshot";
            this.btnDeleteSnapshot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteSnapshot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteSnapshot.Image = global::BcfManagerResources.Resources.Icon_Delete_16;
            this.btnDeleteSnapshot.Location = new System.Drawing.Point(x, btnEditSnapshot.Location.Y + btnWidth + 1);
            this.btnDeleteSnapshot.Name = "btnDeleteSnapshot";
            this.btnDeleteSnapshot.Size = new System.Drawing.Size(btnWidth, btnWidth);
            this.btnDeleteSnapshot.TabIndex = 22;
            this.btnDeleteSnapshot.UseVisualStyleBackColor = true;

            this.btnDeleteSnapshot.Click += new System.EventHandler(this.btnDeleteSnapshot_Click);

            // Add controls to grpCommentSnapshot
            this.grpCommentSnapshot.Controls.Add(this.cmbNotification);
            // Adding order only affects z-order in the collection; on-screen position comes from
            // Location and tab order from TabIndex.
            this.grpCommentSnapshot.Controls.Add(this.btnDeleteSnapshot);
            this.grpCommentSnapshot.Controls.Add(this.btnTakeSnapshot);
            this.grpCommentSnapshot.Controls.Add(this.btnEditSnapshot);
            this.grpCommentSnapshot.Controls.Add(this.btnChangeSnapshot);
            this.grpCommentSnapshot.Controls.Add(this.btnPasteSnapshot);
        }

        /// <summary>
        /// Runs after the form is on screen, so layout work here sees the final control sizes. It
        /// also displays any sEnumError message left by the fill methods.
        /// </summary>
        private void DlgIssue_Shown(object sender, EventArgs e)
        {
            // Arrange layout after form is fully loaded
            RearrangeDialog();

            // Grey out controls and labels
            GreyOutLabelsForDisabledControls();

            // Disable OK Button if something is missing
            EnableDisableOKButton();

            // Look for enum error message
            if (!string.IsNullOrEmpty(sEnumError))
            {
                // sEnumError holds at most one message, the last one written by FillTypes,
                // FillAreas or FillVisibility; it is shown only here.
                MessageBox.Show(sEnumError, "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Focus the Subject
            txtSubjectTopic.Focus();

            // Link the TextChanged event to the method that handles it
            lblDeadlineValue.TextChanged += new EventHandler(lblDeadlineValue_TextChanged);

            // Reset the size of the richTextLabels container, correcting its position
            richTextLabels.Size = new System.Drawing.Size(pnlLabels.Size.Width - 4, pnlLabels.Height - 5);
            // richTextLabels was just resized to 4 pixels narrower and 5 pixels shorter than
            // pnlLabels; the labels combo now takes cmbType's item height so both combos' rows
            // match.
            cmbLabels.SetItemheight(cmbType.ItemHeight);
            // Update the Labels Dropdown size
            UpdateLabelsDropdown();
        }

        /// <summary>
        /// Builds the issue-type list from the type field's options. Options with empty labels are
        /// skipped, and inactive options are kept only when they are the current value. The list is
        /// sorted, and the current value is selected by its option index.
        /// </summary>
        private void FillTypes(ref BC_Project project, bool editMode, ref List<BC_Issue> issues)
        {
            List<BC_ListItem> itemList = new List<BC_ListItem>();
            int i = -1;
            int typeIndexForSelectedItem = -1;
            // uint.MaxValue marks "no option chosen" and matches no list item, so it leads to an
            // empty selection.
            uint currentOptionIndex = uint.MaxValue; // default value

            cmbType.Items.Clear();
            BC_FieldId fieldId = BC_FieldId.fieldIdType;

            // Get the option label corresponding to each input
            BC_Field field = project.GetFieldById(fieldId);
            uint noOfOptions = field.GetNumberOfOptions();

            // Sanity check for value error and backwards compatibility. For topics and comments this is not needed.
            bool invalidEnumValue = false;
            if (editMode)
            {
                // Only the single-issue branch below reads this flag; with several issues it is
                // computed from issues[0] but not used.
                invalidEnumValue = issues[0].HasActiveError() && issues[0].GetActiveError().GetCode() == BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueType;
            }

            if (noOfOptions > 0)
            {
                // One edited issue uses its own type. New issues and multiselect use the field's
                // default, so multiselect shows the active options plus the default one.
                currentOptionIndex = editMode && issues.Count == 1 ? issues[0].GetIssueType() : field.GetDefaultOptionIndex(); // 0 is "none"
                // A non-mandatory field without a default falls back to option 0 instead of
                // staying unselected.
                if (!field.IsMandatory() && currentOptionIndex == uint.MaxValue)
                {
                    currentOptionIndex = 0; // none
                }
                for (uint optionIndex = 0; optionIndex < noOfOptions; optionIndex++)
                {
                    BC_Enumeration option = field.GetOptionByIndex(optionIndex);
                    string label = option.GetLabel();

                    if (!string.IsNullOrEmpty(label))
                    {
                        if (issues.Count > 1)
                        {
                            // Multiselect => Fill only active fields
                            if (option.IsActive() || optionIndex == currentOptionIndex)
                            {
                                itemList.Add(new BC_ListItem(label, optionIndex, ""));
                                i++;
                            }
                        }
                        else
                        {
                            // The current type is no longer valid, so it is not added at all; the
                            // message is stored for DlgIssue_Shown, and the selection moves to
                            // option 0.
                            if (invalidEnumValue && currentOptionIndex == optionIndex)
                            {
                                sEnumError = Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE, Localization.GetText(Globals.TEXT_ISSUE_TYPE), label);
                                currentOptionIndex = 0; // none
                            }
                            else
                            {
                                if (option.IsActive() || optionIndex == currentOptionIndex)
                                {
                                    itemList.Add(new BC_ListItem(label, optionIndex, ""));
                                    i++;
                                }

                                if (optionIndex == currentOptionIndex)
                                {
                                    typeIndexForSelectedItem = i;
                                }
                            }
                        }
                    }
                }
            }
            // Sorting changes item positions, which is why the selected item is looked up again by
            // option index on the next line.
            itemList.Sort(new BC_ListItem_UnderscoreAwareComparer());
            // Example: current option 4, sorted list holds option indices [0, 4, 2]: FindIndex
            // returns 1. If no item carries the index (uint.MaxValue, or a dropped invalid value),
            // the result is -1 and nothing is selected.
            typeIndexForSelectedItem = itemList.FindIndex(li => li.Index == currentOptionIndex);
            // When an issue is added from a topic and the type is mandatory, nothing is
            // preselected, so the empty mandatory field is still flagged.
            if (copyToDoStatus == Globals.IssueCreationStatus.AddIssue) //"Add Issue" from Topic
            {
                if (field.IsMandatory())
                    typeIndexForSelectedItem = -1; //for mandatory fields, no default Or empty value,  choose -1 to not skip over the mandatory field flagging
                // else typeIndexForSelectedItem stays the same.
            }
            // BeginUpdate/EndUpdate suspend repainting while the whole list is replaced in one
            // AddRange.
            cmbType.BeginUpdate();
            cmbType.Items.Clear();
            cmbType.Items.AddRange(itemList.Cast<object>().ToArray());
            cmbType.EndUpdate();
            // -1 leaves the combo empty; any other value raises SelectedIndexChanged when it
            // changes the selection.
            cmbType.SelectedIndex = typeIndexForSelectedItem;
        }

        /// <summary>
        /// Unlike FillTypes, this binds the list through DataSource and keeps project order without
        /// sorting. With several issues every non-empty label is listed and nothing is preselected.
        /// For one issue, inactive priorities appear only when they are the current value.
        /// </summary>
        private void FillPriorities(ref BC_Project project, bool editMode, ref List<BC_Issue> issues)
        {
            List<BC_ListItem> itemList = new List<BC_ListItem>();
            int i = -1;
            int priorityIndexForSelectedItem = -1;

            cmbPriority.Items.Clear();
            uint noOfPriorities = project.GetNumberOfIssuePriorities();
            for (uint priorityIndex = 0; priorityIndex < noOfPriorities; priorityIndex++)
            {
                string label = project.GetIssuePriorityLabelByIndex(priorityIndex);
                if (label != null && label != string.Empty)
                {
                    if (issues.Count > 1)
                    {
                        // Multiselect: Fill all
                        itemList.Add(new BC_ListItem(label, priorityIndex, ""));
                        i++;
                    }
                    else
                    {
                        // The current priority is the issue's own when editing and the project
                        // default when creating.
                        uint priority = editMode ? issues[0].GetPriority() : project.GetDefaultIssuePriorityIndex();
                        if (priority == priorityIndex || project.GetIssuePriorityActiveByIndex(priorityIndex))
                        {
                            itemList.Add(new BC_ListItem(label, priorityIndex, ""));
                            i++;
                        }
                        if (priorityIndex == priority)
                        {
                            // i is the list position, not the priority index. For example, with
                            // priorities 0 to 3, priority 1 inactive and current 2, the list is
                            // [0, 2, 3] and position 1 is selected.
                            priorityIndexForSelectedItem = i;
                        }

                    }
                }
            }
            // DisplayMember and ValueMember name BC_ListItem properties; renaming Label or Index
            // there breaks this binding without a compile error.
            cmbPriority.DataSource = itemList;
            cmbPriority.DisplayMember = "Label";
            cmbPriority.ValueMember = "Index";
            // Binding a DataSource selects the first item by itself; this assignment replaces
            // that, and -1 clears it.
            cmbPriority.SelectedIndex = priorityIndexForSelectedItem;
        }

        /// <summary>
        /// Fills the area list. Area index 0 is treated as "none" and is left out for a mandatory
        /// single issue. An invalid current area is reported rather than listed. The first list
        /// entry stays in place and the rest is sorted. Then the current area is selected, or the
        /// first entry when the field is optional.
        /// </summary>
        private void FillAreas(BC_Project project, bool editMode, ref List<BC_Issue> issues)
        {
            cmbArea.Items.Clear();
            uint noOfAreas = project.GetNumberOfAreas();
            bool isSingle = issues.Count == 1;

            List<BC_ListItem> cbItems = new List<BC_ListItem>();
            int areaIndexForSelectedItem = -1;
            bool isMandatory = project.GetFieldById(BC_FieldId.fieldIdArea).IsMandatory();

            int comboBoxNoneIndex = 0;

            // Assume that it is possible to have an issue without area (NO_AREA)
            if (isSingle)
            {
                // Only a single edited issue has a current area; -1 never equals a uint area
                // index, because both are compared as long, so nothing matches.
                areaIndexForSelectedItem = editMode ? (int)issues[0].GetArea() : -1;
            }

            // Sanity check for value error
            bool invalidAreaValue = false;
            if (editMode & isSingle)
            {
                invalidAreaValue = issues[0].HasActiveError() && issues[0].GetActiveError().GetCode() == BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueArea;
            }
            for (uint areaIndex = 0; areaIndex < noOfAreas; areaIndex++)
            {
                string label = project.GetAreaLabelByIndex(areaIndex);

                // Multiselect lists every active area, including area 0 even for mandatory fields,
                // and does no invalid-value check.
                if (issues.Count > 1)
                {
                    // Show Active Areas and the Area of the selection
                    if (project.GetAreaActiveByIndex(areaIndex) || areaIndexForSelectedItem == areaIndex)
                    {
                        cbItems.Add(new BC_ListItem(label, areaIndex, ""));
                    }
                }
                else
                {
                    // Show Active Areas and the Area of the selection
                    if (areaIndexForSelectedItem == areaIndex || project.GetAreaActiveByIndex(areaIndex))
                    {
                        // An invalid current area is reported through sEnumError and left out of
                        // the list, so the later search finds no match for it.
                        if (invalidAreaValue && areaIndexForSelectedItem == areaIndex)
                        {
                            sEnumError = Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE, Localization.GetText(Globals.TEXT_AREA), label);
                        }
                        else if (!isMandatory || areaIndex != comboBoxNoneIndex) //do not add none for mandatory fields
                        {
                            cbItems.Add(new BC_ListItem(label, areaIndex, ""));
                        }
                    }
                }
            }
            // Sort with natural sort
            var cbItemsConverted = cbItems.ToArray();
            // Keeps the first entry where it is and writes the sorted remainder over positions 1
            // onward. For example, [None, B, A] becomes [None, A, B]. When area 0 is excluded, the
            // lowest listed area stays first and unsorted.
            cbItems.Skip(1).Take(cbItems.Count - 1).OrderBy(o => o, new BC_ListItem_UnderscoreAwareComparer()).ToArray().CopyTo(cbItemsConverted, 1);
            cmbArea.DataSource = cbItemsConverted;
            cmbArea.DisplayMember = "Label";
            cmbArea.ValueMember = "Index";

            //which index is the one that has label equal to the value in areaIndexForSelectedItem
            int labelIndex = 0;
            // Starts from no selection, then walks the bound items counting positions until one
            // carries the current area index.
            cmbArea.SelectedIndex = -1;
            foreach (BC_ListItem cbItem in cmbArea.Items)
            {
                if (cbItem.Index == areaIndexForSelectedItem)
                {
                    // A failure while selecting, including one raised by a SelectedIndexChanged
                    // handler, is passed to Globals.HandleException, and the search continues with
                    // the next item.
                    try
                    {
                        cmbArea.SelectedIndex = labelIndex;
                        break;
                    }
                    catch (Exception exception)
                    {
                        Globals.HandleException(exception);
                    }
                }
                labelIndex++;
            }

            // Select the first element if the input is not mandatory
            if (cmbArea.SelectedIndex == -1 && !isMandatory)
            {
                try
                {
                    cmbArea.SelectedIndex = 0;
                }
                catch (Exception exception)
                {
                    Globals.HandleException(exception);
                }
            }
        }

        /// <summary>
        /// Fills the visibility list the same way as priorities, but reports an invalid current
        /// value through sEnumError. When the project defines no visibilities, the combo is only
        /// cleared and not rebound.
        /// </summary>
        private void FillVisibility(ref BC_Project project, bool editMode, ref List<BC_Issue> issues)
        {
            List<BC_ListItem> itemList = new List<BC_ListItem>();
            int i = -1;
            int visibilityIndexForSelectedItem = -1;
            cmbVisibility.Items.Clear();

            bool isSingle = issues.Count == 1;

            // Sanity check for value error
            bool invalidVisibilityValue = false;
            if (editMode & isSingle)
            {
                invalidVisibilityValue = issues[0].HasActiveError() && issues[0].GetActiveError().GetCode() == BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueVisibility;
            }

            uint noOfVisibilities = project.GetNumberOfIssueVisibilities();

            if (noOfVisibilities > 0)
            {
                for (uint visibilityIndex = 0; visibilityIndex < noOfVisibilities; visibilityIndex++)
                {
                    string label = project.GetIssueVisibilityLabelByIndex(visibilityIndex);
                    if (label != null && label != string.Empty)
                    {
                        if (issues.Count > 1)
                        {
                            //Multiselect => Fill all
                            itemList.Add(new BC_ListItem(label, visibilityIndex, ""));
                            i++;
                        }
                        else
                        {
                            // New issues use visibility 0; an edited issue's value is converted
                            // through int to uint.
                            uint visibility = (uint)(editMode ? (int)issues[0].GetVisibility() : 0); // 0 is "none"
                            if ((visibility == visibilityIndex) || project.GetIssueVisibilityActiveByIndex(visibilityIndex))
                            {
                                if (invalidVisibilityValue && visibility == visibilityIndex)
                                {
                                    sEnumError = Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE, Localization.GetText(Globals.TEXT_VISIBILITY_TYPE), label);
                                    // An invalid visibility is not listed. The 0 here is a list
                                    // position, so the first item that ends up in the list is
                                    // selected, not necessarily visibility 0.
                                    visibilityIndexForSelectedItem = 0; // none
                                }
                                else
                                {
                                    itemList.Add(new BC_ListItem(label, visibilityIndex, ""));
                                    i++;
                                    if (visibilityIndex == visibility)
                                    {
                                        // i is the list position of the item just added, which is
                                        // the value SelectedIndex needs.
                                        visibilityIndexForSelectedItem = i;
                                    }
                                }
                            }
                        }
                    }
                }
                cmbVisibility.DataSource = itemList;
                cmbVisibility.DisplayMember = "Label";
                cmbVisibility.ValueMember = "Index";
                cmbVisibility.SelectedIndex = visibilityIndexForSelectedItem;
            }
        }

        /// <summary>
        /// Shows or hides grpIssueBottom depending on whether custom fields are used.
        /// </summary>
        private void SetVisibleControls(bool customFieldsVisible, BC_Project project)
        {
            if (customFieldsVisible)
            {
                this.grpIssueBottom.Visible = true;
            }
            else
            {
                // Move the whole "commentSnapshot" group for a gap of the lost controls
                this.grpCommentSnapshot.Location = new System.Drawing.Point(this.grpCommentSnapshot.Location.X, this.grpCommentSnapshot.Location.Y - this.grpIssueBottom.Height - 8);
                this.grpIssueBottom.Visible = false;           
                base.Size = new System.Drawing.Size(base.Width, base.Height - this.grpIssueBottom.Height);
            }
            
        }
        /// <summary>
        /// Sets the star beside each field when its project field is mandatory, but only if
        /// Globals.mWS_Params is enabled and a project exists. Otherwise only the title star is
        /// shown. The four custom stars follow CustomSelect1, CustomSelect2, CustomText1 and
        /// CustomText2 in that order.
        /// </summary>
        private void ToggleMandatoryStarLabels(ref BC_Project project)
        {
            if (Globals.mWS_Params.IsEnabled && project != null)
            {

                this.lblTitleStar.Visible = project.GetFieldById(BC_FieldId.fieldIdTitle).IsMandatory();
                this.lblTypeStar.Visible = project.GetFieldById(BC_FieldId.fieldIdType).IsMandatory();
                this.lblAreaStar.Visible = project.GetFieldById(BC_FieldId.fieldIdArea).IsMandatory();
                this.lblMilestoneStar.Visible = project.GetFieldById(BC_FieldId.fieldIdMilestone).IsMandatory();
                this.lblLabelsStar.Visible = project.GetFieldById(BC_FieldId.fieldIdLabels).IsMandatory();
                this.lblPriorityStar.Visible = project.GetFieldById(BC_FieldId.fieldIdPriority).IsMandatory();
                this.lblAssignedToStar.Visible = project.GetFieldById(BC_FieldId.fieldIdOwner).IsMandatory();
                this.lblDeadlineStar.Visible = project.GetFieldById(BC_FieldId.fieldIdDeadline).IsMandatory(); ;
                this.customField1Star.Visible = project.GetFieldById(BC_FieldId.fieldIdCustomSelect1).IsMandatory();
                this.customField2Star.Visible = project.GetFieldById(BC_FieldId.fieldIdCustomSelect2).IsMandatory();
                this.customField3Star.Visible = project.GetFieldById(BC_FieldId.fieldIdCustomText1).IsMandatory();
                this.customField4Star.Visible = project.GetFieldById(BC_FieldId.fieldIdCustomText2).IsMandatory();
            }
            else
            {
                this.lblTitleStar.Visible = true;
                this.lblAssignedToStar.Visible = false;
                this.lblTypeStar.Visible = false;
                this.lblAreaStar.Visible = false;
                this.lblMilestoneStar.Visible = false;
                this.lblLabelsStar.Visible = false;
                this.lblPriorityStar.Visible = false;
                this.lblDeadlineStar.Visible = false;
                this.customField1Star.Visible = false;
                this.customField2Star.Visible = false;
                this.customField3Star.Visible = false;
                this.customField4Star.Visible = false;
            }
        }

        /// <summary>
        /// Removes any preselected value from each field the project marks mandatory, so the user
        /// must set it. Custom text fields are not touched, and nothing happens when project is
        /// null.
        /// </summary>
        private void ClearMandatoryFields(BC_Project project)
        {
            if (project != null)
            {
                if (project.GetFieldById(BC_FieldId.fieldIdType).IsMandatory())
                {
                    this.cmbType.SelectedIndex = -1;
                }

                if (project.GetFieldById(BC_FieldId.fieldIdArea).IsMandatory())
                {
                    this.cmbArea.SelectedIndex = -1;
                }

                if (project.GetFieldById(BC_FieldId.fieldIdMilestone).IsMandatory())
                {
                    this.cmbMilestone.SelectedIndex = -1;
                }

                if (project.GetFieldById(BC_FieldId.fieldIdLabels).IsMandatory())
                {
                    richTextLabels.Clear();
                }

                if (project.GetFieldById(BC_FieldId.fieldIdPriority).IsMandatory())
                {
                    this.cmbPriority.SelectedIndex = -1;
                }

                if (project.GetFieldById(BC_FieldId.fieldIdOwner).IsMandatory())
                {
                    // Both the selection and any text left in the assignee combo are cleared.
                    this.cmbAssignedTo.SelectedIndex = -1;
                    this.cmbAssignedTo.Text = "";
                }

                if (project.GetFieldById(BC_FieldId.fieldIdDeadline).IsMandatory())
                {
                    // The stored deadline and the date control are reset together, so they agree
                    // that no deadline is set.
                    sCurrentDeadline = Globals.NO_DEADLINE;
                    SetDateControl(null);
                }

                if (project.GetFieldById(BC_FieldId.fieldIdCustomSelect1).IsMandatory())
                {
                    this.customField1ComboBox.SelectedIndex = -1;
                }

                if (project.GetFieldById(BC_FieldId.fieldIdCustomSelect2).IsMandatory())
                {
                    this.customField2ComboBox.SelectedIndex = -1;
                }
            }
        }
        /// <summary>
        /// Disables each custom field and its label when the project disables it, or when the first
        /// issue does not allow changing it. Controls are only disabled, never re-enabled, here.
        /// </summary>
        private void DisableUnusedCustomFields(BC_Project project, ref List<BC_Issue> issues)
        {
            // This is true whenever a first issue exists, including multiselect, so only issues[0]
            // is checked for permission.
            bool isSingle = issues.Count > 0 && issues[0] != null;

            if (!project.GetFieldById(BC_FieldId.fieldIdCustomSelect1).IsEnabled() || (isSingle && !issues[0].IsOperationAllowed(BC_Operation.operationIssueChangeCustomSelectField1)))
            {
                // Deactivate the field "Custom Field 1"
                this.customField1ComboBox.Enabled = false;
                this.customField1Label.Enabled = false;
            }
            if (!project.GetFieldById(BC_FieldId.fieldIdCustomSelect2).IsEnabled() || (isSingle && !issues[0].IsOperationAllowed(BC_Operation.operationIssueChangeCustomSelectField2)))
            {
                // Deactivate the field "Custom Field 2"
                this.customField2ComboBox.Enabled = false;
                this.customField2Label.Enabled = false;
            }

            if (!project.GetFieldById(BC_FieldId.fieldIdCustomText1).IsEnabled() || (isSingle && !issues[0].IsOperationAllowed(BC_Operation.operationIssueChangeCustomTextField1)))
            {
                // Deactivate the field "Custom Field 3"
                this.customField3TextBox.Enabled = false;
                this.customField3Label.Enabled = false;
            }

            if (!project.GetFieldById(BC_FieldId.fieldIdCustomText2).IsEnabled() || (isSingle && !issues[0].IsOperationAllowed(BC_Operation.operationIssueChangeCustomTextField2)))
            {
                // Deactivate the field "Custom Field 4"
                this.customField4TextBox.Enabled = false;
                this.customField4Label.Enabled = false;
            }
        }
        #endregion
    }
}
