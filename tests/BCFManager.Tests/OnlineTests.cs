/*
 * Runs the online workflow against a BCF server hosted in-process. Each test gets a fresh server
 * on a free loopback port, holding one project, Tower, with three members of different roles and
 * two IDS specification sets; Dispose stops it. Connect signs a new BC_ProjectManager in as one
 * member and picks the first project, so several connections in one test act as separate clients
 * of the same server. ShowConnectedMainWindow drives the real main window and its connect dialog
 * to that server, and the row helpers reach DlgMain's private grid, methods and menu through
 * reflection. Most tests then read the result back through another connection.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BCF_DOTNET;
using BCF_Manager;
using BCFManager.Example;
using Xunit;

namespace BCFManager.Tests
{
    // The online side against the BCF server stand-in, started in-process on a free loopback port.
    [Collection("Globals")]
    public class OnlineTests : IDisposable
    {
        // The IDS specification sets of the project Tower, as a file given to the server holds them.
        internal const string IDSSets = "{ Tower: [ { id: 7, title: 'Architecture', specifications: [ { name: 'Walls', applicability: [ { type: 'entity', name: 'IFCWALL' } ] } ] },"
            + " { id: 9, title: 'Structure', specifications: [ { name: 'Beams', applicability: [ { type: 'entity', name: 'IFCBEAM' } ] } ] } ] }";

        /// <summary>
        /// xUnit builds a new instance per test, so every test starts with a server holding only
        /// what the constructor seeds.
        /// </summary>
        private readonly BcfServer.Server server;
        /// <summary>
        /// Host and port in the form that Connect, the connect dialog and the version-check test
        /// pass on.
        /// </summary>
        private readonly string space;

        public OnlineTests()
        {
            int port = FreePort();
            space = "127.0.0.1:" + port;
            // The second argument is the add-on version the server offers to the version check,
            // compared with the version each client passes to BC_ProjectManager.
            server = new BcfServer.Server(port, "9.1.0.0");
            // AddProject returns the key the member calls need.
            string project = server.AddProject("Tower");
            server.AddMember(project, "lead@example.com", "Lea Lead", "project_leader");
            // Two members share a display name but differ in email and role; the favourite test
            // expects both to appear in the notify list.
            server.AddMember(project, "rev@example.com", "Rob Review", "reviewer");
            server.AddMember(project, "rob@example.org", "Rob Review", "editor");
            // The sets are keyed by project title, so the Tower entry of IDSSets belongs to the
            // project just added.
            server.AddIDSSpecificationSets(IDSSets);
            // Started only after the project, members and sets are in place.
            server.Start();
        }

        public void Dispose() => server.Stop();

        internal static int FreePort()
        {
            // Port 0 makes the OS choose a free loopback port; the listener is stopped so the
            // caller can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private BC_ProjectManager Connect(string email, string refreshToken = "")
        {
            var manager = new BC_ProjectManager("", "5.0.0.0", "Rvt");
            manager.SetActiveUser(email, email);
            // The automatic BCF API mode with empty connect data.
            manager.SetConnectData("", BC_ConnectMode.connectModeBcfApiAuto);
            // An empty refresh token starts a fresh sign-in; a token from an earlier sign-in can
            // be passed instead, and ConnectErrorsCarryTheirCodes shows that a spent one is
            // refused.
            manager.Connect(space, refreshToken, false);
            // Index 0 is the only project the server holds.
            manager.SelectProjectByIndex(0);
            return manager;
        }

        /// <summary>
        /// Reads a private instance field by name from the object's runtime type; a wrong name
        /// leaves GetField null and the call throws.
        /// </summary>
        private static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        // The main window, connected to the stand-in as a user does it through the connect dialog.
        private Form ShowConnectedMainWindow()
        {
            // Points the licence service at a local address before the host starts, so the licence
            // check does not reach a real service.
            BCFLicenseManager.Properties.Settings.Default["BCFLicenseServiceURL"] = "http://127.0.0.1:9/BCFLicenseService.svc";
            Program.StartHost();
            Globals.mWS_Params.User_email_OFFLINE = "lead@example.com";
            // The offline user is saved as the project leader before the window is created, so the
            // window works with the leader's rights.
            Globals.SaveSettings();
            Form window = Program.ShowMainWindow();
            var dlg = window.Controls.OfType<DlgMain>().Single();
            Application.DoEvents();
            // The tick runs on the UI thread from the message loop, so it can fill the connect
            // dialog while the split-button click below is still running.
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // The connect dialog, as a user fills it: the space, Connect, the project, OK.
                timer.Tick += (s, e) =>
                {
                    var connect = Application.OpenForms.OfType<DlgConnect>().FirstOrDefault(f => f.Visible);
                    if (connect == null) return;
                    // Stopped at once so the dialog is filled a single time, even if the clicks
                    // below let further ticks run.
                    timer.Stop();
                    Get<ComboBox>(connect, "cmb_WS").Text = space;
                    Get<Button>(connect, "btnConnect").PerformClick();
                    // Items[0] exists only after btnConnect has listed the server's projects.
                    Get<ListView>(connect, "lvProjects").Items[0].Selected = true;
                    Get<Button>(connect, "btnOK").PerformClick();
                };
                timer.Start();
                Get<ToolStripSplitButton>(dlg, "tsSplitButton_Connect").PerformButtonClick();
            }
            // The caller owns the window and disposes it through its using block.
            return window;
        }

        // The first row of the list selected, as a click on it does.
        private static BC_Issue SelectFirstRow(DlgMain dlg)
        {
            // Switches to the list first, since the tile view may be showing, and the grid is what
            // gets selected here.
            Get<ToolStripMenuItem>(dlg, "tsMenuItem_View_List").PerformClick();
            var grid = Get<DataGridView>(dlg, "dgvIssues");
            grid.ClearSelection();
            // CurrentCell must be a visible cell, so the first visible one in the row is used;
            // setting it and marking the row Selected is how a mouse click leaves the grid.
            grid.CurrentCell = grid.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            grid.Rows[0].Selected = true;
            // Lets the selection-change handlers run before the selected issues are read.
            Application.DoEvents();
            // Single fails unless exactly one issue is selected.
            return ((List<BC_Issue>)Method("GetSelectedIssues").Invoke(dlg, new object[] { true })).Single();
        }

        /// <summary>
        /// Takes the first private method with that name, whatever its parameters.
        /// </summary>
        private static MethodInfo Method(string name) => typeof(DlgMain).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).First(m => m.Name == name);

        // The entry of the list's right-click menu with the text of the key.
        private static void ClickInRowMenu(DlgMain dlg, string key)
        {
            // Row 0's context menu is built by the list's own right-click handler.
            var menu = (ContextMenuStrip)Method("ProcessRightClickOnItem").Invoke(dlg, new object[] { 0 });
            // Entries are matched by their localized text, so the lookup follows the loaded
            // language; Single fails if the entry is missing or present twice.
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == PRIVIVEX.Localization.GetText(key)).PerformClick();
        }

        [Fact]
        public void PublishedIssueIsReadBackByASecondConnection()
        {
            var lead = Connect("lead@example.com");
            var project = lead.GetActiveProject();
            Assert.True(lead.IsOnlineMode());
            Assert.Equal("Tower", project.GetTitle());
            // The role string given to the server reads back as the reviewer enum on the client.
            Assert.Equal(BC_TeamMemberRole.teamMemberRoleReviewer, project.GetUserByIndex(project.GetUserIndexByGuid("rev@example.com")).GetRole());

            var issue = project.CreateIssue();
            issue.SetTitle("Duct hits beam");
            issue.SetPriority(3); // High
            issue.AddLabelByIndex(0); // the label list has no empty entry: 0 is a label
            issue.CreateComment().SetText("Please move the duct");
            // Marks the issue for publishing; after a successful IssuePublishNow it counts as
            // published with no pending changes.
            issue.IncludeInPublish(true);
            Assert.True(Globals.IssuePublishNow(issue, new Dictionary<string, BC_Issue>(), false));
            Assert.True(issue.IsPublished());
            Assert.False(issue.HasChanges());

            // A second manager, signed in as the reviewer, loads the project from the server, so
            // everything checked below made the round trip.
            var other = Connect("rev@example.com").GetActiveProject();
            Assert.Equal(1u, other.GetNumberOfIssues());
            var read = other.GetIssueByIndex(0);
            Assert.Equal("Duct hits beam", read.GetTitle());
            // Priority 3 reads back as High through the project's priority list, and label index 0
            // as Architecture through its label list.
            Assert.Equal("High", other.GetIssuePriorityLabelByIndex(read.GetPriority()));
            Assert.Equal("Please move the duct", read.GetCommentByIndex(0).GetText());
            Assert.Equal("Architecture", other.GetIssueLabelLabelByIndex(read.GetLabelByIndex(0)));
            Assert.Equal("lead@example.com", read.GetCreator());
            // The reviewer may add comments but may not rename the topic.
            Assert.False(read.IsOperationAllowed(BC_Operation.operationIssueChangeTitle));
            Assert.True(read.IsOperationAllowed(BC_Operation.operationIssueCreateComment));

            // The add-on version the server was started with is newer than 5.0.0.0.
            for (int i = 0; i < 50 && lead.GetVersionCheckStatus() <= 1; i++) Thread.Sleep(100);
            // The check runs in the background: the loop polls every 100 ms, at most 50 times
            // (about 5 s), while the status is still 1 or lower.
            Assert.Equal(3u, lead.GetVersionCheckStatus());
        }

        [Fact]
        public void PublishWithoutEditRightIsRefusedAsAccessDenied()
        {
            var lead = Connect("lead@example.com").GetActiveProject();
            var issue = lead.CreateIssue();
            issue.SetTitle("Wall too thin");
            // Publish on the issue itself, not IssuePublishNow, seeds the server.
            issue.Publish();

            var reviewer = Connect("rev@example.com").GetActiveProject().GetIssueByIndex(0);
            reviewer.SetTitle("Wall is fine");
            var problems = new Dictionary<string, BC_Issue>();
            // The reviewer's rename is only local; the publish fails, and the issue keeps the
            // server's answer as its active error.
            Assert.False(Globals.IssuePublishNow(reviewer, problems, false));
            Assert.Equal(BC_MessageCode.messageCodeAccessDenied, reviewer.GetActiveError().GetCode());

            // The server kept the leader's title.
            reviewer.Reload();
            // Reload replaces the local edit with the server's state.
            Assert.Equal("Wall too thin", reviewer.GetTitle());
        }

        // A reviewer may comment but not change the topic: the comment goes on its own.
        [Fact]
        public void ReviewersCommentIsPublished()
        {
            var seed = Connect("lead@example.com").GetActiveProject().CreateIssue();
            seed.SetTitle("Wall too thin");
            seed.Publish();

            var reviewer = Connect("rev@example.com").GetActiveProject().GetIssueByIndex(0);
            reviewer.CreateComment().SetText("Fine by me");
            // Only the comment is new, so the publish succeeds for a role that may not change the
            // title.
            Assert.True(Globals.IssuePublishNow(reviewer, new Dictionary<string, BC_Issue>(), false));
            // A fresh leader connection reads the comment back from the server.
            Assert.Equal("Fine by me", Connect("lead@example.com").GetActiveProject().GetIssueByIndex(0).GetCommentByIndex(0).GetText());
        }

        // The plug-in's own version (7.2) against a server that offers 7.0: no newer version.
        [Fact]
        public void VersionCheckWithAnOlderServerFindsNoNewerVersion()
        {
            int port = FreePort();
            // A second server offering an older add-on version, seeded only with the project and
            // its leader.
            var older = new BcfServer.Server(port, "7.0.0.0");
            older.AddMember(older.AddProject("Tower"), "lead@example.com", "Lea Lead", "project_leader");
            older.Start();
            // The finally stops this extra server even when an assert fails.
            try
            {
                // The client passes the plug-in's own assembly file version, so the check compares
                // that with the older server's.
                var manager = new BC_ProjectManager("", Globals.GetAssemblyFileVersion(), "Rvt");
                manager.SetActiveUser("lead@example.com", "lead@example.com");
                manager.Connect("127.0.0.1:" + port, "", false);
                for (int i = 0; i < 50 && manager.GetVersionCheckStatus() <= 1; i++) Thread.Sleep(100);
                Assert.Equal(2u, manager.GetVersionCheckStatus());
            }
            finally { older.Stop(); }
        }

        [Fact]
        public void ConnectErrorsCarryTheirCodes()
        {
            // Nothing listens on the port: a connection error (2).
            var closed = new BC_ProjectManager("", "5.0.0.0", "Rvt");
            // FreePort hands back a port just released, so nothing listens there; the error code
            // is then parsed out of the exception message.
            var ex = Assert.ThrowsAny<Exception>(() => closed.Connect("127.0.0.1:" + FreePort(), "", false));
            Assert.Equal(2, Globals.Get_BC_ExceptionCode(ex.Message));
            // A failed connect leaves the manager offline.
            Assert.False(closed.IsOnlineMode());

            // A refresh token is good for one sign-in only: the used one is refused (29).
            var lead = Connect("lead@example.com");
            // The refresh token of the first sign-in is spent by the next Connect, so reusing it
            // in the third throws.
            string used = lead.GetRefreshToken();
            Connect("lead@example.com", used);
            ex = Assert.ThrowsAny<Exception>(() => Connect("lead@example.com", used));
            // The code is matched as text with its trailing space, so 29 is not taken as the start
            // of a longer number.
            Assert.Contains("BC_Exception: 29 ", ex.Message);
        }

        [Fact]
        public void ConnectFromTheMainWindowChangeAnIssueAndPublish()
        {
            var seed = Connect("lead@example.com").GetActiveProject().CreateIssue();
            seed.SetTitle("Wall too thin");
            seed.Publish();

            // The window is disposed before the reviewer connection reads the server.
            using (Form window = ShowConnectedMainWindow())
            {
                var dlg = window.Controls.OfType<DlgMain>().Single();
                // The server's add-on version is newer: the update-available button shows.
                Assert.True(Get<ToolStripButton>(dlg, "tsButton_NewVersion").Available);
                // The recent projects list keeps the sign-in's refresh token for the next connect.
                Assert.Equal(Globals.mDataModel.GetRefreshToken(), Globals.MRUs_Project[0].sRefreshToken);
                // Index 0 is the seeded issue, loaded by the window's connect.
                BC_Issue issue = Globals.mDataModel.GetActiveProject().GetIssueByIndex(0);
                issue.SetTitle("Wall far too thin");
                issue.IncludeInPublish(true);
                // PerformButtonClick runs the split button's main action, the publish, not its
                // drop-down.
                Get<ToolStripSplitButton>(dlg, "tsSplitButton_Publish").PerformButtonClick();
            }

            var other = Connect("rev@example.com").GetActiveProject();
            Assert.Equal("Wall far too thin", other.GetIssueByIndex(0).GetTitle());
        }

        // Discarding all unpublished changes removes an issue that never reached the server.
        [Fact]
        public void DiscardRemovesAnUnpublishedIssue()
        {
            var seed = Connect("lead@example.com").GetActiveProject().CreateIssue();
            seed.SetTitle("Wall too thin");
            seed.Publish();

            using (Form window = ShowConnectedMainWindow())
            {
                BC_Project project = Globals.mDataModel.GetActiveProject();
                project.CreateIssue().SetTitle("Door too narrow");
                // Drops the unpublished issue and reloads from the server, leaving only the seeded
                // issue and no pending changes.
                window.Controls.OfType<DlgMain>().Single().DiscardAndReloadIssues();
                Assert.Equal("Wall too thin", project.GetIssueByIndex(0).GetTitle());
                Assert.Equal(1u, project.GetNumberOfIssues());
                Assert.False(project.HasChanges());
            }
        }

        // Another client renames the issue on the server: choosing it with auto-sync on pulls the
        // new title into the list row.
        [Fact]
        public void AutoSyncPullShowsTheReloadedTitleInTheListRow()
        {
            var seed = Connect("lead@example.com").GetActiveProject().CreateIssue();
            seed.SetTitle("Wall too thin");
            seed.Publish();

            using (Form window = ShowConnectedMainWindow())
            {
                var dlg = window.Controls.OfType<DlgMain>().Single();
                // A separate connection renames and publishes, so the window's copy is now out of
                // date.
                var renamed = Connect("lead@example.com").GetActiveProject().GetIssueByIndex(0);
                renamed.SetTitle("Wall far too thin");
                renamed.Publish();
                var autoSync = Get<ToolStripMenuItem>(dlg, "tsMenuItem_AutoSync");
                // Turns auto-sync on; the click in finally turns it back, as the setting lives in
                // Globals and would carry into later tests.
                autoSync.PerformClick();
                try
                {
                    // Selecting the row triggers the pull; the new title is checked on the issue
                    // object and on the grid cell.
                    Assert.Equal("Wall far too thin", SelectFirstRow(dlg).GetTitle());
                    Assert.Equal("Wall far too thin", Get<DataGridView>(dlg, "dgvIssues").Rows[0].Cells["issueTitle"].Value);
                }
                finally
                {
                    autoSync.PerformClick();
                }
            }
        }

        // Another client changed the issue on the server meanwhile: the publish fails, and the
        // list's menu offers to overwrite the server's version.
        [Fact]
        public void AFailedPublishOfAnIssueChangedOnTheServerCanBeOverwritten()
        {
            var seed = Connect("lead@example.com").GetActiveProject().CreateIssue();
            seed.SetTitle("Wall too thin");
            seed.Publish();

            using (Form window = ShowConnectedMainWindow())
            {
                var dlg = window.Controls.OfType<DlgMain>().Single();
                var renamed = Connect("lead@example.com").GetActiveProject().GetIssueByIndex(0);
                renamed.SetTitle("Wall far too thin");
                renamed.Publish();
                BC_Issue issue = SelectFirstRow(dlg);
                issue.SetTitle("Wall is fine");
                // The window's own problem map receives the failed issue, and that entry is what
                // lets the row menu offer to overwrite.
                Assert.False(Globals.IssuePublishNow(issue, Get<Dictionary<string, BC_Issue>>(dlg, "publishIssueProblems"), false));
                // Overwriting pushes the local title over the other client's rename.
                ClickInRowMenu(dlg, Globals.GUI_MENU_OVERWRITE_PUBLISH);
            }

            Assert.Equal("Wall is fine", Connect("rev@example.com").GetActiveProject().GetIssueByIndex(0).GetTitle());
        }

        // The IDS specification sets and the IDS feature come from the server with the project,
        // and so do the server's versions that Info shows; offline there are none.
        [Fact]
        public void ConnectFromTheMainWindowLoadsTheIDSSetsFeatureAndServerVersions()
        {
            // The window is disposed at the end of the block, but the data model is global and
            // stays connected until Discard.
            using (ShowConnectedMainWindow())
            {
                var sets = Globals.mDataModel.GetActiveProject().m_idsSpecificationSets;
                // The sets arrive parsed from IDSSets into objects with titles, specifications and
                // applicability entries.
                Assert.Equal(new[] { "Architecture", "Structure" }, sets.Select(s => s.m_title));
                Assert.Equal("IFCBEAM", sets[1].m_specifications.Single().m_applicability.Single().m_name);
                Assert.True(Globals.IsIDSAvailable());
                // The web service version reported is the server assembly's version.
                Assert.Equal(typeof(BcfServer.Server).Assembly.GetName().Version.ToString(), Globals.mDataModel.GetWSVersionString());
            }
            // Discarding drops the connected project; after that IDS is unavailable and the
            // database version string is empty.
            Globals.mDataModel.Discard();
            Assert.False(Globals.IsIDSAvailable());
            Assert.Equal("", Globals.mDataModel.GetDBVersionString());
        }

        // The approver approves the resolved issue from the list's menu; the approval reaches the
        // server with the topic.
        [Fact]
        public void ApprovalFromTheListMenuIsPublished()
        {
            var lead = Connect("lead@example.com").GetActiveProject();
            var seed = lead.CreateIssue();
            seed.SetTitle("Wall too thin");
            // Seeded as resolved with the leader as approver, so the leader's window offers
            // approval in the row menu.
            seed.SetStatus(BC_IssueStatus.IssueStatusResolved);
            seed.AddApproverByIndex(lead.GetUserIndexByGuid("lead@example.com"));
            seed.Publish();

            using (Form window = ShowConnectedMainWindow())
            {
                var dlg = window.Controls.OfType<DlgMain>().Single();
                BC_Issue issue = SelectFirstRow(dlg);
                ClickInRowMenu(dlg, Globals.GUI_APPROVE);
                // Approval changes the issue only locally; the publish below sends it.
                Assert.Equal(BC_ApprovalStatus.approvalStatusApproved, issue.GetApprovalStatus());
                issue.IncludeInPublish(true);
                Get<ToolStripSplitButton>(dlg, "tsSplitButton_Publish").PerformButtonClick();
            }

            var read = Connect("rev@example.com").GetActiveProject().GetIssueByIndex(0);
            // The approval is read from the status of the approver entry.
            Assert.Equal(BC_ApprovalStatus.approvalStatusApproved, read.GetApproverByIndex(0).m_status);
        }

        // A red favourite from the list's menu and a user picked in the notify list go to the
        // server with the topic; the red favourites filter shows the marked issue alone.
        [Fact]
        public void FavouriteAndNotifiedUserArePublished()
        {
            var lead = Connect("lead@example.com").GetActiveProject();
            // Two issues, so the favourites filter has one to hide.
            foreach (string title in new[] { "Wall too thin", "Door too narrow" })
            {
                var seed = lead.CreateIssue();
                seed.SetTitle(title);
                seed.Publish();
            }

            string marked;
            using (Form window = ShowConnectedMainWindow())
            {
                var dlg = window.Controls.OfType<DlgMain>().Single();
                BC_Issue issue = SelectFirstRow(dlg);
                marked = issue.GetTitle();
                ClickInRowMenu(dlg, Globals.GUI_MENU_SET_RED_FAVORITE);
                var notify = Get<UcSelectNotifiedUsers>(dlg, "ucSelectNotifiedUsers");
                Assert.True(notify.Enabled);
                var users = Get<ComboBox>(notify, "cbbNotify");
                // Namesakes are both listed.
                Assert.Equal(2, users.Items.Cast<object>().Count(u => u.ToString().Contains("Rob")));
                // Picks the first namesake in the combo's list; the final assert expects that
                // entry to be the reviewer member.
                users.SelectedIndex = users.Items.Cast<object>().ToList().FindIndex(u => u.ToString().Contains("Rob"));

                // The red favourites filter is switched on, checked, then switched off again
                // before publishing.
                Get<ToolStripMenuItem>(dlg, "tsMenuItemFavoritesRed").PerformClick();
                Assert.Equal(new[] { marked }, Get<DataGridView>(dlg, "dgvIssues").Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => (string)r.Cells["issueTitle"].Value));
                Get<ToolStripMenuItem>(dlg, "tsMenuItemFavoritesRed").PerformClick();

                issue.IncludeInPublish(true);
                Get<ToolStripSplitButton>(dlg, "tsSplitButton_Publish").PerformButtonClick();
            }

            var other = Connect("rev@example.com").GetActiveProject();
            // The reading side's issue order is not relied on: the marked issue is found by title
            // among both.
            var read = Enumerable.Range(0, 2).Select(i => other.GetIssueByIndex((uint)i)).Single(i => i.GetTitle() == marked);
            Assert.True(Globals.IssueIsInFavoritesSet(read, (uint)BC_FavoriteSet.FavoritesSetRed));
            Assert.Equal("rev@example.com", read.GetNotifiedUserByIndex(0).GetEmail());
        }

        [Fact]
        public void MultiEditChangesOnlyTheFieldChangedOnEachIssue()
        {
            var lead = Connect("lead@example.com").GetActiveProject();
            foreach (string title in new[] { "Wall too thin", "Door too narrow" })
            {
                var seed = lead.CreateIssue();
                seed.SetTitle(title);
                seed.SetDescription(title + "?");
                // Title lengths 13 and 15 give priorities 1 and 0 and milestones 2 and 1, so the
                // two issues differ in the kept fields.
                seed.SetPriority((uint)title.Length % 3);
                seed.SetMilestone((uint)title.Length % 3 + 1); // Construction, Design
                seed.SetOwnerByIndex(lead.GetUserIndexByGuid("rev@example.com"));
                seed.Publish();
            }

            using (Form window = ShowConnectedMainWindow())
            {
                var dlg = window.Controls.OfType<DlgMain>().Single();
                BC_Project project = Globals.mDataModel.GetActiveProject();
                // Snapshots each issue's title, description, priority, owner email and milestone
                // before the multi-edit.
                var before = Enumerable.Range(0, 2).Select(i => project.GetIssueByIndex((uint)i)).Select(i => new { i, t = i.GetTitle(), d = i.GetDescription(), p = i.GetPriority(), o = i.GetOwner().GetEmail(), m = i.GetMilestone() }).ToList();
                // Both issues selected in the view shown (tiles or the table).
                var tiles = Get<ListView>(dlg, "lvIssueTiles");
                // The selection method depends on which view is shown, read from
                // Globals._isTileView.
                if (Globals._isTileView)
                    tiles.Items[0].Selected = tiles.Items[1].Selected = true;
                else
                    Get<DataGridView>(dlg, "dgvIssues").SelectAll();
                // The callback handles only the DlgIssue form, setting the type and pressing OK;
                // for any other form it returns false.
                EditAndSettingsTests.Drive(dlg.EditSelectedIssues, f =>
                {
                    if (!(f is DlgIssue))
                        return false;
                    Get<ComboBox>(f, "cmbType").Text = "Info";
                    Get<Button>(f, "btnOk").PerformClick();
                    return true;
                });

                foreach (var b in before)
                {
                    // Each issue's type index, looked up in the project's type field, now reads
                    // Info.
                    Assert.Equal("Info", project.GetFieldById(BC_FieldId.fieldIdType).GetOptionByIndex(b.i.GetIssueType()).GetLabel());
                    // Every other field matches its snapshot, so the multi-edit changed only the
                    // type.
                    Assert.Equal(new object[] { b.t, b.d, b.p, b.o, b.m }, new object[] { b.i.GetTitle(), b.i.GetDescription(), b.i.GetPriority(), b.i.GetOwner().GetEmail(), b.i.GetMilestone() });
                }
                // Drops the unpublished type change so it does not remain in the global model.
                Globals.mDataModel.Discard();
            }
        }
    }
}
