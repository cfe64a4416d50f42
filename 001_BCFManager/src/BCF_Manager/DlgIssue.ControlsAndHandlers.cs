/*
 * Reads, fills, enables and saves the fields of the issue dialog, and handles its buttons, date
 * picker and check-list drop-downs. The Fill methods load project users and labels into combo
 * boxes and into parallel selection arrays or label items. SetPropertiesToCurrentValues keeps the
 * starting values. Event handlers then change those arrays and the snapshot and deadline flags,
 * and most of them re-run EnableDisableOKButton. The Save methods read the controls back and write
 * the values onto the issues. While code sets control values itself, bLoadingIssue must be true,
 * so that the value and OK handlers treat the change as loading rather than as a user edit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PRIVIVEX;

namespace BCF_Manager
{
    internal partial class DlgIssue : Form
    {
        #region Current values of the controls

        /// <summary>
        /// Returns the option index kept in the selected BC_ListItem, or uint.MaxValue when nothing
        /// or a non-list entry is selected. SaveMilestone, SavePriority and SaveOwner test for
        /// uint.MaxValue to mean "no choice".
        /// </summary>
        private static uint SelectedIndexOf(ComboBox comboBox)
        {
            return comboBox.SelectedItem is BC_ListItem item ? item.Index : uint.MaxValue;
        }

        /// <summary>
        /// No selection gives -1, which SaveArea and the OK check treat as "not chosen"; a selected
        /// item gives its option index, not its position in the list.
        /// </summary>
        private int CurrentType()
        {
            return cmbType.SelectedItem is BC_ListItem item ? (int)item.Index : -1;
        }

        private int CurrentArea()
        {
            return cmbArea.SelectedItem is BC_ListItem item ? (int)item.Index : -1;
        }

        private int CurrentCustomFieldValue(ComboBox comboBox)
        {
            return comboBox.SelectedItem is BC_ListItem item ? (int)item.Index : -1;
        }

        private uint CurrentMilestone()
        {
            return SelectedIndexOf(cmbMilestone);
        }

        private uint CurrentPriority()
        {
            return SelectedIndexOf(cmbPriority);
        }

        /// <summary>
        /// Unlike the other getters, no selection falls back to 0 rather than to a marker value.
        /// </summary>
        private uint CurrentVisibility()
        {
            return cmbVisibility.SelectedItem is BC_ListItem item ? item.Index : 0;
        }

        /// <summary>
        /// This is the user's index in the project, which SortedUsers stored in the item. It is not
        /// the row in the sorted list, so it can be passed straight to SetOwnerByIndex.
        /// </summary>
        private uint CurrentUserIndex()
        {
            return SelectedIndexOf(cmbAssignedTo);
        }

        /// <summary>
        /// The trimmed box text is used both to tell an empty owner box from a typed name and to
        /// add an offline user in SaveOwner.
        /// </summary>
        private string CurrentUserName()
        {
            return cmbAssignedTo.Text.Trim();
        }

        private string CurrentTitle()
        {
            return txtSubjectTopic.Text.Trim();
        }

        private string CurrentDescription()
        {
            // Windows line ends from the text box are turned into Globals.NORMAL_LF before the
            // description is stored.
            return txtDescription.Text.Replace(Globals.WINDOWS_LF, Globals.NORMAL_LF);
        }

        /// <summary>
        /// The deadline in seconds since 1970-01-01; 0 when there is none.
        /// </summary>
        private uint CurrentDeadline()
        {
            // Both the no-deadline marker and text that does not parse in the invariant culture
            // give 0. SaveDeadline then writes 0, and the OK check reads 0 as a missing deadline.
            if (sCurrentDeadline == Globals.NO_DEADLINE
                || !DateTime.TryParseExact(sCurrentDeadline, Globals.DATE_DMY_FORMAT, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime date))
            {
                return 0;
            }

            // Whole seconds from the epoch, with the fraction cut off by the cast. For example, a
            // date one day after 1970-01-01 gives 86400.
            return (uint)(date - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>
        /// Selects the entry with the given option index; no such entry leaves nothing selected.
        /// </summary>
        private void SelectComboSelectField(ComboBox comboBox, uint optionIndex)
        {
            // Starts at -1 so that an index found in no item clears the selection instead of
            // keeping the old one.
            int selectedIndex = -1;
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                if (comboBox.Items[i] is BC_ListItem item && item.Index == optionIndex)
                {
                    selectedIndex = i;
                    break;
                }
            }

            comboBox.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Matches on the user GUID rather than on the index. An unknown GUID leaves the current
        /// selection as it is.
        /// </summary>
        private void SetAssignedUserByGuid(string guid)
        {
            for (int i = 0; i < cmbAssignedTo.Items.Count; i++)
            {
                if (cmbAssignedTo.Items[i] is BC_ListItem item && item.GUID == guid)
                {
                    cmbAssignedTo.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Shows the deadline held in sCurrentDeadline in the label and the date picker.
        /// </summary>
        private void SetDateControl(object sender)
        {
            // A date earlier than the picker's MinDate counts as no deadline. Assigning such a
            // value to a DateTimePicker throws ArgumentOutOfRangeException.
            bool hasDeadline = sCurrentDeadline != Globals.NO_DEADLINE
                && DateTime.TryParseExact(sCurrentDeadline, Globals.DATE_DMY_FORMAT, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime date)
                && date >= dtpDeadline.MinDate;
            lblDeadlineValue.Text = hasDeadline ? sCurrentDeadline : string.Empty;
            if (hasDeadline)
            {
                // The flag makes dtpDeadline_ValueChanged return early, so this programmatic
                // change neither marks the deadline as changed nor calls back into this method.
                bLoadingIssue = true;
                dtpDeadline.Value = DateTime.ParseExact(sCurrentDeadline, Globals.DATE_DMY_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
                bLoadingIssue = false;
            }

            // The label is visible only when there is no deadline, and then its text is empty.
            // With a deadline, the picker shows the date.
            bLabelDeadlineShown = !hasDeadline;
            lblDeadlineValue.Visible = bLabelDeadlineShown;
            // Clearing is offered only when there is a deadline to clear and the picker itself may
            // be edited.
            btnClearDeadline.Enabled = hasDeadline && dtpDeadline.Enabled;
        }

        /// <summary>
        /// Keeps the values shown when the dialog opens, to reset to them later.
        /// </summary>
        private void SetPropertiesToCurrentValues()
        {
            // Titles and texts are kept as raw control text, and the choice fields as option
            // indexes. SaveMilestone compares against uiOrgMilestone to decide whether a
            // multi-edit changed the milestone.
            sOrgTitle = txtSubjectTopic.Text;
            sOrgDescription = txtDescription.Text;
            sOrgComment = txtComment.Text;
            sOrgLabels = richTextLabels.Text;
            sOrgMilestone = cmbMilestone.Text;
            sOrgUser = CurrentUserName();
            sOrgDeadline = sCurrentDeadline;
            sOrgCustomField3 = customField3TextBox.Text;
            sOrgCustomField4 = customField4TextBox.Text;
            sOrgNotifiedUsers = txtNotification.Text;
            sOrgApprovers = txtApprovers.Text;
            sOrgViewpointGuid = sViewpointGuid;
            iOrgType = CurrentType();
            iOrgArea = CurrentArea();
            iOrgCustomField1 = CurrentCustomFieldValue(customField1ComboBox);
            iOrgCustomField2 = CurrentCustomFieldValue(customField2ComboBox);
            uiOrgMilestone = CurrentMilestone();
            uiOrgPriority = CurrentPriority();
            uiOrgUserIndex = CurrentUserIndex();
            uiOrgVisibility = CurrentVisibility();
            uiOrgDeadline = CurrentDeadline();
            bOrgSnapshotReplaced = bSnapshotReplaced;
            bOrgViewpointDeleted = bViewpointDeleted;
        }

        #endregion

        #region Filling the controls

        /// <summary>
        /// The project's users that pass the test, by name as the lists show them.
        /// </summary>
        private static List<BC_ListItem> SortedUsers(BC_Project project, Func<BC_User, bool> test)
        {
            // Each item stores the user's project index i and GUID beside the label. After
            // sorting, list rows no longer match project indexes, and the selection arrays below
            // follow list rows.
            var itemList = new List<BC_ListItem>();
            for (uint i = 0; i < project.GetNumberOfUsers(); i++)
            {
                BC_User user = project.GetUserByIndex(i);
                if (test(user))
                {
                    itemList.Add(new BC_ListItem(Globals.GetUserName(project, i), i, user.GetGuid()));
                }
            }

            // The list is sorted by its display label with the underscore-aware comparer, so every
            // user drop-down shows the same order.
            itemList.Sort(new BC_ListItem_UnderscoreAwareComparer());
            return itemList;
        }

        /// <summary>
        /// Lists the users who can be made owner; in a project without users (offline) a name is typed.
        /// </summary>
        private void FillAssigned(ref BC_Project project, ref List<BC_Issue> issues, Globals.IssueCreationStatus todoStatus)
        {
            // Only users that can become owner are listed. The selection is cleared here, and
            // SetProperties picks the owner afterwards for a single edited issue.
            List<BC_ListItem> itemList = SortedUsers(project, user => user.CanBecomeOwner());
            cmbAssignedTo.Items.Clear();
            cmbAssignedTo.Items.AddRange(itemList.Cast<object>().ToArray());
            cmbAssignedTo.DisplayMember = "Label";
            // With no list items, the box stays empty and its typed text is what SaveOwner reads.
            cmbAssignedTo.SelectedIndex = -1;
        }

        /// <summary>
        /// One entry per project label; the state shows whether all, some or none of the issues have it.
        /// </summary>
        private void FillLabels(ref BC_Project project, ref List<BC_Issue> issues)
        {
            labelItems.items.Clear();
            // A new issue has no labels yet, so each label counts against one issue and the usage
            // scan below is skipped.
            bool addMode = copyToDoStatus == Globals.IssueCreationStatus.AddIssue;
            int numberOfIssues = addMode ? 1 : issues.Count;
            for (uint labelIndex = 0; labelIndex < project.GetNumberOfIssueLabels(); labelIndex++)
            {
                // The LabelItem is created with the number of edited issues. AddUsedBy records
                // each issue index that has the label, which lets the item report all, some or
                // none.
                var labelItem = new LabelItem(project.GetIssueLabelLabelByIndex(labelIndex), (int)labelIndex, project.GetIssueLabelActiveByIndex(labelIndex), numberOfIssues);
                if (!addMode)
                {
                    for (int i = 0; i < issues.Count; i++)
                    {
                        for (uint n = 0; n < issues[i].GetNumberOfLabels(); n++)
                        {
                            if (issues[i].GetLabelByIndex(n) == labelIndex)
                            {
                                // Issue positions in the issues list are passed, so SaveLabels can
                                // later ask labelItems about the same index i.
                                labelItem.AddUsedBy(i);
                            }
                        }
                    }
                }

                // Inactive labels are listed only where an issue still has them.
                if (labelItem.LabelActive || labelItem.CurrentState != SelectedState.SelectedNone)
                {
                    labelItems.items.Add(labelItem);
                }
            }

            // With no labels to offer, the drop-down is disabled rather than left empty.
            cmbLabels.Enabled = labelItems.items.Count > 0;
            UpdateLabelsDropdown();
        }

        /// <summary>
        /// Refills the label drop-down from labelItems and shows the chosen labels in the text box.
        /// </summary>
        private void UpdateLabelsDropdown()
        {
            // The old row is remembered and restored only if it still exists after the refill.
            // Restoring it can raise SelectedIndexChanged, which is why
            // cmbLabels_SelectedIndexChanged detaches itself before calling here.
            int selectedIndex = cmbLabels.SelectedIndex;
            // BeginUpdate and EndUpdate stop the box from redrawing once per added item.
            cmbLabels.BeginUpdate();
            cmbLabels.Items.Clear();
            foreach (LabelItem item in labelItems.items)
            {
                cmbLabels.Items.Add(item);
            }

            cmbLabels.EndUpdate();
            if (selectedIndex < cmbLabels.Items.Count)
            {
                cmbLabels.SelectedIndex = selectedIndex;
            }

            // Labels on every issue appear plainly, and labels on only some are shown in brackets.
            // For example, "Wall" on all three issues and "Roof" on one give "Wall, (Roof)".
            richTextLabels.Text = string.Join(", ", labelItems.items
                .Where(l => l.CurrentState != SelectedState.SelectedNone)
                .Select(l => l.CurrentState == SelectedState.SelectedMixed ? "(" + l.Caption + ")" : l.Caption));
        }

        private void FillNotifications(ref BC_Project project, ref List<BC_Issue> issues)
        {
            cmbNotification.Items.Clear();
            List<BC_ListItem> itemList = SortedUsers(project, user => user.CanBeNotified());
            cmbNotification.Items.AddRange(itemList.Cast<object>().ToArray());
            // One flag per list row, in sorted order. For a new issue all flags start false.
            currentSelectedNotifications = new bool[itemList.Count];

            // A user is preselected when every issue notifies him.
            if (copyToDoStatus != Globals.IssueCreationStatus.AddIssue)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    string guid = itemList[i].GUID;
                    // A user is checked only if he appears among the notified users of every
                    // edited issue. Users notified on only some issues start unchecked.
                    currentSelectedNotifications[i] = issues.All(issue =>
                    {
                        for (uint n = 0; n < issue.GetNumberOfNotifiedUsers(); n++)
                        {
                            if (issue.GetNotifiedUserByIndex(n).GetGuid() == guid)
                            {
                                return true;
                            }
                        }

                        return false;
                    });
                }
            }

            RefreshNotifications();
        }

        private void RefreshNotifications()
        {
            var names = new List<string>();
            // The flags and the combo items share row order, so row i gives the label for flag i.
            for (int i = 0; i < currentSelectedNotifications.Length; i++)
            {
                if (currentSelectedNotifications[i])
                {
                    names.Add(((BC_ListItem)cmbNotification.Items[i]).Label);
                }
            }

            txtNotification.Text = string.Join(", ", names);
        }

        private void FillApprovals(ref BC_Project project, ref List<BC_Issue> issues, Globals.IssueCreationStatus todoStatus)
        {
            cmbApprovers.Items.Clear();
            // Approvers are drawn from the users who can become owner, in the same sorted order as
            // the owner list.
            List<BC_ListItem> itemList = SortedUsers(project, user => user.CanBecomeOwner());
            cmbApprovers.Items.AddRange(itemList.Cast<object>().ToArray());
            // currentSelectedApprovers holds the editable state per row. originalSelectedApprovers
            // keeps the starting selection per row, for comparison with the edited one.
            currentSelectedApprovers = new BC_AddOnApprover[itemList.Count];
            originalSelectedApprovers = new List<bool>();
            for (int i = 0; i < itemList.Count; i++)
            {
                bool selected = false;
                bool approved = false;
                // Existing approvers are loaded only when one existing issue is edited. New issues
                // and multi-edits start with nobody selected.
                if (todoStatus != Globals.IssueCreationStatus.AddIssue && issues.Count == 1)
                {
                    for (uint n = 0; n < issues[0].GetNumberOfApprovers(); n++)
                    {
                        BC_Approver approver = issues[0].GetApproverByIndex(n);
                        if (approver.m_pUser.GetGuid() == itemList[i].GUID)
                        {
                            selected = true;
                            // The approved flag is taken from the approver's status, so an
                            // approver who already approved keeps that state in the entry.
                            approved = approver.m_status == BC_ApprovalStatus.approvalStatusApproved;
                        }
                    }
                }

                currentSelectedApprovers[i] = new BC_AddOnApprover(selected, approved);
                originalSelectedApprovers.Add(selected);
            }

            RefreshApprovers();
        }

        private void RefreshApprovers()
        {
            var names = new List<string>();
            // A null array counts as length 0, so this can run before FillApprovals has created
            // the array.
            for (int i = 0; i < (currentSelectedApprovers?.Length ?? 0); i++)
            {
                if (currentSelectedApprovers[i].Selected)
                {
                    names.Add(((BC_ListItem)cmbApprovers.Items[i]).Label);
                }
            }

            txtApprovers.Text = string.Join(", ", names);
            // Invalidate makes the box redraw, so cmbApprovers_DrawItem paints the new check
            // marks.
            cmbApprovers.Invalidate();
        }

        #endregion

        #region Control states

        /// <summary>
        /// Enables each field only where the issue allows that change.
        /// </summary>
        private void SetProperties(ref List<BC_Issue> issues, ref BC_Project project, bool isNewIssue)
        {
            // A new issue, an empty list or a null first entry leaves every control state as the
            // caller set it.
            if (isNewIssue || issues.Count == 0 || issues[0] == null)
            {
                return;
            }

            // Operation rights are read from the first issue only, even when several are edited.
            BC_Issue issue = issues[0];
            // The owner is preselected only for a single issue; a multi-edit leaves the owner box
            // empty.
            if (issues.Count == 1 && issue.HasOwner())
            {
                SetAssignedUserByGuid(issue.GetOwner().GetGuid());
            }

            // These assignments can enable a control that an earlier step disabled, so this call
            // must come before any step that has to keep a control off.
            txtSubjectTopic.Enabled = issue.IsOperationAllowed(BC_Operation.operationIssueChangeTitle);
            txtDescription.Enabled = issue.IsOperationAllowed(BC_Operation.operationIssueChangeDescription);
            cmbType.Enabled = issue.IsOperationAllowed(BC_Operation.operationIssueChangeType);
            // The &= means this can only turn visibility off. A box already disabled, for example
            // by SetControlsForMultiEdit, stays disabled.
            cmbVisibility.Enabled &= issue.IsOperationAllowed(BC_Operation.operationIssueChangeVisibility);
            txtComment.ReadOnly = !issue.IsOperationAllowed(BC_Operation.operationIssueCreateComment);
        }

        /// <summary>
        /// Several issues edited together: fields that only one issue can hold are not offered.
        /// </summary>
        private void SetControlsForMultiEdit(ref List<BC_Issue> issues, ref BC_Project project)
        {
            txtSubjectTopic.Text = string.Empty;
            txtSubjectTopic.Enabled = false;
            cmbVisibility.Enabled = false;
            txtDescription.Text = string.Empty;
            pbFavorites.Visible = false;
        }

        /// <summary>
        /// An issue that may be neither edited nor commented is only shown.
        /// </summary>
        private void EnableControlsForEditing(ref List<BC_Issue> issues, Globals.IssueCreationStatus todoStatus)
        {
            // Any is used, so one issue that allows editing keeps all the fields enabled for the
            // whole selection.
            bool editAllowed = issues.Any(i => i.IsOperationAllowed(BC_Operation.operationIssueActionEdit));
            bool commentAllowed = issues.Any(i => i.IsOperationAllowed(BC_Operation.operationIssueCreateComment));
            if (!editAllowed)
            {
                // Only when no issue allows editing are all the listed field controls disabled at
                // once; the comment box is handled separately below.
                foreach (Control control in new Control[] { txtSubjectTopic, txtDescription, cmbType, cmbAssignedTo, cmbLabels, cmbMilestone, cmbArea, cmbPriority, cmbVisibility, dtpDeadline, cmbApprovers, cmbNotification, customField1ComboBox, customField2ComboBox, customField3TextBox, customField4TextBox })
                {
                    control.Enabled = false;
                }
            }

            txtComment.ReadOnly = !commentAllowed;
            // Changing the viewpoint or snapshot follows the comment right, not the edit right.
            bEditViewpointAllowed = commentAllowed;
            SetViewpointButtons();
            GreyOutLabelsForDisabledControls();
        }

        private void EnableControlsForEditingComment()
        {
            // With no comment to edit, pComm is null and everything stays read-only; the OK button
            // is hidden in that case.
            bool editAllowed = pComm != null && pComm.IsOperationAllowed(BC_Operation.operationCommentActionEdit);
            txtComment.ReadOnly = !editAllowed;
            bEditViewpointAllowed = editAllowed;
            btnOk.Visible = editAllowed;
            SetViewpointButtons();
        }

        private void SetViewpointButtons()
        {
            // A snapshot can be taken only when App_Interface.hasModel is true.
            btnTakeSnapshot.Enabled = bEditViewpointAllowed && App_Interface.hasModel;
            btnChangeSnapshot.Enabled = bEditViewpointAllowed;
            btnPasteSnapshot.Enabled = bEditViewpointAllowed;
            // The editor works on the comment's stored viewpoint image through pComm. It is
            // therefore offered only while that stored image is still the one shown, and not after
            // the image was replaced and not yet saved.
            btnEditSnapshot.Enabled = bEditViewpointAllowed && bSnapshotPresent && !bSnapshotChanged && pComm != null && pComm.HasViewPoint();
            // Delete is offered as long as either a snapshot or a bare viewpoint exists.
            btnDeleteSnapshot.Enabled = bEditViewpointAllowed && (bSnapshotPresent || bViewpointPresent);
            EnableDisableSaveColored();
        }

        /// <summary>
        /// Colours can only be kept with a viewpoint that links objects.
        /// </summary>
        private void EnableDisableSaveColored()
        {
            // Only an entry past the first in cmbLinkObjects, in an enabled box, allows keeping
            // the colours.
            chckSaveColored.Enabled = cmbLinkObjects.Enabled && cmbLinkObjects.SelectedIndex > 0;
        }

        /// <summary>
        /// OK needs a title and every mandatory field of the project filled.
        /// </summary>
        private void EnableDisableOKButton()
        {
            // This is skipped while an issue is loading, so the many change events raised during
            // loading do not flip the button.
            if (bLoadingIssue)
            {
                return;
            }

            // Several issues edited together keep their own titles (the title box is off).
            bool ok = !txtSubjectTopic.Enabled || CurrentTitle().Length > 0;
            // Mandatory project fields are checked only for a new issue with
            // Globals.mWS_Params.IsEnabled set. Edits only need the title rule above.
            if (ok && Globals.mWS_Params.IsEnabled && copyToDoStatus == Globals.IssueCreationStatus.AddIssue)
            {
                BC_Project project = Globals.mDataModel.GetActiveProject();
                // A field counts as missing when the project has it, marks it mandatory, and the
                // control shows no value. For example, with a mandatory priority and no priority
                // chosen, SelectedIndex is -1 and OK stays disabled.
                bool Missing(BC_FieldId id, bool empty) => project.HasField(id) && project.GetFieldById(id).IsMandatory() && empty;
                // The && chain stops at the first missing field. Custom fields count only while
                // their control is enabled, so a disabled custom field never blocks OK.
                ok = !Missing(BC_FieldId.fieldIdType, cmbType.SelectedIndex < 0)
                    && !Missing(BC_FieldId.fieldIdArea, cmbArea.SelectedIndex < 0)
                    && !Missing(BC_FieldId.fieldIdMilestone, cmbMilestone.SelectedIndex < 0)
                    && !Missing(BC_FieldId.fieldIdPriority, cmbPriority.SelectedIndex < 0)
                    && !Missing(BC_FieldId.fieldIdOwner, cmbAssignedTo.SelectedIndex < 0)
                    && !Missing(BC_FieldId.fieldIdDeadline, CurrentDeadline() == 0)
                    && !Missing(BC_FieldId.fieldIdLabels, richTextLabels.Text.Length == 0)
                    && !Missing(BC_FieldId.fieldIdCustomSelect1, customField1ComboBox.Enabled && customField1ComboBox.SelectedIndex < 0)
                    && !Missing(BC_FieldId.fieldIdCustomSelect2, customField2ComboBox.Enabled && customField2ComboBox.SelectedIndex < 0)
                    && !Missing(BC_FieldId.fieldIdCustomText1, customField3TextBox.Enabled && customField3TextBox.Text.Trim().Length == 0)
                    && !Missing(BC_FieldId.fieldIdCustomText2, customField4TextBox.Enabled && customField4TextBox.Text.Trim().Length == 0);
            }

            btnOk.Enabled = ok;
        }

        /// <summary>
        /// Shows the approve/disapprove buttons when the user may use them; returns whether the
        /// status buttons can be used (not while an approval is still open).
        /// </summary>
        private bool ShowHideApprovalButtons(BC_Issue issue)
        {
            // The approve and disapprove buttons appear only with Globals.mWS_Params.IsEnabled set
            // and at least one approver, and each one also needs its own operation right.
            bool mayApprove = Globals.mWS_Params.IsEnabled && issue.GetNumberOfApprovers() > 0;
            btnSetApproved.Visible = mayApprove && issue.IsOperationAllowed(BC_Operation.operationIssueActionApprove);
            btnSetDisapproved.Visible = mayApprove && issue.IsOperationAllowed(BC_Operation.operationIssueActionDisapprove);
            // An issue without approvers, or with its approval complete, returns true. The result
            // is meant as the enable flag for ShowHideStatusButtons.
            return issue.GetNumberOfApprovers() == 0 || issue.IsApprovalComplete();
        }

        /// <summary>
        /// Offers the status changes that fit the issue's status.
        /// </summary>
        private void ShowHideStatusButtons(bool enable, BC_Issue issue)
        {
            // Each button shows one step from the current status: Active to Resolved, Active to
            // Closed (resolve and close), Resolved to Closed, Resolved to Active, and Closed to
            // Active (reopen). Each step also needs the change-status right for its target.
            uint status = issue.GetStatus();
            bool Allowed(uint s) => issue.IsOperationAllowed(BC_Operation.operationIssueChangeStatus, s);
            btnSetResolved.Visible = status == BC_IssueStatus.IssueStatusActive && Allowed(BC_IssueStatus.IssueStatusResolved);
            btnResolveAndClose.Visible = status == BC_IssueStatus.IssueStatusActive && Allowed(BC_IssueStatus.IssueStatusClosed);
            btnSetClosed.Visible = status == BC_IssueStatus.IssueStatusResolved && Allowed(BC_IssueStatus.IssueStatusClosed);
            btnSetActive.Visible = status == BC_IssueStatus.IssueStatusResolved && Allowed(BC_IssueStatus.IssueStatusActive);
            btnSetReopen.Visible = status == BC_IssueStatus.IssueStatusClosed && Allowed(BC_IssueStatus.IssueStatusActive);
            // Visibility comes from the status, while enabling comes only from the caller's flag,
            // so a visible button can still be greyed out.
            foreach (Button button in new[] { btnSetResolved, btnResolveAndClose, btnSetClosed, btnSetActive, btnSetReopen })
            {
                button.Enabled = enable;
            }
        }

        /// <summary>
        /// Moves the control up to the top of the hidden issue groups.
        /// </summary>
        private void MoveControl(System.Windows.Forms.Panel panel)
        {
            // The panel moves up by iHideIssueHeight, closing the gap left by the hidden groups.
            panel.Location = new Point(panel.Location.X, panel.Location.Y - iHideIssueHeight);
        }

        /// <summary>
        /// Lays out the buttons at the bottom after the dialog is shown: visible buttons are placed
        /// side by side from the right.
        /// </summary>
        private void RearrangeDialog()
        {
            // Placement starts just left of Cancel. For example, with Cancel.Left 500, a left
            // margin of 3 and a visible OK 75 wide, OK goes to x 422 and the next visible button
            // ends 6 pixels further left.
            int x = btnCancel.Left - btnOk.Margin.Left;
            // The array order fixes the order from right to left: OK sits next to Cancel, and
            // hidden buttons take no space.
            foreach (Button button in new[] { btnOk, btnResolveAndClose, btnSetResolved, btnSetClosed, btnSetActive, btnSetReopen, btnSetApproved, btnSetDisapproved })
            {
                if (button.Visible)
                {
                    x -= button.Width;
                    button.Location = new Point(x, btnCancel.Top);
                    x -= button.Margin.Left + button.Margin.Right;
                }
            }
        }

        #endregion

        #region Saving

        /// <summary>
        /// Adds and removes the labels the user changed, per issue.
        /// </summary>
        private void SaveLabels(ref List<BC_Issue> issues)
        {
            var labelsToAdd = new List<uint>();
            var labelsToRemove = new List<uint>();
            for (int i = 0; i < issues.Count; i++)
            {
                // labelItems.Changed fills the add and remove lists for issue i. Issues where it
                // reports no change, and null entries, are not touched.
                if (issues[i] == null || !labelItems.Changed(i, ref labelsToAdd, ref labelsToRemove))
                {
                    continue;
                }

                foreach (uint label in labelsToAdd)
                {
                    issues[i].AddLabelByIndex(label);
                }

                foreach (uint label in labelsToRemove)
                {
                    issues[i].RemoveLabelByIndex(label);
                }
            }
        }

        private void SaveArea(ref List<BC_Issue> issues)
        {
            int area = CurrentArea();
            // No area chosen, or Globals.mWS_Params.IsEnabled unset, writes nothing. Otherwise
            // every issue gets the chosen area, and only those that differ are written.
            if (area < 0 || !Globals.mWS_Params.IsEnabled)
            {
                return;
            }

            foreach (BC_Issue issue in issues)
            {
                if (issue.GetArea() != area)
                {
                    issue.SetArea((uint)area);
                }
            }
        }

        private void SaveMilestone(ref List<BC_Issue> issues, ref BC_Project project)
        {
            uint milestone = CurrentMilestone();
            // A multi-edit writes the milestone only when the user changed it.
            if (milestone == uint.MaxValue || issues.Count > 1 && milestone == uiOrgMilestone || !Globals.mWS_Params.IsEnabled)
            {
                return;
            }

            foreach (BC_Issue issue in issues)
            {
                if (issue.GetMilestone() != milestone)
                {
                    issue.SetMilestone(milestone);
                }
            }
        }

        private void SavePriority(ref List<BC_Issue> issues)
        {
            // Priority has no Globals.mWS_Params.IsEnabled check. Any chosen priority is written
            // to each issue whose priority differs.
            uint priority = CurrentPriority();
            if (priority == uint.MaxValue)
            {
                return;
            }

            foreach (BC_Issue issue in issues)
            {
                if (issue.GetPriority() != priority)
                {
                    issue.SetPriority(priority);
                }
            }
        }

        /// <summary>
        /// Sets the chosen user as owner; without a choice a new issue gets none and edited issues
        /// keep theirs.
        /// </summary>
        private void SaveOwner(ref List<BC_Issue> issues, ref BC_Project project, Globals.IssueCreationStatus todoStatus)
        {
            // The project index of the chosen user, or uint.MaxValue when nothing in the list is
            // selected.
            uint userIndex = CurrentUserIndex();
            // A name typed in the editable box (offline) becomes a user of the project.
            if (userIndex == uint.MaxValue && CurrentUserName().Length > 0)
                userIndex = (uint)project.m_users.IndexOf(project.AddUser(CurrentUserName(), CurrentUserName()));
            foreach (BC_Issue issue in issues)
            {
                if (userIndex != uint.MaxValue)
                {
                    // The owner is set only when missing or different, so an unchanged owner is
                    // not written again.
                    if (!issue.HasOwner() || issue.GetOwnerIndex() != userIndex)
                    {
                        issue.SetOwnerByIndex(userIndex);
                    }
                }
                else if (todoStatus == Globals.IssueCreationStatus.AddIssue || CurrentUserName().Length == 0 && issues.Count == 1)
                {
                    if (issue.HasOwner())
                    {
                        issue.RemoveOwner();
                    }
                }
            }
        }

        private void SaveDeadline(ref List<BC_Issue> issues)
        {
            // Edits write the deadline only after the user changed or cleared it. New issues
            // always write it, and 0 means none.
            if (!deadlineValueChanged && copyToDoStatus != Globals.IssueCreationStatus.AddIssue)
            {
                return;
            }

            uint deadline = CurrentDeadline();
            foreach (BC_Issue issue in issues)
            {
                issue.SetDeadline(deadline);
            }
        }

        /// <summary>
        /// Images are always stored as PNG, whatever format they were loaded from.
        /// </summary>
        private static byte[] ImageToBytes(Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Adds the comment text and, when there is one, the viewpoint with its snapshot.
        /// </summary>
        private void AddCommentAndViewpointToIssue(ref BC_Issue issue, string tempPicturePath)
        {
            // A comment is created even when the text box is empty. Its text is trimmed and its
            // line ends normalised like the description.
            BC_Comment comment = issue.CreateComment();
            comment.SetText(txtComment.Text.Trim().Replace(Globals.WINDOWS_LF, Globals.NORMAL_LF));
            // No viewpoint is created when none was taken or loaded, or when the user deleted it.
            if (!bViewpointPresent || bViewpointDeleted)
            {
                return;
            }

            // Without a snapshot the viewpoint still takes the view, where the view allows it.
            BC_ViewPoint viewPoint = comment.CreateViewPointWithSortedComponents();
            string message = string.Empty;
            // The || chain calls mOkToSetView only when nothing earlier already allows the view;
            // that check may change twoD and fill message. A taken snapshot or
            // completeViewpointWhenDone skips the check. mSetView receives the negation of twoD as
            // its first argument.
            if (mSetView != null && (tookSnapshot || completeViewpointWhenDone || mOkToSetView == null || mOkToSetView(ref message, ref twoD)))
            {
                mSetView(!twoD, viewPoint, chckSaveColored.Checked);
            }

            // The image is stored only if the snapshot is still present and loaded. A viewpoint
            // without an image keeps just what mSetView wrote.
            if (bSnapshotPresent && currentImage != null)
            {
                byte[] data = ImageToBytes(currentImage);
                viewPoint.GetSnapShot().SetImage(data, (uint)data.Length);
            }
        }

        private void ReplaceCommentAndViewpointOfIssue(ref BC_Comment comment, string tempPicturePath)
        {
            comment.SetText(txtComment.Text.Trim().Replace(Globals.WINDOWS_LF, Globals.NORMAL_LF));
            // Deletion takes precedence: a deleted viewpoint is removed even if an image was
            // replaced before the delete.
            if (bViewpointDeleted)
            {
                comment.RemoveViewPoint();
            }
            else if (bSnapshotChanged && currentImage != null)
            {
                ManageComment.ReplaceCommentSnapshotImage(comment, currentImage);
            }
        }

        /// <summary>
        /// Captures the view into the temporary picture file and shows it.
        /// </summary>
        private bool TakeSnapshot()
        {
            string message = string.Empty;
            // No snapshot delegate, or a view check that refuses, ends here. A message is shown
            // only when the check supplied one.
            if (mCreateSnapshot == null || (mOkToSetView != null && !mOkToSetView(ref message, ref twoD)))
            {
                if (!string.IsNullOrEmpty(message))
                {
                    MessageBox.Show(message, "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                return false;
            }

            // The delegate must report success and leave a file at mPicturePath; otherwise the
            // preview and state stay unchanged.
            if (!mCreateSnapshot(mPicturePath) || !File.Exists(mPicturePath))
            {
                return false;
            }

            currentImage = Globals.ByteArrayToImage(File.ReadAllBytes(mPicturePath));

            pictPreview.Image = currentImage;
            Globals.CropImageToFillPicturebox(ref pictPreview);
            pictPreview.Invalidate();
            // This flag later lets AddCommentAndViewpointToIssue set the view without asking
            // mOkToSetView again.
            tookSnapshot = true;
            return true;
        }

        #endregion

        #region Event handlers

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it with that result.
            DialogResult = DialogResult.OK;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            string url = Globals.TEXT_URL_JALTATRA_HELPCENTER + SettingsLanguage.GetUrlApplicationLanguageCode();
            try
            {
                // UseShellExecute must be true for a URL to open in the default browser on .NET
                // Core and later. Failures go to Globals.HandleException, so the dialog stays
                // open.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        private void btnSetActive_Click(object sender, EventArgs e)
        {
            // Only the target status is recorded here. btnSetReopen sets the same Active status
            // from Closed.
            newStatus = BC_IssueStatus.IssueStatusActive;
        }

        private void btnSetReopen_Click(object sender, EventArgs e)
        {
            newStatus = BC_IssueStatus.IssueStatusActive;
        }

        private void btnSetResolved_Click(object sender, EventArgs e)
        {
            newStatus = BC_IssueStatus.IssueStatusResolved;
        }

        private void btnSetClosed_Click(object sender, EventArgs e)
        {
            newStatus = BC_IssueStatus.IssueStatusClosed;
        }

        /// <summary>
        /// The issue is resolved here; the caller closes it (bSetToResolveAndClose).
        /// </summary>
        private void btnResolveAndClose_Click(object sender, EventArgs e)
        {
            newStatus = BC_IssueStatus.IssueStatusResolved;
            // Resolved is stored as the status, and bResolveAndClose tells the caller that a close
            // must follow.
            bResolveAndClose = true;
        }

        private void btnSetApproved_Click(object sender, EventArgs e)
        {
            // The localized text for approved is stored, not a status code.
            newApprovalStatus = Localization.GetText(Globals.TEXT_LIST_MESSAGE_APPROVED);
        }

        private void btnSetDisapproved_Click(object sender, EventArgs e)
        {
            newApprovalStatus = Localization.GetText(Globals.TEXT_LIST_MESSAGE_DISAPPROVED);
        }

        private void SnapshotReplaced()
        {
            // A new image counts as a present snapshot with a viewpoint, and it undoes an earlier
            // delete. bSnapshotChanged stops the Edit button until the comment is saved.
            bSnapshotReplaced = true;
            bSnapshotPresent = true;
            bViewpointPresent = true;
            bSnapshotChanged = true;
            bViewpointDeleted = false;
            SetViewpointButtons();
        }

        private void btnChangeSnapshot_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = Localization.GetText(Globals.TEXT_FILTER_IMAGE_FILES) + Globals.FILTER_IMAGE_FILES;
                // A cancelled dialog or a file that ManageComment.IsValidImage rejects leaves the
                // current image untouched.
                if (dialog.ShowDialog(this) != DialogResult.OK || !ManageComment.IsValidImage(dialog.FileName))
                {
                    return;
                }

                // The MemoryStream is not disposed, because an Image loaded from a stream needs
                // the stream for its whole lifetime.
                currentImage = Image.FromStream(new MemoryStream(ManageComment.ReadImageFromFile(dialog.FileName)));
            }

            pictPreview.Image = currentImage;
            Globals.CropImageToFillPicturebox(ref pictPreview);
            SnapshotReplaced();
        }

        private void btnPasteSnapshot_Click(object sender, EventArgs e)
        {
            // The flags change only when PasteClipboardToSnapshot reports success.
            if (PasteClipboardToSnapshot())
            {
                SnapshotReplaced();
            }
        }

        /// <summary>
        /// Opens the comment's snapshot in the image editor and takes the edited image.
        /// </summary>
        private void btnEditSnapshot_Click(object sender, EventArgs e)
        {
            // Nothing changes when there is no comment, when the editor returns false, or when it
            // returns no data.
            if (pComm == null || !pComm.EditCommentSnapshotImage(out byte[] imageData) || imageData == null)
            {
                return;
            }

            currentImage = Image.FromStream(new MemoryStream(imageData));
            pictPreview.Image = currentImage;
            Globals.CropImageToFillPicturebox(ref pictPreview);
            SnapshotReplaced();
        }

        private void btnDeleteSnapshot_Click(object sender, EventArgs e)
        {
            pictPreview.Image = null;
            currentImage = null;
            // The viewpoint GUID is cleared and bViewpointDeleted set, so saving removes the
            // viewpoint or does not create one.
            bSnapshotPresent = false;
            bViewpointPresent = false;
            bViewpointDeleted = true;
            sViewpointGuid = string.Empty;
            SetViewpointButtons();
        }

        private void btnClearDeadline_Click(object sender, EventArgs e)
        {
            sCurrentDeadline = Globals.NO_DEADLINE;
            // Marking the change makes SaveDeadline write 0 to edited issues as well.
            deadlineValueChanged = true;
            SetDateControl(null);
            EnableDisableOKButton();
        }

        private void dtpDeadline_ValueChanged(object sender, EventArgs e)
        {
            // Values set while loading are not user changes; SetDateControl sets the flag around
            // its own assignment.
            if (bLoadingIssue)
            {
                return;
            }

            // The date is formatted with the invariant culture, the same culture that
            // CurrentDeadline and SetDateControl use to parse it back.
            sCurrentDeadline = dtpDeadline.Value.ToString(Globals.DATE_DMY_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
            deadlineValueChanged = true;
            SetDateControl(null);
            EnableDisableOKButton();
        }

        private void dtpDeadline_Enter(object sender, EventArgs e)
        {
            // While the picker has focus the label is hidden; leaving the picker runs
            // SetDateControl, which decides again whether the label shows.
            lblDeadlineValue.Visible = false;
        }

        private void dtpDeadline_Leave(object sender, EventArgs e)
        {
            SetDateControl(null);
        }

        /// <summary>
        /// A click on the empty deadline opens the date picker.
        /// </summary>
        private void lblDeadlineValue_Click(object sender, EventArgs e)
        {
            // The click does nothing while the picker is disabled.
            if (dtpDeadline.Enabled)
            {
                lblDeadlineValue.Visible = false;
                dtpDeadline.Focus();
            }
        }

        /// <summary>
        /// Like the text and selection handlers that follow, this only re-checks whether OK may be
        /// enabled.
        /// </summary>
        private void lblDeadlineValue_TextChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void txtSubjectTopic_TextChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void txtDescription_TextChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void txtComment_TextChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void cmbArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void cmbMilestone_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void cmbMilestone_TextChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void cmbPriority_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void cmbVisibility_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void cmbAssignedTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void cmbAssignedTo_TextChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void customField1ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void customField2ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void customField3TextBox_TextChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        private void customField4TextBox_TextChanged(object sender, EventArgs e)
        {
            EnableDisableOKButton();
        }

        /// <summary>
        /// Choosing a label in the drop-down switches it on or off for all edited issues.
        /// </summary>
        private void cmbLabels_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = cmbLabels.SelectedIndex;
            if (index < 0 || index >= labelItems.items.Count)
            {
                return;
            }

            LabelItem item = labelItems.items[index];
            // The toggle goes from all to none, and from mixed or none to all. For example, a
            // label on one of three issues becomes set on all three with one click.
            if (item.CurrentState == SelectedState.SelectedAll)
            {
                item.SelectNone();
            }
            else
            {
                item.SelectAll();
            }

            // The handler is detached while the list is refilled and the selection cleared.
            // Otherwise both steps would raise this event again and toggle the label a second
            // time.
            cmbLabels.SelectedIndexChanged -= cmbLabels_SelectedIndexChanged;
            UpdateLabelsDropdown();
            // Clearing the selection lets the same entry be chosen again to toggle it back.
            cmbLabels.SelectedIndex = -1;
            cmbLabels.SelectedIndexChanged += cmbLabels_SelectedIndexChanged;
            EnableDisableOKButton();
        }

        private void cmbLabels_KeyUp(object sender, KeyEventArgs e)
        {
            // Space and Return toggle the entry under the keyboard selection, just as a click
            // does.
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
            {
                cmbLabels_SelectedIndexChanged(sender, e);
            }
        }

        private void cmbLabels_MouseDown(object sender, MouseEventArgs e)
        {
            // Clearing on mouse down ensures that picking the entry already selected still raises
            // SelectedIndexChanged.
            cmbLabels.SelectedIndex = -1;
        }

        /// <summary>
        /// Choosing a user in the drop-down switches the notification for him on or off.
        /// </summary>
        private void cmbNotification_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = cmbNotification.SelectedIndex;
            // The combo rows and the flag array share row order, so the index is checked against
            // the array length.
            if (index < 0 || index >= currentSelectedNotifications.Length)
            {
                return;
            }

            currentSelectedNotifications[index] = !currentSelectedNotifications[index];
            RefreshNotifications();
            // The reset to -1 runs with the handler detached, so it does not toggle again; the
            // next pick of the same user still counts as a change.
            cmbNotification.SelectedIndexChanged -= cmbNotification_SelectedIndexChanged;
            cmbNotification.SelectedIndex = -1;
            cmbNotification.SelectedIndexChanged += cmbNotification_SelectedIndexChanged;
        }

        private void cmbApprovers_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = cmbApprovers.SelectedIndex;
            if (index < 0 || index >= currentSelectedApprovers.Length)
            {
                return;
            }

            // Only Selected is flipped. The approved state loaded in FillApprovals stays as it
            // was.
            currentSelectedApprovers[index].Selected = !currentSelectedApprovers[index].Selected;
            RefreshApprovers();
            cmbApprovers.SelectedIndexChanged -= cmbApprovers_SelectedIndexChanged;
            cmbApprovers.SelectedIndex = -1;
            cmbApprovers.SelectedIndexChanged += cmbApprovers_SelectedIndexChanged;
        }

        /// <summary>
        /// Draws a user entry with a check mark when he is chosen.
        /// </summary>
        private static void DrawCheckedItem(ComboBox comboBox, DrawItemEventArgs e, bool isChecked)
        {
            e.DrawBackground();
            // DrawItem can be raised with Index -1, for the box face when nothing is selected;
            // then only background and focus are drawn.
            if (e.Index >= 0)
            {
                string text = comboBox.Items[e.Index].ToString();
                // The check box is drawn one pixel inside the item, and the text starts 18 pixels
                // in to leave room for it.
                CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(e.Bounds.Left + 1, e.Bounds.Top + 1),
                    isChecked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                TextRenderer.DrawText(e.Graphics, text, e.Font, new Point(e.Bounds.Left + 18, e.Bounds.Top), e.ForeColor);
            }

            e.DrawFocusRectangle();
        }

        private void cmbNotification_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The bounds checks keep a draw before the flags exist, or for a row past the array,
            // unchecked instead of failing.
            DrawCheckedItem(cmbNotification, e, e.Index >= 0 && e.Index < currentSelectedNotifications.Length && currentSelectedNotifications[e.Index]);
        }

        private void cmbApprovers_DrawItem(object sender, DrawItemEventArgs e)
        {
            DrawCheckedItem(cmbApprovers, e, e.Index >= 0 && e.Index < currentSelectedApprovers.Length && currentSelectedApprovers[e.Index].Selected);
        }

        #endregion
    }
}
