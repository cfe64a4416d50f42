// Stand-in for the host's dockable panes (Autodesk.Revit.UI DockablePane, DockablePaneId,
// IDockablePaneProvider, DockablePaneProviderData, DockablePaneState ...): registered panes are kept
// by the application with their shown state; only the members the plug-in calls. The members that
// name WPF types are only touched when a pane is set up.
using System;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public enum DockPosition { Top, Left, Right, Bottom, Floating, Tabbed }

    public enum EditorInteractionType { Dismiss, KeepAlive, DismissIfPaneHasFocus }

    public class EditorInteraction
    {
        public EditorInteractionType InteractionType { get; set; }
    }

    public interface IFrameworkElementCreator
    {
        FrameworkElement CreateFrameworkElement();
    }

    public interface IDockablePaneProvider
    {
        void SetupDockablePane(DockablePaneProviderData data);
    }

    public class DockablePaneState
    {
        public DockPosition DockPosition { get; set; } = DockPosition.Tabbed;
        public int MinimumWidth { get; set; }
        public int MinimumHeight { get; set; }
        public DockablePaneId TabBehind { get; set; }
        public Rectangle FloatingRectangle { get; private set; }

        public void SetFloatingRectangle(Rectangle rectangle) => FloatingRectangle = rectangle;
    }

    public class DockablePaneProviderData
    {
        // Kept as object so that nothing but these accessors needs the WPF assemblies.
        private object _element, _creator;

        public FrameworkElement FrameworkElement { get => (FrameworkElement)_element; set => _element = value; }
        public IFrameworkElementCreator FrameworkElementCreator { get => (IFrameworkElementCreator)_creator; set => _creator = value; }
        public DockablePaneState InitialState { get; set; } = new DockablePaneState();
        public EditorInteraction EditorInteraction { get; set; } = new EditorInteraction();
        public bool VisibleByDefault { get; set; } = true;

        /// <summary>Creates the pane's content through the creator, if it has none yet.</summary>
        internal void CreateContent()
        {
            if (_element == null && _creator != null)
                _element = FrameworkElementCreator.CreateFrameworkElement();
        }
    }

    public class DockablePaneId : IEquatable<DockablePaneId>
    {
        public DockablePaneId(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public bool Equals(DockablePaneId other) => !(other is null) && other.Guid == Guid;
        public override bool Equals(object obj) => Equals(obj as DockablePaneId);
        public override int GetHashCode() => Guid.GetHashCode();
        public static bool operator ==(DockablePaneId a, DockablePaneId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(DockablePaneId a, DockablePaneId b) => !(a == b);
    }

    public class DockablePane
    {
        internal class Registration
        {
            internal Registration(Autodesk.Revit.ApplicationServices.Application application, string title, DockablePaneProviderData data)
            {
                Application = application;
                Title = title;
                Data = data;
                Shown = data.VisibleByDefault;
            }

            internal Autodesk.Revit.ApplicationServices.Application Application { get; }
            internal string Title { get; }
            internal DockablePaneProviderData Data { get; }
            internal bool Shown { get; set; }
        }

        private readonly Registration _registration;

        public DockablePane(DockablePaneId id)
        {
            Id = id;
            if (Autodesk.Revit.ApplicationServices.Application.Current?.Panes.TryGetValue(id.Guid, out _registration) != true)
                throw new ArgumentException("The dockable pane is not registered.");
        }

        public DockablePaneId Id { get; }

        public static bool PaneIsRegistered(DockablePaneId id) =>
            Autodesk.Revit.ApplicationServices.Application.Current?.Panes.ContainsKey(id.Guid) == true;

        public bool IsShown() => _registration.Shown;

        public void Show() => SetShown(true);

        public void Hide() => SetShown(false);

        private void SetShown(bool shown)
        {
            if (_registration.Shown == shown)
                return;
            _registration.Shown = shown;
            var application = _registration.Application;
            application.DockableFrameVisibilityChanged?.Invoke(application, new DockableFrameVisibilityChangedEventArgs(Id, shown));
        }
    }
}
