/*
 * Keeps one process-wide manager of projects, created by the first GetInstance call. It holds the
 * project list, the index of the active project, the active user, the timestamp format, the proxy
 * and issue-filter settings, and the feature table. Projects added by CreateFileProject become
 * active only through SelectProjectByIndex, which loads their topics first. SetActiveUser pushes
 * the user into every existing project, and each new project adds the current user itself. Discard
 * empties the projects and features and clears the client reference, but keeps the user and
 * settings.
 */
using System;
using System.Collections.Generic;

namespace BCF_DOTNET
{
    /// <summary>
    /// Holds the projects of the plug-in, the active one and the active user. One per process.
    /// File projects live here fully; the online side (connect, server projects, version check)
    /// is in BC_Online.cs.
    /// </summary>
    internal partial class BC_ProjectManager
    {
        /// <summary>
        /// Set once by GetInstance; Discard does not reset it.
        /// </summary>
        private static BC_ProjectManager s_instance;

        private readonly string m_token, m_version, m_clientId;
        private readonly List<BC_Project> m_projects = new List<BC_Project>();
        /// <summary>
        /// -1 means no project is active, and GetActiveProject then returns null.
        /// </summary>
        private int m_activeProject = -1;
        private string m_activeUserEmail = string.Empty, m_activeUserName = string.Empty;
        private string m_refreshToken = string.Empty;
        private string m_connectUrl = string.Empty;
        private BC_ConnectMode m_connectMode;
        private uint m_timestampFlags;
        /// <summary>
        /// Gives a four-digit year and two-digit other parts, joined by dashes, a literal T and
        /// colons.
        /// </summary>
        private string m_timestampFormat = "%YEAR%-%MONTH%-%DAY%T%HOUR%:%MIN%:%SEC%";
        internal readonly Dictionary<BC_FeatureId, BC_Feature> m_features = new Dictionary<BC_FeatureId, BC_Feature>();
        /// <summary>
        /// Both limits stay at int.MaxValue until something changes them.
        /// </summary>
        private int m_componentsUpperLimit = int.MaxValue, m_componentsWarnLimit = int.MaxValue;

        // Proxy settings, kept for the online connection.
        internal string m_proxyServer, m_proxyUser, m_proxyPassword;
        internal uint m_proxyPort;
        internal bool m_proxyForced;

        // Which issues the server should send (SetIssueSelectionFilter).
        internal bool m_selOnlyMine, m_selActive = true, m_selResolved = true, m_selClosed = true;

        internal BC_ProjectManager(string token, string version, string clientId)
        {
            m_token = token;
            m_version = version;
            m_clientId = clientId;
        }

        /// <summary>The first call creates the manager; later calls return it and ignore the arguments.</summary>
        public static BC_ProjectManager GetInstance(string token, string version, string clientId)
        {
            if (s_instance == null) s_instance = new BC_ProjectManager(token, version, clientId);
            return s_instance;
        }

        public uint GetNumberOfProjects() => (uint)m_projects.Count;

        public BC_Project GetProjectByIndex(uint index)
        {
            if (index >= m_projects.Count)
                throw new BC_Exception(BC_MessageCode.messageCodeGeneralError, "project index " + index + " out of range");
            return m_projects[(int)index];
        }

        public BC_Project GetActiveProject() => m_activeProject >= 0 ? m_projects[m_activeProject] : null;

        public void SelectProjectByIndex(uint index)
        {
            // Topics are loaded before the active index changes, so if loading throws the previous
            // project stays active. A bad index throws earlier, in GetProjectByIndex.
            GetProjectByIndex(index).LoadTopics(false);
            m_activeProject = (int)index;
        }

        /// <summary>Adds an empty file project and returns its index; it is not selected.</summary>
        public uint CreateFileProject()
        {
            // The BC_Project constructor adds the active user as a member; the new project's index
            // is the last one.
            m_projects.Add(new BC_Project(this));
            return (uint)(m_projects.Count - 1);
        }

