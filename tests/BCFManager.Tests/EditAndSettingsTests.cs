/*
 * Drives the main window and its modal dialogs by setting private controls through reflection,
 * then checks the issue data model and the stored settings. Drive starts a WinForms timer and then
 * calls an action that blocks in a modal loop. On each tick the top open form goes to the current
 * step, which must return true before the next step gets a turn, so a step can wait for the form
 * it expects. OpenMainWindow and Close bracket each window test and discard the data model's
 * changes on both sides. The settings tests save values, clear the globals and read them back,
 * then restore the earlier values in finally.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using BCF_Manager;
using BCF_DOTNET;
using BCF_Manager.Revit;
using BCFManager.Example;
using Xunit;
using Form = System.Windows.Forms.Form;
using Timer = System.Windows.Forms.Timer;
using View = Autodesk.Revit.DB.View;

namespace BCFManager.Tests
{
    // Issues created and edited with DlgIssue from the main window, and the settings, through
    // the example's host. The modal dialogs are driven by a timer that finds the open form.
    [Collection("Globals")]
    public class EditAndSettingsTests
    {
        /// <summary>
        /// Walks from the runtime type up through its base types, so a private field declared on a
        /// base class is found too. The first type that declares the name wins. A name found on no
        /// type throws MissingFieldException rather than yielding a default value.
        /// </summary>
        private static T F<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// The last entry of Application.OpenForms counts as the top form, or null when no form is
        /// open. The steps rely on a newly shown dialog being added there last.
        /// </summary>
        private static Form Top() => Application.OpenForms.Cast<Form>().LastOrDefault();

        /// <summary>
        /// Recognised by type name alone, because the message box form's type is not referenced
        /// here.
        /// </summary>
        private static bool IsMessageBox(Form f) => f != null && f.GetType().Name == "MessageBoxForm";

        /// <summary>Runs open (which shows modal dialogs) while the steps, one a tick, act on the top form.</summary>
        internal static void Drive(Action open, params Func<Form, bool>[] steps)
        {
            // Index of the step still waiting to succeed. The ticks advance it, and after open
            // returns it is compared with the number of steps.
            int next = 0;
            // Once 30 seconds have passed, the timer stops and closes the top form, so a step that
            // never matches ends the modal loop instead of hanging the run. The final Assert then
            // fails because next falls short of the step count.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            var timer = new Timer { Interval = 100 };
            // Ticks are handled on the UI thread inside the modal loop that open enters, so steps
            // can touch controls directly. A step returns false to be retried on the next tick,
            // for example while a message box is still in front.
            timer.Tick += (s, e) =>
            {
                Form top = Top();
                if (DateTime.Now > deadline)
                {
                    timer.Stop();
                    top?.Close();
                }
                else if (next < steps.Length && top != null && steps[next](top))
                {
                    next++;
                }
            };
            timer.Start();
            try
            {
                // Blocks until the dialogs it shows are closed. The timer keeps firing meanwhile
                // because the modal loop pumps messages.
                open();
            }
            finally
            {
                // Stopped in finally, so that if open throws, no timer is left acting on the forms
                // of later tests.
                timer.Stop();
            }
            // Every step must have succeeded by the time open returned.
            Assert.Equal(steps.Length, next);
        }

        private static DlgMain OpenMainWindow(out UIApplication uiApp)
        {
            // The license URL and the tracking switch are set before the host starts, so anything
            // read during the start already sees them.
            BCFLicenseManager.Properties.Settings.Default["BCFLicenseServiceURL"] = "http://127.0.0.1:9/";
            Globals.bAllowStatisticsTracking = false;
            uiApp = Program.StartHost();
            // Drops whatever an earlier test left in the shared data model before the window shows
            // it.
            Globals.mDataModel?.Discard();
            Form window = Program.ShowMainWindow();
            // The window returned by the example holds the DlgMain control as its first child.
            var main = (DlgMain)window.Controls[0];
            // The tests work on the list (a first start shows the tiles).
            ((ToolStripMenuItem)typeof(DlgMain).GetField("tsMenuItem_View_List", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main)).PerformClick();
            return main;
        }

        private static void Close(DlgMain main)
        {
            Form window = main.FindForm();
            // Closing offers to save the changes (SaveOnExit): the tests' changes are dropped first.
            Globals.mDataModel?.Discard();
            window.Close();
            window.Dispose();
        }

        // The model view can't be captured here (Windows API): the user goes on without it.
        private static bool GoOnWithoutSnapshot(Form f)
        {
            // A message box is answered Yes and the step returns false, so the same step runs
            // again on the next tick. Once DlgIssue is on top, the step returns true and the next
            // step acts on it. If DlgIssue appears with no box before it, the step passes at once.
            if (!IsMessageBox(f))
                return f is DlgIssue;
            // Setting DialogResult on a modal form closes it and returns that result to the code
            // that showed it.
            f.DialogResult = DialogResult.Yes;
            return false;
        }

        [Fact]
        public void NewIssueSavedFromDlgIssueLandsInTheCoreWithItsFieldsAndViewpoint()
        {
            DlgMain main = OpenMainWindow(out _);
            // A 40 by 30 PNG in the temp folder is handed to the open-file dialog as the snapshot
            // picture, and finally deletes it.
            string picture = Path.Combine(Path.GetTempPath(), "new-issue-snapshot.png");
            using (var bitmap = new Bitmap(40, 30))
                bitmap.Save(picture, ImageFormat.Png);
            try
            {
                // Four steps in order: get past the snapshot question, fill DlgIssue, answer the
                // open-file dialog, then press OK once DlgIssue is back on top.
                Drive(main.AddIssue,
                    GoOnWithoutSnapshot,
                    f =>
                    {
                        F<TextBox>(f, "txtSubjectTopic").Text = "Door too narrow";
                        F<TextBox>(f, "txtDescription").Text = "Check the width";
                        F<ComboBox>(f, "cmbType").Text = "Warning";
                        F<ComboBox>(f, "cmbPriority").Text = "High";
                        F<ComboBox>(f, "cmbAssignedTo").SelectedIndex = 0;
                        F<DateTimePicker>(f, "dtpDeadline").Value = new DateTime(2030, 3, 4);
                        F<TextBox>(f, "txtComment").Text = "First look";
                        // Image from a file: the open-file dialog comes next.
                        f.BeginInvoke(new Action(F<Button>(f, "btnChangeSnapshot").PerformClick));
                        return true;
                    },
                    f =>
                    {
                        // While DlgIssue is still on top, the file dialog has not appeared yet, so
                        // the step waits.
                        if (f is DlgIssue)
                            return false;
                        // The top form here keeps its FileDialog in a field named owner. Through
                        // it, the private name box and the Open button are reached.
                        FileDialog dialog = F<FileDialog>(f, "owner");
                        F<ComboBox>(dialog, "fileNameComboBox").Text = picture;
                        F<Button>(dialog, "openSaveButton").PerformClick();
                        return true;
                    },
                    f =>
                    {
                        // Waits until the file dialog has closed and DlgIssue is on top again.
                        if (!(f is DlgIssue))
                            return false;
                        F<Button>(f, "btnOk").PerformClick();
                        return true;
                    });

                BC_Project project = Globals.mDataModel.GetActiveProject();
                // Exactly one issue, because the data model was discarded when the window opened.
                Assert.Equal(1u, project.GetNumberOfIssues());
                BC_Issue issue = project.GetIssueByIndex(0);
                Assert.Equal("Door too narrow", issue.GetTitle());
                Assert.Equal("Check the width", issue.GetDescription());
                // Type and priority are stored as option indexes. They are turned back into labels
                // through the project's field options so they can be compared with the typed text.
                Assert.Equal("Warning", project.GetFieldById(BC_FieldId.fieldIdType).GetOptionByIndex((uint)issue.GetIssueType()).GetLabel());
                Assert.Equal("High", project.GetFieldById(BC_FieldId.fieldIdPriority).GetOptionByIndex(issue.GetPriority()).GetLabel());
                Assert.Equal(Globals.mDataModel.GetActiveUser(), issue.GetOwner().GetEmail());
                // The deadline is read back as a string that starts with day, month and year
                // separated by dashes; StartsWith ignores whatever follows.
                Assert.StartsWith("04-03-2030", issue.GetDeadline());
                BC_Comment comment = issue.GetCommentByIndex(0);
                Assert.Equal("First look", comment.GetText());
                // The saved comment carries a viewpoint, and that viewpoint holds the picture
                // chosen from file.
                Assert.True(comment.HasViewPoint());
                Assert.True(comment.GetViewPoint().HasSnapShot());
                // Going on without the model view's snapshot keeps its camera: the viewpoint can be zoomed to.
                Assert.Contains(project.GetProjectionTypeLabelByIndex(comment.GetViewPoint().GetProjectionType()), new[] { "Orthogonal", "Perspective" });
            }
            finally
            {
                Close(main);
                File.Delete(picture);
            }
        }

        [Fact]
        public void EditingAnIssueChangesOnlyTheFieldsChanged()
        {
            DlgMain main = OpenMainWindow(out _);
            try
            {
                // After the snapshot question, a single step fills DlgIssue and saves it with OK.
                Drive(main.AddIssue, GoOnWithoutSnapshot, f =>
                {
                    F<TextBox>(f, "txtSubjectTopic").Text = "Wall offset";
                    F<TextBox>(f, "txtDescription").Text = "10 mm";
                    F<ComboBox>(f, "cmbPriority").Text = "High";
                    F<ComboBox>(f, "cmbAssignedTo").SelectedIndex = 0;
                    F<DateTimePicker>(f, "dtpDeadline").Value = new DateTime(2030, 3, 4);
                    F<Button>(f, "btnOk").PerformClick();
                    return true;
                });
                BC_Issue issue = Globals.mDataModel.GetActiveProject().GetIssueByIndex(0);
                // The priority is remembered here to show that the later edit leaves it untouched.
                uint priority = issue.GetPriority();

                // The new issue is the selected one; the type changes and the deadline is cleared.
                Drive(main.EditSelectedIssues, f =>
                {
                    // Waits until DlgIssue is the top form before changing it.
                    if (!(f is DlgIssue))
                        return false;
                    F<ComboBox>(f, "cmbType").Text = "Info";
                    F<Button>(f, "btnClearDeadline").PerformClick();
                    F<Button>(f, "btnOk").PerformClick();
                    return true;
                });

                // The issue object fetched before the edit is checked again, so the test expects
                // the edit to change that same object.
                Assert.Equal("Info", Globals.mDataModel.GetActiveProject().GetFieldById(BC_FieldId.fieldIdType).GetOptionByIndex((uint)issue.GetIssueType()).GetLabel());
                // A cleared deadline reads back beginning with Globals.NO_DEADLINE.
                Assert.StartsWith(Globals.NO_DEADLINE, issue.GetDeadline());
                // The fields not touched in the dialog keep their earlier values: title,
                // description, priority and owner.
                Assert.Equal("Wall offset", issue.GetTitle());
                Assert.Equal("10 mm", issue.GetDescription());
                Assert.Equal(priority, issue.GetPriority());
                Assert.True(issue.HasOwner());
            }
            finally
            {
                Close(main);
            }
        }

        [Fact]
        public void TheNextNewIssueTakesTheLastUsedValuesOffline()
        {
            DlgMain main = OpenMainWindow(out _);
            try
            {
                // The first issue is saved with High priority, which the apply button of the next
                // dialog is expected to bring back.
                Drive(main.AddIssue, GoOnWithoutSnapshot, f =>
                {
                    F<TextBox>(f, "txtSubjectTopic").Text = "Beam clash";
                    F<ComboBox>(f, "cmbPriority").Text = "High";
                    F<Button>(f, "btnOk").PerformClick();
                    return true;
                });

                string priority = null;
                Drive(main.AddIssue, GoOnWithoutSnapshot, f =>
                {
                    // The value is read after the apply click. The dialog is then cancelled, so
                    // only the first issue is stored.
                    F<Button>(f, "btnApplyValues").PerformClick();
                    priority = F<ComboBox>(f, "cmbPriority").Text;
                    F<Button>(f, "btnCancel").PerformClick();
                    return true;
                });

                Assert.Equal("High", priority);
            }
            finally
            {
                Close(main);
            }
        }

        [Fact]
        public void NewIssueWithoutTitleIsRefused()
        {
            DlgMain main = OpenMainWindow(out _);
            try
            {
                // Starts true, so the assertion fails if the step never ran.
                bool okEnabled = true;
                Drive(main.AddIssue, GoOnWithoutSnapshot, f =>
                {
                    // A title of only spaces counts as no title.
                    F<TextBox>(f, "txtSubjectTopic").Text = "   ";
                    F<TextBox>(f, "txtDescription").Text = "No title";
                    okEnabled = F<Button>(f, "btnOk").Enabled;
                    // PerformClick does nothing on a disabled button, so DlgIssue stays open for
                    // the next step.
                    F<Button>(f, "btnOk").PerformClick();
                    return true;
                }, f =>
                {
                    // Still open: OK did nothing.
                    F<Button>(f, "btnCancel").PerformClick();
                    return true;
                });

                Assert.False(okEnabled);
                // With nothing saved there may be no active project at all, hence the
                // null-conditional call and the zero fallback.
                Assert.Equal(0u, Globals.mDataModel.GetActiveProject()?.GetNumberOfIssues() ?? 0u);
            }
            finally
            {
                Close(main);
            }
        }

        [Fact]
        public void SettingsFromTheMiscMenuAreSavedAndReadBack()
        {
            DlgMain main = OpenMainWindow(out _);
            // The stored settings are read first and kept in locals, so finally can write them
            // back.
            Globals.ReadSettings();
            string email = Globals.mWS_Params.User_email_OFFLINE, server = Globals.sProxyServer;
            int port = Globals.iProxyPort;
            bool enabled = Globals.bProxyEnabled;
            // The thread's current synchronization context is saved here and restored in finally,
            // because a WindowsFormsSynchronizationContext is installed on this thread next.
            SynchronizationContext context = SynchronizationContext.Current;
            // The host's UI thread, where posted commands run.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                // The menu posts the host's Settings command; it runs when the messages are handled.
                Drive(() =>
                {
                    F<ToolStripMenuItem>(main, "tsDropDownButton_Misc_Settings").PerformClick();
                    // DoEvents handles the posted command, which shows DlgSettings modally while
                    // the timer keeps firing.
                    Application.DoEvents();
                }, f =>
                {
                    if (!(f is DlgSettings))
                        return false;
                    // The e-mail is typed with surrounding spaces and capital letters; the
                    // read-back expects it trimmed and lower-cased.
                    F<TextBox>(f, "tb_Email").Text = " Jane@Example.org ";
                    F<CheckBox>(f, "chkProxyEnabled").Checked = true;
                    F<TextBox>(f, "txtProxyServer").Text = "127.0.0.1";
                    F<TextBox>(f, "txtProxyPort").Text = "9";
                    F<Button>(f, "btnOK").PerformClick();
                    return true;
                });

                // The globals are blanked before ReadSettings, so the asserts can pass only with
                // values read back from storage.
                Globals.mWS_Params.User_email_OFFLINE = "";
                Globals.sProxyServer = "";
                Globals.iProxyPort = 0;
                Globals.bProxyEnabled = false;
                Globals.ReadSettings();
                Assert.Equal("jane@example.org", Globals.mWS_Params.User_email_OFFLINE);
                Assert.Equal("127.0.0.1", Globals.sProxyServer);
                Assert.Equal(9, Globals.iProxyPort);
                Assert.True(Globals.bProxyEnabled);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
                Close(main);
                // The saved values are put back and written with SaveSettings, so later tests see
                // the settings as they were before this one.
                Globals.mWS_Params.User_email_OFFLINE = email;
                Globals.sProxyServer = server;
                Globals.iProxyPort = port;
                Globals.bProxyEnabled = enabled;
                Globals.SaveSettings();
            }
        }

        [Fact]
        public void CoordinateBaseIsKeptInTheDocument()
        {
            // Uses the host alone, without the main window, and runs the Settings command by its
            // name.
            UIApplication uiApp = Program.StartHost();
            Document document = uiApp.ActiveUIDocument.Document;
            View first = document.ActiveView;

            Drive(() => Program.RunCommand(uiApp, "BCF_Manager.Settings"), f =>
            {
                if (!(f is DlgSettings))
                    return false;
                ComboBox coordinateBase = F<ComboBox>(f, "cmbCoordinateBase");
                // Entry 2 of the coordinate-base list is expected to select SharedCoordinateBase.
                coordinateBase.SelectedIndex = 2;
                F<Button>(f, "btnOK").PerformClick();
                return true;
            });
            // ProjectSettings gives the value for the document whose view is active.
            Assert.Equal(ViewpointCreationMode.SharedCoordinateBase, ProjectSettings.ViewpointCreationMode);

            // Another document has none stored: the default. Back in the first, its value is read.
            Document other = uiApp.Application.OpenDocumentFile("Other.rvt");
            View3D view;
            // A new 3D view needs a transaction in the other document. The first ViewFamilyType
            // the collector returns is passed for it.
            using (var t = new Transaction(other, "view"))
            {
                t.Start();
                view = View3D.CreateIsometric(other, new FilteredElementCollector(other).OfClass(typeof(ViewFamilyType)).ToElementIds().First());
                t.Commit();
            }
            // Activating a view of the other document switches the document that ProjectSettings
            // reads from.
            new UIDocument(other).ActiveView = view;
            Assert.Equal(ViewpointCreationMode.SurveyPointBase, ProjectSettings.ViewpointCreationMode);
            new UIDocument(document).ActiveView = first;
            Assert.Equal(ViewpointCreationMode.SharedCoordinateBase, ProjectSettings.ViewpointCreationMode);
            // Set back to SurveyPointBase while the first document is active again, so later tests
            // start from the default.
            ProjectSettings.ViewpointCreationMode = ViewpointCreationMode.SurveyPointBase;
        }
    }
}
