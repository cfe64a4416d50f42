/*
 * User control that switches between a comments view and a summary view of the selected issues,
 * with two button-style radio buttons acting as tabs. ActivePage decides which child is visible
 * and keeps the radios in step with it. The issue list is checked, then handed to both children.
 * Events from the comments view and the page switch are republished to outside listeners through
 * the control's Events handler list, keyed by static objects. InitializeComponent must run before
 * Initialize, which wires the child controls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace BCF_Manager
{ 
    public sealed partial class UcIssueDetails : UserControl
    {
        /// <summary>
        /// The two selectable detail views, one for each radio tab.
        /// </summary>
        public enum DetailPage
        {
            CommentsPage,
            SummaryPage
        }

        // Data fields.
        private DetailPage mActivePage;
        /// <summary>
        /// Either null or a list without null entries, as the Issues setter enforces.
        /// </summary>
        private IList<BC_Issue> mIssues;

        // Events.
        private static readonly object EVENT_ACTIVE_PAGE_CHANGED    = new object();
        /// <summary>
        /// These static objects act only as keys into each instance's own Events list, so every
        /// instance keeps its own handlers under shared keys.
        /// </summary>
        private static readonly object EVENT_ISSUECHANGED           = new object();
        private static readonly object EVENT_COMMENTSSELECTIONCHANGED = new object();
        private static readonly object EVENT_COMMENTDOUBLECLICK = new object();
        private static readonly object EVENT_COMMENTSKEYDOWN = new object();
        private static readonly object EVENT_COMMENTSKEYUP = new object();
        private static readonly object EVENT_COMMENTQUICKACTIONITEMCLICK = new object();

        /// <summary>
        /// Initializes a new instance of the UcIssueDetails class.
        /// </summary>
        public UcIssueDetails()
        {
            this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            // Runs after InitializeComponent because it uses the designer-created radios and child
            // views.
            Initialize();
        }

        #region Public Interface

        /// <summary>
        /// Hidden stops the forms designer from serializing this property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal IList<BC_Issue> Issues
        {
            set
            {
                // All or nothing: a null list, or one containing any null issue, is stored as
                // null. Example: a list [a, null] makes both child views receive null.
                var isValid = value != null;
                if (isValid)
                {
                    if (value.Any(i => i == null))
                    {
                        isValid = false;
                    }
                }

                mIssues = isValid ? value : null;
                // Always called, even when the same list is set again, so the children reload and
                // IssueChanged fires each time.
                OnIssueChanged();
            }
            get { return mIssues; }
        }

        public DetailPage ActivePage
        {
            set
            {
                // Setting the current page again does no layout work and raises no event.
                if (mActivePage == value)
                {
                    return;
                }

                // The field is set before DisplayActivePage reads it. Checking a radio there fires
                // CheckedChanged, which re-enters this setter with the same value and stops at the
                // early return, which prevents endless recursion.
                mActivePage = value;
                DisplayActivePage();
                OnActivePageChanged();
            }
            get { return mActivePage; }
        }

        public bool Active
        {
            // Active and the selection colors apply only to the comments view.
            set { ucIssueComments.Active = value; }
        }

        public Color SelectionBackColor
        {
            set { ucIssueComments.SelectionBackColor = value; }
        }

        public Color SelectionForeColor
        {
            set { ucIssueComments.SelectionForeColor = value; }
        }

        public Color SelectionBackColorNonActive
        {
            set { ucIssueComments.SelectionBackColorNonActive = value; }
        }

        public Color SelectionForeColorNonActive
        {
            set { ucIssueComments.SelectionForeColorNonActive = value; }
        }

        public int CommentsSelectedItemIndex
        {
            // The selection and row values below are read from, and written to, the comments view
            // whichever page is showing.
            get { return ucIssueComments.SelectedItemIndex; }
        }

        public uint CommentsSelectedCommentIndex
        {
            get { return ucIssueComments.SelectedCommentIndex; }
            set { ucIssueComments.SelectedCommentIndex = value; }
        }

        public int CommentsRowCount
        {
            get { return ucIssueComments.RowCount; }
        }

        public bool IsCommentsLoading
        {
            get { return ucIssueComments.IsCommentsLoading; }
        }
        #endregion

        #region Events

        public event EventHandler IssueChanged
        {
            // Custom accessors keep handlers in the Events list rather than in a delegate field
            // per event.
            add { Events.AddHandler(EVENT_ISSUECHANGED, value); }
            remove { Events.RemoveHandler(EVENT_ISSUECHANGED, value); }
        }

        public event EventHandler ActivePageChanged
        {
            add { Events.AddHandler(EVENT_ACTIVE_PAGE_CHANGED, value); }
            remove { Events.RemoveHandler(EVENT_ACTIVE_PAGE_CHANGED, value); }
        }

        public event EventHandler CommentsSelectionChanged
        {
            add { Events.AddHandler(EVENT_COMMENTSSELECTIONCHANGED, value); }
            remove { Events.RemoveHandler(EVENT_COMMENTSSELECTIONCHANGED, value); }
        }

        public event EventHandler CommentDoubleClick
        {
            add { Events.AddHandler(EVENT_COMMENTDOUBLECLICK, value); }
            remove { Events.RemoveHandler(EVENT_COMMENTDOUBLECLICK, value); }
        }

        public event KeyEventHandler CommentsKeyDown
        {
            add { Events.AddHandler(EVENT_COMMENTSKEYDOWN, value); }
            remove { Events.RemoveHandler(EVENT_COMMENTSKEYDOWN, value); }
        }

        public event KeyEventHandler CommentsKeyUp
        {
            add { Events.AddHandler(EVENT_COMMENTSKEYUP, value); }
            remove { Events.RemoveHandler(EVENT_COMMENTSKEYUP, value); }
        }

        public event ToolStripItemClickedEventHandler CommentsQuickActionsItemClick
        {
            add { Events.AddHandler(EVENT_COMMENTQUICKACTIONITEMCLICK, value); }
            remove { Events.RemoveHandler(EVENT_COMMENTQUICKACTIONITEMCLICK, value); }
        }

        #endregion

        public void Localize()
        {
            this.radioComments.Text = PRIVIVEX.Localization.GetText(Globals.GUI_COMMENTS);
            this.radioSummary.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_DETAILS);
            this.ucIssueComments.Localize();
            this.ucIssueSummary.Localize();
        }

        /// <summary>
        /// Hides, rather than overrides, Control.Focus, so only calls made through a UcIssueDetails
        /// reference focus the visible child view. The default branch covers values outside the
        /// enum.
        /// </summary>
        new public bool Focus()
        {
            switch (mActivePage)
            {
                case DetailPage.CommentsPage:
                    return ucIssueComments.Focus();
                case DetailPage.SummaryPage:
                    return ucIssueSummary.Focus();
                default:
                    return base.Focus();
            }
        }

        /// <summary>
        /// Pushes the current list to both views again and raises IssueChanged, without changing
        /// the list.
        /// </summary>
        public void ReloadIssueData()
        {
            this.OnIssueChanged();
        }

        public void RefreshDetails()
        {
            ucIssueComments.RefreshDetails();
            ucIssueSummary.RefreshDetails();
        }

        public void SetCommentsToolTip(ToolTip tipControl, string tipText)
        {
            // Only the text is passed on; it becomes the comments view's default tooltip.
            ucIssueComments.DefaultTooltip = tipText;
        }

        #region Source initialization

        /// <summary>
        /// The field is assigned directly and the comments radio is checked before any handler is
        /// attached, so this first check triggers no page-change handling and no analytics event.
        /// </summary>
        private void Initialize()
        {
            // set the initial view values
            this.mActivePage = DetailPage.CommentsPage;
            this.radioComments.Checked = true;
            this.radioComments.Text = PRIVIVEX.Localization.GetText(Globals.GUI_COMMENTS);
            this.radioSummary.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_DETAILS);

            // initialize event handling
            radioComments.CheckedChanged += IssueDetails_PageCheckedChanged;
            // Both radios share one handler, which reads both Checked states to decide the page.
            radioSummary.CheckedChanged += IssueDetails_PageCheckedChanged;
            ucIssueComments.SelectionChanged += IssueComments_SelectionChanged;
            ucIssueComments.CommentDoubleClick += IssueComments_CommentDoubleClick;
            ucIssueComments.KeyDown += IssueComments_KeyDown;
            ucIssueComments.KeyUp += IssueComments_KeyUp;

            // redirect focus related events
            this.radioComments.GotFocus += HandleGotFocus;
            // Focus on any child is reported as this control receiving focus.
            this.radioSummary.GotFocus += HandleGotFocus;
            this.ucIssueComments.GotFocus += HandleGotFocus;
            this.ucIssueSummary.GotFocus += HandleGotFocus;

            // do initial layout
            DisplayActivePage();
            // Makes the comments view visible, since the designer starts both views hidden.
            OnActivePageChanged();
        }

        #endregion

        #region Source - Helper methods

        /// <summary>
        /// The other view is hidden before this one is shown. The radio is checked only when
        /// needed, so no redundant CheckedChanged is raised.
        /// </summary>
        private void DisplayActivePage()
        {
            switch (mActivePage)
            {
                case DetailPage.CommentsPage:
                    this.ucIssueSummary.Visible = false;
                    this.ucIssueComments.Visible = true;
                    if (!radioComments.Checked)
                    {
                        this.radioComments.Checked = true;
                    }
                    break;

                case DetailPage.SummaryPage:
                    this.ucIssueComments.Visible = false;
                    this.ucIssueSummary.Visible = true;
                    if (!radioSummary.Checked)
                    {
                        this.radioSummary.Checked = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Raises this control's own GotFocus event for whichever child took focus.
        /// </summary>
        void HandleGotFocus(object sender, EventArgs e)
        {
            // Propagate focus received to listeners.
            this.OnGotFocus(e);
        }

        #endregion

        #region Source - Event handling

        private void panelDetailSelector_Resize(object sender, EventArgs e)
        {
            // Integer half of the whole control's width. Example: a width of 481 gives two
            // 240-pixel buttons at 0 and 240, leaving the last pixel uncovered.
            var cellWidth = Width / 2;

            this.SuspendLayout();
            this.radioComments.Left = 0;
            this.radioComments.Width = cellWidth;
            this.radioSummary.Left = this.radioComments.Right;
            this.radioSummary.Width = cellWidth;
            this.ResumeLayout(true);
        }

        private void IssueDetails_PageCheckedChanged(Object sender, EventArgs e)
        {
            // Fires for both the radio being unchecked and the one being checked. When neither is
            // checked nothing happens. The analytics event is sent on each call, even when the
            // page does not change.
            if (radioComments.Checked)
            {
                ActivePage = DetailPage.CommentsPage;
                SharedAnalytics.TrackEvent("Issue comments", "Issue comments tab header");
            }
            else if (radioSummary.Checked)
            {
                ActivePage = DetailPage.SummaryPage;
                SharedAnalytics.TrackEvent("Issue details", "Issue details tab header");
            }
        }

        private void IssueComments_SelectionChanged(Object sender, EventArgs e)
        {
            OnCommentSelectionChanged();
        }

        private void IssueComments_CommentDoubleClick(Object sender, EventArgs e)
        {
            OnCommentDoubleClick();
        }

        private void IssueComments_KeyDown(Object sender, KeyEventArgs e)
        {
            OnCommentsKeyDown(e);
        }

        private void IssueComments_KeyUp(Object sender, KeyEventArgs e)
        {
            OnCommentsKeyUp(e);
        }
        #endregion

        #region Source - Event publishing

        private void OnIssueChanged()
        {
            this.ucIssueComments.Issues = this.mIssues;
            this.ucIssueSummary.Issues = this.mIssues;

            // The analytics event is sent only when the summary page is active and more than one
            // issue is set.
            if (this.ActivePage == DetailPage.SummaryPage)
            {
                if ((this.mIssues?.Count ?? 0) > 1)
                {
                    SharedAnalytics.TrackEvent("Issue details", "Automatic switch to issue details tab");
                }
            }

            // Listeners run after both child views already hold the new list.
            EventHandler eh = (Events[EVENT_ISSUECHANGED] as EventHandler);
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        private void OnActivePageChanged()
        {
            EventHandler eh = (Events[EVENT_ACTIVE_PAGE_CHANGED] as EventHandler);
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        private void OnCommentSelectionChanged()
        {
            EventHandler eh = (Events[EVENT_COMMENTSSELECTIONCHANGED] as EventHandler);
            if (eh != null)
            {
                // The sender is the inner comments view, not this control; the key events below
                // follow the same pattern.
                eh(ucIssueComments, EventArgs.Empty);
            }
        }

        private void OnCommentDoubleClick()
        {
            EventHandler eh = (Events[EVENT_COMMENTDOUBLECLICK] as EventHandler);
            if (eh != null)
            {
                eh(ucIssueComments, EventArgs.Empty);
            }
        }

        private void OnCommentsKeyDown(KeyEventArgs args)
        {
            KeyEventHandler eh = (Events[EVENT_COMMENTSKEYDOWN] as KeyEventHandler);
            if (eh != null)
            {
                eh(ucIssueComments, args);
            }
        }

        private void OnCommentsKeyUp(KeyEventArgs args)
        {
            KeyEventHandler eh = (Events[EVENT_COMMENTSKEYUP] as KeyEventHandler);
            if (eh != null)
            {
                eh(ucIssueComments, args);
            }
        }

        private void OnCommentQuickActionItemClick(ToolStripItem item)
        {
            ToolStripItemClickedEventHandler eh = (Events[EVENT_COMMENTQUICKACTIONITEMCLICK] as ToolStripItemClickedEventHandler);
            if (eh != null)
            {
                // Unlike the comment events, the sender here is this control, and the arguments
                // wrap the clicked item.
                eh(this, new ToolStripItemClickedEventArgs(item));
            }
        }

        #endregion
    }
}
