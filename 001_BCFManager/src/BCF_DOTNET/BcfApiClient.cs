/*
 * Connects to a BCF server, signs in, and translates between the server's JSON and the in-memory
 * issue model. Open builds one HttpClient and tries each candidate base address from Candidates
 * against /bcf/versions, returning a client for the first address that answers with version 2.1.
 * SignIn then reads the OAuth2 endpoints from /auth and stores an access token and a refresh
 * token. Every request goes through Call, which blocks on the async HTTP call, adds the bearer
 * token when asked, and turns transport failures and error statuses into BC_Exceptions. Send
 * parses answers as JSON, and the static helpers map topics, comments, viewpoints and IDS
 * specifications to and from JObjects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BCF_DOTNET
{
    /// <summary>
    /// The core's link to a BCF server ("space"), speaking the BCF REST API 2.1 with an OAuth2
    /// bearer token. The space is what the user typed: a host, host:port or a URL; without a
    /// scheme https is tried first, then http. Topics, comments and viewpoints are mapped to and
    /// from the model here. HTTP failures become BC_Exceptions or issue errors (see Code).
    /// </summary>
    internal class BcfApiClient
    {
        // Exception codes of the connect path, as Globals.Handle__BC_Exception reads them.
        internal const BC_MessageCode AuthenticationFailed = (BC_MessageCode)3, InvalidToken = (BC_MessageCode)29, InvalidServer = (BC_MessageCode)61;
        /// <summary>
        /// Topic statuses in index order: an issue's m_status is an index into this array both when
        /// writing and when reading.
        /// </summary>
        internal static readonly string[] s_status = { "Active", "Resolved", "Closed" };

        /// <summary>
        /// One client serves every candidate tried in Open and every later call.
        /// </summary>
        private readonly HttpClient m_http;
        /// <summary>
        /// m_base is the address that answered; m_api adds the BCF 2.1 path that Get, Send and
        /// GetBytes prefix to their relative paths.
        /// </summary>
        internal readonly string m_base, m_api;
        /// <summary>
        /// The access token is set by SignIn and sent as the bearer on authenticated calls. The
        /// refresh token stays empty when the server returns none.
        /// </summary>
        internal string m_accessToken, m_refreshToken = string.Empty;

        private BcfApiClient(HttpClient http, string baseUrl)
        {
            m_http = http;
            m_base = baseUrl;
            m_api = baseUrl + "/bcf/2.1";
        }

        /// <summary>An HTTP client that goes through the manager's proxy when one is set.</summary>
        internal static HttpClient CreateHttp(BC_ProjectManager manager)
        {
            var handler = new HttpClientHandler();
            if (!string.IsNullOrEmpty(manager.m_proxyServer))
            {
                // A proxy user is optional: credentials are attached only when one is set.
                var proxy = new WebProxy(manager.m_proxyServer, (int)manager.m_proxyPort);
                if (!string.IsNullOrEmpty(manager.m_proxyUser)) proxy.Credentials = new NetworkCredential(manager.m_proxyUser, manager.m_proxyPassword);
                handler.Proxy = proxy;
            }
            // A request running longer than 30 seconds fails inside SendAsync, and Call reports
            // that as a connection error.
            return new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
        }

        /// <summary>The space's base addresses to try, in order.</summary>
        internal static IEnumerable<string> Candidates(string space)
        {
            space = (space ?? string.Empty).Trim().TrimEnd('/');
            if (space.Length == 0) yield break;
            if (space.Contains("://")) yield return space;
            else
            {
                yield return "https://" + space;
                yield return "http://" + space;
            }
        }

        /// <summary>
        /// Finds the space's BCF API: the first candidate address whose /bcf/versions answers.
        /// Throws 2 when none answers, 61 when the server offers no BCF API 2.1.
        /// </summary>
        internal static BcfApiClient Open(BC_ProjectManager manager, string space)
        {
            var http = CreateHttp(manager);
            Exception last = null;
            foreach (string candidate in Candidates(space))
            {
                var client = new BcfApiClient(http, candidate);
                JToken versions;
                // The versions endpoint lies outside /bcf/2.1 and needs no token, so it is fetched
                // on the full address without authorization.
                try { versions = client.GetPlain(candidate + "/bcf/versions"); }
                catch (BC_Exception e)
                {
                    // A proxy refusing the credentials ends the search; a server that answers
                    // with an error is no BCF server.
                    if (e.Code == AuthenticationFailed) throw;
                    if (e.Code != BC_MessageCode.messageCodeConnectionError) throw new BC_Exception(InvalidServer, space + " is no BCF server", e);
                    // The last connection failure is kept as the inner exception if no candidate
                    // answers.
                    last = e;
                    continue;
                }
                // The answer must hold a versions array with an entry whose version_id is exactly
                // "2.1". An empty body gives null here, and comparing with true treats that like a
                // missing entry.
                if (versions?["versions"]?.Any(v => (string)v["version_id"] == "2.1") != true)
                    throw new BC_Exception(InvalidServer, space + " offers no BCF API 2.1");
                return client;
            }
            throw new BC_Exception(BC_MessageCode.messageCodeConnectionError, "cannot reach " + space, last);
        }

        /// <summary>
        /// Gets a token: from the refresh token when there is one (29 when the server refuses
        /// it), else by signing in as the given e-mail (3 when the server knows no such user).
        /// The sign-in web view is not here: the server's sign-in hands out the code for a known
        /// e-mail.
        /// </summary>
        internal void SignIn(string refreshToken, string email)
        {
            // /auth is read without a token, since none exists yet; it names the token URL and the
            // authorization URL.
            var auth = Send(HttpMethod.Get, m_api + "/auth", null, false);
            string tokenUrl = (string)auth["oauth2_token_url"];
            var form = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(refreshToken))
            {
                // A stored refresh token is preferred, so no e-mail is needed for a repeat
                // sign-in.
                form["grant_type"] = "refresh_token";
                form["refresh_token"] = refreshToken;
            }
            else
            {
                // With neither a refresh token nor an e-mail, this fails before any sign-in
                // request is sent.
                if (string.IsNullOrEmpty(email)) throw new BC_Exception(AuthenticationFailed, "no user to sign in");
                JToken code;
                // The when filter lets connection errors pass unchanged, so a network outage is
                // not reported as a refused sign-in.
                try { code = Post((string)auth["oauth2_auth_url"], new Dictionary<string, string> { ["response_type"] = "code", ["login_hint"] = email }); }
                catch (BC_Exception e) when (e.Code != BC_MessageCode.messageCodeConnectionError) { throw new BC_Exception(AuthenticationFailed, "sign-in refused for " + email, e); }
                form["grant_type"] = "authorization_code";
                // The code returned for the e-mail is exchanged for tokens at the token URL below.
                form["code"] = (string)code["code"];
            }
            JToken token;
            // Both grants end here, and a refused exchange gives InvalidToken whichever grant was
            // used.
            try { token = Post(tokenUrl, form); }
            catch (BC_Exception e) when (e.Code != BC_MessageCode.messageCodeConnectionError) { throw new BC_Exception(InvalidToken, "token refused", e); }
            m_accessToken = (string)token["access_token"];
            // Without refresh_token in the answer the stored refresh token becomes empty, so the
            // next SignIn falls back to the e-mail.
            m_refreshToken = (string)token["refresh_token"] ?? string.Empty;
        }

        /// <summary>
        /// Form-encoded and sent without a token, as the OAuth2 endpoints are called before one
        /// exists.
        /// </summary>
        private JToken Post(string url, Dictionary<string, string> form) => Send(HttpMethod.Post, url, new FormUrlEncodedContent(form), false);

        /// <summary>
        /// GetPlain takes a full URL and sends no token; Get and Send take a path under m_api and
        /// send the bearer token, with Send writing its body as compact UTF-8 JSON.
        /// </summary>
        internal JToken GetPlain(string url) => Send(HttpMethod.Get, url, null, false);
        internal JToken Get(string path) => Send(HttpMethod.Get, m_api + path, null, true);
        internal JToken Send(HttpMethod method, string path, JToken body) =>
            Send(method, m_api + path, body == null ? null : new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json"), true);

        internal byte[] GetBytes(string path)
        {
            var response = Call(HttpMethod.Get, m_api + path, null, true);
            // Returns the raw body unparsed, for answers that are not JSON.
            return response.Content.ReadAsByteArrayAsync().Result;
        }

        private JToken Send(HttpMethod method, string url, HttpContent content, bool auth)
        {
            string text = Call(method, url, content, auth).Content.ReadAsStringAsync().Result;
            // Empty or whitespace-only bodies, such as answers with no content, return null rather
            // than failing to parse.
            if (string.IsNullOrWhiteSpace(text)) return null;
            try
            {
                // DateParseHandling.None keeps date fields as strings, so Date(JToken) parses them
                // itself and m_serverModified keeps the server's exact text.
                using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
                    return JToken.Load(reader);
            }
            catch (JsonException e)
            {
                // A body that is not JSON becomes a general error naming the URL.
                throw new BC_Exception(BC_MessageCode.messageCodeGeneralError, url + ": not a JSON answer", e);
            }
        }

        /// <summary>
        /// One request. A transport failure throws 2; an HTTP error throws the message code that
        /// Code gives for its status.
        /// </summary>
        private HttpResponseMessage Call(HttpMethod method, string url, HttpContent content, bool auth)
        {
            var request = new HttpRequestMessage(method, url) { Content = content };
            if (auth) request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", m_accessToken);
            HttpResponseMessage response;
            // .Result blocks the calling thread. Failures come wrapped in AggregateException, so
            // the message is taken from the inner exception when there is one.
            try { response = m_http.SendAsync(request).Result; }
            catch (Exception e)
            {
                throw new BC_Exception(BC_MessageCode.messageCodeConnectionError, method + " " + url + ": " + (e.InnerException ?? e).Message, e);
            }
            if (!response.IsSuccessStatusCode)
                throw new BC_Exception(Code(response.StatusCode), method + " " + url + ": " + (int)response.StatusCode + " " + response.Content.ReadAsStringAsync().Result);
            return response;
        }

        /// <summary>
        /// Example: 401 gives InvalidToken, 404 gives messageCodeIssueRetrieveFailed, and any
        /// unlisted status such as 500 falls through to messageCodePublishFailedGeneral.
        /// </summary>
        internal static BC_MessageCode Code(HttpStatusCode status)
        {
            switch (status)
            {
                case HttpStatusCode.Unauthorized: return InvalidToken;
                case HttpStatusCode.Forbidden: return BC_MessageCode.messageCodeAccessDenied;
                case HttpStatusCode.NotFound: return BC_MessageCode.messageCodeIssueRetrieveFailed;
                case HttpStatusCode.ProxyAuthenticationRequired: return AuthenticationFailed;
                default: return BC_MessageCode.messageCodePublishFailedGeneral;
            }
        }

        // ---------------------------------------------------------------- JSON <-> model
        internal static string Date(DateTime time) => time.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

        internal static DateTime? Date(JToken token)
        {
            string text = (string)token;
            DateTime time;
            // Null or unparsable text gives null. Text without an offset is taken as UTC, and text
            // with an offset is converted to UTC.
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out time) ? time : (DateTime?)null;
        }

        /// <summary>
        /// Gives null for an index past the list or for an empty label, so the field is written as
        /// JSON null; in the labels array such entries are dropped.
        /// </summary>
        private static string Label(List<BC_Enumeration> list, uint index) => index < list.Count && list[(int)index].GetLabel().Length > 0 ? list[(int)index].GetLabel() : null;

        /// <summary>
        /// An absent token gives an empty list, so callers can loop without a null check.
        /// </summary>
        internal static List<string> Strings(JToken token) => token == null ? new List<string>() : token.Select(t => (string)t).ToList();

        /// <summary>The topic as the server takes it (POST/PUT).</summary>
        internal static JObject Topic(BC_Issue issue)
        {
            // Enumerated fields are written as labels from the project's lists, not as indices.
            // m_status is clamped to 2, so a status of 5 is sent as Closed; an empty owner or an
            // unset deadline is sent as null.
            var project = issue.m_project;
            return new JObject
            {
                ["guid"] = issue.m_guid,
                ["topic_type"] = Label(project.m_types, issue.m_type),
                ["topic_status"] = s_status[Math.Min(issue.m_status, 2)],
                ["title"] = issue.m_title,
                ["priority"] = Label(project.m_priorities, issue.m_priority),
                ["labels"] = new JArray(issue.m_labels.Select(l => Label(project.m_labels, l)).Where(l => l != null)),
                ["assigned_to"] = string.IsNullOrEmpty(issue.m_owner) ? null : issue.m_owner,
                ["stage"] = Label(project.m_milestones, issue.m_milestone),
                ["description"] = issue.m_description,
                ["due_date"] = issue.m_deadline.HasValue ? Date(issue.m_deadline.Value) : null,
                ["notified_users"] = new JArray(issue.m_notified.Select(u => u.GetGuid())),
                ["favorites"] = new JArray(issue.m_favorites),
                ["approvers"] = new JArray(issue.m_approvers.Select(a => new JObject { ["user_id"] = a.m_pUser.GetGuid(), ["status"] = (int)a.m_status })),
            };
        }

        /// <summary>Takes a topic as the server sends it into the issue.</summary>
        internal static void ReadTopic(BC_Issue issue, JToken topic)
        {
            var project = issue.m_project;
            // The server's guid replaces the issue's own.
            issue.m_guid = (string)topic["guid"];
            // A topic without an index is given int.MaxValue.
            issue.m_index = (int?)topic["index"] ?? int.MaxValue;
            issue.m_title = (string)topic["title"] ?? string.Empty;
            issue.m_description = (string)topic["description"] ?? string.Empty;
            issue.m_type = BC_Project.IndexOf(project.m_types, (string)topic["topic_type"]);
            // Statuses match ignoring case. An unknown or missing status gives -1, which Math.Max
            // turns into 0, Active.
            int status = Array.FindIndex(s_status, s => string.Equals(s, (string)topic["topic_status"], StringComparison.OrdinalIgnoreCase));
            issue.m_status = (uint)Math.Max(0, status);
            issue.m_priority = BC_Project.IndexOf(project.m_priorities, (string)topic["priority"]);
            issue.m_milestone = BC_Project.IndexOf(project.m_milestones, (string)topic["stage"]);
            // Each list is cleared before it is refilled, so rereading a topic replaces its
            // entries instead of appending.
            issue.m_labels.Clear();
            foreach (string label in Strings(topic["labels"])) issue.m_labels.Add(BC_Project.IndexOf(project.m_labels, label));
            // A missing or unparsable creation date falls back to the current UTC time, while the
            // modified and due dates stay null.
            issue.m_createdOn = Date(topic["creation_date"]) ?? DateTime.UtcNow;
            issue.m_creator = (string)topic["creation_author"] ?? string.Empty;
            issue.m_modifiedOn = Date(topic["modified_date"]);
            issue.m_modifier = (string)topic["modified_author"] ?? string.Empty;
            issue.m_owner = (string)topic["assigned_to"] ?? string.Empty;
            issue.m_deadline = Date(topic["due_date"]);
            // The raw modified_date text is kept beside the parsed value.
            issue.m_serverModified = (string)topic["modified_date"];
            issue.m_notified.Clear();
            // Users are registered with the project by id, and the same id is passed as the second
            // AddUser argument.
            foreach (string user in Strings(topic["notified_users"])) issue.m_notified.Add(project.AddUser(user, user));
            issue.m_favorites.Clear();
            issue.m_favorites.AddRange((topic["favorites"] ?? new JArray()).Select(f => (uint)f));
            issue.m_approvers.Clear();
            // Each approver's numeric status is cast straight to BC_ApprovalStatus.
            foreach (var approver in topic["approvers"] ?? new JArray())
                issue.m_approvers.Add(new BC_Approver(project.AddUser((string)approver["user_id"], (string)approver["user_id"])) { m_status = (BC_ApprovalStatus)(int)approver["status"] });
            // Without an authorization block, both permission lists come back empty.
            var authorization = topic["authorization"];
            issue.m_topicActions = Strings(authorization?["topic_actions"]);
            issue.m_topicStatus = Strings(authorization?["topic_status"]);
        }

        /// <summary>
        /// An IDS specification set as the server sends it: id, title and specifications with name,
        /// description, applicability and requirements; a facet has type (entity, attribute,
        /// property, classification, material, partOf), name, qualifier and values.
        /// </summary>
        internal static BC_IDSSpecificationSet ReadIDSSpecificationSet(JToken json)
        {
            // The id is cast to long, so a set without an id cannot be read.
            var set = new BC_IDSSpecificationSet { m_id = (long)json["id"], m_title = (string)json["title"] ?? string.Empty };
            // Missing specification, applicability or requirement arrays are read as empty.
            foreach (var s in json["specifications"] ?? new JArray())
            {
                var specification = new BC_IDSSpecification { m_name = (string)s["name"] ?? string.Empty, m_description = (string)s["description"] ?? string.Empty };
                specification.m_applicability.AddRange((s["applicability"] ?? new JArray()).Select(ReadIDSFacet));
                specification.m_requirements.AddRange((s["requirements"] ?? new JArray()).Select(ReadIDSFacet));
                set.m_specifications.Add(specification);
            }
            return set;
        }

        /// <summary>
        /// The facet type is matched to the BC_IDSFacetType member named "facet" plus the server's
        /// type, ignoring case. A type with no such member makes Enum.Parse throw
        /// ArgumentException.
        /// </summary>
        private static BC_IDSFacet ReadIDSFacet(JToken json)
        {
            var facet = new BC_IDSFacet
            {
                m_type = (BC_IDSFacetType)Enum.Parse(typeof(BC_IDSFacetType), "facet" + (string)json["type"], true),
                m_name = (string)json["name"] ?? string.Empty,
                m_qualifier = (string)json["qualifier"] ?? string.Empty,
            };
            facet.m_values.AddRange(Strings(json["values"]));
            return facet;
        }

        /// <summary>
        /// Only the guid, text and viewpoint link are sent; an empty viewpoint link is sent as
        /// null.
        /// </summary>
        internal static JObject Comment(BC_Comment comment) => new JObject
        {
            ["guid"] = comment.m_guid,
            ["comment"] = comment.m_text,
            ["viewpoint_guid"] = string.IsNullOrEmpty(comment.m_viewPointGuid) ? null : comment.m_viewPointGuid,
        };

        /// <summary>
        /// A missing date falls back to the current UTC time. A missing viewpoint guid becomes
        /// empty, which Comment treats as no link, while a missing modifier stays null.
        /// </summary>
        internal static BC_Comment ReadComment(BC_Issue issue, JToken c) => new BC_Comment(issue, (string)c["guid"])
        {
            m_text = (string)c["comment"] ?? string.Empty,
            m_author = (string)c["author"] ?? string.Empty,
            m_date = Date(c["date"]) ?? DateTime.UtcNow,
            m_modifiedOn = Date(c["modified_date"]),
            m_modifier = (string)c["modified_author"],
            m_viewPointGuid = (string)c["viewpoint_guid"] ?? string.Empty,
        };

        private static JObject Point(BC_3DPoint p) => new JObject { ["x"] = p.GetX(), ["y"] = p.GetY(), ["z"] = p.GetZ() };
        private static BC_3DPoint Point(JToken p) => new BC_3DPoint((double)p["x"], (double)p["y"], (double)p["z"]);
        /// <summary>
        /// Carries only identity fields; selection, visibility and colour are expressed by which
        /// list the component is placed in.
        /// </summary>
        private static JObject Component(BC_ViewPoint.ComponentData c) => new JObject { ["ifc_guid"] = c.IfcGuid, ["originating_system"] = c.OriginatingSystem, ["authoring_tool_id"] = c.AuthoringToolId };

        /// <summary>A viewpoint as BCF API 2.1 posts it: cameras, components, clipping planes, snapshot.</summary>
        internal static JObject ViewPoint(BC_ViewPoint v)
        {
            var json = new JObject { ["guid"] = v.m_guid };
            // Only projection types 1 and 2 write a camera; other types send the viewpoint without
            // one.
            if (v.m_projectionType == 1)
                json["orthogonal_camera"] = new JObject { ["camera_view_point"] = Point(v.m_orthoViewPoint), ["camera_direction"] = Point(v.m_orthoDirection), ["camera_up_vector"] = Point(v.m_orthoUp), ["view_to_world_scale"] = v.m_orthoScale };
            if (v.m_projectionType == 2)
                json["perspective_camera"] = new JObject { ["camera_view_point"] = Point(v.m_perspViewPoint), ["camera_direction"] = Point(v.m_perspDirection), ["camera_up_vector"] = Point(v.m_perspUp), ["field_of_view"] = v.m_perspFieldOfView };
            // Clipping planes are written in list order.
            json["clipping_planes"] = new JArray(v.m_clippingPlanes.Select(p => new JObject { ["location"] = Point(p.GetLocation()), ["direction"] = Point(p.GetDirection()) }));
            // Visibility as a default with exceptions: the default is what most components have.
            bool defaultVisible = v.m_components.Count(c => c.Visible) * 2 >= v.m_components.Count;
            // Coloring groups components by their exact colour string and leaves uncoloured ones
            // out.
            json["components"] = new JObject
            {
                ["selection"] = new JArray(v.m_components.Where(c => c.Selected).Select(Component)),
                ["visibility"] = new JObject { ["default_visibility"] = defaultVisible, ["exceptions"] = new JArray(v.m_components.Where(c => c.Visible != defaultVisible).Select(Component)) },
                ["coloring"] = new JArray(v.m_components.Where(c => c.Color.Length > 0).GroupBy(c => c.Color).Select(g => new JObject { ["color"] = g.Key, ["components"] = new JArray(g.Select(Component)) })),
            };
            if (v.m_snapShot.HasImage())
                json["snapshot"] = new JObject { ["snapshot_type"] = "png", ["snapshot_data"] = Convert.ToBase64String(v.m_snapShot.m_image) };
            return json;
        }

        internal static BC_ViewPoint ReadViewPoint(BC_Issue issue, JToken json)
        {
            var v = new BC_ViewPoint(issue, (string)json["guid"]);
            var ortho = json["orthogonal_camera"];
            // The type check skips a camera sent as JSON null.
            if (ortho != null && ortho.Type == JTokenType.Object)
            {
                v.m_projectionType = 1;
                v.m_orthoViewPoint = Point(ortho["camera_view_point"]); v.m_orthoDirection = Point(ortho["camera_direction"]); v.m_orthoUp = Point(ortho["camera_up_vector"]);
                v.m_orthoScale = (double)ortho["view_to_world_scale"];
            }
            var persp = json["perspective_camera"];
            // When both cameras are present, the perspective one is read last and leaves the
            // projection type at 2.
            if (persp != null && persp.Type == JTokenType.Object)
            {
                v.m_projectionType = 2;
                v.m_perspViewPoint = Point(persp["camera_view_point"]); v.m_perspDirection = Point(persp["camera_direction"]); v.m_perspUp = Point(persp["camera_up_vector"]);
                v.m_perspFieldOfView = (double)persp["field_of_view"];
            }
            foreach (var p in json["clipping_planes"] ?? new JArray())
                v.m_clippingPlanes.Add(new BC_ClippingPlane(Point(p["location"]), Point(p["direction"])));
            var components = json["components"];
            // With no components or no default given, components start visible.
            bool defaultVisible = (bool?)components?["visibility"]?["default_visibility"] ?? true;
            var byGuid = new Dictionary<string, BC_ViewPoint.ComponentData>();
            // Records are merged by ifc_guid, so a component listed under selection, exceptions
            // and coloring becomes one record. A missing guid keys as the empty string, and the
            // originating system and tool id come from its first listing.
            Func<JToken, BC_ViewPoint.ComponentData> get = c =>
            {
                string guid = (string)c["ifc_guid"] ?? string.Empty;
                BC_ViewPoint.ComponentData data;
                if (!byGuid.TryGetValue(guid, out data))
                {
                    byGuid[guid] = data = new BC_ViewPoint.ComponentData { IfcGuid = guid, Visible = defaultVisible, OriginatingSystem = (string)c["originating_system"], AuthoringToolId = (string)c["authoring_tool_id"] };
                    v.m_components.Add(data);
                }
                return data;
            };
            foreach (var c in components?["selection"] ?? new JArray()) get(c).Selected = true;
            // Exceptions take the opposite of the default, matching how ViewPoint writes them.
            foreach (var c in components?["visibility"]?["exceptions"] ?? new JArray()) get(c).Visible = !defaultVisible;
            foreach (var color in components?["coloring"] ?? new JArray())
                foreach (var c in color["components"] ?? new JArray()) get(c).Color = (string)color["color"] ?? string.Empty;
            return v;
        }
    }
}
