/*
 * Tests that start the example host and check the main window and its commands: the toolbars have
 * items, the issue grid is empty, the main bar paints its parent's colour, and its right-aligned
 * items stay on the bar. They also check that the menu item and the commands open their dialogs. A
 * modal dialog blocks until it is closed, so CloseWhenOpen must be armed before the action that
 * opens it. Its returned function is called afterwards to read what was caught.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using BCF_Manager;
using BCFManager.Example;
using Xunit;

namespace BCFManager.Tests
{
    // The main window and the commands, started as the example starts them. A modal dialog blocks
    // its caller: a timer of the dialog's message loop records it and closes it.
    [Collection("Globals")]
    public class WindowTests
    {
        /// <summary>
        /// Every 50 ms a Windows Forms timer tick looks for the first open form of type T. Ticks
        /// also run inside a dialog's modal loop. When a form is found, the timer stops and the
        /// form is closed, which lets the blocked caller return. The returned function disposes the
        /// timer and gives the form, or null if none appeared.
        /// </summary>
        private static Func<T> CloseWhenOpen<T>() where T : Form
        {
            T found = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                found = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (found == null) return;
                timer.Stop();
                found.Close();
            };
            timer.Start();
            return () => { timer.Dispose(); return found; };
        }

        [Fact]
        public void MainWindowOpensWithToolbarsAndAnEmptyListAndItsInfoMenuOpensDlgInfo()
        {
            Program.StartHost();
            using (Form window = Program.ShowMainWindow())
            {
                // Runs pending layout and paint messages before the controls are inspected.
                Application.DoEvents();
                foreach (string name in new[] { "tsMain", "tsFilterBar", "tsViewpointManagement" })
                {
                    // A search that includes child controls reaches nested containers, and Single
                    // fails if the name is missing or repeated.
                    var bar = (ToolStrip)window.Controls.Find(name, true).Single();
                    Assert.True(bar.Visible && bar.Items.Count > 0, name);
                }
                Assert.Equal(0, ((DataGridView)window.Controls.Find("dgvIssues", true).Single()).Rows.Count);

                // The transparent main bar shows the window behind it (Mono's system renderer drew it black).
                var tsMain = (ToolStrip)window.Controls.Find("tsMain", true)[0];
                using (var image = new Bitmap(tsMain.Width, tsMain.Height))
                {
                    tsMain.DrawToBitmap(image, new Rectangle(Point.Empty, tsMain.Size));
                    // Colours are compared as ARGB, so a black fill at this pixel near the right
                    // edge fails the test.
                    Assert.Equal(tsMain.Parent.BackColor.ToArgb(), image.GetPixel(tsMain.Width - 2, 2).ToArgb());
                }

                var misc = (ToolStripDropDownButton)tsMain.Items["tsDropDownButton_Misc"];
                // This is armed before the click, which blocks while DlgInfo is shown.
                Func<DlgInfo> info = CloseWhenOpen<DlgInfo>();
                misc.DropDownItems["tsDropDownButton_Misc_Info"].PerformClick();
                Assert.NotNull(info());
            }
        }

        // The main bar is as wide as the window, and its right-aligned items lie inside it.
        [Fact]
        public void MainToolbarKeepsItsRightAlignedItemsInsideTheWindow()
        {
            Program.StartHost();
            using (Form window = Program.ShowMainWindow())
            {
                Application.DoEvents();
                var tsMain = (ToolStrip)window.Controls.Find("tsMain", true)[0];
                Assert.True(tsMain.Right <= window.ClientSize.Width, tsMain.Right + " > " + window.ClientSize.Width);
                var right = tsMain.Items.Cast<ToolStripItem>().Where(i => i.Alignment == ToolStripItemAlignment.Right && i.Available).ToList();
                Assert.NotEmpty(right);
                // Main placement means the item was not moved into the overflow menu.
                Assert.All(right, i => Assert.True(i.Placement == ToolStripItemPlacement.Main && i.Bounds.Right <= tsMain.Width, i.Name + " " + i.Bounds));
            }
        }

        [Fact]
        public void SettingsAndAboutCommandsOpenTheirDialogs()
        {
            UIApplication uiApp = Program.StartHost();

            // This is armed first because the command blocks while the dialog is shown.
            Func<DlgSettings> settings = CloseWhenOpen<DlgSettings>();
            Assert.Equal(Result.Succeeded, Program.RunCommand(uiApp, "BCF_Manager.Settings"));
            Assert.NotNull(settings());

            Func<DlgInfo> about = CloseWhenOpen<DlgInfo>();
            Assert.Equal(Result.Succeeded, Program.RunCommand(uiApp, "BCF_Manager.About"));
            Assert.NotNull(about());
        }

        [Fact]
        public void CommandWithTheLicenceRefusedOpensNoWindow()
        {
            // No licence server here: the service address is a closed port on 127.0.0.1.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port, and stopping the listener leaves it closed,
            // so connections are refused.
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            BCFLicenseManager.Properties.Settings.Default["BCFLicenseServiceURL"] = "http://127.0.0.1:" + port + "/BCFLicenseService.svc";
            UIApplication uiApp = Program.StartHost();

            string message = "";
            // The command still reports Succeeded, so the refusal shows only in that no form is
            // left open.
            Assert.Equal(Result.Succeeded, new Command().Execute(new ExternalCommandData(uiApp), ref message, new Autodesk.Revit.DB.ElementSet()));
            Assert.Empty(Application.OpenForms.Cast<Form>());
        }
    }
}
