/*
 * Keeps the issue list side of the main dialog in step with the active project and the connection
 * state. CheckConnection picks an online, offline or reset mode from the web-service settings in
 * Globals. Each mode clears the view through ClearAll, then reloads the project or only adjusts
 * column headers and buttons. FillDataRow turns one issue into a row of the shared dataTable:
 * display text, hidden sort keys, status icons and a colour index, with optional columns filled
 * only when the project has that field. The remaining helpers size the split panels, lay out
 * buttons, poll for an add-on version and set up the column-selection context menu.
 */
using System.Linq;

namespace BCF_Manager
{
    public partial class DlgMain : System.Windows.Forms.UserControl
    {
        public void Panel2Collapse(bool collapsed)
        {
            // Layout is suspended so the size pins and the collapse below are applied as one
            // layout pass.
            splitContainer1.SuspendLayout();
            // Minimum and maximum are both set to Panel1's current size, so the panel is meant to
            // keep that size while Panel2 collapses or expands.
            splitContainer1.Panel1.MaximumSize = new System.Drawing.Size(splitContainer1.Panel1.Size.Width, splitContainer1.Panel1.Size.Height);
            splitContainer1.Panel1.MinimumSize = new System.Drawing.Size(splitContainer1.Panel1.Size.Width, splitContainer1.Panel1.Size.Height);
            splitContainer1.Panel1.Size = new System.Drawing.Size(splitContainer1.Panel1.Size.Width, splitContainer1.Panel1.Size.Height);
            splitContainer1.Panel2Collapsed = collapsed;
            splitContainer1.ResumeLayout();
        }

        public void ResizeTopHalfPanelHeight(int height)
        {
            // A fixed height is applied only while Panel2 is collapsed; with both panels shown,
            // the call does nothing.
            if (!splitContainer1.Panel2Collapsed)
            {
                // only usable when in max 1 panel
                return;
            }

            // Maximum, minimum and size all get the same height, so Panel1 is held at exactly that
            // height and keeps its current width.
            splitContainer1.Panel1.MaximumSize = new System.Drawing.Size(splitContainer1.Panel1.Size.Width, height);
            splitContainer1.Panel1.MinimumSize = new System.Drawing.Size(splitContainer1.Panel1.Size.Width, height);
            splitContainer1.Panel1.Size = new System.Drawing.Size(splitContainer1.Panel1.Size.Width, height);
        }

        public void ResizeTopHalfPanelWidth(int width)
        {
            // This is the width version of the height pin above, but it applies whether or not
            // Panel2 is collapsed.
            splitContainer1.Panel1.MaximumSize = new System.Drawing.Size(width, splitContainer1.Panel1.Size.Height);
            splitContainer1.Panel1.MinimumSize = new System.Drawing.Size(width, splitContainer1.Panel1.Size.Height);
            splitContainer1.Panel1.Size = new System.Drawing.Size(width, splitContainer1.Panel1.Size.Height);
        }

        public void ResetPanel1MinimumSize()
        {
            // A (0,0) maximum size means no upper limit in WinForms, which lifts the pins set by
            // the resize methods.
            splitContainer1.Panel1.MaximumSize = new System.Drawing.Size(0, 0);
            // The panel still cannot shrink below 200 pixels in height or below its current width.
            splitContainer1.Panel1.MinimumSize = new System.Drawing.Size(splitContainer1.Panel1.Size.Width, 200);
        }

        /// <summary>
        /// Lays out a row of buttons from left to right. Only visible buttons take up space;
        /// iButtonY is passed by ref but never changed here.
        /// </summary>
        private void PlaceButton(bool bPlaceButton, System.Windows.Forms.Button button, ref int iButtonX, ref int iButtonY)
        {
            button.Visible = bPlaceButton;
            if (bPlaceButton)
            {
                button.Location = new System.Drawing.Point(iButtonX, iButtonY);
                // Advances by the button width plus a 6 px gap; for example, x = 10 and width 80
                // give the next x = 96. A hidden button leaves x unchanged, so later buttons close
                // the gap.
                iButtonX = iButtonX + (button.Size.Width + 6);
            }
        }

        private bool IsOnline()
        {
            return Globals.mWS_Params.IsEnabled;
        }

