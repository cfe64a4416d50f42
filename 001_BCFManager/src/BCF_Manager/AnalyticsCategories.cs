/*
 * Holds the string constants that name the categories used for reports and analytics. The first
 * group names UI sections and the second covers other topics, including host-specific groups at
 * the end. Values are readable labels with spaces, and they do not always match the identifier
 * spelling.
 */
using System.IO;
using System.Windows.Controls;

using PRIVIVEX;

namespace BCF_Manager
{
    //Contains reports and analytics that we want to analyze
    public static class AnalyticsCategories
    {
        //UI Sections
        public const string JaltaTra = "JaltaTra";
        /// <summary>
        /// Because these are const, each value is compiled into every assembly that references it,
        /// so changing a string requires rebuilding those callers.
        /// </summary>
        public const string CDE = "CDE";
        /// <summary>
        /// The identifier is spelled out because a C# name cannot start with a digit, while the
        /// value keeps "3D".
        /// </summary>
        public const string ThreeDWindow = "3D Window";
        public const string File = "File";
        public const string Model = "Model";
        public const string Properties = "Properties";
        public const string Navigation = "Navigation";
        public const string Annotations = "Annotations";
        public const string SmartViews = "Smart views";
        public const string Sectioning = "Sectioning";
        public const string IssueManagement = "Issue management";
        public const string ShowHide = "Show / Hide";
        public const string MyView = "My view";
        public const string Extra = "Extra";
        public const string ChangeColor = "Change color";
        public const string System = "System";
        public const string Help = "Help";
        //Other analytical stuff
        public const string Search = "Search";
        public const string SpaceMouse = "Space mouse";
        public const string Feedback = "Feedback";
        public const string ClashRules = "Clash rules";
        public const string Miscellaneous = "Miscellaneous";
        public const string Uncategorized = "Uncategorized";
        public const string Nightshift = "Nightshift";
        public const string IDS = "IDS";
        public const string Conflicts = "Conflicts";
        public const string Offline = "Offline";
        public const string IssueComments = "Issue comments";
        public const string IssueDetails = "Issue details";
        public const string Settings = "Settings";
        /// <summary>
        /// The value has a space and lower-case second word, so code that builds or compares
        /// category text must use this exact string and not the identifier.
        /// </summary>
        public const string IssueFilter = "Issue filter";
        public const string IssueView = "Issue view";
        public const string AnnotationProperties = "Annotation properties";
        public const string ClashGroup = "Clash group";
        public const string ClashView = "Clash view";
        /// <summary>
        /// The last three entries group events that belong to a specific host application.
        /// </summary>
        public const string RevitSpecific = "Revit specific";
        public const string NavisWorksSpecific = "NavisWorks specific";
        public const string TeklaSpecific = "Tekla specific";
    }
}
