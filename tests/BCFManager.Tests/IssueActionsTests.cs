using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BCF_DOTNET;
using BCF_Manager;
using BCFManager.Example;
using Xunit;
using Form = System.Windows.Forms.Form;
using View = Autodesk.Revit.DB.View;

namespace BCFManager.Tests
{
    // The actions of the main window on issues, comments and viewpoints, as the example opens it:
    // the host stand-in with its model, DlgMain in a window, a new offline project with issues.
    [Collection("Globals")]
    public class IssueActionsTests : IDisposable
    {
        private readonly UIApplication uiApp;
        private readonly Form window;
        private readonly DlgMain dlg;
        private readonly BC_Project project;

        public IssueActionsTests()
        {
            BCFLicenseManager.Properties.Settings.Default["BCFLicenseServiceURL"] = "http://127.0.0.1:9/BCFLicenseService.svc";
            uiApp = Program.StartHost();
            window = Program.ShowMainWindow();
            dlg = window.Controls.OfType<DlgMain>().Single();
            // The tests work on the list (a first start shows the tiles).
            Get<ToolStripMenuItem>("tsMenuItem_View_List").PerformClick();
            Get<ToolStripButton>("tsButton_NewOfflineProject").PerformClick();
            project = Globals.mDataModel.GetActiveProject();
            for (uint status = 0; status < 3; status++)
            {
                var issue = project.CreateIssue();
                issue.SetTitle("Issue " + status);
                issue.SetStatus(status);
            }
            Call("ReloadIssues", true);
            Application.DoEvents();
        }

        public void Dispose() => window.Dispose();

        private T Get<T>(string name) => (T)typeof(DlgMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);

