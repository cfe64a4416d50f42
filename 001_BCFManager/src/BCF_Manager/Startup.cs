/*
 * Adds a JaltaTra tab with one large BCF Manager button to the AutoCAD ribbon when the extension
 * loads. The button's command parameter and AdskCommandHandler together run SHOW_BCF_MANAGER in
 * the active document when it is clicked.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Windows;

namespace BCF_Manager
{
    public class Startup : IExtensionApplication
    {
        public void Initialize()
        {
            //
            // Add the JaltaTra ribbon tab to the AutoCAD ribbon
            //
            RibbonControl ribbon = ComponentManager.Ribbon;

            // The whole build is skipped when a tab with this id already exists, so loading again
            // does not add a second tab.
            if (ribbon.FindTab("JALTATRA_ID") == null)
            {
                RibbonTab rtab = new RibbonTab();

                rtab.Title = "JaltaTra";
                rtab.Id = "JALTATRA_ID";
                RibbonPanelSource rsourceBIM = new RibbonPanelSource();
                rsourceBIM.Title = "JaltaTra";

                RibbonPanel rpanelBIM = new RibbonPanel();
                rpanelBIM.Source = rsourceBIM;
                rtab.Panels.Add(rpanelBIM);

                RibbonButton btn_desktop = new RibbonButton();
                btn_desktop.Orientation = System.Windows.Controls.Orientation.Vertical;
                // Icons are read from a Resources folder beside the loaded assembly, for example
                // C:\Addins\BCF_Manager.dll gives C:\Addins\Resources.
                string path = System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + "\\Resources";
                try
                {
                    btn_desktop.LargeImage = new BitmapImage(new Uri(Path.Combine(path, "BCF_Manager_32.ico"), UriKind.Absolute));
                    btn_desktop.Image = new BitmapImage(new Uri(Path.Combine(path, "BCF_Manager_16.ico"), UriKind.Absolute));
                }
                catch (System.Exception) {}
                // A missing or unreadable icon is swallowed above, which leaves the button showing
                // only its text.
                btn_desktop.Size = RibbonItemSize.Large;
                btn_desktop.Text = "BCF Manager";
                btn_desktop.ShowText = true;
                // The trailing space ends the command name when the string is sent, acting like
                // pressing Enter.
                btn_desktop.CommandParameter = "SHOW_BCF_MANAGER ";
                btn_desktop.ShowImage = true;
                btn_desktop.CommandHandler = new AdskCommandHandler();
                rsourceBIM.Items.Add(btn_desktop);
                ribbon.Tabs.Add(rtab);
                // Makes the new tab the selected one right after it is added.
                rtab.IsActive = true;
            }
        }

        public void Terminate()
        {
        }
    }

}
