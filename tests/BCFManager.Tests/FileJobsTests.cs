/*
 * Exercises the main window's file jobs (open, export, search, delete and column layout) on BCF
 * files the core writes into a temp folder made for each instance. The constructor starts the
 * host, points the settings path and last-used directory at that folder and shows the window;
 * Dispose deletes the folder. Get and Call reach DlgMain's private fields and event handlers by
 * reflection. Answering runs an action while a timer gives each new modal form the next queued
 * answer. It fails the test when a form arrives with no answer left or an answer goes unused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BCF_DOTNET;
using BCF_Manager;
using BCFManager.Example;
using Xunit;

namespace BCFManager.Tests
{
    // The file jobs of the main window, built as the example builds it, on BCF files the core writes.
    // File dialogs and message boxes are answered from a timer while they are open, as a user would.
    [Collection("Globals")]
    public class FileJobsTests : IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder and
        /// settings file.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "FileJobsTests-" + Guid.NewGuid().ToString("N"));
        private Form _window;
        private DlgMain _dlg;

        public FileJobsTests()
        {
            BCFLicenseManager.Properties.Settings.Default["BCFLicenseServiceURL"] = "http://127.0.0.1:9/BCFLicenseService.svc";
            Directory.CreateDirectory(_dir);
            Program.StartHost();
            // Settings written during a test land in its own folder, which Dispose deletes.
            Globals.PersistentSettingsPath = Path.Combine(_dir, "settings");
            Globals.sLastDirectoryUsed = _dir;
            ShowMainWindow();
        }

        public void Dispose()
        {
            _window.Dispose();
            Directory.Delete(_dir, true);
        }

        private void ShowMainWindow()
        {
            // A second call replaces the window, so tests can check what a new window keeps from
            // the last one.
            _window?.Dispose();
            _window = Program.ShowMainWindow();
            _dlg = _window.Controls.OfType<DlgMain>().Single();
            // The tests work on the list (a first start shows the tiles).
            Get<ToolStripMenuItem>("tsMenuItem_View_List").PerformClick();
            Application.DoEvents();
        }

        private T Get<T>(string field) => (T)typeof(DlgMain).GetField(field, Any).GetValue(_dlg);

        private void Call(string method, params object[] args) => typeof(DlgMain).GetMethod(method, Any).Invoke(_dlg, args);

        private DataGridView Grid => Get<DataGridView>("dgvIssues");

        /// <summary>
        /// Titles in grid row order, read from the title column of each row.
        /// </summary>
        private string[] Titles() => Grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[Globals.ISSUE_COLUMNNAME_TITLE].Value).ToArray();

        private string WriteBcf(string name, params string[] titles)
        {
            // CreateFileProject returns the new project's index, which is then turned into the
            // project to fill and save.
            BC_Project project = Globals.mDataModel.GetProjectByIndex(Globals.mDataModel.CreateFileProject());
            foreach (string title in titles)
                project.CreateIssue().SetTitle(title);
            string path = Path.Combine(_dir, name);
            // Written as BCF 2.1. The export test saves as 2.0 and checks the version entry.
            project.Save(path, BC_BcfVersion.bcfVersion_2_1);
            return path;
        }

        // Runs the action; each modal window that opens meanwhile gets the next answer.
        private static void Answering(Action action, params Action<Form>[] answers)
        {
            var pending = new Queue<Action<Form>>(answers);
            // Each form is answered at most once; a modal form that is still open on later ticks
            // is skipped.
            var answered = new HashSet<Form>();
            var unexpected = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Finds the first visible modal form not yet answered. When there is none, the
                    // tick does nothing.
                    Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !answered.Contains(f));
                    if (modal == null) return;
                    answered.Add(modal);
                    if (pending.Count > 0) pending.Dequeue()(modal);
                    else
                    {
                        // A form with no answer left is cancelled, and its type and the text of
                        // every control are recorded for the failure message.
                        unexpected.Add(modal.GetType().Name + ": " + string.Join(" ", Descendants(modal).Select(c => c.Text)));
                        modal.DialogResult = DialogResult.Cancel;
                    }
                };
                timer.Start();
                // Runs inside the using block, so the timer is disposed as soon as the action
                // returns.
                action();
            }
            Assert.Empty(unexpected);
            Assert.Empty(pending);
        }

        /// <summary>
        /// Setting DialogResult closes the modal form with that result.
        /// </summary>
        private static Action<Form> Button(DialogResult result) => form => form.DialogResult = result;

        // Types the path into the file dialog, picks the file type (1-based, 0 keeps it) and presses Open/Save.
        private static Action<Form> ChooseFile(FileDialog dialog, string path, int fileType = 0) => form =>
        {
            // The file dialog object is passed in directly, and its private controls are read
            // through reflection on FileDialog.
            T Control<T>(string name) => (T)typeof(FileDialog).GetField(name, Any).GetValue(dialog);
            // The type is 1-based: for example, fileType 2 selects index 1, the second entry of
            // the type list.
            if (fileType > 0) Control<ComboBox>("fileTypeComboBox").SelectedIndex = fileType - 1;
            Control<ComboBox>("fileNameComboBox").Text = path;
            Control<Button>("openSaveButton").PerformClick();
        };

        private void OpenWithButton(string path)
        {
            Answering(() => Get<ToolStripSplitButton>("tsSplitButton_Open").PerformButtonClick(),
                ChooseFile(Get<OpenFileDialog>("openFileDialog"), path));
        }

        [Fact]
        public void OpeningABcfFileShowsItsIssuesInTheGridAndTheRecentList()
        {
            string path = WriteBcf("two.bcf", "Crack in wall", "Door missing");

            OpenWithButton(path);

            // Sorted before comparing, so the assertion does not depend on row order.
            Assert.Equal(new[] { "Crack in wall", "Door missing" }, Titles().OrderBy(t => t));
            // The opened path becomes the first entry of the recent list under the open button.
            Assert.Equal(path, Get<ToolStripSplitButton>("tsSplitButton_Open").DropDownItems[0].Text);
            Assert.Contains("Issue: " + Titles()[0], Descendants(Get<UcIssuesTitle>("ucIssuesTitle")).Select(c => c.Text));

            // In the tiles, the tile chosen is the issue whose data the viewpoint buttons act on.
            Get<ToolStripMenuItem>("tsMenuItem_View_Tile_Medium").PerformClick();
            var tiles = Get<ListView>("lvIssueTiles");
            // Picks the tile that is not selected, so that the selection really changes.
            int other = tiles.SelectedIndices.Contains(0) ? 1 : 0;
            tiles.SelectedIndices.Clear();
            tiles.SelectedIndices.Add(other);
            Application.DoEvents();
            // The issue index in the chosen tile's tag must match the one the issue data panel
            // holds.
            Assert.Equal(((IssueTagObject)tiles.Items[other].Tag).IssueIndex, Get<uint>("_issueDataIssueIndex"));
        }

        /// <summary>
        /// Recursive: yields the control itself, then every nested child depth first.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control control) => new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Descendants));

        [Fact]
        public void ExportAsBcf20AndOpenAgainFromTheRecentList()
        {
            OpenWithButton(WriteBcf("two.bcf", "Crack in wall", "Door missing"));
            string exported = Path.Combine(_dir, "exported.bcfzip");

            Answering(() => Get<ToolStripButton>("tsButton_Save").PerformClick(),
                ChooseFile(Get<SaveFileDialog>("saveFileDialog"), exported, 2));
            using (ZipArchive zip = ZipFile.OpenRead(exported))
            using (var reader = new StreamReader(zip.GetEntry("bcf.version").Open()))
                Assert.Contains("VersionId=\"2.0\"", reader.ReadToEnd());

            // A fresh window must list the exported file first among the recent files.
            ShowMainWindow();
            ToolStripItem recent = Get<ToolStripSplitButton>("tsSplitButton_Open").DropDownItems[0];
            Assert.Equal(exported, recent.Text);
            // The recent-item handler is called directly with that item, as a click on it would.
            Call("tsSplitButton_Open_DropDownItemClicked", null, new ToolStripItemClickedEventArgs(recent));
            Assert.Equal(new[] { "Crack in wall", "Door missing" }, Titles().OrderBy(t => t));
        }

        [Fact]
        public void TheSearchBoxNarrowsTheList()
        {
            OpenWithButton(WriteBcf("three.bcf", "Crack in wall", "Door missing", "Wall too thin"));

            var search = Get<ToolStripTextBox>("tsTextBox_DisplayFilter");
            search.Text = "wall";
            // The filter is applied on key up of Enter. It matches regardless of case, as the
            // expected titles show: "wall" finds "Wall too thin".
            Call("tsTextBox_DisplayFilter_KeyUp", search, new KeyEventArgs(Keys.Enter));

            Assert.Equal(new[] { "Crack in wall", "Wall too thin" }, Titles().OrderBy(t => t));
        }

        [Fact]
        public void DeletingTheSelectedIssueAsksFirst()
        {
            OpenWithButton(WriteBcf("two.bcf", "Crack in wall", "Door missing"));
            Grid.ClearSelection();
            // The row is found by the title's position in row order, and only that row is
            // selected.
            Grid.Rows[Array.IndexOf(Titles(), "Door missing")].Selected = true;

            // A single confirmation box is answered Yes; any other modal form fails the test.
            Answering(() => Get<ToolStripButton>("tsButton_DeleteIssue").PerformClick(), Button(DialogResult.Yes));

            Assert.Equal(new[] { "Crack in wall" }, Titles());
            Assert.Equal(1u, Globals.mDataModel.GetActiveProject().GetNumberOfIssues());
        }

        [Fact]
        public void TheColumnLayoutIsKeptAfterReopening()
        {
            string path = WriteBcf("two.bcf", "Crack in wall", "Door missing");
            OpenWithButton(path);
            Assert.True(Grid.Columns[Globals.ISSUE_COLUMNNAME_AUTHOR].Visible);

            var chooser = Get<ContextMenuStrip>("ctxIssueGridColumnSelect");
            // A right click on the header row (row -1) of column 2 opens the column chooser.
            Call("dgvIssues_ColumnHeaderMouseClick", Grid, new DataGridViewCellMouseEventArgs(2, -1, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
            Assert.True(chooser.Visible);
            // The chooser's items are keyed by column name, and clicking the author item hides
            // that column.
            Call("ctxIssueGridColumnSelect_ItemClicked", chooser, new ToolStripItemClickedEventArgs(chooser.Items[Globals.ISSUE_COLUMNNAME_AUTHOR]));
            Assert.False(Grid.Columns[Globals.ISSUE_COLUMNNAME_AUTHOR].Visible);

            // After a new window and a reopened file, the hidden column must stay hidden and the
            // title column visible.
            ShowMainWindow();
            OpenWithButton(path);
            Assert.False(Grid.Columns[Globals.ISSUE_COLUMNNAME_AUTHOR].Visible);
            Assert.True(Grid.Columns[Globals.ISSUE_COLUMNNAME_TITLE].Visible);
        }
    }
}
