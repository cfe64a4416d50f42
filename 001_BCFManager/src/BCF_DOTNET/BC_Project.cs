/*
 * Models one project owned by a project manager. It holds a list of issues, a list of members
 * keyed by e-mail, the value lists for the select fields, and a table of field settings whose
 * options are those same list objects. The constructor builds the lists and fields, then adds the
 * manager's active user as a member. New issues take the next free number and the default priority
 * and are flagged as changed; the project reports changes while its own flag or any issue flag is
 * set, and Save clears every flag after writing. Online projects get their rights from
 * IsAllowedOnline; file projects get them from the switch in IsOperationAllowed.
 */
using System;
using System.Collections.Generic;

namespace BCF_DOTNET
{
    /// <summary>
    /// A project: its issues, users, fields and value lists. A file project is read from and
    /// written to BCF files (Load/Save). Value lists hold "none" (an empty label) at index 0,
    /// except the labels, which an issue holds as a set.
    /// </summary>
    internal partial class BC_Project
    {
        /// <summary>
        /// Back-reference used for the active user's e-mail and name and for timestamp formatting.
        /// </summary>
        internal readonly BC_ProjectManager m_manager;
        /// <summary>
        /// Each instance gets a fresh GUID string as its id.
        /// </summary>
        internal string m_id = Guid.NewGuid().ToString();
        internal string m_title = string.Empty;
        /// <summary>
        /// True by default; IsOperationAllowed, RemoveIssueByIndex and BC_User.CanBeNotified branch
        /// on it.
        /// </summary>
        internal bool m_file = true;
        internal readonly List<BC_Issue> m_issues = new List<BC_Issue>();
        internal readonly List<BC_User> m_users = new List<BC_User>();
        /// <summary>
        /// The fields in m_fields hold these same list objects, so an entry that IndexOf appends
        /// also appears among that field's options.
        /// </summary>
        internal readonly List<BC_Enumeration> m_types, m_priorities, m_milestones, m_areas, m_visibilities, m_labels, m_custom1, m_custom2;
        /// <summary>
        /// The array position is the projection type index used by both projection lookups below.
        /// </summary>
        private static readonly string[] s_projectionTypes = { "None", "Orthogonal", "Perspective", "Drawing" };
        private readonly Dictionary<BC_FieldId, BC_Field> m_fields = new Dictionary<BC_FieldId, BC_Field>();
        /// <summary>
        /// An index into m_priorities; it starts at 0, the empty "none" entry that NewList puts
        /// first.
        /// </summary>
        internal uint m_defaultPriority;
        /// <summary>
        /// Project-level change flag: set when an issue is removed from a file project and cleared
        /// by Save.
        /// </summary>
        internal bool m_changed;
        /// <summary>
        /// Null means there is no active error.
        /// </summary>
        internal BC_Error m_error;

        internal BC_Project(BC_ProjectManager manager)
        {
            m_manager = manager;
            // NewList puts an empty entry first, so "Error" is at index 1 and "Low", "Normal" and
            // "High" are at 1, 2 and 3.
            m_types = NewList("Error", "Warning", "Info", "Unknown");
            m_priorities = NewList("Low", "Normal", "High");
            m_milestones = NewList();
            m_areas = NewList();
            // Visibilities and labels start empty with no "none" entry, so their fields get no
            // default option.
            m_visibilities = new List<BC_Enumeration>();
            m_labels = new List<BC_Enumeration>();
            m_custom1 = NewList();
            m_custom2 = NewList();
            // The enabled flag passed here decides HasField. Only Title is mandatory, and Area,
            // Visibility, the custom fields and Approvers start disabled.
            AddField(BC_FieldId.fieldIdOwner, "Assigned to", null, true);
            AddField(BC_FieldId.fieldIdTitle, "Title", null, true).m_mandatory = true;
            AddField(BC_FieldId.fieldIdStatus, "Status", null, true);
            AddField(BC_FieldId.fieldIdType, "Type", m_types, true);
            AddField(BC_FieldId.fieldIdMilestone, "Milestone", m_milestones, true);
            AddField(BC_FieldId.fieldIdArea, "Area", m_areas, false);
            AddField(BC_FieldId.fieldIdPriority, "Priority", m_priorities, true);
            AddField(BC_FieldId.fieldIdVisibility, "Visibility", m_visibilities, false);
            AddField(BC_FieldId.fieldIdDeadline, "Deadline", null, true);
            AddField(BC_FieldId.fieldIdDescription, "Description", null, true);
            AddField(BC_FieldId.fieldIdCustomSelect1, "Custom select 1", m_custom1, false);
            AddField(BC_FieldId.fieldIdCustomSelect2, "Custom select 2", m_custom2, false);
            AddField(BC_FieldId.fieldIdCustomText1, "Custom text 1", null, false);
            AddField(BC_FieldId.fieldIdCustomText2, "Custom text 2", null, false);
            AddField(BC_FieldId.fieldIdLabels, "Labels", m_labels, true);
            AddField(BC_FieldId.fieldIdApprovers, "Approvers", null, false);
            // AddUser would also skip an empty e-mail; the check only avoids the call.
            if (!string.IsNullOrEmpty(manager.GetActiveUser())) AddUser(manager.GetActiveUser(), manager.GetActiveUserName());
        }

