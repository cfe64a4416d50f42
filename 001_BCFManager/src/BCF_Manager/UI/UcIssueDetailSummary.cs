using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BCF_Manager
{
    /// <summary>
    /// Summary page of the issue details: one row per field. With several issues a field shows
    /// each distinct value once, separated by commas.
    /// </summary>
    public class UcIssueDetailSummary : UserControl
    {
        private readonly ListView lvSummary = new ListView();
        private IList<BC_Issue> mIssues;

        // Label key and value reader of each row, in display order. Read on each refresh, since
        // Globals fills its keys at start-up.
        private static (string Key, Func<BC_Issue, string> Read)[] Fields => new (string, Func<BC_Issue, string>)[]
        {
            (Globals.GUI_LBL_ISSUE_TITLE, i => i.GetTitle()),
            (Globals.GUI_LBL_ISSUE_ASSIGNED, i => i.HasOwner() ? i.GetOwner().GetEmail() : string.Empty),
            // Dates as in the issue list: the date part only; no deadline (1970) stays empty, and an
            // issue never modified shows its creation date.
            (Globals.GUI_LBL_ISSUE_DEADLINE, i => i.GetEpochDeadline() > 0 ? i.GetDeadline().Substring(0, 10) : string.Empty),
            (Globals.GUI_COLUMN_CREATED, i => i.GetCreatedOn().Substring(0, 10)),
            (Globals.GUI_COLUMN_MODIFIED, i => (i.GetEpochModifiedOn() > 0 ? i.GetModifiedOn() : i.GetCreatedOn()).Substring(0, 10)),
            (Globals.GUI_LBL_ISSUE_DESCRIPTION, i => i.GetDescription()),
        };

        public UcIssueDetailSummary()
        {
            lvSummary.Dock = DockStyle.Fill;
            lvSummary.View = View.Details;
            lvSummary.FullRowSelect = true;
            lvSummary.HeaderStyle = ColumnHeaderStyle.None;
            lvSummary.Columns.Add(string.Empty, 150);
            lvSummary.Columns.Add(string.Empty, 400);
            Controls.Add(lvSummary);
        }

        internal IList<BC_Issue> Issues
        {
            set
            {
                mIssues = value;
                RefreshDetails();
            }
        }

        public void Localize()
        {
            RefreshDetails();
        }

        public void RefreshDetails()
        {
            lvSummary.BeginUpdate();
            lvSummary.Items.Clear();
            if (mIssues != null && mIssues.Count > 0)
            {
                foreach (var field in Fields)
                {
                    string values;
                    try
                    {
                        values = string.Join(", ", mIssues.Select(field.Read).Where(v => !string.IsNullOrEmpty(v)).Distinct());
                    }
                    catch (Exception ex)
                    {
                        Globals.HandleException(ex);
                        values = string.Empty;
                    }
                    lvSummary.Items.Add(new ListViewItem(new[] { PRIVIVEX.Localization.GetText(field.Key), values }));
                }
            }
            lvSummary.EndUpdate();
        }
    }
}
