/*
 * Filters a project's issues for the issue list. IssueFilterValues holds the criteria, one setter
 * per field, with sentinel values that switch a criterion off. IssueFilterController.FilterIssues
 * gets the project by index from BC_ProjectManager and keeps the position of each issue that
 * passes every active criterion. Criteria are combined with AND, while the ticked status boxes are
 * combined with OR among themselves.
 */
using System;
using System.Collections.Generic;

namespace BCF_DOTNET
{
    /// <summary>Indices of the issues that pass a filter, in project order.</summary>
    internal class IssueIndexVector : List<uint>
    {
    }

    /// <summary>
    /// The issue list filter. Index values of -1 (and uint.MaxValue for the favourite set, empty
    /// strings for the e-mails/guids and the search text, 0 for the deadline) mean "no filter".
    /// The deadline is in days since 1970-01-01.
    /// </summary>
    internal class IssueFilterValues
    {
        /// <summary>
        /// All false shows issues of every status. SearchComments widens the text search to comment
        /// texts.
        /// </summary>
        internal bool ShowActive, ShowResolved, ShowClosed, ShowToApprove, HideInvisibleForAll, SearchComments;
        /// <summary>
        /// Each index is compared with the issue's stored index for that field; -1 switches the
        /// criterion off.
        /// </summary>
        internal int AreaIndex = -1, MilestoneIndex = -1, LabelIndex = -1, TypeIndex = -1, Custom1Index = -1, Custom2Index = -1, PriorityIndex = -1;
        internal OperatorType PriorityOperator, DeadlineOperator;
        /// <summary>
        /// A Deadline of 0 switches the deadline filter off, and FavoriteSet uint.MaxValue switches
        /// the favourite filter off.
        /// </summary>
        internal uint Deadline, FavoriteSet = uint.MaxValue;
        internal string AssignedTo = string.Empty, CreatedBy = string.Empty, Approval = string.Empty, SearchText = string.Empty;

        public void SetShowActive(bool value) => ShowActive = value;
        public void SetShowResolved(bool value) => ShowResolved = value;
        public void SetShowClosed(bool value) => ShowClosed = value;
        public void SetShowToApprove(bool value) => ShowToApprove = value;
        public void SetHideInvisibleForAll(bool value) => HideInvisibleForAll = value;
        public void SetAreaIndex(int value) => AreaIndex = value;
        public void SetMilestoneIndex(int value) => MilestoneIndex = value;
        public void SetLabelIndex(int value) => LabelIndex = value;
        public void SetTypeIndex(int value) => TypeIndex = value;
        public void SetCustom1Index(int value) => Custom1Index = value;
        public void SetCustom2Index(int value) => Custom2Index = value;
        public void SetPriorityIndex(int value) => PriorityIndex = value;
        public void SetPriorityOperator(OperatorType value) => PriorityOperator = value;
        public void SetDeadline(uint value) => Deadline = value;
        public void SetDeadlineOperator(OperatorType value) => DeadlineOperator = value;
        /// <summary>
        /// Null becomes an empty string, so the Length checks in Passes never see null.
        /// </summary>
        public void SetAssignedToEmail(string value) => AssignedTo = value ?? string.Empty;
        public void SetCreatedByEmail(string value) => CreatedBy = value ?? string.Empty;
        public void SetApprovalEmail(string value) => Approval = value ?? string.Empty;
        public void SetFavoriteSet(uint value) => FavoriteSet = value;
        public void SetSearchText(string value) => SearchText = value ?? string.Empty;
        public void SetSearchComments(bool value) => SearchComments = value;
    }

    internal static class IssueFilterController
    {
        /// <summary>Fills result with the indices of the project's issues that pass the filter.</summary>
        public static void FilterIssues(int projectIndex, IssueFilterValues filter, IssueIndexVector result)
        {
            // The vector is cleared first, so one vector can be reused across calls.
            result.Clear();
            // Result values are positions in project.m_issues, stored as uint.
            BC_Project project = BC_ProjectManager.GetInstance(null, null, null).GetProjectByIndex((uint)projectIndex);
            for (int i = 0; i < project.m_issues.Count; i++)
            {
                if (Passes(project.m_issues[i], filter)) result.Add((uint)i);
            }
        }

