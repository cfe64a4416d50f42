// Stand-in for the host application (Autodesk.Revit.ApplicationServices.Application and
// ControlledApplication) and the add-in attributes (Autodesk.Revit.Attributes): one application
// per process holding its open documents, its ribbon, its dockable panes and its events; only the
// members the plug-in calls, plus construction members.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        internal const string AddInsTab = "Add-Ins";

        /// <summary>The application of this process (the last one created).</summary>
        internal static Application Current;

        internal Document ActiveDocument;
        internal readonly Dictionary<string, List<RibbonPanel>> RibbonTabs = new Dictionary<string, List<RibbonPanel>> { [AddInsTab] = new List<RibbonPanel>() };
        internal readonly Dictionary<Guid, DockablePane.Registration> Panes = new Dictionary<Guid, DockablePane.Registration>();
        internal EventHandler<ViewActivatedEventArgs> ViewActivated;
        internal EventHandler<DockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged;

        public Application()
        {
            Current = this;
            var ribbon = Autodesk.Windows.ComponentManager.Ribbon;
            if (!ribbon.Tabs.Any(t => t.Id == "Modify"))
                ribbon.Tabs.Add(new Autodesk.Windows.RibbonTab { Id = "Modify", Title = "Modify" });
        }

        /// <summary>
        /// The version is fixed here, whereas Revit reports the version of the host that is
        /// actually running.
        /// </summary>
        public string VersionNumber => "2026";
        public DocumentSet Documents { get; } = new DocumentSet();

        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized;
        public event EventHandler<DocumentCreatedEventArgs> DocumentCreated;
        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened;
        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;
        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;
        public event EventHandler<DocumentSavedAsEventArgs> DocumentSavedAs;

        /// <summary>Raises ApplicationInitialized (the host does so once all add-ins have started).</summary>
        public void RaiseApplicationInitialized() => ApplicationInitialized?.Invoke(this, new ApplicationInitializedEventArgs());

        /// <summary>
        /// Opens a project under this path. The stand-in reads no file: the project starts empty
        /// (a 3D view family type and the two base points); DocumentOpened is raised.
        /// </summary>
        public Document OpenDocumentFile(string pathName)
        {
            // No path or file check is made, so any path gives a new empty document, whereas Revit
            // throws when the file does not exist.
            var document = new Document(this, pathName);
            Documents.Items.Add(document);
            DocumentOpened?.Invoke(this, new DocumentOpenedEventArgs(document));
            return document;
        }

        internal void OnDocumentChanged(DocumentChangedEventArgs e) => DocumentChanged?.Invoke(this, e);

        internal void OnDocumentSavedAs(Document document, string originalPath) =>
            DocumentSavedAs?.Invoke(this, new DocumentSavedAsEventArgs(document, originalPath));

        internal void OnDocumentClosing(Document document)
        {
            DocumentClosing?.Invoke(this, new DocumentClosingEventArgs(document));
            Documents.Items.Remove(document);
            if (ActiveDocument == document)
                ActiveDocument = null;
        }
    }

    /// <summary>The application as add-ins see it while starting: its events only.</summary>
    public class ControlledApplication
    {
        private readonly Application _application;

        internal ControlledApplication(Application application)
        {
            _application = application;
        }

        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized
        {
            add => _application.ApplicationInitialized += value;
            remove => _application.ApplicationInitialized -= value;
        }

        public event EventHandler<DocumentCreatedEventArgs> DocumentCreated
        {
            add => _application.DocumentCreated += value;
            remove => _application.DocumentCreated -= value;
        }

        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened
        {
            add => _application.DocumentOpened += value;
            remove => _application.DocumentOpened -= value;
        }

        public event EventHandler<DocumentClosingEventArgs> DocumentClosing
        {
            add => _application.DocumentClosing += value;
            remove => _application.DocumentClosing -= value;
        }

        public event EventHandler<DocumentChangedEventArgs> DocumentChanged
        {
            add => _application.DocumentChanged += value;
            remove => _application.DocumentChanged -= value;
        }

        public event EventHandler<DocumentSavedAsEventArgs> DocumentSavedAs
        {
            add => _application.DocumentSavedAs += value;
            remove => _application.DocumentSavedAs -= value;
        }
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Automatic, Manual, ReadOnly }

    public enum RegenerationOption { Manual }

    public enum JournalingMode { UsingCommandData, NoCommandData }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }
        public RegenerationOption Option { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class JournalingAttribute : Attribute
    {
        public JournalingAttribute(JournalingMode mode) { Mode = mode; }
        public JournalingMode Mode { get; }
    }
}
