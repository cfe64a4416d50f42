/*
 * Keeps one instance that builds a MEF composition container over its own assembly and adds the
 * add-in's tab, panel and buttons to the Revit ribbon. The static field initializer constructs
 * that instance once, and a contract mismatch during composition sets Valid to false instead of
 * throwing. BuildRibbon first reads settings and loads the language file to localize labels and
 * tooltips, falling back to English text. It then attaches contextual help and icons from the
 * assembly folder. Any exception raised in BuildRibbon is passed to Globals.HandleException.
 */
using Autodesk.Revit.UI;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using System.Drawing;

namespace BCF_Manager.Composition
{
    public class CommandContainer : IDisposable
    {
        /// <summary>
        /// Runs the private constructor when the class is first used. Instance returns this same
        /// object on every call.
        /// </summary>
        private static readonly CommandContainer INSTANCE = new CommandContainer();
        /// <summary>
        /// Built over the catalog of this class's own assembly and released through Dispose.
        /// </summary>
        private readonly CompositionContainer _container;

        public static CommandContainer Instance()
        {
            return INSTANCE;
        }

        /// <summary>
        /// Set true only after ComposeParts completes and false when a contract mismatch was
        /// caught. The public setter lets callers override it.
        /// </summary>
        public bool Valid { get; set; }

        /// <summary>
        /// Being private, this constructor keeps INSTANCE as the only object. Exception types other
        /// than CompositionContractMismatchException are not caught here and escape the static
        /// initializer.
        /// </summary>
        private CommandContainer()
        {
            try
            {
                var catalog = new AssemblyCatalog(typeof(CommandContainer).Assembly);
                _container = new CompositionContainer(catalog);
                // Satisfies this object's imports from the parts found in the catalog.
                _container.ComposeParts(this);
                Valid = true;
            }
            catch (System.ComponentModel.Composition.CompositionContractMismatchException)
            {
                Valid = false;
            }
        }