        /// <summary>
        /// Builds a value list led by an empty "none" entry. For example, NewList("Low", "Normal",
        /// "High") gives four entries: "", Low, Normal, High.
        /// </summary>
        private static List<BC_Enumeration> NewList(params string[] labels)
        {
            var list = new List<BC_Enumeration> { new BC_Enumeration(string.Empty) };
            foreach (var label in labels) list.Add(new BC_Enumeration(label));
            return list;
        }

        /// <summary>
        /// Option 0 becomes the default only if the list already has entries at this point, so
        /// empty lists keep uint.MaxValue even after entries are added later. Storing under an
        /// existing id replaces the earlier field.
        /// </summary>
        private BC_Field AddField(BC_FieldId id, string label, List<BC_Enumeration> options, bool enabled)
        {
            var field = new BC_Field(label, options) { m_enabled = enabled };
            if (options != null && options.Count > 0) field.m_defaultOption = 0;
            m_fields[id] = field;
            return field;
        }

        internal bool IsFileProject() => m_file;

        public string GetId() => m_id;
        public string GetTitle() => m_title;

        /// <summary>
        /// False both for an id that has no field and for a field that is disabled.
        /// </summary>
        public bool HasField(BC_FieldId id) => m_fields.ContainsKey(id) && m_fields[id].IsEnabled();

        /// <summary>
        /// Unlike HasField, an unknown id throws instead of returning false.
        /// </summary>
        public BC_Field GetFieldById(BC_FieldId id)
        {
            BC_Field field;
            if (!m_fields.TryGetValue(id, out field))
                throw new BC_Exception(BC_MessageCode.messageCodeGeneralError, "unknown field " + id);
            return field;
        }

        /// <summary>
        /// Rights of the active user. A file project allows what a BCF file can hold: issues,
        /// comments, viewpoints, title, description, status and type; the server-side features
        /// (visibility, custom fields, approvers, notifications, favourites) are not allowed.
        /// </summary>
        public bool IsOperationAllowed(BC_Operation operation)
        {
            // Everything after this line applies only to file projects, where m_file is true.
            if (!m_file) return IsAllowedOnline(operation, m_topicActions);
            // For a file project the first group returns true and the default returns false. The
            // field cases follow the enabled flags, which the constructor leaves off for all of
            // them.
            switch (operation)
            {
                case BC_Operation.operationProjectCreateIssue:
                case BC_Operation.operationProjectActionSave:
                case BC_Operation.operationIssueActionEdit:
                case BC_Operation.operationIssueChangeTitle:
                case BC_Operation.operationIssueChangeDescription:
                case BC_Operation.operationIssueChangeStatus:
                case BC_Operation.operationIssueChangeType:
                case BC_Operation.operationIssueCreateComment:
                case BC_Operation.operationCommentActionEdit:
                    return m_file;
                case BC_Operation.operationIssueChangeVisibility:
                    return HasField(BC_FieldId.fieldIdVisibility);
                case BC_Operation.operationIssueChangeCustomSelectField1:
                    return HasField(BC_FieldId.fieldIdCustomSelect1);
                case BC_Operation.operationIssueChangeCustomSelectField2:
                    return HasField(BC_FieldId.fieldIdCustomSelect2);
                case BC_Operation.operationIssueChangeCustomTextField1:
                    return HasField(BC_FieldId.fieldIdCustomText1);
                case BC_Operation.operationIssueChangeCustomTextField2:
                    return HasField(BC_FieldId.fieldIdCustomText2);
                case BC_Operation.operationIssueCreateApprover:
                case BC_Operation.operationIssueRemoveApprover:
                    return HasField(BC_FieldId.fieldIdApprovers);
                default:
                    return !m_file;
            }
        }

