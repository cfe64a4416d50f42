/*
 * Saves the active BCF project to a file and decides, when the dialog closes, whether issues need
 * a prompt, a save, an online publish or nothing. ExportBcfFile and SaveOnExit both reach the file
 * through SaveProject, which runs SaveIssues: a save dialog picks the path and BCF version, the
 * project saves itself, and the last directory, open dialog and recent-files list are updated from
 * the chosen path. Robot mode (_robotModeActive) skips the yes/no prompts and the save warning and
 * takes the saving answer. The rest of this part of the form holds construction helpers, tool
 * strip scaling, paired suspend/resume of drawing, connection events, the search filter text and
 * the localization of captions.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace BCF_Manager
{
    public partial class DlgMain
    {
        #region EXPORT_BCF_FILE

        /// <summary>
        /// Runs a save and then rebuilds the issue view whether or not the save succeeded, so a
        /// cancelled save dialog still ends with the list regenerated, sorted and the top item
        /// selected.
        /// </summary>
        private void ExportBcfFile()
        {
            try
            {
                // Analytics are sent only when SaveProject returns true, that is, after a file was
                // actually written.
                if (SaveProject())
                {
                    SharedAnalytics.TrackEvent("Issue management", "Save BCF");
                }

                // The table is regenerated before sorting, and sorting comes before index 0 is
                // focused, so the item picked is the first of the freshly sorted list.
                RegenerateIssueDataTable();
                SortIssues();
                FocusOnItemByItemIndex(0); //since .Select() is not working anymore, we need to focus on top
                SelectItemByItemIndex(0); //and select the first item

                RefreshIssueView(true);
                ShowIssueData(true);
            }
            catch (System.Exception ex)
            {
                // Any exception from the save or the view refresh ends here and is not rethrown,
                // so callers of ExportBcfFile never see it.
                Globals.HandleException(ex);
            }
        }
        #endregion EXPORT_BCF_FILE

        #region INTERNAL_METHODS

        #region SAVE_ON_EXIT
        /// <summary>
        /// Shows the save question with Yes/No/Cancel or only Yes/No; with Yes/No there is no
        /// Cancel result, so the caller's cancel branch cannot be reached from this prompt.
        /// </summary>
        private static DialogResult ShowSaveChangesDialog(bool isOnline, bool showCancelButton, string msgBoxMessage)
        {
            DialogResult result = DialogResult.None;
            MessageBoxButtons buttons;
            if (showCancelButton)
            {
                buttons = MessageBoxButtons.YesNoCancel;
            }
            else
            {
                buttons = MessageBoxButtons.YesNo;
            }

            result = MessageBox.Show(msgBoxMessage, sMessageBoxCaption, buttons, MessageBoxIcon.Question);

            return result;
        }

        /// <summary>
        /// Returns true when the caller may go on closing and false when the user cancelled or a
        /// save or publish failed. With no active project, no projects or an issue-free project it
        /// returns true without asking.
        /// </summary>
        public Boolean SaveOnExit(Boolean showCancelButton = true)
        {
            Boolean returnValue = false;
            BC_Project activeProject = null;

            try
            {
                // GetActiveProject may throw when nothing is loaded; the exception is swallowed
                // and activeProject stays null, which the next block treats as nothing to save.
                activeProject = Globals.mDataModel.GetActiveProject();
            }
            catch (System.Exception)
            {
                //nothing found, so we're sure we don't need to save this project -> count projects is 0
            }
            try
            {
                // The null check comes first so GetNumberOfIssues is never called on a missing
                // project.
                if ((activeProject != null) && (Globals.mDataModel.GetNumberOfProjects() > 0 && activeProject.GetNumberOfIssues() > 0))
                {
                    bool hasIssuesToSave, changeIssuesWillBeReverted;
                    // Two separate questions: whether issues are unsaved, and whether edits exist
                    // that a revert would lose; the prompt text and the kind of dialog shown
                    // follow from these two flags.
                    hasIssuesToSave = HasIssuesToSave(activeProject);
                    changeIssuesWillBeReverted = HasIssuesWithChanges(activeProject);


                    // Only show message when changes need to be saved, or have been made
                    // and which will be lost in case of a 'revert' operation.
                    // process PublishProject when user is online.
                    bool isOnline = Globals.mWS_Params.IsEnabled;
                    if (hasIssuesToSave || changeIssuesWillBeReverted)
                    {
                        String msgBoxMessage = string.Empty;

                        // Online message built from both flags: with both set, the save text, a
                        // blank line and the lost-changes text are joined; with only the revert
                        // flag, the lost-changes text is followed by the continue question, and
                        // the dialog below becomes OK/Cancel.
                        if (isOnline)
                        {
                            if (hasIssuesToSave)
                            {
                                msgBoxMessage = PRIVIVEX.Localization.GetText(Globals.TEXT_SAVE_CHANGES_ONLINE);
                            }
                            if (changeIssuesWillBeReverted)
                            {
                                if (hasIssuesToSave)
                                {
                                    msgBoxMessage = msgBoxMessage + "\n\n" +
                                                        PRIVIVEX.Localization.GetText(Globals.TEXT_SAVE_CHANGES_LOST) + " ";
                                }
                                else
                                {
                                    msgBoxMessage = PRIVIVEX.Localization.GetText(Globals.TEXT_SAVE_CHANGES_LOST) + " " +
                                                        PRIVIVEX.Localization.GetText(Globals.TEXT_QUESTION_CONTINUE)
                                                        ;
                                }
                            }
                        }
                        else if (changeIssuesWillBeReverted)
                        {
                            msgBoxMessage = PRIVIVEX.Localization.GetText(Globals.TEXT_SAVE_CHANGES_OFFLINE);
                        }
                        else
                        {
                            // Offline with nothing that a revert would lose: unsaved issues alone
                            // raise no prompt, and true is returned at once.
                            return true;
                        }
                        // Unsaved issues get a Yes/No(/Cancel) prompt that can save or publish;
                        // otherwise the user only confirms that changes will be reverted.
                        if (hasIssuesToSave)
                        {
                            // The current cursor is kept and the default one shown while the
                            // prompt is open, then restored afterwards.
                            Cursor l_tempCursor = this.Cursor;
                            this.Cursor = Cursors.Default;

                            if (!_robotModeActive)
                            {
                                DialogResult saveResult = ShowSaveChangesDialog(isOnline, showCancelButton, msgBoxMessage);
                                switch (saveResult)
                                {
                                    // Yes publishes to the server when online and writes a file
                                    // when offline; the return value then follows the success of
                                    // that operation, so a failed or cancelled save keeps the
                                    // dialog open.
                                    case DialogResult.Yes:
                                        if (isOnline)
                                        {
                                            returnValue = PublishProject();
                                        }
                                        else
                                        {
                                            returnValue = SaveProject();
                                        }
                                        break;

                                    // No discards the changes and removes the unzip folder with
                                    // its contents; a failure to delete is reported and warned
                                    // about but still returns true, so closing is never blocked by
                                    // it.
                                    case DialogResult.No:
                                        try
                                        {
                                            if (Directory.Exists(Globals.sUnzipPath))
                                            {
                                                Directory.Delete(Globals.sUnzipPath, true);
                                            }
                                        }
                                        catch (System.Exception ex)
                                        {
                                            Globals.HandleException(ex);
                                            System.Windows.Forms.MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_UNZIP_FOLDER_CANNOT_BE_REMOVED), sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        returnValue = true;
                                        break;

                                    // Cancel, or any other result, returns false and stops the
                                    // close.
                                    default:
                                        returnValue = false;
                                        break;
                                }
                            }
                            else /* if we are in robot mode we force the save of the project */
                            {
                                if(isOnline)
                                {
                                    returnValue = PublishProject();
                                }
                                else
                                {
                                    returnValue = SaveProject();
                                }
                            }
                            
                            this.Cursor = l_tempCursor;
                        }
                        else
                        {
                            // inform user that changes will be reverted
                            Cursor l_tempCursor = this.Cursor;
                            this.Cursor = Cursors.Default;

                            DialogResult confirmResult;
                            if (!_robotModeActive)
                            {
                                // Revert-only case: OK lets the close continue, Cancel or closing
                                // the box returns false.
                                confirmResult = MessageBox.Show(msgBoxMessage, sMessageBoxCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                                switch (confirmResult)
                                {
                                    case DialogResult.OK:
                                        returnValue = true;
                                        break;

                                    default:
                                        returnValue = false;
                                        break;
                                }
                            }
                            else
                            {
                                // Robot mode accepts the revert without asking.
                                returnValue = true;
                            }
                            
                            this.Cursor = l_tempCursor;
                        }
                    } //if (hasIssuesToSave || changeIssuesWillBeReverted)
                    else
                    {
                        returnValue = true; // nothing to be saved, okay to continue
                    }
                }
                else
                {
                    returnValue = true; // nothing to be saved, okay to continue
                }
            }
            catch (System.Exception ex)
            {
                Globals.HandleException(ex);
                // An exception anywhere in the decision returns true, so a failure here never
                // traps the user in the dialog.
                returnValue = true; // default fallback, always allow to exit if an exception is raised
            }

            // Settings are updated and written after the decision on every path that reaches the
            // end, whether the answer was true or false.
            UpdateSettings();
            Globals.SaveSettings();

            return returnValue;
        }

        /// <summary>
        /// Used where no cancel is wanted: the prompt offers only Yes/No and the returned value is
        /// ignored.
        /// </summary>
        private void SaveOnExitDelegate()
        {
            SaveOnExit(false);
        }
        #endregion SAVE_ON_EXIT

        #region SAVE_PROJECT
        /// <summary>
        /// Wraps SaveIssues for the active project. A failed save shows a warning only when the
        /// user did not cancel the file dialog and robot mode is off; a cancel returns false
        /// silently. With no active project SaveIssues returns false without cancelling, so the
        /// warning appears.
        /// </summary>
        private Boolean SaveProject()
        {
            Boolean returnValue = false;
            bool closeOrCancelled = false;

            if (SaveIssues(Globals.mDataModel.GetActiveProject(), out closeOrCancelled))
            {
                returnValue = true;
            }
            else 
            {
                if (!closeOrCancelled)
                {
                    if (!_robotModeActive)
                    {
                        MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_SAVE_ISSUES_ERROR), sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Asks for a target path, saves the project in the BCF version matching the chosen filter
        /// and records that path in the dialogs, recent files and title bar. Returns true only
        /// after OK; closeOrCancelled is true only for Cancel, so SaveProject can tell a cancel
        /// from a failure.
        /// </summary>
        private Boolean SaveIssues(BC_Project projectToSave, out bool closeOrCancelled)
        {
            closeOrCancelled = false;
            if (projectToSave == null)
            {
                return false;
            }

            Boolean returnValue = false;
            try
            {
                // A name from an earlier load or save is preferred; otherwise the project title is
                // proposed as the file name.
                saveFileDialog.FileName = IsExistingFileNameAvailable() ? GetExistingFileName() : projectToSave.GetTitle();
                CleanupInvalidChars();

                // Three filter entries; FilterIndex counts from 1, so index 1 is the .bcf entry
                // and 2 and 3 are the two .bcfzip entries.
                saveFileDialog.Filter = "BCF 2.1|*.bcf|BCF 2.0|*.bcfzip|BCF 1.0|*.bcfzip";

                // With no proposed name, settings are read again so the dialog opens in the last
                // directory used; otherwise a full path such as C:\p\a.bcf is split into
                // InitialDirectory C:\p and FileName a.bcf.
                if (string.IsNullOrEmpty(saveFileDialog.FileName))
                {
                    Globals.ReadSettings();
                    saveFileDialog.InitialDirectory = Globals.sLastDirectoryUsed;
                }
                else
                {
                    saveFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);
                    saveFileDialog.FileName = System.IO.Path.GetFileName(saveFileDialog.FileName);
                }

                DialogResult l_result = saveFileDialog.ShowDialog();
                if (l_result == System.Windows.Forms.DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    string l_selectedPath = saveFileDialog.FileName;

                    // The filter the user picked, not the typed extension, decides the version
                    // passed to Save: index 1 gives bcfVersion_2_1, 2 gives bcfVersion_2_0 and 3
                    // gives bcfVersion_1_1.
                    if (saveFileDialog.FilterIndex == 1)
                    {
                        projectToSave.Save(l_selectedPath, BC_BcfVersion.bcfVersion_2_1);
                    }
                    else if (saveFileDialog.FilterIndex == 2)
                    {
                        projectToSave.Save(l_selectedPath, BC_BcfVersion.bcfVersion_2_0);
                    }
                    else if (saveFileDialog.FilterIndex == 3)
                    {
                        projectToSave.Save(l_selectedPath, BC_BcfVersion.bcfVersion_1_1);
                    }
                    // The saved file's folder becomes the default for the next dialog that starts
                    // from the last directory.
                    Globals.sLastDirectoryUsed = System.IO.Path.GetDirectoryName(l_selectedPath);

                    /**
                     * After performing SAVE opertion we set the selected path for the following OPEN operation
                     */
                    openFileDialog.FileName = saveFileDialog.FileName;

                    UpdateMRUs(l_selectedPath);

                    Cursor.Current = Cursors.Default;
                    returnValue = true;

                    // After a file save the project title label shows the offline text, and the
                    // full saved path goes into its tool tip.
                    lblProjectTitle.Text = PRIVIVEX.Localization.GetText(Globals.GUI_OFFLINE);
                    ToolTip1.SetToolTip(lblProjectTitle, l_selectedPath);
                }
                else if (l_result == DialogResult.Cancel)
                {
                    // Only an explicit Cancel sets the flag; any other non-OK result leaves both
                    // outputs false.
                    closeOrCancelled = true;
                }
            }
            catch (System.Exception ex)
            {
                // An exception counts as a failure and not as a cancel, so SaveProject shows its
                // warning for it.
                Globals.HandleException(ex);
                returnValue = false;
                closeOrCancelled = false;
            }
            return returnValue;

        }
        #endregion SAVE_PROJECT

        #endregion INTERNAL_METHODS

        #region INSTANCE_AND_CONSTRUCTION
        internal static DlgMain Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The parameterless constructor passes two empty strings to the two-argument constructor.
        /// </summary>
        public DlgMain() : this(string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Reads always come from the base form; only assignments are filtered, so under AutoCAD
        /// every new font value is dropped and the form keeps the font it has.
        /// </summary>
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                // the host font must not be overridden when running inside AutoCAD
                if (!Globals.HostAppIsAutoCAD())
                {
                    base.Font = value;
                }
            }
        }

        /// <summary>
        /// Loads the named assembly from the folder of the executing assembly, joined with a
        /// backslash. On failure the user sees a localized message with the file name and product
        /// name and the method returns normally, so the caller carries on without the assembly.
        /// </summary>
        private void LoadDllFromFolder(string dllToLoad)
        {
            try
            {
                string l_assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                Assembly.LoadFrom(l_assemblyFolder + "\\" + dllToLoad);
            }
            catch (System.Exception)
            {
                MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_DLL_LOAD_FAILURE, new object[] { dllToLoad, "JaltaTra BCF Manager" }));
            }
        }
        #endregion INSTANCE_AND_CONSTRUCTION

        #region DRAWING_HELPERS
        /// <summary>
        /// Multiplies every item's margin and padding, and the drop-down width of split buttons, by
        /// the display scale. The scale is truncated to an int first: 1.5 becomes 1 and leaves the
        /// strip unchanged, while 2.0 turns a margin of 3 into 6.
        /// </summary>
        internal static void scaleToolstrip(ref ToolStrip ts)
        {
            int l_scale = (int)IconHelper.GetResizeScale();
            if (l_scale == 1)
            {
                return;
            }

            foreach (ToolStripItem l_item in ts.Items)
            {
                Padding l_margin = l_item.Margin;
                Padding l_padding = l_item.Padding;
                l_item.Margin = new Padding(l_margin.Left * l_scale, l_margin.Top * l_scale, l_margin.Right * l_scale, l_margin.Bottom * l_scale);
                l_item.Padding = new Padding(l_padding.Left * l_scale, l_padding.Top * l_scale, l_padding.Right * l_scale, l_padding.Bottom * l_scale);

                // An exact type comparison, so only items whose type is ToolStripSplitButton
                // itself get their drop-down width scaled; subclasses do not.
                if (l_item.GetType() == typeof(ToolStripSplitButton))
                {
                    ToolStripSplitButton l_splitButton = (ToolStripSplitButton)l_item;
                    l_splitButton.DropDownButtonWidth *= l_scale;
                }
            }
        }

        /// <summary>
        /// Stops redrawing of the issue list in its current form (tile list or grid) and of the
        /// detail panel; it has to be paired with ResumeControlsDrawing.
        /// </summary>
        private void SuspendControlsDrawing()
        {
            Control l_issueControl = Globals._isTileView ? (Control)lvIssueTiles : dgvIssues;
            NativeMethods.SuspendControlDrawing(l_issueControl);
            NativeMethods.SuspendControlDrawing(ucIssueDetails);
        }

        /// <summary>
        /// Picks its control from the same tile-view flag as SuspendControlsDrawing; if the flag
        /// changes between the two calls, drawing resumes on the other control and the suspended
        /// one stays suspended.
        /// </summary>
        private void ResumeControlsDrawing()
        {
            Control l_issueControl = Globals._isTileView ? (Control)lvIssueTiles : dgvIssues;
            NativeMethods.ResumeControlDrawing(l_issueControl);
            NativeMethods.ResumeControlDrawing(ucIssueDetails);
        }

        /// <summary>
        /// Packs two 16-bit values into one int with lowPart in the low word. The cast to ushort
        /// stops sign extension: lowPart -1 becomes 65535, so MakeLong(-1, 2) is 131072 | 65535 =
        /// 196607 rather than -1.
        /// </summary>
        public int MakeLong(short lowPart, short highPart)
        {
            return (ushort)lowPart | (highPart << 16);
        }

        internal void ListViewItem_SetSpacing(ListView listview, short leftPadding, short topPadding)
        {
            // Asking for the handle before the list sits in a window would make it outside the
            // window (Mono); the spacing is set again once the list is shown.
            if (!listview.IsHandleCreated) return;
            // 0x1035 = LVM_SETICONSPACING
            NativeMethods.SendMessage(listview.Handle, 0x1035, IntPtr.Zero, MakeLong(leftPadding, topPadding));
        }
        #endregion DRAWING_HELPERS

        #region EVENTS
        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event EventHandler Synchronized;

        /// <summary>
        /// Raises Synchronized; with no subscribers the null-conditional call does nothing.
        /// </summary>
        private void OnSynchronize()
        {
            Synchronized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Subscribers are notified before the form is brought to the front.
        /// </summary>
        protected virtual void OnConnected(EventArgs e)
        {
            Connected?.Invoke(this, e);
            BringToFront();
        }

        protected virtual void OnDisconnected(EventArgs e)
        {
            Disconnected?.Invoke(this, e);
        }
        #endregion EVENTS

        #region FILTER
        public string FilterText
        {
            get { return _filterText; }
            // The text box shows the value as given, but the stored filter is the lower-cased
            // value with any leading /i removed and trimmed. Example: "/I  Wall" is shown as
            // typed, stored as "wall", and comment search is skipped; the getter returns the
            // stored text.
            set
            {
                if (tsTextBox_DisplayFilter.Visible)
                {
                    tsTextBox_DisplayFilter.Text = value;
                }

                _filterText = value.ToLower();
                // Reset on every assignment, so a later value without /i searches comments again.
                _skipSearchingComments = false;

                // a leading "/i" restricts the search to the issues and skips their comments
                if (_filterText.StartsWith("/i"))
                {
                    _skipSearchingComments = true;
                    _filterText = _filterText.Substring(2).TrimStart();
                }
            }
        }
        #endregion FILTER

        #region ZOOM_MESSAGES
        private void AddZoomMessage(string msg)
        {
            // Adds the message to the shared list in Globals, always with 0 as the second
            // argument.
            Globals.AddZoomMessage(msg, 0);
        }

        /// <summary>
        /// Shows the zoom-message button only when the shared list holds at least one message; it
        /// never hides the button, so an emptied list leaves it visible.
        /// </summary>
        private void ShowZoomMessage()
        {
            if (Globals.lZoomMessages.Count <= 0)
            {
                return;
            }

            tsButton_VPZoomMessage.Visible = true;
            bZoomMessageVisible = true;
        }
        #endregion ZOOM_MESSAGES

        #region LOCALIZATION
        /// <summary>
        /// For a host that has no Revit ribbon to do it (AutoCAD): reads the settings and loads the
        /// language as CommandContainer.BuildRibbon does, then sets the texts that the constructor
        /// set in that language, the offline project's with it.
        /// </summary>
        public void Initialize()
        {
            // Settings are read first, then the language is loaded from the folder of the
            // executing assembly with a trailing backslash; the captions are translated only after
            // that, so they take the texts of the loaded language.
            Globals.ReadSettings();
            Globals.sLanguagePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";
            Globals.LoadLanguage();
            TranslateCaptions();
            // This tool tip is set here and not in TranslateCaptions, so it gets a text only when
            // Initialize runs.
            tsButton_ShowIDSPalette.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_SHOW_IDS_SPECIFICATIONS_PALETTE);
            // The offline project is created last, after the captions and tool tips have been set.
            CreateOfflineProject();
        }

        /// <summary>
        /// Puts localized texts on the grid headers, the embedded controls, the menus and the
        /// toolbars. The window title stays the fixed product name in every language. Columns are
        /// looked up by the name constants in Globals, so a renamed grid column must be renamed
        /// there too.
        /// </summary>
        private void TranslateCaptions()
        {
            this.Text = "JaltaTra BCF Manager";

            // column headers of the issue list
            DataGridViewColumnCollection l_columns = dgvIssues.Columns;
            // Each header takes its text from a key in Globals; several columns share a key with a
            // label in the issue details.
            l_columns[Globals.ISSUE_COLUMNNAME_NR].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_NR);
            l_columns[Globals.ISSUE_COLUMNNAME_MODIFIEDON].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_MODIFIED);
            l_columns[Globals.ISSUE_COLUMNNAME_TITLE].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_TITLE);
            l_columns[Globals.ISSUE_COLUMNNAME_STATUS].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_STATUS);
            l_columns[Globals.ISSUE_COLUMNNAME_ASSIGNEDTO].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_ASSIGNED);
            l_columns[Globals.ISSUE_COLUMNNAME_AUTHOR].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_CREATOR);
            l_columns[Globals.ISSUE_COLUMNNAME_FAVORITES].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_FAVORITES);
            l_columns[Globals.ISSUE_COLUMNNAME_TOPUBLISH].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_MODIFIED);
            l_columns[Globals.ISSUE_COLUMNNAME_AREA].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_AREA);
            l_columns[Globals.ISSUE_COLUMNNAME_TYPE].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_TYPE);
            l_columns[Globals.ISSUE_COLUMNNAME_LABELS].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_LABEL);
            l_columns[Globals.ISSUE_COLUMNNAME_MILESTONE].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_MILESTONE);
            l_columns[Globals.ISSUE_COLUMNNAME_DEADLINE].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_DEADLINE);
            l_columns[Globals.ISSUE_COLUMNNAME_PRIORITY].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_PRIORITY);
            l_columns[Globals.ISSUE_COLUMNNAME_VISIBLEFOR].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_VISIBILITY);
            l_columns[Globals.ISSUE_COLUMNNAME_APPROVAL].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_APPROVAL);
            l_columns[Globals.ISSUE_COLUMNNAME_CUSTOMSELECT1].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_CUSTOM_ONE);
            l_columns[Globals.ISSUE_COLUMNNAME_CUSTOMSELECT2].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_CUSTOM_TWO);

            // embedded user controls
            ucIssueDetails.Localize();
            // Each embedded control sets its own texts through its Localize method.
            ucQuickEditIssues.Localize();
            ucQuickComment.Localize();
            ucQuickIssueInfo.Localize();
            ucEditComment.Localize();
            ucSelectNotifiedUsers.Localize();

            // view, misc and filter menus
            tsMenuItem_View_List.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LIST);
            tsMenuItem_View_Tile_Small.Text = PRIVIVEX.Localization.GetText(Globals.GUI_SMALL);
            tsMenuItem_View_Tile_Medium.Text = PRIVIVEX.Localization.GetText(Globals.GUI_MEDIUM);
            tsMenuItem_View_Tile_Large.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LARGE);
            tsDropDownButton_Misc_Settings.Text = PRIVIVEX.Localization.GetText(Globals.GUI_SETTINGS);
            tsDropDownButton_Misc_Info.Text = PRIVIVEX.Localization.GetText(Globals.GUI_INFO);
            tsDropDownButton_Misc_Help.Text = PRIVIVEX.Localization.GetText(Globals.GUI_HELP);
            tsMenuItemFilter.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ISSUE_FILTER);
            tsMenuItemFavoritesRed.Text = PRIVIVEX.Localization.GetText(Globals.GUI_MENU_SHOW_RED_FAVORITES);
            tsMenuItemFavoritesYellow.Text = PRIVIVEX.Localization.GetText(Globals.GUI_MENU_SHOW_YELLOW_FAVORITES);
            tsMenuItemFavoritesGreen.Text = PRIVIVEX.Localization.GetText(Globals.GUI_MENU_SHOW_GREEN_FAVORITES);
            tsMenuItemResetFilter.Text = PRIVIVEX.Localization.GetText(Globals.GUI_RESET);
            ToolTip1.SetToolTip(lblFilterInfo, PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_FILTER_INFO));

            // main toolbar
            tsButton_NewOfflineProject.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_OFFLINE_PROJECT);
            tsSplitButton_Open.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_IMPORT_BCF_FILE);
            tsButton_Save.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_EXPORT_BCF_FILE);
            tsSplitButton_Connect.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_CONNECT);
            tsSplitButton_Publish.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_SYNC_PROJECT);
            // The product name fills the placeholder of the out-of-date message.
            tsButton_NewVersion.ToolTipText = PRIVIVEX.Localization.GetText(Globals.TEXT_BCF_MANAGER_NOT_UP_TO_DATE, new object[] { "JaltaTra BCF Manager" });
            tsDropDownButton_View.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_SWITCH_BETWEEN_LIST_TILE_VIEW);
            tsDropDownButton_Filter.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_SHOW_FILTER_DIALOG);
            tsTextBox_DisplayFilter.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_SEARCH_ISSUE);
            tsDropDownButton_Misc.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_SHOW_BCF_OPTIONS);
            tsDropDownButton_Misc_Settings.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_OPEN_SETTINGS);
            tsDropDownButton_Misc_Info.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_OPEN_INFO);
            tsDropDownButton_Misc_Help.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_OPEN_HELP);

            // viewpoint toolbar
            tsButton_VPLargeView.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_ZOOM_SNAPSHOT);
            tsButton_VPViewpointInfo.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_SHOW_VIEWPOINT_INFO);
            tsButton_VPBoundingBox.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_BOX);
            tsmi_DiscardAndReloadProject.Text = PRIVIVEX.Localization.GetText(Globals.GUI_DISCARD_AND_RELOAD_PROJECT);
            tsmi_DiscardAndReloadProject.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_DISCARD_AND_RELOAD_PROJECT);
            tsMenuItem_AutoSync.Text = PRIVIVEX.Localization.GetText(Globals.GUI_MENU_TOGGLE_AUTO_SYNC);
            tsMenuItem_AutoSync.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_MENU_TOGGLE_AUTO_SYNC);
            tsButton_VPZoomMessage.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_ZOOM_INFO);
            tsSplitButton_VPCaptureViewpoint.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_TTIP_TEXT);
            tsButton_VPEditImage.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_EDIT_IMAGE);
            tsButton_VPDelete.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_DELETE_VIEWPOINT);
            tsSplitButton_VPZoomTo.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_ZOOMTO_TTIP_TEXT);
            tsButton_VPMakeDefault.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_OVERRIDE_DEFAULT_VP);

            // viewpoint capture and zoom menu texts
            tsMenu_VPCaptureOrPasteImage.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_LBL_PASTEIMAGE);
            tsMenu_VPOpenImage.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_LBL_OPENIMAGE);
            tsMenu_VPSaveCameraPropertiesOnly.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_LBL_CAMERAONLY);
            tsMenu_VPSaveAutoVisibleHidden.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_LBL_AUTOVISIBLEHIDDEN);
            tsMenu_VPSaveVisible.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_LBL_VISIBLECOMPS);
            tsMenu_VPSaveHidden.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_LBL_HIDDENCOMPS);
            tsMenu_VPSaveSelected.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_LBL_SELECTEDCOMPS);
            tsMenu_VPSaveSelections.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_LBL_SAVESELECTION);
            tsMenu_VPSaveOverrideColors.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_LBL_SAVECOLOROVERRIDE);
            tsMenu_VPSmartZoom.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ZOOMTO_LBL_SMART);
            tsMenu_VPFullZoom.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ZOOMTO_LBL_FULL);
            tsMenu_VPQuickZoom.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ZOOMTO_LBL_QUICK);

            // viewpoint capture and zoom menu tool tips
            tsMenu_VPCaptureOrPasteImage.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_PASTE_IMAGE);
            tsMenu_VPOpenImage.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_OPEN_IMAGE);
            tsMenu_VPSaveCameraPropertiesOnly.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_TTIP_CAMERAONLY);
            tsMenu_VPSaveAutoVisibleHidden.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_TTIP_AUTOVISIBLEHIDDEN);
            tsMenu_VPSaveVisible.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_TTIP_VISIBLECOMPS);
            tsMenu_VPSaveHidden.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_TTIP_HIDDENCOMPS);
            tsMenu_VPSaveSelected.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_TTIP_SELECTEDCOMPS);
            tsMenu_VPSaveSelections.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_TTIP_SAVESELECTION);
            tsMenu_VPSaveOverrideColors.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_ADDVP_TTIP_SAVECOLOROVERRIDE);
            tsMenu_VPSmartZoom.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_ZOOMTO_TTIP_SMART);
            tsMenu_VPFullZoom.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_ZOOMTO_TTIP_FULL);
            tsMenu_VPQuickZoom.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_ZOOMTO_TTIP_QUICK);

            // issue toolbar
            tsButton_EditIssue.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_EDIT_ISSUE);
            tsButton_AddIssue.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_ADD_NEW_ISSUE);
            tsButton_DeleteIssue.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_DELETE_SELECTED_ISSUE);

            // The grid's tool tip tells the user that a double-click zooms to the issue.
            ToolTip1.SetToolTip(dgvIssues, PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_DOUBLECLICK_TO_ZOOM_TO));
            ToolTip1.SetToolTip(logoPrivivex, VersionGlobals.sDisplayCopyRight);
        }
        #endregion LOCALIZATION
    }


}
