/*
 * Runs the issue dialog in one of four modes: add issue, edit one or more issues, add comment, or
 * edit comment. ShowForm fills and arranges the controls from the active project and the given
 * issues, shows the form modally, and after OK writes the edited values back into the issues list,
 * creating the issue first when adding. Member fields set here (pComm, sViewpointGuid, the
 * snapshot flags, copyIssuesList, copyToDoStatus, lastUsedValues) are shared with the event
 * handlers and the save methods. SaveLastUsedValues records the choices after OK. The apply button
 * runs ApplyLastUsedValues, which on alternate calls applies those stored choices and restores the
 * originals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using PRIVIVEX;

namespace BCF_Manager
{
    internal partial class DlgIssue : Form
    {
        // Method returns the DialogResult. If the issues[0] is null, the creation of a new issue
        // is initiated by the system and the creation of the issue has to be done in this method.
        // The issue has to be added to the issues list, since the calling function will delete it if
        // the DialogResult is not OK. In the other cases, the issue is not created in this
        // dialog. The calling function handles the creation. The DialogResult needs to be OK, otherwise
        // the dialog was canceled and the issue is being deleted.
        public DialogResult ShowForm(ref List<BC_Issue> issues, uint iCommentId, ref
            bool bSetToResolveAndClose, Globals.IssueCreationStatus todoStatus, string
            sTempPicturePath = "",
            Image newIssueSnapshot = null, CreateSnapshot dlgtCreateSnapshot = null, OkToSetView
                dlgtOkToSetView = null, SetView dlgtSetView = null,
            bool newIssueTookSnapshot = false, bool newIssueCompleteViewpoint = false,
            IssueLastUsedValues externalLastUsedValues = null)
        {
            // Stored before any check, so the handlers and SaveLastUsedValues can read it. When
            // the caller passes null, SaveLastUsedValues later creates an object that only this
            // dialog instance holds.
            lastUsedValues = externalLastUsedValues;

            // For AddIssue the first entry is expected to be null, because the issue is only
            // created after OK. Every other mode needs a real issue in the first slot.
            if (issues == null || (issues[0] == null && todoStatus != Globals.IssueCreationStatus.AddIssue)) {
                MessageBox.Show(Localization.GetText(Globals.TEXT_ERROR_INTERNAL, "(OIIN)"),
                    "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return DialogResult.Cancel;
            }

            // Both are reset on every call. newApprovalStatus is handed to SaveApprovalStatus
            // after OK, so it starts empty until a handler sets it.
            newStatus = uint.MaxValue;
            newApprovalStatus = string.Empty;

            // Owner-draw mode makes the combo boxes raise DrawItem for each entry, so the attached
            // handlers paint the items themselves.
            cmbNotification.DrawMode = DrawMode.OwnerDrawFixed;
            cmbNotification.DrawItem += cmbNotification_DrawItem;
            cmbApprovers.DrawMode = DrawMode.OwnerDrawFixed;
            cmbApprovers.DrawItem += cmbApprovers_DrawItem;

            chckSaveSelection.Checked = Globals.bSaveSelected;

            tookSnapshot = newIssueTookSnapshot;
            completeViewpointWhenDone = newIssueCompleteViewpoint;

            //load height of upper container for hiding
            iHideIssueHeight = grpCommentSnapshot.Location.Y - grpIssueTop.Location.Y;

            // Here only the Ok button's visibility is reset. Edit modes may hide it again further
            // down, depending on the issue's permissions.
            btnCancel.Text = Localization.GetText(Globals.GUI_CANCEL);
            btnOk.Visible = true;

            // Keeps the caller's list object and the mode in members, so the handlers can reach
            // them; the switch near the end also reads copyToDoStatus.
            copyIssuesList = issues;
            copyToDoStatus = todoStatus;

            //change combobox for non extension version
            if (Globals.mWS_Params.IsEnabled) {
                // With mWS_Params enabled, the assignee must be picked from the list. Otherwise
                // free text is allowed, which ApplyLastUsedValues relies on when it writes a user
                // name into Text.
                cmbAssignedTo.DropDownStyle = ComboBoxStyle.DropDownList;
            } else {
                cmbAssignedTo.DropDownStyle = ComboBoxStyle.DropDown;
            }

            // show Favorites icon if necessary
            pbFavorites.Visible = false;
            // A list with more than one entry means multi-issue editing. Most steps that read a
            // single issue's data below run only when bSingle is true.
            bool bSingle = (issues.Count == 1);
            // The favorites icon is shown only when editing exactly one issue with mWS_Params
            // enabled.
            if (Globals.mWS_Params.IsEnabled && todoStatus == Globals.IssueCreationStatus.EditIssue && bSingle) {
                pbFavorites.Image = Globals.GetFavoritesIcon(issues[0], false);
                pbFavorites.Visible = true;
            }

            // save the path to the picture in a member variable
            mPicturePath = sTempPicturePath;
            // The snapshot and view delegates are kept in members for later use by the snapshot
            // and viewpoint actions while the dialog is open.
            mCreateSnapshot = dlgtCreateSnapshot;
            mOkToSetView = dlgtOkToSetView;
            mSetView = dlgtSetView;

            btnTakeSnapshot.Enabled = true;
            btnChangeSnapshot.Enabled = true;
            btnPasteSnapshot.Enabled = true;

            //show newIssueSnapshot if it's used
            if (newIssueSnapshot != null) {
                // currentImage keeps the image the caller supplied. The preview shows the same
                // image, then cropped to fill the picture box.
                currentImage = newIssueSnapshot;
                pictPreview.Image = newIssueSnapshot;
                Globals.CropImageToFillPicturebox(ref pictPreview);
                pictPreview.Invalidate();
                bSnapshotPresent = true;
            }

            // This block covers setup, the modal display and all saving. Any exception that
            // escapes it is handled at the bottom and turns into Cancel, even after the user
            // pressed OK.
            try {
                BC_Project project = Globals.mDataModel.GetActiveProject();
                // The upper group is shown when at least one of these six fields is enabled. For
                // example, with only CustomText1 enabled the group still appears.
                bool bShowIssueTop =
                    project.GetFieldById(BC_FieldId.fieldIdVisibility).IsEnabled()
                    || project.GetFieldById(BC_FieldId.fieldIdCustomSelect1).IsEnabled()
                    || project.GetFieldById(BC_FieldId.fieldIdCustomSelect2).IsEnabled()
                    || project.GetFieldById(BC_FieldId.fieldIdCustomText1).IsEnabled()
                    || project.GetFieldById(BC_FieldId.fieldIdCustomText2).IsEnabled()
                    || project.GetFieldById(BC_FieldId.fieldIdApprovers).IsEnabled();

                SetVisibleControls(bShowIssueTop, project);

                // mandatory fields
                ToggleMandatoryStarLabels(ref project);

                // The fill steps run before any mode-specific selection below, because those
                // selections index into the items these calls add.
                FillAssigned(ref project, ref issues, todoStatus);

                // True for every mode except AddIssue, and passed to each fill method below.
                bool bFillDefault = !(todoStatus == Globals.IssueCreationStatus.AddIssue);
                FillTypes(ref project, bFillDefault, ref issues);
                FillPriorities(ref project, bFillDefault, ref issues);
                FillLabels(ref project, ref issues);

                // Milestones, visibility, areas, notifications, approvals and custom fields are
                // only filled when mWS_Params is enabled. Otherwise notifications are switched off
                // and unused custom fields are disabled.
                if (Globals.mWS_Params.IsEnabled) {
                    FillMilestones(Globals.mDataModel, ref project, bFillDefault, ref issues);
                    FillVisibility(ref project, bFillDefault, ref issues);
                    FillAreas(project, bFillDefault, ref issues);
                    FillNotifications(ref project, ref issues);
                    FillApprovals(ref project, ref issues, todoStatus);

                    // fill assigned user with current issue info
                    if (todoStatus != Globals.IssueCreationStatus.AddIssue && bSingle) {
                        try {
                            // An issue without an owner yields an empty guid. Any failure here is
                            // swallowed and leaves the assignee empty.
                            string sAssignedGuid = issues[0].HasOwner()
                                ? issues[0].GetOwner().GetGuid()
                                : "";
                            SetAssignedUserByGuid(sAssignedGuid);
                        } catch (Exception) {
                            // nothing to do, assigned field was set to empty by default
                        }
                    }

                    FillCustomFields(Globals.mDataModel, ref project, bFillDefault, ref issues);
                } else {
                    txtNotification.Enabled = false;
                    cmbNotification.Enabled = false;
                    DisableUnusedCustomFields(project, ref issues);
                }

                // Shows the date in the format Globals.DATE_DMY_FORMAT instead of the system's
                // short date.
                dtpDeadline.Format = DateTimePickerFormat.Custom;
                dtpDeadline.CustomFormat = Globals.DATE_DMY_FORMAT;

                // default : hide deadline
                sCurrentDeadline = Globals.NO_DEADLINE;

                // Only a single edited issue supplies a deadline: its first ten characters. New
                // issues and multi-issue edits keep NO_DEADLINE. A deadline string shorter than
                // ten characters throws and ends in the outer handler with Cancel.
                if (todoStatus != Globals.IssueCreationStatus.AddIssue) {
                    if (bSingle)
                        sCurrentDeadline = issues[0].GetDeadline().Substring(0, 10);
                }

                // Runs after sCurrentDeadline is settled. ApplyLastUsedValues calls it again after
                // changing that field.
                SetDateControl(null);

                // LayoutId
                string sDummy = "";
                bool bIsQuickBCF = false;
                // Only the bIsQuickBCF output is used; sDummy is discarded. When that flag is
                // true, object linking and the selection options are disabled.
                App_Interface.OkToSetView(ref sDummy, ref bIsQuickBCF, false);
                cmbLinkObjects.Enabled = !bIsQuickBCF;
                chckSaveSelection.Enabled = !bIsQuickBCF;
                chckSaveColored.Enabled = !bIsQuickBCF;
                lblLinkObjects.Enabled = !bIsQuickBCF;

                // Defaults to the first entry, then selects the first item whose Tag equals the
                // stored Globals.sLinkObjects. For example, with tags A, B, C and stored B, index
                // 1 is chosen.
                cmbLinkObjects.SelectedIndex = 0;
                for (int i = 0; i < cmbLinkObjects.Items.Count; ++i) {
                    if (((ListItem)cmbLinkObjects.Items[i]).Tag == Globals.sLinkObjects) {
                        cmbLinkObjects.SelectedIndex = i;
                        break;
                    }
                }

                // sets Ok button enabled or disabled--checks if title present
                if (todoStatus != Globals.IssueCreationStatus.AddIssue) {
                    //disable LinkObject-Combo for all to-do Status except new issue
                    cmbLinkObjects.Enabled = false;
                    chckSaveSelection.Enabled = false;
                    chckSaveColored.Enabled = false;
                    lblLinkObjects.Enabled = false;

                    // for edit issue and edit comment case
                    try {
                        // Edit-issue and both comment modes load the first issue's title,
                        // description and status. In multi-issue editing, only the first issue is
                        // shown here.
                        txtSubjectTopic.Enabled = true;
                        string sSubjectTopic = issues[0].GetTitle();

                        // set Ok-Button invisible if not allowed
                        btnOk.Visible = issues[0].IsOperationAllowed(BC_Operation.operationIssueCreateComment);

                        // Assigning a Text equal to the current one raises no TextChanged, so the
                        // button state is refreshed directly in that case. A differing title goes
                        // through the text-change path instead.
                        if (txtSubjectTopic.Text == sSubjectTopic)
                            EnableDisableOKButton();
                        else
                            txtSubjectTopic.Text = sSubjectTopic;

                        // A multiline TextBox shows a line break only for the Windows CR LF pair,
                        // so stored line feeds are converted before display.
                        txtDescription.Text = issues[0].GetDescription()
                                                  .Replace(Globals.NORMAL_LF, Globals.WINDOWS_LF);

                        // Puts the caret at the start with nothing selected, so the title is not
                        // shown highlighted.
                        txtSubjectTopic.Select(0, 0);

                        lblIssueStatus.Text = Localization.GetText(Globals.TEXT_STATUS) + " " +
                                              Globals.GetStatusString(issues[0]);

                        // to set the focus on the new comment
                        txtComment.Select();
                        txtComment.DeselectAll();
                    } catch (Exception ex) {
                        // A failure while loading the issue is reported, but setup continues with
                        // whatever was loaded.
                        Globals.HandleException(ex);
                    }
                } else {
                    // A new issue always starts out shown as active.
                    lblIssueStatus.Text = Localization.GetText(Globals.TEXT_STATUS) + " " +
                                          Localization.GetText(Globals.STATUS_ACTIVE);

                    // does not call event function, because it's not showed yet
                    cmbArea.SelectedIndex = cmbArea.Items.Count > 0 && !project.GetFieldById(BC_FieldId.fieldIdArea).IsMandatory() ? 0 : -1;
                    // Area and milestone preselect their first entry only when the field is
                    // optional. A mandatory field starts at -1, so the user has to choose. For
                    // example, a mandatory area with five items shows no selection.
                    cmbMilestone.SelectedIndex = cmbMilestone.Items.Count > 0 && !project.GetFieldById(BC_FieldId.fieldIdMilestone).IsMandatory() ? 0 : -1;

                    // Clears the mandatory inputs of a new issue so that none starts out
                    // pre-filled.
                    ClearMandatoryFields(project);
                }

                // bShowImage false marks the two comment modes, whose issue panels are hidden
                // further down. pComm is the comment whose viewpoint gets previewed.
                bool bShowImage = true;
                pComm = null;
                uint iOutCommentId = 0;
                // uint.MaxValue means no existing comment. The value is passed to
                // SaveCommentAndViewpoint after OK.
                uint iCopyCommentId = uint.MaxValue;

                // Add comment or edit comment
                if (todoStatus == Globals.IssueCreationStatus.AddComment) {
                    bShowImage = false;
                    bEditViewpointAllowed = true;
                    bAddingNewComment = true;
                    // Sets pComm, so the preview below can show the snapshot of an existing
                    // comment's viewpoint while a new comment is written.
                    SetViewpointGuidOfOlderComment(issues[0]);
                } else if (iCommentId != uint.MaxValue && todoStatus == Globals.IssueCreationStatus.EditComment) {
                    // EditComment without a valid comment index falls through to the final else
                    // branch, together with AddIssue.
                    iCopyCommentId = iCommentId;
                    pComm = issues[0].GetCommentByIndex(iCommentId);
                    // The text comes from the same comment as pComm, because iCopyCommentId was
                    // just set to iCommentId.
                    string todotext = issues[0].GetCommentByIndex(iCopyCommentId).GetText();
                    // The text is adjusted in place before it goes into the TextBox.
                    Globals.FormatLineFeeds(ref todotext);
                    txtComment.Text = todotext;
                    bEditComment = true;
                    bShowImage = false;
                    bEditViewpointAllowed = true;
                    // The caret is placed at the start of the loaded comment instead of selecting
                    // it.
                    txtComment.SelectionStart = 0;
                    txtComment.SelectionLength = 0;
                }
                // view issue or edit Issue
                else if (todoStatus == Globals.IssueCreationStatus.EditIssue) {
                    bEditViewpointAllowed = true;

                    //=> newest comment!!!
                    try {
                        if (bSingle)
                        {
                            iCopyCommentId = uint.MaxValue;
                            if (issues[0].GetNumberOfComments() > 0)
                            {
                                issues[0].FindNewestComment(ref iOutCommentId);
                                pComm = issues[0].GetCommentByIndex(iOutCommentId);
                                iCopyCommentId = iOutCommentId;
                            }

                            if (Globals.mWS_Params.IsEnabled)
                            {
                                iCopyCommentId = uint.MaxValue;
                                pComm = null;
                            }
                            else
                            {
                                iCopyCommentId = uint.MaxValue;
                                pComm = null;
                            }
                        }
                    } catch (Exception ex) {
                        Globals.HandleException(ex);
                    }

                    if (bSingle) {
                        // pComm and sViewpointGuid for a single edited issue come from this walk
                        // over its comments. The preview below uses the pComm it leaves.
                        SetViewpointGuidOfOlderComment(issues[0]);
                        this.Text = (issues[0].IsOperationAllowed(BC_Operation.operationIssueActionEdit) || issues[0].IsOperationAllowed(BC_Operation.operationIssueCreateComment))
                            ? Localization.GetText(Globals.GUI_EDIT_ISSUE) : Localization.GetText(Globals.GUI_VIEW_ISSUE);
                        //operationIssueCreateComment gives ability to edit issue (but not comments)
                    }
                }
                else {
                    bEditViewpointAllowed = true;

                    // Adding an issue counts as having a viewpoint whenever a model is loaded,
                    // even before a snapshot is taken.
                    if (App_Interface.hasModel) {
                        bViewpointPresent = true;
                    }
                }

                // if there is a comment with a viewpoint then present it
                if (pComm != null && pComm.HasViewPoint()) {
                    // Only a comment with both a viewpoint and a snapshot fills the preview;
                    // sViewpointGuid is taken from that viewpoint.
                    BC_ViewPoint vp = pComm.GetViewPoint();

                    if (vp.HasSnapShot()) {
                        currentSnapshot = vp.GetSnapShot();
                        sViewpointGuid = vp.GetGuid();

                        if (currentSnapshot != null) {
                            // The thumbnail is preferred over the full image. Each is copied into
                            // a buffer sized by the reported byte count, then decoded, cropped and
                            // redrawn the same way.
                            if (currentSnapshot.HasThumbnail()) {
                                uint uiThumbSize = currentSnapshot.GetThumbnailSize();
                                byte[] baPicture = new byte[uiThumbSize];
                                currentSnapshot.GetThumbnail(baPicture, uiThumbSize);

                                pictPreview.Image = Globals.ByteArrayToImage(baPicture);
                                Globals.CropImageToFillPicturebox(ref pictPreview);
                                pictPreview.Invalidate();

                                bViewpointPresent = true;
                                bSnapshotPresent = true;
                            } else if (currentSnapshot.HasImage()) {
                                // Reached only when there is no thumbnail. A snapshot that has
                                // neither leaves the preview and both flags untouched.
                                uint uiImageSize = currentSnapshot.GetImageSize();
                                byte[] baPicture = new byte[uiImageSize];
                                currentSnapshot.GetImage(baPicture, uiImageSize);

                                pictPreview.Image = Globals.ByteArrayToImage(baPicture);
                                Globals.CropImageToFillPicturebox(ref pictPreview);
                                pictPreview.Invalidate();

                                bViewpointPresent = true;
                                bSnapshotPresent = true;
                            }
                        }
                    }
                }

                //disable unused fields
                bool bApprovers = false;
                // All three flags start false. If reading the project or the author throws, the
                // empty catch leaves them false, and the matching controls end up disabled.
                bool bNotification = false;
                bool bVisibility = false;

                try {
                    BC_User user = project.GetAuthor();

                    // The approvers field counts only if the project has it and it is enabled.
                    if (project.HasField(BC_FieldId.fieldIdApprovers))
                        bApprovers = project.GetFieldById(BC_FieldId.fieldIdApprovers).IsEnabled();

                    // Notifications are enabled only when the project author may both add and
                    // remove notified users; one permission alone is not enough.
                    bNotification = user.IsOperationAllowed(BC_Operation.operationIssueCreateNotifiedUser)
                                    && user.IsOperationAllowed(BC_Operation.operationIssueRemoveNotifiedUser);

                    if (project.HasField(BC_FieldId.fieldIdVisibility))
                        bVisibility = project.GetFieldById(BC_FieldId.fieldIdVisibility).IsEnabled();
                } catch (Exception) {
                }

                // Hide first two panels just when add comment
                if (!bShowImage) {
                    // The comment modes hide both issue panels and move the comment and snapshot
                    // group up into the freed space.
                    grpIssueTop.Visible = false;
                    grpIssueBottom.Visible = false;

                    //resize controls and update position of second Container
                    if (!bShowIssueTop)
                        iHideIssueHeight = grpIssueTop.Height;

                    // The form shrinks by iHideIssueHeight. That is normally the distance from the
                    // top of grpIssueTop to the top of grpCommentSnapshot, or just grpIssueTop's
                    // height when no top field is enabled. For example, tops at 10 and 250 remove
                    // 240 pixels.
                    MoveControl(grpCommentSnapshot);
                    Height -= iHideIssueHeight;
                }

                //deactivate unused fields
                txtApprovers.Enabled = bApprovers;
                // These assignments run after the fill steps, so the flags computed above set the
                // final enabled state of these controls.
                cmbApprovers.Enabled = bApprovers;
                txtNotification.Enabled = bNotification;
                cmbNotification.Enabled = bNotification;
                cmbVisibility.Enabled = bVisibility;
                lblVisibility.Enabled = bVisibility;

                // The comment modes also hide the issue-only fields and shift the assignee label
                // and box 50 pixels right into the space left by the deadline controls.
                if (!bShowImage) {
                    lblVisibility.Visible = false;
                    cmbVisibility.Visible = false;
                    lblArea.Visible = false;
                    cmbArea.Visible = false;
                    lblMilestone.Visible = false;
                    cmbMilestone.Visible = false;
                    lblDeadline.Visible = false;
                    lblDeadlineValue.Visible = false;
                    dtpDeadline.Visible = false;
                    btnClearDeadline.Visible = false;
                    lblAssignedTo.Location = new Point(lblAssignedTo.Location.X + 50, lblAssignedTo.Location.Y);
                    cmbAssignedTo.Location = new Point(cmbAssignedTo.Location.X + 50, cmbAssignedTo.Location.Y);

                    // increase height of Label Panel because there's more place for multiple rows
                    pnlLabels.Height += 10;
                    // The label panel and its text box grow together by the same 10 pixels, so
                    // they stay aligned.
                    richTextLabels.Height += 10;
                }

                // Without mWS_Params the fields that only it supplies are disabled.
                if (!Globals.mWS_Params.IsEnabled) {
                    cmbVisibility.Enabled = false;
                    cmbArea.Enabled = false;
                    //could not set to ComboBoxStyle.DropDownList because need to set text for empty entry
                    cmbMilestone.DropDownStyle = ComboBoxStyle.DropDown;
                    // The milestone box stays DropDown even while disabled, because the add-issue
                    // branch below writes an empty Text into it.
                    cmbMilestone.Enabled = false;
                    lblMilestone.Enabled = false;

                    //don't use mandatory star for milestones if it is not used
                    lblMilestoneStar.Enabled = false;
                }

                //Buttons for Edit Issue mode
                if (todoStatus == Globals.IssueCreationStatus.EditIssue){
                    // The approval and status buttons are only set up for a single issue. The
                    // result of the approval setup decides how the status buttons are treated.
                    if (bSingle){
                        bool bEnableDisableButtons = ShowHideApprovalButtons(issues[0]);
                        ShowHideStatusButtons(bEnableDisableButtons, issues[0]);
                    }
                }
                //Buttons for Create Issue mode
                else if (!Globals.mWS_Params.IsEnabled && todoStatus == Globals.IssueCreationStatus.AddIssue)
                {
                    // Clears the milestone text and disables clearing the deadline, since a new
                    // issue starts with no deadline.
                    cmbMilestone.Text = "";
                    btnClearDeadline.Enabled = false;
                }

                // Cleared only after all controls are filled and selected. SetProperties and the
                // steps after it run with loading finished.
                bLoadingIssue = false;

                // The third argument is true only when adding an issue.
                SetProperties(ref issues, ref project, todoStatus == Globals.IssueCreationStatus.AddIssue);

                SetViewpointButtons();
                EnableDisableSaveColored();

                if (todoStatus == Globals.IssueCreationStatus.EditIssue) {

                    // Several selected issues get some fields disabled. Editing permissions are
                    // applied in both single and multi-issue editing.
                    if (!bSingle) {
                        // for multi-issue issue selection disable some fields
                        SetControlsForMultiEdit(ref issues, ref project);
                    }

                    EnableControlsForEditing(ref issues, todoStatus);
                }

                // Sets the final caption after all other setup. For several issues, the count
                // fills the GUI_EDIT_N_ISSUES text, e.g. 3 issues. Without edit or comment
                // permission on the first issue, the caption becomes the view text.
                switch (copyToDoStatus) {
                    case Globals.IssueCreationStatus.AddIssue:
                        this.Text = Localization.GetText(Globals.GUI_ADD_ISSUE);
                        break;
                    case Globals.IssueCreationStatus.EditIssue:
                        this.Text = (bSingle) ? Localization.GetText(Globals.GUI_EDIT_ISSUE) : string.Format(Localization.GetText(Globals.GUI_EDIT_N_ISSUES), issues.Count);
                        if (!issues[0].IsOperationAllowed(BC_Operation.operationIssueActionEdit) && !issues[0].IsOperationAllowed(BC_Operation.operationIssueCreateComment)){
                            this.Text = Localization.GetText(Globals.GUI_VIEW_ISSUE);
                        }
                        break;
                    case Globals.IssueCreationStatus.AddComment:
                        this.Text = Localization.GetText(Globals.GUI_ADD_COMMENT);
                        break;
                    case Globals.IssueCreationStatus.EditComment:
                        // Runs before the caption is chosen, because the caption depends on
                        // whether this step left the comment read-only.
                        EnableControlsForEditingComment();
                        this.Text = (txtComment.ReadOnly) ? Localization.GetText(Globals.GUI_VIEW_COMMENT) : Localization.GetText(Globals.GUI_EDIT_COMMENT);
                        break;
                }
                // Both calls run last, just before the modal display, so they see the fully
                // prepared controls. The last-used group gets true only when adding.
                SetPropertiesToCurrentValues();
                InitializeLastUsedGroupBox(todoStatus == Globals.IssueCreationStatus.AddIssue);

                // new for the snapshot issue
                DialogResult iResult = ShowDialog();
                // Copied out even when the dialog is cancelled.
                bSetToResolveAndClose = bResolveAndClose;

                // On Cancel nothing is written. For AddIssue the first slot stays null.
                if (iResult == DialogResult.Cancel) return DialogResult.Cancel;

                // The link option and the selection setting are only stored and saved to settings
                // after OK.
                Globals.sLinkObjects = ((ListItem)cmbLinkObjects.Items[cmbLinkObjects.SelectedIndex]).Tag;

                Globals.bSaveSelected = chckSaveSelection.Checked;

                Globals.SaveSettings();

                // The issue is created only after OK, so cancelling leaves no issue behind. A
                // creation failure is reported, but the method carries on with the saves.
                if (todoStatus == Globals.IssueCreationStatus.AddIssue) {
                    // create the issue with data model
                    try {
                        SharedAnalytics.TrackEvent("Issue management", "Create issue");
                        issues[0] = project.CreateIssue();
                    } catch (Exception ex) {
                        Globals.HandleException(ex);
                        MessageBox.Show(Localization.GetText(Globals.TEXT_ERROR_INTERNAL, "(CNCNI)"),
                            "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                // Issue fields are written only in the two issue modes. Each call receives the
                // whole list, so a multi-issue edit goes to every selected issue.
                if (todoStatus == Globals.IssueCreationStatus.AddIssue || todoStatus == Globals.IssueCreationStatus.EditIssue) {
                    SaveLabels(ref issues);
                    SaveTitle(ref issues);
                    SaveDescription(ref issues);
                    SaveVisibility(ref issues);
                    SaveType(ref issues);
                    SaveArea(ref issues);
                    SaveMilestone(ref issues, ref project);
                    SavePriority(ref issues);
                    SaveOwner(ref issues, ref project, todoStatus);
                    SaveDeadline(ref issues);

                    // Each custom field is saved by its field id together with the operation that
                    // permits changing it.
                    SaveCustomComboField(ref issues, customField1ComboBox, BC_FieldId.fieldIdCustomSelect1, BC_Operation.operationIssueChangeCustomSelectField1);
                    SaveCustomComboField(ref issues, customField2ComboBox, BC_FieldId.fieldIdCustomSelect2, BC_Operation.operationIssueChangeCustomSelectField2);
                    SaveCustomTextField(ref issues, customField3TextBox, BC_FieldId.fieldIdCustomText1, BC_Operation.operationIssueChangeCustomTextField1);
                    SaveCustomTextField(ref issues, customField4TextBox, BC_FieldId.fieldIdCustomText2, BC_Operation.operationIssueChangeCustomTextField2);
                }

                // Runs in every mode. iCopyCommentId tells which existing comment is meant, and
                // uint.MaxValue stands for none.
                SaveCommentAndViewpoint(ref issues, todoStatus, sTempPicturePath, iCopyCommentId);

                if (Globals.mWS_Params.IsEnabled) {
                    SaveUsersToNotify(ref issues);
                    SaveApprovers(ref issues, ref project);
                    SaveApprovalStatus(ref issues, newApprovalStatus);
                }

                // Only an edited issue can change its status here.
                if (todoStatus == Globals.IssueCreationStatus.EditIssue) {
                    SaveStatus(ref issues);
                }

                // Save last used values
                SaveLastUsedValues();

                // all is good
                return DialogResult.OK;
            } catch (Exception ex) {
                Globals.HandleException(ex);
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Records the dialog's current choices so a later issue can reuse them. The custom fields
        /// are only taken when enabled, so disabled ones keep their earlier stored values.
        /// </summary>
        private void SaveLastUsedValues() {
            if (lastUsedValues == null) lastUsedValues = new IssueLastUsedValues();
            lastUsedValues.iType = CurrentType();
            lastUsedValues.iArea = CurrentArea();
            lastUsedValues.uiMilestone = CurrentMilestone();
            lastUsedValues.sUser = CurrentUserName();
            lastUsedValues.uiUserIndex = CurrentUserIndex();
            lastUsedValues.uiDeadline = CurrentDeadline();
            lastUsedValues.uiPriority = CurrentPriority();

            if (customField1ComboBox.Enabled) {
                lastUsedValues.iCustomField1 = CurrentCustomFieldValue(customField1ComboBox);
            }
            if (customField2ComboBox.Enabled) {
                lastUsedValues.iCustomField2 = CurrentCustomFieldValue(customField2ComboBox);
            }
            if (customField3TextBox.Enabled) {
                lastUsedValues.sCustomField3 = customField3TextBox.Text.Trim();
            }
            if (customField4TextBox.Enabled) {
                lastUsedValues.sCustomField4 = customField4TextBox.Text.Trim();
            }

            List<uint> OriginalSelectedLabels = new List<uint>();
            // Writes the selected label indices into aLabels. The second list is only needed as an
            // argument and is thrown away.
            labelItems.Changed(0, ref lastUsedValues.aLabels, ref OriginalSelectedLabels);

            lastUsedValues.uiVisibility = CurrentVisibility();

            // Approvers are stored as positions in currentSelectedApprovers. For example,
            // selections at 0 and 2 give [0, 2]. The list is cleared first so earlier entries
            // don't pile up.
            lastUsedValues.aApprovers.Clear();
            if (currentSelectedApprovers != null) {
                for (int i = 0; i < currentSelectedApprovers.Length; i++) {
                    if (currentSelectedApprovers[i].Selected) {
                        lastUsedValues.aApprovers.Add((uint)i);
                    }
                }
            }
            lastUsedValues.HasData = true;
        }

        /// <summary>
        /// Toggles between two states. On the first call it applies the stored values; on the next
        /// it restores the issue's original values (the iOrg, uiOrg and sOrg fields), or the
        /// project defaults for type and priority. Each field step swallows its own failure, so one
        /// bad value does not stop the rest.
        /// </summary>
        private void ApplyLastUsedValues() {
            if (lastUsedValues?.HasData != true) { return; }

            // The state comes from the previous call: false means apply, true means reset.
            bool bResetValues = lastUsedValuesApplied;
            BC_Project project = Globals.mDataModel.GetActiveProject();

            // Type
            if (bResetValues) {
                // Reset uses the project's default type option, not the type that was originally
                // shown.
                BC_FieldId fieldId = BC_FieldId.fieldIdType;
                BC_Field typeField = project.GetFieldById(fieldId);
                try {
                    SelectComboSelectField(cmbType, typeField.GetDefaultOptionIndex());
                } catch { }
            } else {
                try {
                    SelectComboSelectField(cmbType, (uint)lastUsedValues.iType);
                } catch { }
            }

            // Area
            try {
                // The handler is detached while the area is set, so the programmatic change does
                // not run it; it is attached again afterwards.
                cmbArea.SelectedIndexChanged -= cmbArea_SelectedIndexChanged;
            } catch { }

            try {
                // A stored area of -1 cast to uint becomes 4294967295. Any failure from the select
                // call is swallowed.
                SelectComboSelectField(cmbArea, (uint)(bResetValues ? iOrgArea : lastUsedValues.iArea));
            } catch { }

            try {
                cmbArea.SelectedIndexChanged += cmbArea_SelectedIndexChanged;
            } catch { }

            // Milestone
            try {
                SelectComboSelectField(cmbMilestone, bResetValues ? uiOrgMilestone : lastUsedValues.uiMilestone);
            } catch { }

            // Priority
            try {
                // Reset uses the project's default priority, not the original selection.
                SelectComboSelectField(cmbPriority, bResetValues ? project.GetDefaultIssuePriorityIndex() : lastUsedValues.uiPriority);
            } catch { }

            // Assign to user
            try {
                SelectComboSelectField(cmbAssignedTo, bResetValues ? uiOrgUserIndex : lastUsedValues.uiUserIndex);
            } catch { }

            // Type by user
            if (cmbAssignedTo.SelectedIndex == -1) {
                // When no list entry could be selected, the user name is typed in as text instead.
                // This works because the box allows free text in that mode.
                string sUser = bResetValues ? sOrgUser : lastUsedValues.sUser;

                if (!string.IsNullOrWhiteSpace(sUser)) {
                    cmbAssignedTo.Text = sUser;
                }
            }

            // Deadline
            if (bResetValues) {
                // Numeric deadlines count seconds from 1 January 1970 and keep only the date. For
                // example, 86400 gives 02-01-1970. Without a numeric original, the stored string
                // deadline is used, or NO_DEADLINE when that is blank.
                if (uiOrgDeadline > 0) {
                    try {
                        DateTime date = new DateTime(1970, 1, 1);
                        date = date.AddSeconds(uiOrgDeadline);
                        DateTime currentDate = date.Date;
                        sCurrentDeadline = String.Format("{0:dd-MM-yyyy}", currentDate);
                    } catch {
                        sCurrentDeadline = Globals.NO_DEADLINE;
                    }
                } else {
                    sCurrentDeadline = string.IsNullOrWhiteSpace(sOrgDeadline) ? Globals.NO_DEADLINE : sOrgDeadline;
                }
            }
            else if (lastUsedValues.uiDeadline > 0) {
                try {
                    DateTime date = new DateTime(1970, 1, 1);
                    date = date.AddSeconds(lastUsedValues.uiDeadline);
                    DateTime currentDate = date.Date;
                    sCurrentDeadline = String.Format("{0:dd-MM-yyyy}", currentDate);
                } catch {
                    sCurrentDeadline = Globals.NO_DEADLINE;
                }
            } else {
                sCurrentDeadline = Globals.NO_DEADLINE;
            }
            // Redisplays the changed deadline and re-checks the Ok button, since the applied
            // values may change what is filled in.
            SetDateControl(null);
            EnableDisableOKButton();

            // Custom fields
            if (customField1ComboBox.Enabled) {
                try {
                    SelectComboSelectField(customField1ComboBox, (uint)(bResetValues ? iOrgCustomField1 : lastUsedValues.iCustomField1));
                } catch { }
            }

            if (customField2ComboBox.Enabled) {
                try {
                    SelectComboSelectField(customField2ComboBox, (uint)(bResetValues ? iOrgCustomField2 : lastUsedValues.iCustomField2));
                } catch { }
            }

            if (customField3TextBox.Enabled) {
                try {
                    // A null text on either side becomes empty, so the box is never given null.
                    customField3TextBox.Text = (!bResetValues ? lastUsedValues.sCustomField3 : sOrgCustomField3) ?? string.Empty;
                } catch { }
            }

            if (customField4TextBox.Enabled) {
                try {
                    customField4TextBox.Text = (!bResetValues ? lastUsedValues.sCustomField4 : sOrgCustomField4) ?? string.Empty;
                } catch { }
            }

            // Visibility
            try {
                SelectComboSelectField(cmbVisibility, bResetValues ? uiOrgVisibility : lastUsedValues.uiVisibility);
            } catch { }

            // Labels
            if (bResetValues) {
                // Reset clears every label state and puts back the original label text.
                foreach (LabelItem item in labelItems.items) {
                    item.CurrentState = SelectedState.SelectedNone;
                }
                try {
                    richTextLabels.Text = sOrgLabels ?? string.Empty;
                } catch { }
            }
            else {
                // Each stored label index selects every list item with that index, and the
                // dropdown is then refreshed from those states.
                foreach (uint lastUsedLabelId in lastUsedValues.aLabels) {
                    foreach (LabelItem labelInList in labelItems.items) {
                        if (labelInList.LabelIndex == lastUsedLabelId) {
                            labelInList.SelectAll();
                        }
                    }
                }
                UpdateLabelsDropdown();
            }

            // Approvers
            if (bResetValues && currentSelectedApprovers != null) {
                // Reset clears both the selection and the approval flag on every approver.
                foreach (BC_AddOnApprover approver in currentSelectedApprovers) {
                    approver.Selected = false;
                    approver.Approved = false;
                }
            }
            else if (currentSelectedApprovers != null) {
                foreach (uint lastUsedApproverId in lastUsedValues.aApprovers) {
                    // Stored positions beyond the current approver count are skipped. For example,
                    // 5 is skipped with three approvers. Matching positions are marked both
                    // selected and original.
                    if (lastUsedApproverId >= currentSelectedApprovers.Length) continue;
                    currentSelectedApprovers[(int)lastUsedApproverId].Selected = true;
                    originalSelectedApprovers[(int)lastUsedApproverId] = true;
                }
            }

            // Runs in both branches so the approver display matches the changed flags.
            RefreshApprovers();

            SharedAnalytics.TrackEvent("Issue management", bResetValues ? "Reset last used values" : "Apply last used values");
            // Flipped last, after tracking used the old state, so the next call does the opposite.
            lastUsedValuesApplied = !lastUsedValuesApplied;
        }

        /// <summary>
        /// Does nothing without stored data. The label and button text show the state after the
        /// toggle.
        /// </summary>
        private void btnApplyValues_Click(Object sender, EventArgs e) {
            if (lastUsedValues?.HasData != true) { return; }

            ApplyLastUsedValues();
            lblTopAction.Text = NormalizeSingleLineLabelText(lastUsedValuesApplied ? Localization.GetText(Globals.TEXT_LAST_USED_VALUES_ARE_APPLIED) : Localization.GetText(Globals.TEXT_COPY_VALUES_FROM_LAST_CREATED_ISSUE));
            btnApplyValues.Text = lastUsedValuesApplied ? Localization.GetText(Globals.GUI_RESET_VALUES) : Localization.GetText(Globals.GUI_APPLY_VALUES);
            lblApplyValuesInfo.Visible = false;
            RearrangeTopActionsControls();
        }

        /// <summary>
        /// Walks the comments from the oldest forward. Each comment with a viewpoint overwrites
        /// pComm and sViewpointGuid, so the last one reached wins. If no comment has a viewpoint,
        /// both keep their previous values.
        /// </summary>
        private void SetViewpointGuidOfOlderComment(BC_Issue outIssue)
        {
            uint tempOutCommentId = 0;
            if (outIssue.FindOldestComment(ref tempOutCommentId))
            {
                do
                {
                    if (outIssue.GetCommentByIndex(tempOutCommentId).HasViewPoint())
                    {
                        pComm = outIssue.GetCommentByIndex(tempOutCommentId);
                        sViewpointGuid = pComm.GetViewPointGuid();
                    }
                } while (outIssue.NextOldestComment(ref tempOutCommentId));
            }
        }

        /// <summary>
        /// The form is moved far left for the snapshot and restored afterwards, whether the
        /// snapshot succeeded or not.
        /// </summary>
        private void btnTakeSnapshot_Click(object sender, EventArgs e) {
            // move window out of view to prevent it from showing up in the screenshot
            Point oldFormLocation = this.Location;
            this.Location = new Point(Int32.MinValue + 1, oldFormLocation.Y);

            // Only a successful snapshot marks the viewpoint and snapshot as present and changed.
            // The viewpoint guid is cleared because the new viewpoint has none yet.
            if (TakeSnapshot()) {
                bSnapshotReplaced = false;
                bViewpointPresent = true;
                bSnapshotPresent = true;
                bViewpointChanged = true;
                bSnapshotChanged = true;
                sViewpointGuid = "";
            }
            // Buttons are refreshed even when the snapshot failed.
            SetViewpointButtons();

            this.Location = oldFormLocation;
        }

        /// <summary>
        /// Returns true only when the clipboard held an image and the preview ends up with one. Any
        /// exception returns false. The snapshot flags are left for the caller to set.
        /// </summary>
        private bool PasteClipboardToSnapshot() {
            bool result = false;
            try {
                if (Clipboard.ContainsImage()) {
                    currentImage = Clipboard.GetImage();

                    // resize
                    pictPreview.Image = currentImage;
                    Globals.CropImageToFillPicturebox(ref pictPreview);

                    if (pictPreview.Image != null)
                        result = true;
                }
            }
            catch {
            }
            return result;
        }
    }
}
