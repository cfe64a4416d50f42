/*
 * Keeps one issue in memory: its values, people, comments and viewpoints, and the checks of what
 * the active user may do with it. Types, priorities, labels and similar values are stored as uint
 * indices into the project's lists, while owner and creator are stored as e-mails and resolved
 * through the project. The setters and list changes call Touch, which sets the changed flag and
 * stamps the modified time and the manager's active user. Rights go through IsOperationAllowed,
 * which uses the topic's server actions once they are loaded and the project's local rights
 * otherwise. Comments point at viewpoints by guid, and the first entry of m_viewPoints is the
 * default viewpoint.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace BCF_DOTNET
{
    /// <summary>
    /// An issue (a BCF topic) with its comments and viewpoints. Value fields hold indices into
    /// the project's value lists; every change marks the issue changed and sets its modified
    /// date and author.
    /// </summary>
    internal partial class BC_Issue
    {
        /// <summary>
        /// The Unix epoch in UTC: the base of every epoch conversion here, and the time formatted
        /// in place of an absent date.
        /// </summary>
        private static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        internal readonly BC_Project m_project;
        internal string m_guid;
        internal int m_index = int.MaxValue;
        internal string m_title = string.Empty, m_description = string.Empty;
        /// <summary>
        /// m_visibility 0 opens the issue to every user in CanUserAccessThisIssue; m_status is
        /// compared with the BC_IssueStatus constants.
        /// </summary>
        internal uint m_type, m_status, m_priority, m_milestone, m_area, m_visibility;
        internal readonly List<uint> m_labels = new List<uint>();
        internal DateTime m_createdOn = DateTime.UtcNow;
        internal DateTime? m_modifiedOn, m_deadline;
        /// <summary>
        /// m_creator and m_owner hold e-mails, and the owner is looked up with FindUser, so an
        /// empty or unknown e-mail means no owner.
        /// </summary>
        internal string m_creator = string.Empty, m_modifier = string.Empty, m_owner = string.Empty;
        internal readonly List<BC_Comment> m_comments = new List<BC_Comment>();
        internal readonly List<BC_ViewPoint> m_viewPoints = new List<BC_ViewPoint>();
        /// <summary>
        /// Holds user objects taken from the project's user list by index.
        /// </summary>
        internal readonly List<BC_User> m_notified = new List<BC_User>();
        internal readonly List<BC_Approver> m_approvers = new List<BC_Approver>();
        /// <summary>
        /// Holds BC_FavoriteSet values as uint, each at most once.
        /// </summary>
        internal readonly List<uint> m_favorites = new List<uint>();
        /// <summary>
        /// Only fields that were set have entries; the getters fall back to 0 or an empty string.
        /// </summary>
        internal readonly Dictionary<BC_FieldId, uint> m_customSelect = new Dictionary<BC_FieldId, uint>();
        internal readonly Dictionary<BC_FieldId, string> m_customText = new Dictionary<BC_FieldId, string>();
        /// <summary>
        /// m_changed is set by Touch, while m_includeInPublish changes only through
        /// IncludeInPublish and does not count as a change.
        /// </summary>
        internal bool m_changed, m_includeInPublish, m_deleted;
        internal BC_Error m_error;
        internal XElement m_header;                                        // markup Header, kept as read
        internal readonly List<XElement> m_extraTopic = new List<XElement>(); // BimSnippet, DocumentReference, RelatedTopic ...
        internal readonly List<XElement> m_referenceLinks = new List<XElement>();

        internal BC_Issue(BC_Project project, string guid)
        {
            m_project = project;
            m_guid = guid;
        }

        /// <summary>
        /// Converts to UTC first, so a local time and its UTC equal give the same seconds; one day
        /// after the epoch gives 86400.
        /// </summary>
        internal static double ToEpoch(DateTime time) => (time.ToUniversalTime() - s_epoch).TotalSeconds;

        internal void Touch()
        {
            m_changed = true;
            m_modifiedOn = DateTime.UtcNow;
            m_modifier = m_project.m_manager.GetActiveUser();
        }

        /// <summary>
        /// An absent time is formatted as the epoch, and a present one is turned into local time
        /// before the manager formats it.
        /// </summary>
        private string Format(DateTime? time) => m_project.m_manager.FormatTimestamp(time.HasValue ? time.Value.ToLocalTime() : s_epoch);

        public BC_Project GetProject() => m_project;
        public string GetGuid() => m_guid;

        /// <summary>The issue number, int.MaxValue when it has none.</summary>
        public int GetIndex() => m_index;
        public string GetTitle() => m_title;
        public string GetDescription() => m_description;
        public uint GetIssueType() => m_type;
        public uint GetStatus() => m_status;
        public uint GetPriority() => m_priority;
        public uint GetMilestone() => m_milestone;
        public uint GetArea() => m_area;
        public uint GetVisibility() => m_visibility;

        public string GetCreatedOn() => Format(m_createdOn);
        /// <summary>
        /// The ulong cast drops the fraction, so 86400.7 seconds gives 86400.
        /// </summary>
        public ulong GetEpochCreatedOn() => (ulong)ToEpoch(m_createdOn);

        /// <summary>Timestamp of the last change; 1970 (epoch 0) when never modified.</summary>
        public string GetModifiedOn() => Format(m_modifiedOn);
        public ulong GetEpochModifiedOn() => m_modifiedOn.HasValue ? (ulong)ToEpoch(m_modifiedOn.Value) : 0;

        /// <summary>The deadline date in the timestamp format; 01-01-1970 when there is none.</summary>
        public string GetDeadline() => m_project.m_manager.FormatTimestamp(m_deadline ?? s_epoch);
        /// <summary>
        /// The Z is literal text: the stored value is printed unchanged, and SetDeadline builds it
        /// from the UTC epoch.
        /// </summary>
        public string GetISODeadline() => (m_deadline ?? s_epoch).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
        public double GetEpochDeadline() => m_deadline.HasValue ? ToEpoch(m_deadline.Value) : 0;

        /// <summary>0 no deadline, 1 in the future, 2 due today, 3 passed.</summary>
        public int GetDeadlineStatus()
        {
            // With no deadline the status is 0 before any date is compared.
            if (!m_deadline.HasValue) return 0;
            DateTime today = DateTime.UtcNow.Date;
            // Only the date parts are compared, so a deadline at any hour later today gives 2, not
            // 1.
            return m_deadline.Value.Date > today ? 1 : m_deadline.Value.Date == today ? 2 : 3;
        }

        public string GetJaltaTraUrl()
        {
            throw BC_Exception.NoServer("GetJaltaTraUrl");
        }

        public void SetTitle(string title) { m_title = title ?? string.Empty; Touch(); }
        public void SetDescription(string description) { m_description = description ?? string.Empty; Touch(); }
        public void SetIssueType(uint type) { m_type = type; Touch(); }
        public void SetStatus(uint status) { m_status = status; Touch(); }
        public void SetVisibility(uint visibility) { m_visibility = visibility; Touch(); }
        public void SetPriority(uint priority) { m_priority = priority; Touch(); }
        public void SetMilestone(uint milestone) { m_milestone = milestone; Touch(); }
        public void SetArea(uint area) { m_area = area; Touch(); }
        /// <summary>Seconds since 1970; 0 clears the deadline.</summary>
        public void SetDeadline(uint epochSeconds) { m_deadline = epochSeconds == 0 ? (DateTime?)null : s_epoch.AddSeconds(epochSeconds); Touch(); }
        /// <summary>The e-mail of the user who created the issue.</summary>
        public string GetCreator() => m_creator;

        // ---- labels: indices into the project's label list
        public uint GetNumberOfLabels() => (uint)m_labels.Count;
        /// <summary>
        /// The index is a position in m_labels, not a label index; out of range, the list throws.
        /// </summary>
        public uint GetLabelByIndex(uint index) => m_labels[(int)index];
        /// <summary>
        /// Adds and touches only when the label is absent, so adding it twice leaves the issue
        /// unchanged.
        /// </summary>
        public void AddLabelByIndex(uint labelIndex) { if (!m_labels.Contains(labelIndex)) { m_labels.Add(labelIndex); Touch(); } }
        public void RemoveLabelByIndex(uint labelIndex) { if (m_labels.Remove(labelIndex)) Touch(); }

        // ---- owner, notified users, approvers, favourites
        public bool HasOwner() => m_project.FindUser(m_owner) != null;
        public BC_User GetOwner() => m_project.FindUser(m_owner);
        /// <summary>
        /// With no owner, GetOwner is null, IndexOf gives -1 when the list holds no null, and the
        /// cast turns that into uint.MaxValue.
        /// </summary>
        public uint GetOwnerIndex() => (uint)m_project.m_users.IndexOf(GetOwner());
        /// <summary>
        /// Stores the user's e-mail rather than the object, so later reads go through FindUser
        /// again.
        /// </summary>
        public void SetOwnerByIndex(uint userIndex) { m_owner = m_project.GetUserByIndex(userIndex).GetEmail(); Touch(); }
        public void RemoveOwner() { m_owner = string.Empty; Touch(); }

        public uint GetNumberOfNotifiedUsers() => (uint)m_notified.Count;
        public BC_User GetNotifiedUserByIndex(uint index) => m_notified[(int)index];

        public void AddNotifiedUserByIndex(uint userIndex)
        {
            var user = m_project.GetUserByIndex(userIndex);
            if (!m_notified.Contains(user)) m_notified.Add(user);
            // Runs even when the user was already notified, so a repeated add still marks the
            // issue changed.
            Touch();
        }

        public void RemoveAllNotifiedUsers() { m_notified.Clear(); Touch(); }

        public uint GetNumberOfApprovers() => (uint)m_approvers.Count;
        public BC_Approver GetApproverByIndex(uint index) => m_approvers[(int)index];

        public void AddApproverByIndex(uint userIndex)
        {
            var user = m_project.GetUserByIndex(userIndex);
            // A user is an approver at most once; a new entry starts with BC_Approver's own
            // status.
            if (!m_approvers.Exists(a => a.m_pUser == user)) m_approvers.Add(new BC_Approver(user));
            Touch();
        }

        /// <summary>
        /// Takes a position in m_approvers, while AddApproverByIndex takes a position in the
        /// project's user list.
        /// </summary>
        public void RemoveApproverByIndex(uint index) { m_approvers.RemoveAt((int)index); Touch(); }

        /// <summary>
        /// The approval entry of the project's GetAuthor user, or null when that user is not an
        /// approver.
        /// </summary>
        private BC_Approver MyApproval() => m_approvers.Find(a => a.m_pUser == m_project.GetAuthor());

        /// <summary>The active user's approval of this issue.</summary>
        public BC_ApprovalStatus GetApprovalStatus() => MyApproval()?.m_status ?? BC_ApprovalStatus.approvalStatusUnchanged;

        public void Approve(bool approve)
        {
            var approval = MyApproval();
            if (approval == null)
                throw new BC_Exception(BC_MessageCode.messageCodeAccessDenied, "not an approver of this issue");
            approval.m_status = approve ? BC_ApprovalStatus.approvalStatusApproved : BC_ApprovalStatus.approvalStatusDisapproved;
            Touch();
        }

        /// <summary>
        /// TrueForAll is true on an empty list, so an issue with no approvers counts as complete.
        /// </summary>
        public bool IsApprovalComplete() => m_approvers.TrueForAll(a => a.m_status == BC_ApprovalStatus.approvalStatusApproved);

        public uint GetNumberOfFavoritesSets() => (uint)m_favorites.Count;
        public uint GetFavoritesSetByIndex(uint index) => m_favorites[(int)index];
        public void AddFavoritesSet(uint set) { if (!m_favorites.Contains(set)) { m_favorites.Add(set); Touch(); } }
        public void RemoveFavoritesSet(uint set) { if (m_favorites.Remove(set)) Touch(); }

        /// <summary>
        /// With visibility other than 0, only the owner or the user whose e-mail is the creator's
        /// gets in.
        /// </summary>
        public bool CanUserAccessThisIssue(BC_User user) => m_visibility == 0 || user == GetOwner() || user.GetEmail() == m_creator;

        // ---- custom fields
        public bool HasCustomSelectField(BC_FieldId id) => m_project.HasField(id);
        public uint GetCustomSelectFieldValueById(BC_FieldId id) { uint v; return m_customSelect.TryGetValue(id, out v) ? v : 0; }
        public void SetCustomSelectFieldValueById(BC_FieldId id, uint value) { m_customSelect[id] = value; Touch(); }
        public bool HasCustomTextField(BC_FieldId id) => m_project.HasField(id);
        public string GetCustomTextFieldValueById(BC_FieldId id) { string v; return m_customText.TryGetValue(id, out v) ? v : string.Empty; }
        public void SetCustomTextFieldValueById(BC_FieldId id, string value) { m_customText[id] = value; Touch(); }

        // ---- rights, state, errors
        public bool IsOperationAllowed(BC_Operation operation)
        {
            // Once server topic actions are loaded, most rights come from them; approve and
            // disapprove are still decided below.
            if (m_topicActions != null && operation != BC_Operation.operationIssueActionApprove && operation != BC_Operation.operationIssueActionDisapprove)
                return m_project.IsAllowedOnline(operation, m_topicActions);
            switch (operation)
            {
                case BC_Operation.operationIssueActionApprove:
                case BC_Operation.operationIssueActionDisapprove:
                    // Approving or disapproving needs a resolved issue and an approver entry for
                    // the user MyApproval looks for.
                    return m_status == BC_IssueStatus.IssueStatusResolved && MyApproval() != null;
                default:
                    return m_project.IsOperationAllowed(operation);
            }
        }

        /// <summary>The right to set the status to the given value.</summary>
        public bool IsOperationAllowed(BC_Operation operation, uint value) => IsOperationAllowed(operation) && value <= BC_IssueStatus.IssueStatusClosed
            && (m_topicStatus == null || m_topicStatus.Contains(BcfApiClient.s_status[value]));

        public bool HasChanges() => m_changed;
        public void IncludeInPublish(bool include) => m_includeInPublish = include;
        public bool IsIncludedInPublish() => m_includeInPublish;
        public bool IsDeleted() => m_deleted;
        public bool HasActiveError() => m_error != null;
        public BC_Error GetActiveError() => m_error;

        // ---- comments
        public int GetNumberOfComments() => m_comments.Count;
        public BC_Comment GetCommentByIndex(uint index) => m_comments[(int)index];

        public BC_Comment CreateComment()
        {
            // The right is checked before anything is added, and a refusal throws access denied.
            if (!IsOperationAllowed(BC_Operation.operationIssueCreateComment))
                throw new BC_Exception(BC_MessageCode.messageCodeAccessDenied, "CreateComment not allowed");
            // The author is the manager's active user; the comment's date is set when it is
            // created.
            var comment = new BC_Comment(this, Guid.NewGuid().ToString()) { m_author = m_project.m_manager.GetActiveUser() };
            m_comments.Add(comment);
            Touch();
            return comment;
        }

        /// <summary>
        /// The bounds check comes first, so an index past the end gives false instead of throwing.
        /// </summary>
        public bool CanRemoveCommentByIndex(uint index) => index < m_comments.Count && m_comments[(int)index].IsOperationAllowed(BC_Operation.operationCommentActionEdit);

        /// <summary>
        /// Only the comment is removed; a viewpoint it pointed at stays in m_viewPoints.
        /// </summary>
        public void RemoveCommentByIndex(uint index) { m_comments.RemoveAt((int)index); Touch(); }

        // Comment indices ordered by date (then by position).
        private List<int> CommentsByDate()
        {
            var order = new List<int>();
            for (int i = 0; i < m_comments.Count; i++) order.Add(i);
            // Ties on date fall back to list position, which keeps the result fixed; with
            // positions 0 and 2 at one date and 1 earlier, the order is 1, 0, 2.
            order.Sort((a, b) => { int c = m_comments[a].m_date.CompareTo(m_comments[b].m_date); return c != 0 ? c : a.CompareTo(b); });
            return order;
        }

        public void FindNewestComment(ref uint index)
        {
            var order = CommentsByDate();
            // Unlike FindOldestComment, which returns false, an issue without comments throws
            // here.
            if (order.Count == 0) throw new BC_Exception(BC_MessageCode.messageCodeGeneralError, "issue has no comments");
            // The last entry of the date order is the newest; among equal dates it is the highest
            // position.
            index = (uint)order[order.Count - 1];
        }

        public bool FindOldestComment(ref uint index)
        {
            var order = CommentsByDate();
            if (order.Count == 0) return false;
            index = (uint)order[0];
            return true;
        }

        /// <summary>Moves index to the next newer comment; false at the newest.</summary>
        public bool NextOldestComment(ref uint index)
        {
            var order = CommentsByDate();
            // index is a list position looked up in the date order; an unknown position returns
            // false and leaves index as it was.
            int pos = order.IndexOf((int)index);
            if (pos < 0 || pos + 1 >= order.Count) return false;
            index = (uint)order[pos + 1];
            return true;
        }

        // ---- viewpoints
        public uint GetNumberOfViewPoints() => (uint)m_viewPoints.Count;

        /// <summary>The topic's first viewpoint, null when it has none.</summary>
        public BC_ViewPoint GetDefaultViewPoint() => m_viewPoints.Count > 0 ? m_viewPoints[0] : null;
        /// <summary>The default viewpoint is the first: the given one moves there.</summary>
        public void SetDefaultViewPoint(BC_ViewPoint viewPoint)
        {
            // A viewpoint not in the list is still inserted at the front, so the list grows by
            // one.
            m_viewPoints.Remove(viewPoint);
            m_viewPoints.Insert(0, viewPoint);
            Touch();
        }

        /// <summary>
        /// Only the first viewpoint, the default, is checked for an image.
        /// </summary>
        public bool HasDefaultSnapShot() => m_viewPoints.Count > 0 && m_viewPoints[0].GetSnapShot().HasImage();

        /// <summary>
        /// An empty or null guid gives null at once, so a comment without a viewpoint never matches
        /// one.
        /// </summary>
        internal BC_ViewPoint FindViewPoint(string guid) => string.IsNullOrEmpty(guid) ? null : m_viewPoints.Find(v => v.m_guid == guid);
    }
}
