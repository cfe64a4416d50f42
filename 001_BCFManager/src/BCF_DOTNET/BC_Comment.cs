using System;
using System.Xml.Linq;

namespace BCF_DOTNET
{
    /// <summary>A comment of an issue; it may point at one of the issue's viewpoints.</summary>
    internal class BC_Comment
    {
        internal readonly BC_Issue m_issue;
        internal string m_guid, m_text = string.Empty, m_author = string.Empty, m_viewPointGuid = string.Empty;
        internal DateTime m_date = DateTime.UtcNow;
        internal DateTime? m_modifiedOn;
        internal string m_modifier;
        internal XElement m_replyTo;
        internal string m_status, m_verbalStatus; // BCF 1.0

        internal BC_Comment(BC_Issue issue, string guid)
        {
            m_issue = issue;
            m_guid = guid;
        }

        public BC_Issue GetIssue() => m_issue;
        public string GetText() => m_text;

        public void SetText(string text)
        {
            m_text = text ?? string.Empty;
            m_modifiedOn = DateTime.UtcNow;
            m_modifier = m_issue.m_project.m_manager.GetActiveUser();
            m_issue.Touch();
        }

        public BC_User GetCreator() => m_issue.m_project.FindUser(m_author);

        public bool IsOperationAllowed(BC_Operation operation) => m_issue.IsOperationAllowed(operation);

        public bool HasViewPoint() => m_issue.FindViewPoint(m_viewPointGuid) != null;
        public BC_ViewPoint GetViewPoint() => m_issue.FindViewPoint(m_viewPointGuid);
        public string GetViewPointGuid() => m_viewPointGuid;

        /// <summary>Gives the comment a new, empty viewpoint and returns it.</summary>
        public BC_ViewPoint CreateViewPointWithSortedComponents() => Attach(new BC_ViewPoint(m_issue, Guid.NewGuid().ToString()));

        /// <summary>Gives the comment a copy (new guid) of its current viewpoint and returns it.</summary>
        public BC_ViewPoint CreateDuplicateViewPoint()
        {
            var current = GetViewPoint();
            if (current == null) throw new BC_Exception(BC_MessageCode.messageCodeGeneralError, "comment has no viewpoint");
            return Attach(current.Duplicate(Guid.NewGuid().ToString()));
        }

        private BC_ViewPoint Attach(BC_ViewPoint viewPoint)
        {
            m_issue.m_viewPoints.Add(viewPoint);
            m_viewPointGuid = viewPoint.m_guid;
            m_issue.Touch();
            return viewPoint;
        }

        /// <summary>Unlinks the viewpoint; it is dropped from the issue when no other comment uses it.</summary>
        public void RemoveViewPoint()
        {
            var viewPoint = GetViewPoint();
            m_viewPointGuid = string.Empty;
            if (viewPoint != null && !m_issue.m_comments.Exists(c => c.m_viewPointGuid == viewPoint.m_guid))
                m_issue.m_viewPoints.Remove(viewPoint);
            m_issue.Touch();
        }
    }
}