        private static bool Passes(BC_Issue issue, IssueFilterValues f)
        {
            // Status: no status ticked shows every status.
            bool anyStatus = f.ShowActive || f.ShowResolved || f.ShowClosed || f.ShowToApprove;
            uint status = issue.GetStatus();
            // An issue is "to approve" when it is resolved, approval is allowed, and its approval
            // status is unchanged. Such an issue also passes ShowResolved.
            bool toApprove = status == BC_IssueStatus.IssueStatusResolved && issue.IsOperationAllowed(BC_Operation.operationIssueActionApprove)
                             && issue.GetApprovalStatus() == BC_ApprovalStatus.approvalStatusUnchanged;
            // Example: with only ShowToApprove ticked, a resolved issue awaiting approval passes,
            // while other resolved issues and all active and closed ones are rejected.
            if (anyStatus && !((f.ShowActive && status == BC_IssueStatus.IssueStatusActive)
                               || (f.ShowResolved && status == BC_IssueStatus.IssueStatusResolved)
                               || (f.ShowClosed && status == BC_IssueStatus.IssueStatusClosed)
                               || (f.ShowToApprove && toApprove)))
                return false;
            // Any non-zero visibility hides the issue when HideInvisibleForAll is set.
            if (f.HideInvisibleForAll && issue.GetVisibility() != 0) return false;
            if (!Matches(f.AreaIndex, issue.GetArea()) || !Matches(f.MilestoneIndex, issue.GetMilestone()) || !Matches(f.TypeIndex, issue.GetIssueType())
                || !Matches(f.Custom1Index, issue.GetCustomSelectFieldValueById(BC_FieldId.fieldIdCustomSelect1))
                || !Matches(f.Custom2Index, issue.GetCustomSelectFieldValueById(BC_FieldId.fieldIdCustomSelect2)))
                return false;
            // An issue can carry several labels; it passes if any of them is the chosen one.
            if (f.LabelIndex >= 0 && !issue.m_labels.Contains((uint)f.LabelIndex)) return false;
            // The issue's priority is compared with the chosen index using the operator; equality
            // is used unless the operator is one of the two bounds.
            if (f.PriorityIndex >= 0 && !Compare(f.PriorityOperator, issue.GetPriority(), (uint)f.PriorityIndex)) return false;
            // The deadline filter needs both a non-zero Deadline and an operator; when it applies,
            // issues without a deadline are excluded.
            if (f.Deadline > 0 && f.DeadlineOperator != OperatorType.None)
            {
                if (!issue.m_deadline.HasValue) return false;
                // Epoch seconds are divided by 86400 and the fraction is dropped, so 129600
                // seconds, one and a half days, gives day 1.
                uint days = (uint)(issue.GetEpochDeadline() / 86400);
                if (!Compare(f.DeadlineOperator, days, f.Deadline)) return false;
            }
            // The owner matches by guid or by e-mail, ignoring case.
            if (f.AssignedTo.Length > 0 && !IsUser(issue.GetOwner(), f.AssignedTo)) return false;
            // The creator passes if the user found for the creator string matches, or if the raw
            // creator string equals the filter text.
            if (f.CreatedBy.Length > 0 && !IsUser(issue.m_project.FindUser(issue.m_creator), f.CreatedBy)
                && !string.Equals(issue.m_creator, f.CreatedBy, StringComparison.OrdinalIgnoreCase))
                return false;
            // Passes when any approver matches by guid or e-mail.
            if (f.Approval.Length > 0 && !issue.m_approvers.Exists(a => IsUser(a.m_pUser, f.Approval))) return false;
            if (f.FavoriteSet != uint.MaxValue && !issue.m_favorites.Contains(f.FavoriteSet)) return false;
            // The text is searched, ignoring case, in the title, the description and, when
            // SearchComments is set, each comment. The issue index must equal the text exactly, so
            // "12" matches index 12 but "1" does not.
            if (f.SearchText.Length > 0 && !Contains(issue.GetTitle(), f.SearchText) && !Contains(issue.GetDescription(), f.SearchText)
                && !(issue.m_index != int.MaxValue && issue.m_index.ToString() == f.SearchText)
                && !(f.SearchComments && issue.m_comments.Exists(c => Contains(c.GetText(), f.SearchText))))
                return false;
            return true;
        }

        /// <summary>
        /// A negative filter index matches every value.
        /// </summary>
        private static bool Matches(int filterIndex, uint value) => filterIndex < 0 || value == (uint)filterIndex;

        /// <summary>
        /// Any operator other than the two bounds, including None, compares for equality.
        /// </summary>
        private static bool Compare(OperatorType op, uint value, uint bound)
        {
            switch (op)
            {
                case OperatorType.LessThanOrEquals: return value <= bound;
                case OperatorType.GreaterThanOrEquals: return value >= bound;
                default: return value == bound;
            }
        }

        /// <summary>
        /// A null user never matches. Guid and e-mail are both compared ignoring case.
        /// </summary>
        private static bool IsUser(BC_User user, string guidOrEmail) =>
            user != null && (string.Equals(user.GetGuid(), guidOrEmail, StringComparison.OrdinalIgnoreCase)
                             || string.Equals(user.GetEmail(), guidOrEmail, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Uses case-insensitive comparison in the current culture, and a null text never matches.
        /// </summary>
        private static bool Contains(string text, string part) => text != null && text.IndexOf(part, StringComparison.CurrentCultureIgnoreCase) >= 0;
    }
}
