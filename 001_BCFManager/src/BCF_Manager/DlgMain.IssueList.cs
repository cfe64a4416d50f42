using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using PRIVIVEX;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Linq;

namespace BCF_Manager
{
    public partial class DlgMain : UserControl
    {
        /// <summary>
        /// Rebuilds the column chooser from scratch, so items never duplicate across calls.
        /// Modified-on, assigned-to, author and favorites are always offered. The other columns
        /// appear only when a non-null project has that field. A null project therefore yields only
        /// the always-on items plus the bottom separator, reset and resize entries.
        /// </summary>
        private void BuildIssueGridColumnContextMenuFor(BC_Project project)
        {
            // Set up the issue content menu based on available fields in the active project.
            ctxIssueGridColumnSelect.Items.Clear();
            // Items are added in this order, which is the order the user sees in the menu. Moving
            // an Add call reorders the menu.
            ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueModifiedOn);
            ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueAssignedTo);
            if (project != null && project.HasField(BC_FieldId.fieldIdArea))
            {
                ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueArea);
            }

            if (project != null && project.HasField(BC_FieldId.fieldIdStatus))
            {
                ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueStatus);
            }

            ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueAuthor);
            ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueFavorites);

            if (project != null && project.HasField(BC_FieldId.fieldIdType))
            {
                ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueType);
            }

            if (project != null && project.HasField(BC_FieldId.fieldIdLabels))
            {
                ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueLabels);
            }

            if (project != null && project.HasField(BC_FieldId.fieldIdMilestone))
            {
                ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueMilestone);
            }

            if (project != null && project.HasField(BC_FieldId.fieldIdDeadline))
            {
                ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueDeadline);
            }

            if (project != null && project.HasField(BC_FieldId.fieldIdPriority))
            {
                ctxIssueGridColumnSelect.Items.Add(tsMenu_IssuePriority);
            }

            if (project != null && project.HasField(BC_FieldId.fieldIdVisibility))
            {
                ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueVisibleFor);
            }

            if (project != null && project.HasField(BC_FieldId.fieldIdApprovers))
            {
                ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueApproval);
            }

            if (project != null && project.HasField(BC_FieldId.fieldIdCustomSelect1))
            {
                ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueCustomSelect1);
            }

            if (project != null && project.HasField(BC_FieldId.fieldIdCustomSelect2))
            {
                ctxIssueGridColumnSelect.Items.Add(tsMenu_IssueCustomSelect2);
            }

            // The separator and the reset and resize commands must stay last. They are not column
            // items and are kept apart from the field-driven entries above.
            ctxIssueGridColumnSelect.Items.Add(tsSeparator_ColumnContextBottom);
            ctxIssueGridColumnSelect.Items.Add(tsMenuItem_ColumnContextReset);
            ctxIssueGridColumnSelect.Items.Add(tsMenuItem_ColumnContextResize);
        }

        /// <summary>
        /// Syncs each column menu item's visibility, enabled state, label and check image with the
        /// project's fields and the grid. Only items whose name starts with "issue" are treated as
        /// column items. The separator and the reset and resize commands are left alone.
        /// </summary>
        private void UpdateIssueGridColumnContextMenuItemStates(BC_Project project)
        {
            // For each issue column name in the grid column.
            foreach (ToolStripMenuItem menuItem in ctxIssueGridColumnSelect.Items.OfType<ToolStripMenuItem>().
                                                                                  Where((ToolStripMenuItem mi) => { return mi.Name.StartsWith("issue"); }).
                                                                                  ToArray()
                    )
            {
                // Get the corresponding field ID from the column name.
                BC_FieldId fieldId = GetIssueColumnNameFieldId(menuItem.Name);

                // Items that map to no field are left visible and enabled. Only field-backed items
                // can be hidden or disabled here.
                if (fieldId != BC_FieldId.fieldIdUnknown)
                {
                    // Ensure the menu item is visible.
                    menuItem.Visible = true;

                    // If the active project does not support a field with this ID, make the menu item invisible.
                    if (!project.HasField(fieldId))
                    {
                        // Skips the enable and label steps, because GetFieldById is only called
                        // for fields the project has.
                        menuItem.Visible = false;
                        continue;
                    }

                    // Ensure the menu item is disabled if the active project supports this field ID but the field is disabled for the project.
                    BC_Field selectedField = project.GetFieldById(fieldId);
                    // A field the project has but has switched off stays listed but greyed out.
                    // The second loop then never marks it as shown.
                    menuItem.Enabled = selectedField.IsEnabled();

                    // In addition to the disabled property, also adjust the title if the field is a custom field.
                    switch (fieldId)
                    {
                        // The custom field label comes from the active project rather than the
                        // project parameter. Both are assumed to be the same project.
                        case BC_FieldId.fieldIdCustomSelect1:
                            String custom1IssueName = GetActiveProject().GetFieldById(fieldId).GetLabel();
                            // A blank or whitespace label falls back to the localized generic
                            // name, so the menu text is never empty.
                            tsMenu_IssueCustomSelect1.Text = string.IsNullOrWhiteSpace(custom1IssueName) ? Localization.GetText(Globals.GUI_LBL_CUSTOM_ONE) : custom1IssueName;
                            break;
                        case BC_FieldId.fieldIdCustomSelect2:
                            String custom2IssueName = GetActiveProject().GetFieldById(fieldId).GetLabel();
                            tsMenu_IssueCustomSelect2.Text = string.IsNullOrWhiteSpace(custom2IssueName) ? Localization.GetText(Globals.GUI_LBL_CUSTOM_TWO) : custom2IssueName;
                            break;
                    }
                }
            }

            // Determine the enabled issue columns and ensure they are marked as active or inactive.
            foreach (ToolStripMenuItem menuItem in ctxIssueGridColumnSelect.Items.OfType<ToolStripMenuItem>().
                                                                                  Where((ToolStripMenuItem mi) => { return mi.Name.StartsWith("issue"); }).
                                                                                  ToArray()
                    )
            {
                // Resets the check image first, so a column that has since been hidden loses its
                // mark. Image index 0 is the "shown" mark.
                menuItem.ImageIndex = -1;
                if (menuItem.Enabled)
                {
                    // Column items and grid columns are matched by exact, case-sensitive name
                    // equality. A menu item needs the same Name as its grid column to get a check
                    // mark.
                    DataGridViewColumn issueGridColumn = dgvIssues.Columns.OfType<DataGridViewColumn>().FirstOrDefault((DataGridViewColumn dc) => { return dc.Name.Equals(menuItem.Name); });
                    if (issueGridColumn != null && issueGridColumn.Visible)
                    {
                        menuItem.ImageIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Only the two custom select columns have project-defined headers. Every other column
        /// keeps its designer header text.
        /// </summary>
        private void UpdateIssueGridColumnHeadersFor(BC_Project project)
        {
            // For each column in the issue grid.
            foreach (DataGridViewColumn gridColumn in dgvIssues.Columns.Cast<DataGridViewColumn>())
            {
                // Get the corresponding field ID.
                BC_FieldId fieldId = GetIssueColumnNameFieldId(gridColumn.Name);

                // If this column represents a custom field, ensure its header text matches the name of that field.
                if (fieldId == BC_FieldId.fieldIdCustomSelect1 || fieldId == BC_FieldId.fieldIdCustomSelect2)
                {
                    // The header is left unchanged when the project lacks the field, so it may
                    // keep a label from an earlier project.
                    if (project.HasField(fieldId))
                    {
                        String headerText = GetActiveProject().GetFieldById(fieldId).GetLabel();
                        if (string.IsNullOrWhiteSpace(headerText))
                        {
                            switch (fieldId)
                            {
                                case BC_FieldId.fieldIdCustomSelect1: headerText = Localization.GetText(Globals.GUI_LBL_CUSTOM_ONE); break;
                                case BC_FieldId.fieldIdCustomSelect2: headerText = Localization.GetText(Globals.GUI_LBL_CUSTOM_TWO); break;
                                // This branch cannot be reached because of the enclosing custom
                                // field check. It only gives the switch a fallback.
                                default: headerText = Localization.GetText(Globals.GUI_EMPTY_TEXT); break;
                            }
                        }

                        gridColumn.HeaderText = headerText;
                    }
                }
            }
        }

        /// <summary>
        /// Column reorder, resize and visibility changes each persist at once.
        /// SaveIssueGridColumnStatesFor ignores them during setup or while saved states are being
        /// applied.
        /// </summary>
        private void dgvIssues_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            SaveIssueGridColumnStates();
        }

        private void dgvIssues_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            SaveIssueGridColumnStates();
        }

        /// <summary>
        /// Only visibility changes are saved here. Other state flags such as selection do not
        /// trigger a save.
        /// </summary>
        private void dgvIssues_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
            // Only monitor visibility changed via reset context menu item. Others are monitored by handling the CheckedChanged event.
            if (e.StateChanged == DataGridViewElementStates.Visible)
            {
                SaveIssueGridColumnStates();
            }
        }

        private void DlgMain_FormClosingSaveState(object sender, FormClosingEventArgs e)
        {
            SaveIssueGridColumnStates();
        }

        /// <summary>
        /// Saves under the project whose states were last applied to the grid, not the newly chosen
        /// one. This keeps one project's layout from being written into another's settings.
        /// </summary>
        private void SaveIssueGridColumnStates()
        {
            SaveIssueGridColumnStatesFor(Globals.mWS_Params.User_email, mIssueGridColumnStateCurrentProject);
        }

        private void SaveIssueGridColumnStatesFor(string userEmail, string projectId)
        {
            // Saving is skipped while the form is being set up or while stored states are applied
            // to the grid. Otherwise each column change made during a load would overwrite the
            // stored layout halfway through.
            if (mSetupFormInProgress || mIssueGridSuspendColumnStateSave)
            {
                return;
            }

            // Get the persistent setting storage for the current user & selected project.
            PersistentSettingsStorage storage = PersistentSettingsStorage.Get(Globals.PersistentSettingsPath, //of storage file
                                                                             PersistentSettingsStorage.GeneratePersistUserId(userEmail), //current user
                                                                             projectId); //Id of project
            //But first load the persistent values (which contain the column states).

            storage.Load(Globals.HandleException);

            // Check if these persistent storage contains column states.
            DataGridColumnStateGroup columnStates = storage[PersistentSettingsStorage.ISSUE_COLUMNS_STATE_GROUP] as DataGridColumnStateGroup;
            // With no stored group yet, one is created. If creation fails, nothing is saved.
            if (columnStates == null)
            {
                columnStates = storage.CreateColumnSettingsGroup(PersistentSettingsStorage.ISSUE_COLUMNS_STATE_GROUP);
                if (columnStates == null)
                {
                    return;
                }
            }

            // For each data grid view column that should be monitored, update its matching column state value.
            foreach (DataGridViewColumn gridColumnView in dgvIssues.Columns.Cast<DataGridViewColumn>())
            {
                // Columns in issueColumnsNotPersist are never written. Columns with no entry in
                // the group are skipped rather than added.
                if (!issueColumnsNotPersist.Contains(gridColumnView.Name))
                {
                    DataGridColumnState columnData = columnStates[gridColumnView.Name];
                    if (columnData != null)
                    {
                        columnData.DisplayIndex = gridColumnView.DisplayIndex;
                        columnData.Visible = gridColumnView.Visible;
                        columnData.Width = gridColumnView.Width;
                    }
                }
            }

            storage.Save(Globals.HandleException);
        }

        /// <summary>
        /// Applies the stored layout and the project's field rules to the grid columns. A project
        /// switch first saves the outgoing project's layout. Offline, every project shares
        /// OFFLINE_PROJECT_UUID, so they all share one layout. The project must be non-null.
        /// </summary>
        private void UpdateIssueGridColumnVisibilityFor(BC_Project project)
        {
            bool anyChanged = false;

            // Determine which project is active.
            string projectId = IsOnline() ? project.GetId() : PersistentSettingsStorage.OFFLINE_PROJECT_UUID;

            // If the project has changed since last time, persist the column states of the old project.
            if (!projectId.Equals(mIssueGridColumnStateCurrentProject, StringComparison.OrdinalIgnoreCase))
            {
                // This runs before the suspend flag is set, so the old layout is still written. It
                // uses the old project id, which is still in mIssueGridColumnStateCurrentProject.
                SaveIssueGridColumnStatesFor(Globals.mWS_Params.User_email, mIssueGridColumnStateCurrentProject);
            }
            // Each Visible, Width and DisplayIndex change below raises a handler that would save.
            // Suspending saves keeps a half-applied layout from being stored.
            mIssueGridSuspendColumnStateSave = true;

            // Get the persistent setting storage for the current user & selected project.
            PersistentSettingsStorage storage = PersistentSettingsStorage.Get(Globals.PersistentSettingsPath, //of storage file
                                                                             PersistentSettingsStorage.GeneratePersistUserId(Globals.mWS_Params.User_email), //current user
                                                                             projectId); //Id of project

            // Load the persistent setting with all its embedded column states.
            storage.Load(Globals.HandleException);

            // Check if these persistent storage contains column states.
            DataGridColumnStateGroup columnStates = storage[PersistentSettingsStorage.ISSUE_COLUMNS_STATE_GROUP] as DataGridColumnStateGroup;

            // Reset the visibility state, the display index and the width of every column in the issue grid.
            foreach (DataGridViewColumn gridColumn in dgvIssues.Columns.Cast<DataGridViewColumn>())
            {
                // If the column is available in the column states, update its settings.
                if (columnStates != null && columnStates.Contains(gridColumn.Name))
                {
                    // Columns with no stored state keep their current settings.
                    DataGridColumnState columnState = columnStates[gridColumn.Name];
                    if (columnState != null)
                    {
                        // The Title and ToPublish columns must always be visible.
                        if (!gridColumn.Name.Equals(Globals.ISSUE_COLUMNNAME_TITLE, StringComparison.CurrentCultureIgnoreCase) &&
                            !gridColumn.Name.Equals(Globals.ISSUE_COLUMNNAME_TOPUBLISH, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Title and ToPublish are compared case-insensitively and ignore the
                            // stored visibility, so a saved hidden state cannot hide them.
                            gridColumn.Visible = columnState.Visible;
                        }

                        // Ensure the persisted width of the column is not below the minimum column width.
                        gridColumn.Width = Math.Max(columnState.Width, (int) MIN_ISSUE_COLUMN_WIDTH_PX);
                        // Display indexes are applied one column at a time, in column order. The
                        // grid renumbers the others as each is set, so the final order can differ
                        // from the stored one when the indexes are not consistent.
                        gridColumn.DisplayIndex = columnState.DisplayIndex;
                    }
                }

                // Ensure issue columns disabled by the active project are hidden.
                BC_FieldId fieldId = GetIssueColumnNameFieldId(gridColumn.Name);
                if (fieldId != BC_FieldId.fieldIdUnknown)
                {
                    // Field rules apply after the stored state, so a disabled or missing field
                    // stays hidden even if it was saved as visible.
                    if (!project.HasField(fieldId) || !project.GetFieldById(fieldId).IsEnabled())
                    {
                        // Only counts a change when a column that was visible gets hidden. This
                        // decides whether a resize is queued.
                        anyChanged |= gridColumn.Visible;
                        gridColumn.Visible = false;
                    }
                }
            }

            // Ensure the columns in the issue grid are resized at the next draw phase.
            if (anyChanged)
            {
                ResizeIssueGridViewColumnsNext();
            }

            // Keep track of the current project.
            mIssueGridColumnStateCurrentProject = projectId;
            // Saving resumes only after the current project id is updated, so later saves go to
            // the new project.
            mIssueGridSuspendColumnStateSave = false;
        }

        /// <summary>
        /// Mirrors every grid column into dataTable, once per instance. Image-typed grid columns
        /// get an Image-typed data column. All others are untyped, which makes them string columns.
        /// </summary>
        private void SetupIssueListView()
        {
            //Normally we only need to do this once.
            if (!bSetupIssuelistDone)
            {
                //First create list of columns
                List<DataGridViewColumn> cList = new List<DataGridViewColumn>();
                foreach (DataGridViewColumn wCol in dgvIssues.Columns)
                {
                    cList.Add(wCol);
                }

                //Then create same number of columns in datatable
                for (int i = 0; i < cList.Count; i++)
                {
                    // The type is compared by full name. Any other cell value type falls through
                    // to the untyped column.
                    if (cList[i].CellTemplate.ValueType.FullName == "System.Drawing.Image")
                    {
                        dataTable.Columns.Add(cList[i].Name, typeof(System.Drawing.Image));
                    }
                    else
                    {
                        dataTable.Columns.Add(cList[i].Name);
                    }
                }

                //add an extra color column
                dataTable.Columns.Add("color");

                // These extra columns come after the grid-mirrored ones, so the first columns of
                // the table line up with the grid's columns by position.
                dataTable.Columns.Add(new DataColumn(IS_DELETED, typeof(bool)));
                // The default is set as the string "False". On a bool column it is converted to
                // false.
                dataTable.Columns[IS_DELETED].DefaultValue = Boolean.FalseString;

                //Add an extra date+time column to sort on Deadline date
                dataTable.Columns.Add(new DataColumn(Globals.ISSUE_SORT_COLUMNNAME_DEADLINE, typeof(DateTime)));
            }

            bSetupIssuelistDone = true;
        }

        /// <summary>
        /// Rebuilds, sorts and shows the filtered issues, then focuses and selects the first item.
        /// Returns the number of rows, which is 0 when any step throws. The analytics event is
        /// tracked even after a failure.
        /// </summary>
        private int ReloadIssues(bool trackAnalyticsEvent = true)
        {
            int n = 0;

            try
            {
                // Order matters. Sorting must finish before focusing and selecting index 0, so the
                // first item is the top of the sorted list.
                n = RegenerateIssueDataTable();
                SortIssues();

                //Before showing the refreshed issues, "focus" the first one ready to select.
                FocusOnItemByItemIndex(0);

                //Select the first issue in the list.
                SelectItemByItemIndex(0);

                //Show the updated issue set
                RefreshIssueView();
                // Any exception from rebuilding or showing is swallowed here. The view may then be
                // partly refreshed.
                ShowIssueData(true);
            }
            catch (Exception)
            {
            }

            if (trackAnalyticsEvent)
            {
                // TRACKING
                SharedAnalytics.TrackEvent("JaltaTra", "Reload issue");
            }

            return n;
        }

        /// <summary>
        /// Refills dataTable with the issues that pass the current filters and sizes both views to
        /// match. bIssuesLoading is true for the duration. Returns the final row count.
        /// </summary>
        private int RegenerateIssueDataTable()
        {
            //Flag to show we are re-loading the issue list
            bIssuesLoading = true;

            try
            {
                // Get active project.
                BC_Project activeProject = Globals.mDataModel.GetActiveProject();

                // Filter on visible issues for related project.
                IssueFilterValues visibleIssueFilter = new IssueFilterValues();
                visibleIssueFilter.SetShowActive(Globals.bShowActive);
                visibleIssueFilter.SetShowResolved(Globals.bShowResolved);
                visibleIssueFilter.SetShowClosed(Globals.bShowClosed);
                visibleIssueFilter.SetShowToApprove(Globals.bShowToApprove);
                visibleIssueFilter.SetHideInvisibleForAll(Globals.bHideInvisibleForAll);
                visibleIssueFilter.SetAreaIndex(Globals.iFilterAreaIndex);
                visibleIssueFilter.SetMilestoneIndex(Globals.iFilterMilestoneIndex);
                visibleIssueFilter.SetLabelIndex(Globals.iFilterLabelIndex);
                visibleIssueFilter.SetTypeIndex(Globals.iFilterTypeIndex);
                visibleIssueFilter.SetCustom1Index(Globals.iFilterCustom1Index);
                visibleIssueFilter.SetCustom2Index(Globals.iFilterCustom2Index);
                visibleIssueFilter.SetPriorityIndex(Globals.iFilterPriorityIdx);
                visibleIssueFilter.SetPriorityOperator(Globals.filterPriorityOperator);
                visibleIssueFilter.SetDeadline((uint)Globals.iFilterDeadline);
                visibleIssueFilter.SetDeadlineOperator(Globals.filterDeadlineOperator);
                visibleIssueFilter.SetAssignedToEmail(Globals.sFilterAssignedToEmail);
                visibleIssueFilter.SetCreatedByEmail(Globals.sFilterCreatedByEmail);
                visibleIssueFilter.SetApprovalEmail(Globals.sFilterApprovalEmail);
                visibleIssueFilter.SetFavoriteSet((uint)Globals.iFilterFavoriteIdx);
                // With text filtering off, the search text is cleared and comment search is turned
                // off, whatever _skipSearchingComments holds.
                visibleIssueFilter.SetSearchText(bFilterOnText ? FilterText : string.Empty);
                visibleIssueFilter.SetSearchComments(bFilterOnText ? !_skipSearchingComments : false);

                IssueIndexVector visisbleIssueIndices = new IssueIndexVector();
                IssueFilterController.FilterIssues(iSelectedProjectIndex, visibleIssueFilter, visisbleIssueIndices);

                // Clear the issues grid
                dgvIssues.ClearSelection();
                // Both views are emptied before the table is cleared. The grid's row count then
                // never exceeds the table while its rows are removed.
                dgvIssues.RowCount = 0;
                dgvIssues.Rows.Clear();
                lvIssueTiles.VirtualListSize = 0;

                //Clear the datatable
                dataTable.Rows.Clear();

                //Forget about jumping to a specific issue's spot
                _jumpToItem = false;

                //Reload in the datatable (which will later be the datasource) all the issues of that project
                uint n = (uint)visisbleIssueIndices.Count;
                if (n > 0)
                {
                    // BeginLoadData and EndLoadData pause notifications and index upkeep while the
                    // rows are added in bulk.
                    dataTable.BeginLoadData();

                    Boolean bIssueHasChanges;

                    for (uint i = 0; i < n; i++)
                    {
                        uint issueIndex = visisbleIssueIndices[(int)i];

                        try
                        {
                            BC_Issue issue = activeProject.GetIssueByIndex(issueIndex);
                            bIssueHasChanges = this.IssueHasChanges(issue);
                            AddIssueToDataTable(issue, issueIndex, bIssueHasChanges);
                        }
                        catch (Exception ex)
                        {
                            // A failing issue is reported and skipped, so one bad issue does not
                            // stop the rest from loading.
                            Globals.HandleException(ex);
                        }
                    }

                    //Reload the datatable
                    dataTable.EndLoadData();
                    // The item and issue index maps are only rebuilt when at least one issue
                    // passes the filter. With zero issues the old maps stay as they were.
                    RegenerateIssueIndexDictionaries();
                }
            }
            catch (Exception)
            {
                //Could happen when switching project and session breaks
            }

            //Set bIssuesLoading flag back to false
            bIssuesLoading = false;

            //Datagridview to get the same number of rows as the datatable
            try
            {
                // Both views are sized from the table's final count. The tile view and the grid
                // therefore always show the same number of rows, in the same order.
                lvIssueTiles.VirtualListSize = dataTable.Rows.Count;
                dgvIssues.RowCount = dataTable.Rows.Count;
            }
            catch (Exception)
            {
            }

            return dataTable.Rows.Count;
        }

        /// <summary>
        /// Returns null when the row index is past the end or when the stored index text does not
        /// parse as a uint. A negative row index is not checked here.
        /// </summary>
        private BC_Issue GetIssueByDataTableRowIndex(int rowIndex)
        {
            if (rowIndex >= dataTable.Rows.Count)
            {
                return null;
            }

            string issueIndexText = dataTable.Rows[rowIndex][Globals.ISSUE_COLUMNNAME_INDEX].ToString();
            uint issueIndex = UInt32.MaxValue;
            if (uint.TryParse(issueIndexText, out issueIndex))
            {
                return GetActiveProject().GetIssueByIndex(issueIndex);
            }

            return null;
        }

        private void RefreshIssueView(bool showMessageBox = true)
        {
            if (Globals._isTileView)
            {
                RefreshIssueTileView();
            }
            else
            {
                RefreshIssueListView();
            }

            ShowIssueData(showMessageBox);
        }

        /// <summary>
        /// Applies a pending jump to the grid, then refreshes the buttons, the details pane and the
        /// filter info. Always returns 0.
        /// </summary>
        private int RefreshIssueListView()
        {
            uint issueIndexToSelect = 0;

            try
            {
                if (_jumpToItem)
                {
                    // Get the item in the list view to jump to & select.
                    int itemIndex = -1;
                    if (_dictIssueIndexToItemIndex.TryGetValue(_issueIndexToJumpTo, out itemIndex))
                    {
                        // Select the item to jump to.
                        dgvIssues_SelectionChangedSuspend.Suspend();
                        NativeMethods.SuspendControlDrawing(dgvIssues);
                        for (int iItem = 0; iItem < dgvIssues.RowCount; ++iItem)
                        {
                            dgvIssues.Rows[iItem].Selected = iItem == itemIndex;
                        }
                        NativeMethods.ResumeControlDrawing(dgvIssues);
                        dgvIssues_SelectionChangedSuspend.Resume();

                        // Jump back to base because we already updated the issue index indirectly via the selection handler here.
                        dgvIssues_SelectionChanged(dgvIssues, EventArgs.Empty);
                    }
                }

                // Finally trigger UI updates & select the issue
                SetButtonsForListViewItemSelection();

                SetButtonsForProject();
                dgvIssues.Focus();

                //Update the issue details on screen
                ucIssueDetails.RefreshDetails();
            }
            catch (Exception ex)
            {
                // Clears the loading flag in case a failure came during a load.
                bIssuesLoading = false;
                Globals.HandleException(ex);
            }

            //Set the filter text to counter check how many issues are in the list
            SetFilterInfo();

            //By default don't show the Example text in these image cells (even if issue is unpublished etc.)
            ((DataGridViewImageColumn)dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_TOPUBLISH]).DefaultCellStyle.NullValue = null;
            ((DataGridViewImageColumn)dgvIssues.Columns[Globals.ISSUE_COLUMNNAME_FAVORITES]).DefaultCellStyle.NullValue = null;

            dgvIssues.Invalidate();
            dgvIssues.Focus();

            return (int)issueIndexToSelect;
        }

        /// <summary>
        /// The tile-view counterpart of RefreshIssueListView. It selects, focuses and scrolls to
        /// the pending jump target.
        /// </summary>
        private void RefreshIssueTileView()
        {
            try
            {
                if (_jumpToItem)
                {
                    // Try to jump to an issue.
                    int itemIndex = -1;
                    if (_dictIssueIndexToItemIndex.TryGetValue(_issueIndexToJumpTo, out itemIndex))
                    {
                        // Select the issue corresponding to the item to jump to.
                        StopTileViewSelectionChangeHandling();
                        for (int i = 0; i < lvIssueTiles.Items.Count; ++i)
                        {
                            var item = lvIssueTiles.Items[i];
                            if (i == itemIndex)
                            {
                                item.Selected = true;
                                item.Focused = true;
                                item.EnsureVisible();
                            }
                            else
                            {
                                item.Selected = false;
                            }
                        }
                        StartTileViewSelectionChangeHandling();

                        // Jump back to base because we already updated the issue index indirectly via the selection handler here.
                        lvTiles_SelectedIndexChanged(lvIssueTiles, EventArgs.Empty);
                    }
                }

                SetButtonsForTileViewItemSelection();
                SetButtonsForProject();
            }
            catch (Exception ex)
            {
                bIssuesLoading = false;
                Globals.HandleException(ex);
            }

            //Set the filter text to counter check how many issues are in the list
            SetFilterInfo();

            lvIssueTiles.Invalidate();
            lvIssueTiles.Focus();

            //Update the issue details on screen
            ucIssueDetails.RefreshDetails();
        }

        // Returns the index into the item list of the current view 
        // (So works for listview & tileview, as long as the lists have the same ordering of the items they show).
        private int GetFocusedItemIndex()
        {
            int itemIndex = -1;

            if (Globals._isTileView)
            {
                if (lvIssueTiles.FocusedItem != null)
                {
                    itemIndex = lvIssueTiles.FocusedItem.Index;
                }
            }
            else
            {
                if (dgvIssues.CurrentRow != null)
                {
                    itemIndex = dgvIssues.CurrentRow.Index;
                }
            }

            return itemIndex;
        }

        // Returns the issue index of the focused item in the current view 
        private uint GetFocusedIssueIndex()
        {
            int itemIndex = GetFocusedItemIndex();
            // UInt32.MaxValue means no issue. Callers such as FocusOnItemByIssueIndex treat it as
            // that.
            uint issueIndex = UInt32.MaxValue;
            if (itemIndex >= 0)
            {
                issueIndex = GetIssueIndexByItemIndex(itemIndex);
            }

            return issueIndex;
        }

        private void SelectItemByItemIndex(int itemIndex)
        {
            if (Globals._isTileView)
            {
                SelectItemInTileViewByItemIndex(itemIndex);
            }
            else
            {
                SelectItemInListViewByItemIndex(itemIndex);
            }
        }

        private void SelectItemByIssueIndex(uint issueIndex)
        {
            if (Globals._isTileView)
            {
                SelectItemInTileViewByIssueIndex(issueIndex);
            }
            else
            {
                SelectItemInListViewByIssueIndex(issueIndex);
            }
        }

        private void SelectItemsByIssueIndices(List<uint> issueIndices)
        {
            if (Globals._isTileView)
            {
                SelectItemsInTileViewByIssueIndices(issueIndices);
            }
            else
            {
                SelectItemsInListViewByIssueIndices(issueIndices);
            }
        }

        private void FocusOnItemByItemIndex(int itemIndex)
        {
            if (Globals._isTileView)
            {
                FocusOnTileViewItemByItemIndex(itemIndex);
            }
            else
            {
                FocusOnListViewItemByItemIndex(itemIndex);
            }
        }

        private void FocusOnItemByIssueIndex(uint issueIndex, bool itemVisibleInCentre = true)
        {
            if (issueIndex != uint.MaxValue)
            {
                // An issue that is not in the current filter maps to -1. The focus methods then do
                // nothing.
                int itemIndex = GetItemIndexByIssueIndex(issueIndex);
                if (Globals._isTileView)
                {
                    FocusOnTileViewItemByItemIndex(itemIndex);
                }
                else
                {
                    FocusOnListViewItemByItemIndex(itemIndex, itemVisibleInCentre);
                }
            }
        }

        private void FocusOnTileViewItemByItemIndex(int itemIndex)
        {
            // Bounds are checked against dataTable, which has the same count as both views after a
            // rebuild.
            if ((itemIndex >= 0) && (itemIndex < dataTable.Rows.Count))
            {
                lvIssueTiles.Items[itemIndex].Focused = true;
                lvIssueTiles.Items[itemIndex].EnsureVisible();
            }
        }

        private void FocusOnListViewItemByItemIndex(int itemIndex, bool itemVisibleInCentre = true)
        {
            if ((itemIndex >= 0) && (itemIndex < dataTable.Rows.Count))
            {
                // Focus is set through the current cell, which must be a visible cell. It uses the
                // leftmost visible column by display order. When no column is visible, focus is
                // not moved.
                var firstVisibleCol = dgvIssues.Columns.Cast<DataGridViewColumn>()
                                        .Where((c) => { return c.Visible; })
                                        .OrderBy((c) => { return c.DisplayIndex; })
                                        .FirstOrDefault();
                if (firstVisibleCol != null)
                {
                    dgvIssues.CurrentCell = dgvIssues.Rows[itemIndex].Cells[firstVisibleCol.Index];
                }

                //Make sure the issue is visible
                if (itemVisibleInCentre)
                {
                    // Centers the row by scrolling to half a screen above it. For example, with 20
                    // rows shown and item 50, the first displayed row becomes 40. Near the top it
                    // is clamped at 0.
                    int rowVisibleCount = (dgvIssues.DisplayedRowCount(false) / 2);
                    dgvIssues.FirstDisplayedScrollingRowIndex = Math.Max(0, itemIndex - rowVisibleCount);
                }
            }
        }

        private void SelectItemInListViewByItemIndex(int itemIndex)
        {
            // Returns early when the selection already matches, which avoids clearing it and
            // raising selection events again.
            if (AreItemsInListViewAlreadySelected(new List<int>() { itemIndex }))
            {
                return;
            }

            // Clear the existing selection.
            ClearListViewSelection();

            if (dgvIssues.RowCount > 0)
            {
                // Get the index of the item in the new filtered datatable that corresponds to the current issue (or if unavailable the first available issue).
                if ((itemIndex < 0) || (itemIndex >= dgvIssues.RowCount))
                {
                    itemIndex = 0;
                }

                dgvIssues.Rows[itemIndex].Selected = true;
            }
        }

        private void SelectItemsInListViewByItemIndices(List<int> itemIndices)
        {
            if (AreItemsInListViewAlreadySelected(itemIndices))
            {
                return;
            }

            // Clear the existing selection.
            ClearListViewSelection();

            if (dgvIssues.RowCount > 0)
            {
                // Select the items at each item index in the date grid view.
                NativeMethods.SuspendControlDrawing(dgvIssues);
                dgvIssues_SelectionChangedSuspend.Suspend();

                foreach (int itemIndex in itemIndices)
                {
                    if ((itemIndex >= 0) && (itemIndex < dgvIssues.RowCount))
                    {
                        dgvIssues.Rows[itemIndex].Selected = true;
                    }
                }

                dgvIssues_SelectionChangedSuspend.Resume();
                NativeMethods.ResumeControlDrawing(dgvIssues);

                // Selection events are suppressed per row and raised once here, after every row
                // has been selected.
                dgvIssues_SelectionChanged(dgvIssues, EventArgs.Empty);
            }
        }

        private bool AreItemsInListViewAlreadySelected(List<int> itemIndices)
        {
            // Counts must match first. Out-of-range indices are then ignored, so a list of invalid
            // indices with the same count as the selection counts as already selected.
            if (dgvIssues.SelectedRows.Count != itemIndices.Count)
            {
                return false;
            }

            foreach (int itemIndex in itemIndices)
            {
                if ((itemIndex >= 0) && (itemIndex < dgvIssues.RowCount))
                {
                    if (!dgvIssues.Rows[itemIndex].Selected)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private bool AreItemsInTileListViewAlreadySelected(List<int> itemIndices)
        {
            if (lvIssueTiles.SelectedIndices.Count != itemIndices.Count)
            {
                return false;
            }

            foreach (int itemIndex in itemIndices)
            {
                if ((itemIndex >= 0) && (itemIndex < lvIssueTiles.Items.Count))
                {
                    if (!lvIssueTiles.Items[itemIndex].Selected)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private void SelectItemInListViewByIssueIndex(uint issueIndex)
        {
            SelectItemInListViewByItemIndex(GetItemIndexByIssueIndex(issueIndex));
        }

        private void SelectItemsInListViewByIssueIndices(List<uint> issueIndices)
        {
            SelectItemsInListViewByItemIndices(GetItemIndicesFromIssueIndices(issueIndices));
        }

        /// <summary>
        /// Unlike the grid version, this always clears and reselects, with no early return. It also
        /// moves focus to the selected tile.
        /// </summary>
        private void SelectItemInTileViewByItemIndex(int itemIndex)
        {
            StopTileViewSelectionChangeHandling();
            ClearTileViewSelection();

            try
            {
                // Get the index of the item in the new filtered datatable that corresponds to the current issue (or if unavailable the first available issue).
                if (lvIssueTiles.Items.Count > 0)
                {
                    if ((itemIndex < 0) || (itemIndex >= lvIssueTiles.Items.Count))
                    {
                        itemIndex = 0;
                    }

                    var tileViewItem = lvIssueTiles.Items[itemIndex];
                    if (tileViewItem != null)
                    {
                        tileViewItem.Selected = true;
                        tileViewItem.Focused = true;
                        tileViewItem.EnsureVisible();
                    }
                }
            }
            catch (Exception)
            {
            }

            StartTileViewSelectionChangeHandling();
        }

        private void SelectItemsInTileViewByItemIndices(List<int> itemIndices)
        {
            if (AreItemsInTileListViewAlreadySelected(itemIndices))
            {
                return;
            }

            StopTileViewSelectionChangeHandling();
            ClearTileViewSelection();

            try
            {
                if (lvIssueTiles.Items.Count > 0)
                {
                    int itemCount = lvIssueTiles.Items.Count;
                    foreach (int itemIndex in itemIndices)
                    {
                        if ((itemIndex >= 0) && (itemIndex < itemCount))
                        {
                            // Get the item at the item index from the new filtered data table and ensure it is selected.
                            lvIssueTiles.Items[itemIndex].Selected = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            StartTileViewSelectionChangeHandling();
        }

        private void SelectItemInTileViewByIssueIndex(uint issueIndex)
        {
            SelectItemInTileViewByItemIndex(GetItemIndexByIssueIndex(issueIndex));
        }

        private void SelectItemsInTileViewByIssueIndices(List<uint> issueIndices)
        {
            SelectItemsInTileViewByItemIndices(GetItemIndicesFromIssueIndices(issueIndices));
        }

        //Translate the Indexes
        private uint GetIssueIndexByItemIndex(int itemIndex)
        {
            uint issueIndex = UInt32.MaxValue;
            if (_dictItemIndexToIssueIndex.ContainsKey(itemIndex))
            {
                issueIndex = _dictItemIndexToIssueIndex[itemIndex];
            }

            return issueIndex;
        }

        private int GetItemIndexByIssueIndex(uint issueIndex)
        {
            int itemIndex = -1;
            if (_dictIssueIndexToItemIndex.ContainsKey(issueIndex))
            {
                itemIndex = _dictIssueIndexToItemIndex[issueIndex];
            }

            return itemIndex;
        }

        /// <summary>
        /// Issue indices that are not in the current filter are dropped. The result may be shorter
        /// than the input, or empty.
        /// </summary>
        private List<int> GetItemIndicesFromIssueIndices(List<uint> issueIndices)
        {
            List<int> itemIndices = new List<int>();
            foreach (uint issueIndex in issueIndices)
            {
                if (_dictIssueIndexToItemIndex.ContainsKey(issueIndex))
                {
                    itemIndices.Add(_dictIssueIndexToItemIndex[issueIndex]);
                }
            }

            return itemIndices;
        }

        private int GetNumberOfSelectedItemsFromListView()
        {
            return dgvIssues.SelectedRows.Count;
        }
    }
}
