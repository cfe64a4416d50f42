// Stand-in for the maker's docking helper library (DockUtils): the command button attribute and
// extension methods over the host's UI types; only the members the plug-in calls.
using System;
using System.Linq;
using System.Windows;
using Autodesk.Revit.UI;

namespace DockUtils.UI.Common.Composition
{
    /// <summary>Names the ribbon button (tab, panel, name, tooltip, image) that runs the command.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string tab, string panel, string name, string toolTip)
        {
            Tab = tab;
            Panel = panel;
            Name = name;
            ToolTip = toolTip;
        }

        public string Tab { get; }
        public string Panel { get; }
        public string Name { get; }
        public string ToolTip { get; }
        public string LargeImage { get; set; }
    }
}

namespace Autodesk.Revit.UI
{
    public static class DockUtilsExtensions
    {
        /// <summary>Registers a pane showing the given content, with its initial state and visibility.</summary>
        public static void RegisterDockablePane(this UIControlledApplication application, Guid id, string title,
            FrameworkElement content, DockablePaneState state, bool visibleByDefault)
        {
            application.RegisterDockablePane(new DockablePaneId(id), title, new PaneProvider(content, state, visibleByDefault));
        }

        /// <summary>The button of that name on that tab and panel, or null.</summary>
        public static T GetRibbonItem<T>(this UIApplication application, string tab, string panel, string name) where T : RibbonItem =>
            application.GetRibbonPanels(tab).FirstOrDefault(p => p.Name == panel)?.GetItems().OfType<T>().FirstOrDefault(i => i.Name == name);

        public static bool PaneExists(this UIApplication application, Guid id, out DockablePane pane)
        {
            var paneId = new DockablePaneId(id);
            pane = DockablePane.PaneIsRegistered(paneId) ? application.GetDockablePane(paneId) : null;
            return pane != null;
        }

        private class PaneProvider : IDockablePaneProvider
        {
            private readonly FrameworkElement _content;
            private readonly DockablePaneState _state;
            private readonly bool _visible;

            public PaneProvider(FrameworkElement content, DockablePaneState state, bool visible)
            {
                _content = content;
                _state = state;
                _visible = visible;
            }

            public void SetupDockablePane(DockablePaneProviderData data)
            {
                data.FrameworkElement = _content;
                data.InitialState = _state;
                data.VisibleByDefault = _visible;
            }
        }
    }
}
