/*
 * Handles the issue workflow of the main control: loading a file into a fresh offline project,
 * creating and editing issues and comments through DlgIssue, changing notified users, discarding
 * local changes and publishing. Most paths follow the same pattern. They read the active project
 * from Globals.mDataModel, change its issues, and then resync the UI by marking issues changed,
 * updating or rebuilding the data table, sorting, refocusing by issue index and refreshing the
 * views. Snapshots are written by the host application under the picture path, copied into an
 * in-memory Bitmap and then deleted. Globals.mWS_Params.IsEnabled decides between online behaviour
 * and creating an offline file project on demand.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.IO.Compression;
using System.Windows.Forms;
using Autodesk.Revit.DB.Events;
using PRIVIVEX;
using PRIVIVEX.AppearanceManager;
using Page = PRIVIVEX.AppearanceManager.Page;

namespace BCF_Manager
{
    public partial class DlgMain : UserControl
    {
        /// <summary>
        /// Loads a file into a fresh offline project. An empty sNewFileName shows the open dialog,
        /// and a cancel returns at once; a given path skips the dialog. Issues with errors are
        /// dropped on load. The views are rebuilt with the first row selected. A file that no
        /// longer exists leaves an empty offline project with the issue buttons disabled.
        /// </summary>
        private void Open_File(string sNewFileName = "", bool bMerge = false)
        {
            try
            {
                bool      bIsOkToSaveCurrentFile = true;

                // SaveOnExit returning false vetoes the open, so the current project is kept as it
                // is.
                if (!SaveOnExit(true)) bIsOkToSaveCurrentFile = false;

                if (bIsOkToSaveCurrentFile)
                {
                    bool   bOpenFile     = true;
                    string sFilePathName = string.Empty; // Full path + name + ext

                    // New selected file.
                    if (Globals.IsNullOrWhiteSpace(sNewFileName))
                    {
                        // Cleared so the dialog opens without a preselected name. After an OK it
                        // holds the chosen path, which IsExistingFileNameAvailable later tests.
                        openFileDialog.FileName         = string.Empty;
                        openFileDialog.InitialDirectory = Globals.sLastDirectoryUsed;

                        bOpenFile = openFileDialog.ShowDialog() == DialogResult.OK;
                        if (bOpenFile) sFilePathName = openFileDialog.FileName;
                        else return;
                    }
                    else
                    {
                        // Clearing the name here makes IsExistingFileNameAvailable report false
                        // for files opened by path rather than through the dialog.
                        openFileDialog.FileName = string.Empty;
                        sFilePathName           = sNewFileName;
                    }

                    // Save user path if file will be opened.
                    if (bOpenFile)
                    {
                        // The folder is remembered and persisted before the load, so it is kept
                        // even if the load below fails.
                        Globals.sLastDirectoryUsed = Path.GetDirectoryName(sFilePathName);
                        Globals.SaveSettings();

                        // The previous online state is kept so that OnDisconnected is raised only
                        // when a connection was active before the open.
                        bool bOldConnected = Globals.mWS_Params.IsEnabled;

                        // With the flag off, GetActiveProject takes its offline route, and
                        // CheckCreateProject builds a file project whenever the data model holds
                        // none.
                        Globals.mWS_Params.IsEnabled = false;

                        Cursor.Current = Cursors.WaitCursor;

                        // Add /Temp folder and all directories to the path if needed.
                        if (!Directory.Exists(GetCurrentPath()))
                        {
                            try
                            {
                                Directory.CreateDirectory(GetCurrentPath());
                            }
                            catch (Exception) // Could not create directory.
                            {
                                MessageBox.Show(Localization.GetText(Globals.TEXT_CREATE_UNZIP_FOLDER_FAILED, GetCurrentPath()),
                                                sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }

                        // Existence is checked here rather than trusting the dialog or the caller,
                        // because a path from the recently used list may point to a moved or
                        // deleted file.
                        if (File.Exists(sFilePathName))
                        {
                            try
                            {
                                // Discard current project (which should only be the Offline project that we set
                                // active earlier if we were online) and start with a clean sheet.
                                Globals.mDataModel.Discard();
                                ClearAll(true, false);
                                // The headers are rebuilt for offline mode, since IsEnabled was
                                // just set to false.
                                SetListColumnHeaders(Globals.mWS_Params.IsEnabled);

                                // With IsEnabled off, this call goes through CheckCreateProject,
                                // so the file is loaded into a file project created and selected
                                // for the offline user when none exists.
                                BC_Project currentProject = GetActiveProject();
                                if (bOldConnected) OnDisconnected(EventArgs.Empty);

                                lastUsedValues.Reset();
                                Globals.ResetFilters(false);

                                SharedAnalytics.TrackEvent("Issue management", "Open BCF");

                                currentProject.Load(sFilePathName);

                                uint issueCount            = 0;
                                uint invalidIssueCount     = 0;
                                // Issues with an active error are removed and counted; the rest
                                // are flagged for publishing. issueCount only advances for kept
                                // issues, and the bound is re-read on each pass, so after a
                                // removal the same index is checked again. Example: five issues
                                // where two have errors leave three kept and invalidIssueCount at
                                // 2.
                                while (issueCount < currentProject.GetNumberOfIssues())
                                {
                                    BC_Issue item = currentProject.GetIssueByIndex(issueCount);
                                    if (!item.HasActiveError())
                                    {
                                        item.IncludeInPublish(true);
                                        issueCount++;
                                    }
                                    else
                                    {
                                        currentProject.RemoveIssueByIndex(issueCount);
                                        invalidIssueCount++;
                                    }
                                }

                                // Two or more invalid issues get the plural message and exactly
                                // one gets the singular one. With none, no message is shown.
                                if (invalidIssueCount > 1)
                                    MessageBox.Show(invalidIssueCount + " " + Localization.GetText(Globals.TEXT_OPEN_FILE_ISSUES_FAILED),
                                        sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                else if (invalidIssueCount > 0)
                                    MessageBox.Show(invalidIssueCount + " " + Localization.GetText(Globals.TEXT_OPEN_FILE_ISSUE_FAILED),
                                        sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);

                                // Add the title and full path to the opened file.
                                lblProjectTitle.Text = Localization.GetText(Globals.GUI_OFFLINE);
                                // The label shows the offline caption, while the tooltip carries
                                // the full path of the opened file.
                                ToolTip1.SetToolTip(lblProjectTitle, sFilePathName);

                                Globals.mDataModel.GetNumberOfProjects();
                                // The file is added to the recently used list only after a load
                                // without exceptions.
                                UpdateMRUs(sFilePathName);
                            }
                            catch (Exception error)
                            {
                                // A failing load is logged, everything is cleared and the selected
                                // project index drops to -1. The table rebuild and refresh below
                                // still run.
                                Globals.HandleException(error);
                                MessageBox.Show(Localization.GetText(Globals.TEXT_OPEN_FILE_INVALID),
                                                sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                ClearAll(true, true);
                                iSelectedProjectIndex = -1;
                            }

                            // If the file had no issues, we still added an empty project which has to
                            // be the active one.

                            RegenerateIssueDataTable();
                            SortIssues();
                            FocusOnItemByItemIndex(0);
                            SelectItemByItemIndex(0);
                            RefreshIssueView(true);
                            ShowIssueData(true);
                            InitializeIssueColumnCustomization(GetActiveProject());
                        }
                        else
                        {
                            // We get here if the file we want to load has been moved or deleted. The user
                            // would have gotten an error.
                            CreateOfflineProject(false);
                            RegenerateIssueDataTable();
                            RefreshIssueView(true);

                            // Issue buttons are disabled because no issue exists to act on.
                            DisableButtonsForIssueData();
                            InitializeIssueColumnCustomization(GetActiveProject());

                            MessageBox.Show(Localization.GetText(Globals.TEXT_OPEN_FILE_MOVED_OR_DELETED),
                                            sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                        // Runs after either branch, once the project contents are settled.
                        commandFactory.GetCreateOfflineProjectCommand(this).Execute();

                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            catch (Exception error)
            {
                // Any failure outside the inner handlers is logged here, and the open is abandoned
                // silently.
                Globals.HandleException(error);
            }
        }

        /// <summary>
        /// Improves the saveFileDialog.FileName by removing invalid characters from the filename part.
        /// </summary>
        private void CleanupInvalidChars()
        {
            // Only the name part is cleaned, and the folder is kept as it is. Example: a folder
            // plus "report*1?.bcf" becomes the same folder plus "report_1_.bcf".
            string filename = Path.GetFileName(saveFileDialog.FileName);
            string newPathName = string.Empty;

            // An empty file name leaves saveFileDialog.FileName unchanged.
            if (!string.IsNullOrEmpty(filename))
            {
                // The invalid characters are escaped and wrapped in a character class, so the
                // regex matches any single one of them.
                string invalidChars = new string(Path.GetInvalidFileNameChars());
                Regex containsABadCharacter = new Regex("[" + Regex.Escape(invalidChars) + "]");

                // GetDirectoryName returns the folder without a trailing separator, so one is
                // added back. For a bare file name it is empty, and nothing is prefixed.
                newPathName = Path.GetDirectoryName(saveFileDialog.FileName);
                if (!string.IsNullOrEmpty(newPathName))
                    newPathName += Path.DirectorySeparatorChar;

                // replace invalid chars with underscore
                saveFileDialog.FileName = newPathName + containsABadCharacter.Replace(filename, "_");
            }
        }

        /// <summary>
        /// Reports whether openFileDialog still holds a chosen path. Open_File clears it when it
        /// opens a file by path, so only files picked through the dialog count.
        /// </summary>
        private bool IsExistingFileNameAvailable()
        {
            return openFileDialog.FileName != string.Empty;
        }

        private string GetExistingFileName()
        {
            // Returns only the name and extension, without the folder.
            return Path.GetFileName(openFileDialog.FileName);
        }

        /// <summary>
        /// Delegates to the host application and returns whether a snapshot was written under
        /// sSnapshotPath. The method group is also handed to DlgIssue, so the dialog can take
        /// snapshots itself.
        /// </summary>
        private bool CreateSnapshot(string sSnapshotPath)
        {
            return App_Interface.CreateSnapshot(sSnapshotPath);
        }

        /// <summary>
        /// Also handed to DlgIssue. sMessage and b2D are filled in by the host, and bResettingView
        /// is forwarded unchanged.
        /// </summary>
        private bool OkToSetView(ref string sMessage, ref bool b2D, bool bResettingView = false)
        {
            return App_Interface.OkToSetView(ref sMessage, ref b2D, bResettingView);
        }

        /// <summary>
        /// Toolbar handler; all the work is done in AddIssue.
        /// </summary>
        private void tsButton_AddIssue_Click(object sender, EventArgs e)
        {
            AddIssue();
        }

        /// <summary>
        /// Get active project.
        /// </summary>
        /// <returns></returns>
        private BC_Project GetActiveProject()
        {
            BC_Project bcProject = null;

            try
            {
                // Offline, a project is created on demand, so callers get one even before any file
                // was opened. Online, whatever the data model has selected is returned.
                if (!Globals.mWS_Params.IsEnabled)
                {
                    CheckCreateProject();
                }
                bcProject = Globals.mDataModel.GetActiveProject();
            }
            catch (Exception)
            {
                // Any failure, whether in CheckCreateProject or in the data model, is turned into
                // a null result instead of an exception.
                bcProject = null;
            }

            return bcProject;
        }

        private void CheckCreateProject()
        {
            // Runs only when the data model has no project at all; an existing project is left in
            // place.
            if (Globals.mDataModel.GetNumberOfProjects() <= 0)
            {
                // Publish problems recorded for earlier issues are dropped before a new project is
                // created.
                publishIssueProblems.Clear();

                try
                {
                    string user = Globals.mWS_Params.User_email_OFFLINE;
                    // The offline e-mail fills both parameters of SetActiveUser before the file
                    // project is created and selected. Its index is stored in
                    // iSelectedProjectIndex.
                    Globals.mDataModel.SetActiveUser(user, user);
                    uint projIndex = Globals.mDataModel.CreateFileProject();
                    Globals.mDataModel.SelectProjectByIndex(projIndex);
                    iSelectedProjectIndex = (int)projIndex;
                    lblProjectTitle.Text = Localization.GetText(Globals.GUI_OFFLINE);
                }
                catch (Exception error)
                {
                    Globals.HandleException(error);
                    {
                        // The cursor is switched to the default for the message box and then
                        // restored, so a wait cursor set by a caller survives.
                        Cursor savedCursor = Cursor;
                        Cursor = Cursors.Default;
                        MessageBox.Show(Localization.GetText(Globals.TEXT_ERROR_CREATING_OFFLINE_PROJECT),
                                                            "JaltaTra BCF Manager",
                                                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Cursor = savedCursor;
                    }
                }
            }
        }

        /// <summary>
        /// Creates one issue through DlgIssue in AddIssue mode. When a model is open, a snapshot is
        /// taken first. The dialog builds the issue, which is then appended to the data table,
        /// optionally auto-pushed, and selected. The temporary snapshot file is deleted once the
        /// dialog has closed.
        /// </summary>
        public void AddIssue()
        {
            try
            {
                DlgIssue dlgIssueDetails = new DlgIssue();
                Globals.ReadSettings();

                bool bIssueCreated = false;
                bool bNoPictureAvailable = true;
                Image image = null;

                // The picture path is a prefix; the host writes the image to this path plus
                // FILE_SNAPSHOT.
                string sSnapshotPath = GetCurrentPicturePath();
                bool bSnapshotOk    = true;
                bool bHaveSnapshot  = false;

                // Get a snapshot for the new issue if we're in an RVT/NWD model.
                if (App_Interface.hasModel)
                {
                    string sMessage = String.Empty;
                    bool bIs2DSectionView = false;
                    try
                    {
                        // If the current view cannot be used, Yes continues with bSnapshotOk
                        // false, and any other answer cancels the whole add.
                        if (!OkToSetView(ref sMessage, ref bIs2DSectionView))
                        {
                            DialogResult dlgResult = MessageBox.Show(Localization.GetText(Globals.TEXT_NEW_VIEWPOINT_ERROR),
                                                                     sMessageBoxCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            switch (dlgResult)
                            {
                                case DialogResult.Yes: 
                                    bSnapshotOk = false;
                                    break;
                                default: 
                                    return;
                            }
                        }

                        // The image is read through a stream and copied into a new Bitmap, because
                        // GDI+ keeps an Image tied to the stream it was created from. The copy
                        // lets the stream and file be released, so the file can be deleted further
                        // down.
                        if (CreateSnapshot(sSnapshotPath))
                        {
                            using (FileStream fileStream = new FileStream(sSnapshotPath + Globals.FILE_SNAPSHOT,
                                                                          FileMode.Open,
                                                                          FileAccess.Read))
                            using (Image source = Image.FromStream(fileStream))
                            {
                                image = new Bitmap(source);
                                bHaveSnapshot = true;
                            }
                        }
                        else
                        {
                            // A failed snapshot is handled like an unusable view: Yes continues
                            // without an image, and No aborts the add.
                            DialogResult result = MessageBox.Show(Localization.GetText(Globals.TEXT_ERROR_CREATING_SNAPSHOT2,
                                                                                       Localization.GetText(Globals.GUI_YES),
                                                                                       Localization.GetText(Globals.GUI_NO)),
                                                                  sMessageBoxCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            switch (result)
                            {
                                case DialogResult.Yes: 
                                    bSnapshotOk = false;
                                    break;
                                default: 
                                    return;
                            }
                        }
                    }
                    catch (Exception error)
                    {
                        // Errors while taking the snapshot are logged, and the add continues
                        // without an image.
                        Globals.HandleException(error);
                    }
                }

                // Get the current (active) project. Make sure there are assignable users
                // if we're in Online mode.
                BC_Project bcProject = null;
                try
                {
                    bcProject = GetActiveProject();
                }
                catch (Exception error)
                {
                    Globals.HandleException(error);
                    MessageBox.Show(Localization.GetText(Globals.TEXT_ERROR_INTERNAL, "(CNGAP)"),
                                                        "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Online, an issue cannot be created while the project has no assignable users.
                if (Globals.mWS_Params.IsEnabled && !Globals.HasAssignableUsers(bcProject))
                {
                    MessageBox.Show(Localization.GetText(Globals.TEXT_ERROR_NO_ASSIGNABLE_USERS),
                                                        "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The list must hold one slot, because ShowForm takes it by ref and places the
                // created issue at index 0.
                List<BC_Issue> bcIssueList = new List<BC_Issue> {null};  // dummy to be replaced with real one by dlgIssueDetails.ShowForm.
                bool hiddenChanged = false;
                // The comment index uint.MaxValue points to no particular comment. The three
                // delegates let the dialog take snapshots and drive the view, and lastUsedValues
                // is shared with the dialog.
                if (dlgIssueDetails.ShowForm (ref bcIssueList,
                                              uint.MaxValue /* commentIndex */,
                                              ref hiddenChanged /* unused, set to false */,
                                              Globals.IssueCreationStatus.AddIssue,
                                              sSnapshotPath, 
                                              image,
                                              CreateSnapshot,
                                              OkToSetView,
                                              SetView, 
                                              bHaveSnapshot,
                                              bSnapshotOk, 
                                              this.lastUsedValues) == DialogResult.OK)
                {
                    bNoPictureAvailable = false;
                    bIssueCreated       = true;
                    // The project is taken from the new issue itself rather than from the earlier
                    // lookup.
                    bcProject           = bcIssueList[0].GetProject(); // 'project'
                    AddCreatedIssue(bcIssueList[0] /* 'issue'*/);
					if (IsAutoSyncActive())
                    {
                        // AddCreatedIssue has just appended a row, so the new issue is the last
                        // one. With 7 rows its index is 6.
                        IList<uint> issueIndices = new List<uint> {(uint) (dataTable.Rows.Count-1)};

                        // The issue was just created. Mark as changed and add snapshot
                        // together with all other comments in this issue when publishing to current project.
                        //
                        ExecuteAutoPush(bcIssueList, issueIndices, true);
                    }
                    // Selection happens after the optional push, and it is located by issue index,
                    // since sorting may have moved the row.
                    SelectAddedIssue(bcProject);        // 'project'
                }

                // Delete the snapshot bitmap in the Snapshots folder, if exists.
                try
                {
                    // Deletes the snapshot that CreateSnapshot wrote, both when an issue was
                    // created and when the dialog was cancelled.
                    if (File.Exists(sSnapshotPath + Globals.FILE_SNAPSHOT))
                    {
                        try
                        {
                            File.Delete(sSnapshotPath + Globals.FILE_SNAPSHOT);
                        }
                        catch (Exception error)
                        {
                            Globals.HandleException(error);
                        }
                    }
                }
                catch (Exception error)
                {
                    Globals.HandleException(error);
                }

                if (!bIssueCreated && !bNoPictureAvailable)
                {
                    MessageBox.Show(Localization.GetText(Globals.TEXT_NEW_ISSUE_ERROR),
                                    sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // Focus goes back to the grid whatever the outcome.
                dgvIssues.Focus();
            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }
        }

        /// <summary>
        /// Assumes the new issue is the active project's last one, at GetNumberOfIssues() - 1. The
        /// grid's RowCount and the tile list's VirtualListSize are kept equal to the table's row
        /// count, since both views read their rows from dataTable.
        /// </summary>
        private void AddCreatedIssue(BC_Issue issue)
        {
            try
            {
                BC_Project project = Globals.mDataModel.GetActiveProject();
                {
                    MarkIssueChanged(issue);
                    AddIssueToDataTable(issue, project.GetNumberOfIssues()-1);
                    dgvIssues.RowCount = this.dataTable.Rows.Count;
                    // Selection is cleared so that SelectAddedIssue can select only the new issue.
                    dgvIssues.ClearSelection();
                    lvIssueTiles.VirtualListSize = this.dataTable.Rows.Count;
                }
            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }
        }

        private void SelectAddedIssue(BC_Project project)
        {
            // An empty project has nothing to select.
            if (project.GetNumberOfIssues() > 0)
            {
                // The issue was added at the end, so the last issue is the recently added one
                // (possibly not the last in the list view if sorting is enabled).
                uint lastIssueIndex = project.GetNumberOfIssues()-1;
                SortIssues();
                FocusOnItemByIssueIndex(lastIssueIndex);
                SelectItemByIssueIndex(lastIssueIndex);
                RefreshIssueView(true);
                ShowIssueData(true);
            }
        }

        /// <summary>
        /// Shows component information for a viewpoint. It uses the selected comment's viewpoint
        /// when there is one, and otherwise the issue's default viewpoint.
        /// </summary>
        private void ShowViewpointInfo(uint issueIndex, uint commentIndex)
        {
            BC_ViewPoint bcViewpoint = null;
            try
            {
                BC_Issue bcIssue = GetIssueByIssueIndex(issueIndex);
                try
                {
                    // Failures here, for example an index that matches no comment, are ignored so
                    // that the fallback below applies.
                    bcViewpoint = bcIssue.GetCommentByIndex(commentIndex).GetViewPoint();
                }
                catch (Exception) {/*do nothing*/}
                
                if (bcViewpoint == null)
                    bcViewpoint = bcIssue.GetDefaultViewPoint();

                // The cursor is reset before any question or dialog appears.
                Cursor.Current = Cursors.Default;
            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }

            try
            {
                bool bDownload = true;
                // When AskComponentRetrieveQuestion asks for it, the user decides. Yes sets the
                // retrieve count to every component in the source, and No cancels the dialog.
                if (bcViewpoint != null && AskComponentRetrieveQuestion(bcViewpoint))
                {
                    DialogResult result = MessageBox.Show(Localization.GetText(Globals.TEXT_DOWNLOAD_ALL_COMPONENTS, bcViewpoint.GetNumberOfComponentsInSource()),
                                                          "JaltaTra BCF Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    switch (result)
                    {
                        case DialogResult.Yes: bcViewpoint.SetNumberOfComponentsToRetrieve(bcViewpoint.GetNumberOfComponentsInSource()); break;
                        case DialogResult.No: bDownload = false; break;
                    }
                }

                if (bDownload)
                {
                    // The event is tracked only when the dialog is actually shown.
                    SharedAnalytics.TrackEvent("Issue details", "Show viewpoint info dialog");
                    DlgIFCinfo dlgIFCinfo = new DlgIFCinfo();
                    dlgIFCinfo.ShowForm( ref bcViewpoint);
                }
            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }
        }

       /// <summary>
       /// Counts a viewpoint's components by state. The counts overlap. A visible component counts
       /// as visible whatever else it is. An invisible one counts as hidden only if it is neither
       /// selected nor colored. Selection is counted on its own, and colored counts only unselected
       /// components. Example: invisible, selected and colored adds only to selected; visible,
       /// unselected and colored adds to visible and colored.
       /// </summary>
       internal static bool GetViewpointNumbers(ref BC_ViewPoint viewpoint, ref uint visible, ref uint hidden, ref uint colored, ref uint selected)
        {
            bool bOk = true;
            uint numComps = viewpoint.GetNumberOfComponentsInSource();
            visible  = 0;
            hidden   = 0;
            selected = 0;
            // With no components, the method returns true and the three reset counts stay at zero.
            if (numComps > 0)
            {
                try
                {
                    viewpoint.MoveComponentIteratorToFirst();
                    // A do-while is used because MoveComponentIteratorToFirst already positions on
                    // the first component; MoveComponentIteratorToNext returning false ends the
                    // walk.
                    do
                    {
                        try
                        {
                            BC_Component component = viewpoint.GetComponent();
                            if (component != null)
                            {
                                bool isSelected = component.IsSelected();
                                bool isVisible  = component.IsVisible();
                                // A non-empty colour string marks the component as colored.
                                bool isColored  = !string.IsNullOrEmpty(component.GetColor());
                                if (isVisible)
                                    visible += 1;
                                else if (!isSelected && !isColored)
                                    hidden += 1;
                                if (isSelected)
                                    selected += 1;
                                if (!isSelected && isColored)
                                    colored += 1;
                            }
                        }
                        catch (Exception error)
                        {
                            // A failing component is logged, makes the result false and is
                            // skipped, and the walk goes on.
                            Globals.HandleException(error);
                            bOk = false;
                        }
                    } while (viewpoint.MoveComponentIteratorToNext());
                }
                catch (Exception error)
                {
                    // A failure of the iterator itself ends the walk but leaves the result
                    // unchanged.
                    Globals.HandleException(error);
                }
            }
            return bOk;
        }

        private void pictPreview_DoubleClick(object sender, EventArgs e)
        {
            // Listeners hear of the double click before the zoom, whether or not a single issue is
            // selected.
            if (SelectionFromIssueChanged != null)
                SelectionFromIssueChanged(sender, e);

            if (IsSingleIssueSelected())
            {
                // The comment chosen in the details pane decides which viewpoint the zoom uses.
                uint issueComment = ucIssueDetails.CommentsSelectedCommentIndex;

                ZoomTo(_issueDataIssueIndex, issueComment);
            }
        }

        private void ucQuickIssueInfo_ShowLargeSnapshot(object sender, EventArgs e)
        {
            // Passes uint.MaxValue as comment index, the same value other handlers here test to
            // mean that no comment is selected.
            ShowSelectedIssueSnapshotLarge(_issueDataIssueIndex, uint.MaxValue);
        }

        private void ucQuickIssueInfo_ShowViewpointInfo(object sender, EventArgs e)
        {
            // With uint.MaxValue, ShowViewpointInfo finds no comment viewpoint and falls back to
            // the issue's default viewpoint.
            ShowViewpointInfo(_issueDataIssueIndex, uint.MaxValue);
        }

        private void ucEditComment_ShowLargeSnapshot(object sender, EditCommentShowLargeSnapshotEventArgs e)
        {
            // The zoom dialog is shown only when the event carries an image, and it is disposed
            // when closed.
            if(e.SnapshotImage != null)
            {
                using (DlgZoom dlgZoom = new DlgZoom())
                {
                    dlgZoom.ShowForm(e.SnapshotImage);
                }
            }
        }

        private void ucEditComment_AbortCommentTextEdit(object sender, EventArgs e)
        {
            // Leaving edit mode returns to the issues section without storing the edited text.
            SetActiveSection(ActiveSection.IssuesSection, false);
        }

        private void ucEditComment_SaveCommentTextChanges(object sender, EventArgs e)
        {
            // Runs only for a single selected issue with a comment selected, where uint.MaxValue
            // means none.
            if (IsSingleIssueSelected() && ucIssueDetails.CommentsSelectedCommentIndex != uint.MaxValue)
            {
                try
                {
                    BC_Issue bcIssue   = GetIssueByIssueIndex(_issueDataIssueIndex);
                    BC_Comment comment = bcIssue.GetCommentByIndex(ucIssueDetails.CommentsSelectedCommentIndex);
                    BC_User creator    = comment.GetCreator();
                    // The edit is silently dropped unless the comment has a creator, that
                    // creator's e-mail equals the active user, and the edit operation is allowed.
                    if (creator == null)
                        return;
                    if (creator.GetEmail() != Globals.mDataModel.GetActiveUser())
                        return;
                    if (!comment.IsOperationAllowed(BC_Operation.operationCommentActionEdit))
                        return;
                    // The selected comment index is saved because the updates below may change it,
                    // and it is put back afterwards.
                    uint saveComment = ucIssueDetails.CommentsSelectedCommentIndex;
                    comment.SetText(ucEditComment.CommentEditText);
                    // IncludeInPublish(true) flags the issue, so PublishProject will pick it up.
                    bcIssue.IncludeInPublish(true);
                    SharedAnalytics.TrackEvent("Issue comments", "Edit comment");
                    List<BC_Issue> bcIssueList = GetSelectedIssues();
                    List<uint>     issueIndices     = Globals._isTileView
                        ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();

                    // The issue has changed. Mark as changed and add snapshot
                    // together with all other comments in this issue when publishing to current project.
                    //
                    if (IsAutoSyncActive())
                        ExecuteAutoPush(bcIssueList, issueIndices,false);
                    else
                    {
                        // Without auto sync, the issue UI and project buttons are refreshed here
                        // directly.
                        UpdateIssueUIAfterChanges(bcIssueList, issueIndices, false, false, true, false);
                        SetButtonsForProject();
                    }
                    ucIssueDetails.CommentsSelectedCommentIndex = saveComment;
                    SetActiveSection(ActiveSection.IssuesSection, false);
                }
                catch (Exception error)
                {
                    Globals.HandleException(error);
                }
            }
        }

        private void ucEditComment_ShowViewpointInfo(object sender, EventArgs e)
        {
            if (IsSingleIssueSelected() && ucIssueDetails.CommentsSelectedCommentIndex != uint.MaxValue)
            {
                ShowViewpointInfo(_issueDataIssueIndex, ucIssueDetails.CommentsSelectedCommentIndex);
            }
        }

        private void ucEditComment_EditCommentTakeSnapshot(object sender, EditCommentTakeSnapshotEventArgs e)
        {
            // Another handler may already have supplied the image, in which case nothing is done.
            if (e.IsHandled)
                return;

            string sSnapshotPath = GetCurrentPicturePath();
            // The file must exist as well as CreateSnapshot returning true before it is read. A
            // failed snapshot ends the handler without a message.
            if (CreateSnapshot(sSnapshotPath) && File.Exists(sSnapshotPath + Globals.FILE_SNAPSHOT))
            {
                try // Load it as a thumbnail
                {
                    using (FileStream fileStream = new FileStream(sSnapshotPath + Globals.FILE_SNAPSHOT,
                                                                  FileMode.Open, 
                                                                  FileAccess.Read))
                    using (Image source = Image.FromStream(fileStream))
                    {
                        // A Bitmap copy is handed back, so the event's image does not keep the
                        // stream or file open.
                        e.SnapshotImage = new Bitmap(source);
                        e.IsHandled     = true;
                    }
                }
                catch (Exception error)
                {
                    // Only a failure while reading the written file shows this message.
                    Globals.HandleException(error);
                    MessageBox.Show(Localization.GetText(Globals.TEXT_ERROR_CREATING_SNAPSHOT),
                                    "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Replaces the notified users of each selected issue with the users chosen in the picker.
        /// Issues lacking either the create or the remove permission are left alone. Example: if
        /// two issues are selected and only one allows both operations, only that one changes.
        /// </summary>
        private void ucSelectNotifiedUsers_NotifiableUsersSelectionChanged(object sender, EventArgs e)
        {
            List<BC_Issue> issues = GetSelectedIssues();

            if (issues.Count == 0)
                return;

            // The picker's indices are copied into a separate list before the loop adds them to
            // the issues.
            List<uint> users = new List<uint>(ucSelectNotifiedUsers.NotifiableUserIndices);

            bool wasChanged = false;

            foreach (BC_Issue issue in issues)
            {
                if (issue.IsOperationAllowed(BC_Operation.operationIssueCreateNotifiedUser)
                    && issue.IsOperationAllowed(BC_Operation.operationIssueRemoveNotifiedUser))
                {
                    // Existing users are removed first, so the final list matches the picker's
                    // selection.
                    if (issue.GetNumberOfNotifiedUsers() > 0)
                    {
                        issue.RemoveAllNotifiedUsers();
                        wasChanged = true;
                    }

                    foreach (uint user in users)
                    {
                        try
                        {
                            // A user that fails to add is logged, and the remaining users are
                            // still tried.
                            issue.AddNotifiedUserByIndex(user);
                            wasChanged = true;
                        }
                        catch (Exception error)
                        {
                            Globals.HandleException(error);
                        }
                    }

                    if (issue.GetNumberOfNotifiedUsers() > 0)
                        SharedAnalytics.TrackEvent("Issue management", "Notify is used");
                }
            }

            // Nothing is marked or refreshed when no issue changed.
            if (!wasChanged)
                return;

            // Indices come from whichever view is currently shown, matching the issues collected
            // by GetSelectedIssues.
            List<uint> issueIndices = Globals._isTileView     ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();
            // The issue has changed. Mark as changed and add snapshot
            // together with all other comments in this issue when publishing to current project.
            //
            MarkIssuesChanged(issues);
            UpdateIssueUIAfterChanges(issues, issueIndices, false, false, false, true);
        }

        /// <summary>
        /// Logs and returns null when the lookup throws, for instance when there is no active
        /// project.
        /// </summary>
        private BC_Issue GetIssueByIssueIndex(uint index)
        {
            BC_Issue issue = null;
            try
            {
                issue = Globals.mDataModel.GetActiveProject().GetIssueByIndex(index);
            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }
            return issue;
        }

        private List<BC_Issue> GetSelectedIssues(bool includeClosedIssues = true)
        {
            // Issue indices come from whichever view is shown and keep their order.
            List<BC_Issue> bcIssueList = new List<BC_Issue>();
            try
            {
                BC_Project bcProject = Globals.mDataModel.GetActiveProject();
                List<uint> issueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() 
                                                                    : GetSelectedIssueIndicesFromListView();

                // The count check refuses a selection larger than the project and returns an empty
                // list. With includeClosedIssues false, closed issues are skipped, so the list can
                // be shorter than the selection.
                if (issueIndices.Count > 0 && issueIndices.Count <= bcProject.GetNumberOfIssues())
                {
                    foreach (uint issueIndex in issueIndices)
                    {
                        BC_Issue bcIssue = bcProject.GetIssueByIndex(issueIndex);
                        if (includeClosedIssues || bcIssue.GetStatus() != BC_IssueStatus.IssueStatusClosed)
                        {
                            bcIssueList.Add(bcIssue);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }
            return bcIssueList;
        }

        /// <summary>
        /// Opens DlgIssue in EditIssue mode on the selected issues. Offline, only one issue may be
        /// edited at a time. A selection containing a deleted issue is refused.
        /// </summary>
        internal void EditSelectedIssues()
        {
            try
            {
                string sSnapshotPath = GetCurrentPicturePath();
                if (Globals.mDataModel.GetActiveProject().GetNumberOfIssues() > 0)
                {
                    List<uint>      issueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() 
                                                                         : GetSelectedIssueIndicesFromListView();
                    List<BC_Issue>  bcIssueList  = GetSelectedIssues();
                    // In offline mode, editing several issues at once is refused with a message.
                    if(!Globals.mWS_Params.IsEnabled && bcIssueList.Count > 1)
                    {
                        MessageBox.Show(Localization.GetText(Globals.TEXT_MULTI_EDIT_ONLINE), "JaltaTra BCF Manager");
                        return;
                    }

                    if (AnyIssueDeleted(bcIssueList)) return;

                    DlgIssue dlgIssueDetails = new DlgIssue();
                    bool     hiddenChanged   = false;
                    if (dlgIssueDetails.ShowForm(ref bcIssueList,
                                                 uint.MaxValue /* commentIndex */,
                                                 ref hiddenChanged,
                                                 Globals.IssueCreationStatus.EditIssue,
                                                 sSnapshotPath, null,
                                                 new DlgIssue.CreateSnapshot(CreateSnapshot),
                                                 new DlgIssue.OkToSetView(OkToSetView),
                                                 new DlgIssue.SetView(SetView)) == DialogResult.OK)
                    {
                        // The focused issue index is read before sorting, so focus returns to the
                        // same issue after rows move.
                        uint focusedIssueIndex = GetFocusedIssueIndex();
                        // Earlier publish problems are cleared and the issues are marked changed
                        // before the optional auto push and before the table is updated.
                        MarkIssuesProblemFree(bcIssueList);
                        MarkIssuesChanged(bcIssueList);

                        if (IsAutoSyncActive())
                            ExecuteAutoPush(bcIssueList, issueIndices, false);

                        // The order matters: rows are updated, then sorted, and only then are
                        // focus and selection located by issue index.
                        UpdateIssuesInDataTable(bcIssueList, issueIndices);
                        SortIssues();
                        FocusOnItemByIssueIndex(focusedIssueIndex);
                        SelectItemsByIssueIndices(issueIndices);
                        RefreshIssueView(true);
                        UpdateIssueUIAfterChanges(bcIssueList, issueIndices, false, false, true, true);
                    }
                }
            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }
        }

        /// <summary>
        /// Adds a comment to each selected issue through DlgIssue in AddComment mode. A selection
        /// containing a deleted issue is refused.
        /// </summary>
        private void AddComment()
        {
            try
            {
                DlgIssue dlgIssueDetails = new DlgIssue();
                string sSnapshotPath = GetCurrentPicturePath();
                
                if (Globals.mDataModel.GetActiveProject().GetNumberOfIssues() > 0)
                {
                    List<uint>      issueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() 
                                                                         : GetSelectedIssueIndicesFromListView();
                    List<BC_Issue>  bcIssueList  = GetSelectedIssues();
                    bool            hiddenChanged = false;

                    if (AnyIssueDeleted(bcIssueList)) return;

                    if (dlgIssueDetails.ShowForm(ref bcIssueList, 
                                                 uint.MaxValue,
                                                 ref hiddenChanged,
                                                 Globals.IssueCreationStatus.AddComment,
                                                 sSnapshotPath, null,
                                                 new DlgIssue.CreateSnapshot(CreateSnapshot),
                                                 new DlgIssue.OkToSetView(OkToSetView),
                                                 new DlgIssue.SetView(SetView)) == DialogResult.OK)
                    {
                        // Swallow 'hidden' because AddComment doesn't change selection state.

                        SharedAnalytics.TrackEvent("Issue comments", "Add comment");

                        // The issue has changed. 
                        // Mark as changed and add snapshot and comment.
                        MarkIssuesChanged(bcIssueList);
                        // The whole list is refreshed. A single selection also refreshes the
                        // detail pane and buttons for that issue, while a multiple selection
                        // leaves them as they are.
                        UpdateIssueList(true);

                        // If only one is selected.  Refresh the issue and update button state.
                        if (issueIndices.Count == 1)
                        {
                            ShowIssueData(issueIndices[0], true);
                            SetButtonsForIssueData(issueIndices[0]);
                        }
                    }
                    // Focus moves to the details pane whether the dialog was confirmed or
                    // cancelled.
                    ucIssueDetails.Focus();
                }
            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }
        }

        /// <summary>
        /// Edits the comment currently selected in the details pane of the issue at issueIndex,
        /// passing that comment index to the dialog.
        /// </summary>
        private void ChangeComment(uint issueIndex)
        {
            try
            {
                DlgIssue dlgIssueDetails = new DlgIssue();
                string sSnapshotPath = GetCurrentPicturePath();
                BC_Project bcProject = Globals.mDataModel.GetActiveProject();
                if (bcProject.GetNumberOfIssues() > 0)
                {
                    List<BC_Issue>  bcIssueList   = new List<BC_Issue>();
                    bool            hiddenChanged = false;
                    bcIssueList.Add(bcProject.GetIssueByIndex(issueIndex));

                    if (dlgIssueDetails.ShowForm(ref bcIssueList, 
                                                 ucIssueDetails.CommentsSelectedCommentIndex,
                                                 ref hiddenChanged,
                                                 Globals.IssueCreationStatus.EditComment,
                                                 sSnapshotPath, null,
                                                 new DlgIssue.CreateSnapshot(CreateSnapshot),
                                                 new DlgIssue.OkToSetView(OkToSetView),
                                                 new DlgIssue.SetView(SetView)) == DialogResult.OK)
                    {
                        // Only a confirmed dialog marks the issue changed and refreshes the views.
                        SharedAnalytics.TrackEvent("Issue comments", "Edit comment");
                        MarkIssuesChanged(bcIssueList);

                        // The selected issue has changed (the comment has changed). 
                        // Mark as changed and add snapshot to the selected comment.
                        UpdateIssueList(true);
                        RefreshIssueView(true);
                    }
                    ucIssueDetails.Focus();
                }
            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }
        }

        /// <summary>
        /// Walks every issue of the active project and throws away local work. Published issues
        /// with changes are reloaded through IssueDiscardChanges, and unpublished ones are removed
        /// where the project allows it. Afterwards the table is rebuilt, and the old selection is
        /// restored only if the row count did not change.
        /// </summary>
        public void DiscardAndReloadIssues()
        {
            try
            {
                BC_Project bcProject = Globals.mDataModel.GetActiveProject();
                uint issues          = bcProject.GetNumberOfIssues();
                // Row count and selection are captured before anything is removed, to decide later
                // whether the old selection still applies.
                int  oldCount_Issues = Globals._isTileView ? lvIssueTiles.Items.Count : dgvIssues.RowCount;
                List<uint> selectedIssues = Globals._isTileView ? GetSelectedIssueIndicesFromTileView()
                                                                  : GetSelectedIssueIndicesFromListView();

                // ii is unsigned, so counting down past 0 wraps to uint.MaxValue, which fails ii <
                // issues and ends the loop. With 3 issues it visits 2, 1 and 0; with 0 issues it
                // starts at uint.MaxValue and never runs. Going downwards means a removal can only
                // renumber issues that were already visited.
                for (uint ii = issues - 1; ii < issues; ii--)
                {
                    try
                    {
                        BC_Issue bcIssue = bcProject.GetIssueByIndex(ii);
                        bool isPublished = false;
                        // An exception from IsPublished counts as unpublished, which makes the
                        // issue a removal candidate below.
                        try { isPublished = bcIssue.IsPublished(); } catch (Exception) { isPublished = false;};
                            
                        bool   reloadIssue = false;
                        // Only published issues with changes are reloaded; reloadIssue stays false
                        // for all others.
                        if (bcIssue.HasChanges() & isPublished)
                            reloadIssue = Globals.IssueDiscardChanges(bcIssue);

                        // The row is updated before a possible removal.
                        UpdateIssueInDataTable(bcIssue, ii);

                        // An unpublished issue that was not reloaded is removed if the project allows it.
                        // Published issues are kept, so an issue is removed only if it is unpublished
                        // and can be removed.
                        if (!reloadIssue)
                        {
                            // Published issues are never removed here, even when
                            // IssueDiscardChanges returns false for them.
                            if (!isPublished && bcProject.CanRemoveIssueByIndex(ii))
                                DeleteIssue(ii);
                        }
                        else
                            try
                            {
                                // A reloaded issue's entry, keyed by its GUID, is removed from
                                // publishIssueProblems.
                                if (publishIssueProblems.ContainsKey(bcIssue.GetGuid()))
                                    publishIssueProblems.Remove(bcIssue.GetGuid());
                            }
                            catch (Exception error)
                            {
                                Globals.HandleException(error);
                            }
                    }
                    catch (Exception error)
                    {
                        // A failure for one issue is logged, and the walk continues with the next
                        // lower index.
                        Globals.HandleException(error);
                    }
                }

                RegenerateIssueDataTable();
                SortIssues();

                int newIssueCount = Globals._isTileView ? lvIssueTiles.Items.Count : dgvIssues.RowCount;
                // Equal counts are taken to mean no issue was removed, so focus and selection
                // return to the earlier issue indices; otherwise they go to the first row.
                if (oldCount_Issues == newIssueCount)
                {
                    FocusOnItemByIssueIndex(selectedIssues[0], false);
                    SelectItemsByIssueIndices(selectedIssues);
                }
                else
                {
                    FocusOnItemByItemIndex(0);
                    SelectItemByItemIndex(0);
                }
                RefreshIssueView(true);
                ShowIssueData(true);
                // The tile list is repainted explicitly in addition to the refresh above.
                lvIssueTiles.Invalidate();
            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }
        }

        /// <summary>
        /// Publishes every issue flagged by IncludeInPublish, in index order. It returns false if
        /// any publish fails or an exception occurs. The indices are collected first, so the
        /// progress bar's maximum is known before publishing starts.
        /// </summary>
        private bool PublishProject ()
        {
            bool bOk = true;
            try
            {
                BC_Project bcProject = Globals.mDataModel.GetActiveProject();
                BC_Issue   bcIssue   = null;
                uint       issues    = bcProject.GetNumberOfIssues();
                List<uint> publishedIssues = new List<uint>();

                for (uint ii = 0; ii < issues; ii++)
                {
                    bcIssue = bcProject.GetIssueByIndex(ii);
                    if (bcIssue != null && bcIssue.IsIncludedInPublish())
                    {
                        publishedIssues.Add(ii);
                    }
                }

                if (publishedIssues.Count > 0)
                {
                    // The control is disabled while publishing, so no input reaches it meanwhile.
                    // It is re-enabled on both the normal and the error path.
                    Enabled = false;
                    pbIssuePublish.Visible = true;
                    pbIssuePublish.Minimum = 0;
                    pbIssuePublish.Maximum = publishedIssues.Count;
                    pbIssuePublish.Value   = 0;
                    pbIssuePublish.Step    = 1;

                    // The loop stops at the first issue whose publish returns false, and later
                    // issues are not attempted. Example: with 4 flagged issues and a failure on
                    // the second, the bar stops at 2 of 4.
                    for (int publishIssueIndex = 0; publishIssueIndex < publishedIssues.Count && bOk ; publishIssueIndex++)
                    {
                        bcIssue = bcProject.GetIssueByIndex(publishedIssues[publishIssueIndex]);
                        // Problems are collected in publishIssueProblems. The third argument is
                        // false in robot mode.
                        bOk = Globals.IssuePublishNow(bcIssue, publishIssueProblems, !this._robotModeActive);

                        pbIssuePublish.PerformStep();
                        pbIssuePublish.Refresh();
                    }
                    Enabled = true;
                    pbIssuePublish.Refresh();
                    pbIssuePublish.Visible = false;
                }
                bcProject.Refresh(); // run stored queries again
            }
            catch (Exception error)
            {
                if (!_robotModeActive)
                {
                    // In robot mode, no message box appears. Otherwise the text depends on whether
                    // the exception message contains "BC_Exception: 2 ".
                    MessageBox.Show(error.Message.Contains("BC_Exception: 2 ")
                                        ? Localization.GetText(Globals.TEXT_REFRESH_ERROR_CONN)
                                        : Localization.GetText(Globals.TEXT_REFRESH_ERROR),
                                    "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                Enabled = true;
                bOk = false;
            }
            // Buttons are updated on every outcome, success or failure.
            SetButtonsForProject();

            return bOk;
        }
    }
}