        // ---- issues
        public uint GetNumberOfIssues() => (uint)m_issues.Count;

        /// <summary>
        /// The index is unsigned, so only the upper bound needs checking.
        /// </summary>
        public BC_Issue GetIssueByIndex(uint index)
        {
            if (index >= m_issues.Count)
                throw new BC_Exception(BC_MessageCode.messageCodeGeneralError, "issue index " + index + " out of range");
            return m_issues[(int)index];
        }

        /// <summary>A new issue by the active user, with the project defaults and the next free number.</summary>
        public BC_Issue CreateIssue()
        {
            if (!IsOperationAllowed(BC_Operation.operationProjectCreateIssue))
                throw new BC_Exception(BC_MessageCode.messageCodeAccessDenied, "CreateIssue not allowed");
            var issue = new BC_Issue(this, Guid.NewGuid().ToString());
            // The new number is one more than the highest number in use, and int.MaxValue is
            // skipped as "unnumbered". For example, numbers 0, 3 and int.MaxValue give 4, and an
            // empty project gives 0; gaps below the highest number are not reused.
            int index = 0;
            foreach (var other in m_issues)
                if (other.m_index != int.MaxValue && other.m_index >= index) index = other.m_index + 1;
            issue.m_index = index;
            // The creator is the active user's e-mail, which may be empty.
            issue.m_creator = m_manager.GetActiveUser();
            issue.m_priority = m_defaultPriority;
            // Keeps HasChanges true until the next Save.
            issue.m_changed = true;
            m_issues.Add(issue);
            return issue;
        }

        /// <summary>
        /// GetIssueByIndex throws for an index out of range, so this never returns false for a
        /// missing issue.
        /// </summary>
        public bool CanRemoveIssueByIndex(uint index) => !GetIssueByIndex(index).IsPublished(); // a file project publishes none

        public void RemoveIssueByIndex(uint index)
        {
            // Called only for its range check, so a bad index raises BC_Exception rather than the
            // list's own exception.
            GetIssueByIndex(index);
            // Later issues shift down by one, so any index a caller kept past this point now
            // points at the next issue.
            m_issues.RemoveAt((int)index);
            m_changed |= m_file; // an unpublished issue of a server project leaves nothing to send
        }

        /// <summary>
        /// True while the project flag or any issue's own change state is set.
        /// </summary>
        public bool HasChanges() => m_changed || m_issues.Exists(i => i.HasChanges());

        public bool HasActiveError() => m_error != null;
        public BC_Error GetActiveError() => m_error;

        // ---- users
        public uint GetNumberOfUsers() => (uint)m_users.Count;
        /// <summary>
        /// Unlike GetIssueByIndex, there is no range check; a bad index raises the list's
        /// ArgumentOutOfRangeException.
        /// </summary>
        public BC_User GetUserByIndex(uint index) => m_users[(int)index];

        /// <summary>uint.MaxValue when no user has this guid.</summary>
        public uint GetUserIndexByGuid(string guid)
        {
            // Case-insensitive match; AddUser uses the e-mail as the guid, so this also matches
            // e-mails of users added here.
            int i = m_users.FindIndex(u => string.Equals(u.GetGuid(), guid, StringComparison.OrdinalIgnoreCase));
            return i < 0 ? uint.MaxValue : (uint)i;
        }

        /// <summary>The active user as a member of this project.</summary>
        public BC_User GetAuthor() => FindUser(m_manager.GetActiveUser());

