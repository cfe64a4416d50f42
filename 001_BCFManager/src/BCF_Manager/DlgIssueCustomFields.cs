/*
 * Fills the issue dialog's custom field controls and milestone combo box from the project's field
 * definitions and the selected issues, and moves the dialog's controls depending on whether the
 * top "last used values" actions are shown. FillCustomFields sets the four labels, hands both
 * select fields to FillCustomSelectField, copies the two text values from the first issue and then
 * calls DisableUnusedCustomFields. Both select fillers keep an inactive option only when it is the
 * current selection, sort labels underscore-aware while keeping option 0 on top, and set
 * sEnumError when a single edited issue has a publish error for that field.
 * InitializeLastUsedGroupBox stores base control locations on its first call and recomputes
 * positions from them on every call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PRIVIVEX;

namespace BCF_Manager
{
    partial class DlgIssue
    {
        // fill a custom list field
        private void FillCustomSelectField(BC_ProjectManager dm, ref BC_Project project, bool editMode, ref List<BC_Issue> issues,
            BC_FieldId id, BC_Field field, ComboBox box)
        {
            // Collects one BC_ListItem (label plus option index) for each option that will be
            // shown.
            var arrayList = new List<BC_ListItem>();
            box.Items.Clear();

            var singleIssueSelect = issues.Count == 1;

            // Mandatory state comes from the project's field looked up by id. In single selection
            // it drops option 0, the value of firstOption.
            var customFieldIsMandatory = project.GetFieldById(id).IsMandatory();
            uint firstOption = 0;
            var bIsActiveError = false;
            // The publish-error check runs only when editing exactly one issue. Select field 1 is
            // matched to the CustomSelect1 message code and select field 2 to the CustomSelect2
            // code.
            if (editMode && singleIssueSelect)
            {
                bool isOneValueMoreError = id == BC_FieldId.fieldIdCustomSelect1 && issues[0].HasActiveError() && issues[0].GetActiveError().GetCode() == BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect1;
                bool isMilestoneError = id == BC_FieldId.fieldIdCustomSelect2 && issues[0].HasActiveError() && issues[0].GetActiveError().GetCode() == BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect2;
                bIsActiveError = issues[0].HasActiveError() && (isOneValueMoreError || isMilestoneError);
            }
            // With zero options the combo box stays empty after the clear above.
            uint numberOfOptions = field.GetNumberOfOptions();
            if (numberOfOptions > 0)
            {
                int firstIndex = 0;
                uint defaultIndex = field.GetDefaultOptionIndex();
                // A non-mandatory field without a default (UInt32.MaxValue) falls back to option
                // 0. A mandatory one keeps MaxValue, so no option matches and nothing is
                // preselected.
                if (!field.IsMandatory() && defaultIndex == UInt32.MaxValue)
                    defaultIndex = 0;
                // In edit mode the current value comes from the first issue, even when several
                // issues are selected.
                uint selectedIndex = editMode && issues[0].HasCustomSelectField(id) ? issues[0].GetCustomSelectFieldValueById(id) : defaultIndex;

                for (var i = 0u; i < numberOfOptions; i++)
                {
                    var bc_Enumeration = field.GetOptionByIndex(i);
                    var SCustomItem = bc_Enumeration.GetLabel();
                    // Options with an empty label are skipped entirely, even when they are the
                    // current value.
                    if (string.IsNullOrEmpty(SCustomItem))
                        continue;

                    // Multi-selection keeps every active option plus the current one and does not
                    // drop option 0 for mandatory fields.
                    if (issues.Count > 1)
                    {
                        // multi-selection
                        if (bc_Enumeration.IsActive() || i == selectedIndex) // show index 0 because it may be active
                        {
                            arrayList.Add(new BC_ListItem(SCustomItem, i, ""));
                            // Options are visited in ascending order, so option 0 can only sit at
                            // position 0. firstIndex = 1 keeps it out of the sort.
                            if (i == 0)
                                firstIndex = 1;
                        }
                    }
                    else
                    {
                        // single selection
                        if (bIsActiveError && selectedIndex == i)
                        {
                            // The error text is built before the visibility check, from the field
                            // label and the option label.
                            sEnumError = Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE, field.GetLabel(), SCustomItem);
                        }
                        if (bc_Enumeration.IsActive() || i == selectedIndex) // show index 0 because it may be active
                        {
                            if (!customFieldIsMandatory || i != firstOption)
                            {
                                arrayList.Add(new BC_ListItem(SCustomItem, i, ""));
                                if (i == 0)
                                    firstIndex = 1;
                            }
                        }
                    }
                }
                // sort list (the first option stays in place)
                var sortedItems = arrayList.ToArray();
                // Sorts only the tail and copies it back over the array copy. Example: labels at
                // indices 0, 1, 2 of "-", "c", "a" give firstIndex 1, sorted tail "a", "c", result
                // "-", "a", "c".
                arrayList.Skip(firstIndex).Take(arrayList.Count - firstIndex).OrderBy(o => o, new BC_ListItem_UnderscoreAwareComparer()).ToArray().CopyTo(sortedItems, firstIndex);

                // fill combo box with the data
                box.DataSource = sortedItems;
                box.DisplayMember = "Label";
                box.ValueMember = "Index";
                int boxIndex = 0;
                // Cleared first, so the box shows no selection when no item carries the current
                // option index.
                box.SelectedIndex = -1;
                // boxIndex counts positions in the bound, sorted list, so it matches the index
                // SelectedIndex expects.
                foreach (BC_ListItem item in box.Items)
                {
                    if (item.Index == selectedIndex)
                    {
                        try
                        {
                            box.SelectedIndex = boxIndex;
                            break;
                        }
                        catch (Exception ex) { Globals.HandleException(ex); }
                    }
                    boxIndex++;
                }
            }
        }

        private void FillCustomFields(BC_ProjectManager dm, ref BC_Project project, bool editMode, ref List<BC_Issue> issues)
        {
            var customField1 = project.GetFieldById(BC_FieldId.fieldIdCustomSelect1);
            var customField2 = project.GetFieldById(BC_FieldId.fieldIdCustomSelect2);
            var customField3 = project.GetFieldById(BC_FieldId.fieldIdCustomText1);
            var customField4 = project.GetFieldById(BC_FieldId.fieldIdCustomText2);

            // An empty project label falls back to the localized default caption for that slot.
            customField1Label.Text = customField1.GetLabel() == string.Empty ? Localization.GetText(Globals.GUI_LBL_CUSTOM_ONE) : customField1.GetLabel();
            customField2Label.Text = customField2.GetLabel() == string.Empty ? Localization.GetText(Globals.GUI_LBL_CUSTOM_TWO) : customField2.GetLabel();
            customField3Label.Text = customField3.GetLabel() == string.Empty ? Localization.GetText(Globals.GUI_LBL_CUSTOM_THREE) : customField3.GetLabel();
            customField4Label.Text = customField4.GetLabel() == string.Empty ? Localization.GetText(Globals.GUI_LBL_CUSTOM_FOUR) : customField4.GetLabel();

            FillCustomSelectField(dm, ref project, editMode, ref issues, BC_FieldId.fieldIdCustomSelect1, customField1, customField1ComboBox);
            FillCustomSelectField(dm, ref project, editMode, ref issues, BC_FieldId.fieldIdCustomSelect2, customField2, customField2ComboBox);

            // Text values are taken from the first issue only. With no issues, the text boxes keep
            // their previous content.
            if (issues.Count > 0 && issues[0] != null)
            {
                customField3TextBox.Text = issues[0].HasCustomTextField(BC_FieldId.fieldIdCustomText1)
                    ? issues[0].GetCustomTextFieldValueById(BC_FieldId.fieldIdCustomText1)
                    : "";
                customField4TextBox.Text = issues[0].HasCustomTextField(BC_FieldId.fieldIdCustomText2)
                    ? issues[0].GetCustomTextFieldValueById(BC_FieldId.fieldIdCustomText2)
                    : "";
            }

            // Runs after all controls are filled.
            DisableUnusedCustomFields(project, ref issues);
        }

        private void FillMilestones(BC_ProjectManager dm, ref BC_Project project, bool editMode, ref List<BC_Issue> issues)
        {
            // Milestone
            cmbMilestone.Items.Clear();

            uint numberOfMilestones = project.GetNumberOfMilestones();
            var singleIssueSelect = issues.Count == 1;

            // A null first issue counts as milestone 0.
            uint issueMilestone = issues[0]?.GetMilestone() ?? 0u;
            // With several issues, a milestone is preselected only when every issue has the same
            // one. Otherwise selectedIndex becomes -1.
            var milestonesSame = singleIssueSelect || issues.All(issue => issue.GetMilestone().Equals(issueMilestone));
            var selectedIndex = (editMode && milestonesSame) ? (int)issueMilestone : -1;

            bool milestoneIsMandatory = project.GetFieldById(BC_FieldId.fieldIdMilestone).IsMandatory();
            uint firstOption = 0;

            var bMilestoneActiveError = false;
            if (editMode && singleIssueSelect)
            {
                // The milestone publish error is checked only when editing a single issue.
                bMilestoneActiveError = issues[0].HasActiveError() && issues.First().GetActiveError().GetCode() == BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueMilestone;
            }
            for (uint i = 0; i < numberOfMilestones; i++)
            {
                var milestoneEntry = project.GetMilestoneLabelByIndex(i);
                if (string.IsNullOrEmpty(milestoneEntry))
                {
                    continue;
                }
                // Inactive milestones stay listed only when they are the current selection.
                if (selectedIndex != i && !project.GetMilestoneActiveByIndex(i))
                {
                    continue;
                }
                // Unlike the custom select fields, a selected milestone with a publish error is
                // left out of the list after setting sEnumError, so it ends up unselected.
                if (bMilestoneActiveError && selectedIndex == i)
                {
                    sEnumError = Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE, Localization.GetText(Globals.TEXT_MILESTONE), milestoneEntry);
                    continue;
                }
                if (!project.GetMilestoneActiveByIndex(i) && selectedIndex != i)
                {
                    continue;
                }
                // A mandatory milestone field always drops milestone 0, whatever the number of
                // issues.
                if (milestoneIsMandatory && i == firstOption)
                {
                    continue;
                }
                // Insertion sort that starts at position 1, so the first item added stays on top.
                // The entry goes before the first later item that compares greater
                // case-insensitively; otherwise it is appended. Example: items "None", "Beta" plus
                // "Alpha" puts "Alpha" at 1.
                var insertIndex = -1;
                if (cmbMilestone.Items.Count > 1)
                {
                    for (int a = 1; a < cmbMilestone.Items.Count; a++)
                    {
                        BC_ListItem item = (BC_ListItem)cmbMilestone.Items[a];
                        if (StringHelpersW.CompareUnderscoreAwareCI(item.Label, milestoneEntry) > 0)
                        {
                            insertIndex = a;
                            break;
                        }
                    }
                }
                if (insertIndex > -1)
                {
                    cmbMilestone.Items.Insert(insertIndex, new BC_ListItem(milestoneEntry, i, ""));
                }
                else
                {
                    cmbMilestone.Items.Add(new BC_ListItem(milestoneEntry, i, ""));
                }
            }
            cmbMilestone.DisplayMember = "Label";
            cmbMilestone.ValueMember = "Index";

            int boxIndex = 0;
            // Reset first, so a milestone that is absent from the list leaves nothing selected.
            cmbMilestone.SelectedIndex = -1;
            foreach (BC_ListItem item in cmbMilestone.Items)
            {
                if (item.Index == selectedIndex)
                {
                    try
                    {
                        cmbMilestone.SelectedItem = item;
                        break;
                    }
                    catch (Exception) {; }
                }
                boxIndex++;
            }
            // A non-mandatory field with no match falls back to the first item. An empty list
            // makes this throw, which is passed to HandleException.
            if (cmbMilestone.SelectedIndex == -1 && !milestoneIsMandatory)
            {
                try
                {
                    cmbMilestone.SelectedIndex = 0;
                }
                catch (Exception ex) { Globals.HandleException(ex); }
            }
            // Enabled only when the web service parameters are enabled and the project has at
            // least one milestone, counted from the project rather than from the listed items.
            cmbMilestone.Enabled = (Globals.mWS_Params.IsEnabled) ? (((numberOfMilestones == 0) ? false : true)) : false;
        }

        private void InitializeLastUsedGroupBox(bool isAddMode)
        {
            // The top actions group is shown only when adding an issue.
            var showTopActions = isAddMode;

            if (showTopActions)
            {
                // Rearranged again at the end, after the label texts have been replaced.
                RearrangeTopActionsControls();
            }

            // Base locations are captured once, so repeated calls with the group hidden do not
            // shift the controls further each time.
            if (!topActionsLayoutInitialized)
            {
                baseGrpIssueTopLocation = grpIssueTop.Location;
                baseGrpCommentSnapshotLocation = grpCommentSnapshot.Location;
                baseGrpIssueBottomLocation = grpIssueBottom.Location;
                basePbFavoritesLocation = pbFavorites.Location;
                baseLblIssueStatusLocation = lblIssueStatus.Location;
                topActionsLayoutInitialized = true;
            }

            grpTopActions.Visible = showTopActions;

            // Hiding the group moves controls up by its height. Example: height 40 and a base Y of
            // 100 give Y 60; when the group is shown, base positions are restored.
            int verticalOffset = showTopActions ? 0 : grpTopActions.Height;
            grpIssueTop.Location = new Point(baseGrpIssueTopLocation.X, baseGrpIssueTopLocation.Y - verticalOffset);
            grpCommentSnapshot.Location = new Point(baseGrpCommentSnapshotLocation.X, baseGrpCommentSnapshotLocation.Y - verticalOffset);
            grpIssueBottom.Location = new Point(baseGrpIssueBottomLocation.X, baseGrpIssueBottomLocation.Y - verticalOffset);
            pbFavorites.Location = new Point(basePbFavoritesLocation.X, basePbFavoritesLocation.Y - verticalOffset);
            lblIssueStatus.Location = new Point(baseLblIssueStatusLocation.X, baseLblIssueStatusLocation.Y - verticalOffset);

            if (showTopActions)
            {
                lblTopAction.Text = NormalizeSingleLineLabelText(Localization.GetText(Globals.TEXT_COPY_VALUES_FROM_LAST_CREATED_ISSUE));

                // A null lastUsedValues counts as having no data. The apply button is then
                // disabled and the info label explains why.
                var hasLastUsedData = lastUsedValues?.HasData ?? false;
                btnApplyValues.Enabled = hasLastUsedData;
                lblApplyValuesInfo.Text = NormalizeSingleLineLabelText("(" + Localization.GetText(Globals.TEXT_AVAILABLE_AFTER_CREATING_YOUR_FIRST_ISSUE) + ")");
                lblApplyValuesInfo.Visible = !hasLastUsedData;
                RearrangeTopActionsControls();
            }
        }
    }
}