        private object Call(string name, params object[] args) =>
            typeof(DlgMain).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).Single(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(dlg, args);

        private DataGridView Grid => Get<DataGridView>("dgvIssues");

        // Selects the row of the issue as a click on it does.
        private void Select(int row)
        {
            Grid.ClearSelection();
            Grid.CurrentCell = Grid.Rows[row].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            Grid.Rows[row].Selected = true;
            Application.DoEvents();
        }

        private BC_Issue IssueOfRow(int row) => ((List<BC_Issue>)Call("GetSelectedIssues", true)).Single();

        private static ToolStripItem MenuItem(ContextMenuStrip menu, string key) =>
            menu.Items.Cast<ToolStripItem>().FirstOrDefault(i => i.Text == PRIVIVEX.Localization.GetText(key));


        // Runs the action on the modal dialog of type T once it is shown.
        private static void OnDialog<T>(Action<T> action) where T : Form
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        private static TC Control<TC>(Control form, string name) => (TC)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        // Answers the next modal window (a message box, a dialog) with the result.
        private static void Answer(DialogResult result)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (form == null) return;
                timer.Dispose();
                form.DialogResult = result;
            };
            timer.Start();
        }

        // The quick-edit panel's status button and owner list change the selected issue.
        [Fact]
        public void QuickEditResolvesAndAssigns()
        {
            Select(0);
            BC_Issue issue = IssueOfRow(0);
            var quick = Get<UcQuickEditIssues>("ucQuickEditIssues");
            Control<Button>(quick, "btnActionResolve").PerformClick();
            Assert.Equal(1u, issue.GetStatus());
            var owners = Control<ComboBox>(quick, "cbbAssignableUsers");
            owners.SelectedIndex = owners.Items.Count - 1;
            Assert.True(issue.HasOwner());
        }

        // The comment editor saves on Return; deleting asks first (answered Yes).
        [Fact]
        public void CommentEditedThenDeleted()
        {
            Select(1);
            BC_Issue issue = IssueOfRow(1);
            var quick = Get<UcQuickComment>("ucQuickComment");
            quick.Controls.OfType<TextBox>().Single().Text = "Frist";
            Control<Button>(quick, "btnSend").PerformClick();
            Call("ShowIssueData", true);
            Get<UcIssueDetails>("ucIssueDetails").CommentsSelectedCommentIndex = 0;
            Application.DoEvents();
            var edit = Get<UcEditComment>("ucEditComment");
            Control<TextBox>(edit, "edCommentText").Text = "First";
            typeof(UcEditComment).GetMethod("HandleKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(edit, new object[] { null, new KeyEventArgs(Keys.Return) });
            Assert.Equal("First", issue.GetCommentByIndex(0).GetText());
            Answer(DialogResult.Yes);
            Call("DeleteComment");
            Assert.Equal(0, issue.GetNumberOfComments());
        }

        // The auto-sync menu item switches the setting and its icon, and back.
        [Fact]
        public void AutoSyncSwitchedOnAndOff()
        {
            bool before = Globals.isAutoSyncEnabled;
            var item = Get<ToolStripMenuItem>("tsMenuItem_AutoSync");
            item.PerformClick();
            Assert.NotEqual(before, Globals.isAutoSyncEnabled);
            Assert.Equal(Globals.isAutoSyncEnabled ? 0 : 1, item.ImageIndex);
            item.PerformClick();
            Assert.Equal(before, Globals.isAutoSyncEnabled);
        }

        [Fact]
        public void FilterDialogNarrowsTheListAndResetWidensIt()
        {
            Assert.Equal(3, Grid.Rows.Count); // no status chosen: all shown
            OnDialog<FormHelpers.IssueFilterForm>(form =>
            {
                Control<CheckBox>(form, "chkShowResolved").Checked = false; // the dialog ticks all when none is set
                Control<CheckBox>(form, "chkShowClosed").Checked = false;
                Control<Button>(form, "btnOk").PerformClick();
            });
            Get<ToolStripMenuItem>("tsMenuItemFilter").PerformClick();
            Assert.False(Globals.bShowResolved);
            Assert.Equal(new[] { "Issue 0" }, Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[Globals.ISSUE_COLUMNNAME_TITLE].Value));
            Get<ToolStripMenuItem>("tsMenuItemResetFilter").PerformClick();
            Assert.Equal(2, Grid.Rows.Count); // active and resolved
        }

        [Fact]
        public void QuickCommentIsAddedToTheSelectedIssue()
        {
            Select(1);
            BC_Issue issue = IssueOfRow(1);
            var quick = Get<UcQuickComment>("ucQuickComment");
            quick.Controls.OfType<TextBox>().Single().Text = "Please check the door";
            Control<Button>(quick, "btnSend").PerformClick();
            Assert.Equal(1, issue.GetNumberOfComments());
            Assert.Equal("Please check the door", issue.GetCommentByIndex(0).GetText());
        }


        // Capture as the capture button does once it has the snapshot (the host window's snapshot
        // needs the Windows API): the image into the comment, then the camera and the selected
        // components of the stand-in's view into its viewpoint (SetView). Made the issue's default, a double-click on the issue zooms back to it;
        // the section box button boxes the selection.
        [Fact]
        public void ViewpointCapturedFromTheViewIsZoomedTo()
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            var view = (View3D)doc.ActiveView;
            Element door = new FilteredElementCollector(doc).First(e => e.Name == "Door 1");
            void Orient(XYZ forward)
            {
                using (var t = new Transaction(doc, "camera")) { t.Start(); view.SetOrientation(new ViewOrientation3D(new XYZ(4, -20, 1), XYZ.BasisZ, forward)); t.Commit(); }
            }
            Orient(XYZ.BasisY);
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { door.Id });
            Globals.sLinkObjects = Globals.COMPONENT_OPTION_SELECTED;
            Select(1);
            BC_Issue issue = IssueOfRow(1);
            BC_Comment comment = issue.CreateComment();
            byte[] png;
            using (var image = new System.Drawing.Bitmap(4, 3))
            using (var stream = new System.IO.MemoryStream()) { image.Save(stream, System.Drawing.Imaging.ImageFormat.Png); png = stream.ToArray(); }
            Assert.True(ManageComment.ReplaceCommentSnapshotImage(comment, png));
            BC_ViewPoint viewpoint = comment.GetViewPoint();
            Assert.True((bool)Call("SetView", true, viewpoint, false));
            Assert.True(viewpoint.MoveComponentIteratorToIfcGuid("0u4wgLe6n0ABVaiXyikbkA"));
            Assert.True(viewpoint.GetComponent().IsSelected());

            Call("ShowIssueData", true);
            Get<UcIssueDetails>("ucIssueDetails").CommentsSelectedCommentIndex = 0;
            Get<ToolStripButton>("tsButton_VPMakeDefault").PerformClick();
            Assert.Same(viewpoint, issue.GetDefaultViewPoint());

            Orient(XYZ.BasisX);
            uiApp.ActiveUIDocument.Selection.SetElementIds(new ElementId[0]);
            Globals.zoomToMode = ZoomToMode.FullZoom;
            // The first zoom makes the manager's own 3D view (camera only); the second applies the
            // components too. The external event runs each zoom.
            for (int i = 0; i < 2; i++)
            {
                Call("dgvIssues_CellDoubleClick", Grid, new DataGridViewCellEventArgs(1, 1));
                Application.DoEvents();
            }
            var active = (View3D)doc.ActiveView;
            Assert.True(active.GetOrientation().ForwardDirection.DistanceTo(XYZ.BasisY) < 1e-6);
            Assert.Equal(new[] { door.Id }, uiApp.ActiveUIDocument.Selection.GetElementIds());

            // Captured again from the manager's view, active though opened after the model's view: the
            // same scale and the same eye across the view (along it, the distance follows the window's shape).
            BC_Comment again = issue.CreateComment();
            Assert.True(ManageComment.ReplaceCommentSnapshotImage(again, png));
            Assert.True((bool)Call("SetView", true, again.GetViewPoint(), false));
            BC_3DPoint eye = viewpoint.GetOrthogonalCameraViewPoint(), eyeAgain = again.GetViewPoint().GetOrthogonalCameraViewPoint();
            Assert.Equal(viewpoint.GetOrthogonalCameraViewToWorldScale(), again.GetViewPoint().GetOrthogonalCameraViewToWorldScale(), 6);
            Assert.Equal((Math.Round(eye.GetX(), 6), Math.Round(eye.GetZ(), 6)), (Math.Round(eyeAgain.GetX(), 6), Math.Round(eyeAgain.GetZ(), 6)));

            Get<ToolStripButton>("tsButton_VPBoundingBox").PerformClick();
            Application.DoEvents();
            active = (View3D)doc.ActiveView;
            Assert.True(active.IsSectionBoxActive);
            Assert.True(active.GetSectionBox().Min.Z <= 0 && active.GetSectionBox().Max.Z >= 2.2);

            // A 2D viewpoint of a plan: the zoom opens the plan as it was shown and gives it the manager's
            // plan template, with no error shown.
            View plan, template;
            using (var t = new Transaction(doc, "plan")) { t.Start(); plan = new View(doc, ViewType.FloorPlan, "Level 1"); template = new View(doc, ViewType.FloorPlan, Globals.BCF_TEMPLATENAME1, true); t.Commit(); }
            uiApp.ActiveUIDocument.ActiveView = plan;
            UIView planWindow = uiApp.ActiveUIDocument.GetOpenUIViews().Single(v => v.ViewId == plan.Id);
            IList<XYZ> planCorners = planWindow.GetZoomCorners();
            BC_Comment drawing = issue.CreateComment();
            Assert.True(ManageComment.ReplaceCommentSnapshotImage(drawing, png));
            Assert.True((bool)Call("SetView", false, drawing.GetViewPoint(), false));
            planWindow.ZoomAndCenterRectangle(XYZ.Zero, new XYZ(1, 1, 0));
            uiApp.ActiveUIDocument.ActiveView = active;
            Form shown = null;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) => { shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible); if (shown != null) shown.DialogResult = DialogResult.OK; };
                timer.Start();
                Call("ZoomTo", issue, (uint)issue.GetNumberOfComments() - 1, true);
            }
            Assert.Null(shown);
            Assert.Same(plan, doc.ActiveView);
            Assert.True(planCorners[0].DistanceTo(planWindow.GetZoomCorners()[0]) < 1e-6 && planCorners[1].DistanceTo(planWindow.GetZoomCorners()[1]) < 1e-6);
            Assert.Equal(template.Id, plan.ViewTemplateId);
        }

        // A BCF 2.1 viewpoint selecting Door 1 with only Wall 1 in the exceptions of a visible
        // default: the full zoom hides Wall 1 alone and selects Door 1.
        [Fact]
        public void ZoomToABcf21ViewpointHidesOnlyItsVisibilityExceptions()
        {
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            System.IO.Directory.CreateDirectory(dir);
            project.Load(CoreModelTests.BuildFile(dir, true));
            System.IO.Directory.Delete(dir, true);
            // The file's snapshot is no image: the row shows a real one.
            using (var image = new System.Drawing.Bitmap(4, 3))
            using (var stream = new System.IO.MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                project.GetIssueByIndex(3).GetDefaultViewPoint().GetSnapShot().SetImage(stream.ToArray(), (uint)stream.Length);
            }
            Call("ReloadIssues", true);
            int row = Grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[Globals.ISSUE_COLUMNNAME_TITLE].Value == "Duct hits beam").Index;
            Select(row);
            Globals.zoomToMode = ZoomToMode.FullZoom;
            for (int i = 0; i < 2; i++)
            {
                Call("dgvIssues_CellDoubleClick", Grid, new DataGridViewCellEventArgs(1, row));
                Application.DoEvents();
            }
            Document doc = uiApp.ActiveUIDocument.Document;
            Assert.Equal(new[] { "Wall 1" }, new FilteredElementCollector(doc).Where(e => e.IsHidden(doc.ActiveView)).Select(e => e.Name));
            Assert.Equal(new[] { "Door 1" }, uiApp.ActiveUIDocument.Selection.GetElementIds().Select(id => doc.GetElement(id).Name));
        }

        // A comment on issue 1 with a viewpoint of the stand-in view (a door and a wall selected), chosen in the details.
        private BC_ViewPoint CommentWithViewpoint(out BC_Issue issue)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            uiApp.ActiveUIDocument.Selection.SetElementIds(new FilteredElementCollector(doc).Where(e => e.Name == "Door 1" || e.Name == "Wall 2").Select(e => e.Id).ToList());
            Globals.sLinkObjects = Globals.COMPONENT_OPTION_SELECTED;
            Select(1);
            issue = IssueOfRow(1);
            BC_Comment comment = issue.CreateComment();
            using (var image = new System.Drawing.Bitmap(4, 3))
            using (var stream = new System.IO.MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                Assert.True(ManageComment.ReplaceCommentSnapshotImage(comment, stream.ToArray()));
            }
            Assert.True((bool)Call("SetView", true, comment.GetViewPoint(), false));
            Get<UcIssueDetails>("ucIssueDetails").ReloadIssueData();
            Get<UcIssueDetails>("ucIssueDetails").CommentsSelectedCommentIndex = 0;
            return comment.GetViewPoint();
        }

        // The info dialog lists the viewpoint's components; choosing their rows selects them in the model.
        [Fact]
        public void ViewpointInfoSelectsItsComponentsInTheModel()
        {
            CommentWithViewpoint(out _);
            uiApp.ActiveUIDocument.Selection.SetElementIds(new ElementId[0]);
            int rows = -1;
            OnDialog<DlgIFCinfo>(form =>
            {
                var grid = Control<DataGridView>(form, "dgvIFC");
                rows = grid.RowCount;
                grid.SelectAll();
                form.Close();
            });
            Get<ToolStripButton>("tsButton_VPViewpointInfo").PerformClick();
            Assert.Equal(2, rows);
            Assert.Equal(new[] { "Door 1", "Wall 2" }, uiApp.ActiveUIDocument.Selection.GetElementIds().Select(id => uiApp.ActiveUIDocument.Document.GetElement(id).Name).OrderBy(n => n));
        }

        // Quick zoom, chosen from the zoom menu, turns the stand-in's view to the viewpoint's camera.
        [Fact]
        public void QuickZoomTurnsTheView()
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            void Orient(XYZ forward)
            {
                using (var t = new Transaction(doc, "camera")) { t.Start(); ((View3D)doc.ActiveView).SetOrientation(new ViewOrientation3D(new XYZ(4, -20, 1), XYZ.BasisZ, forward)); t.Commit(); }
            }
            Orient(XYZ.BasisY);
            CommentWithViewpoint(out _);
            Orient(XYZ.BasisX);
            var zoom = Get<ToolStripSplitButton>("tsSplitButton_VPZoomTo");
            Get<ToolStripMenuItem>("tsMenu_VPQuickZoom").PerformClick();
            Assert.Equal(ZoomToMode.QuickZoom, Globals.zoomToMode);
            zoom.PerformClick();
            Application.DoEvents();
            Assert.True(((View3D)doc.ActiveView).GetOrientation().ForwardDirection.DistanceTo(XYZ.BasisY) < 1e-6);
        }

        [Fact]
        public void DeletedViewpointLeavesTheComment()
        {
            CommentWithViewpoint(out BC_Issue issue);
            Get<ToolStripButton>("tsButton_VPDelete").PerformClick();
            Assert.False(issue.GetCommentByIndex(0).HasViewPoint());
            Assert.Equal(1, issue.GetNumberOfComments());
        }

        // A file project has no approvers: the list's menu offers no approval, and the approval
        // command refuses the change (IsOperationAllowed), leaving the issue as it was.
        [Fact]
        public void ApprovalRefusedOnAFileProject()
        {
            Select(1);
            BC_Issue issue = IssueOfRow(1);
            string modified = issue.GetModifiedOn();
            var menu = (ContextMenuStrip)Call("ProcessRightClickOnItem", 1);
            Assert.Null(MenuItem(menu, Globals.GUI_APPROVE));
            var data = new RightClickEventData { ItemData = new List<ItemData> { new ItemData { Issue = issue, IssueIndex = 1 } } };
            Call("itemApproveNow_Click", this, data);
            Assert.Equal(BC_ApprovalStatus.approvalStatusUnchanged, issue.GetApprovalStatus());
            Assert.Equal(modified, issue.GetModifiedOn());
        }

        [Fact]
        public void ResolveFromTheContextMenuReachesTheIssue()
        {
            Select(0);
            BC_Issue issue = IssueOfRow(0);
            Assert.Equal(0u, issue.GetStatus());
            var menu = (ContextMenuStrip)Call("ProcessRightClickOnItem", 0);
            MenuItem(menu, Globals.GUI_RESOLVE).PerformClick();
            Assert.Equal(1u, issue.GetStatus());
        }
    }
}