        /// <summary>Drops every project with its unsaved changes; the next file project starts clean.</summary>
        public void Discard()
        {
            // After this, GetActiveProject returns null and GetFeatureById returns inactive
            // features.
            m_projects.Clear();
            m_activeProject = -1;
            m_client = null;
            m_features.Clear();
        }

        public void SetActiveUser(string email, string name)
        {
            // Null becomes empty. AddUser ignores an empty e-mail, so clearing the user adds
            // nobody and removes no existing members.
            m_activeUserEmail = email ?? string.Empty;
            m_activeUserName = name ?? string.Empty;
            foreach (var project in m_projects) project.AddUser(m_activeUserEmail, m_activeUserName);
        }

        public string GetActiveUser() => m_activeUserEmail;
        internal string GetActiveUserName() => m_activeUserName;

        /// <summary>
        /// Sets how timestamps are shown (GetCreatedOn, GetModifiedOn, GetDeadline): placeholders
        /// %DAY% %MONTH% %YEAR% %HOUR% %MIN% %SEC%.
        /// </summary>
        public void SetTimestampFormat(uint flags, string format)
        {
            m_timestampFlags = flags;
            m_timestampFormat = format;
        }

        internal string FormatTimestamp(DateTime time)
        {
            // Each placeholder is replaced with zero-padded parts, such as day 5 becoming "05".
            // Text that is not one of the six placeholders is left as written.
            return m_timestampFormat.Replace("%DAY%", time.Day.ToString("00")).Replace("%MONTH%", time.Month.ToString("00"))
                .Replace("%YEAR%", time.Year.ToString("0000")).Replace("%HOUR%", time.Hour.ToString("00"))
                .Replace("%MIN%", time.Minute.ToString("00")).Replace("%SEC%", time.Second.ToString("00"));
        }

        public void SetProxy(string server, uint port, string user, string password)
        {
            m_proxyServer = server;
            m_proxyPort = port;
            m_proxyUser = user;
            m_proxyPassword = password;
        }

        public void ForceProxy(string server, uint port, string user, string password)
        {
            // Identical to SetProxy, apart from setting the forced flag.
            SetProxy(server, port, user, password);
            m_proxyForced = true;
        }

        public void ClearProxy()
        {
            // Clears the server and credentials to null and the port to 0.
            SetProxy(null, 0, null, null);
            m_proxyForced = false;
        }

        public void SetIssueSelectionFilter(bool onlyMine, bool active, bool resolved, bool closed)
        {
            m_selOnlyMine = onlyMine;
            m_selActive = active;
            m_selResolved = resolved;
            m_selClosed = closed;
        }

        public BC_Feature GetFeatureById(BC_FeatureId id)
        {
            BC_Feature feature;
            // A feature missing from the table gives a new inactive feature that is not stored.
            return m_features.TryGetValue(id, out feature) ? feature : new BC_Feature(false);
        }

        public int GetNumberOfComponentsInViewpointUpperLimit() => m_componentsUpperLimit;
        public int GetNumberOfComponentsInViewpointWarnLimit() => m_componentsWarnLimit;

        /// <summary>
        /// False when no project is active.
        /// </summary>
        public bool IsOnlineMode() => GetActiveProject() != null && !GetActiveProject().IsFileProject();

        public string GetAPIVersionString() => m_version;
        public string GetWSVersionString() => ServerVersion("web_service");
        public string GetDBVersionString() => ServerVersion("database");
        public string GetRefreshToken() => m_refreshToken;

        /// <summary>
        /// Only stores the URL and mode; no connection is made here.
        /// </summary>
        public void SetConnectData(string url, BC_ConnectMode mode)
        {
            m_connectUrl = url;
            m_connectMode = mode;
        }

        public uint GetVersionCheckStatus() => m_versionCheckStatus;
    }
}
