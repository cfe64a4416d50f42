/*
 * Ribbon command that shows the dockable pane. The first run caches its own ribbon button. While
 * no pane is cached, it checks whether a pane with DockConstants.Id exists and caches it if found.
 * If the check fails, the button is disabled; otherwise the pane is shown. Succeeded is returned
 * either way, and the static fields carry both values across runs.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DockUtils.UI.Common.Composition;
using System.Reflection;
using MsgBox = System.Windows.MessageBox;

namespace BCF_Manager
{
    [Button("JaltaTra", "BCF Manager", "JaltaTra BCF Manager", "JaltaTra BCF Manager", LargeImage = "JaltaTra-logo.png")]
    [Transaction(TransactionMode.Manual)]
    public class ShowHideDockCommand : IExternalCommand
    {
        private static readonly Assembly Assembly = typeof(ShowHideDockCommand).Assembly;
        private static DockablePane _pane = null;
        private static PushButton _button = null;

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // ??= performs the ribbon lookup only while no button is cached.
            _button ??= commandData.Application.GetRibbonItem<PushButton>(RibbonConstants.Tab, RibbonConstants.Panel, DockConstants.Name);
            if (_pane == null
                && !commandData.Application.PaneExists(DockConstants.Id, out _pane))
            {
                _button.Enabled = false;
            }
            else
            {
                _pane.Show();
            }
            return Result.Succeeded;
        }
    }
}
