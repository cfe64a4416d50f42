/*
 * Writes the values edited in the issue dialog back to one or more BC_Issue objects, with one Save
 * method per field group. Most methods follow one pattern: with a single issue the value is
 * written whenever that issue allows the operation, while with several issues the value is written
 * only when the user actually chose or typed something. Each issue is gated by IsOperationAllowed,
 * and most loops pass per-issue exceptions to Globals.HandleException so the remaining issues are
 * still processed. The methods read form state such as newStatus, the approver and notification
 * selection arrays, and the viewpoint and snapshot flags. The file also greys out labels to match
 * their controls and paints a bottom border on panels.
 */
namespace BCF_Manager;

internal partial class DlgIssue : System.Windows.Forms.Form
{
    /// <summary>
    /// Nothing is written when no type is selected or CurrentType returns a negative value;
    /// otherwise the type goes to every issue that allows a type change.
    /// </summary>
    private void SaveType(ref System.Collections.Generic.List<BC_Issue> issues)
    {
        if (this.cmbType.SelectedItem != null)
        {
            int issueType = this.CurrentType();
            if (issueType > -1)
            {
                foreach (BC_Issue issue in issues)
                {
                    try
                    {
                        if (!issue.IsOperationAllowed(BC_Operation.operationIssueChangeType))
                        {
                            continue;
                        }
                        // Issues that already have the chosen type are skipped, so only real
                        // changes reach SetIssueType.
                        if (issue.GetIssueType() != issueType)
                        {
                            issue.SetIssueType((uint)issueType);
                        }
                    }
                    catch (System.Exception e)
                    {
                        Globals.HandleException(e);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shared by the custom combo fields, where id picks the field and operation the permission. A
    /// negative CurrentCustomFieldValue result means no value and leaves every issue untouched.
    /// </summary>
    private void SaveCustomComboField(ref System.Collections.Generic.List<BC_Issue> issues, System.Windows.Forms.ComboBox customFieldComboBox, BC_FieldId id, BC_Operation operation)
    {
        bool isSingleIssue = issues.Count == 1;
        int fieldValue = this.CurrentCustomFieldValue(customFieldComboBox);
        if (fieldValue > -1)
        {
            // A single issue is written directly. If that one issue disallows the operation,
            // control falls through to the loop, which checks the permission again, so nothing is
            // written.
            if (isSingleIssue && issues[0].IsOperationAllowed(operation))
            {
                issues[0].SetCustomSelectFieldValueById(id, (uint)fieldValue);
                return;
            }
            if (customFieldComboBox.SelectedItem != null && customFieldComboBox.SelectedIndex > -1)
            {
                uint fieldValueToSet = (uint)fieldValue;
                {
                    foreach (BC_Issue issue in issues)
                    {
                        try
                        {
                            // With several issues, the value is written only where the field is
                            // absent or holds a different value.
                            if (issue.IsOperationAllowed(operation) && (!issue.HasCustomSelectField(id) || issue.GetCustomSelectFieldValueById(id) != fieldValueToSet))
                            {
                                issue.SetCustomSelectFieldValueById(id, fieldValueToSet);
                            }
                        }
                        catch (System.Exception e)
                        {
                            Globals.HandleException(e);
                        }
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// For a single issue the text is written even when empty, so clearing the box clears the
    /// field.
    /// </summary>
    private void SaveCustomTextField(ref System.Collections.Generic.List<BC_Issue> issues, System.Windows.Forms.TextBox customFieldTextBox, BC_FieldId id, BC_Operation operation)
    {
        if (issues.Count == 1 && issues[0].IsOperationAllowed(operation))
        {
            issues[0].SetCustomTextFieldValueById(id, customFieldTextBox.Text);
            return;
        }
        // With several issues an empty box means "leave as is", so mixed values are not
        // overwritten with blanks.
        if (!(customFieldTextBox.Text != string.Empty))
        {
            return;
        }
        foreach (BC_Issue issue in issues)
        {
            try
            {
                if (issue.IsOperationAllowed(operation))
                {
                    issue.SetCustomTextFieldValueById(id, customFieldTextBox.Text);
                }
            }
            catch (System.Exception e)
            {
                Globals.HandleException(e);
            }
        }
    }

    /// <summary>
    /// Visibility is saved only when exactly one issue is edited; multi-issue edits ignore this
    /// control.
    /// </summary>
    private void SaveVisibility(ref System.Collections.Generic.List<BC_Issue> issues)
    {
        if (issues.Count == 1 && issues[0].IsOperationAllowed(BC_Operation.operationIssueChangeVisibility))
        {
            try
            {
                uint visibility = this.CurrentVisibility();
                // The value is written only when Globals.mWS_Params.IsEnabled is set and it
                // differs from the issue's current visibility.
                if (Globals.mWS_Params.IsEnabled && visibility >= 0 && issues[0].GetVisibility() != visibility)
                {
                    issues[0].SetVisibility(visibility);
                }
            }
            catch (System.Exception e)
            {
                Globals.HandleException(e);
            }
        }
    }

    /// <summary>
    /// Same rules as custom text fields: a single issue always takes the description, even an empty
    /// one, while several issues are changed only by non-empty text.
    /// </summary>
    private void SaveDescription(ref System.Collections.Generic.List<BC_Issue> issues)
    {
        if (issues.Count == 1 && issues[0].IsOperationAllowed(BC_Operation.operationIssueChangeDescription))
        {
            issues[0].SetDescription(this.CurrentDescription());
            return;
        }
        string text = this.CurrentDescription();
        if (!(text != string.Empty))
        {
            return;
        }
        foreach (BC_Issue issue in issues)
        {
            try
            {
                if (issue.IsOperationAllowed(BC_Operation.operationIssueChangeDescription))
                {
                    issue.SetDescription(text);
                }
            }
            catch (System.Exception e)
            {
                Globals.HandleException(e);
            }
        }
    }

    /// <summary>
    /// Titles are written only for a single issue; with several issues the title box has no effect.
    /// </summary>
    private void SaveTitle(ref System.Collections.Generic.List<BC_Issue> issues)
    {
        if (issues.Count == 1 && issues[0].IsOperationAllowed(BC_Operation.operationIssueChangeTitle))
        {
            issues[0].SetTitle(this.CurrentTitle());
        }
    }

    private void SaveCommentAndViewpoint(ref System.Collections.Generic.List<BC_Issue> issues, Globals.IssueCreationStatus todoStatus, string tempPicturePath, uint editedCommentIndex)
    {
        foreach (BC_Issue issue in issues)
        {
            // The loop variable is copied into a local because a foreach variable cannot be passed
            // by ref.
            BC_Issue pIss = issue;
            if (todoStatus == Globals.IssueCreationStatus.AddIssue)
            {
                this.AddCommentAndViewpointToIssue(ref pIss, tempPicturePath);
            }
            else if (editedCommentIndex == uint.MaxValue)
            {
                // An added comment is saved only when the text is not blank, a viewpoint or
                // snapshot is present and changed, or the viewpoint was deleted. This avoids empty
                // comments on plain edits.
                if (!this.txtComment.Text.Trim().Equals("") || (this.bViewpointPresent && (this.bViewpointChanged || this.bSnapshotChanged)) || (this.bSnapshotPresent && this.bSnapshotChanged) || this.bViewpointDeleted)
                {
                    this.AddCommentAndViewpointToIssue(ref pIss, tempPicturePath);
                }
            }
            else if (this.pComm.IsOperationAllowed(BC_Operation.operationCommentActionEdit))
            {
                this.ReplaceCommentAndViewpointOfIssue(ref pComm, tempPicturePath);
            }
        }
    }

    /// <summary>
    /// Replaces each issue's notified users with the dialog's selection. Issues lacking either the
    /// create or remove permission are left untouched, since the list is cleared before it is
    /// rebuilt.
    /// </summary>
    private void SaveUsersToNotify(ref System.Collections.Generic.List<BC_Issue> issues)
    {
        foreach (BC_Issue issue in issues)
        {
            if (!issue.IsOperationAllowed(BC_Operation.operationIssueCreateNotifiedUser) || !issue.IsOperationAllowed(BC_Operation.operationIssueRemoveNotifiedUser))
            {
                continue;
            }
            if (issue.GetNumberOfNotifiedUsers() > 0)
            {
                issue.RemoveAllNotifiedUsers();
            }
            // currentSelectedNotifications is parallel to cmbNotification.Items. For flags [true,
            // false, true], the Index values of items 0 and 2 are added.
            for (int i = 0; i < this.currentSelectedNotifications.Length; i++)
            {
                if (this.currentSelectedNotifications[i])
                {
                    try
                    {
                        BC_ListItem userItem = (BC_ListItem)this.cmbNotification.Items[i];
                        issue.AddNotifiedUserByIndex(userItem.Index);
                    }
                    catch (System.Exception e)
                    {
                        Globals.HandleException(e);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies approver changes as a diff between originalSelectedApprovers and
    /// currentSelectedApprovers. Issues are skipped unless they allow both adding and removing
    /// approvers.
    /// </summary>
    private void SaveApprovers(ref System.Collections.Generic.List<BC_Issue> issues, ref BC_Project project)
    {
        // If no checkbox changed since the dialog opened, no issue is touched.
        if (System.Linq.Enumerable.SequenceEqual(new System.Collections.Generic.List<bool>(System.Linq.Enumerable.Select(this.currentSelectedApprovers, (BC_AddOnApprover x) => x.Selected)), this.originalSelectedApprovers))
        {
            return;
        }
        { 
        foreach (BC_Issue issue in issues)
        {
            if (issue.IsOperationAllowed(BC_Operation.operationIssueCreateApprover) && issue.IsOperationAllowed(BC_Operation.operationIssueRemoveApprover))
            {
                bool sameApprovers = true;
                uint numberOfApprovers = issue.GetNumberOfApprovers();
                System.Collections.Generic.List<uint> selectedUserIndices = new System.Collections.Generic.List<uint>();
                // Collects the project user indices of all currently selected approvers;
                // currentSelectedApprovers is parallel to cmbApprovers.Items.
                for (uint approverIndex = 0; approverIndex < this.currentSelectedApprovers.Length; approverIndex++)
                {
                    if (this.currentSelectedApprovers[approverIndex].Selected)
                    {
                        try
                        {
                            BC_ListItem approverItem = (BC_ListItem)this.cmbApprovers.Items[(int)approverIndex];
                            selectedUserIndices.Add(approverItem.Index);
                        }
                        catch (System.Exception e)
                        {
                            Globals.HandleException(e);
                        }
                    }
                }
                // The selection matches the issue when the counts are equal and every approver of
                // the issue, mapped through its user GUID to a project user index, appears in the
                // selection. Matching issues are skipped.
                if (selectedUserIndices.Count != numberOfApprovers)
                {
                    sameApprovers = false;
                }
                else
                {
                    for (uint issueApproverIndex = 0u; issueApproverIndex < numberOfApprovers && sameApprovers; issueApproverIndex++)
                    {
                        BC_Approver approver = issue.GetApproverByIndex(issueApproverIndex);
                        uint userIndexByGuid = project.GetUserIndexByGuid(approver.m_pUser.GetGuid());
                        bool found = false;
                        foreach (uint item in selectedUserIndices)
                        {
                            if (item == userIndexByGuid)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            sameApprovers = false;
                        }
                    }
                }
                if (sameApprovers)
                {
                    continue;
                }
                // The changes come from the dialog's original-versus-current flags, not from the
                // issue's own list. For original [T, F, T] and current [T, T, F], item 1 is added,
                // item 2 is removed and item 0 is left alone.
                for (uint approverIndex = 0u; approverIndex < this.currentSelectedApprovers.Length; approverIndex++)
                {
                    if (this.currentSelectedApprovers[approverIndex].Selected && !this.originalSelectedApprovers[(int)approverIndex])
                    {
                        try
                        {
                            BC_ListItem approverItem = (BC_ListItem)this.cmbApprovers.Items[(int)approverIndex];
                            issue.AddApproverByIndex(approverItem.Index);
                        }
                        catch (System.Exception e)
                        {
                            Globals.HandleException(e);
                        }
                    }
                    // Only entries that were originally selected and are now deselected reach the
                    // removal code below.
                    if (this.currentSelectedApprovers[approverIndex].Selected || !this.originalSelectedApprovers[(int)approverIndex])
                    {
                        continue;
                    }
                    try
                    {
                        BC_ListItem approverItem = (BC_ListItem)this.cmbApprovers.Items[(int)approverIndex];
                        uint indexToRemove = uint.MaxValue;
                        // Finds the approver by comparing user GUIDs; if several match, the last
                        // one wins. uint.MaxValue stays as the sentinel when none matches, and
                        // then nothing is removed.
                        for (uint issueApproverIndex = 0u; issueApproverIndex < issue.GetNumberOfApprovers(); issueApproverIndex++)
                        {
                            if (approverItem.GUID == issue.GetApproverByIndex(issueApproverIndex).m_pUser.GetGuid())
                            {
                                indexToRemove = issueApproverIndex;
                            }
                        }
                        if (indexToRemove != uint.MaxValue)
                        {
                            issue.RemoveApproverByIndex(indexToRemove);
                        }
                    }
                    catch (System.Exception e)
                    {
                        Globals.HandleException(e);
                    }
                }
            }
        }
        }
    }

    /// <summary>
    /// A blank status does nothing. Otherwise the text is compared with the localized "approved"
    /// and "disapproved" strings, and any other text changes no issue.
    /// </summary>
    private void SaveApprovalStatus(ref System.Collections.Generic.List<BC_Issue> issues, string newApprovalStatus)
    {
        if (Globals.IsNullOrWhiteSpace(newApprovalStatus))
        {
            return;
        }
        { 
        foreach (BC_Issue issue in issues)
        {
            try
            {
                // Approve(true) and Approve(false) each need their own permission, checked per
                // issue.
                if (newApprovalStatus == PRIVIVEX.Localization.GetText(Globals.TEXT_LIST_MESSAGE_APPROVED))
                {
                    if (issue.IsOperationAllowed(BC_Operation.operationIssueActionApprove))
                    {
                        issue.Approve(true);
                    }
                }
                else if (newApprovalStatus == PRIVIVEX.Localization.GetText(Globals.TEXT_LIST_MESSAGE_DISAPPROVED) && issue.IsOperationAllowed(BC_Operation.operationIssueActionDisapprove))
                {
                    issue.Approve(false);
                }
            }
            catch (System.Exception e)
            {
                Globals.HandleException(e);
            }
        }
        }
    }

    private void SaveStatus(ref System.Collections.Generic.List<BC_Issue> issues)
    {
        // newStatus equal to uint.MaxValue means no status was chosen, so issue statuses stay as
        // they are.
        if (this.newStatus != uint.MaxValue)
        {
        {
            foreach (BC_Issue issue in issues)
            {
                if (!issue.IsOperationAllowed(BC_Operation.operationIssueChangeStatus))
                {
                    continue;
                }
                try
                {
                    issue.SetStatus(this.newStatus);
                }
                catch (System.Exception e)
                {
                    Globals.HandleException(e);
                }
            }
        }
        }
    }

    /// <summary>
    /// Mirrors each input control's Enabled state onto its label, so labels of locked fields appear
    /// greyed out. The clear-deadline button and the labels text box follow their controls too.
    /// </summary>
    private void GreyOutLabelsForDisabledControls()
    {
        this.lblTitle.Enabled = this.txtSubjectTopic.Enabled;
        this.lblType.Enabled = this.cmbType.Enabled;
        this.lblAssignedTo.Enabled = this.cmbAssignedTo.Enabled;
        this.lblLabels.Enabled = this.cmbLabels.Enabled;
        this.richTextLabels.Enabled = this.cmbLabels.Enabled;
        this.lblMilestone.Enabled = this.cmbMilestone.Enabled;
        this.lblArea.Enabled = this.cmbArea.Enabled;
        this.lblPriority.Enabled = this.cmbPriority.Enabled;
        this.lblDescription.Enabled = this.txtDescription.Enabled;
        this.lblVisibility.Enabled = this.cmbVisibility.Enabled;
        this.lblDeadline.Enabled = this.dtpDeadline.Enabled;
        this.btnClearDeadline.Enabled = this.dtpDeadline.Enabled;
        this.lblApprovers.Enabled = this.cmbApprovers.Enabled;
        this.lblNotification.Enabled = this.cmbNotification.Enabled;
        this.lblDescription.Enabled = this.txtDescription.Enabled;
        // The comment label follows ReadOnly rather than Enabled, because the comment box is
        // locked through its ReadOnly state.
        this.lblComment.Enabled = !this.txtComment.ReadOnly;
        this.customField1Label.Enabled = this.customField1ComboBox.Enabled;
        this.customField2Label.Enabled = this.customField2ComboBox.Enabled;
        this.customField3Label.Enabled = this.customField3TextBox.Enabled;
        this.customField4Label.Enabled = this.customField4TextBox.Enabled;
    }

    /// <summary>
    /// Draws only a 1-pixel solid bottom edge in borderColor. DrawBorder takes left, top, right and
    /// bottom in that order, and the first three have width 0 and style None.
    /// </summary>
    private void panel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
        if (sender is not System.Windows.Forms.Panel panel)
        {
            return;
        }
        System.Windows.Forms.ControlPaint.DrawBorder(e.Graphics, panel.ClientRectangle, this.borderColor, 0, System.Windows.Forms.ButtonBorderStyle.None, this.borderColor, 0, System.Windows.Forms.ButtonBorderStyle.None, this.borderColor, 0, System.Windows.Forms.ButtonBorderStyle.None, this.borderColor, 1, System.Windows.Forms.ButtonBorderStyle.Solid);
    }
}
