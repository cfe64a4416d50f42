/*
 * Revit external command that opens the BCF Manager as a single modeless window. Execute checks
 * the host version against the required one, brings an already open window (found by its Tag) to
 * the front instead of opening a second, and stops quietly when the product is expired or not
 * activated. Otherwise it creates an external event around a RequestHandler, publishes the
 * handler, event and UIApplication through static App_Interface fields, and hosts a DlgMain
 * control in a new form owned by the Revit main window. Any exception is returned to Revit through
 * message with Result.Failed.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BCF_Manager
{
    /// <summary>
    /// Manual mode: Revit opens no transaction for this command, so any model change must open its
    /// own.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Journaling(Autodesk.Revit.Attributes.JournalingMode.NoCommandData)]
    public class Command : IExternalCommand
    {
        /// <summary>
        /// Tag value that marks the hosting form; Execute scans Application.OpenForms for it to
        /// keep only one window open.
        /// </summary>
        private const string MAIN_FORM_TAG = "DlgMain";

        private const double Tolerance = 1e-10;
        private const double OffsetFactor = 10d;
        private const double MinOffset = 5d;

        private string m_Message;
        private Autodesk.Revit.DB.BoundingBoxXYZ m_SectionBox;
        private Autodesk.Revit.DB.Element m_Element;
        private CommandState m_State;
        /// <summary>
        /// Static, so the Revit window handle is looked up once and kept across instances of the
        /// command.
        /// </summary>
        private static WindowHandle m_hWndRevit;

        enum CommandState
        {
            Undefined = -1,
            Idle = 0,
            Running = 1,
            Finished = 2,
        }

        public Command()
        {
            m_State = CommandState.Undefined;
        }

        /// <summary>
        /// Reloads settings before comparing, and requires an exact string match; on a mismatch the
        /// warning names the needed version and the caller ends the command.
        /// </summary>
        private bool CheckVersion(bool bSilent, string versionNumber)
        {
            Globals.ReadSettings();
            if (versionNumber.Equals(Globals.sVersionNeeded))
                return true;
            MessageBox.Show(Globals.TEXT_VERSION_NOT_VALID + Globals.sVersionNeeded + ".",
                PRIVIVEX.Localization.GetText(Globals.TEXT_BCF_MANAGER), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// True only when the unzip folder holds at least one file or subfolder; a missing folder
        /// or any I/O error is passed to HandleException and yields false.
        /// </summary>
        private bool HasUnzippedFiles()
        {
            try
            {
                string[] entries = System.IO.Directory.GetFileSystemEntries(Globals.sUnzipPath);
                if (entries.Length > 0)
                    return true;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
            return false;
        }

        /// <summary>
        /// Deletes the unzip folder and everything in it; on failure it shows an error box, reports
        /// the exception and returns false.
        /// </summary>
        private bool DeleteUnzipFolder()
        {
            bool result = true;
            try
            {
                System.IO.Directory.Delete(Globals.sUnzipPath, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_UNZIP_FOLDER_CANNOT_BE_REMOVED), PRIVIVEX.Localization.GetText(Globals.TEXT_BCF_MANAGER),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                result = false;
                Globals.HandleException(ex);
            }
            return result;
        }

        public Result Execute(ExternalCommandData commandData,
          ref string message, ElementSet elements)
        {
            try
            {
                //Loading Application iteration 1
                try
                {
                    // WinForms throws if this is called after a window already exists in the
                    // process, as happens on a later run inside Revit, so the error is ignored.
                    System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                }
                catch (Exception) { }

                //Loading Application iteration 2
                if (!CheckVersion(false, commandData.Application.Application.VersionNumber))
                    return Autodesk.Revit.UI.Result.Succeeded;

                //Loading Application iteration 3
                bool formFound = false;
                // A matching form is restored from minimized before Activate so the user actually
                // sees it.
                foreach (System.Windows.Forms.Form form in
                    System.Windows.Forms.Application.OpenForms)
                    if ((string)form.Tag != MAIN_FORM_TAG)
                        continue;
                    else
                    //If the form is already opened and we are trying to open it again set
                    //the opened form to the foremost
                    {
                        formFound = true;
                        form.WindowState = System.Windows.Forms.FormWindowState.Normal;
                        form.Activate();
                        break;
                    }

                //If the form is open do nothing
                if (formFound)
                    return Result.Succeeded;

                //Loading Application iteration 4
                if ((m_hWndRevit == null))
                {
                    // The current process is Revit, so its main window becomes the owner of the
                    // dialog and keeps it above Revit.
                    System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess();
                    IntPtr handle = process.MainWindowHandle;
                    m_hWndRevit = new WindowHandle(handle);
                }

                //Loading Application iteration 5
                if (Globals.IsExpired() || !Globals.IsActivated())
                {
                    // Returns Succeeded, so Revit reports no error when the license check fails.
                    return Result.Succeeded;
                }

                //Loading Application iteration 6
                RequestHandler handler = new RequestHandler();
                // A modeless window cannot call the Revit API directly; it raises this event, and
                // Revit then runs the handler in a valid API context.
                Autodesk.Revit.UI.ExternalEvent exEvent = Autodesk.Revit.UI.ExternalEvent.Create(handler);
                // we need global variable in the same DLL to store the reference to the Revit UIApplication and external event
                App_Interface.m_Handler = handler;
                App_Interface.m_uiApp = commandData.Application;
                App_Interface.m_ExEvent = exEvent;

                //Loading Application iteration 7
                DlgMain dlgMainControl = new DlgMain();
                // DlgMain is a UserControl: its own window holds it.
                System.Windows.Forms.Form dlgMain = new System.Windows.Forms.Form { ClientSize = dlgMainControl.Size, Text = PRIVIVEX.Localization.GetText(Globals.TEXT_BCF_MANAGER) };
                // ClientSize is taken from the control first, so filling the form keeps the
                // control at its designed size.
                dlgMainControl.Dock = System.Windows.Forms.DockStyle.Fill;
                dlgMain.Controls.Add(dlgMainControl);
                // Lets a later Execute find this form and bring it forward.
                dlgMain.Tag = MAIN_FORM_TAG;
                // The saved position is applied after Show and only when both coordinates are
                // nonzero, so a window saved at x = 0 or y = 0 opens at the default place.
                if (m_hWndRevit != null)
                    dlgMain.Show(m_hWndRevit);
                else
                    dlgMain.Show();

                //Loading Application iteration 8
                Globals.ReadSettings();

                //Loading Application iteration 9
                if (Globals.iMainScreenPosX != 0)
                    if ((Globals.iMainScreenPosY != 0))
                        dlgMain.Location = new
                          System.Drawing.Point(Globals.iMainScreenPosX, Globals.iMainScreenPosY);
                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Revit shows this text to the user along with Result.Failed.
                message = ex.Message;
                return Autodesk.Revit.UI.Result.Failed;
            }
        }
    }
}
