/*
 * Applies one kind of change to each selected issue and reports only the issues that took it. Each
 * subclass decides in Change, for one issue, whether the change is allowed and makes it. The base
 * Execute walks the issue list and the index list in step, keeps each pair whose Change returned
 * true, and hands both kept lists to DlgMain.IssuesChanged. The two lists are parallel: entry i of
 * the indices belongs to issue i, and the two static helpers build them that way from one
 * right-click.
 */
using System.Collections.Generic;
using System.Linq;
using BCF_Manager;

namespace RevitCommandExecutor
{
    /// <summary>
    /// Base of the commands that change the selected issues: each allowed change is applied,
    /// then the window shows the changed issues and auto-sync pushes them.
    /// </summary>
    internal abstract class IssueChangeCommand : ICommand
    {
        protected readonly DlgMain _dlg;
        /// <summary>
        /// Parallel to _issueIndices; Execute reads _issueIndices[i] for every i below
        /// _issues.Count, so that list must be at least as long.
        /// </summary>
        protected readonly IList<BC_Issue> _issues;
        protected readonly IList<uint> _issueIndices;

        protected IssueChangeCommand(DlgMain dlg, IList<BC_Issue> issues, IList<uint> issueIndices)
        {
            _dlg = dlg;
            _issues = issues;
            _issueIndices = issueIndices;
        }

        /// <summary>
        /// Issues and IssueIndices read the same ItemData in the same order, so their results line
        /// up for the constructor.
        /// </summary>
        internal static List<BC_Issue> Issues(RightClickEventData data)
        {
            return data.ItemData.Select(d => d.Issue).ToList();
        }

        internal static List<uint> IssueIndices(RightClickEventData data)
        {
            return data.ItemData.Select(d => d.IssueIndex).ToList();
        }

        /// <summary>
        /// Changes one issue; returns false when the issue may not be changed this way.
        /// </summary>
        protected abstract bool Change(BC_Issue issue);

        /// <summary>
        /// IssuesChanged is called even when no issue changed, with two empty lists. Example: for
        /// three issues whose Change gives true, false, true, issues 0 and 2 are passed along with
        /// their own indices.
        /// </summary>
        public virtual void Execute()
        {
            var issues = new List<BC_Issue>();
            var issueIndices = new List<uint>();
            for (int i = 0; i < _issues.Count; i++)
            {
                if (Change(_issues[i]))
                {
                    issues.Add(_issues[i]);
                    issueIndices.Add(_issueIndices[i]);
                }
            }

            _dlg.IssuesChanged(issues, issueIndices);
        }
    }

    internal class ChangeIssueStatusCommand : IssueChangeCommand
    {
        private readonly uint _status;
        /// <summary>
        /// When set, an issue is moved to resolved before it gets _status, so it passes through two
        /// status changes.
        /// </summary>
        private readonly bool _resolveFirst;
        /// <summary>
        /// Null means nothing is tracked.
        /// </summary>
        private readonly string _analyticsEvent;

        public ChangeIssueStatusCommand(DlgMain dlg, IList<BC_Issue> issues, IList<uint> issueIndices, uint status, bool resolveFirst, string analyticsEvent)
            : base(dlg, issues, issueIndices)
        {
            _status = status;
            _resolveFirst = resolveFirst;
            _analyticsEvent = analyticsEvent;
        }

        protected override bool Change(BC_Issue issue)
        {
            // An issue whose move to the target status is not allowed is left untouched and
            // dropped from the report.
            if (!issue.IsOperationAllowed(BC_Operation.operationIssueChangeStatus, _status))
            {
                return false;
            }

            // Resolving is done only where that step is itself allowed; otherwise the issue goes
            // straight to _status.
            if (_resolveFirst && issue.IsOperationAllowed(BC_Operation.operationIssueChangeStatus, BC_IssueStatus.IssueStatusResolved))
            {
                issue.SetStatus(BC_IssueStatus.IssueStatusResolved);
            }

            issue.SetStatus(_status);
            return true;
        }

