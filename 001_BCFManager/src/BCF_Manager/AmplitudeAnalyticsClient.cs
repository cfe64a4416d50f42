/*
 * Sends a single start and a single end session event per process to Amplitude, and only while the
 * user allows statistics tracking. SendStartSession stamps the session id and resets the event
 * counter. SendEventAsync then reads user, app, locale and OS values, BuildPayload writes the JSON
 * by hand through Q and EscapeJsonString, and a background task posts it with a client from
 * CreateHttpClient. SendEndSession runs only after a start has been sent in the same process. The
 * static flags, session id and counter are shared by both calls, so start must come first.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;   // HttpClient + HttpClientHandler
using System.Text;
using System.Threading.Tasks;

namespace BCF_Manager
{
    /// <summary>
    /// Minimal Amplitude HTTP V2 client used for session analytics.
    /// - Sends start_session once per process.
    /// - Sends end_session once per process, after a start_session.
    /// - Quick timeout so UI never blocks long (send is fire-and-forget; end waits up to 5 seconds).
    /// </summary>
    public static class AmplitudeAnalyticsClient
    {
        /// <summary>
        /// Amplitude HTTP V2 endpoint for EU project.
        /// </summary>
        private const string AmplitudeEndpoint = "https://api.eu.amplitude.com/2/httpapi";

        // Session state
        private static bool _sessionStartSent = false;
        /// <summary>
        /// Each flag is set before anything is posted, so a repeated call returns early even if the
        /// first post failed.
        /// </summary>
        private static bool _sessionEndSent = false;
        /// <summary>
        /// Unix time in milliseconds taken at start; both events carry it, so they fall into one
        /// session.
        /// </summary>
        private static long _sessionId = 0L;
        /// <summary>
        /// Reset to 0 on start and pre-incremented per send, so start_session gets event_id 1 and
        /// end_session gets 2.
        /// </summary>
        private static int _eventId = 0;

        /// <summary>
        /// Send session start event (fire-and-forget, non-blocking).
        /// Uses event_type "start_session" with app properties.
        /// </summary>
        public static void SendStartSession(string hostAppName, string hostAppVersion)
        {
            // When tracking is off, no flag changes, so a later call can still open a session if
            // the setting is switched on.
            if (!Globals.bAllowStatisticsTracking)
                return;

            if (_sessionStartSent) return;
            _sessionStartSent = true;

            _sessionId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            _eventId = 0;

            // The returned task is dropped, so the caller continues at once and any error stays
            // inside the task.
            SendEventAsync("start_session", hostAppName, hostAppVersion); // no await => fire now
        }

        /// <summary>
        /// Send session end event (waits up to 5 seconds, then continues shutdown).
        /// Uses event_type "end_session" with app properties.
        /// </summary>
        public static void SendEndSession(string hostAppName, string hostAppVersion)
        {
            if (!Globals.bAllowStatisticsTracking)
                return;

            // Must follow a session_start in this process
            if (!_sessionStartSent) return;
            if (_sessionEndSent) return;
            _sessionEndSent = true;

            // Wait returns false after five seconds without cancelling the post. The task catches
            // its own exceptions, so network failures do not surface here.
            SendEventAsync("end_session", hostAppName, hostAppVersion).Wait(TimeSpan.FromSeconds(5)); // wait up to 5s on shutdown
        }

        /// <summary>
        /// Core HTTP V2 send using the add-in environment (version, OS, language, etc.).
        /// </summary>
        private static Task SendEventAsync(string eventType, string hostAppName, string hostAppVersion)
        {
            long sessionId = _sessionId;
            // Counter and session id are read on the calling thread before Task.Run, so the
            // payload already holds fixed values.
            int eventId = ++_eventId;

            // A fresh GUID per call is sent as insert_id, which Amplitude uses to drop duplicate
            // events.
            string insertId = Guid.NewGuid().ToString();
            // Holds the user e-mail from the web-service parameters, or empty when they are null;
            // BuildPayload sends it as user_id.
            string shortAddinBuild = Globals.mWS_Params?.User_email ?? string.Empty;
            string appVersion = Globals.sDisplayVersion ?? string.Empty;
            string appLanguage = Globals.sLanguage ?? string.Empty;

            string country;
            try
            {
                // Any exception here yields "Unknown" instead of stopping the send.
                country = RegionInfo.CurrentRegion.TwoLetterISORegionName;
            }
            catch
            {
                country = "Unknown";
            }

            string osVersion = Environment.OSVersion.Version.ToString();
            string language = CultureInfo.CurrentUICulture.Name;

            string payload = BuildPayload(
                eventType,
                sessionId,
                eventId,
                insertId,
                shortAddinBuild,
                country,
                osVersion,
                language,
                appVersion,
                appLanguage,
                hostAppName,
                hostAppVersion
            );

            // Capture proxy info by value so the closure does not read a global later
            bool proxyEnabled = Globals.bProxyEnabled;
            string proxyServer = Globals.sProxyServer;
            int proxyPort = Globals.iProxyPort;
            string proxyUser = Globals.sProxyName;
            string proxyPass = Globals.sProxyPass;

            return Task.Run(async () =>
            {
                try
                {
                    // A new handler and client are built and disposed for each event. The response
                    // is only awaited so that the post finishes before disposal; its content is
                    // never read.
                    using (var client = CreateHttpClient(proxyEnabled, proxyServer, proxyPort, proxyUser, proxyPass))
                    using (var content = new StringContent(payload, Encoding.UTF8, "application/json"))
                    using (var resp = await client.PostAsync(AmplitudeEndpoint, content).ConfigureAwait(false))
                    {
                    }
                }
                catch (Exception)
                {
                    // Ignore analytics errors
                }
            });
        }

        /// <summary>
        /// Create HttpClient with optional proxy configuration.
        /// </summary>
        private static HttpClient CreateHttpClient(bool proxyEnabled, string proxyServer, int proxyPort, string proxyUser, string proxyPass)
        {
            HttpClientHandler handler;

            // A proxy is used only when it is enabled and a server is given. For example, enabled
            // with an empty server falls to the direct branch.
            if (proxyEnabled && !string.IsNullOrEmpty(proxyServer))
            {
                var proxy = new WebProxy(proxyServer, proxyPort);
                // Credentials are attached only when a user name is set; the password may be null.
                if (!string.IsNullOrEmpty(proxyUser))
                {
                    proxy.Credentials = new NetworkCredential(proxyUser, proxyPass);
                }

                handler = new HttpClientHandler
                {
                    Proxy = proxy,
                    UseProxy = true
                };
            }
            else
            {
                // UseProxy false also bypasses any system-wide proxy.
                handler = new HttpClientHandler
                {
                    UseProxy = false
                };
            }

            // A timeout throws inside the task, where the catch swallows it.
            return new HttpClient(handler)
            {
                Timeout = TimeSpan.FromSeconds(5)
            };
        }

        // --- JSON builder helpers ---
        private static string EscapeJsonString(string value)
        {
            // Null becomes an empty string, so Q(null) produces an empty quoted string.
            if (value == null) return string.Empty;

            var sb = new StringBuilder(value.Length);

            foreach (char c in value)
            {
                switch (c)
                {
                    case '\"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Wraps the escaped value in double quotes to form a JSON string literal.
        /// </summary>
        private static string Q(string value) => "\"" + EscapeJsonString(value) + "\"";

        private static string BuildPayload(
            string eventType,
            long sessionId,
            int eventId,
            string insertId,
            string userId,
            string country,
            string osVersion,
            string language,
            string appVersion,
            string appLanguage,
            string hostAppName,
            string hostAppVersion)
        {
            string apiKey;
            try
            {
                // Any failure to obtain the key falls back to an empty string, so the request is
                // still built.
                apiKey = Core_Amplitude.GetAmplitudeApiKey();
            }
            catch
            {
                apiKey = string.Empty;
            }

            string userProps = "{"
                + "\"app_name\":" + Q("JaltaTra BCF Manager") + ","
                + "\"app_version\":" + Q(appVersion) + ","
                + "\"app_language\":" + Q(appLanguage)
                + "}";

            string eventProps = "{"
                + "\"host_app_name\":" + Q(hostAppName) + ","
                + "\"host_app_version\":" + Q(hostAppVersion)
                + "}";

            // Numbers use the invariant culture, so no group separators or local digits appear.
            // Platform and os_name are fixed to Windows.
            string evenMsg = "{"
                + "\"session_id\":" + sessionId.ToString(CultureInfo.InvariantCulture) + ","
                + "\"insert_id\":" + Q(insertId) + ","
                + "\"event_id\":" + eventId.ToString(CultureInfo.InvariantCulture) + ","
                + "\"event_type\":" + Q(eventType) + ","
                + "\"user_id\":" + Q(userId) + ","
                + "\"country\":" + Q(country) + ","
                + "\"platform\":" + Q("Windows") + ","
                + "\"os_name\":" + Q("Windows") + ","
                + "\"os_version\":" + Q(osVersion) + ","
                + "\"language\":" + Q(language) + ","
                + "\"user_properties\":" + userProps + ","
                + "\"event_properties\":" + eventProps
                + "}";

            // The envelope carries exactly one event per request.
            return "{"
                + "\"api_key\":" + Q(apiKey) + ","
                + "\"events\":[" + evenMsg + "]"
                + "}";
        }
    }
}
