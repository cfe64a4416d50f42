/*
 * Modal dialog that lets the user enter a service address, sign in, pick one project from the
 * returned list and adjust the issue filters for it. ShowForm is the entry point: it seeds the
 * address combo from the connect MRU list and runs the dialog. On OK it copies the dialog's
 * working filter fields into Globals and returns the chosen project index through its ref
 * argument. The Connect button toggles between connecting and FullDisconnect; a successful connect
 * fills lvProjects through ConnectAndLoadProjectList and LoadProjectList, and each selection
 * change reloads the working filters from the project MRU entry matching the project guid and
 * address. Shared state lives mostly in Globals (settings, MRU lists, data model, current project
 * info), plus _spaceName and bIsConnected, which decide whether the shown list still matches the
 * typed address.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using PRIVIVEX;

namespace BCF_Manager
{
    internal partial class DlgConnect : System.Windows.Forms.Form
    {
        /// <summary>
        /// Signature of the caller's reset callback; LoadProjectList invokes it as (true, true)
        /// before filling the list on a first connect.
        /// </summary>
        public delegate void ClearAll(bool refreshDialog, bool deleteUnzipDir);
        /// <summary>
        /// Signature of the callback that FullDisconnect prefers over Disconnect; it receives the
        /// boolean returned by mSaveOnExit.
        /// </summary>
        public delegate void CreateOfflineProjectDelegate(bool saveOnExit);
        /// <summary>
        /// Signature of the save prompt; Connect goes on only when it returns true, and
        /// FullDisconnect forwards its result to CreateOfflineProject.
        /// </summary>
        public delegate bool SaveOnExit(bool showCancelButton = true);
        public CreateOfflineProjectDelegate CreateOfflineProject { get; set; }
        /// <summary>
        /// Connection and project source taken from ShowForm's dataModel argument. It is discarded
        /// and reconnected on each connect attempt, and its list order defines the uint indices
        /// stored in each list row's Tag.
        /// </summary>
        private BC_ProjectManager projectManager;
        /// <summary>
        /// Index into projectManager's project list, not into lvProjects rows; -1 until a row is
        /// selected. It keeps its last value when the selection becomes empty.
        /// </summary>
        private int mSelectedProject = -1;
        private string sCurrentProjectName = "";
        /// <summary>
        /// Guid of the selected project, or empty when none; LoadFiltersettingsFromSelectedProject
        /// matches it against the project MRU entries.
        /// </summary>
        private string sCurrentProjectGuid = "";
        /// <summary>
        /// Set as soon as a connect attempt starts, whether or not it succeeds; ShowForm reads it
        /// on Cancel to decide whether to disconnect.
        /// </summary>
        private bool bConnectWasCalled;
        public bool ConnectWasCalled => bConnectWasCalled;
        private bool _isBcfApiService;
        /// <summary>
        /// Trimmed, lower-cased address of the last connect attempt or list load; SetConnectButton
        /// compares the combo text with it to tell whether the shown list still belongs to the
        /// typed address.
        /// </summary>
        private string _spaceName = "";
        private string _sessionId = "";
        /// <summary>
        /// Becomes true only after a connect whose result code is 0; decides whether the Connect
        /// button connects or disconnects.
        /// </summary>
        private bool bIsConnected;
        /// <summary>
        /// Working copies of the filter settings. They are loaded from Globals or from the project
        /// MRU, edited through the filter dialog, and written back to Globals only on OK. -1, empty
        /// strings and 0 are the defaults LoadFiltersettingsFromSelectedProject resets to.
        /// </summary>
        private bool bHideInvisibleForAll;
        private bool bShowActive;
        private bool bShowResolved;
        private bool bShowClosed;
        private bool bShowToApprove;
        private int iFilterMilestoneIndex = -1;
        private int iFilterLabelIndex = -1;
        private int iFilterAreaIndex = -1;
        private int iFilterTypeIndex = -1;
        private int iFilterCustom1Index = -1;
        private int iFilterCustom2Index = -1;
        String sFilterAssignedToEmail = "";
        String sFilterCreatedByEmail = "";
        String sFilterApprovalEmail = "";
        int iFilterPriorityIdx = -1;
        int iFilterDeadline = 0;
        OperatorType filterPriorityOperator = OperatorType.Equals;
        OperatorType filterDeadlineOperator = OperatorType.LessThanOrEquals;
        /// <summary>
        /// Decides in ShowForm how the address combo is seeded and, in Connect, whether the
        /// previously connected project is selected again.
        /// </summary>
        private Globals.ConnectingType eConnectingType;
        private Globals.ProjectInfo previouslyConnectedProject;
        private ClearAll mClearAll;
        private SaveOnExit mSaveOnExit;

        /// <summary>
        /// InitializeComponent must run first because every later step touches its controls. The
        /// Connect button gets a provisional caption before translation, the filter button gets its
        /// DPI-aware icon, and the single list column is sized to the list width.
        /// </summary>
        public DlgConnect(bool miniDialogVersion = false)
        {
            InitializeComponent();
            InitButtonsSize();
            TranslateCaptions();

            IconHelper.SetupDpiIcons(
            [
                new IconButton(btnFilter, "Icon_Filter")
            ]);

            lvProjects_SizeChanged(lvProjects, EventArgs.Empty);
        }

        /// <summary>
        /// Besides the captions, the address combo gets a cue text shown while it is empty. Setting
        /// btnConnect here replaces the caption chosen by InitButtonsSize with the Connect caption.
        /// </summary>
        public void TranslateCaptions()
        {
            Text = "JaltaTra BCF Manager - " + Localization.GetText(Globals.GUI_CONNECT2);
            lblService.Text = Localization.GetText(Globals.GUI_LBL_SPACE_URL);
            lblProject.Text = Localization.GetText(Globals.GUI_LBL_PROJECT);
            btnConnect.Text = Localization.GetText(Globals.GUI_CONNECT);
            btnCancel.Text = Localization.GetText(Globals.GUI_CANCEL);
            btnOK.Text = Localization.GetText(Globals.GUI_OK);
            linkSwitchUser.Text = Localization.GetText(Globals.GUI_LBL_SWITCH_USER);
            WindowsNative.SetComboBoxCue(cmb_WS, Localization.GetText(Globals.GUI_LBL_SPACE_URL_CUE));
        }

        /// <summary>
        /// selectedProjectIndex is read to decide whether the current Globals filters are kept. On
        /// OK it receives mSelectedProject; on Cancel after a connect attempt it becomes -1 and the
        /// session is dropped. dataModel is stored but never reassigned here.
        /// </summary>
        public DialogResult ShowForm(ref BC_ProjectManager dataModel, ref int selectedProjectIndex, Globals.ConnectingType connectingType,
            Globals.ProjectInfo projectInfo, ClearAll dlgtClearAll = null, SaveOnExit dlgtSaveOnExit = null, CreateOfflineProjectDelegate dlgtCreateOfflineProject = null)
        {
            mClearAll = dlgtClearAll;
            mSaveOnExit = dlgtSaveOnExit;
            CreateOfflineProject = dlgtCreateOfflineProject;

            eConnectingType = connectingType;
            previouslyConnectedProject = projectInfo;
            // Each run starts disconnected: the list is empty and disabled, and OK, filter, user
            // label and switch link are off, whatever an earlier run left behind.
            btnFilter.Enabled = false;
            lblFilterInfo.Visible = false;
            projectManager = dataModel;
            lvProjects.Items.Clear();
            lvProjects.Enabled = false;
            btnOK.Enabled = false;
            bConnectWasCalled = false;
            bIsConnected = false;
            lblCurrentUser.Enabled = false;
            linkSwitchUser.Enabled = false;

            // Settings and MRU lists must be read before Load_MRUs copies the connect MRU
            // addresses into the combo.
            Globals.ReadSettings();
            Load_MRUs();

            if (eConnectingType == Globals.ConnectingType.Mru)
            {
                var isEqual = new Func<int, bool>(ii => ((string)cmb_WS.Items[ii]).Equals(projectInfo.sService, StringComparison.CurrentCultureIgnoreCase));
                // Range starts at 1 so that FirstOrDefault's default 0 can mean "not found". With
                // items [a, b] and sService "B", i = 2 matches and itemIndex = 1. With no match
                // FirstOrDefault gives 0 and itemIndex = -1, so the address is typed into the
                // combo instead.
                var itemIndex = Enumerable.Range(1, cmb_WS.Items.Count).FirstOrDefault(i => isEqual(i - 1)) - 1;
                if (itemIndex >= 0)
                {
                    cmb_WS.SelectedIndex = itemIndex;
                }
                else
                {
                    cmb_WS.Text = projectInfo.sService;
                }
            }
            else
            {
                // For other connecting types the combo shows the most recent address, or stays
                // empty when the connect MRU has no entries.
                cmb_WS.Text = (Globals.MRUs_Connect.Count > 0) ? Globals.MRUs_Connect[0].sService : "";
                if (Globals.MRUs_Connect.Count > 0) cmb_WS.SelectedIndex = 0;
            }
            // Enables Connect only for a non-blank address and clears the project list when the
            // address differs from _spaceName.
            SetConnectButton();

            // With the service enabled and a project already chosen, the dialog starts from the
            // filters currently in Globals; otherwise the Globals filters are reset. A later list
            // load replaces the working copies from the project MRU.
            if (Globals.mWS_Params.IsEnabled && selectedProjectIndex != -1)
            {
                bHideInvisibleForAll = Globals.bHideInvisibleForAll;
                bShowActive = Globals.bShowActive;
                bShowResolved = Globals.bShowResolved;
                bShowClosed = Globals.bShowClosed;
                bShowToApprove = Globals.bShowToApprove;

                iFilterMilestoneIndex = Globals.iFilterMilestoneIndex;
                iFilterLabelIndex = Globals.iFilterLabelIndex;
                iFilterAreaIndex = Globals.iFilterAreaIndex;
                iFilterTypeIndex = Globals.iFilterTypeIndex;
                iFilterCustom1Index = Globals.iFilterCustom1Index;
                iFilterCustom2Index = Globals.iFilterCustom2Index;
                sFilterAssignedToEmail = Globals.sFilterAssignedToEmail;
                sFilterCreatedByEmail = Globals.sFilterCreatedByEmail;
                sFilterApprovalEmail = Globals.sFilterApprovalEmail;
                iFilterPriorityIdx = Globals.iFilterPriorityIdx;
                filterPriorityOperator = Globals.filterPriorityOperator;
                iFilterDeadline = Globals.iFilterDeadline;
                filterDeadlineOperator = Globals.filterDeadlineOperator;
            }
            else
            {
                Globals.ResetFilters(true);
            }

            UpdateCurrentUserLabel(bIsConnected);
            SetFilterInfo();
            // Cancel comes from the Cancel button, the Escape key (CancelButton) or closing the
            // window. A connect attempt made in this run is then undone by Disconnect, and the
            // caller's index is cleared.
            if (ShowDialog() == DialogResult.Cancel)
            {
                if (bConnectWasCalled)
                {
                    selectedProjectIndex = -1;
                    Disconnect();
                }
                return DialogResult.Cancel;
            }

            // Reached on OK. btnOK's Click handler OKClicked has already run by now, and these
            // copies repeat its transfer before the settings are saved.
            Globals.bHideInvisibleForAll = bHideInvisibleForAll;
            Globals.bShowActive = bShowActive;
            Globals.bShowResolved = bShowResolved;
            Globals.bShowClosed = bShowClosed;
            Globals.bShowToApprove = bShowToApprove;

            Globals.iFilterMilestoneIndex = iFilterMilestoneIndex;
            Globals.iFilterLabelIndex = iFilterLabelIndex;
            Globals.iFilterAreaIndex = iFilterAreaIndex;
            Globals.iFilterTypeIndex = iFilterTypeIndex;
            Globals.iFilterCustom1Index = iFilterCustom1Index;
            Globals.iFilterCustom2Index = iFilterCustom2Index;
            Globals.sFilterAssignedToEmail = sFilterAssignedToEmail;
            Globals.sFilterCreatedByEmail = sFilterCreatedByEmail;
            Globals.sFilterApprovalEmail = sFilterApprovalEmail;
            Globals.iFilterPriorityIdx = iFilterPriorityIdx;
            Globals.filterPriorityOperator = filterPriorityOperator;
            Globals.iFilterDeadline = iFilterDeadline;
            Globals.filterDeadlineOperator = filterDeadlineOperator;

            Globals.SaveSettings();

            // Returns the index into projectManager's list, which can differ from the row position
            // in the sorted list view.
            selectedProjectIndex = mSelectedProject;

            return DialogResult.OK;
        }

        /// <summary>
        /// Picks whichever of the localized Connect and Disconnect captions compares greater under
        /// the culture-sensitive CompareTo. The button auto-sizes (GrowAndShrink, at least 96
        /// wide), so its size follows this text until TranslateCaptions replaces it.
        /// </summary>
        private void InitButtonsSize()
        {
            string textConnect = Localization.GetText(Globals.GUI_CONNECT);
            string textDisconnect = Localization.GetText(Globals.GUI_DISCONNECT);
            btnConnect.Text = (textConnect.CompareTo(textDisconnect) > 0) ? textConnect : textDisconnect;
        }

        /// <summary>
        /// Discards the contents of Globals.mDataModel rather than the projectManager field, marks
        /// the service disabled and saves, so the next ShowForm starts with the service off.
        /// </summary>
        private void Disconnect()
        {
            Globals.mDataModel.Discard();            
            Globals.mWS_Params.IsEnabled = false;
            Globals.SaveSettings();            
        }

        /// <summary>
        /// Returns 0 on success, 2 when the exception message contains "BC_Exception: 3 " and 1 for
        /// other exceptions; Connect treats 1 as cancel and 2 as disconnect. Failures inside
        /// LoadProjectList are caught and shown there and do not reach this catch.
        /// </summary>
        private int ConnectAndLoadProjectList(bool switchUser)
        {
            var result = 0;
            lvProjects.Items.Clear();
            // Stored before connecting, so SetConnectButton sees the list as matching this
            // address.
            _spaceName = cmb_WS.Text.Trim().ToLower();
            // Remembers the cursor on entry, the wait cursor set by GetProjectsFromWS, so it can
            // be restored after the attempt.
            var cursor = Cursor.Current;
            try
            {
                // Set before anything can throw, so even a failed attempt leads to a disconnect if
                // the dialog is later cancelled.
                bConnectWasCalled = true;
                // The previous session is discarded, proxy settings are applied and the connect
                // mode is set, all before Connect is called with an empty second argument and the
                // switchUser flag.
                projectManager.Discard();
                Globals.ApplyProxySettings();
                projectManager.SetConnectData("", BC_ConnectMode.connectModeBcfApiAuto);
                // The wait cursor is replaced by the default one for the duration of the Connect
                // call.
                Cursor.Current = Cursors.Default;
                projectManager.Connect(_spaceName, string.Empty, switchUser);
                // -1 requests no particular project, so the first displayed row gets selected;
                // false makes LoadProjectList call the caller's reset callback.
                LoadProjectList(-1, false);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                if (Globals.Get_BC_ExceptionCode(ex.Message) != Globals.BC_ERROR_WEBVIEW_CANCELED) // skip a cancelled sign-in
                    MessageBox.Show(
                        Globals.Handle__BC_Exception(ex.Message, Globals.mWS_Params.WS_URL),
                        "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The choice between 2 and 1 rests on the message text alone.
                if (ex.Message.Contains("BC_Exception: 3 ")) result = 2;
                else result = 1;
            }
            Cursor.Current = cursor;

            return result;
        }

        /// <summary>
        /// Each row shows the project title, with " (Viewer)" appended when issue editing is not
        /// allowed, and its Tag holds the uint projectManager index. Returns 0, or 2 or 1 on
        /// exceptions by the same message test as ConnectAndLoadProjectList. After filling, the
        /// column width and the working filters of the selected project are refreshed.
        /// </summary>
        private int LoadProjectList(int selectedProjectIndex, bool subsequentConnect)
        {
            var result = 0;
            // BeginUpdate and EndUpdate enclose the whole fill, including the error path, so the
            // list repaints once.
            lvProjects.BeginUpdate();
            lvProjects.Items.Clear();
            _spaceName = cmb_WS.Text.Trim().ToLower();

            try
            {
                // Only a first connect (subsequentConnect false) calls the caller's reset
                // callback, and it does so before any project is read.
                if (!subsequentConnect)
                    mClearAll(true, true);

                uint iNumberOfProjects = projectManager.GetNumberOfProjects();

                if (iNumberOfProjects > 0)
                {
                    btnOK.Enabled = true;
                    lvProjects.Enabled = true;
                    for (uint p = 0; p < iNumberOfProjects; p++)
                    {
                        BC_Project project = projectManager.GetProjectByIndex(p);
                        string projectName = project.GetTitle();
                        if (!project.IsOperationAllowed(BC_Operation.operationIssueActionEdit))
                        {
                            // viewer role!
                            projectName = projectName + " (Viewer)";
                        }
                        // The list sorts ascending as items are added, so the Tag keeps the
                        // projectManager index: with "B" at index 0 and "A" at index 1, row 0
                        // shows A with Tag 1.
                        lvProjects.Items.Add(projectName).Tag = p;
                    }
                    // Shading runs after all items are in, so even positions in the sorted display
                    // order get the WhiteSmoke stripe that lvProjects_DrawListViewItem paints for
                    // unselected rows.
                    for (int i = 0; i < lvProjects.Items.Count; ++i)
                        if (i % 2 == 0)
                            lvProjects.Items[i].BackColor = Color.WhiteSmoke;

                    // Selects the row whose Tag equals the requested project index; the int
                    // argument is compared with the unboxed uint Tag.
                    if (selectedProjectIndex != -1)
                    {
                        var item = -1;
                        foreach (ListViewItem lvItem in lvProjects.Items)
                        {
                            item++;
                            if ((uint)lvItem.Tag == selectedProjectIndex)
                            {
                                lvItem.Selected = true;
                                break;
                            }
                        }
                    }
                    // Falls back to the first displayed row when nothing matched. Selecting a row
                    // raises lvProjects_SelectedIndexChanged, which sets mSelectedProject and the
                    // project guid.
                    if ((lvProjects.Items.Count > 0) && (lvProjects.SelectedIndices.Count == 0)) lvProjects.Items[0].Selected = true;
                    lvProjects.Focus();
                }
                else
                {
                    lvProjects.Enabled = false;
                    MessageBox.Show(Localization.GetText(Globals.TEXT_NO_ASSIGNED_PROJECTS),
                        "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                string sMsg = Globals.Handle__BC_Exception(ex.Message, Globals.mWS_Params.WS_URL);
                // An exception part way through discards any rows already added.
                lvProjects.Items.Clear();
                lvProjects.Enabled = false;
                MessageBox.Show(sMsg, "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (ex.Message.Contains("BC_Exception: 3 ")) result = 2;
                else result = 1;
            }
            lvProjects.EndUpdate();

            AdjustProjectListViewColumnSize();

            // Runs after the selection is made, so the working filters belong to the selected
            // project's guid and the current address.
            LoadFiltersettingsFromSelectedProject();
            return result;
        }

        /// <summary>
        /// Resets the working filter fields to defaults, then overwrites them from the first
        /// project MRU entry whose guid equals sCurrentProjectGuid and whose service equals
        /// _spaceName, and refreshes the filter label. Both comparisons are exact and
        /// case-sensitive while _spaceName is lower-cased, so an entry stored with different casing
        /// does not match.
        /// </summary>
        private void LoadFiltersettingsFromSelectedProject()
        {
            // default settings if project is not  found
            bHideInvisibleForAll = false;
            bShowActive = true;
            bShowResolved = true;
            bShowClosed = false;
            bShowToApprove = false;

            iFilterMilestoneIndex = -1;
            iFilterLabelIndex = -1;
            iFilterAreaIndex = -1;
            iFilterTypeIndex = -1;
            iFilterCustom1Index = -1;
            iFilterCustom2Index = -1;
            sFilterAssignedToEmail = "";
            sFilterCreatedByEmail = "";
            sFilterApprovalEmail = "";
            iFilterPriorityIdx = -1;
            filterPriorityOperator = OperatorType.Equals;
            iFilterDeadline = 0;
            filterDeadlineOperator = OperatorType.LessThanOrEquals;

            // find project
            Globals.ProjectInfo pi = new Globals.ProjectInfo();
            for (int i = 0; i < Globals.MRUs_Project.Count; ++i)
            {
                pi = Globals.MRUs_Project[i];
                if (pi.sProjectGuid == sCurrentProjectGuid && pi.sService == _spaceName)
                {
                    bHideInvisibleForAll = pi.bHideInvisibleForAll;
                    bShowActive = pi.bShowActive;
                    bShowResolved = pi.bShowResolved;
                    bShowClosed = pi.bShowClosed;
                    bShowToApprove = pi.bShowToApprove;

                    iFilterMilestoneIndex = pi.iMilestoneFilterIndex;
                    iFilterLabelIndex = pi.iLabelFilterIndex;
                    iFilterAreaIndex = pi.iAreaFilterIndex;
                    iFilterTypeIndex = pi.iTypeFilterIndex;
                    iFilterCustom1Index = pi.iCustom1FilterIndex;
                    iFilterCustom2Index = pi.iCustom2FilterIndex;
                    sFilterAssignedToEmail = pi.sAssignedToFilterEmail;
                    sFilterCreatedByEmail = pi.sCreatedByFilterEmail;
                    sFilterApprovalEmail = pi.sApprovalFilterEmail;
                    iFilterPriorityIdx = pi.iPriorityFilterIdx;
                    filterPriorityOperator = pi.priorityFilterOperator;
                    iFilterDeadline = pi.iDeadlineFilter;
                    filterDeadlineOperator = pi.deadlineFilterOperator;
                    break;
                }
            }
            SetFilterInfo();
        }

        /// <summary>
        /// The localized leading text is followed by the active user from projectManager when the
        /// flag is true; with false only the leading text and a trailing space remain.
        /// </summary>
        private void UpdateCurrentUserLabel(bool showActiveUserEmail)
        {
            var leadingText = Localization.GetText(Globals.GUI_LBL_CURRENT_USER);
            var activeUserText = string.Empty;
            if (showActiveUserEmail)
                activeUserText = projectManager.GetActiveUser();
            lblCurrentUser.Text = leadingText + " " + activeUserText;
        }

        private void linkSwitchUser_Click(object sender, EventArgs e)
        {
            // SwitchUser disconnects if connected and then connects again with the switch-user
            // flag.
            SwitchUser();
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            Connect(false);
        }

        private void SwitchUser()
        {
            // FullDisconnect clears bIsConnected first, so the following Connect takes its connect
            // branch instead of toggling back.
            FullDisconnect();
            Connect(true);
        }

        /// <summary>
        /// When not connected it only refreshes the user label. Otherwise the caller's
        /// offline-project callback, if given, gets the save prompt's answer, and without it the
        /// session is disconnected. The UI then returns to its unconnected state, and _spaceName is
        /// emptied so SetConnectButton clears the list for any non-blank address.
        /// </summary>
        private void FullDisconnect()
        {
            if (bIsConnected)
            {
                if (CreateOfflineProject != null)
                    CreateOfflineProject(mSaveOnExit(showCancelButton: true));
                else
                    Disconnect();

                btnConnect.Text = Localization.GetText(Globals.GUI_CONNECT);
                AcceptButton = btnConnect;
                bIsConnected = false;
                lblCurrentUser.Enabled = false;
                linkSwitchUser.Enabled = false;
                cmb_WS.Enabled = true;
                _spaceName = string.Empty;
                SetConnectButton();
            }
            UpdateCurrentUserLabel(bIsConnected);
        }


        /// <summary>
        /// Toggles the session: not connected means connect, connected means FullDisconnect. The
        /// connect branch goes on only when the save prompt returns true, stores the address and
        /// user in Globals.mWS_Params before fetching projects, and then acts on the result code.
        /// </summary>
        private void Connect(bool switchUser)
        {
            if (!bIsConnected)
            {
                if (mSaveOnExit(showCancelButton: true))
                {
                    // Clearing the guid makes the working filters fall back to defaults before the
                    // new list is loaded.
                    sCurrentProjectGuid = "";
                    LoadFiltersettingsFromSelectedProject();

                    // Must be set before GetProjectsFromWS, which skips connecting when the
                    // service is disabled.
                    Globals.mWS_Params.IsEnabled = true;
                    // Reads the active user and token from projectManager before the new
                    // connection is made.
                    SetGlobalSettings();
                    Globals.SaveSettings();
                    var res = GetProjectsFromWS(switchUser);
                    switch (res)
                    {
                        case 1: // cancel
                            // After result 1 only the switch-user link is re-enabled, and the
                            // dialog stays unconnected.
                            linkSwitchUser.Enabled = true;
                            break;
                        case 0: // ok
                        case 2: // disconnect
                            // Both a success and result 2 move the address to the front of the
                            // connect MRU and rebuild the combo items.
                            Update_MRUs();
                            Load_MRUs();
                            Globals.SaveSettings();
                            if (res == 0) //ok
                            {
                                // Locking the address keeps the combo text equal to _spaceName, so
                                // SetConnectButton does not clear the loaded list.
                                cmb_WS.Enabled = false;
                                // no mail registered in settings file => get username from JaltaTra ServiceManager
                                if ((Globals.mWS_Params.User_email_OFFLINE.Trim().ToLower().Length == 0) ||
                                    (Globals.mWS_Params.User_email_OFFLINE.Trim().ToLower() == Globals.TEXT_SETTINGS_EMPTY_USERNAME.ToLower())
                                    )
                                {
                                    // A blank offline email or the placeholder username is
                                    // replaced by the active user, trimmed and lower-cased.
                                    Globals.mWS_Params.User_email_OFFLINE = projectManager.GetActiveUser().Trim().ToLower();
                                }

                                btnConnect.Text = Localization.GetText(Globals.GUI_DISCONNECT);
                                // Once connected, Enter confirms the dialog instead of connecting
                                // again.
                                AcceptButton = btnOK;
                                bIsConnected = true;
                                lblCurrentUser.Enabled = true;
                                linkSwitchUser.Enabled = true;

                                // For Mru and File connects, the project with the previously
                                // connected guid is looked up in projectManager's list. When
                                // found, its index becomes mSelectedProject and its row is
                                // selected; otherwise mSelectedProject is taken from the first
                                // displayed row's Tag.
                                if (eConnectingType == Globals.ConnectingType.Mru || eConnectingType == Globals.ConnectingType.File)
                                {
                                    // select active project

                                    bool bFound = false;
                                    uint iNumberOfProjects = projectManager.GetNumberOfProjects();
                                    if (iNumberOfProjects > 0)
                                    {
                                        for (uint p = 0; p < iNumberOfProjects; p++)
                                        {
                                            BC_Project project = projectManager.GetProjectByIndex(p);
                                            if (previouslyConnectedProject.sProjectGuid == project.GetId())
                                            {
                                                bFound = true;
                                                mSelectedProject = (int)p;
                                                break;
                                            }
                                        }

                                        if (bFound)
                                        {
                                            // select found line
                                            foreach (ListViewItem lvItem in lvProjects.Items)
                                            {
                                                // Selecting this row deselects the earlier one,
                                                // since MultiSelect is off, and raises
                                                // lvProjects_SelectedIndexChanged, which reloads the
                                                // filters for this project.
                                                if ((uint)lvItem.Tag == mSelectedProject)
                                                {
                                                    lvItem.Selected = true;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // select first item
                                            mSelectedProject = (int)((uint)(lvProjects.Items[0].Tag));
                                        }
                                    }
                                }
                                UpdateCurrentUserLabel(bIsConnected);
                            }
                            else // 2 disconnect
                            {
                                // Setting the form's DialogResult to None keeps the modal dialog
                                // open after this handler.
                                DialogResult = DialogResult.None; // keep call ShowForm again
                                linkSwitchUser.Enabled = true;
                                UpdateCurrentUserLabel(showActiveUserEmail: true);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                FullDisconnect();
            }

            // Runs after every branch, including a declined save prompt.
            WindowsNative.SetForegroundWindow(App_Interface.GetApplicationMainWindowHandle());
        }

        /// <summary>
        /// Shows the wait cursor around the connect attempt and returns 0 without connecting when
        /// the service is disabled.
        /// </summary>
        private int GetProjectsFromWS(bool switchUser)
        {
            var result = 0;
            Cursor.Current = Cursors.WaitCursor;
            if (Globals.mWS_Params.IsEnabled)
            {
                result = ConnectAndLoadProjectList(switchUser);
            }
            Cursor.Current = Cursors.Default;
            return result;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            OKClicked();
        }

        /// <summary>
        /// Runs from the OK click, before ShowDialog returns. It copies the working filters to
        /// Globals, sets the issue selection filter and stores address and user in
        /// Globals.mWS_Params. It also moves the address to the front of the connect MRU and fills
        /// Globals.piCurrent with service, user, token, selected project and all filter values.
        /// </summary>
        private void OKClicked()
        {
            Globals.bHideInvisibleForAll = bHideInvisibleForAll;
            Globals.bShowActive = bShowActive;
            Globals.bShowResolved = bShowResolved;
            Globals.bShowClosed = bShowClosed;
            Globals.bShowToApprove = bShowToApprove;

            Globals.iFilterMilestoneIndex = iFilterMilestoneIndex;
            Globals.iFilterLabelIndex = iFilterLabelIndex;
            Globals.iFilterAreaIndex = iFilterAreaIndex;
            Globals.iFilterTypeIndex = iFilterTypeIndex;
            Globals.iFilterCustom1Index = iFilterCustom1Index;
            Globals.iFilterCustom2Index = iFilterCustom2Index;
            Globals.sFilterAssignedToEmail = sFilterAssignedToEmail;
            Globals.sFilterCreatedByEmail = sFilterCreatedByEmail;
            Globals.sFilterApprovalEmail = sFilterApprovalEmail;
            Globals.iFilterPriorityIdx = iFilterPriorityIdx;
            Globals.filterPriorityOperator = filterPriorityOperator;
            Globals.iFilterDeadline = iFilterDeadline;
            Globals.filterDeadlineOperator = filterDeadlineOperator;
            // The first argument is true only when the id returned by GetMyUserGuid for the
            // selected project and active user equals the assigned-to filter value. It indexes
            // with mSelectedProject, and OK is disabled while the selection is empty.
            Globals.SetIssueSelectionFilter(Globals.GetMyUserGuid(Globals.mDataModel.GetProjectByIndex((uint)mSelectedProject), projectManager.GetActiveUser()) == Globals.sFilterAssignedToEmail,
                Globals.bShowActive, Globals.bShowResolved, Globals.bShowClosed, Globals.bShowToApprove);

            SetGlobalSettings();
            Update_MRUs();

            Globals.piCurrent.sService = cmb_WS.Text.Trim().ToLower();
            Globals.piCurrent.sUsername = projectManager.GetActiveUser();
            Globals.piCurrent.sRefreshToken = projectManager.GetRefreshToken();
            Globals.piCurrent.sProjectName = sCurrentProjectName;
            Globals.piCurrent.sProjectGuid = sCurrentProjectGuid;

            Globals.piCurrent.bShowActive = Globals.bShowActive;
            Globals.piCurrent.bShowResolved = Globals.bShowResolved;
            Globals.piCurrent.bShowClosed = Globals.bShowClosed;
            Globals.piCurrent.bShowToApprove = Globals.bShowToApprove;
            Globals.piCurrent.bHideInvisibleForAll = Globals.bHideInvisibleForAll;
            Globals.piCurrent.iMilestoneFilterIndex = Globals.iFilterMilestoneIndex;
            Globals.piCurrent.iLabelFilterIndex = Globals.iFilterLabelIndex;
            Globals.piCurrent.iAreaFilterIndex = Globals.iFilterAreaIndex;
            Globals.piCurrent.iTypeFilterIndex = Globals.iFilterTypeIndex;
            Globals.piCurrent.iCustom1FilterIndex = Globals.iFilterCustom1Index;
            Globals.piCurrent.iCustom2FilterIndex = Globals.iFilterCustom2Index;
            Globals.piCurrent.sAssignedToFilterEmail = Globals.sFilterAssignedToEmail;
            Globals.piCurrent.sCreatedByFilterEmail = Globals.sFilterCreatedByEmail;
            Globals.piCurrent.sApprovalFilterEmail = Globals.sFilterApprovalEmail;
            Globals.piCurrent.iPriorityFilterIdx = Globals.iFilterPriorityIdx;
            Globals.piCurrent.priorityFilterOperator = Globals.filterPriorityOperator;
            // The favorite index comes straight from Globals; the dialog keeps no working copy of
            // it.
            Globals.piCurrent.iFilterFavoriteIdx = Globals.iFilterFavoriteIdx;
            Globals.piCurrent.iDeadlineFilter = Globals.iFilterDeadline;
            Globals.piCurrent.deadlineFilterOperator = Globals.filterDeadlineOperator;
            Globals.piCurrent.sSessionId = this._sessionId;
            Globals.piCurrent.bIsBcfApiService = this._isBcfApiService;

            Globals.bSaveToProjectMRU = true;
        }

        private void SetGlobalSettings()
        {
            // The address is stored trimmed and lower-cased, matching how _spaceName and the MRU
            // entries are formed.
            Globals.mWS_Params.User_email = projectManager.GetActiveUser();
            Globals.mWS_Params.RefreshToken = projectManager.GetRefreshToken();
            Globals.mWS_Params.WS_URL = cmb_WS.Text.Trim().ToLower();
        }

        private void lvProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            //// don't set selected index, the user might clicked outside of lvProject,
            //// for example on the OK button, --> then selected project becomes -1, which
            //// can give an error on OkClicked, when the OK button is clicked, because
            //// then this event is fired after the OK button event

            if (lvProjects.SelectedIndices.Count == 0)
            {
                // With no selection, OK and filter are disabled and the guid is cleared, but
                // mSelectedProject keeps its last value.
                btnOK.Enabled = false;
                sCurrentProjectGuid = "";
                btnFilter.Enabled = false;
                lblFilterInfo.Visible = false;
            }
            else
            {
                // The Tag is unboxed as uint first because it was stored as uint; casting the
                // boxed value straight to int would throw.
                mSelectedProject = (int)((uint)lvProjects.SelectedItems[0].Tag);
                btnOK.Enabled = true;
                // Title and guid are read from Globals.mDataModel using projectManager's index.
                sCurrentProjectName = (Globals.mDataModel.GetProjectByIndex((uint)mSelectedProject)).GetTitle();
                sCurrentProjectGuid = (Globals.mDataModel.GetProjectByIndex((uint)mSelectedProject)).GetId();
                btnFilter.Enabled = true;
                lblFilterInfo.Visible = true;
            }
            // Runs on every selection change, so the working filters follow the newly selected
            // project, and filter-dialog edits are replaced when another project is selected.
            LoadFiltersettingsFromSelectedProject();
        }

        private void Load_MRUs()
        {
            // Items keep MRU order, so combo item i matches MRUs_Connect[i] as
            // cmb_WS_SelectedIndexChanged expects.
            cmb_WS.Items.Clear();
            for (int ii = 0; ii < Globals.MRUs_Connect.Count; ii++)
                cmb_WS.Items.Add(Globals.MRUs_Connect[ii].sService);
        }

        /// <summary>
        /// Example: with [a, b, c] and address b, the insert gives [b, a, b, c] and the
        /// case-insensitive removal loop gives [b, a, c]. Entries past MAX_MRU_CONNECT are then cut
        /// from the end, and the list is saved at once.
        /// </summary>
        private void Update_MRUs()
        {
            Globals.MRU_Connect mru_connect = new Globals.MRU_Connect();
            mru_connect.sService = cmb_WS.Text.Trim().ToLower();
            if (Globals.MRUs_Connect.Count == 0)
                Globals.MRUs_Connect.Add(mru_connect);
            else
            {
                Globals.MRUs_Connect.Insert(0, mru_connect);
                int ii = 1;
                // Scans from index 1 so the new front entry stays; ii advances only when nothing
                // was removed, because RemoveAt shifts the next entry into place.
                while (ii < Globals.MRUs_Connect.Count)
                {
                    if (Globals.MRUs_Connect[ii].sService.ToLower() == mru_connect.sService.ToLower())
                        Globals.MRUs_Connect.RemoveAt(ii);
                    else
                        ii++;
                }
                while (Globals.MRUs_Connect.Count > Globals.MAX_MRU_CONNECT)
                    Globals.MRUs_Connect.RemoveAt(Globals.MRUs_Connect.Count - 1);
            }
            Globals.SaveSettings();
        }

        private void cmb_WS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also runs for index -1, where MRUs_Connect[-1] throws and the exception goes to
            // Globals.HandleException; SetConnectButton runs in every case.
            int iIdx = cmb_WS.SelectedIndex;
            try
            {
                string sService = Globals.MRUs_Connect[iIdx].sService.ToLower().Trim();
                for (int i = 0; i < Globals.MRUs_Project.Count; ++i)
                {
                    string sServiceProject = Globals.MRUs_Project[i].sService.ToLower().Trim();
                    if (sService == sServiceProject && eConnectingType == Globals.ConnectingType.File)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
            SetConnectButton();
        }

        /// <summary>
        /// With no selected project, or when building the description throws, the label and tooltip
        /// are emptied. The tooltip holds the full text because the label truncates it with an
        /// ellipsis.
        /// </summary>
        private void SetFilterInfo()
        {
            string s = "";
            if (mSelectedProject > -1)
            {
                try
                {
                    BC_Project project = Globals.mDataModel.GetProjectByIndex(Convert.ToUInt32(mSelectedProject));
                    s = Globals.GenerateFilterDescription(bShowActive, bShowResolved, bShowClosed, bShowToApprove, bHideInvisibleForAll, project, iFilterTypeIndex, iFilterCustom1Index, iFilterCustom2Index,
                        iFilterPriorityIdx, filterPriorityOperator, sFilterAssignedToEmail, iFilterMilestoneIndex, iFilterAreaIndex, sFilterCreatedByEmail, sFilterApprovalEmail, iFilterLabelIndex, iFilterDeadline, filterDeadlineOperator);
                } catch (Exception e) { Globals.HandleException(e); }
            }
            lblFilterInfo.Text = s;
            ToolTip1.SetToolTip(lblFilterInfo, s);
        }

        private void btnFilter_Click(object sender, EventArgs e)
        {
            try
            {
                // The filter dialog is created on first use and kept in Globals for later calls.
                if (Globals.issueFilterView == null) Globals.issueFilterView = new IssueFilterView();
                IDictionary<uint, string> userEmails = Globals.GetUserEmailsById(Globals.mDataModel.GetProjectByIndex((uint)mSelectedProject));
                // The working filter fields are passed by ref together with the selected project's
                // user emails by id; the label is refreshed only when the dialog returns OK.
                if (Globals.issueFilterView.ShowForm(mSelectedProject, is_BCF_20_rules_enabled: true, userEmails,
                ref bHideInvisibleForAll, ref bShowActive, ref bShowResolved, ref bShowClosed, ref bShowToApprove,
                ref iFilterMilestoneIndex, ref iFilterLabelIndex, ref iFilterAreaIndex, ref iFilterTypeIndex, ref iFilterCustom1Index, ref iFilterCustom2Index,
                ref sFilterAssignedToEmail, ref sFilterCreatedByEmail, ref sFilterApprovalEmail, ref iFilterPriorityIdx, ref filterPriorityOperator, ref iFilterDeadline, ref filterDeadlineOperator)
                  == DialogResult.OK)
                {
                    SetFilterInfo();
                }
            }
            catch (Exception ex) { Globals.HandleException(ex); }
        }

        private void cmb_WS_TextChanged(object sender, EventArgs e)
        {
            SetConnectButton();
        }

        private void SetConnectButton()
        {
            // Called on every text or selection change of the combo. With _spaceName "abc", the
            // text " ABC " counts as unchanged and the list stays, while "abd" clears and disables
            // the list, filter and OK.
            if (ConnectionSettingsChanged())
            {
                lvProjects.Items.Clear();
                lvProjects.Enabled = false;
                btnFilter.Enabled = false;
                lblFilterInfo.Visible = false;
                btnOK.Enabled = false;
            }
            btnConnect.Enabled = (cmb_WS.Text.Trim().Length > 0);
        }

        private bool ConnectionSettingsChanged()
        {
            // True when the trimmed, lower-cased combo text differs from _spaceName; after
            // FullDisconnect empties _spaceName, any non-blank text counts as changed.
            return
                (
                cmb_WS.Text.Trim().ToLower() != _spaceName
                );
        }

        private void lvProjects_SizeChanged(object sender, EventArgs e)
        {
            AdjustProjectListViewColumnSize();
        }

        private void lvProjects_DrawListViewItem(object sender, DrawListViewItemEventArgs e)
        {
            using Brush backgroundBrush = new SolidBrush(e.Item.Selected ? SystemColors.Highlight : e.Item.BackColor);
            using Brush textBrush = new SolidBrush(e.Item.Selected ? SystemColors.HighlightText : e.Item.ForeColor);
            // With OwnerDraw on, selected rows get the highlight color and others their own back
            // color, which carries the stripe from LoadProjectList. The text is drawn vertically
            // centered in the list's font, and the brushes are disposed when the handler returns.
            e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
            e.Graphics.DrawString(e.Item.Text, lvProjects.Font, textBrush, e.Bounds, new StringFormat { LineAlignment = StringAlignment.Center });
        }

        private void AdjustProjectListViewColumnSize()
        {
            int viewportWidth = lvProjects.ClientSize.Width;
            // Makes the single, headerless column as wide as the list's client area, so titles use
            // the whole row.
            colHdrProject.Width = viewportWidth;
        }
    }
}