        /// <summary>
        /// Releases the container only when called with true from Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _container.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The class declares no finalizer, so this only stops finalizers in derived types from
            // running again.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Steps run in order inside one try block. If any step throws, the later steps are
        /// skipped, so buttons already added stay without tooltips or icons, and the exception goes
        /// to Globals.HandleException.
        /// </summary>
        public void BuildRibbon(Autodesk.Revit.UI.UIControlledApplication application)
        {
            try
            {
                string tabName = "JaltaTra";
                application.CreateRibbonTab(tabName);
                RibbonPanel ribbonPanel = application.CreateRibbonPanel(tabName, "BCF Manager");

                // Runs before LoadLanguage and before Globals.sLanguage is read for the help link
                // below.
                Globals.ReadSettings();

                // The trailing backslash lets a file name be appended directly to this directory.
                Globals.sLanguagePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";

                // Load languagefile
                string buttonSettings = "Settings";
                string buttonInfo = "Info";
                string buttonHelp = "Help";
                bool enableToolTips = false;
                if (Globals.LoadLanguage())
                {
                    // A load failure was only reported. The GetText calls below still run and
                    // tooltips are still enabled.
                    buttonSettings = PRIVIVEX.Localization.GetText(Globals.GUI_SETTINGS);
                    buttonInfo = PRIVIVEX.Localization.GetText(Globals.GUI_INFO);
                    buttonHelp = PRIVIVEX.Localization.GetText(Globals.GUI_HELP);

                    enableToolTips = true;
                }

                string assemblyLocation = Assembly.GetExecutingAssembly().Location;

                // In PushButtonData the first argument is the internal name, which must be unique
                // in the panel. The last is the class that Revit instantiates from the assembly at
                // assemblyLocation when the button is clicked. The 'as' cast is needed because
                // AddItem returns a RibbonItem.
                PushButton buttonOpen = ribbonPanel.AddItem(new PushButtonData(
                    "JaltaTra BCF Manager", "BCF Manager", assemblyLocation, "BCF_Manager.ShowHideDockCommand")) 
                    as PushButton;

                // Falls back to "Settings" if the localized text came back null or empty. Info and
                // Help follow the same pattern.
                PushButton buttonSetting = ribbonPanel.AddItem(new PushButtonData(
                    "Settings", (string.IsNullOrEmpty(buttonSettings)) ? "Settings" : buttonSettings, 
                    assemblyLocation, "BCF_Manager.Settings")) as PushButton;

                PushButton buttonInformation = ribbonPanel.AddItem(new PushButtonData(
                    "Info", 
                    (string.IsNullOrEmpty(buttonInfo)) ? "Info" : buttonInfo, 
                    assemblyLocation, "BCF_Manager.About")) as PushButton;
                
                PushButton buttonHelpCenter = ribbonPanel.AddItem(new PushButtonData(
                    "Help", 
                    (string.IsNullOrEmpty(buttonHelp)) ? "Help" : buttonHelp, 
                    assemblyLocation, "BCF_Manager.Help")) as PushButton;
                
                // Tooltips are set only after a successful language load, and each text key
                // receives the product name as its format argument.
                if (enableToolTips)
                {
                    buttonOpen.ToolTip = PRIVIVEX.Localization.GetText("RVT_TLTP_RIBBON_OPEN", new object[] { "JaltaTra BCF Manager" });
                    buttonSetting.ToolTip = PRIVIVEX.Localization.GetText("RVT_TLTP_RIBBON_SETTINGS", new object[] { "JaltaTra BCF Manager" });
                    buttonInformation.ToolTip = PRIVIVEX.Localization.GetText("RVT_TLTP_RIBBON_INFO", new object[] { "JaltaTra BCF Manager" });
                    buttonHelpCenter.ToolTip = PRIVIVEX.Localization.GetText("RVT_TLTP_RIBBON_HELP", new object[] { "JaltaTra BCF Manager" });
                }

                // The help URL is the base text with the language code appended. Only the open
                // button receives this contextual help.
                string helpLink = Globals.TEXT_URL_JALTATRA_HELPCENTER + Globals.sLanguage;
                ContextualHelp contextHelp = new ContextualHelp(ContextualHelpType.Url, helpLink);
                contextHelp.HelpTopicUrl = helpLink;
                contextHelp.HelpType = ContextualHelpType.Url;
                
                buttonOpen.SetContextualHelp(contextHelp);

                // Icons
                string path = System.IO.Path.GetDirectoryName(GetType().Assembly.Location);
                buttonOpen.LargeImage = new BitmapImage(new Uri(Path.Combine(path, @"BCF_Manager_32.ico"), UriKind.Absolute));
                buttonSetting.LargeImage = new BitmapImage(new Uri(Path.Combine(path, @"BCF_ManagerSettings_32.ico"), UriKind.Absolute));
                buttonInformation.LargeImage = new BitmapImage(new Uri(Path.Combine(path, @"BCF_ManagerInfo_32.ico"), UriKind.Absolute));
                buttonHelpCenter.LargeImage = new BitmapImage(new Uri(Path.Combine(path, @"BCF_ManagerHelp_32.ico"), UriKind.Absolute));

                buttonOpen.Image = new BitmapImage(new Uri(Path.Combine(path, @"BCF_Manager_16.ico"), UriKind.Absolute));
                buttonSetting.Image = new BitmapImage(new Uri(Path.Combine(path, @"BCF_ManagerSettings_16.ico"), UriKind.Absolute));
                buttonInformation.Image = new BitmapImage(new Uri(Path.Combine(path, @"BCF_ManagerInfo_16.ico"), UriKind.Absolute));
                buttonHelpCenter.Image = new BitmapImage(new Uri(Path.Combine(path, @"BCF_ManagerHelp_16.ico"), UriKind.Absolute));
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
    }
}
