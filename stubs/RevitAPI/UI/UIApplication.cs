// Stand-in for the host's user interface (Autodesk.Revit.UI: UIApplication,
// UIControlledApplication, UIDocument, UIView, Selection, add-in interfaces): the UI state lives in
// the application and its documents, these objects are views on it; only the members the plug-in
// calls, plus public constructors.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Exposes UI state held by the application and its documents through thin wrappers.
    /// UIApplication and UIControlledApplication pass events, ribbon tabs and pane registrations on
    /// to the Application object. UIDocument reads and writes the document's open views, active
    /// view and selection, and UIView keeps each window's visible rectangle relative to the view's
    /// camera.
    /// </summary>
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; }
    }

    public class UIApplication
    {
        public UIApplication(Autodesk.Revit.ApplicationServices.Application application)
        {
            Application = application;
        }

        public Autodesk.Revit.ApplicationServices.Application Application { get; }

        /// <summary>The document whose view was activated last; null when none is open.</summary>
        public UIDocument ActiveUIDocument => Application.ActiveDocument == null ? null : new UIDocument(Application.ActiveDocument);

        public IntPtr MainWindowHandle => Process.GetCurrentProcess().MainWindowHandle;

        public event EventHandler<DockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged
        {
            add => Application.DockableFrameVisibilityChanged += value;
            remove => Application.DockableFrameVisibilityChanged -= value;
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName) => new List<RibbonPanel>(Application.RibbonTabs[tabName]);

        public DockablePane GetDockablePane(DockablePaneId id) =>
            DockablePane.PaneIsRegistered(id) ? new DockablePane(id) : throw new ArgumentException("The dockable pane is not registered.");

        /// <summary>Runs the command of the button once the current message has been handled.</summary>
        public void PostCommand(RevitCommandId commandId)
        {
            if (commandId == null)
                throw new ArgumentNullException(nameof(commandId));
            var button = commandId.Button;
            // Execute's result and message are dropped here, unlike the host, which shows the
            // message of a command that returns Failed. The command class is loaded from the
            // button's assembly by reflection on each run.
            UiQueue.Post(null, () =>
            {
                var command = (IExternalCommand)Assembly.LoadFrom(button.AssemblyName).CreateInstance(button.ClassName);
                var message = "";
                command.Execute(new ExternalCommandData(this), ref message, new ElementSet());
            });
        }
    }

    public class UIControlledApplication
    {
        private readonly Autodesk.Revit.ApplicationServices.Application _application;

        public UIControlledApplication(Autodesk.Revit.ApplicationServices.Application application)
        {
            _application = application;
            ControlledApplication = new ControlledApplication(application);
        }

        public ControlledApplication ControlledApplication { get; }
        public IntPtr MainWindowHandle => Process.GetCurrentProcess().MainWindowHandle;

        public event EventHandler<ViewActivatedEventArgs> ViewActivated
        {
            add => _application.ViewActivated += value;
            remove => _application.ViewActivated -= value;
        }

        public void CreateRibbonTab(string tabName)
        {
            if (_application.RibbonTabs.ContainsKey(tabName))
                throw new ArgumentException($"A tab named '{tabName}' already exists.");
            _application.RibbonTabs.Add(tabName, new List<RibbonPanel>());
        }

        public RibbonPanel CreateRibbonPanel(string panelName) => CreateRibbonPanel(Autodesk.Revit.ApplicationServices.Application.AddInsTab, panelName);

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (!_application.RibbonTabs.TryGetValue(tabName, out var panels))
                throw new ArgumentException($"There is no tab named '{tabName}'.");
            if (panels.Any(p => p.Name == panelName))
                throw new ArgumentException($"The tab '{tabName}' already has a panel named '{panelName}'.");
            var panel = new RibbonPanel(tabName, panelName);
            panels.Add(panel);
            return panel;
        }

        /// <summary>Registers the pane: the provider sets it up at once, and its content is created.</summary>
        public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider)
        {
            if (DockablePane.PaneIsRegistered(id))
                throw new ArgumentException("A dockable pane with this id is already registered.");
            var data = new DockablePaneProviderData();
            provider.SetupDockablePane(data);
            data.CreateContent();
            _application.Panes.Add(id.Guid, new DockablePane.Registration(_application, title, data));
        }
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
        public Selection.Selection Selection => new Autodesk.Revit.UI.Selection.Selection(Document);

        /// <summary>Setting it opens the view if needed, activates it and its document (not while a transaction is open).</summary>
        public View ActiveView
        {
            get => Document.ActiveView;
            set
            {
                if (Document.OpenTransaction != null)
                    throw new InvalidOperationException("The active view cannot be changed while a transaction is open.");
                var application = Document.Application;
                var previous = application.ActiveDocument?.ActiveView;
                var uiView = Document.OpenViews.FirstOrDefault(v => v.View == value) ?? new UIView(value);
                if (!Document.OpenViews.Contains(uiView))
                    Document.OpenViews.Add(uiView);
                Document.ActiveUIView = uiView;
                application.ActiveDocument = Document;
                if (previous != value)
                    application.ViewActivated?.Invoke(application, new ViewActivatedEventArgs(previous, value));
            }
        }

        /// <summary>The open views of the document, in the order they were opened.</summary>
        public IList<UIView> GetOpenUIViews() => new List<UIView>(Document.OpenViews);

        /// <summary>Nothing is drawn by the stand-in.</summary>
        public void RefreshActiveView() { }

        /// <summary>Nothing is drawn by the stand-in.</summary>
        public void UpdateAllOpenViews() { }

        /// <summary>Zooms the active view to the boxes of the elements.</summary>
        public void ShowElements(ICollection<ElementId> elementIds)
        {
            var boxes = elementIds.Select(id => Document.GetElement(id)?.get_BoundingBox(ActiveView)).Where(b => b != null).ToList();
            if (boxes.Count > 0)
                Document.ActiveUIView.ZoomAndCenterRectangle(
                    new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z)),
                    new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z)));
        }
    }

    /// <summary>
    /// An open view window. The visible rectangle is kept in the view's screen plane relative to
    /// its camera (centre offsets along right/up, half width, half height); it starts fitted to
    /// the model.
    /// </summary>
    public class UIView
    {
        private double _right, _up, _halfWidth, _halfHeight;

        internal UIView(View view)
        {
            View = view;
            var box = view.Document.ModelExtents();
            var corners = new[] { box.Min, box.Max, new XYZ(box.Min.X, box.Max.Y, box.Min.Z), new XYZ(box.Max.X, box.Min.Y, box.Max.Z) };
            Fit(corners.SelectMany(c => new[] { c, new XYZ(c.X, c.Y, box.Max.Z + box.Min.Z - c.Z) }));
        }

        internal View View { get; }
        public ElementId ViewId => View.Id;

        /// <summary>Lower-left and upper-right corner of the visible rectangle, in model coordinates.</summary>
        public IList<XYZ> GetZoomCorners()
        {
            var centre = View.Origin + View.RightDirection * _right + View.UpDirection * _up;
            var half = View.RightDirection * _halfWidth + View.UpDirection * _halfHeight;
            return new List<XYZ> { centre - half, centre + half };
        }

        /// <summary>Shows the rectangle spanned by the two points; an orthographic 3D camera moves to its centre.</summary>
        public void ZoomAndCenterRectangle(XYZ viewCorner1, XYZ viewCorner2)
        {
            Fit(new[] { viewCorner1, viewCorner2 });
            if (View is View3D view3d && !view3d.IsPerspective)
            {
                var o = view3d.GetOrientation();
                var eye = o.EyePosition + view3d.RightDirection * _right + view3d.UpDirection * _up;
                _right = _up = 0;
                view3d.MoveCamera(new ViewOrientation3D(eye, o.UpDirection, o.ForwardDirection));
            }
        }

        private void Fit(IEnumerable<XYZ> points)
        {
            var r = points.Select(p => (p - View.Origin).DotProduct(View.RightDirection)).ToList();
            var u = points.Select(p => (p - View.Origin).DotProduct(View.UpDirection)).ToList();
            _right = (r.Min() + r.Max()) / 2;
            _up = (u.Min() + u.Max()) / 2;
            _halfWidth = (r.Max() - r.Min()) / 2;
            _halfHeight = (u.Max() - u.Min()) / 2;
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>The selected elements of a document.</summary>
    public class Selection
    {
        private readonly Document _document;

        internal Selection(Document document)
        {
            _document = document;
        }

        public ICollection<ElementId> GetElementIds() => new List<ElementId>(_document.Selected);

        /// <summary>Also retitles the ribbon's Modify tab after the selection, as the host does.</summary>
        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            _document.Selected = elementIds.Distinct().ToList();
            var categories = _document.Selected.Select(id => _document.GetElement(id)?.Category?.Name).Distinct().ToList();
            var tab = Autodesk.Windows.ComponentManager.Ribbon.Tabs.FirstOrDefault(t => t.Id == "Modify");
            if (tab != null)
                tab.Title = categories.Count == 0 ? "Modify" : "Modify | " + (categories.Count == 1 ? categories[0] : "Multi-Select");
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : EventArgs
    {
        internal ViewActivatedEventArgs(View previous, View current)
        {
            PreviousActiveView = previous;
            CurrentActiveView = current;
        }

        public View PreviousActiveView { get; }
        public View CurrentActiveView { get; }
    }

    public class DockableFrameVisibilityChangedEventArgs : EventArgs
    {
        internal DockableFrameVisibilityChangedEventArgs(DockablePaneId paneId, bool shown)
        {
            PaneId = paneId;
            DockableFrameShown = shown;
        }

        public DockablePaneId PaneId { get; }
        public bool DockableFrameShown { get; }
    }
}
