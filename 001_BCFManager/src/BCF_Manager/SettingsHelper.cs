namespace BCF_Manager
{
    /// <summary>
    /// Takes the connection fields of the settings dialog into Globals: the reverse of
    /// DlgSettings.InitializeUserFields.
    /// </summary>
    internal static class SettingsHelper
    {
        public static void SetConnectionSettings(string email, string proxyServer, string proxyPort, string proxyName, string proxyPassword, bool proxyEnabled)
        {
            Globals.mWS_Params.User_email_OFFLINE = email;
            Globals.sProxyServer = proxyServer;
            // A port that is not a number is kept as 0, as an empty field reads.
            int.TryParse(proxyPort, out Globals.iProxyPort);
            Globals.sProxyName = proxyName;
            Globals.sProxyPass = proxyPassword;
            Globals.bProxyEnabled = proxyEnabled;
        }
    }
}
