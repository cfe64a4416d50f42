namespace BCF_Manager
{
    internal class VersionGlobals
    {
        /// <summary>
        /// Display version in user interface
        /// </summary>
        public static string sDisplayVersion = "7.2";

        /// <summary>
        /// Shown in the user interface alongside the display version.
        /// </summary>
        public static string sDisplayCopyRight = "© 2013-2026 PRIVIVEX BV";
    }
}
