/*
 * Manages the main BCF control's recent-file and recent-project lists, project connection and
 * filter restore, the text filter, the enlarged snapshot view and the upkeep of data-table rows.
 * Recent BCF file paths live in Globals.MRUs and recent server projects in Globals.MRUs_Project;
 * each change to either list is written through Globals.SaveSettings and then redrawn into the
 * Open or Connect split-button menus. Selecting a recent project runs SelectProject, which saves
 * pending work, connects through TryToConnectToMRU, copies the stored filters into Globals, checks
 * them with FiltersValid, and writes corrected filters or a renewed refresh token back into the
 * list. When no project can be used, the control falls back to an offline project and resets the
 * issue view. The data-table helpers refill rows in place through the issue-index-to-row map and
 * set publish flags on changed issues.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PRIVIVEX;
using System.Security.Cryptography;
using System.Data.Common;
using System.Runtime.InteropServices;

namespace BCF_Manager
{
    public partial class DlgMain : UserControl
    {
        #region Save Settings
        /// <summary>
        /// Copies the control's position, size and the current widths of the issue grid columns
        /// into Globals, so a later settings save can restore the layout.
        /// </summary>
        private void UpdateSettings()
        {
            //Form
            Globals.iMainScreenPosX = this.Location.X;
            Globals.iMainScreenPosY = this.Location.Y;
            Globals.iMainWindowWidth = base.Width;
            Globals.iMainWindowHeight = base.Height;

            //CheckBox
            Globals.iDgvIssues_HeaderWidth_IssueIndex = dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_NR].Width;
            Globals.iDgvIssues_HeaderWidth_Date = dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_MODIFIEDON].Width;
            Globals.iDgvIssues_HeaderWidth_Title = dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_TITLE].Width;
            Globals.iDgvIssues_HeaderWidth_Status = dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_STATUS].Width;
            Globals.iDgvIssues_HeaderWidth_Assigned = dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_ASSIGNEDTO].Width;
            Globals.iDgvIssues_HeaderWidth_Author = dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_AUTHOR].Width;
            Globals.iDgvIssues_HeaderWidth_Favorites = dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_FAVORITES].Width;
            Globals.iDgvIssues_HeaderWidth_ToPublish = dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_TOPUBLISH].Width;
        }
        #endregion

        #region FormClosing

        /// <summary>
        /// A false result from SaveOnExit(true) cancels the close. Analytics are torn down either
        /// way, but saving the state, setting _isClosing and discarding the data model happen only
        /// when the close goes ahead.
        /// </summary>
        private void DlgMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !SaveOnExit(true);
            SharedAnalytics.TeardownAnalytics();

            if (!e.Cancel)
            {
                DlgMain_FormClosingSaveState(sender, e);
                _isClosing = true;

                Globals.mDataModel.Discard();
            }
        }
        #endregion

        #region Functions
		
        private void tsButtonSmall_Click(object sender, EventArgs e)
        {		
		}


        private void tsButtonLarge_Click(object sender, EventArgs e)
        {
        }
		
        private void SetDialogSizeButtons()
        {				
		}		
        /// <summary>
        /// Shows the snapshot of a viewpoint in a zoom dialog. uint.MaxValue marks "nothing
        /// selected" for both the issue and the comment index. Any failure is passed to
        /// Globals.HandleException rather than thrown.
        /// </summary>
        private void ShowSelectedIssueSnapshotLarge(uint issueIndex, uint commentIndex)
        {
            try
            {
                if (issueIndex != uint.MaxValue)
                {
                    BC_ViewPoint vp = null;
                    //If no comment is selected assume it's the default viewpoint of the topic
                    if (commentIndex != uint.MaxValue)
                    {
                        // If the selected comment has no viewpoint, GetViewPoint yields null and
                        // the code falls through to the topic's default viewpoint below.
                        vp = GetViewPoint(issueIndex, commentIndex);
                    }
                    if (vp == null)
                    {
                        vp = GetDefaultViewPoint(issueIndex);
                    }

                    System.Drawing.Image image = null;
                    bool show = false;
                    if (vp != null)
                    {
                        BC_SnapShot snapshot = null;
                        snapshot = vp.GetSnapShot();
                        if (snapshot != null)
                        {
                            try
                            {
                                // The buffer is sized from GetImageSize before GetImage fills it.
                                // An error while reading or decoding the bytes only suppresses the
                                // dialog and is not reported.
                                uint imageSize = snapshot.GetImageSize();
                                var bytes = new byte[imageSize];
                                snapshot.GetImage(bytes, imageSize);
                                image = Globals.ByteArrayToImage(bytes);
                                show = true;
                            }
                            catch (Exception)
                            {
                                show = false;
                            }
                        }
                    }

                    if (show)
                    {
                        SharedAnalytics.TrackEvent("Issue details", "Show zoom snapshot dialog");

                        var frmZoom = new DlgZoom();
                        frmZoom.ShowForm(image);
                    }
                }
            }
            catch (Exception e)
            {
                Globals.HandleException(e);
            }
        }

        /// <summary>
        /// Enlarges the snapshot for the issue currently shown in the details pane, using whichever
        /// comment is selected there.
        /// </summary>
        private void tsButton_VPLargeView_Click(object sender, EventArgs e)
        {
            ShowSelectedIssueSnapshotLarge(_issueDataIssueIndex, ucIssueDetails.CommentsSelectedCommentIndex);
        }
        #endregion


        #region BCF MRU

        /// <summary>
        /// Rebuilds the Open drop-down from Globals.MRUs and skips empty entries. Tags are counted
        /// over the non-empty entries only, so with MRUs [a, "", b] the items get tags 0 and 1 and
        /// the clear item gets tag 2.
        /// </summary>
        private void Load_MRUs()
        {
            tsSplitButton_Open.DropDownItems.Clear();

            int i = 0;
            for (int m = 0; m < Globals.MRUs.Count; m++)
            {
                if (!string.IsNullOrEmpty(Globals.MRUs[m]))
                {
                    ToolStripItem mru = new ToolStripMenuItem();
                    mru.Text = string.Empty + Globals.MRUs[m];
                    mru.Tag = i;
                    tsSplitButton_Open.DropDownItems.Add(mru);
                    i++;
                }
            }

            // The separator and the clear item are added whenever the list has any entry, even if
            // every entry was empty and no file item was shown.
            if (Globals.MRUs.Count > 0)
            {
                tsSplitButton_Open.DropDownItems.Add(new ToolStripSeparator());

                ToolStripItem clear = new ToolStripMenuItem();
                clear.Text = Localization.GetText(Globals.GUI_CLEAR_MENU);
                clear.Tag = i;
                clear.Image = IconHelper.GetIconWithSuffix("Icon_Delete");

                tsSplitButton_Open.DropDownItems.Add(clear);
            }
        }

        /// <summary>
        /// Moves a file path to the top of the BCF list. With [A, B, C], opening "b" gives [b, A,
        /// B, C], then the case-insensitive duplicate B is removed to give [b, A, C]. An empty path
        /// changes nothing and saves nothing.
        /// </summary>
        private void UpdateMRUs(string sCurrentFileNameFull)
        {
            if (!string.IsNullOrEmpty(sCurrentFileNameFull))
            {
                if (Globals.MRUs.Count == 0)
                {
                    Globals.MRUs.Add(sCurrentFileNameFull);
                }
                else
                {
                    Globals.MRUs.Insert(0, sCurrentFileNameFull);

                    // The search starts at 1 so the entry just inserted is not matched, and it
                    // stops after the first duplicate; only one older copy is removed.
                    for (int j = 1; j < Globals.MRUs.Count; j++)
                    {
                        if (Globals.MRUs[j].ToUpper() == sCurrentFileNameFull.ToUpper())
                        {
                            Globals.MRUs.RemoveAt(j);
                            break;
                        }
                    }

                    // Drops entries from the end until the list fits MAX_MRU, so the oldest paths
                    // go first.
                    while (Globals.MRUs.Count > Globals.MAX_MRU)
                    {
                        Globals.MRUs.RemoveAt(Globals.MRUs.Count - 1);
                    }
                }
                Globals.SaveSettings();
                Load_MRUs();
            }
        }

        #endregion

        #region JaltaTra MRU

        /// <summary>
        /// Opens the recent project at the given list position. -1 returns at once; other
        /// out-of-range values are clamped, so with 5 entries -3 becomes 0 and 12 becomes 4.
        /// </summary>
        public void SelectProjectMRU(int mruIndex)
        {
            Cursor = Cursors.WaitCursor;

            int index = mruIndex;
            if (index == -1)
            {
                return;
            }

            index = (index < 0 ? 0 : (index >= Globals.MRUs_Project.Count ? Globals.MRUs_Project.Count - 1 : index));

            var projectInfo = Globals.MRUs_Project[index];

            SelectProject(projectInfo);

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Looks up a recent project by exact, case-sensitive matches on service and project name,
        /// uses the first match, and returns whether one was found.
        /// </summary>
        public bool SelectProjectMRUbyName(string spaceName, string projectName)
        {
            var foundProject = false;
            Cursor = Cursors.WaitCursor;

            var projectIndex = -1;
            for (var i = 0; i < Globals.MRUs_Project.Count; i++)
            {
                if (Globals.MRUs_Project[i].sService == spaceName && Globals.MRUs_Project[i].sProjectName == projectName)
                {
                    projectIndex = i;
                    foundProject = true;
                    break;
                }
            }

            if (projectIndex > -1)
            {
                SelectProjectMRU(projectIndex);
            }

            return foundProject;
        }

        /// <summary>
        /// Connects to a stored project and restores its filters. Auto-pull is suspended for the
        /// whole run and resumed at the end on every path. Nothing happens unless service, name and
        /// GUID are all set and SaveOnExit(true) lets the current work be left.
        /// </summary>
        private void SelectProject(Globals.ProjectInfo projectInfo, bool useMRU = true)
        {
            SuspendAutoPull(true);

            if (!string.IsNullOrEmpty(projectInfo.sService) &&
                !string.IsNullOrEmpty(projectInfo.sProjectName) &&
                !string.IsNullOrEmpty(projectInfo.sProjectGuid) &&
                SaveOnExit(true))
            {
                ClearAll(false, true);
                Globals.ResetFilters(true);

                // The refresh token is kept before connecting because TryToConnectToMRU may
                // replace it through the ref parameter. The comparison further down needs the old
                // value to tell whether the list entry has to be rewritten.
                var refreshToken = projectInfo.sRefreshToken ?? string.Empty;
                var connectResult = TryToConnectToMRU(ref projectInfo);
                // connectResult is the project's index in the data model on success, -1 when the
                // server has no project with that GUID, or -2 when connecting threw and the error
                // was already reported.
                if (connectResult > -1)
                {
                    // projectMRUindex stays -1 when useMRU is false or when no list entry has the
                    // project's GUID.
                    var projectMRUindex = -1;
                    if (useMRU)
                    {
                        for (var i = 0; i < Globals.MRUs_Project.Count; i++)
                        {
                            if (Globals.MRUs_Project[i].sProjectGuid == projectInfo.sProjectGuid)
                            {
                                projectMRUindex = i;
                                break;
                            }
                        }
                    }

                    //Transfer the mru info to the project
                    Globals.mWS_Params.User_email = projectInfo.sUsername;
                    Globals.mWS_Params.RefreshToken = projectInfo.sRefreshToken;
                    Globals.mWS_Params.WS_URL = projectInfo.sService;

                    Globals.bHideInvisibleForAll = projectInfo.bHideInvisibleForAll;

                    Globals.bShowActive = projectInfo.bShowActive;
                    Globals.bShowResolved = projectInfo.bShowResolved;
                    Globals.bShowClosed = projectInfo.bShowClosed;
                    Globals.bShowToApprove = projectInfo.bShowToApprove;
                    Globals.iFilterMilestoneIndex = projectInfo.iMilestoneFilterIndex;
                    Globals.iFilterLabelIndex = projectInfo.iLabelFilterIndex;
                    Globals.iFilterAreaIndex = projectInfo.iAreaFilterIndex;
                    Globals.iFilterTypeIndex = projectInfo.iTypeFilterIndex;
                    Globals.iFilterCustom1Index = projectInfo.iCustom1FilterIndex;
                    Globals.iFilterCustom2Index = projectInfo.iCustom2FilterIndex;
                    Globals.sFilterAssignedToEmail = projectInfo.sAssignedToFilterEmail;
                    Globals.sFilterCreatedByEmail = projectInfo.sCreatedByFilterEmail;
                    Globals.sFilterApprovalEmail = projectInfo.sApprovalFilterEmail;
                    Globals.iFilterPriorityIdx = projectInfo.iPriorityFilterIdx;
                    Globals.filterPriorityOperator = projectInfo.priorityFilterOperator;
                    Globals.iFilterFavoriteIdx = projectInfo.iFilterFavoriteIdx;
                    Globals.iFilterDeadline = projectInfo.iDeadlineFilter;
                    Globals.filterDeadlineOperator = projectInfo.deadlineFilterOperator;

                    //Check if some filterproperties where invalid (e.g. because they were rerseted by the server).
                    //  if so then keep the original filters
                    if (!FiltersValid(connectResult))
                    {
                        projectInfo.iMilestoneFilterIndex = Globals.iFilterMilestoneIndex;
                        projectInfo.iLabelFilterIndex = Globals.iFilterLabelIndex;
                        projectInfo.iAreaFilterIndex = Globals.iFilterAreaIndex;
                        projectInfo.iTypeFilterIndex = Globals.iFilterTypeIndex;
                        projectInfo.iCustom1FilterIndex = Globals.iFilterCustom1Index;
                        projectInfo.iCustom2FilterIndex = Globals.iFilterCustom2Index;
                        projectInfo.sAssignedToFilterEmail = Globals.sFilterAssignedToEmail;
                        projectInfo.sCreatedByFilterEmail = Globals.sFilterCreatedByEmail;
                        projectInfo.sApprovalFilterEmail = Globals.sFilterApprovalEmail;
                        projectInfo.iPriorityFilterIdx = Globals.iFilterPriorityIdx;
                        projectInfo.priorityFilterOperator = Globals.filterPriorityOperator;
                        projectInfo.iDeadlineFilter = Globals.iFilterDeadline;
                        projectInfo.deadlineFilterOperator = Globals.filterDeadlineOperator;
                        if (useMRU)
                        {
                            Globals.MRUs_Project[projectMRUindex] = projectInfo;
                        }
                    }
                    if (useMRU && refreshToken != projectInfo.sRefreshToken)
                    {
                        //The connectToProject updated the token, so we need to update the mru too
                        Globals.MRUs_Project[projectMRUindex] = projectInfo;
                    }

                    Globals.mWS_Params.IsEnabled = true;

                    //Set Issue Selection Filter
                    Globals.SetIssueSelectionFilter(Globals.GetMyUserGuid(Globals.mDataModel.GetProjectByIndex((uint)connectResult), Globals.mWS_Params.User_email) == Globals.sFilterAssignedToEmail, Globals.bShowActive, Globals.bShowResolved, Globals.bShowClosed, Globals.bShowToApprove);

                    Globals.SaveSettings();

                    SetListColumnHeaders(true);

                    Globals.sCurrentProjectGuid = projectInfo.sProjectGuid;
                    Globals.sCurrentSpace = projectInfo.sService;

                    if (useMRU)
                    {
                        // Moves the used entry to the top of the recent list. The menu is rebuilt
                        // even when useMRU is false.
                        UpdateMRUsProject(projectMRUindex);
                    }
                    Load_MRUsProject();

                    iSelectedProjectIndex = connectResult;

                    ProjectSelectionChange(connectResult);

                    SetFavoritesVisibility(true);

                    // Runs last, after the project index, filters, column headers and favorites
                    // have been set up.
                    commandFactory.GetConnectToProjectCommand(this).Execute();
                }
                else
                {
                    // -2 means TryToConnectToMRU already reported the error, so only a
                    // project-not-found result (-1) shows a message here. The cursor is set to
                    // default while the box is open and then restored.
                    if (connectResult != -2)
                    {
                        var cursor = Cursor; //save current cursor position and resotre it after showing the error
                        Cursor = Cursors.Default;
                        if (!_robotModeActive)
                        {
                            MessageBox.Show(Localization.GetText(Globals.ERROR_TEXT_COULD_NOT_OPEN_PROJECT, projectInfo.sProjectName, projectInfo.sService), "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        Cursor = cursor;
                    }
                    // On failure the control falls back to an offline project and refreshes the
                    // issue list and buttons for it.
                    CreateOfflineProject(false);
                    RegenerateIssueDataTable();
                    RefreshIssueView(true);
                    DisableButtonsForIssueData();
                    InitializeIssueColumnCustomization(GetActiveProject());
                }
            }
            ResumeAutoPull();
        }

        /// <summary>
        /// Checks if the current filter effects are valid based on the current filter state
        /// If the filter was invalid then the filter gets reset to its default value.
        /// </summary>
        private bool FiltersValid(int iProjectIndex)
        {
            // A filter that cannot be checked, because the lookup throws, counts as invalid and is
            // reset.
            var bAllFiltersValid = true;
            var projectFromModel = Globals.mDataModel.GetProjectByIndex((uint)iProjectIndex);
            //Try to check the filters on the current project (maybe an update has been done).
            //The filters won't be changed if there is a problem
            BC_Project currentProject = null;
            try
            {
                currentProject = Globals.mDataModel.GetActiveProject();
            }
            catch (Exception)
            {
            }
            BC_Project project = null;
            // If the model's active project has the same id as the connected one, that instance is
            // checked instead, so the filter checks use the active project object.
            if (currentProject != null && projectFromModel.GetId() == currentProject.GetId())
            {
                project = currentProject;
            }
            else
            {
                project = projectFromModel;
            }
            //filter milestone
            if (Globals.iFilterMilestoneIndex > -1)
            {
                var bDoReset = true;
                try
                {
                    if (project.GetMilestoneActiveByIndex((uint)Globals.iFilterMilestoneIndex))
                    {
                        bDoReset = false;
                    }
                }
                catch (Exception)
                {
                }
                if (bDoReset)
                {
                    Globals.iFilterMilestoneIndex = -1;
                    bAllFiltersValid = false;
                }
            }
            //filter label
            if (Globals.iFilterLabelIndex > -1)
            {
                var bDoReset = true;
                try
                {
                    if (project.GetIssueLabelActiveByIndex((uint)Globals.iFilterLabelIndex))
                    {
                        bDoReset = false;
                    }
                }
                catch (Exception)
                {
                }
                if (bDoReset)
                {
                    Globals.iFilterLabelIndex = -1;
                    bAllFiltersValid = false;
                }
            }
            //filter area
            if (Globals.iFilterAreaIndex > -1)
            {
                var bDoReset = true;
                try
                {
                    if (project.GetAreaActiveByIndex((uint)Globals.iFilterAreaIndex))
                    {
                        bDoReset = false;
                    }
                }
                catch (Exception)
                {
                }
                if (bDoReset)
                {
                    Globals.iFilterAreaIndex = -1;
                    bAllFiltersValid = false;
                }
            }
            //filter type
            if (Globals.iFilterTypeIndex > -1)
            {
                var bDoReset = true;
                try
                {
                    if (project.GetIssueTypeActiveByIndex((uint)Globals.iFilterTypeIndex))
                    {
                        bDoReset = false;
                    }
                }
                catch (Exception)
                {
                }
                if (bDoReset)
                {
                    Globals.iFilterTypeIndex = -1;
                    bAllFiltersValid = false;
                }
            }
            //filter custom1
            if (Globals.iFilterCustom1Index > -1)
            {
                var bDoReset = true;
                try
                {
                    var field = project.GetFieldById(BC_FieldId.fieldIdCustomSelect1);
                    var options = field.GetNumberOfOptions();
                    var nFilterIndex = (uint)Globals.iFilterCustom1Index;
                    // An index equal to or above the option count fails, and the filter is reset.
                    // Index 0 is kept whenever it is in range, even if that option is inactive.
                    if (options > nFilterIndex)
                    {
                        if (field.GetOptionByIndex(nFilterIndex).IsActive() || Globals.iFilterCustom1Index == 0)
                        {
                            bDoReset = false;
                        }
                    }
                }
                catch (Exception)
                {
                }
                if (bDoReset)
                {
                    Globals.iFilterCustom1Index = -1;
                    bAllFiltersValid = false;
                }
            }
            //filter custom2
            if (Globals.iFilterCustom2Index > -1)
            {
                var bDoReset = true;
                try
                {
                    var field = project.GetFieldById(BC_FieldId.fieldIdCustomSelect2);
                    var options = field.GetNumberOfOptions();
                    var nFilterIndex = (uint)Globals.iFilterCustom2Index;
                    if (options > nFilterIndex)
                    {
                        if (field.GetOptionByIndex(nFilterIndex).IsActive() || Globals.iFilterCustom2Index == 0)
                        {
                            bDoReset = false;
                        }
                    }
                }
                catch (Exception)
                {
                }
                if (bDoReset)
                {
                    Globals.iFilterCustom2Index = -1;
                    bAllFiltersValid = false;
                }
            }
            //filter assigned user
            if (!string.IsNullOrEmpty(Globals.sFilterAssignedToEmail))
            {
                try
                {
                    // The UNASSIGNED marker is not looked up as a user, so it always stays valid.
                    // For real emails, GetUserName throwing is what marks the filter invalid.
                    if (Globals.sFilterAssignedToEmail != Globals.UNASSIGNED)
                    {
                        Globals.GetUserName(project, Globals.sFilterAssignedToEmail, true);
                    }
                }
                catch (Exception)
                {
                    Globals.sFilterAssignedToEmail = string.Empty;
                    bAllFiltersValid = false;
                }
            }
            //filter created by user
            if (!string.IsNullOrEmpty(Globals.sFilterCreatedByEmail))
            {
                try
                {
                    Globals.GetUserName(project, Globals.sFilterCreatedByEmail, true);
                }
                catch (Exception)
                {
                    Globals.sFilterCreatedByEmail = string.Empty;
                    bAllFiltersValid = false;
                }
            }
            //filter approval state user
            if (!string.IsNullOrEmpty(Globals.sFilterApprovalEmail))
            {
                try
                {
                    Globals.GetUserName(project, Globals.sFilterApprovalEmail, true);
                }
                catch (Exception)
                {
                    Globals.sFilterApprovalEmail = string.Empty;
                    bAllFiltersValid = false;
                }
            }
            //filter priority
            if (Globals.iFilterPriorityIdx > -1)
            {
                var bDoReset = true;
                try
                {
                    if (project.GetIssuePriorityActiveByIndex((uint)Globals.iFilterPriorityIdx))
                    {
                        bDoReset = false;
                    }
                }
                catch (Exception e)
                {
                    Globals.HandleException(e);
                }
                if (bDoReset)
                {
                    Globals.iFilterPriorityIdx = -1;
                    bAllFiltersValid = false;
                }
            }

            return bAllFiltersValid;
        }

        /// <summary>
        /// Reconnects to a stored project's service and finds the project by GUID. Returns the
        /// model index, -1 if the project is absent, or -2 if any step throws. The model is
        /// discarded first, so any earlier connection is dropped before the new one is made.
        /// </summary>
        private int TryToConnectToMRU(ref Globals.ProjectInfo MRU_Project)
        {
            var result = -1;
            var currentCursor = Cursor.Current;
            try
            {
                Globals.mDataModel.Discard();
                Globals.ApplyProxySettings();
                Globals.mDataModel.SetConnectData("", BC_ConnectMode.connectModeBcfApiAuto);

                // The normal cursor is shown while connecting, and afterwards the application main
                // window is brought back to the foreground.
                Cursor.Current = Cursors.Default;
                var refreshToken = MRU_Project.sRefreshToken ?? string.Empty;
                Globals.mDataModel.Connect(MRU_Project.sService, refreshToken, false);
                WindowsNative.SetForegroundWindow(App_Interface.GetApplicationMainWindowHandle());
                // The renewed token is written back only when a token was supplied. An empty or
                // whitespace token leaves MRU_Project.sRefreshToken unchanged even if the model
                // now holds one.
                if (!string.IsNullOrWhiteSpace(refreshToken))
                {
                    var updatedRefreshToken = Globals.mDataModel.GetRefreshToken() ?? string.Empty;
                    if (updatedRefreshToken != refreshToken)
                    {
                        MRU_Project.sRefreshToken = updatedRefreshToken;
                    }
                }

                var numProjects = Globals.mDataModel.GetNumberOfProjects();
                if (numProjects > 0)
                {
                    for (uint p = 0; p < numProjects; p++)
                    {
                        if (Globals.mDataModel.GetProjectByIndex(p).GetId() == MRU_Project.sProjectGuid)
                        {
                            result = (int)p;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Globals.HandleException(e);
                // A cancelled sign-in (BC_ERROR_WEBVIEW_CANCELED) is still passed to
                // HandleException, but no message box is shown for it. Every other code gets a
                // translated message unless robot mode is active.
                if (Globals.Get_BC_ExceptionCode(e.Message) != Globals.BC_ERROR_WEBVIEW_CANCELED)
                {
                    var strError = Globals.Handle__BC_Exception(e.Message, MRU_Project.sService);
                    if (!_robotModeActive)
                    {
                        MessageBox.Show(strError, "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                result = -2;
            }
            // The cursor captured at entry is restored on both the success and the exception path.
            Cursor.Current = currentCursor;

            return result;
        }

        /// <summary>
        /// Returns the refresh token of the first non-BCF-API entry with the same service and user
        /// that has one, or an empty string.
        /// </summary>
        private string GetRefreshTokenFromProjectMRUs(string sSpace, string sUserName)
        {
            // Loop through the MRUs_Project and find the refresh tokens of the connections with the same server and username
            var sRefreshToken = string.Empty;  
            foreach (var pi in Globals.MRUs_Project)
            {
                if (pi.sUsername == sUserName && pi.sService == sSpace && !pi.bIsBcfApiService && !string.IsNullOrEmpty(pi.sRefreshToken))
                {
                    sRefreshToken = pi.sRefreshToken;
                    break;
                }
            }
            return sRefreshToken;
        }

        /// <summary>
        /// Same search as the refresh-token lookup, but over BCF-API entries and their session ids.
        /// </summary>
        private string GetSessionIdFromProjectMRUs(string sSpace, string sUserName)
        {
            // Loop through the MRUs_Project and find the session IDs of the connections with the same server and username
            var sSessionId = string.Empty;  
            foreach (var pi in Globals.MRUs_Project)
            {
                if (pi.sUsername == sUserName && pi.sService == sSpace && pi.bIsBcfApiService && !string.IsNullOrEmpty(pi.sSessionId))
                {
                    sSessionId = pi.sSessionId;
                    break;
                }
            }
            return sSessionId;
        }

        /// <summary>
        /// Puts a newly connected project at the top of the project list. The credential lookups
        /// run before the insert, so the new entry never matches itself. A null GUID adds nothing
        /// and saves nothing.
        /// </summary>
        private void AddToProjectMRUs(Globals.ProjectInfo piMRU)
        {
            if (piMRU.sProjectGuid != null)
            {
                if (piMRU.bIsBcfApiService)
                {
                    // When no other entry for the same service and user holds a session id, the
                    // new entry's session id is cleared. Its refresh token is left as supplied.
                    if (string.IsNullOrEmpty(GetSessionIdFromProjectMRUs(piMRU.sService, piMRU.sUsername)))
                    {
                        piMRU.sSessionId = string.Empty;
                    }
                    // Don't use the refreshtoken from the MRU list because that can lead to an inconsistency issue of the extension-app tokens
                    // And don't completely remove the refreshtoken, we need to calculate the PKCE challengecode at plugin startup to be able to prove
                    //  identity later on when connecting..
                    // The fallback mechanism is disabled in a circumstance where only a challenge code is provided and we're unable
                    //  to receive an authorization code. In such circumstances, returning to the login process would mistakenly
                    //  dispatch the previously calculated refresh token instead of a challenge code.
                }
                else
                {
                    // Find the refresh token from the existing MRU list and store this one in the project:
                    if (string.IsNullOrEmpty(piMRU.sRefreshToken))
                    {
                        piMRU.sRefreshToken = GetRefreshTokenFromProjectMRUs(piMRU.sService, piMRU.sUsername);
                    }
                }

                Globals.MRUs_Project.Insert(0, piMRU);

                // Remove older MRUs to the same project
                var i = 1;
                while (i < Globals.MRUs_Project.Count)
                {
                    if ((Globals.MRUs_Project[i].sProjectGuid == piMRU.sProjectGuid) &&
                        (Globals.MRUs_Project[i].sService == piMRU.sService))
                    {
                        Globals.MRUs_Project.RemoveAt(i);
                        continue;
                    }
                    i++;
                }

                while (Globals.MRUs_Project.Count > Globals.MAX_MRU_PROJECT)
                {
                    Globals.MRUs_Project.RemoveAt(Globals.MRUs_Project.Count - 1);
                }
                Globals.SaveSettings();
            }
        }

        /// <summary>
        /// Moves the entry at iProject to the top. Index 0 is already there and -1 means not found,
        /// so only values above 0 do anything. For [A, B, C] with iProject 2 the list becomes [C,
        /// A, B, C], then the old C is removed to give [C, A, B].
        /// </summary>
        private void UpdateMRUsProject(int iProject)
        {
            if (iProject > 0)
            {
                var piCurrent = Globals.MRUs_Project[iProject];
                if (Globals.MRUs_Project.Count == 0)
                {
                    Globals.MRUs_Project.Add(piCurrent);
                }
                else
                {
                    Globals.MRUs_Project.Insert(0, piCurrent);

                    // Remove older MRUs to the same project
                    var i = 1;
                    while (i < Globals.MRUs_Project.Count)
                    {
                        if ((Globals.MRUs_Project[i].sProjectGuid == piCurrent.sProjectGuid) &&
                            (Globals.MRUs_Project[i].sService == piCurrent.sService))
                        {
                            Globals.MRUs_Project.RemoveAt(i);
                            continue;
                        }
                        i++;
                    }

                    while (Globals.MRUs_Project.Count > Globals.MAX_MRU_PROJECT)
                    {
                        Globals.MRUs_Project.RemoveAt(Globals.MRUs_Project.Count - 1);
                    }
                }
                Globals.SaveSettings();
            }
        }

        /// <summary>
        /// Copies the show-closed, to-approve and hide flags and the index filters from the given
        /// project into each stored entry with the same GUID and service, and moves that entry to
        /// the top. Email, priority, deadline, active and resolved filters are not copied here.
        /// Settings are saved only if some entry matched.
        /// </summary>
        private void UpdateMRUsProjectFilter(Globals.ProjectInfo piMRUcurrent)
        {
            var bFilterChanged = false;

            for (int i = 0; i < Globals.MRUs_Project.Count; i++)
            {
                var project = Globals.MRUs_Project[i];
                if ((project.sProjectGuid == piMRUcurrent.sProjectGuid) &&
                    (project.sService == piMRUcurrent.sService))
                {
                    project.bShowClosed = piMRUcurrent.bShowClosed;
                    project.bShowToApprove = piMRUcurrent.bShowToApprove;
                    project.bHideInvisibleForAll = piMRUcurrent.bHideInvisibleForAll;
                    project.iMilestoneFilterIndex = piMRUcurrent.iMilestoneFilterIndex;
                    project.iLabelFilterIndex = piMRUcurrent.iLabelFilterIndex;
                    project.iAreaFilterIndex = piMRUcurrent.iAreaFilterIndex;
                    project.iTypeFilterIndex = piMRUcurrent.iTypeFilterIndex;
                    project.iCustom1FilterIndex = piMRUcurrent.iCustom1FilterIndex;
                    project.iCustom2FilterIndex = piMRUcurrent.iCustom2FilterIndex;
                    Globals.MRUs_Project.RemoveAt(i);
                    Globals.MRUs_Project.Insert(0, project);
                    bFilterChanged = true;
                }
            }

            if (bFilterChanged)
            {
                Globals.SaveSettings();
            }
        }

        /// <summary>
        /// Rebuilds the Connect drop-down with at most MAX_MRU_PROJECT entries. Each item's Tag is
        /// its index in MRUs_Project, so a click can be passed straight to SelectProjectMRU.
        /// </summary>
        private void Load_MRUsProject()
        {
            tsSplitButton_Connect.DropDownItems.Clear();

            //Make sure to use theindices as stored in the array:
            for (int j = 0; j < Globals.MRUs_Project.Count && j < Globals.MAX_MRU_PROJECT; j++)
            {
                string sService = Globals.MRUs_Project[j].sService;
                ShortService(ref sService);
                sService = sService + " - " + Globals.MRUs_Project[j].sProjectName;
                ToolStripItem mru_project = new ToolStripMenuItem();
                mru_project.Text = sService;
                mru_project.Tag = j;
                tsSplitButton_Connect.DropDownItems.Add(mru_project);
            }

            if (tsSplitButton_Connect.DropDownItems.Count > 0)
            {
                tsSplitButton_Connect.DropDownItems.Add(new ToolStripSeparator());

                ToolStripItem clear = new ToolStripMenuItem();
                clear.Text = Localization.GetText(Globals.GUI_CLEAR_MENU);
                // The clear item's tag is the item count before it is added. With 3 projects, 3
                // items plus the separator give a tag of 4.
                clear.Tag = tsSplitButton_Connect.DropDownItems.Count;
                clear.Image = IconHelper.GetIconWithSuffix("Icon_Delete");

                tsSplitButton_Connect.DropDownItems.Add(clear);
            }
        }

        /// <summary>
        /// Builds the same "service - project" labels as the Connect menu, but without the
        /// MAX_MRU_PROJECT cap.
        /// </summary>
        private List<string> GetProjectMruList()
        {
            var mruList = new List<string>();

            for (int j = 0; j < Globals.MRUs_Project.Count; j++)
            {
                string sService = Globals.MRUs_Project[j].sService;
                ShortService(ref sService);
                sService = sService + " - " + Globals.MRUs_Project[j].sProjectName;
                mruList.Add(sService);
            }

            return mruList;
        }

        /// <summary>
        /// Empties the project list, persists the change and redraws the menu, in that order, so
        /// the menu shows what was saved.
        /// </summary>
        private void ClearProjectMrus()
        {
            Globals.MRUs_Project.Clear();
            Globals.SaveSettings();

            Load_MRUsProject();
        }

        /// <summary>
        /// Returns the non-empty BCF paths in list order, matching the file items shown by
        /// Load_MRUs.
        /// </summary>
        private List<string> GetBcfMruList()
        {
            var mruList = new List<string>();

            for (int m = 0; m < Globals.MRUs.Count; m++)
            {
                if (!string.IsNullOrEmpty(Globals.MRUs[m]))
                {
                    mruList.Add(string.Empty + Globals.MRUs[m]);
                }
            }

            return mruList;
        }
        
        /// <summary>
        /// Empties the BCF list, persists it and rebuilds the Open menu.
        /// </summary>
        private void ClearBcfMrus()
        {
            Globals.MRUs.Clear();
            Globals.SaveSettings();

            Load_MRUs();
        }

        /// <summary>
        /// Strips the standard JaltaTra URL suffix for display, and only when the service is
        /// longer than that suffix. A service equal to the suffix is left whole.
        /// </summary>
        private void ShortService(ref string sService)
        {
            // For example, with a 10-character suffix and a 25-character service that ends in it,
            // only the first 15 characters are kept. The ending is compared case-sensitively.
            string sStandardName = Globals.JALTATRA_URL;
            var nLen = sService.Length;
            var nLenStandardName = sStandardName.Length;
            if (nLen > nLenStandardName)
            {
                if (sService.Substring(nLen - nLenStandardName, nLenStandardName) == sStandardName)
                {
                    sService = sService.Substring(0, nLen - nLenStandardName);
                }
            }
        }
        #endregion
        #region Data Pull

        private void tsButton_EditIssue_Click(object sender, EventArgs e)
        {
            EditSelectedIssues();
        }
        #endregion
        #region Issue filtering
        private void tsTextBox_DisplayFilter_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                SharedAnalytics.TrackEvent("Issue filter", "Search");
                SetFilterText(tsTextBox_DisplayFilter.Text);
            }
        }

        /// <summary>
        /// Applies a search text and rebuilds the issue list. bFilterOnText is true only while the
        /// table is regenerated with a non-empty text and is cleared again afterwards. Auto-pull is
        /// paused for the whole run.
        /// </summary>
        private void SetFilterText(string text)
        {
            Cursor = Cursors.WaitCursor;
            SuspendAutoPull(true);
            {
                FilterText = text;
                if (!string.IsNullOrEmpty(text))
                {
                    bFilterOnText = true;
                }
                GetFocusedIssueIndex();
                RegenerateIssueDataTable();

                // After sorting, the first row is focused and selected before the view and details
                // refresh, so the details pane shows a row that is in the filtered list.
                SortIssues();
                FocusOnItemByItemIndex(0); 
                SelectItemByItemIndex(0);
                RefreshIssueView(true);
                ShowIssueData(true);

                // Focus goes back to the search box only when it is visible, so the user can keep
                // typing.
                if (tsTextBox_DisplayFilter.Visible) 
                {
                    tsTextBox_DisplayFilter.Focus();
                }
            }
            bFilterOnText = false;
            ResumeAutoPull();
            Cursor = Cursors.Default;
        }
        #endregion

        #region Menubar clicks
        private void tsDropDownButton_Misc_Settings_Click(object sender, EventArgs e)
        {
            App_Interface.InvokeSettingsCommand();
        }

        #endregion

        #region Connection
        /// <summary>
        /// Shows the connect dialog, which updates the data model and iSelectedProjectIndex through
        /// ref parameters and receives ClearAll, SaveOnExit and CreateOfflineProject as callbacks.
        /// On OK the project list is updated. Only the full dialog also changes the selected
        /// project and column headers.
        /// </summary>
        private bool ShowConnectionDialog(Globals.ConnectingType connectingType = Globals.ConnectingType.Manual, bool miniDialogVersion = false, Globals.ProjectInfo projectInfo = default(Globals.ProjectInfo))
        {
            var dlg = new DlgConnect(miniDialogVersion);
            var result = dlg.ShowForm(ref Globals.mDataModel, ref iSelectedProjectIndex, connectingType, projectInfo, ClearAll, SaveOnExit, CreateOfflineProject);
            if (result == DialogResult.OK)
            {
                if (!miniDialogVersion)
                {
                    HandleProjectMRUs();
                    ProjectSelectionChange(iSelectedProjectIndex);
                    SetListColumnHeaders(true);
                }
                else
                {
                    HandleProjectMRUs();
                }

                return true;
            }
            else
            {
                //Create offline project
                if (dlg.ConnectWasCalled && !Globals.mWS_Params.IsEnabled)
                {
                    CreateOfflineProject(false);
                    RegenerateIssueDataTable();
                    RefreshIssueView(true);
                    DisableButtonsForIssueData();
                    InitializeIssueColumnCustomization(GetActiveProject());
                }
            }

            return false;
        }
        #endregion

        #region Info
        private void tsDropDownButton_Misc_Info_Click(object sender, EventArgs e)
        {
            SharedAnalytics.TrackEvent("Miscellaneous", "Info");

            var dlg = new DlgInfo();
            dlg.ShowForm(Globals.mDataModel);
        }
        #endregion

        #region DataTable Helpers

        /// <summary>
        /// Marks an issue for publishing only when it has unsaved changes. A null issue is ignored.
        /// </summary>
        private void MarkIssueChanged(BC_Issue issue)
        {
            //This function is to be called when an issue was changed and the publish flag should then be set
            if (issue != null && issue.HasChanges())
            {
                issue.IncludeInPublish(true);
            }
        }

        private void MarkIssuesChanged(List<BC_Issue> issues)
        {
            //This function is to be called when an issue was changed and the publish flag should then be set
            foreach (var issue in issues)
            {
                if (issue != null && issue.HasChanges())
                {
                    issue.IncludeInPublish(true);
                }
            }
        }

        /// <summary>
        /// Clears the recorded publish problem of each changed issue, keyed by GUID. Unchanged and
        /// null issues keep their entries.
        /// </summary>
        private void MarkIssuesProblemFree(List<BC_Issue> issues)
        {
            foreach (var issue in issues)
            {
                //Because not possible to call markissue changed for mass updates.
                if (issue != null && issue.HasChanges() && publishIssueProblems.ContainsKey(issue.GetGuid()))
                {
                    publishIssueProblems.Remove(issue.GetGuid());
                }
            }
        }

        /// <summary>
        /// Creates a new row, fills it from the issue and appends it. This helper does not update
        /// _dictIssueIndexToItemIndex.
        /// </summary>
        private void AddIssueToDataTable(BC_Issue issue, uint issueIndex)
        {
            var dr = dataTable.NewRow();
            FillDataRow(dr, issue, issueIndex);
            dataTable.Rows.Add(dr);
        }

        /// <summary>
        /// Refills the row mapped to the issue index in place. If the index has no row in the map,
        /// the call does nothing.
        /// </summary>
        private void UpdateIssueInDataTable(BC_Issue issue, uint issueIndex)
        {
            if (_dictIssueIndexToItemIndex.ContainsKey(issueIndex))
            {
                var dr = dataTable.Rows[_dictIssueIndexToItemIndex[issueIndex]];
                FillDataRow(dr, issue, issueIndex);
            }
        }
        /// <summary>
        /// issues and issueIndices are read in parallel by position, so issueIndices must be at
        /// least as long as issues. Only changed issues with a mapped row are refilled and get
        /// their icons updated.
        /// </summary>
        private void UpdateIssuesInDataTable(List<BC_Issue> issues, List<uint> issueIndices)
        {
            var count = issues.Count;
            for (var i = 0; i < count; i++)
            {
                if (issues[i] != null && issues[i].HasChanges())
                {
                    if (_dictIssueIndexToItemIndex.ContainsKey(issueIndices[i]))
                    {
                        var dr = dataTable.Rows[_dictIssueIndexToItemIndex[issueIndices[i]]];
                        FillDataRow(dr, issues[i], issueIndices[i]);
                        UpdateIcons(issues[i], dr);
                    }
                }
            }
        }
        #endregion
    }
}
