/*
 * Runs the main window's issue list. Choosing a project or filter rebuilds the issue data table,
 * sorts its rows in place and rebuilds the maps between row positions and issue indices, then
 * focuses, selects and refreshes the grid and the tile view. Since sorting reorders rows, handlers
 * that must keep a selection save it by issue index first and restore it after SortIssues. The
 * active section (issues or comments) sets the grid's selection colours and whether the comment
 * editor or the quick info is shown. The commands-region methods apply edits, publishing and
 * reloads to the table and view, and the handlers send toolbar, menu, grid and tile input through
 * the same steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BCF_Manager
{
    public partial class DlgMain
    {
        #region Fields

        private static DlgMain _instance;
        internal static string sMessageBoxCaption = "JaltaTra BCF Manager";
        internal static bool bZoomMessageVisible;

        private const string IS_DELETED = "isDeleted";
        private const int COMMENT_TOOLTIP_LINE_WIDTH = 60;
        private const int MIN_WIDTH_BELOW_DEFAULT_WIDTH = 100;
        private const int MIN_HEIGHT_DECREASE_AMOUNT = 100;
        private uint MIN_ISSUE_COLUMN_WIDTH_PX = 40;

        /// <summary>
        /// Selection colours for the grid. The Highlight/HighlightText pair is used while the
        /// issues section is active, and the InactiveCaption/ControlText pair otherwise;
        /// SetActiveSection switches between them.
        /// </summary>
        private readonly SolidBrush ColorSelected = new SolidBrush(SystemColors.Highlight);
        private readonly SolidBrush ColorSelectedNonActive = new SolidBrush(SystemColors.InactiveCaption);
        private readonly Color ColorSelectedText = SystemColors.HighlightText;
        private readonly Color ColorSelectedTextNonActive = SystemColors.ControlText;
        private readonly SolidBrush ColorBrush = new SolidBrush(Color.Black);
        private readonly Brush WhiteBrush = Brushes.White;
        private readonly Pen BlackPen = Pens.Black;

        private Color colIssueStatusActive;
        private Color colIssueStatusDue;
        private Color colIssueStatusToApprove;
        private Color colIssueStatusResolved;
        private Color colIssueStatusClosed;
        private Color col;

        private ToolStripButton tsButton_ShowIDSPalette;
        private ToolStripMenuItem tsMenu_IssueModifiedOn;
        private ToolStripMenuItem tsMenu_IssueAssignedTo;
        private ToolStripMenuItem tsMenu_IssueStatus;
        private ToolStripMenuItem tsMenu_IssueAuthor;
        private ToolStripMenuItem tsMenu_IssueFavorites;
        private ToolStripMenuItem tsMenu_IssueArea;
        private ToolStripMenuItem tsMenu_IssueType;
        private ToolStripMenuItem tsMenu_IssueLabels;
        private ToolStripMenuItem tsMenu_IssueMilestone;
        private ToolStripMenuItem tsMenu_IssueDeadline;
        private ToolStripMenuItem tsMenu_IssuePriority;
        private ToolStripMenuItem tsMenu_IssueVisibleFor;
        private ToolStripMenuItem tsMenu_IssueApproval;
        private ToolStripMenuItem tsMenu_IssueCustomSelect1;
        private ToolStripMenuItem tsMenu_IssueCustomSelect2;

        /// <summary>
        /// Names of the grid columns shown after a column reset. It starts empty, so a reset before
        /// it is filled hides every persisted column.
        /// </summary>
        private string[] mIssueGridColumnsDefaultVisible = new string[0];
        private bool mIssueGridSuspendColumnStateSave;
        private bool mSetupFormInProgress;
        private bool bSetupIssuelistDone;
        private bool bIssuesLoading;
        private bool bFilterOnText;
        private bool _skipSearchingComments;
        private bool _robotModeActive;
        private bool _isClosing;
        private bool _jumpToItem;
        private bool _arrowsPressed;
        private bool _tilesClicked;
        private bool _lastItemVisible;
        private ListViewItem _lastItem;
        private ListViewItem lvi;
        private ListViewItem[] cacheTiles;
        private uint _issueDataIssueIndex = uint.MaxValue;
        private int iSelectedProjectIndex = -1;
        private int iTileWidth;
        private int iTileHeight;
        private int iInitialDialogWidth;
        private int iInitialDialogHeight;
        /// <summary>
        /// Starts as the issues section. Because SetActiveSection returns early when the section is
        /// unchanged, the first call that wants its side effects for this section must pass force.
        /// </summary>
        private ActiveSection mActiveSection = ActiveSection.IssuesSection;

        /// <summary>
        /// Grid column the issues are sorted by; the hidden sort columns stand in for the columns
        /// whose text does not sort in order (number, date, favourites, deadline).
        /// </summary>
        private string _sortColumnName = "issueSortDate";

        /// <summary>
        /// A range of tiles selected in virtual mode without the items being selected one by one.
        /// </summary>
        private bool _hasVirtualSelection
        {
            // Both ends are set to -1 by the selection handlers to mean no range. A single tile
            // counts as a range: start 4 and end 4 still give true.
            get { return _virtualStartIndex >= 0 && _virtualEndIndex >= _virtualStartIndex; }
        }

        #endregion

        internal event EventHandler SelectionFromIssueChanged;
        internal event MouseEventHandler IssuePanelClicked;

        /// <summary>
        /// The user32 entry point that marks the process as DPI aware; it is reached only through
        /// the wrapper below.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetProcessDPIAware")]
        private static extern bool NativeSetProcessDPIAware();

        #region Methods

        private void SetProcessDPIAware()
        {
            // The call exists only on Windows.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                NativeSetProcessDPIAware();
            }
        }

        /// <summary>
        /// The column layout is saved first, while the grid still holds the current columns, and
        /// only then is everything cleared.
        /// </summary>
        internal void CleanUp()
        {
            SaveIssueGridColumnStates();
            ClearAll();
        }

        /// <summary>
        /// Selects the project with the given index of the data model and shows its issues.
        /// </summary>
        private void ProjectSelectionChange(int projectIndex)
        {
            // Out-of-range indices do nothing. The uint casts below depend on this check having
            // excluded negative values.
            if (projectIndex < 0 || projectIndex >= Globals.mDataModel.GetNumberOfProjects())
            {
                return;
            }

            Globals.mDataModel.SelectProjectByIndex((uint)projectIndex);
            BC_Project project = Globals.mDataModel.GetProjectByIndex((uint)projectIndex);
            lblProjectTitle.Text = project.GetTitle();
            ToolTip1.SetToolTip(lblProjectTitle, project.GetTitle());
            // Columns are set up for the project before the table is rebuilt, and the table is
            // sorted before item 0 is focused, so item 0 is the first row in the current sort
            // order.
            InitializeIssueColumnCustomization(project);
            SetFilterInfo();
            RegenerateIssueDataTable();
            SortIssues();
            FocusOnItemByItemIndex(0);
            SelectItemByItemIndex(0);
            RefreshIssueView(true);
            ShowIssueData(true);
        }

        /// <summary>
        /// Rebuilds the two maps between row position and issue index from the index column. Both
        /// maps are cleared first, so entries for removed rows do not survive.
        /// </summary>
        private void RegenerateIssueIndexDictionaries()
        {
            _dictItemIndexToIssueIndex.Clear();
            _dictIssueIndexToItemIndex.Clear();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // Rows whose index text does not parse are left out of both maps. Example: if row
                // 0 holds "7", item 0 maps to issue 7 and issue 7 maps to item 0. If two rows hold
                // the same index, the later row wins in the issue-to-item map.
                if (uint.TryParse(dataTable.Rows[i].Field<string>(Globals.ISSUE_COLUMNNAME_INDEX), out var issueIndex))
                {
                    _dictItemIndexToIssueIndex[i] = issueIndex;
                    _dictIssueIndexToItemIndex[issueIndex] = i;
                }
            }
        }

        /// <summary>
        /// Column of the data table that holds the sort key of a grid column.
        /// </summary>
        private string GetSortKeyColumnName(string columnName)
        {
            // Example: the number column sorts by issueSortNr. A column with no special key, such
            // as the title, sorts by its own name.
            if (columnName == Globals.ISSUE_COLUMNNAME_NR) return "issueSortNr";
            if (columnName == Globals.ISSUE_COLUMNNAME_MODIFIEDON) return "issueSortDate";
            if (columnName == Globals.ISSUE_COLUMNNAME_FAVORITES) return "issueSortFavorites";
            if (columnName == Globals.ISSUE_COLUMNNAME_DEADLINE) return Globals.ISSUE_SORT_COLUMNNAME_DEADLINE;
            return columnName;
        }

        /// <summary>
        /// Sorts the rows of the issue table by the stored sort column and direction and rebuilds
        /// the item/issue index maps; both views read their rows from the table.
        /// </summary>
        private void SortIssues()
        {
            // Nothing happens on an empty table, or when the table has no column of the stored
            // name, which the DataView sort expression could not use.
            if (dataTable.Rows.Count == 0 || !dataTable.Columns.Contains(_sortColumnName))
            {
                return;
            }

            DataView view = new DataView(dataTable);
            // The name is bracketed so the sort expression accepts any column name. Example: date,
            // descending gives "[issueSortDate] DESC".
            view.Sort = "[" + _sortColumnName + "] " + (Globals.bSortAscending ? "ASC" : "DESC");
            // ToTable copies the rows in sorted order. They are then imported back into the same
            // table, so code holding dataTable sees the new order.
            DataTable sorted = view.ToTable();
            dataTable.Rows.Clear();
            foreach (DataRow row in sorted.Rows)
            {
                dataTable.ImportRow(row);
            }

            // Row positions have changed, so both index maps and the cached tiles are out of date
            // and are rebuilt or cleared before the two views repaint.
            RegenerateIssueIndexDictionaries();
            ClearTileCache();
            dgvIssues.Invalidate();
            lvIssueTiles.Invalidate();
        }

        private void ResetIssueSorting()
        {
            // The default order is newest modification first: the date sort key, descending, with
            // no sort glyph on any header.
            _sortColumnName = "issueSortDate";
            Globals.bSortAscending = false;
            foreach (DataGridViewColumn column in dgvIssues.Columns)
            {
                column.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
        }

        /// <summary>
        /// Resizes the issue grid columns once the current layout pass is done.
        /// </summary>
        private void ResizeIssueGridViewColumnsNext()
        {
            // BeginInvoke defers the resize until the messages already queued, including the
            // current layout, have run. Without a window handle BeginInvoke cannot be used, so the
            // resize runs at once.
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(Initialize_DatagridviewsColumns));
            }
            else
            {
                Initialize_DatagridviewsColumns();
            }
        }

        private bool IssueHasChanges(BC_Issue issue)
        {
            return issue.HasChanges();
        }

        private void ToggleIssuePublish(ref BC_Issue issue, DataRow dataRow)
        {
            // Flips the issue's publish flag, then redraws the row's icons from the new state.
            issue.IncludeInPublish(!issue.IsIncludedInPublish());
            UpdateIcons(issue, dataRow);
        }

        private string GetAssignedTo(BC_Issue issue)
        {
            // An issue without an owner shows the localized unassigned text instead of a user
            // name.
            if (!issue.HasOwner())
            {
                return PRIVIVEX.Localization.GetText(Globals.GUI_UNASSIGNED);
            }

            return Globals.GetUserName(issue.GetProject(), issue.GetOwnerIndex());
        }

        private string GetAuthor(BC_Issue issue)
        {
            return Globals.GetUserName(issue.GetProject(), issue.GetCreator());
        }

        private string GetIssueArea(BC_Issue issue)
        {
            return issue.GetProject().GetAreaLabelByIndex(issue.GetArea());
        }

        private string GetIssueLabels(BC_Issue issue)
        {
            BC_Project project = issue.GetProject();
            List<string> labels = new List<string>();
            // Labels are stored as indices into the project's label list and are joined with ", ".
            // Two labels give "A, B", and an issue with no labels gives an empty string.
            for (uint i = 0; i < issue.GetNumberOfLabels(); i++)
            {
                labels.Add(project.GetIssueLabelLabelByIndex(issue.GetLabelByIndex(i)));
            }

            return string.Join(", ", labels);
        }

        private string GetIssueApprovers(BC_Issue issue)
        {
            List<string> approvers = new List<string>();
            for (uint i = 0; i < issue.GetNumberOfApprovers(); i++)
            {
                // Approvers without a user object are skipped. The rest are named through the
                // project's users by their email.
                BC_User user = issue.GetApproverByIndex(i).m_pUser;
                if (user != null)
                {
                    approvers.Add(Globals.GetUserName(issue.GetProject(), user.GetEmail()));
                }
            }

            return string.Join(", ", approvers);
        }

        private BC_ViewPoint GetViewPoint(uint issueIndex, uint commentIndex)
        {
            return GetViewPoint(GetIssueByIssueIndex(issueIndex), commentIndex);
        }

        /// <summary>
        /// The viewpoint of the given comment of the issue; no comment (uint.MaxValue) means the
        /// issue's default viewpoint.
        /// </summary>
        private BC_ViewPoint GetViewPoint(BC_Issue issue, uint commentIndex)
        {
            if (issue == null)
            {
                return null;
            }

            if (commentIndex == uint.MaxValue)
            {
                return issue.GetDefaultViewPoint();
            }

            BC_Comment comment = issue.GetCommentByIndex(commentIndex);
            // A null comment, or a comment without a viewpoint, yields null rather than falling
            // back to the default viewpoint.
            return comment != null && comment.HasViewPoint() ? comment.GetViewPoint() : null;
        }

        private void LoadPicture_Snapshot(BC_Issue issue)
        {
            LoadPicture_Snapshot(issue.GetDefaultViewPoint());
        }

        /// <summary>
        /// Shows the snapshot of the viewpoint in the issue tile box, or the empty tile image.
        /// </summary>
        private void LoadPicture_Snapshot(BC_ViewPoint viewpoint)
        {
            Image image = null;
            // A missing viewpoint, a viewpoint without a snapshot and a snapshot without an image
            // all leave image null, which shows the empty tile picture.
            BC_SnapShot snapShot = viewpoint != null && viewpoint.HasSnapShot() ? viewpoint.GetSnapShot() : null;
            if (snapShot != null && snapShot.HasImage())
            {
                // The buffer is sized from the reported image size and filled by the snapshot
                // before it is converted to an Image.
                uint size = snapShot.GetImageSize();
                byte[] data = new byte[size];
                snapShot.GetImage(data, size);
                image = Globals.ByteArrayToImage(data);
            }

            pbIssueTile.Image = image ?? BcfManagerResources.Resources.Image_IssueTileEmpty;
        }

        private void SetActiveSection(ActiveSection section, bool force)
        {
            // The comment editor stands in the quick info's place while a chosen comment is active.
            bool editComment = section == ActiveSection.CommentsSection && ucEditComment.Comment != null;
            // Editor visibility is set before the early return, so it follows the chosen comment
            // even when the section itself does not change.
            ucEditComment.Visible = editComment;
            ucQuickIssueInfo.Visible = !editComment;
            if (!force && mActiveSection == section)
            {
                return;
            }

            mActiveSection = section;
            bool issuesActive = section == ActiveSection.IssuesSection;
            // The details control is active only while the comments section is. The grid's
            // selection switches to the inactive colours, and the tiles are repainted to match.
            ucIssueDetails.Active = !issuesActive;
            dgvIssues.DefaultCellStyle.SelectionBackColor = issuesActive ? ColorSelected.Color : ColorSelectedNonActive.Color;
            dgvIssues.DefaultCellStyle.SelectionForeColor = issuesActive ? ColorSelectedText : ColorSelectedTextNonActive;
            lvIssueTiles.Invalidate();
            UpdateVPImageManipulationButtonStates();
        }

        /// <summary>
        /// Entering any control of the issue section makes it the active section.
        /// </summary>
        private void AddEventsToIssueControls(Control parent)
        {
            // Recurses so that every nested control gets the handler, not only direct children.
            // Controls added after this call get none.
            foreach (Control control in parent.Controls)
            {
                control.Enter += (s, e) => SetActiveSection(ActiveSection.IssuesSection, false);
                AddEventsToIssueControls(control);
            }
        }

        private void lvTiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A real item selection replaces any shift-range kept from virtual mode.
            if (lvIssueTiles.SelectedIndices.Count > 0)
            {
                _virtualStartIndex = -1;
                _virtualEndIndex = -1;
            }

            IssueSelectionChangedInListView();
            SetButtonsForTileViewItemSelection();
            EnsureTileVisible();
        }

        #endregion

        #region Used by the commands (RevitCommandExecutor)

        /// <summary>
        /// Shows the changed issues and pushes them when auto-sync is on.
        /// </summary>
        internal void IssuesChanged(IList<BC_Issue> issues, IList<uint> issueIndices)
        {
            // Empty input does nothing. Otherwise the changes are marked first, then either pushed
            // by auto-sync or only shown locally with re-sorting and refreshed comments and
            // details.
            if (issues.Count == 0)
            {
                return;
            }

            MarkIssuesChanged(issues.ToList());
            if (IsAutoSyncActive())
            {
                ExecuteAutoPush(issues, issueIndices, false);
            }
            else
            {
                UpdateIssueUIAfterChanges(issues, issueIndices, updateActionButtons: true, sortIssues: true, refreshCommentsAndDetails: true);
            }

            ShowIssueData(true);
            List<BC_Issue> selectedIssues = GetSelectedIssues(true);
            // The quick info shows an issue only when exactly one is selected; otherwise it is
            // cleared.
            ucQuickIssueInfo.Issue = (selectedIssues.Count == 1) ? selectedIssues[0] : null;
        }

        internal void UpdateProjectState(bool connected)
        {
            UpdateProjectTitleStateImage();
            UpdateAutoSyncMenuItem();
            UpdateSelectNotifiedUserState(true);
            SetButtonsForProject();
            // The connected notification and the version check run only when the caller reports a
            // connection and the project is also online.
            if (connected && IsOnline())
            {
                OnConnected(EventArgs.Empty);
                // Connecting starts the version check against the space (see BC_ProjectManager).
                CheckAddOnVersion();
            }
        }

        internal void ExportBcf()
        {
            ExportBcfFile();
        }

        internal void AutoSyncSwitched()
        {
            UpdateAutoSyncMenuItem();
            UpdateSelectNotifiedUserState(true);
        }

        /// <summary>
        /// Publishes the issues that are marked for publishing and shows the result.
        /// </summary>
        internal void PublishIssues(IList<BC_Issue> issues, IList<uint> issueIndices, bool isIssueAdd)
        {
            foreach (BC_Issue issue in issues)
            {
                // Only issues that have changes and are marked for publishing are sent. Other
                // issues in the list are left as they are, though the UI below is still refreshed
                // for all of them.
                if (issue.HasChanges() && issue.IsIncludedInPublish())
                {
                    Globals.IssuePublishNow(issue, publishIssueProblems, true);
                }
            }

            if (isIssueAdd)
            {
                // A published new issue can come back from the server under another index.
                RegenerateIssueDataTable();
                SortIssues();
                RefreshIssueView(true);
            }
            else
            {
                UpdateIssueUIAfterChanges(issues, issueIndices, refreshCommentsAndDetails: true);
            }

            OnSynchronize();
        }

        /// <summary>
        /// Reloads the issues without local changes from the server and shows them.
        /// </summary>
        internal void ReloadIssues(IList<BC_Issue> issues, IList<uint> issueIndices)
        {
            // Issues with local changes are not reloaded, so unsent edits are kept. A failed
            // reload goes to the exception handler, and the loop goes on with the next issue.
            foreach (BC_Issue issue in issues)
            {
                if (!issue.HasChanges())
                {
                    try
                    {
                        issue.Reload();
                    }
                    catch (Exception ex)
                    {
                        Globals.HandleException(ex);
                    }
                }
            }

            // Reloaded issues have no changes, so each row is filled here.
            for (int i = 0; i < issues.Count; i++)
            {
                // Issues and indices are paired by position, so issueIndices must be at least as
                // long as issues.
                UpdateIssueInDataTable(issues[i], issueIndices[i]);
            }
            // Details and the view are refreshed once, after every row has been updated.
            ucIssueDetails.RefreshDetails();
            RefreshIssueView(false);
        }

        #endregion

        #region Event handlers

        private void tsSplitButton_Open_ButtonClick(object sender, EventArgs e)
        {
            Open_File();
        }

        /// <summary>
        /// The drop-down lists the recent files (Tag = index) and, last, the item that clears the list.
        /// </summary>
        private void tsSplitButton_Open_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            tsSplitButton_Open.DropDown.Close();
            // Items without an int Tag return without any action. An index past the last recent
            // entry is the clear item: with three recent files, tags 0–2 open a file and tag 3
            // clears the list.
            int index = e.ClickedItem.Tag is int tag ? tag : -1;
            if (index < 0)
            {
                return;
            }

            if (index < GetBcfMruList().Count)
            {
                OpenBcfMru(index);
            }
            else
            {
                ClearBcfMrus();
            }
        }

        /// <summary>
        /// The drop-down lists the recent projects (Tag = index) and, last, the item that clears the list.
        /// </summary>
        private void tsSplitButton_Connect_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            tsSplitButton_Connect.DropDown.Close();
            int index = e.ClickedItem.Tag is int tag ? tag : -1;
            if (index < 0)
            {
                return;
            }

            if (index < GetProjectMruList().Count)
            {
                // Auto-pull is held off while the chosen project is opened and is resumed
                // afterwards.
                SuspendAutoPull(false);
                SelectProjectMRU(index);
                ResumeAutoPull();
            }
            else
            {
                ClearProjectMrus();
            }
        }

        private void tsButton_Publish_Click(object sender, EventArgs e)
        {
            SuspendAutoPull(false);
            // The selection is remembered by issue index, because publishing and rebuilding the
            // table change row positions.
            var selectedIssueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();
            PublishProject();
            RegenerateIssueDataTable();
            SortIssues();
            FocusOnItemByItemIndex(0);
            SelectItemByItemIndex(0);
            // The earlier selection is restored only if every remembered issue is still in the
            // table. Otherwise the first row, selected just above, stays selected.
            if (selectedIssueIndices.Count > 0 && selectedIssueIndices.All(i => _dictIssueIndexToItemIndex.ContainsKey(i)))
            {
                FocusOnItemByIssueIndex(selectedIssueIndices[0], false);
                SelectItemsByIssueIndices(selectedIssueIndices);
            }

            RefreshIssueView(true);
            ShowIssueData(true);
            OnSynchronize();
            ResumeAutoPull();
        }

        private void tsMain_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            SetActiveSection(ActiveSection.IssuesSection, false);
        }

        private void tsMenuItem_View_List_Click(object sender, EventArgs e)
        {
            ShowIssueListView();
        }

        private void tsMenuItem_View_Tile_Small_Click(object sender, EventArgs e)
        {
            ShowIssueTileView(TileViewSize.Small);
        }

        private void tsMenuItem_View_Tile_Medium_Click(object sender, EventArgs e)
        {
            ShowIssueTileView(TileViewSize.Medium);
        }

        private void tsMenuItem_View_Tile_Large_Click(object sender, EventArgs e)
        {
            ShowIssueTileView(TileViewSize.Large);
        }

        /// <summary>
        /// Marks the current view before the View menu opens.
        /// </summary>
        private void tsDropDownButton_View_MouseDown(object sender, MouseEventArgs e)
        {
            TileViewSize size = GetTileSize();
            // Exactly one entry ends up checked: the list entry when tiles are off, or the entry
            // for the current tile size.
            tsMenuItem_View_List.Checked = !IsInTileView();
            tsMenuItem_View_Tile_Small.Checked = IsInTileView() && size == TileViewSize.Small;
            tsMenuItem_View_Tile_Medium.Checked = IsInTileView() && size == TileViewSize.Medium;
            tsMenuItem_View_Tile_Large.Checked = IsInTileView() && size == TileViewSize.Large;
        }

        /// <summary>
        /// Marks the active favourites filter before the Filter menu opens.
        /// </summary>
        private void tsDropDownButton_Filter_MouseDown(object sender, MouseEventArgs e)
        {
            // An index of -1 (no favourites filter) leaves all three entries unchecked.
            tsMenuItemFavoritesRed.Checked = Globals.iFilterFavoriteIdx == 0;
            tsMenuItemFavoritesYellow.Checked = Globals.iFilterFavoriteIdx == 1;
            tsMenuItemFavoritesGreen.Checked = Globals.iFilterFavoriteIdx == 2;
        }

        private void tsMenuItemFilter_Click(object sender, EventArgs e)
        {
            OpenFilterDialog();
        }

        private void tsMenuItemFilter_MouseDown(object sender, MouseEventArgs e)
        {
            tsDropDownButton_Filter.HideDropDown();
        }

        private void tsMenuItemResetFilter_Click(object sender, EventArgs e)
        {
            ResetIssueFilter();
        }

        private void tsMenuItemFavoritesRed_Click(object sender, EventArgs e)
        {
            ShowFavorites(0);
        }

        private void tsMenuItemFavoritesYellow_Click(object sender, EventArgs e)
        {
            ShowFavorites(1);
        }

        private void tsMenuItemFavoritesGreen_Click(object sender, EventArgs e)
        {
            ShowFavorites(2);
        }

        /// <summary>
        /// Shows only the issues in the favourites set (0 red, 1 yellow, 2 green); choosing the
        /// active set again switches the favourites filter off.
        /// </summary>
        private void ShowFavorites(int favoritesIndex)
        {
            // Example: with red (0) active, choosing red again sets -1 and shows all issues;
            // choosing green instead sets 2.
            Globals.iFilterFavoriteIdx = Globals.iFilterFavoriteIdx == favoritesIndex ? -1 : favoritesIndex;
            SetFilterInfo();
            RegenerateIssueDataTable();
            SortIssues();
            FocusOnItemByItemIndex(0);
            SelectItemByItemIndex(0);
            RefreshIssueView(true);
            ShowIssueData(true);
        }

        private void logoPrivivex_Click(object sender, EventArgs e)
        {
            tsDropDownButton_Misc_Info_Click(sender, e);
        }

        private void dgvIssues_GotFocus(object sender, EventArgs e)
        {
            SetActiveSection(ActiveSection.IssuesSection, false);
        }

        private void lvIssueTiles_GotFocus(object sender, EventArgs e)
        {
            SetActiveSection(ActiveSection.IssuesSection, false);
        }

        private void ucIssueDetails_GotFocus(object sender, EventArgs e)
        {
            SetActiveSection(ActiveSection.CommentsSection, false);
        }

        private void dgvIssues_MouseDown(object sender, MouseEventArgs e)
        {
            SetActiveSection(ActiveSection.IssuesSection, false);
        }

        /// <summary>
        /// A click on the publish icon of a row acts on that issue, as in the tile view.
        /// </summary>
        private void dgvIssues_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells (index -1) are ignored, as are all clicks while the web-service
            // parameters are not enabled.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !Globals.mWS_Params.IsEnabled)
            {
                return;
            }

            // The row is repainted only when the icon click was actually handled.
            if (dgvIssues.Columns[e.ColumnIndex].Name == Globals.ISSUE_COLUMNNAME_TOPUBLISH && ProcessLeftClickOnItemActionIcon(e.RowIndex))
            {
                dgvIssues.InvalidateRow(e.RowIndex);
            }
        }

        private void dgvIssues_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.Button != MouseButtons.Right || !Globals.mWS_Params.IsEnabled)
            {
                return;
            }

            // Right-clicking an unselected row selects that row alone first, so the menu acts on
            // it. A row already in the selection keeps a multiple selection.
            if (!dgvIssues.Rows[e.RowIndex].Selected)
            {
                SelectItemInListViewByItemIndex(e.RowIndex);
            }

            ContextMenuStrip contextMenuStrip = ProcessRightClickOnItem(e.RowIndex);
            contextMenuStrip.Show(Cursor.Position);
        }

        /// <summary>
        /// Sorts by the clicked column; clicking the sort column again reverses the direction.
        /// A right click opens the column chooser.
        /// </summary>
        private void dgvIssues_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ctxIssueGridColumnSelect.Show(Cursor.Position);
                return;
            }

            if (e.Button != MouseButtons.Left || dgvIssues.Columns[e.ColumnIndex].SortMode == DataGridViewColumnSortMode.NotSortable)
            {
                return;
            }

            DataGridViewColumn column = dgvIssues.Columns[e.ColumnIndex];
            string sortColumnName = GetSortKeyColumnName(column.Name);
            // Example: with the date column sorted descending, clicking it again sorts ascending.
            // Clicking the title column instead starts ascending on the title.
            Globals.bSortAscending = sortColumnName == _sortColumnName ? !Globals.bSortAscending : true;
            _sortColumnName = sortColumnName;
            foreach (DataGridViewColumn c in dgvIssues.Columns)
            {
                c.HeaderCell.SortGlyphDirection = SortOrder.None;
            }

            column.HeaderCell.SortGlyphDirection = Globals.bSortAscending ? SortOrder.Ascending : SortOrder.Descending;

            // The selection is read by issue index before sorting, since SortIssues reorders the
            // rows and rebuilds the maps.
            List<uint> selectedIssueIndices = GetSelectedIssueIndicesFromListView();
            SortIssues();
            if (selectedIssueIndices.Count > 0)
            {
                FocusOnItemByIssueIndex(selectedIssueIndices[0], false);
                SelectItemsByIssueIndices(selectedIssueIndices);
            }

            RefreshIssueView(true);
        }

        private void dgvIssues_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Committing at once lets a cell edit reach the data as soon as it changes, without
            // the user leaving the cell.
            if (dgvIssues.IsCurrentCellDirty)
            {
                dgvIssues.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dgvIssues_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Binding can leave a row selected. Clearing it leaves the selection to the explicit
            // select calls.
            dgvIssues.ClearSelection();
        }

        /// <summary>
        /// Shift-selecting in the virtual tile view reports a range instead of single items.
        /// </summary>
        private void lvTiles_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            // A shift-range replaces single selections, and deselecting resets both ends to -1.
            // The normal selection handler then runs, so both paths share one update.
            if (e.IsSelected)
            {
                _virtualStartIndex = e.StartIndex;
                _virtualEndIndex = e.EndIndex;
            }
            else
            {
                _virtualStartIndex = -1;
                _virtualEndIndex = -1;
            }

            lvTiles_SelectedIndexChanged(lvIssueTiles, EventArgs.Empty);
        }

        private void splitContainer1_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            // Drawing is suspended for the whole drag and resumed when it ends. Tile spacing
            // depends on the panel size, so it is recomputed only while tiles are shown.
            SuspendControlsDrawing();
        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            ResumeControlsDrawing();
            if (lvIssueTiles.Visible)
            {
                UpdateTileViewSpacing();
            }
        }

        private void tsButton_AddIssue_EnabledChanged(object sender, EventArgs e)
        {
            // Copies the toolbar button's enabled state into a field that other code reads.
            addIssueEnabled = tsButton_AddIssue.Enabled;
        }

        private void tsButton_DeleteIssue_EnabledChanged(object sender, EventArgs e)
        {
            // The tooltip is set back to the localized text each time the enabled state changes.
            tsButton_DeleteIssue.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_DELETE_SELECTED_ISSUE);
        }

        private void tsButton_EditIssue_EnabledChanged(object sender, EventArgs e)
        {
            tsButton_EditIssue.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_EDIT_ISSUE);
        }

        private void ctxIssueGridColumnSelect_Opening(object sender, CancelEventArgs e)
        {
            UpdateIssueGridColumnContextMenuItemStates(GetActiveProject());
        }

        /// <summary>
        /// The menu stays open while columns are switched on and off.
        /// </summary>
        private void ctxIssueGridColumnSelect_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                e.Cancel = true;
            }
        }

        private void ctxIssueGridColumnSelect_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == tsMenuItem_ColumnContextReset)
            {
                ctxIssueGridColumnSelect.Close();
                BC_Project project = GetActiveProject();
                foreach (DataGridViewColumn column in dgvIssues.Columns)
                {
                    // Columns outside persistence keep their current visibility.
                    if (issueColumnsNotPersist.Contains(column.Name))
                    {
                        continue;
                    }

                    BC_FieldId fieldId = GetIssueColumnNameFieldId(column.Name);
                    // A reset shows a column only if it is in the default set and either has no
                    // project field or its field exists and is enabled. A default column tied to a
                    // disabled field stays hidden.
                    column.Visible = mIssueGridColumnsDefaultVisible.Contains(column.Name)
                        && (fieldId == BC_FieldId.fieldIdUnknown || (project.HasField(fieldId) && project.GetFieldById(fieldId).IsEnabled()));
                }

                Initialize_DatagridviewsColumns();
            }
            else if (e.ClickedItem == tsMenuItem_ColumnContextResize)
            {
                ctxIssueGridColumnSelect.Close();
                Initialize_DatagridviewsColumns();
            }
            else if (e.ClickedItem.Enabled && dgvIssues.Columns.Contains(e.ClickedItem.Name))
            {
                DataGridViewColumn column = dgvIssues.Columns[e.ClickedItem.Name];
                column.Visible = !column.Visible;
                UpdateIssueGridColumnContextMenuItemStates(GetActiveProject());
            }

            // Mono's grid raises no ColumnStateChanged for visibility, so the layout is saved here.
            SaveIssueGridColumnStates();
        }

        #endregion
    }
}
