/*
 * Handles what the user can do with issues in the main panel: the action icon on an item,
 * context-menu commands (approve, open in browser, discard, overwrite, publish, hold, ready),
 * deleting issues and comments, grid mouse and keyboard input, connecting or creating an offline
 * project, and the layout of the header labels and the viewpoint toolbar. Most issue actions
 * change issues of the active project in Globals.mDataModel and then run the same sequence: update
 * or rebuild the data table, sort, restore focus and selection, then refresh the view and the
 * details panel. The dictionary publishIssueProblems, keyed by issue GUID, holds issues whose
 * publish failed; entries are removed when the conflict is resolved or the changes are discarded.
 * Globals._isTileView decides whether lvIssueTiles or dgvIssues supplies selection and row counts.
 * The viewpoint toolbar handlers dispatch on Globals.viewpointCaptureMode.
 */
using BCF_Manager.ControlExtension;
using PRIVIVEX;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace BCF_Manager;

public partial class DlgMain : UserControl
{
    /// <summary>
    /// Maps the clicked item to an issue and acts only when that issue has local changes. If its
    /// GUID is in publishIssueProblems and it has an active error, a localized explanation for the
    /// error code is shown, or DlgResolveError is opened for a modified conflict; otherwise, with
    /// the web service enabled and the issue not yet included in publish, the issue is toggled into
    /// publish. Returns true only for that toggle; every exception goes to Globals.HandleException
    /// and false is returned.
    /// </summary>
    private bool ProcessLeftClickOnItemActionIcon(int itemIndex)
    {
        var actionExecuted = false;

        try
        {
            var project = Globals.mDataModel.GetActiveProject();
            var issueCount = project.GetNumberOfIssues();
            var issueIndex = GetIssueIndexByItemIndex(itemIndex);
            // Both checks are needed: an empty project skips everything, and with 3 issues an item
            // mapping to issue index 3 is rejected.
            if (issueCount > 0 && issueIndex < issueCount)
            {
                var issue = project.GetIssueByIndex(issueIndex);
                if (issue.HasChanges())
                {
                    BC_Issue problemIssue;
                    var issueId = issue.GetGuid();
                    // problemIssue is the stored failed copy; it is passed by ref to
                    // DlgResolveError in the modified-conflict case.
                    if (publishIssueProblems.TryGetValue(issueId, out problemIssue))
                    {
                        if (issue.HasActiveError())
                        {
                            var messageCode = issue.GetActiveError().GetCode();
                            // An empty string means no message box; the modified-conflict case and
                            // any code not listed leave it empty.
                            var showMessageDialog = string.Empty;
                            switch (messageCode)
                            {
                                case BC_MessageCode.messageCodePublishFailedAssignRightRevoked:
                                case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldOwner:
                                    var ownerName = string.Empty;
                                    // Any failure while looking up the owner is swallowed, which
                                    // leaves ownerName empty and selects the generic assignment
                                    // message below.
                                    try
                                    {
                                        if (issue.HasOwner())
                                        {
                                            var ownerIndex = issue.GetOwnerIndex();
                                            var activeProject = Globals.mDataModel.GetActiveProject();
                                            var owner = activeProject.GetUserByIndex(ownerIndex);
                                            ownerName = owner.GetName();
                                        }
                                    }
                                    catch (Exception)
                                    { }
                                    if (string.IsNullOrEmpty(ownerName))
                                    {
                                        showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PUBLISH_ERROR_ASSIGN_UNKNOWN);
                                    }
                                    else
                                    {
                                        showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PUBLISH_ERROR_ASSIGN, ownerName);
                                    }
                                    break;

                                case BC_MessageCode.messageCodePublishFailedChangeVisibilityNotAllowed:
                                    // The exception leaves the switch before the message box, is
                                    // caught by the outer catch and passed to
                                    // Globals.HandleException, and the method returns false.
                                    throw new Exception("Change visibility not allowed.");

                                case BC_MessageCode.messageCodePublishFailedClosingRightRevoked:
                                    showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PUBLISH_ERROR_ISSUE_CLOSE_RIGHTS);
                                    break;

                                case BC_MessageCode.messageCodePublishFailedEditRightRevoked:
                                    showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PROJECT_PUBLISH_ERROR_EDIT_RIGHTS_REVOKED);
                                    break;

                                case BC_MessageCode.messageCodePublishFailedModified:
                                    var dlg = new DlgResolveError();
                                    // The dialog receives the failed copy and the whole problem
                                    // dictionary by ref; only an OK result clears this issue's
                                    // entry and rebuilds the view.
                                    if (dlg.ShowForm(ref problemIssue, ref publishIssueProblems) == DialogResult.OK)
                                    {
                                        publishIssueProblems.Remove(issueId);
                                        // After the entry is removed the table is rebuilt and
                                        // sorted, so focus and selection go to the first item,
                                        // since the old item positions may no longer match.
                                        RegenerateIssueDataTable();
                                        SortIssues();
                                        FocusOnItemByItemIndex(0);
                                        SelectItemByItemIndex(0);
                                        RefreshIssueView(true);
                                        ShowIssueData(true);
                                    }
                                    break;

                                case BC_MessageCode.messageCodePublishFailedProjectNotActive:
                                    showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PROJECT_PUBLISH_ERROR_INACTIVE);
                                    break;

                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueArea:
                                case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldArea:
                                    // The message gets two arguments: the localized field caption
                                    // and the label of the value the issue currently holds.
                                    showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE, PRIVIVEX.Localization.GetText(Globals.TEXT_AREA), Globals.mDataModel.GetActiveProject().GetAreaLabelByIndex(issue.GetArea()));
                                    break;

                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueLabel:
                                case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldLabels:
                                    showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PUBLISH_ERROR_ISSUE_LABELS);
                                    break;

                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueMilestone:
                                case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldMilestone:
                                    showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE, PRIVIVEX.Localization.GetText(Globals.TEXT_MILESTONE), Globals.mDataModel.GetActiveProject().GetMilestoneLabelByIndex(issue.GetMilestone()));
                                    break;

                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueType:
                                case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldType:
                                    showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE, PRIVIVEX.Localization.GetText(Globals.TEXT_ISSUE_TYPE), Globals.mDataModel.GetActiveProject().GetIssueTypeLabelByIndex(issue.GetIssueType()));
                                    break;

                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueVisibility:
                                    showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE, PRIVIVEX.Localization.GetText(Globals.TEXT_VISIBILITY_TYPE), Globals.mDataModel.GetActiveProject().GetIssueVisibilityLabelByIndex(issue.GetVisibility()));
                                    break;

                                case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldDeadline:
                                    // A deadline has no label to show, so an empty string is
                                    // passed as the value argument.
                                    showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE, PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_DEADLINE), "");
                                    break;

                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect1:
                                case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomSelect1:
                                    {
                                        // The issue stores an option index for this custom select
                                        // field; it is turned into the option label via the
                                        // field's option list.
                                        var field = project.GetFieldById(BC_FieldId.fieldIdCustomSelect1);
                                        showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE,
                                            project.GetFieldById(BC_FieldId.fieldIdCustomSelect1).GetLabel(),
                                            field.GetOptionByIndex(issue.GetCustomSelectFieldValueById(BC_FieldId.fieldIdCustomSelect1)).GetLabel());
                                    }
                                    break;

                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect2:
                                case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomSelect2:
                                    {
                                        var field = project.GetFieldById(BC_FieldId.fieldIdCustomSelect2);
                                        showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE,
                                            project.GetFieldById(BC_FieldId.fieldIdCustomSelect2).GetLabel(),
                                            field.GetOptionByIndex(issue.GetCustomSelectFieldValueById(BC_FieldId.fieldIdCustomSelect2)).GetLabel());
                                    }
                                    break;

                                case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomText1:
                                    // Custom text fields have no option label, so the localized
                                    // empty-text placeholder is shown as the value.
                                    showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE, project.GetFieldById(BC_FieldId.fieldIdCustomText1).GetLabel(), PRIVIVEX.Localization.GetText(Globals.GUI_EMPTY_TEXT));
                                    break;

                                case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomText2:
                                    showMessageDialog = PRIVIVEX.Localization.GetText(Globals.TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE, project.GetFieldById(BC_FieldId.fieldIdCustomText2).GetLabel(), PRIVIVEX.Localization.GetText(Globals.GUI_EMPTY_TEXT));
                                    break;
                            }
                            if (!string.IsNullOrEmpty(showMessageDialog))
                                MessageBox.Show(showMessageDialog, sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else if (Globals.mWS_Params.IsEnabled && !issue.IsIncludedInPublish())
                    {
                        // Reached only when the issue has no recorded publish problem; the row is
                        // taken from dataTable by item index, not by issue index.
                        ToggleIssuePublish(ref issue, dataTable.Rows[itemIndex]);
                        actionExecuted = true;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Covers exceptions from every step above, including the one thrown for the visibility
            // error code.
            Globals.HandleException(ex);
        }
        return actionExecuted;
    }

    /// <summary>
    /// The approval command is built by commandFactory from the context-menu event data, so it acts
    /// on the items carried in e.
    /// </summary>
    private void itemApproveNow_Click(object sender, RightClickEventData e)
    {
        commandFactory.GetCmdChangeIssueApproveStatus(this, ApprovalCommand.Approve, e).Execute();
    }

    private void itemDisapproveNow_Click(object sender, RightClickEventData e)
    {
        commandFactory.GetCmdChangeIssueApproveStatus(this, ApprovalCommand.Disapprove, e).Execute();
    }

    /// <summary>
    /// Removes the issue without asking for confirmation. Returns true only if the removal did not
    /// throw; on failure the exception is logged and a localized error box is shown.
    /// </summary>
    private bool DeleteIssue(uint issueIndex)
    {
        var deleted = false;
        try
        {
            Globals.mDataModel.GetActiveProject().RemoveIssueByIndex(issueIndex);
            deleted = true;
        }
        catch (Exception ex)
        {
            Globals.HandleException(ex);
            MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.ERROR_TEXT_COULD_NOT_DELETE_ISSUE), sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        return deleted;
    }

    /// <summary>
    /// Asks for confirmation first, then removes the comment from the issue shown in the details
    /// panel (_issueDataIssueIndex), not from the grid selection.
    /// </summary>
    private void DeleteComment(uint commentIndex)
    {
        if (MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_DELETE_COMMENT_QUESTION), sMessageBoxCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
            try
            {
                SharedAnalytics.TrackEvent("Issue comments", "Remove comment");
                var issue = GetIssueByIssueIndex(_issueDataIssueIndex);
                // If no issue is found nothing is removed and no message appears.
                if (issue != null)
                {
                    issue.RemoveCommentByIndex(commentIndex);
                    // The detail panel, its buttons and the details control are reloaded so the
                    // removed comment disappears everywhere; focus then returns to whichever issue
                    // view is visible.
                    ShowIssueData(_issueDataIssueIndex, showMessageBox: true);
                    SetButtonsForIssueData(_issueDataIssueIndex);
                    ucIssueDetails.ReloadIssueData();

                    if (lvIssueTiles.Visible)
                    {
                        lvIssueTiles.Focus();
                    }
                    else
                    {
                        dgvIssues.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.ERROR_TEXT_COULD_NOT_DELETE_COMMENT), sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }

    /// <summary>
    /// Opens each issue carried in the event in the shell's default handler, with the application
    /// language code appended as a lang parameter. A failure for one issue is logged and the loop
    /// continues with the next.
    /// </summary>
    private void itemViewNow_Click(object sender, RightClickEventData e)
    {
        SharedAnalytics.TrackEvent("JaltaTra", "View in JaltaTra");
        foreach (var itemData in e.ItemData)
        {
            try
            {
                var languageCode = SettingsLanguage.GetUrlApplicationLanguageCode();
                // UseShellExecute = true makes Process.Start hand the URL to the shell instead of
                // treating it as an executable.
                Process.Start(new ProcessStartInfo(itemData.Issue.GetJaltaTraUrl() + "&lang=" + languageCode) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
    }

    /// <summary>
    /// Discards local changes of each issue in the event, updates its row, and removes its publish
    /// problem entry when the discard succeeded.
    /// </summary>
    private void itemDiscardNow_Click(object sender, RightClickEventData e)
    {
        SharedAnalytics.TrackEvent("JaltaTra", "Discard and reload BCFM");

        // Selection and item count are taken before any change so the selection can be restored
        // after the table is rebuilt.
        var selectedIssueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();
        var origItemCount = Globals._isTileView ? lvIssueTiles.Items.Count : dgvIssues.RowCount;
            
        var discardResult = false;
        foreach (var itemData in e.ItemData)
        {
            // Only a successful discard clears the publish problem entry below; a failed one keeps
            // the issue flagged.
            discardResult = Globals.IssueDiscardChanges(itemData.Issue);

            UpdateIssueInDataTable(itemData.Issue, itemData.IssueIndex);
            if (discardResult)
            {
                try
                {
                    var issueId = itemData.Issue.GetGuid();
                    if (publishIssueProblems.ContainsKey(issueId))
                    {
                        publishIssueProblems.Remove(issueId);
                    }
                }
                catch (Exception ex)
                {
                    Globals.HandleException(ex);
                }
            }
        }
        RegenerateIssueDataTable();
        SortIssues();
        var newItemCount = Globals._isTileView ? lvIssueTiles.Items.Count : dgvIssues.RowCount;
        // Equal counts mean the same issues are still listed, so the earlier selection is
        // restored; for example 10 rows before and 9 after sends focus and selection to the first
        // item instead.
        if (origItemCount == newItemCount)
        {
            // The first previously selected issue gets focus without scrolling it to the centre.
            FocusOnItemByIssueIndex(selectedIssueIndices[0], itemVisibleInCentre: false);
            SelectItemsByIssueIndices(selectedIssueIndices);
        }
        else
        {
            FocusOnItemByItemIndex(0);
            SelectItemByItemIndex(0);
        }

        RefreshIssueView(true);
        ShowIssueData(true);
        // The tile list is invalidated so its owner-drawn items repaint with the new state.
        lvIssueTiles.Invalidate();
    }

    /// <summary>
    /// Overwrites the remote issues with the local changes through Globals.IssueOverwriteChanges,
    /// which receives publishIssueProblems, then rebuilds the view with the same focus rules as
    /// discard.
    /// </summary>
    private void itemOverwritePublishNow_Click(object sender, RightClickEventData e)
    {
        var selectedIssueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();
        var origItemCount = Globals._isTileView ? lvIssueTiles.Items.Count : dgvIssues.RowCount;

        foreach (var itemData in e.ItemData)
        {
            try
            {
                // The row is updated only if the overwrite did not throw; a failure is logged and
                // the loop moves on.
                Globals.IssueOverwriteChanges(itemData.Issue, publishIssueProblems);
                UpdateIssueInDataTable(itemData.Issue, itemData.IssueIndex);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        RegenerateIssueDataTable();
        SortIssues();
        var newItemCount = Globals._isTileView ? lvIssueTiles.Items.Count : dgvIssues.RowCount;
        if (origItemCount == newItemCount)
        {
            FocusOnItemByIssueIndex(selectedIssueIndices[0], itemVisibleInCentre: false);
            SelectItemsByIssueIndices(selectedIssueIndices);
        }
        else
        {
            FocusOnItemByItemIndex(0);
            SelectItemByItemIndex(0);
        }

        RefreshIssueView(true);
        ShowIssueData(true);
        lvIssueTiles.Invalidate();
    }

    /// <summary>
    /// Publishes each issue in the event, showing a message box for each failed publish, then
    /// refreshes the project and rebuilds the view with the same focus rules as discard.
    /// </summary>
    private void itemPublishNow_Click(object sender, RightClickEventData e)
    {
        SharedAnalytics.TrackEvent("JaltaTra", "Publish now");

        var selectedIssueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();
        var origItemCount = Globals._isTileView ? lvIssueTiles.Items.Count : dgvIssues.RowCount;

        foreach (var itemData in e.ItemData)
        {
            try
            {
                try
                {
                    Globals.IssuePublishNow(itemData.Issue, publishIssueProblems, true);
                    UpdateIssueInDataTable(itemData.Issue, itemData.IssueIndex);
                }
                catch (Exception ex)
                {
                    // An exception message containing "BC_Exception: 2 " selects the connection
                    // error text; any other message selects the generic refresh error text.
                    var msg = ex.Message.Contains("BC_Exception: 2 ") ?
                        PRIVIVEX.Localization.GetText(Globals.TEXT_REFRESH_ERROR_CONN) :
                        PRIVIVEX.Localization.GetText(Globals.TEXT_REFRESH_ERROR);
                    MessageBox.Show(msg, "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // The outer catch logs exceptions raised while building or showing the message for
                // a failed publish.
                Globals.HandleException(ex);
            }
        }
        // The project is refreshed once after all publishes, before the table is regenerated, so
        // the rebuilt rows reflect the refreshed data.
        Globals.mDataModel.GetActiveProject().Refresh();
        RegenerateIssueDataTable();
        SortIssues();
        var newItemCount = Globals._isTileView ? lvIssueTiles.Items.Count : dgvIssues.RowCount;
        if (origItemCount == newItemCount)
        {
            FocusOnItemByIssueIndex(selectedIssueIndices[0], itemVisibleInCentre: false);
            SelectItemsByIssueIndices(selectedIssueIndices);
        }
        else
        {
            FocusOnItemByItemIndex(0);
            SelectItemByItemIndex(0);
        }

        RefreshIssueView(true);
        ShowIssueData(true);
        lvIssueTiles.Invalidate();
    }

    /// <summary>
    /// Excludes each issue in the event from publishing. Rows are updated in place, so only a sort
    /// follows, with no table regeneration.
    /// </summary>
    private void itemOnHold_Click(object sender, RightClickEventData e)
    {
        SharedAnalytics.TrackEvent("JaltaTra", "Put on hold");

        var issueIndices = new List<uint>();
        foreach (var itemData in e.ItemData)
        {
            issueIndices.Add(itemData.IssueIndex);
            try
            {
                itemData.Issue.IncludeInPublish(false);
                UpdateIssueInDataTable(itemData.Issue, itemData.IssueIndex);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        SortIssues();
        // Focus goes to the first issue carried in the event, without centring.
        FocusOnItemByIssueIndex(issueIndices[0], itemVisibleInCentre: false);
        SelectItemsByIssueIndices(issueIndices);
        RefreshIssueView(true);
        ShowIssueData(true);
        lvIssueTiles.Invalidate();
    }

    /// <summary>
    /// Includes each issue in the event in publishing; unlike on hold, focus is restored to the
    /// issue focused before sorting.
    /// </summary>
    private void itemReady_Click(object sender, RightClickEventData e)
    {
        SharedAnalytics.TrackEvent("JaltaTra", "Allow to publish");

        var issueIndices = new List<uint>();
        foreach (var itemData in e.ItemData)
        {
            issueIndices.Add(itemData.IssueIndex);
            try
            {
                itemData.Issue.IncludeInPublish(true);
                UpdateIssueInDataTable(itemData.Issue, itemData.IssueIndex);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        // Taken before sorting because sorting reorders the items; the same issue is then focused
        // and centred afterwards.
        var focusedIssueIndex = GetFocusedIssueIndex();
        SortIssues();
        FocusOnItemByIssueIndex(focusedIssueIndex, itemVisibleInCentre: true);
        SelectItemsByIssueIndices(issueIndices);
        RefreshIssueView(true);
        ShowIssueData(true);
        lvIssueTiles.Invalidate();
    }

    private void dgvIssues_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        //This event gets generetad on the column headers too, if we double click on them.
        if (e.RowIndex < 0)
        {
            return;
        }
        // Subscribers are told about the selection first; zooming happens only for a single
        // selection, and uint.MaxValue is the value used elsewhere here for no comment selected.
        SelectionFromIssueChanged?.Invoke(sender, e);
        if (IsSingleIssueSelected())
        {
            ZoomTo(GetSelectedIssueIndexFromListView(), uint.MaxValue);
        }
    }

    private void dgvIssues_KeyDown(object sender, KeyEventArgs e)
    {
        //We allow zooming to only an issue row if enter is pressed down.
        if (e.KeyCode == Keys.Enter)
        {
            // Same handling as a double click, started from the keyboard.
            SelectionFromIssueChanged?.Invoke(sender, e);
            if (IsSingleIssueSelected())
            {
                ZoomTo(GetSelectedIssueIndexFromListView(), uint.MaxValue);
            }
            // Suppressing the key stops the grid from also running its own Enter handling, which
            // would move to the next row.
            e.SuppressKeyPress = true;
        }
    }

    /// <summary>
    /// Only the to-publish column gets a custom comparison, on the cells' string forms with
    /// String.Compare; other columns keep the grid's default sort because Handled stays false.
    /// </summary>
    private void dgvIssues_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
    {
        if (e.Column.Name == Globals.ISSUE_COLUMNNAME_TOPUBLISH)
        {
            e.SortResult = String.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
            e.Handled = true;
        }
    }

    private void tsSplitButton_Connect_Click(object sender, EventArgs e)
    {
        // The analytics category depends on whether robot mode is active.
        SharedAnalytics.TrackEvent(_robotModeActive ? "Nightshift" : "JaltaTra", "Connect");

        // Auto-pull is suspended while the connect dialog is open and resumed after it closes,
        // whatever the result.
        SuspendAutoPull(false);

        if (ShowConnectDialog())
        {
            // Favorites are shown only when the connect dialog reports success.
            SetFavoritesVisibility(true);
        }

        ResumeAutoPull();
    }

    /// <summary>
    /// Whatever the dialog returns, the recent-projects list is reloaded and the connect-to-project
    /// command is run; the dialog's result is passed back to the caller.
    /// </summary>
    private bool ShowConnectDialog(Globals.ConnectingType connectingType = Globals.ConnectingType.Manual, bool miniDialogVersion = false, Globals.ProjectInfo projectInfo = default)
    {
        var ret = ShowConnectionDialog(connectingType, miniDialogVersion, projectInfo);
        Load_MRUsProject();
        commandFactory.GetConnectToProjectCommand(this).Execute();
        return ret;
    }

    private void tsButton_NewOfflineProject_Click(object sender, EventArgs e)
    {
        SharedAnalytics.TrackEvent("Issue management", "New offline project");

        // Passing true lets the user save or cancel first; the table, view and column setup below
        // then run for the new empty project.
        CreateOfflineProject(true);

        RegenerateIssueDataTable();
        RefreshIssueView(showMessageBox: true);
        DisableButtonsForIssueData();
        InitializeIssueColumnCustomization(GetActiveProject());
    }

    /// <summary>
    /// With saveOnExit true, SaveOnExit is asked first and a false result (for example cancel)
    /// stops everything; with false the project is replaced without asking.
    /// </summary>
    private void CreateOfflineProject(bool saveOnExit = false)
    {
        if (!saveOnExit || SaveOnExit(showCancelButton: true))
        {
            // The web service is switched off before CheckConnection, so the connection state is
            // checked with the service already disabled.
            Globals.mWS_Params.IsEnabled = false;
            CheckConnection();
            // The current model is discarded before CheckCreateProject, then the open-file name,
            // filters and last used values are reset so nothing of the old project remains in the
            // dialog state.
            Globals.mDataModel.Discard();
            CheckCreateProject();
            openFileDialog.FileName = string.Empty;
            Globals.ResetFilters(false);
            SetFilterInfo();
            lastUsedValues.Reset();
            // Disconnected listeners are notified and favorites hidden before the
            // create-offline-project command runs.
            OnDisconnected(EventArgs.Empty);
            SetFavoritesVisibility(false);
            commandFactory.GetCreateOfflineProjectCommand(this).Execute();
        }
    }

    private void dgvIssues_SelectionChanged(object sender, EventArgs e)
    {
        // While the suspend flag is set, selection changes (such as programmatic ones) are
        // ignored.
        if (dgvIssues_SelectionChangedSuspend.IsSuspended)
        {
            return;
        }

        IssueSelectionChangedInListView();
    }

    /// <summary>
    /// The favorites column is toggled only in list view. When showing, the colour menu items are
    /// enabled only if the author may create favorites; any exception in that check leaves them
    /// disabled. Hiding leaves the menu items as they are.
    /// </summary>
    private void SetFavoritesVisibility(bool visible)
    {
        // the favorites are only available in list view
        if (!Globals._isTileView)
        {
            dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_FAVORITES].Visible = visible;
        }

        if (visible)
        {
            var createFavoritesEnabled = false;
            try
            {
                createFavoritesEnabled = Globals.mDataModel.GetActiveProject().GetAuthor().IsOperationAllowed(BC_Operation.operationIssueCreateFavoritesSet);
            }
            catch (Exception)
            { }

            tsMenuItemFavoritesRed.Enabled = createFavoritesEnabled;
            tsMenuItemFavoritesYellow.Enabled = createFavoritesEnabled;
            tsMenuItemFavoritesGreen.Enabled = createFavoritesEnabled;
        }
    }

    private void OpenBcfMru(int mruIndex)
    {
        // The file path is taken from the recent-files list at the given index.
        string bcfFilePath = Globals.MRUs[mruIndex].ToString();
        Open_File(bcfFilePath, false);
    }

    private void OnProjectTitleTextChanged(object sender, EventArgs args)
    {
        UpdateProjectTitleStateImage();
    }

    private void UpdateProjectTitleStateImage()
    {
        // The status icon follows IsOnline: the online cloud icon when connected, the offline one
        // otherwise.
        lblProjectOnlineStatus.Image = IsOnline() ? IconHelper.GetIconWithSuffix("Icon_CloudOnline") : IconHelper.GetIconWithSuffix("Icon_CloudOffline");
    }

    private void ResizeTop(object sender, EventArgs e)
    {
        ResizeInfoTopLabels();
    }

    /// <summary>
    /// Sizes the project title and filter info labels between the online status icon and the filter
    /// bar. Measured widths are padded by 10 percent and the free space, less a 5 px gap, is split
    /// in half; for example bar left 605 and icon right 105 give maxWidth (605-105-5)/2 = 247.
    /// </summary>
    private void ResizeInfoTopLabels()
    {
        var projectTitleTextSize = TextRenderer.MeasureText(lblProjectTitle.Text, lblProjectTitle.Font);
        var filterInfoTextSize = TextRenderer.MeasureText(lblFilterInfo.Text, lblFilterInfo.Font);
        projectTitleTextSize.Width = (int)(projectTitleTextSize.Width * 1.1);
        filterInfoTextSize.Width = (int)(filterInfoTextSize.Width * 1.1);
        var maxWidth = (tsFilterBar.Left - lblProjectOnlineStatus.Right - 5) / 2;

        lblFilterInfo.Top = lblProjectTitle.Top;

        // A title measuring 200 pads to 220, under 247: the title keeps its width and the filter
        // label starts 5 px after it and stretches to 5 px before the filter bar.
        if (projectTitleTextSize.Width < maxWidth)
        {
            //Project title is normal
            lblProjectTitle.Width = projectTitleTextSize.Width;
            //Information label goes until border
            var newLeftPos = lblProjectTitle.Location.X + lblProjectTitle.Width + 5;
            lblFilterInfo.Width = tsFilterBar.Left - newLeftPos - 5;
            lblFilterInfo.Location = new Point(newLeftPos, lblFilterInfo.Location.Y);
        }
        else if (filterInfoTextSize.Width < maxWidth)
        {
            //Filter information is normal
            lblFilterInfo.Width = filterInfoTextSize.Width;
            // The title is too wide but the filter text fits: the filter label is right-aligned 5
            // px before the bar and the title takes the space up to 5 px before it.
            var newLeftPos = tsFilterBar.Left - 5 - lblFilterInfo.Width;
            lblFilterInfo.Location = new Point(newLeftPos, lblFilterInfo.Location.Y);
            //Project title until Information Label
            lblProjectTitle.Width = lblFilterInfo.Left - lblProjectTitle.Left - 5;
        }
        else
        {
            //Divide equally
            lblProjectTitle.Width = maxWidth - 3;  //-3 to compensate for text not beign left aligned 
            lblFilterInfo.Width = maxWidth - 3;
            var newLeftPos = tsFilterBar.Left - 5 - lblFilterInfo.Width;
            lblFilterInfo.Location = new Point(newLeftPos, lblFilterInfo.Location.Y);
        }
    }

    private void panelMiddleSectionHeader_Resize(object sender, EventArgs e)
    {
        // The toolbar is centred vertically and aligned to the right edge of the header panel.
        tsViewpointManagement.Top = (panelMiddleSectionHeader.Height - tsViewpointManagement.Height) / 2;
        tsViewpointManagement.Left = (panelMiddleSectionHeader.Width - tsViewpointManagement.Width);
    }

    private void tsVPManagementTool_VisibleChanged(object sender, EventArgs e)
    {
        // Setting the separators' visibility below raises this handler for them again; returning
        // early for them stops that loop.
        if (sender == tsSeparator_VPSeparator1 || sender == tsSeparator_VPSeparator2)
            return;

        // Three button groups are checked; each group counts as visible if any of its buttons is
        // visible.
        var separator1Visible = (tsButton_VPZoomMessage.Visible || tsButton_VPBoundingBox.Visible);
        var separator2Visible = (tsSplitButton_VPCaptureViewpoint.Visible ||
            tsButton_VPEditImage.Visible || tsButton_VPDelete.Visible);
        var separator3Visible = (tsSplitButton_VPZoomTo.Visible || tsButton_VPViewpointInfo.Visible ||
            tsButton_VPMakeDefault.Visible || tsButton_VPLargeView.Visible);

        // Separator 1 shows when group 1 and any later group are visible, separator 2 only when
        // groups 2 and 3 both are; for example groups 1 and 3 without group 2 show only separator
        // 1.
        tsSeparator_VPSeparator1.Visible = (separator1Visible && (separator2Visible | separator3Visible));
        tsSeparator_VPSeparator2.Visible = (separator2Visible & separator3Visible);

        // Group widths change with visibility, so the toolbar is repositioned.
        panelMiddleSectionHeader_Resize(sender, EventArgs.Empty); // (so it resizes itself in case group appears or dissappears)
    }

    private void tsViewpointManagement_ToolStripItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        var me = sender as ToolStripSplitButton;
        // A click on a split button's arrow only opens its drop-down and leaves focus alone; other
        // clicks move focus to the toolbar.
        if (me != null && me.DropDownButtonPressed)
        {
            return;
        }
        tsViewpointManagement.Focus();
    }

    private void tsSplitButton_VPZoomTo_Click(object sender, EventArgs e)
    {
        // Clicks on the drop-down arrow are ignored so only the main button part zooms.
        if (tsSplitButton_VPZoomTo.DropDownButtonPressed)
        {
            return;
        }

        // Zooms only with a model present and a single issue selected, to the comment selected in
        // the details panel.
        if (App_Interface.hasModel && IsSingleIssueSelected())
        {
            var issueIndex = _issueDataIssueIndex;
            var commentTopicIndex = ucIssueDetails.CommentsSelectedCommentIndex;
            ZoomTo(issueIndex, commentTopicIndex);
        }
    }

    private void tsButton_VPDelete_Click(object sender, EventArgs a)
    {
        VPCaptureViewpoint_DeleteViewpoint();
    }

    private void tsButton_VPEditImage_Click(object sender, EventArgs a)
    {
        VPCaptureViewpoint_EditSnapshotImage();
    }

    private void tsButton_VPMakeDefault_Click(object sender, EventArgs a)
    {
        var commentTopicsIndex = ucIssueDetails.CommentsSelectedCommentIndex;
        // uint.MaxValue means no comment is selected, so nothing is made default.
        if (commentTopicsIndex != uint.MaxValue)
        {
            var issue = GetIssueByIssueIndex(_issueDataIssueIndex);
            commandFactory.GetCmdMakeIssueCommentVPDefault(this, issue, _issueDataIssueIndex, commentTopicsIndex).Execute();
            SharedAnalytics.TrackEvent("Issue management", "Set viewpoint as default");
        }
    }

    private void tsSplitButton_VPCaptureViewpoint_Click(object sender, EventArgs a)
    {
        // Only a press on the main button part acts; the drop-down arrow only opens the mode menu.
        if (!tsSplitButton_VPCaptureViewpoint.ButtonPressed)
        {
            return;
        }

        // The action depends on the stored capture mode; any other mode does nothing.
        switch (Globals.viewpointCaptureMode)
        {
            case ViewpointCaptureMode.OpenImage:
                VPCaptureViewpoint_OpenImage();
                break;
            case ViewpointCaptureMode.CaptureOrPasteImage:
                VPCaptureViewpoint_PasteImage();
                break;
            case ViewpointCaptureMode.LinkObjects:
                VPCaptureViewpoint_CaptureScreenAndSaveViewpoint();
                break;
        }
    }

    private void tsSplitButton_VPCaptureViewpoint_DropDownOpening(object sender, EventArgs e)
    {
        UpdateVPCaptureViewpointMenuState();
    }

    private void ctxMenu_VPCaptureViewpoint_QCClone_Opening(object sender, CancelEventArgs e)
    {
        UpdateVPCaptureViewpointMenuState();
    }

    /// <summary>
    /// Marks the menu item that matches the current capture mode, and for link-objects mode the
    /// item matching Globals.sLinkObjects; a value matching none of the options marks no link item.
    /// </summary>
    private void UpdateVPCaptureViewpointMenuState()
    {
        switch (Globals.viewpointCaptureMode)
        {
            case ViewpointCaptureMode.OpenImage:
                tsMenu_VPOpenImage.CheckMenuItem(true, true);
                break;

            case ViewpointCaptureMode.CaptureOrPasteImage:
                tsMenu_VPCaptureOrPasteImage.CheckMenuItem(true, true);
                break;

            case ViewpointCaptureMode.LinkObjects:
                if (Globals.sLinkObjects == Globals.COMPONENT_OPTION_AUTO) // don't translate
                    tsMenu_VPSaveAutoVisibleHidden.CheckMenuItem(true, true);
                else if (Globals.sLinkObjects == Globals.COMPONENT_OPTION_HIDDEN) // don't translate
                    tsMenu_VPSaveHidden.CheckMenuItem(true, true);
                else if (Globals.sLinkObjects == Globals.COMPONENT_OPTION_VISIBLE) // don't translate
                    tsMenu_VPSaveVisible.CheckMenuItem(true, true);
                else if (Globals.sLinkObjects == Globals.COMPONENT_OPTION_SELECTED) // don't translate
                    tsMenu_VPSaveSelected.CheckMenuItem(true, true);
                else if (Globals.sLinkObjects == Globals.COMPONENT_OPTION_NONE) //don't translate
                    tsMenu_VPSaveCameraPropertiesOnly.CheckMenuItem(true, true);
                break;
        }
        // The save-selections item always mirrors Globals.bSaveSelected, whatever the capture
        // mode.
        tsMenu_VPSaveSelections.CheckMenuItem(Globals.bSaveSelected, true);
    }
}