        /// <summary>
        /// Returns true only when the whole form lies inside a single screen's working area. A form
        /// that straddles two monitors, or is partly off screen, returns false.
        /// </summary>
        private bool IsOnScreen(System.Windows.Forms.Form form)
        {
            foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
            {
                System.Drawing.Rectangle formRectangle = new System.Drawing.Rectangle(form.Left, form.Top, form.Width, form.Height);
                if (screen.WorkingArea.Contains(formRectangle))
                {
                    return true;
                }
            }
            return false;
        }

        private void MoveControl(System.Windows.Forms.Control ctrl, int x = 0, int y = 0)
        {
            // The offsets are relative to the current location, so the default x = 0, y = 0 leaves
            // the control where it is.
            ctrl.Location = new System.Drawing.Point(ctrl.Location.X + x, ctrl.Location.Y + y);
        }

        private System.UInt32 GetAddOnVersion()
        {
            // The version check status is polled until it goes above 1 or ten tries have passed.
            uint uiReturn = Globals.mDataModel.GetVersionCheckStatus();

            var iCount = 10;
            while (uiReturn <= 1 && iCount > 0)
            {
                // Blocks the calling thread for at most about one second (10 × 100 ms); whatever
                // status is current after that is returned, even if it is still 1 or less.
                System.Threading.Thread.Sleep(100);
                uiReturn = Globals.mDataModel.GetVersionCheckStatus();
                iCount -= 1;
            }

            return uiReturn;
        }


        private void CheckAddOnVersion()
        {
            uint uiReturn = GetAddOnVersion();

            // Any status other than 3, including a status still unsettled after polling, leaves
            // the button as it is.
            if (uiReturn == 3)
            {
                //A new BCF_Manager version is available
                tsButton_NewVersion.Visible = true;
            }
        }

        private void HandleProjectMRUs()
        {
            // The flag decides whether the current project is added to the MRU list or only used
            // to update the MRU project filter.
            if (Globals.bSaveToProjectMRU)
            {
                AddToProjectMRUs(Globals.piCurrent);
            }
            else
            {
                UpdateMRUsProjectFilter(Globals.piCurrent);
            }
        }

