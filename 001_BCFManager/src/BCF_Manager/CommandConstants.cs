/*
 * Display and show labels for the main pane and the IDS specifications palette.
 */
namespace BCF_Manager
{
    public class CommandConstants
    {
        public const string Name = "JaltaTra BCF Manager";
        public const string Show = "JaltaTra BCF Manager";
        public const string IDSPanelName = "JaltaTra IDS specifications palette";
        public const string IDSPanelNameShow = "JaltaTra IDS specifications palette";
    }
}
