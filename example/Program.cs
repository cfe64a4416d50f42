// The runnable start: does the host's part as far as Mono allows and no more. It builds the host
// stand-in's application with one open project document, makes the calls that
// ApplicationCommand.OnStartup and OnApplicationInitialized make to hand the add-in its
// UIApplication, RequestHandler and ExternalEvent, and shows DlgMain in a window as the host's
// dockable pane shows Dock. Given the class name of one of the add-in's external commands
// (BCF_Manager.Settings, BCF_Manager.About, BCF_Manager.Command ...), it runs that command instead,
// as the host runs a ribbon button's command.
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BCF_Manager;
using BCF_Manager.Revit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace BCFManager.Example
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            UIApplication uiApp = StartHost();
            if (args.Length > 0)
                return RunCommand(uiApp, args[0]) == Result.Failed ? 1 : 0;
            Application.Run(ShowMainWindow());
            return 0;
        }

        /// <summary>The host with one project document, and the add-in's start-up calls.</summary>
        public static UIApplication StartHost()
        {
            var app = new RevitApplication();
            var controlled = new UIControlledApplication(app);
            var uiApp = new UIApplication(app);

            // ApplicationCommand.OnStartup. Its CommandContainer.BuildRibbon reads the settings and
            // loads the language before it builds the ribbon; the ribbon's images are WPF, which
            // Mono lacks, so here the settings, the language and the buttons are made the same way.
            Globals.ReadSettings();
            // Statistics are sent off this machine: kept off, also for later reads of the settings.
            Globals.bAllowStatisticsTracking = false;
            Globals.SaveSettings();
            Globals.sLanguagePath = App_Interface.GetLanguageFilesPath();
            Globals.LoadLanguage();
            // The tab, panel and buttons, without images: the Misc menu posts the Settings
            // button's command to the host by its name.
            controlled.CreateRibbonTab("JaltaTra");
            RibbonPanel panel = controlled.CreateRibbonPanel("JaltaTra", "BCF Manager");
            string assembly = typeof(DlgMain).Assembly.Location;
            panel.AddItem(new PushButtonData("JaltaTra BCF Manager", "BCF Manager", assembly, "BCF_Manager.ShowHideDockCommand"));
            panel.AddItem(new PushButtonData("Settings", "Settings", assembly, "BCF_Manager.Settings"));
            panel.AddItem(new PushButtonData("Info", "Info", assembly, "BCF_Manager.About"));
            panel.AddItem(new PushButtonData("Help", "Help", assembly, "BCF_Manager.Help"));
            var handler = new RequestHandler();
            App_Interface.m_Handler = handler;
            App_Interface.m_ExEvent = ExternalEvent.Create(handler);
            PersistentStorageMgr.OnStartup(controlled);
            // ApplicationCommand.OnApplicationInitialized
            App_Interface.m_uiApp = uiApp;
            app.RaiseApplicationInitialized();

            Document doc = app.OpenDocumentFile("Example.rvt");
            View3D view;
            using (var t = new Transaction(doc, "Example model"))
            {
                t.Start();
                var walls = new Category(doc, "Walls", BuiltInCategory.OST_Walls);
                var doors = new Category(doc, "Doors", BuiltInCategory.OST_Doors);
                AddElement(doc, walls, "Wall 1", "2O2Fr$t4X7Zf8NOew3FLOH", new XYZ(0, 0, 0), new XYZ(10, 1, 3));
                AddElement(doc, walls, "Wall 2", "1hOSvn6df7F8_7GcBWlR72", new XYZ(0, 0, 0), new XYZ(1, 8, 3));
                AddElement(doc, doors, "Door 1", "0u4wgLe6n0ABVaiXyikbkA", new XYZ(4, 0, 0), new XYZ(5, 1, 2.2));
                ElementId viewType = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).ToElementIds().First();
                view = View3D.CreateIsometric(doc, viewType);
                t.Commit();
            }
            new UIDocument(doc).ActiveView = view;
            // ApplicationCommand.DocumentOpened
            App_Interface.CreateComponentlist(doc);
            return uiApp;
        }

        private static void AddElement(Document doc, Category category, string name, string ifcGuid, XYZ min, XYZ max)
        {
            var element = new Element(doc, category, name);
            element.SetBoundingBox(min, max);
            element.Parameters.Insert(new Parameter("IfcGUID", ifcGuid));
        }

        /// <summary>The main window, as the dockable pane shows it.</summary>
        public static Form ShowMainWindow()
        {
            var dlgMain = new DlgMain();
            var window = new Form { Text = "BCF Manager", ClientSize = new System.Drawing.Size(1000, 700) };
            dlgMain.Dock = DockStyle.Fill;
            window.Controls.Add(dlgMain);
            // ApplicationCommand.DocumentClosing: closing the last document offers to save the issues.
            window.FormClosing += (s, e) => App_Interface.SaveOnExit.Invoke();
            window.Show();
            return window;
        }

        /// <summary>Runs an external command of the add-in by its class name.</summary>
        public static Result RunCommand(UIApplication uiApp, string className)
        {
            Type type = typeof(DlgMain).Assembly.GetType(className, true);
            var command = (IExternalCommand)Activator.CreateInstance(type);
            string message = "";
            Result result = command.Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            // A command that leaves a modeless window open runs until that window closes.
            Form open = Application.OpenForms.Cast<Form>().FirstOrDefault();
            if (open != null)
                Application.Run(open);
            if (message.Length > 0)
                Console.Error.WriteLine(message);
            return result;
        }
    }
}
