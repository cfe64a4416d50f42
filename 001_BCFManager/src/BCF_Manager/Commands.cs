/*
 * Shows a single dockable palette holding a DlgMain when SHOW_BCF_MANAGER runs, creating the
 * palette set and its content once and reusing them on later calls. Palette-set events pass hiding
 * and destruction on to the shared DlgMain so it can save or clean up. A ribbon command handler
 * turns a button click into a command string sent to the active drawing, and skips it while
 * AutoCAD is busy.
 */
using System;

using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices.Core;
using AP = Autodesk.AutoCAD.ApplicationServices;
using System.Windows.Forms;

namespace BCF_Manager
{
    public class Commands : IExtensionApplication
    {
        /// <summary>
        /// Both statics are set together on the first ShowManager call and kept for the session, so
        /// every later call shows the same palette and dialog.
        /// </summary>
        static PaletteSet m_ps;
        static DlgMain myPalette;

        [CommandMethod("JaltaTra")]
        public void Initialize()
        {
        }
        public void Terminate()
        {
        }

        private void PaletteSet_StateChanged(object sender, PaletteSetStateEventArgs e)
        {
            if (myPalette != null)
            {
                // Only a change to the Hide state triggers a save, and the state is matched by its
                // enum name as text.
                if (e.NewState.ToString() == "Hide")
                {
                    myPalette.SaveOnExit(false);
                }
            }
        }


        private void M_ps_PaletteSetDestroy(object sender, EventArgs e)
        {
            if (myPalette != null)
            {
                myPalette.CleanUp();
            }
        }

        [CommandMethod("SHOW_BCF_MANAGER")]

        public void ShowManager()
        {
            // PALETTE AND PALETTE CONTROL SET //////////////////////////

            if (m_ps==null)
            {
                // The set is built only on the first call, and later calls skip straight to
                // showing the existing set.
                m_ps = new PaletteSet("BCF Manager");

                // We attach the palette to the AutoCAD  "StateChanged and PaletteSetDestroy " event so we can handle showing and hiding on the event.  
                m_ps.StateChanged += PaletteSet_StateChanged;
                m_ps.PaletteSetDestroy += M_ps_PaletteSetDestroy;
                m_ps.EnableTransparency(true);
                m_ps.KeepFocus = true;

                myPalette = new DlgMain();
                myPalette.Initialize();
                myPalette.SetMandatoryStarSpacing(true);

                m_ps.Add("BCF Manager", myPalette);
            }

            // This is applied on every call, not only when the set is created.
            m_ps.MinimumSize = new System.Drawing.Size(500, 800);


            m_ps.Visible = true;
        }
    }

    public class AdskCommandHandler : System.Windows.Input.ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event System.EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public void Execute(object parameter)
        {
            // Nothing is sent while a command is active, so a click at that moment is ignored
            // rather than queued.
            if (!Autodesk.AutoCAD.ApplicationServices.Core.Application.IsQuiescent)
            {
                return;
            }

            Autodesk.Windows.RibbonButton btn = parameter as Autodesk.Windows.RibbonButton;
            if (btn != null)
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.SendStringToExecute(
                (string)btn.CommandParameter, true, false, true);
        }
    }
}
