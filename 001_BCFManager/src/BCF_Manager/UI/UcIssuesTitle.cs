/*
 * Sets a bold, single-line heading from the assigned issue list: a localized no-selection text
 * when the list is null or empty, the one issue's title when there is one, and the issue count
 * when there are more.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BCF_Manager
{
    /// <summary>Heading above the issue details: the selected issue's title, or how many issues are selected.</summary>
    public class UcIssuesTitle : UserControl
    {
        private readonly Label lblTitle = new Label();

        public UcIssuesTitle()
        {
            lblTitle.Dock = DockStyle.Fill;
            lblTitle.AutoEllipsis = true;
            lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            // Built once from the control's font at construction, so a later font change on the
            // control no longer reaches this label.
            lblTitle.Font = new Font(Font, FontStyle.Bold);
            Controls.Add(lblTitle);
        }

        internal List<BC_Issue> Issues
        {
            set
            {
                // The text changes only when Issues is assigned; e.g. three issues pass "3" into
                // the multi-issue format text.
                if (value == null || value.Count == 0)
                    lblTitle.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_NO_ISSUE_SELECTED);
                else if (value.Count == 1)
                    lblTitle.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_QUICKED_ISSUE_TITLE, value[0].GetTitle());
                else
                    lblTitle.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_QUICKED_MULTIISSUE_TITLE, value.Count.ToString());
            }
        }
    }
}
