/*
 * Revit external application that, at startup, builds a ribbon panel named "BCF" with three push
 * buttons for opening, looking up and creating BCF data. OnStartup stores the
 * UIControlledApplication in a static field before calling CreatePanel, which reads it from there.
 * Any exception during panel creation is shown in a message box and reported to Revit as a failed
 * startup. Each button names a command class in this same assembly by its full type name, and its
 * 32- and 16-pixel icons are loaded from PNG files in the assembly's folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

namespace BCF_Manager.Panel
{
    [Transaction(TransactionMode.Automatic)]
    [Regeneration(RegenerationOption.Manual)]
    public class AddPanel : IExternalApplication
    {
        /// <summary>
        /// A public field holding the current UIControlledApplication
        /// </summary>
        public static UIControlledApplication _cachedUiCtrApp = null;

        public Autodesk.Revit.UI.Result OnStartup(UIControlledApplication uiApp)
        {
            // This must come before CreatePanel, which creates the panel through this static field
            // rather than through the parameter.
            _cachedUiCtrApp = uiApp;

            try
            {
                CreatePanel();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                return Result.Failed;
            }
        }

        public Autodesk.Revit.UI.Result OnShutdown(UIControlledApplication uiApp)
        {
            try
            {
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                return Result.Failed;
            }
        }

        /// <summary>
        /// Returns the panel, but OnStartup ignores the return value; everything CreatePanel needs
        /// comes from the cached application.
        /// </summary>
        private RibbonPanel CreatePanel()
        {
            string PanelName = "BCF";
            RibbonPanel activeView = _cachedUiCtrApp.CreateRibbonPanel(PanelName);

            //----------------------------------          
            string MenuLabel = PanelName;

            // The label serves as both the button's internal name and its visible text, so labels
            // must stay unique within the panel. The type name string must match the command class
            // exactly, including its namespace.
            PushButtonData buttonData = new PushButtonData(MenuLabel, MenuLabel, System.Reflection.Assembly.GetExecutingAssembly().Location, "BCF_Manager.Panel.CommandOpenBCF");
            PushButton openButton = activeView.AddItem(buttonData) as PushButton;

            string helpUrl = "http://www.bcf-support.example/BCF_Support/BCF_Plugin4Revit.htm#OpenBCF";
            // The URL is set in the constructor and again through the properties; both carry the
            // same value.
            ContextualHelp contextHelp = new ContextualHelp(ContextualHelpType.Url, helpUrl);
            contextHelp.HelpType = ContextualHelpType.Url;
            contextHelp.HelpTopicUrl = helpUrl;

            // Only the open button gets contextual help; the lookup and create buttons get none.
            openButton.SetContextualHelp(contextHelp);

            //----------------------------------          
            MenuLabel = "Lookup Open";

            buttonData = new PushButtonData(MenuLabel, MenuLabel, System.Reflection.Assembly.GetExecutingAssembly().Location, "BCF_Manager.Panel.CommandLookupOpen");
            PushButton lookupButton = activeView.AddItem(buttonData) as PushButton;

            //----------------------------------      
            MenuLabel = "Create New BCF";

            buttonData = new PushButtonData(MenuLabel, MenuLabel, System.Reflection.Assembly.GetExecutingAssembly().Location, "BCF_Manager.Panel.CommandCreateBCF");
            PushButton createButton = activeView.AddItem(buttonData) as PushButton;

            string sPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            var assembly = GetType().Assembly.Location;
            var assemblyFolder = Path.GetDirectoryName(assembly);

            // A missing or unreadable image stops the rest of this block, so later buttons get no
            // icons. The catch swallows the error, so the panel and its commands still load, and
            // images already assigned stay in place.
            try
            {
                // Icons are read as files beside the assembly, not as embedded resources, so all
                // six PNGs must be deployed with it.
                Uri uriImage = new Uri(Path.Combine(assemblyFolder, "BCF_Folder32x32.png"), UriKind.Absolute);
                ImageSource openBCF = new BitmapImage(uriImage);
                openButton.LargeImage = openBCF;

                uriImage = new Uri(Path.Combine(assemblyFolder, "BCF_Folder16x16.png"), UriKind.Absolute);
                openBCF = new BitmapImage(uriImage);
                openButton.Image = openBCF;

                uriImage = new Uri(Path.Combine(assemblyFolder, "BCF_Lookup32x32.png"), UriKind.Absolute);
                ImageSource lookUp = new BitmapImage(uriImage);
                lookupButton.LargeImage = lookUp;

                uriImage = new Uri(Path.Combine(assemblyFolder, "BCF_Lookup16x16.png"), UriKind.Absolute);
                lookUp = new BitmapImage(uriImage);
                lookupButton.Image = lookUp;

                uriImage = new Uri(Path.Combine(assemblyFolder, "BCF_CreateNew32x32.png"), UriKind.Absolute);
                ImageSource createNew = new BitmapImage(uriImage);
                createButton.LargeImage = createNew;

                uriImage = new Uri(Path.Combine(assemblyFolder, "BCF_CreateNew16x16.png"), UriKind.Absolute);
                createNew = new BitmapImage(uriImage);
                createButton.Image = createNew;
            }
            catch
            {
            }

            return activeView;
        }
    }
}
