/*
 * Shows the comments of a single issue in a read-only grid and reports the user's choice to the
 * owner. Setting Issues rebuilds the rows through RefreshDetails, which tags each row with its
 * comment index, restores the earlier selection by that tag and then raises SelectionChanged.
 * While the rows are rebuilt, the IsCommentsLoading flag keeps the grid's own selection events
 * from reaching subscribers. The Active flag and the four selection colours together decide how
 * the selected row is drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BCF_Manager
{
    /// <summary>
    /// Comments page of the issue details: one row per comment of the issue, when exactly one
    /// issue is set. Each row's Tag is the comment's index in its issue.
    /// </summary>
    public class UcIssueDetailComments : UserControl
    {
        private readonly DataGridView dgvComments = new DataGridView();
        private readonly ToolTip toolTip = new ToolTip();
        /// <summary>
        /// Issues currently shown; the grid has rows only when this list holds exactly one issue.
        /// </summary>
        private IList<BC_Issue> mIssues;
        private bool mActive;
        /// <summary>
        /// This colour pair is used while Active is true, and the NonActive pair otherwise. mActive
        /// starts false, so the constructor applies the non-active pair.
        /// </summary>
        private Color mSelectionBackColor = SystemColors.Highlight;
        private Color mSelectionForeColor = SystemColors.HighlightText;
        private Color mSelectionBackColorNonActive = SystemColors.ControlDark;
        private Color mSelectionForeColorNonActive = SystemColors.ControlText;

        public event EventHandler SelectionChanged;
        public event EventHandler CommentDoubleClick;

        public UcIssueDetailComments()
        {
            dgvComments.Dock = DockStyle.Fill;
            dgvComments.ReadOnly = true;
            dgvComments.AllowUserToAddRows = false;
            dgvComments.AllowUserToDeleteRows = false;
            dgvComments.AllowUserToResizeRows = false;
            dgvComments.RowHeadersVisible = false;
            dgvComments.MultiSelect = false;
            dgvComments.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvComments.BackgroundColor = SystemColors.Window;
            dgvComments.ColumnCount = 2;
            // The author column is sized to its content. The comment column takes the remaining
            // width and wraps its text, and rows grow to fit the wrapped text.
            dgvComments.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgvComments.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvComments.Columns[1].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dgvComments.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dgvComments.SelectionChanged += (s, e) => { if (!IsCommentsLoading) SelectionChanged?.Invoke(this, EventArgs.Empty); };
            dgvComments.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) CommentDoubleClick?.Invoke(this, EventArgs.Empty); };
            // Key and focus events of the grid are raised again as this control's own, so handlers
            // attached to the control receive them.
            dgvComments.KeyDown += (s, e) => OnKeyDown(e);
            dgvComments.KeyUp += (s, e) => OnKeyUp(e);
            dgvComments.GotFocus += (s, e) => OnGotFocus(e);
            Controls.Add(dgvComments);
            ApplySelectionColors();
        }

        internal IList<BC_Issue> Issues
        {
            set
            {
                mIssues = value;
                RefreshDetails();
            }
        }

        /// <summary>True while the rows are being filled; no SelectionChanged is raised then.</summary>
        public bool IsCommentsLoading { get; private set; }

        public int RowCount
        {
            get { return dgvComments.RowCount; }
        }

        /// <summary>Row of the selected comment, -1 when none.</summary>
        public int SelectedItemIndex
        {
            get { return dgvComments.SelectedRows.Count > 0 ? dgvComments.SelectedRows[0].Index : -1; }
        }

        /// <summary>Index of the selected comment in its issue; uint.MaxValue when none.</summary>
        public uint SelectedCommentIndex
        {
            // The Tag holds the uint comment index set in RefreshDetails. Rows are added in
            // comment order from 0, so this equals SelectedItemIndex whenever a row is selected.
            get { return dgvComments.SelectedRows.Count > 0 ? (uint)dgvComments.SelectedRows[0].Tag : uint.MaxValue; }
            set
            {
                // When no row has the value as its Tag (e.g. uint.MaxValue, or an index past the
                // last comment), the selection stays cleared. Setting CurrentCell also moves the
                // grid's current row to the match.
                dgvComments.ClearSelection();
                foreach (DataGridViewRow row in dgvComments.Rows)
                {
                    if ((uint)row.Tag == value)
                    {
                        row.Selected = true;
                        dgvComments.CurrentCell = row.Cells[0];
                        break;
                    }
                }
            }
        }

        /// <summary>Active shows the selection in the active colours, otherwise in the non-active ones.</summary>
        public bool Active
        {
            set { mActive = value; ApplySelectionColors(); }
        }

        public Color SelectionBackColor { set { mSelectionBackColor = value; ApplySelectionColors(); } }
        public Color SelectionForeColor { set { mSelectionForeColor = value; ApplySelectionColors(); } }
        public Color SelectionBackColorNonActive { set { mSelectionBackColorNonActive = value; ApplySelectionColors(); } }
        public Color SelectionForeColorNonActive { set { mSelectionForeColorNonActive = value; ApplySelectionColors(); } }

        public string DefaultTooltip
        {
            set { toolTip.SetToolTip(dgvComments, value); }
        }

        public void Localize()
        {
            dgvComments.Columns[0].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_AUTHOR);
            dgvComments.Columns[1].HeaderText = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_COMMENT);
        }

        /// <summary>Reads the comments again and keeps the selected comment when it still exists.</summary>
        public void RefreshDetails()
        {
            // Read before the rows are cleared, because clearing them loses the selection.
            uint selected = SelectedCommentIndex;
            IsCommentsLoading = true;
            try
            {
                dgvComments.Rows.Clear();
                if (mIssues != null && mIssues.Count == 1)
                {
                    BC_Issue issue = mIssues[0];
                    int count = issue.GetNumberOfComments();
                    for (uint i = 0; i < count; i++)
                    {
                        BC_Comment comment = issue.GetCommentByIndex(i);
                        BC_User creator = comment.GetCreator();
                        int row = dgvComments.Rows.Add(creator != null ? creator.GetEmail() : string.Empty, comment.GetText());
                        dgvComments.Rows[row].Tag = i;
                    }
                }
                // Cleared so that no row is preselected after filling; the earlier selection is
                // restored below.
                dgvComments.ClearSelection();
            }
            catch (Exception ex)
            {
                // Rows added before the failure stay in the grid, and the loading flag is still
                // reset in finally.
                Globals.HandleException(ex);
            }
            finally
            {
                IsCommentsLoading = false;
            }
            // Runs after the loading flag is cleared, so selection changes made while restoring
            // are forwarded too. Example: comment 2 was selected and the issue now has 2 comments
            // (indices 0 and 1), so no row matches and nothing is selected.
            if (selected != uint.MaxValue)
            {
                SelectedCommentIndex = selected;
            }
            // Raised on every refresh, even when the selection has not changed.
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ApplySelectionColors()
        {
            dgvComments.DefaultCellStyle.SelectionBackColor = mActive ? mSelectionBackColor : mSelectionBackColorNonActive;
            dgvComments.DefaultCellStyle.SelectionForeColor = mActive ? mSelectionForeColor : mSelectionForeColorNonActive;
        }
    }
}
