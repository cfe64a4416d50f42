using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BCF_DOTNET;
using BCF_Manager;
using BCFManager.Example;
using Xunit;

namespace BCFManager.Tests
{
    // The plug-in's base: settings in the registry and per project, the section-box maths and a
    // request running from the window side through the external event into the host's view.
    [Collection("Globals")]
    public class BaseTests
    {
        internal static void PumpUntil(Func<bool> done)
        {
            for (DateTime end = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < end; Thread.Sleep(10))
                System.Windows.Forms.Application.DoEvents();
        }

        private static void Near(XYZ expected, XYZ actual) => Assert.True(expected.DistanceTo(actual) < 1e-6, expected + " <> " + actual);

        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            Globals.bAllowStatisticsTracking = false;
            Globals.iZoomScreenPosX = 321;
            Globals.sViewSetting = "Shaded";
            Globals.SaveSettings();
            Globals.iZoomScreenPosX = 0;
            Globals.sViewSetting = "";

            Globals.ReadSettings();

            Assert.Equal(321, Globals.iZoomScreenPosX);
            Assert.Equal("Shaded", Globals.sViewSetting);
            Assert.False(Globals.bAllowStatisticsTracking);
        }

        [Fact]
        public void ColumnLayoutOfAProjectIsStoredPerUser()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var storage = PersistentSettingsStorage.Get(root, PersistentSettingsStorage.GeneratePersistUserId("Ann@Example.org"), "p1");
            DataGridColumnState title = storage.CreateColumnSettingsGroup(PersistentSettingsStorage.ISSUE_COLUMNS_STATE_GROUP)["Title"];
            title.Width = 240;
            title.DisplayIndex = 3;
            title.Visible = true;
            // A group with no settings, and a setting of another type, are read over.
            storage.CreateColumnSettingsGroup("Empty");
            ((SettingsGroup)storage.CreateColumnSettingsGroup("Tiles"))["Rows"] = 4;
            Assert.True(storage.Save(null));

            // The e-mail address is matched without regard to case.
            var read = PersistentSettingsStorage.Get(root, PersistentSettingsStorage.GeneratePersistUserId("ann@example.org"), "p1");
            var load = System.Threading.Tasks.Task.Run(() => read.Load(null));
            Assert.True(load.Wait(10000) && load.Result);
            DataGridColumnState stored = ((DataGridColumnStateGroup)read[PersistentSettingsStorage.ISSUE_COLUMNS_STATE_GROUP])["Title"];
            Assert.Equal((240, 3, true), (stored.Width, stored.DisplayIndex, stored.Visible));
            Directory.Delete(root, true);
        }

        [Fact]
        public void SectionBoxGoesToClippingPlanesAndBack()
        {
            UIApplication uiApp = Program.StartHost();
            Document doc = uiApp.ActiveUIDocument.Document;
            var view = (View3D)doc.ActiveView;
            var box = new BoundingBoxXYZ { Min = new XYZ(-1, -2, 0), Max = new XYZ(3, 4, 3), Transform = Transform.CreateRotationAtPoint(XYZ.BasisZ, 0.5, XYZ.Zero) };
            box.Transform.Origin = new XYZ(5, 2, 1);
            var coordinateBase = new XYZ(10, -4, 2);
            // Without and with a north angle: the planes are turned by it, and turned back when read.
            foreach (double northAngle in new[] { 0, 0.3 })
            {
                using (var t = new Transaction(doc, "box"))
                {
                    t.Start();
                    view.SetSectionBox(box);
                    t.Commit();
                }
                var viewpoint = new BC_ViewPoint(new BC_Issue(new BC_Project(BC_ProjectManager.GetInstance("", "1.0", "test")), "i"), "v");

                Assert.True(ClippingPlanes.GetPlanesFromRevit(view, ref viewpoint, coordinateBase, northAngle));
                Assert.Equal(6u, viewpoint.GetNumberOfClippingPlanes());
                uint tilted = 9;
                Assert.True(ClippingPlanes.SetPlanesToRevit(view, viewpoint, doc, ref tilted, coordinateBase, northAngle));

                // The same box in the model, though described from another origin.
                BoundingBoxXYZ back = view.GetSectionBox();
                Assert.Equal(0u, tilted);
                Assert.True(back.Enabled);
                Near(box.Transform.OfPoint(box.Min), back.Transform.OfPoint(back.Min));
                Near(box.Transform.OfPoint(box.Max), back.Transform.OfPoint(back.Max));

                // Kept planes (no reset): a viewpoint with only its top and bottom planes leaves the sides where they are.
                for (uint plane = 4; plane > 0; plane--)
                    viewpoint.RemoveClippingPlaneByIndex(plane - 1);
                Assert.True(ClippingPlanes.SetPlanesToRevit(view, viewpoint, doc, ref tilted, coordinateBase, northAngle, false));
                Near(back.Min, view.GetSectionBox().Min);
                Near(back.Max, view.GetSectionBox().Max);
            }
        }

        [Fact]
        public void SectionBoxRequestReachesTheViewThroughTheHandler()
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            // The host runs the raised event on its UI thread: here the WinForms loop of this thread.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                UIDocument uiDoc = Program.StartHost().ActiveUIDocument;
                var view = (View3D)uiDoc.ActiveView;
                Element door = new FilteredElementCollector(uiDoc.Document).WhereElementIsNotElementType().ToElements().First(e => e.Name == "Door 1");
                uiDoc.Selection.SetElementIds(new[] { door.Id });

                App_Interface.SetBoundingBox(true);
                Assert.False(view.IsSectionBoxActive);
                PumpUntil(() => view.IsSectionBoxActive);

                // The box of the selection, grown by 0.35 m (in feet) on each side.
                double grow = 0.35 * Globals.UnitsInMeters.FEET;
                BoundingBoxXYZ box = view.GetSectionBox();
                Near(new XYZ(4 - grow, -grow, -grow), box.Min);
                Near(new XYZ(5 + grow, 1 + grow, 2.2 + grow), box.Max);

                // Only the survey point selected: the box is switched on again as it was, not set from no element.
                using (var t = new Transaction(uiDoc.Document, "off")) { t.Start(); view.IsSectionBoxActive = false; t.Commit(); }
                uiDoc.Selection.SetElementIds(new[] { BasePoint.GetSurveyPoint(uiDoc.Document).Id });
                App_Interface.SetBoundingBox(true);
                PumpUntil(() => view.IsSectionBoxActive);
                Near(box.Min, view.GetSectionBox().Min);
                Near(box.Max, view.GetSectionBox().Max);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }
    }
}
