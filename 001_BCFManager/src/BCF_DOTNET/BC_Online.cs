using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace BCF_DOTNET
{
    /// <summary>The online side of the manager: connecting to a space, its projects, the version check.</summary>
    internal partial class BC_ProjectManager
    {
        internal BcfApiClient m_client;
        private uint m_versionCheckStatus;
        private string m_addOnDownloadUrl = string.Empty;
        private JToken m_serverVersions;

        /// <summary>
        /// Connects to the space and lists its projects with their value lists, users and rights.
        /// Signs in with the refresh token, or (none given, or switchUser) as the active user.
        /// </summary>
        public void Connect(string space, string refreshToken, bool switchUser)
        {
            Discard();
            var client = BcfApiClient.Open(this, space);
            client.SignIn(switchUser ? null : refreshToken, m_activeUserEmail);
            var me = client.Get("/current-user");
            m_client = client;
            m_serverVersions = client.GetPlain(client.m_base + "/server/versions");
            m_refreshToken = client.m_refreshToken;
            SetActiveUser((string)me["id"], (string)me["name"]);
            foreach (var p in client.Get("/projects"))
            {
                var project = new BC_Project(this) { m_file = false, m_id = (string)p["project_id"], m_title = (string)p["name"] ?? string.Empty };
                project.m_projectActions = BcfApiClient.Strings(p["authorization"]?["project_actions"]);
                project.LoadSettings();
                m_projects.Add(project);
            }
            StartGetAvailableAddOnVersion();
        }

        /// <summary>Reaches the address through the proxy settings: a BC_TestConnectionResult value.</summary>
        public int TestConnection(string url)
        {
            try
            {
                BcfApiClient.Open(this, url);
                return (int)BC_TestConnectionResult.testConnectionResultOk;
            }
            catch (BC_Exception e)
            {
                if (e.Code == BcfApiClient.AuthenticationFailed) return (int)BC_TestConnectionResult.testConnectionResultProxyAuthorizationFailed;
                if (e.Code != BC_MessageCode.messageCodeConnectionError) return (int)BC_TestConnectionResult.testConnectionResultUnknownError;
                return (int)(m_proxyForced ? BC_TestConnectionResult.testConnectionResultProxyConnectFailed : BC_TestConnectionResult.testConnectionResultServerConnectFailed);
            }
        }

        /// <summary>
        /// Asks the connected space, in the background, for the newest add-on version. Status:
        /// 0 not started, 1 running, 2 no newer version, 3 newer version available, 4 check failed
        /// (also while no space is connected; Connect starts the check again).
        /// </summary>
        public void StartGetAvailableAddOnVersion()
        {
            var client = m_client;
            if (client == null)
            {
                m_versionCheckStatus = 4;
                return;
            }
            m_versionCheckStatus = 1;
            Task.Run(() =>
            {
                try
                {
                    var answer = client.GetPlain(client.m_base + "/addon/version?client=" + Uri.EscapeDataString(m_clientId ?? string.Empty));
                    m_addOnDownloadUrl = (string)answer["download_url"] ?? string.Empty;
                    Version mine;
                    m_versionCheckStatus = Version.TryParse(m_version, out mine) && new Version((string)answer["version"]) > mine ? 3u : 2u;
                }
                catch (Exception)
                {
                    m_versionCheckStatus = 4;
                }
            });
        }

        public string GetAddOnDownloadUrl() => m_addOnDownloadUrl;

        internal BcfApiClient Client => m_client ?? throw BC_Exception.NoServer("server project");

        /// <summary>A version the connected server reported of itself (web_service, database); empty offline.</summary>
        private string ServerVersion(string name) => IsOnlineMode() ? (string)m_serverVersions[name] ?? string.Empty : string.Empty;
    }

    internal partial class BC_Project
    {
        private static readonly string[] s_roles = { "project_leader", "editor", "reviewer", "viewer" };
        internal List<string> m_projectActions, m_topicActions, m_commentActions;
        private bool m_topicsLoaded;

        internal string ServerPath => "/projects/" + Uri.EscapeDataString(m_id);

        private static void Fill(List<BC_Enumeration> list, JToken values, bool none = true)
        {
            list.Clear();
            if (none) list.Add(new BC_Enumeration(string.Empty));
            foreach (string value in BcfApiClient.Strings(values)) list.Add(new BC_Enumeration(value));
        }

        /// <summary>Value lists and rights (extensions) and the members with their roles.</summary>
        internal void LoadSettings()
        {
            var client = m_manager.Client;
            var extensions = client.Get(ServerPath + "/extensions");
            Fill(m_types, extensions["topic_type"]);
            Fill(m_priorities, extensions["priority"]);
            Fill(m_milestones, extensions["stage"]);
            Fill(m_labels, extensions["topic_label"], false);
            m_topicActions = BcfApiClient.Strings(extensions["topic_actions"]);
            m_commentActions = BcfApiClient.Strings(extensions["comment_actions"]);
            m_fields[BC_FieldId.fieldIdApprovers].m_enabled = true;
            m_users.Clear();
            foreach (var u in client.Get(ServerPath + "/users"))
                m_users.Add(new BC_User(this, (string)u["id"], (string)u["id"], (string)u["name"] ?? (string)u["id"])
                {
                    m_role = (BC_TeamMemberRole)Math.Max(0, Array.IndexOf(s_roles, (string)u["role"]))
                });
        }

        /// <summary>
        /// Rights on a server project: the project's actions, and the topic actions given (the
        /// project's for issues in general, a topic's own for that topic). Notified users,
        /// approvers and favourites go with the topic, so they need its update right. Fields a
        /// BCF server does not hold (visibility, custom fields) are not allowed.
        /// </summary>
        internal bool IsAllowedOnline(BC_Operation operation, List<string> topicActions)
        {
            switch (operation)
            {
                case BC_Operation.operationProjectCreateIssue: return m_projectActions.Contains("createTopic");
                case BC_Operation.operationProjectActionSave: return true;
                case BC_Operation.operationIssueCreateComment: return topicActions.Contains("createComment");
                case BC_Operation.operationCommentActionEdit: return m_commentActions.Contains("update");
                case BC_Operation.operationIssueActionEdit:
                case BC_Operation.operationIssueChangeTitle:
                case BC_Operation.operationIssueChangeDescription:
                case BC_Operation.operationIssueChangeStatus:
                case BC_Operation.operationIssueChangeType:
                case BC_Operation.operationIssueCreateNotifiedUser:
                case BC_Operation.operationIssueRemoveNotifiedUser:
                case BC_Operation.operationIssueCreateFavoritesSet:
                case BC_Operation.operationIssueCreateApprover:
                case BC_Operation.operationIssueRemoveApprover:
                    return topicActions.Contains("update");
                default: return false;
            }
        }

        /// <summary>The issue selection (SetIssueSelectionFilter) as the topics query's $filter.</summary>
        private string Filter()
        {
            var statuses = new List<string>();
            if (m_manager.m_selActive) statuses.Add("Active");
            if (m_manager.m_selResolved) statuses.Add("Resolved");
            if (m_manager.m_selClosed) statuses.Add("Closed");
            var parts = new List<string>();
            if (statuses.Count > 0 && statuses.Count < 3) parts.Add("(" + string.Join(" or ", statuses.Select(s => "topic_status eq '" + s + "'")) + ")");
            if (m_manager.m_selOnlyMine) parts.Add("assigned_to eq '" + m_manager.GetActiveUser().Replace("'", "''") + "'");
            return parts.Count == 0 ? string.Empty : "&$filter=" + Uri.EscapeDataString(string.Join(" and ", parts));
        }

        /// <summary>
        /// Loads the selected topics of a server project (once, or again when refresh is set).
        /// Issues with local changes are kept as they are.
        /// </summary>
        internal void LoadTopics(bool refresh)
        {
            if (m_file || (m_topicsLoaded && !refresh)) return;
            LoadIDS();
            var topics = m_manager.Client.Get(ServerPath + "/topics?includeAuthorization=true" + Filter());
            var kept = m_issues.Where(i => i.m_changed).ToList();
            m_issues.Clear();
            foreach (var topic in topics)
            {
                var issue = kept.Find(i => i.m_guid == (string)topic["guid"]);
                if (issue != null) kept.Remove(issue);
                else (issue = new BC_Issue(this, (string)topic["guid"])).Load(topic);
                m_issues.Add(issue);
            }
            m_issues.AddRange(kept);
            m_topicsLoaded = true;
        }

        /// <summary>
        /// The project's IDS specification sets, and the features the server has active for it
        /// (kept by the manager, as those of the project being selected or refreshed).
        /// </summary>
        private void LoadIDS()
        {
            var client = m_manager.Client;
            m_idsSpecificationSets.Clear();
            m_idsSpecificationSets.AddRange(client.Get(ServerPath + "/ids-specification-sets").Select(BcfApiClient.ReadIDSSpecificationSet));
            m_manager.m_features.Clear();
            BC_FeatureId id;
            foreach (string name in BcfApiClient.Strings(client.Get(ServerPath + "/features")))
                if (Enum.TryParse(name, out id)) m_manager.m_features[id] = new BC_Feature(true);
        }

        /// <summary>Runs the topics query of a server project again; a file project has none.</summary>
        public void Refresh() => LoadTopics(true);
    }

    internal partial class BC_Issue
    {
        internal List<string> m_topicActions, m_topicStatus;
        internal string m_serverModified;
        private bool m_published, m_overwrite;
        private JObject m_serverTopic; // the topic as the server has it
        private readonly Dictionary<string, string> m_serverComments = new Dictionary<string, string>(); // guid -> text on the server
        private readonly HashSet<string> m_serverViewPoints = new HashSet<string>();

        private string TopicPath => m_project.ServerPath + "/topics/" + Uri.EscapeDataString(m_guid);

        public bool IsPublished() => m_published;

        /// <summary>Takes the topic, its viewpoints (with snapshots) and comments from the server.</summary>
        internal void Load(JToken topic)
        {
            var client = m_project.m_manager.Client;
            BcfApiClient.ReadTopic(this, topic);
            m_serverTopic = BcfApiClient.Topic(this);
            m_comments.Clear();
            m_viewPoints.Clear();
            m_serverComments.Clear();
            m_serverViewPoints.Clear();
            foreach (var v in client.Get(TopicPath + "/viewpoints"))
            {
                var viewPoint = BcfApiClient.ReadViewPoint(this, v);
                if (v["snapshot"] is JObject) viewPoint.m_snapShot.m_image = client.GetBytes(TopicPath + "/viewpoints/" + Uri.EscapeDataString(viewPoint.m_guid) + "/snapshot");
                m_viewPoints.Add(viewPoint);
                m_serverViewPoints.Add(viewPoint.m_guid);
            }
            foreach (var c in client.Get(TopicPath + "/comments"))
            {
                var comment = BcfApiClient.ReadComment(this, c);
                m_project.AddUser(comment.m_author, comment.m_author);
                m_comments.Add(comment);
                m_serverComments[comment.m_guid] = comment.m_text;
            }
            m_published = true;
            m_changed = m_overwrite = m_deleted = false;
            m_error = null;
        }

        /// <summary>
        /// Sends the issue's changes: the topic (when new or changed), new and removed viewpoints, new,
        /// changed and removed comments, then reads it back. A failure is kept as the issue's
        /// error: the topic changed on the server since it was loaded (unless
        /// OverwriteServerChanges), refused (access denied), gone (deleted), no connection.
        /// </summary>
        public void Publish()
        {
            var client = m_project.m_manager.Client;
            m_error = null;
            bool checking = m_published;
            try
            {
                JToken answer;
                if (m_published)
                {
                    var current = client.Get(TopicPath + "?includeAuthorization=true");
                    checking = false;
                    if ((string)current["modified_date"] != m_serverModified && !m_overwrite)
                    {
                        m_error = new BC_Error(BC_MessageCode.messageCodePublishFailedModified, "topic " + m_guid + " changed on the server");
                        return;
                    }
                    var topic = BcfApiClient.Topic(this);
                    answer = JToken.DeepEquals(topic, m_serverTopic) ? current : client.Send(HttpMethod.Put, TopicPath, topic);
                }
                else answer = client.Send(HttpMethod.Post, m_project.ServerPath + "/topics", BcfApiClient.Topic(this));
                m_published = true;
                m_serverModified = (string)answer["modified_date"];
                foreach (var viewPoint in m_viewPoints.Where(v => !m_serverViewPoints.Contains(v.m_guid)))
                {
                    client.Send(HttpMethod.Post, TopicPath + "/viewpoints", BcfApiClient.ViewPoint(viewPoint));
                    m_serverViewPoints.Add(viewPoint.m_guid);
                }
                foreach (string guid in m_serverViewPoints.Where(g => FindViewPoint(g) == null).ToList())
                {
                    client.Send(HttpMethod.Delete, TopicPath + "/viewpoints/" + Uri.EscapeDataString(guid), null);
                    m_serverViewPoints.Remove(guid);
                }
                foreach (var comment in m_comments)
                {
                    string text;
                    if (!m_serverComments.TryGetValue(comment.m_guid, out text))
                        client.Send(HttpMethod.Post, TopicPath + "/comments", BcfApiClient.Comment(comment));
                    else if (text != comment.m_text)
                        client.Send(HttpMethod.Put, TopicPath + "/comments/" + Uri.EscapeDataString(comment.m_guid), BcfApiClient.Comment(comment));
                    m_serverComments[comment.m_guid] = comment.m_text;
                }
                foreach (string guid in m_serverComments.Keys.Where(g => !m_comments.Exists(c => c.m_guid == g)).ToList())
                {
                    client.Send(HttpMethod.Delete, TopicPath + "/comments/" + Uri.EscapeDataString(guid), null);
                    m_serverComments.Remove(guid);
                }
                Load(client.Get(TopicPath + "?includeAuthorization=true"));
            }
            catch (BC_Exception e)
            {
                // Gone from the server: the topic was deleted there.
                m_deleted = checking && e.Code == BC_MessageCode.messageCodeIssueRetrieveFailed;
                bool known = e.Code == BC_MessageCode.messageCodeConnectionError || e.Code == BC_MessageCode.messageCodeAccessDenied || m_deleted;
                m_error = new BC_Error(known ? e.Code : BC_MessageCode.messageCodePublishFailedGeneral, e.Message);
            }
        }

        /// <summary>
        /// Drops the local changes: the issue as the server has it. A connection failure throws;
        /// other failures are kept as the issue's error.
        /// </summary>
        public void Reload()
        {
            m_error = null;
            try
            {
                Load(m_project.m_manager.Client.Get(TopicPath + "?includeAuthorization=true"));
            }
            catch (BC_Exception e) when (e.Code != BC_MessageCode.messageCodeConnectionError)
            {
                m_deleted = e.Code == BC_MessageCode.messageCodeIssueRetrieveFailed && m_published;
                m_error = new BC_Error(BC_MessageCode.messageCodeIssueRetrieveFailed, e.Message);
            }
        }

        /// <summary>The next Publish replaces the server's version even when it changed since loading.</summary>
        public void OverwriteServerChanges() => m_overwrite = true;
    }
}
