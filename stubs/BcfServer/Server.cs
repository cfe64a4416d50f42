// Stand-in for the BCF server (a "space") that the plug-in works against online. It is not the
// real service: a small HTTP server on 127.0.0.1 that keeps projects, topics, comments,
// viewpoints, snapshots, users with roles and the value lists in memory and answers the BCF REST
// API 2.1 calls the core makes (BCF_DOTNET/BcfApiClient.cs), plus:
// - sign-in without a web view: POST /auth/signin with login_hint=<e-mail> gives a code for a
//   known user, which /auth/token turns into a bearer token and a refresh token;
// - GET /bcf/2.1/projects/{id}/users: the members and their roles (project_leader, editor,
//   reviewer, viewer), which decide the rights it hands out and enforces;
// - GET /addon/version: the add-on version the server was started with;
// - the topic fields notified_users (member ids), favorites (set numbers) and approvers (member
//   ids with their approval status), kept as sent;
// - GET /bcf/2.1/projects/{id}/ids-specification-sets: the project's IDS specification sets, as
//   given (AddIDSSpecificationSets), and .../features: featureIDSEditor for a project that has sets;
// - GET /server/versions: the versions of its web service and database (its own).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BcfServer
{
    /// <summary>
    /// Runs an in-memory BCF API 2.1 server on an HttpListener, answering each request under one
    /// lock on the instance. Answer serves the version, auth and sign-in routes without a token,
    /// then requires a bearer token and splits the rest of the path into segments that lead through
    /// projects to topics, comments and viewpoints. Every change is checked against the caller's
    /// role in that project, and the topic's authorization block is rebuilt from that role on every
    /// answer.
    /// </summary>
    public class Server
    {
        private class Project
        {
            public string Id, Name;
            public readonly Dictionary<string, string> Roles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public readonly List<JObject> Topics = new List<JObject>();
            public readonly Dictionary<string, List<JObject>> Comments = new Dictionary<string, List<JObject>>(), ViewPoints = new Dictionary<string, List<JObject>>();
            public int NextIndex = 1;
            public readonly JArray IDSSpecificationSets = new JArray();
        }

        /// <summary>
        /// These value lists are fixed in code and shared by every project, whereas the BCF API
        /// serves extensions per project, so a server can give each project its own lists.
        /// </summary>
        private static readonly JObject s_valueLists = new JObject
        {
            ["topic_type"] = new JArray("Error", "Warning", "Info", "Request"),
            ["topic_status"] = new JArray("Active", "Resolved", "Closed"),
            ["topic_label"] = new JArray("Architecture", "Structure", "MEP"),
            ["priority"] = new JArray("Low", "Normal", "High"),
            ["stage"] = new JArray("Design", "Construction"),
            ["snippet_type"] = new JArray(),
        };
        private static readonly string[] s_topicFields = { "topic_type", "topic_status", "title", "priority", "labels", "assigned_to", "stage", "description", "due_date", "notified_users", "favorites", "approvers" };

        private readonly HttpListener m_listener = new HttpListener();
        private readonly string m_base, m_version;
        private readonly Dictionary<string, string> m_users = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); // e-mail -> name
        private readonly List<Project> m_projects = new List<Project>();
        private readonly Dictionary<string, string> m_codes = new Dictionary<string, string>(), m_accessTokens = new Dictionary<string, string>(), m_refreshTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, byte[]> m_snapshots = new Dictionary<string, byte[]>();

        public Server(int port, string addOnVersion)
        {
            m_base = "http://127.0.0.1:" + port;
            m_version = addOnVersion;
            m_listener.Prefixes.Add(m_base + "/");
        }

        public string Address => m_base;

        public string AddProject(string name)
        {
            var project = new Project { Id = Guid.NewGuid().ToString(), Name = name };
            lock (this) m_projects.Add(project);
            return project.Id;
        }

        /// <summary>Makes the user a member of the project with a role: project_leader, editor, reviewer or viewer.</summary>
        public void AddMember(string projectId, string email, string name, string role)
        {
            lock (this)
            {
                m_users[email] = name;
                m_projects.Find(p => p.Id == projectId).Roles[email] = role;
            }
        }

        /// <summary>
        /// Gives projects IDS specification sets: a JSON object naming projects by title, each with
        /// an array of sets (id, title, specifications with name, description, applicability and
        /// requirements; a facet has type, name, qualifier and values).
        /// </summary>
        public void AddIDSSpecificationSets(string json)
        {
            lock (this)
                foreach (var entry in JObject.Parse(json).Properties())
                    foreach (var project in m_projects.Where(p => p.Name == entry.Name))
                        foreach (var set in entry.Value) project.IDSSpecificationSets.Add(set.DeepClone());
        }

        public void Start()
        {
            m_listener.Start();
            new Thread(() =>
            {
                while (m_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = m_listener.GetContext(); }
                    catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop() => m_listener.Close();

        // ---------------------------------------------------------------- HTTP
        private class HttpError : Exception
        {
            public readonly int Status;
            public HttpError(int status, string message) : base(message) => Status = status;
        }

        private void Serve(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                object answer;
                lock (this) answer = Answer(context.Request);
                byte[] bytes = answer as byte[] ?? Encoding.UTF8.GetBytes(answer == null ? string.Empty : ((JToken)answer).ToString(Formatting.None));
                response.ContentType = answer is byte[] ? "image/png" : "application/json";
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (HttpError e)
            {
                Write(response, e.Status, e.Message);
            }
            catch (Exception e)
            {
                Write(response, 400, e.Message);
            }
            response.Close();
        }

        private static void Write(HttpListenerResponse response, int status, string message)
        {
            response.StatusCode = status;
            byte[] bytes = Encoding.UTF8.GetBytes(new JObject { ["message"] = message }.ToString(Formatting.None));
            response.ContentType = "application/json";
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        private static JToken Body(HttpListenerRequest request)
        {
            using (var reader = new JsonTextReader(new StreamReader(request.InputStream, Encoding.UTF8)) { DateParseHandling = DateParseHandling.None })
                return JToken.Load(reader);
        }

        private static NameValueCollection Form(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return HttpUtility.ParseQueryString(reader.ReadToEnd());
        }

        private static string Now() => DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);

        private static string NewToken() => Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        private object Answer(HttpListenerRequest request)
        {
            string method = request.HttpMethod, path = request.Url.AbsolutePath.TrimEnd('/');
            switch (method + " " + path)
            {
                case "GET /bcf/versions":
                    return new JObject { ["versions"] = new JArray(new JObject { ["api_id"] = "bcf", ["version_id"] = "2.1", ["detailed_version"] = "https://github.com/buildingSMART/BCF-API/tree/release_2_1" }) };
                case "GET /bcf/2.1/auth":
                    return new JObject { ["oauth2_auth_url"] = m_base + "/auth/signin", ["oauth2_token_url"] = m_base + "/auth/token", ["supported_oauth2_flows"] = new JArray("authorization_code_grant") };
                case "POST /auth/signin":
                    string email = Form(request)["login_hint"] ?? string.Empty;
                    if (!m_users.ContainsKey(email)) throw new HttpError(401, "unknown user " + email);
                    string code = NewToken();
                    m_codes[code] = email;
                    return new JObject { ["code"] = code };
                case "POST /auth/token":
                    return Token(Form(request));
                case "GET /addon/version":
                    return new JObject { ["version"] = m_version, ["download_url"] = string.Empty };
                case "GET /server/versions":
                    string own = typeof(Server).Assembly.GetName().Version.ToString();
                    return new JObject { ["web_service"] = own, ["database"] = "in-memory " + own };
            }
            string user;
            string authorization = request.Headers["Authorization"] ?? string.Empty;
            if (!authorization.StartsWith("Bearer ") || !m_accessTokens.TryGetValue(authorization.Substring(7), out user))
                throw new HttpError(401, "no valid bearer token");
            if (!path.StartsWith("/bcf/2.1/")) throw new HttpError(404, path);
            string[] parts = path.Substring(9).Split('/').Select(Uri.UnescapeDataString).ToArray();
            if (method == "GET" && path == "/bcf/2.1/current-user") return new JObject { ["id"] = user, ["name"] = m_users[user] };
            if (parts[0] != "projects") throw new HttpError(404, path);
            if (parts.Length == 1)
                return new JArray(m_projects.Where(p => p.Roles.ContainsKey(user)).Select(p => new JObject
                {
                    ["project_id"] = p.Id,
                    ["name"] = p.Name,
                    ["authorization"] = new JObject { ["project_actions"] = new JArray(ProjectActions(p.Roles[user])) },
                }));
            var project = m_projects.Find(p => p.Id == parts[1] && p.Roles.ContainsKey(user)) ?? throw new HttpError(404, "no project " + parts[1]);
            string role = project.Roles[user];
            if (parts.Length == 3 && parts[2] == "extensions" && method == "GET")
            {
                var extensions = (JObject)s_valueLists.DeepClone();
                extensions["user_id_type"] = new JArray(project.Roles.Keys);
                extensions["project_actions"] = new JArray(ProjectActions(role));
                extensions["topic_actions"] = new JArray(TopicActions(role));
                extensions["comment_actions"] = new JArray(role == "viewer" ? new string[0] : new[] { "update" });
                return extensions;
            }
            if (parts.Length == 3 && parts[2] == "ids-specification-sets" && method == "GET")
                return project.IDSSpecificationSets;
            if (parts.Length == 3 && parts[2] == "features" && method == "GET")
                return new JArray(project.IDSSpecificationSets.Count > 0 ? new[] { "featureIDSEditor" } : new string[0]);
            if (parts.Length == 3 && parts[2] == "users" && method == "GET")
                return new JArray(project.Roles.Select(r => new JObject { ["id"] = r.Key, ["name"] = m_users[r.Key], ["role"] = r.Value }));
            if (parts.Length < 3 || parts[2] != "topics") throw new HttpError(404, path);
            return Topics(request, project, user, role, parts);
        }

        private JObject Token(NameValueCollection form)
        {
            string email, grant = form["grant_type"];
            var store = grant == "authorization_code" ? m_codes : grant == "refresh_token" ? m_refreshTokens : null;
            string key = grant == "authorization_code" ? form["code"] : form["refresh_token"];
            if (store == null || key == null || !store.TryGetValue(key, out email)) throw new HttpError(400, "invalid_grant");
            // Codes and refresh tokens are good for one use; the answer brings a new refresh token.
            store.Remove(key);
            string access = NewToken(), refresh = NewToken();
            m_accessTokens[access] = email;
            m_refreshTokens[refresh] = email;
            // The answer says the token expires in 3600 seconds, yet access tokens stay in
            // m_accessTokens until the process ends and their age is never checked, so a token
            // does not expire here as OAuth2 intends.
            return new JObject { ["access_token"] = access, ["token_type"] = "bearer", ["expires_in"] = 3600, ["refresh_token"] = refresh };
        }

        // ---------------------------------------------------------------- rights by role
        private static string[] ProjectActions(string role) =>
            role == "project_leader" ? new[] { "update", "createTopic", "createDocument" } : role == "editor" ? new[] { "createTopic" } : new string[0];

        private static string[] TopicActions(string role) =>
            role == "project_leader" || role == "editor" ? new[] { "update", "createComment", "createViewpoint" }
            : role == "reviewer" ? new[] { "createComment", "createViewpoint" } : new string[0];

        private static void Require(string role, string action)
        {
            if (!TopicActions(role).Contains(action)) throw new HttpError(403, "role " + role + " may not " + action);
        }

        private static JObject WithAuthorization(JObject topic, string role)
        {
            var copy = (JObject)topic.DeepClone();
            var actions = TopicActions(role);
            copy["authorization"] = new JObject
            {
                ["topic_actions"] = new JArray(actions),
                ["topic_status"] = actions.Contains("update") ? s_valueLists["topic_status"].DeepClone() : new JArray(),
            };
            return copy;
        }

        // ---------------------------------------------------------------- topics, comments, viewpoints
        private object Topics(HttpListenerRequest request, Project project, string user, string role, string[] parts)
        {
            string method = request.HttpMethod;
            if (parts.Length == 3)
            {
                if (method == "GET")
                {
                    // Only $filter is read from the query; other topic-list options of the BCF
                    // API, such as $orderby, are ignored, and topics come back in the order they
                    // were created.
                    var filter = Filter(request.QueryString["$filter"]);
                    return new JArray(project.Topics.Where(filter).Select(t => WithAuthorization(t, role)));
                }
                if (method != "POST") throw new HttpError(405, method);
                if (!ProjectActions(role).Contains("createTopic")) throw new HttpError(403, "role " + role + " may not create topics");
                var body = (JObject)Body(request);
                string guid = (string)body["guid"] ?? Guid.NewGuid().ToString();
                if (project.Topics.Exists(t => (string)t["guid"] == guid)) throw new HttpError(409, "topic " + guid + " exists");
                var topic = new JObject { ["guid"] = guid, ["index"] = project.NextIndex++, ["creation_date"] = Now(), ["creation_author"] = user, ["modified_date"] = null, ["modified_author"] = null };
                SetFields(topic, body);
                project.Topics.Add(topic);
                project.Comments[guid] = new List<JObject>();
                project.ViewPoints[guid] = new List<JObject>();
                return WithAuthorization(topic, role);
            }
            var found = project.Topics.Find(t => (string)t["guid"] == parts[3]) ?? throw new HttpError(404, "no topic " + parts[3]);
            string topicGuid = (string)found["guid"];
            if (parts.Length == 4)
            {
                switch (method)
                {
                    case "GET": return WithAuthorization(found, role);
                    case "PUT":
                        Require(role, "update");
                        SetFields(found, (JObject)Body(request));
                        found["modified_date"] = Now();
                        found["modified_author"] = user;
                        return WithAuthorization(found, role);
                    case "DELETE":
                        if (role != "project_leader") throw new HttpError(403, "only project leaders delete topics");
                        project.Topics.Remove(found);
                        return null;
                }
                throw new HttpError(405, method);
            }
            if (parts[4] == "comments") return Comments(request, project.Comments[topicGuid], topicGuid, user, role, parts);
            if (parts[4] == "viewpoints") return ViewPoints(request, project.ViewPoints[topicGuid], role, parts);
            throw new HttpError(404, parts[4]);
        }

        /// <summary>Checks the topic's values against the value lists and takes them.</summary>
        private static void SetFields(JObject topic, JObject body)
        {
            if (string.IsNullOrWhiteSpace((string)body["title"])) throw new HttpError(400, "title is mandatory");
            foreach (var list in new[] { "topic_type", "topic_status", "priority", "stage" })
            {
                string value = (string)body[list];
                if (value != null && !s_valueLists[list].Any(v => (string)v == value)) throw new HttpError(400, list + " '" + value + "' is not in the project's list");
            }
            foreach (var label in body["labels"] ?? new JArray())
                if (!s_valueLists["topic_label"].Any(v => (string)v == (string)label)) throw new HttpError(400, "label '" + label + "' is not in the project's list");
            // Every listed field is replaced with the body's value, so a field left out of a PUT
            // body becomes null instead of keeping its old value.
            foreach (string field in s_topicFields) topic[field] = body[field]?.DeepClone();
        }

        /// <summary>
        /// The $filter subset the core sends: comparisons "field eq 'value'", joined by "or"
        /// inside parentheses and by "and" between them.
        /// </summary>
        private static Func<JObject, bool> Filter(string filter)
        {
            if (string.IsNullOrWhiteSpace(filter)) return t => true;
            // Splitting on " and " and " or " without parsing means a quoted value that contains
            // either word, or brackets nested deeper than one level, breaks the terms apart and
            // can give a 400 or a wrong match, unlike a full OData parser.
            var all = filter.Split(new[] { " and " }, StringSplitOptions.None).Select(group =>
                group.Trim().TrimStart('(').TrimEnd(')').Split(new[] { " or " }, StringSplitOptions.None).Select(term =>
                {
                    int eq = term.IndexOf(" eq ", StringComparison.Ordinal);
                    if (eq < 0) throw new HttpError(400, "unsupported $filter term: " + term);
                    string field = term.Substring(0, eq).Trim(), value = term.Substring(eq + 4).Trim();
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                    return new KeyValuePair<string, string>(field, value);
                }).ToList()).ToList();
            // Matching ignores case and compares a field's string value, so a list field such as
            // labels gives null under the string cast and never equals a value; a server with full
            // OData would match inside such lists.
            return t => all.All(any => any.Any(term => string.Equals((string)t[term.Key], term.Value, StringComparison.OrdinalIgnoreCase)));
        }

        private object Comments(HttpListenerRequest request, List<JObject> comments, string topicGuid, string user, string role, string[] parts)
        {
            string method = request.HttpMethod;
            if (parts.Length == 5)
            {
                if (method == "GET") return new JArray(comments);
                if (method != "POST") throw new HttpError(405, method);
                Require(role, "createComment");
                var body = Body(request);
                var comment = new JObject
                {
                    ["guid"] = (string)body["guid"] ?? Guid.NewGuid().ToString(),
                    ["date"] = Now(),
                    ["author"] = user,
                    ["comment"] = (string)body["comment"] ?? string.Empty,
                    ["topic_guid"] = topicGuid,
                    ["viewpoint_guid"] = body["viewpoint_guid"]?.DeepClone(),
                };
                comments.Add(comment);
                return comment;
            }
            var found = comments.Find(c => (string)c["guid"] == parts[5]) ?? throw new HttpError(404, "no comment " + parts[5]);
            if (method == "GET") return found;
            // Comments are changed or removed by their author or a project leader.
            if (role == "viewer" || (role != "project_leader" && !string.Equals((string)found["author"], user, StringComparison.OrdinalIgnoreCase)))
                throw new HttpError(403, "not the author of comment " + parts[5]);
            if (method == "DELETE")
            {
                comments.Remove(found);
                return null;
            }
            if (method != "PUT") throw new HttpError(405, method);
            var change = Body(request);
            found["comment"] = (string)change["comment"] ?? string.Empty;
            found["viewpoint_guid"] = change["viewpoint_guid"]?.DeepClone();
            found["modified_date"] = Now();
            found["modified_author"] = user;
            return found;
        }

        private object ViewPoints(HttpListenerRequest request, List<JObject> viewPoints, string role, string[] parts)
        {
            string method = request.HttpMethod;
            if (parts.Length == 5)
            {
                if (method == "GET") return new JArray(viewPoints);
                if (method != "POST") throw new HttpError(405, method);
                Require(role, "createViewpoint");
                var viewPoint = (JObject)Body(request);
                // Apart from guid and snapshot, the viewpoint body is stored and returned exactly
                // as sent, with none of its fields checked against the BCF viewpoint schema.
                viewPoint["guid"] = (string)viewPoint["guid"] ?? Guid.NewGuid().ToString();
                var snapshot = viewPoint["snapshot"];
                if (snapshot is JObject)
                {
                    // The image is kept apart and served by .../snapshot; the viewpoint names its type.
                    m_snapshots[(string)viewPoint["guid"]] = Convert.FromBase64String((string)snapshot["snapshot_data"]);
                    viewPoint["snapshot"] = new JObject { ["snapshot_type"] = snapshot["snapshot_type"] };
                }
                viewPoints.Add(viewPoint);
                return viewPoint;
            }
            var found = viewPoints.Find(v => (string)v["guid"] == parts[5]) ?? throw new HttpError(404, "no viewpoint " + parts[5]);
            string guid = (string)found["guid"];
            if (parts.Length == 7 && parts[6] == "snapshot" && method == "GET")
                return m_snapshots.TryGetValue(guid, out var image) ? image : throw new HttpError(404, "viewpoint " + guid + " has no snapshot");
            if (parts.Length != 6) throw new HttpError(404, parts[6]);
            if (method == "GET") return found;
            if (method != "DELETE") throw new HttpError(405, method);
            Require(role, "update");
            viewPoints.Remove(found);
            m_snapshots.Remove(guid);
            return null;
        }
    }
}