        private void CheckConnection()
        {
            try
            {
                // Online mode needs a real user name, a refresh token, a service URL and the
                // enabled flag. It clears the view and reloads the selected project.
                if (Globals.mWS_Params.User_email != Globals.TEXT_SETTINGS_EMPTY_USERNAME
                    && !string.IsNullOrEmpty(Globals.mWS_Params.RefreshToken)
                    && !string.IsNullOrEmpty(Globals.mWS_Params.User_email)
                    && !string.IsNullOrEmpty(Globals.mWS_Params.WS_URL)
                    && Globals.mWS_Params.IsEnabled)
                {
                    // ClearAll runs first in every branch. It also deletes the unzip directory, so
                    // the project is always reloaded from a clean extraction.
                    ClearAll(false, true);
                    HandleProjectMRUs();
                    // Reloads the issues through the normal project selection path, using the
                    // index that is currently selected.
                    ProjectSelectionChange(iSelectedProjectIndex);
                    SetListColumnHeaders(true);
                    SetButtonsForProject();
                }
                else if (Globals.mWS_Params.User_email != Globals.TEXT_SETTINGS_EMPTY_USERNAME
                         && !string.IsNullOrEmpty(Globals.mWS_Params.User_email)
                         && !Globals.mWS_Params.IsEnabled)
                {
                    ClearAll(false, true);
                    SetListColumnHeaders(false);
                    SetButtonsForProject();
                }
                else
                {
                    ClearAll(false, true);
                    // Incomplete credentials force the connection off, and this is saved so the
                    // disabled state is kept in the stored settings.
                    Globals.mWS_Params.IsEnabled = false;
                    SetListColumnHeaders(false);
                    Globals.SaveSettings();
                    SetButtonsForProject();
                }
            }
            catch (System.Exception ex)
            {
                Globals.HandleException(ex);
                // The busy cursor is swapped for the default one while the message box is open,
                // then restored afterwards.
                System.Windows.Forms.Cursor old = this.Cursor;
                this.Cursor = System.Windows.Forms.Cursors.Default;
                string s = Globals.Handle__BC_Exception(ex.Message, Globals.mWS_Params.WS_URL);
                // In robot mode the error is only logged and passed through the handler, and no
                // modal box blocks the run.
                if (!_robotModeActive)
                {
                    System.Windows.Forms.MessageBox.Show(s, "JaltaTra BCF Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                this.Cursor = old;
            }
        }

        private void SetListColumnHeaders(bool isOnline)
        {
            // The same column serves two purposes: online it shows the sync/publish action icon,
            // offline it shows the modified marker. UpdateIcons fills it to match.
            if (isOnline)
            {
                dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_TOPUBLISH].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_ACTION);
            }
            else
            {
                dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_TOPUBLISH].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_MODIFIED);
            }
            // The column is read-only in both modes because its cells hold icons, not editable
            // values.
            dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_TOPUBLISH].ReadOnly = true;
        }

        private void ClearAll(bool refreshDialog = false, bool deleteUnzipDir = true)
        {
            if (deleteUnzipDir)
            {
                // If deleting the unzip directory fails (for example, a file is still locked), the
                // error is only logged and the rest of the clearing still runs.
                try
                {
                    if (System.IO.Directory.Exists(Globals.sUnzipPath))
                    {
                        // Deletion is recursive, so every extracted file and subfolder goes with
                        // the directory.
                        System.IO.Directory.Delete(Globals.sUnzipPath, true);
                    }
                }
                catch (System.Exception ex)
                {
                    Globals.HandleException(ex);
                }
            }
            ResetIssueSorting();

            lblProjectTitle.Text = string.Empty;
            ToolTip1.SetToolTip(lblProjectTitle, string.Empty);
            Text = @"JaltaTra BCF Manager";

            SetButtonsForProject();
            SetButtonsForItemSelection();
            DisableButtonsForIssueData();

            ClearLists();
            ClearFilters();

            // The virtual tile list is shrunk to zero before its cache is dropped, so it does not
            // ask for items from a cache that no longer exists.
            lvIssueTiles.VirtualListSize = 0;
            cacheTiles = null;

            ResetZoomMessage();

            // Forces an immediate repaint so the emptied lists and cleared title show at once.
            Refresh();

            // When refreshDialog is true, the project buttons are updated a second time, after the
            // lists and filters have been cleared.
            if (refreshDialog)
            {
                SetButtonsForProject();
            }
        }

        private void ClearLists()
        {
            // Both the bound data table and the grid row count are reset, so the grid and its
            // backing rows stay the same length (zero).
            dataTable.Rows.Clear();
            dgvIssues.RowCount = 0;

            ClearTileCache();

            // Every detail and quick-edit sub-control loses its issue references, so none of them
            // keeps showing data from the project being cleared.
            ucIssueDetails.Issues = null;
            ucIssuesTitle.Issues = null;
            ucQuickEditIssues.Issues = null;
            ucQuickIssueInfo.Issue = null;
            ucSelectNotifiedUsers.Issues = null;
            ucQuickComment.ClearComment();
        }

        private void ClearFilters()
        {
            FilterText = string.Empty;
        }

        /// <summary>
        /// Returns null, not an empty array, when there is no active project. Otherwise it returns
        /// one entry per user that has an e-mail or last name.
        /// </summary>
        private string[] GetUserInfoList()
        {
            string[] userInfoList = null;
            BC_Project project = Globals.mDataModel.GetActiveProject();
            if (project != null)
            {
                uint uiCount = project.GetNumberOfUsers();
                System.Collections.Generic.List<string> sUserInfolist = new System.Collections.Generic.List<string>();
                for (uint i = 0; i < uiCount; i++)
                {
                    BC_User user = project.GetUserByIndex(i);
                    // The e-mail is preferred and the last name is the fallback; users with
                    // neither are skipped, so the array can be shorter than the user count.
                    if (user.GetEmail() != string.Empty)
                    {
                        sUserInfolist.Add(user.GetEmail());
                    }
                    else if (user.GetLastName() != string.Empty)
                    {
                        sUserInfolist.Add(user.GetLastName());
                    }
                }
                userInfoList = sUserInfolist.ToArray();
            }
            return userInfoList;
        }

        /// <summary>
        /// Builds a fixed-width sort key so that string sorting gives numeric order. For example, 7
        /// becomes "P00000000007" and -15 becomes "N00000000015".
        /// </summary>
        private string CreateSortstring(System.Int32 iNumber)
        {
            string sSortstring = iNumber.ToString();
            string sPrefix = "P";
            // For a negative number the minus sign is removed, and the "N" prefix marks the sign
            // instead.
            if (sSortstring.Substring(0, 1) == "-")
            {
                sPrefix = "N";
                sSortstring = sSortstring.Substring(1, sSortstring.Length - 1);
            }

            sPrefix = sPrefix + "00000000000"; // pad with zeros in order to make sorting [1,2,10] work.
            // The prefix letter plus the zero padding fill out 12 characters. The longest int has
            // 10 digits, so at least the letter and one zero always remain. For example,
            // int.MaxValue becomes "P02147483647".
            sSortstring = sPrefix.Substring(0, 12 - sSortstring.Length) + sSortstring;
            return sSortstring;
        }

        private void AddIssueToDataTable(BC_Issue issueToAdd, System.UInt32 issueIndex, bool bAddAlways)
        {
            // A null issue is silently ignored.
            if (issueToAdd == null) 
            {
                return;
            }
            try
            {
                // FillDataRow runs before the row is added, so if any lookup throws, the exception
                // is logged and no partly filled row reaches the table.
                System.Data.DataRow dataRow = dataTable.NewRow();
                FillDataRow(dataRow, issueToAdd, issueIndex);
                dataTable.Rows.Add(dataRow);
            }
            catch (System.Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Maps each option index (0 to count-1) of a custom select field to its label.
        /// </summary>
        private System.Collections.Generic.IDictionary<uint, string> GetCustomSelectFieldLabels(BC_Project project, BC_FieldId id)
        {
            var customSelectLabels = new System.Collections.Generic.Dictionary<uint, string>();
            var customSelectField = project.GetFieldById(id);
            var customSelectFieldOptionCount = customSelectField.GetNumberOfOptions();
            for (uint valueIdx = 0; valueIdx < customSelectFieldOptionCount; valueIdx++)
            {
                // The dictionary is rebuilt on every call, so each label lookup reads the
                // project's current option list.
                customSelectLabels.Add(valueIdx, customSelectField.GetOptionByIndex(valueIdx).GetLabel());
            }
            return customSelectLabels;
        }

        private string GetCustomSelectFieldLabel(BC_Project project, BC_FieldId id, System.UInt32 valueIdx)
        {
            System.Collections.Generic.IDictionary<uint, string> customSelectLabels = GetCustomSelectFieldLabels(project, id);
            string customSelectLabel = string.Empty;
            // A stored value that does not match any option index gives an empty label. For
            // example, a value of 5 with 3 options shows as blank.
            if (!customSelectLabels.TryGetValue(valueIdx, out customSelectLabel))
            {
                return string.Empty;
            }
            return customSelectLabel;
        }

        private void FillDataRow(System.Data.DataRow dataRow, BC_Issue issue, System.UInt32 issueIndex)
        {
            int issueNumber = issue.GetIndex();
            string assignedTo = GetAssignedTo(issue);
            string modifiedOn = string.Empty;
            System.UInt64 ulSortDate = 0;
            // The modified text and its epoch sort value come in as a pair, both falling back to
            // the creation date when needed.
            GetModifiedOn(issue, ref modifiedOn, ref ulSortDate);

            // int.MaxValue is treated as "no number" and shown as blank, but its sort key still
            // places such issues after every real number.
            dataRow[Globals.ISSUE_COLUMNNAME_NR] = issueNumber == int.MaxValue ? string.Empty : issueNumber.ToString();
            // Keeps only the first 10 characters, the date part, of the timestamp string; this
            // needs a string at least 10 characters long.
            dataRow[Globals.ISSUE_COLUMNNAME_MODIFIEDON] = modifiedOn.Substring(0, 10);
            dataRow[Globals.ISSUE_COLUMNNAME_TITLE] = issue.GetTitle();
            dataRow[Globals.ISSUE_COLUMNNAME_ASSIGNEDTO] = assignedTo;
            dataRow[Globals.ISSUE_COLUMNNAME_STATUS] = Globals.GetStatusString(issue);
            dataRow[Globals.ISSUE_COLUMNNAME_AUTHOR] = GetAuthor(issue);

            // Hidden sort columns hold comparable keys: the padded number string, the epoch date,
            // and the favourites index.
            dataRow["issueSortNr"] = CreateSortstring(issueNumber); // for numeric sorting (instead of string)
            dataRow["issueSortDate"] = ulSortDate;
            dataRow[Globals.ISSUE_COLUMNNAME_INDEX] = issueIndex;
            dataRow["issueSortFavorites"] = Globals.GetFavoritesIndex(issue);

            BC_Project project = GetActiveProject();
            // Every optional column starts empty, so a project without a given field still gets a
            // defined value in that column.
            dataRow[Globals.ISSUE_COLUMNNAME_AREA] = string.Empty;
            dataRow[Globals.ISSUE_COLUMNNAME_TYPE] = string.Empty;
            dataRow[Globals.ISSUE_COLUMNNAME_LABELS] = string.Empty;
            dataRow[Globals.ISSUE_COLUMNNAME_MILESTONE] = string.Empty;
            dataRow[Globals.ISSUE_COLUMNNAME_DEADLINE] = string.Empty;
            dataRow[Globals.ISSUE_COLUMNNAME_PRIORITY] = string.Empty;
            dataRow[Globals.ISSUE_COLUMNNAME_VISIBLEFOR] = string.Empty;
            dataRow[Globals.ISSUE_COLUMNNAME_APPROVAL] = string.Empty;
            dataRow[Globals.ISSUE_COLUMNNAME_CUSTOMSELECT1] = string.Empty;
            dataRow[Globals.ISSUE_COLUMNNAME_CUSTOMSELECT2] = string.Empty;
            if (project.HasField(BC_FieldId.fieldIdArea))
            {
                dataRow[Globals.ISSUE_COLUMNNAME_AREA] = GetIssueArea(issue);
            }

            if (project.HasField(BC_FieldId.fieldIdType))
            {
                dataRow[Globals.ISSUE_COLUMNNAME_TYPE] = project.GetIssueTypeLabelByIndex(issue.GetIssueType());
            }

            if (project.HasField(BC_FieldId.fieldIdLabels))
            {
                dataRow[Globals.ISSUE_COLUMNNAME_LABELS] = GetIssueLabels(issue);
            }

            if (project.HasField(BC_FieldId.fieldIdMilestone))
            {
                dataRow[Globals.ISSUE_COLUMNNAME_MILESTONE] = project.GetMilestoneLabelByIndex(issue.GetMilestone());
            }

            if (project.HasField(BC_FieldId.fieldIdDeadline))
            {
                // The first 10 characters of the ISO deadline are the date part. Any date at or
                // before 1970-01-01 is treated as "no deadline".
                var issueDeadline = issue.GetISODeadline().Substring(0, 10);
                var unixStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
                var issueDeadlineDate = System.DateTime.Parse(issueDeadline);

                var colorDeadline = string.Empty; // only filled if the issue or its milestone has a deadline
                // The sort value defaults to the Unix epoch start, so issues without any deadline
                // sort together at the earliest date.
                var sortDeadline = unixStart; // always filled

                if (issueDeadlineDate > unixStart) // means that this issue has a deadline
                {
                    colorDeadline = issue.GetDeadline().Substring(0, 10);
                    // The epoch seconds are added to 1970-01-01 UTC; for example, 86400 gives
                    // 1970-01-02.
                    sortDeadline = unixStart.AddSeconds(issue.GetEpochDeadline());
                }
                else if (IsOnline()) // in this case no issue deadline is found, now we will use the milestone deadline if connected.
                {
                    var milestoneIndex = issue.GetMilestone();
                    var milestoneEpochDeadline = GetActiveProject().GetEpochMilestoneDeadlineByIndex(milestoneIndex);
                    if (milestoneEpochDeadline > 0)
                    {
                        colorDeadline = GetActiveProject().GetMilestoneDeadlineByIndex(milestoneIndex);
                        colorDeadline = colorDeadline.Substring(0, 10);
                        sortDeadline = unixStart.AddSeconds(milestoneEpochDeadline);
                    }
                }

                // The display column gets the date text, which may stay empty; the separate sort
                // column always gets a DateTime.
                dataRow[Globals.ISSUE_COLUMNNAME_DEADLINE] = colorDeadline;
                dataRow[Globals.ISSUE_SORT_COLUMNNAME_DEADLINE] = sortDeadline;
            }

            if (project.HasField(BC_FieldId.fieldIdPriority))
            {
                dataRow[Globals.ISSUE_COLUMNNAME_PRIORITY] = project.GetIssuePriorityLabelByIndex(issue.GetPriority());
            }

            if (project.HasField(BC_FieldId.fieldIdVisibility))
            {
                dataRow[Globals.ISSUE_COLUMNNAME_VISIBLEFOR] = project.GetIssueVisibilityLabelByIndex(issue.GetVisibility());
            }

            if (project.HasField(BC_FieldId.fieldIdApprovers))
            {
                dataRow[Globals.ISSUE_COLUMNNAME_APPROVAL] = GetIssueApprovers(issue);
            }

            // Custom select columns also need the field to be enabled in the project, not just
            // present.
            if (project.HasField(BC_FieldId.fieldIdCustomSelect1) && project.GetFieldById(BC_FieldId.fieldIdCustomSelect1).IsEnabled())
            {
                dataRow[Globals.ISSUE_COLUMNNAME_CUSTOMSELECT1] = GetCustomSelectFieldLabel(project, BC_FieldId.fieldIdCustomSelect1, issue.GetCustomSelectFieldValueById(BC_FieldId.fieldIdCustomSelect1));
            }

            if (project.HasField(BC_FieldId.fieldIdCustomSelect2) && project.GetFieldById(BC_FieldId.fieldIdCustomSelect2).IsEnabled())
            {
                dataRow[Globals.ISSUE_COLUMNNAME_CUSTOMSELECT2] = GetCustomSelectFieldLabel(project, BC_FieldId.fieldIdCustomSelect2, issue.GetCustomSelectFieldValueById(BC_FieldId.fieldIdCustomSelect2));
            }

            UpdateIcons(issue, dataRow);
            // The deleted flag is set to the string "True" only for deleted issues; other rows
            // keep the column's default value.
            if (issue.IsDeleted())
            {
                dataRow[IS_DELETED] = System.Boolean.TrueString;
            }

            // display issue color in DataGridView
            int issueIconIndex = 0;
            // Status 1 gives index 1 or 2 depending on whether approval is complete, and status 2
            // gives index 3.
            switch (issue.GetStatus())
            {
                case 1:
                {
                    issueIconIndex = issue.IsApprovalComplete() ? 1 : 2;
                    break;
                }
                case 2:
                {
                    issueIconIndex = 3;
                    break;
                }
                default:
                {
                    // For any other status, index 4 is used only when online and the deadline
                    // status matches BC_DEADLINE_PASSED; otherwise the index is 0.
                    if (Globals.mWS_Params.IsEnabled && issue.GetDeadlineStatus() == Globals.BC_DEADLINE_PASSED)
                    {
                        issueIconIndex = 4;
                    }
                    else
                    {
                        issueIconIndex = 0;
                    }
                    break;
                }
            }
            dataRow["color"] = issueIconIndex;
        }

        private void UpdateIcons(BC_Issue issue, System.Data.DataRow dataRow)
        {
            // The favourites icon is set only while online; offline rows leave that column
            // untouched.
            if (Globals.mWS_Params.IsEnabled)
            {
                System.Drawing.Image favoritesIcon = Globals.GetFavoritesIcon(issue, false);
                dataRow[Globals.ISSUE_COLUMNNAME_FAVORITES] = (favoritesIcon);
            }

            if (issue.HasChanges())
            {
                if (issue.IsIncludedInPublish())
                {
                    string issueID = issue.GetGuid();
                    // For issues included in publish, icons are chosen in this order: error if a
                    // publish problem is recorded for the issue GUID, then the sync icon online,
                    // then the check icon offline.
                    if (publishIssueProblems.ContainsKey(issueID))
                    {
                        dataRow[Globals.ISSUE_COLUMNNAME_TOPUBLISH] = IconHelper.GetIconWithSuffix("Icon_Error");
                    }
                    else if (Globals.mWS_Params.IsEnabled)
                    {
                        dataRow[Globals.ISSUE_COLUMNNAME_TOPUBLISH] = IconHelper.GetIconWithSuffix("MainDialog_SyncSmall");
                    }
                    else
                    {
                        dataRow[Globals.ISSUE_COLUMNNAME_TOPUBLISH] = IconHelper.GetIconWithSuffix("Icon_Check");
                    }
                }
                else
                {
                    // Changed issues that are not included in publish are marked as on hold.
                    dataRow[Globals.ISSUE_COLUMNNAME_TOPUBLISH] = IconHelper.GetIconWithSuffix("Icon_Hold");
                }
            }
            else
            {
                // Issues without changes get null, which also clears an icon left over from an
                // earlier refresh of the same row.
                dataRow[Globals.ISSUE_COLUMNNAME_TOPUBLISH] = null;
            }
        }

        private void GetModifiedOn(BC_Issue issue, ref string sModifiedOn, ref System.UInt64 ulSortDate)
        {
            ulSortDate = issue.GetEpochModifiedOn();
            sModifiedOn = issue.GetModifiedOn();
            // An epoch of 0 is treated as "never modified". In that case both the sort value and
            // the text fall back to the creation date, so the two stay consistent.
            if (ulSortDate == 0)
            {
                ulSortDate = issue.GetEpochCreatedOn();
                sModifiedOn = issue.GetCreatedOn();
            }
        }

        private BC_FieldId GetIssueColumnNameFieldId(string name)
        {
            BC_FieldId fieldId;
            // Column names that have no entry in the map give fieldIdUnknown instead of throwing.
            if (!issueColumnToBCFieldMap.TryGetValue(name, out fieldId))
            {
                return BC_FieldId.fieldIdUnknown;
            }
            return fieldId;
        }

        private void InitializeToolStripImages()
        {
            int smallIconSize = IconHelper.GetSmallIconSize();
            ilToolStripImages.ImageSize = new System.Drawing.Size(smallIconSize, smallIconSize);

            // The order of images matters: index 0 is the check sign and index 1 is a blank image,
            // which the column menu uses as an empty icon.
            ilToolStripImages.Images.Add(BcfManagerResources.Resources.Icon_Check_Sign);
            System.Drawing.Bitmap iconEmpty = new System.Drawing.Bitmap(smallIconSize, smallIconSize);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(iconEmpty))
            {
                // Filling with a transparent brush leaves the new bitmap fully transparent, so it
                // takes up icon space without showing anything.
                g.FillRectangle(System.Drawing.Brushes.Transparent, 0, 0, smallIconSize, smallIconSize);
            }
            ilToolStripImages.Images.Add(iconEmpty);
        }

        private void PrepareIssueGridColumnContextMenu()
        {
            // Takes a snapshot of the names of the columns visible at this moment, as the default
            // visibility set. It must run before any user changes to column visibility.
            mIssueGridColumnsDefaultVisible = (from c in dgvIssues.Columns.OfType<System.Windows.Forms.DataGridViewColumn>() where c.Visible select c.Name).ToArray();

            int smallIconSize = IconHelper.GetSmallIconSize();
            ctxIssueGridColumnSelect.ImageScalingSize = new System.Drawing.Size(smallIconSize, smallIconSize);
            ctxIssueGridColumnSelect.ImageList = ilToolStripImages;

            // Uses image index 1, the transparent bitmap, so InitializeToolStripImages must
            // already have run.
            tsMenuItem_ColumnContextReset.ImageIndex = 1; // re-use as empty icon

            tsMenu_IssueModifiedOn = new System.Windows.Forms.ToolStripMenuItem();
            // Each menu item's Name is set to the matching grid column name, so an item can be
            // matched to its column by name.
            tsMenu_IssueModifiedOn.Name = Globals.ISSUE_COLUMNNAME_MODIFIEDON;
            tsMenu_IssueModifiedOn.Text = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_MODIFIED);

            tsMenu_IssueAssignedTo = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssueAssignedTo.Name = Globals.ISSUE_COLUMNNAME_ASSIGNEDTO;
            tsMenu_IssueAssignedTo.Text = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_ASSIGNED);

            tsMenu_IssueStatus = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssueStatus.Name = Globals.ISSUE_COLUMNNAME_STATUS;
            tsMenu_IssueStatus.Text = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_STATUS);

            tsMenu_IssueAuthor = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssueAuthor.Name = Globals.ISSUE_COLUMNNAME_AUTHOR;
            tsMenu_IssueAuthor.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_CREATOR);

            tsMenu_IssueFavorites = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssueFavorites.Name = Globals.ISSUE_COLUMNNAME_FAVORITES;
            tsMenu_IssueFavorites.Text = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_FAVORITES);

            tsMenu_IssueArea = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssueArea.Name = Globals.ISSUE_COLUMNNAME_AREA;
            tsMenu_IssueArea.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_AREA);

            tsMenu_IssueType = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssueType.Name = Globals.ISSUE_COLUMNNAME_TYPE;
            tsMenu_IssueType.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_TYPE);

            tsMenu_IssueLabels = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssueLabels.Name = Globals.ISSUE_COLUMNNAME_LABELS;
            tsMenu_IssueLabels.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_LABEL);

            tsMenu_IssueMilestone = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssueMilestone.Name = Globals.ISSUE_COLUMNNAME_MILESTONE;
            tsMenu_IssueMilestone.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_MILESTONE);

            tsMenu_IssueDeadline = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssueDeadline.Name = Globals.ISSUE_COLUMNNAME_DEADLINE;
            tsMenu_IssueDeadline.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_DEADLINE);

            tsMenu_IssuePriority = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssuePriority.Name = Globals.ISSUE_COLUMNNAME_PRIORITY;
            tsMenu_IssuePriority.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_PRIORITY);

            tsMenu_IssueVisibleFor = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssueVisibleFor.Name = Globals.ISSUE_COLUMNNAME_VISIBLEFOR;
            tsMenu_IssueVisibleFor.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_VISIBILITY);

            tsMenu_IssueApproval = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssueApproval.Name = Globals.ISSUE_COLUMNNAME_APPROVAL;
            tsMenu_IssueApproval.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_APPROVAL);

            tsMenu_IssueCustomSelect1 = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssueCustomSelect1.Name = Globals.ISSUE_COLUMNNAME_CUSTOMSELECT1;
            tsMenu_IssueCustomSelect1.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_CUSTOM_ONE);

            tsMenu_IssueCustomSelect2 = new System.Windows.Forms.ToolStripMenuItem();
            tsMenu_IssueCustomSelect2.Name = Globals.ISSUE_COLUMNNAME_CUSTOMSELECT2;
            tsMenu_IssueCustomSelect2.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_CUSTOM_TWO);

            tsMenuItem_ColumnContextReset.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ISSUE_COLUMN_MENU_RESETITEM);
            tsMenuItem_ColumnContextResize.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ISSUE_COLUMN_MENU_RESIZECOLUMNS);

            // The menu is rebuilt from scratch. Only the five core column items, the separator,
            // and the reset and resize entries are placed here; the field-dependent items are
            // created but not added in this method.
            ctxIssueGridColumnSelect.Items.Clear();
            ctxIssueGridColumnSelect.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                tsMenu_IssueModifiedOn,
                tsMenu_IssueAssignedTo,
                tsMenu_IssueStatus,
                tsMenu_IssueAuthor,
                tsMenu_IssueFavorites,
                tsSeparator_ColumnContextBottom,
                tsMenuItem_ColumnContextReset,
                tsMenuItem_ColumnContextResize,
            });
        }

        private void InitializeIssueColumnCustomization(BC_Project project)
        {
            // The menu is built first, then column visibility and headers are set for the same
            // project.
            BuildIssueGridColumnContextMenuFor(project);
            UpdateIssueGridColumnVisibilityFor(project);
            UpdateIssueGridColumnHeadersFor(project);
        }
    }
}