        public override void Execute()
        {
            // Tracked once per command, before any issue is changed, however many issues take the
            // change.
            if (_analyticsEvent != null)
            {
                SharedAnalytics.TrackEvent("Issue management", _analyticsEvent);
            }

            base.Execute();
        }
    }

    internal class ChangeIssueOwnerCommand : IssueChangeCommand
    {
        private readonly uint _ownerIndex;
        private readonly bool _unassigned;

        public ChangeIssueOwnerCommand(DlgMain dlg, IList<BC_Issue> issues, IList<uint> issueIndices, uint ownerIndex, bool unassigned)
            : base(dlg, issues, issueIndices)
        {
            _ownerIndex = ownerIndex;
            _unassigned = unassigned;
        }

        /// <summary>
        /// No permission check: every issue is changed and reported. When _unassigned is set,
        /// _ownerIndex is not used.
        /// </summary>
        protected override bool Change(BC_Issue issue)
        {
            if (_unassigned)
            {
                issue.RemoveOwner();
            }
            else
            {
                issue.SetOwnerByIndex(_ownerIndex);
            }

            return true;
        }
    }

    internal class ChangeIssueApprovalCommand : IssueChangeCommand
    {
        private readonly bool _approve;

        public ChangeIssueApprovalCommand(DlgMain dlg, IList<BC_Issue> issues, IList<uint> issueIndices, bool approve)
            : base(dlg, issues, issueIndices)
        {
            _approve = approve;
        }

        protected override bool Change(BC_Issue issue)
        {
            // Checked per issue, so in a mixed selection only the issues that allow approving (or
            // disapproving) are changed.
            if (!issue.IsOperationAllowed(_approve ? BC_Operation.operationIssueActionApprove : BC_Operation.operationIssueActionDisapprove))
            {
                return false;
            }

            issue.Approve(_approve);
            return true;
        }
    }

    internal class ChangeIssueFavoriteCommand : IssueChangeCommand
    {
        private readonly uint _favoritesSet;
        private readonly bool _add;

        public ChangeIssueFavoriteCommand(DlgMain dlg, IList<BC_Issue> issues, IList<uint> issueIndices, uint favoritesSet, bool add)
            : base(dlg, issues, issueIndices)
        {
            _favoritesSet = favoritesSet;
            _add = add;
        }

        /// <summary>
        /// Returns true even when the issue was already in (or out of) the set and nothing changed,
        /// so such issues are still reported as changed.
        /// </summary>
        protected override bool Change(BC_Issue issue)
        {
            bool inSet = Globals.IssueIsInFavoritesSet(issue, _favoritesSet);
            if (_add && !inSet)
            {
                issue.AddFavoritesSet(_favoritesSet);
            }
            else if (!_add && inSet)
            {
                issue.RemoveFavoritesSet(_favoritesSet);
            }

            return true;
        }
    }

    /// <summary>
    /// Makes the viewpoint of a comment the issue's default viewpoint.
    /// </summary>
    internal class MakeCommentViewPointDefaultCommand : IssueChangeCommand
    {
        private readonly uint _commentIndex;

        /// <summary>
        /// The single issue and its index are wrapped in one-element lists for the base class.
        /// </summary>
        public MakeCommentViewPointDefaultCommand(DlgMain dlg, BC_Issue issue, uint issueIndex, uint commentIndex)
            : base(dlg, new List<BC_Issue> { issue }, new List<uint> { issueIndex })
        {
            _commentIndex = commentIndex;
        }

        protected override bool Change(BC_Issue issue)
        {
            BC_Comment comment = issue.GetCommentByIndex(_commentIndex);
            // A comment without a viewpoint leaves the default as it was, and IssuesChanged then
            // gets empty lists.
            if (!comment.HasViewPoint())
            {
                return false;
            }

            issue.SetDefaultViewPoint(comment.GetViewPoint());
            return true;
        }
    }
}