        /// <summary>
        /// Returns null for an empty e-mail or when no member matches; the e-mail match ignores
        /// case.
        /// </summary>
        internal BC_User FindUser(string email)
        {
            if (string.IsNullOrEmpty(email)) return null;
            return m_users.Find(u => string.Equals(u.GetEmail(), email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Adds no duplicates: an e-mail that already exists, in any case, returns the existing
        /// user unchanged, even if the name differs. A missing name falls back to the e-mail, which
        /// also becomes the guid.
        /// </summary>
        internal BC_User AddUser(string email, string name)
        {
            if (string.IsNullOrEmpty(email)) return null;
            var user = FindUser(email);
            if (user == null)
            {
                user = new BC_User(this, email, email, string.IsNullOrEmpty(name) ? email : name);
                m_users.Add(user);
            }
            return user;
        }

        // ---- value lists
        public uint GetDefaultIssuePriorityIndex() => m_defaultPriority;
        /// <summary>
        /// The count includes the empty entry at index 0, so a new project reports 4.
        /// </summary>
        public uint GetNumberOfIssuePriorities() => (uint)m_priorities.Count;
        public string GetIssuePriorityLabelByIndex(uint index) => m_priorities[(int)index].GetLabel();
        public bool GetIssuePriorityActiveByIndex(uint index) => m_priorities[(int)index].IsActive();
        public string GetIssueTypeLabelByIndex(uint index) => m_types[(int)index].GetLabel();
        public bool GetIssueTypeActiveByIndex(uint index) => m_types[(int)index].IsActive();
        public uint GetNumberOfMilestones() => (uint)m_milestones.Count;
        public string GetMilestoneLabelByIndex(uint index) => m_milestones[(int)index].GetLabel();
        public bool GetMilestoneActiveByIndex(uint index) => m_milestones[(int)index].IsActive();

        /// <summary>The milestone deadline in the timestamp format, or "" when it has none.</summary>
        public string GetMilestoneDeadlineByIndex(uint index)
        {
            // Indexes the list directly; an index out of range throws from the list.
            var deadline = m_milestones[(int)index].m_deadline;
            return deadline.HasValue ? m_manager.FormatTimestamp(deadline.Value) : string.Empty;
        }

        /// <summary>Seconds since 1970 of the milestone deadline, 0 when it has none.</summary>
        public double GetEpochMilestoneDeadlineByIndex(uint index)
        {
            var deadline = m_milestones[(int)index].m_deadline;
            return deadline.HasValue ? BC_Issue.ToEpoch(deadline.Value) : 0;
        }

        public uint GetNumberOfAreas() => (uint)m_areas.Count;
        public string GetAreaLabelByIndex(uint index) => m_areas[(int)index].GetLabel();
        public bool GetAreaActiveByIndex(uint index) => m_areas[(int)index].IsActive();
        public uint GetNumberOfIssueVisibilities() => (uint)m_visibilities.Count;
        public string GetIssueVisibilityLabelByIndex(uint index) => m_visibilities[(int)index].GetLabel();
        public bool GetIssueVisibilityActiveByIndex(uint index) => m_visibilities[(int)index].IsActive();
        public uint GetNumberOfIssueLabels() => (uint)m_labels.Count;
        public string GetIssueLabelLabelByIndex(uint index) => m_labels[(int)index].GetLabel();
        public bool GetIssueLabelActiveByIndex(uint index) => m_labels[(int)index].IsActive();

        /// <summary>0 None, 1 Orthogonal, 2 Perspective, 3 Drawing.</summary>
        public string GetProjectionTypeLabelByIndex(uint index) => s_projectionTypes[index];
        /// <summary>
        /// The match is exact and case-sensitive, and an unknown label's -1 becomes 0. For example,
        /// "Perspective" gives 2, but "perspective" gives 0 ("None").
        /// </summary>
        public uint GetProjectionTypeIndex(string label) => (uint)Math.Max(0, Array.IndexOf(s_projectionTypes, label));

        /// <summary>The index of a label in a value list, added (active) when missing.</summary>
        internal static uint IndexOf(List<BC_Enumeration> list, string label)
        {
            // An empty label maps to 0, which is the "none" entry in lists built by NewList but a
            // real entry (or nothing) in visibilities and labels.
            if (string.IsNullOrEmpty(label)) return 0;
            // Case-insensitive, and the first match wins; "high" in the default priorities gives
            // 3.
            int i = list.FindIndex(e => string.Equals(e.GetLabel(), label, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
            {
                // Appends to the shared list, so the field's options grow too. For example,
                // "Urgent" in the default priorities is added at index 4.
                list.Add(new BC_Enumeration(label));
                i = list.Count - 1;
            }
            return (uint)i;
        }

        // ---- files and server
        /// <summary>Reads a .bcf/.bcfzip file into this project (see BcfFile).</summary>
        public void Load(string path)
        {
            // Loading sets no change flag here.
            BcfFile.Load(this, path);
        }

        /// <summary>Writes the project's issues to a .bcf/.bcfzip file in the given BCF version.</summary>
        public void Save(string path, BC_BcfVersion version)
        {
            // The flags are cleared only after BcfFile.Save returns; if it throws, the project
            // still reports its changes.
            BcfFile.Save(this, path, version);
            m_changed = false;
            foreach (var issue in m_issues) issue.m_changed = false;
        }
    }
}
