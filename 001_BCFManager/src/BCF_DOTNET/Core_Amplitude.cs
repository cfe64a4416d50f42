namespace BCF_DOTNET
{
    /// <summary>
    /// The analytics key of the native core. No analytics key is held here, so the key is empty;
    /// statistics are sent only when the user allows them (Globals.bAllowStatisticsTracking).
    /// </summary>
    internal static class Core_Amplitude
    {
        public static string GetAmplitudeApiKey()
        {
            return string.Empty;
        }
    }
}
