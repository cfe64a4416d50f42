using System;
using System.Windows;

namespace BCF_Manager
{
    /// <summary>
    /// Interaction logic for Dock.xaml
    /// </summary>
    public partial class Dock
    {
        
        /// <summary>
        /// Constructor
        /// </summary>
        public Dock()
        {
            // Any error while loading the XAML is swallowed so pane registration can still go
            // ahead.
            try
            {
                InitializeComponent();
                // The pane shows the main window; creating it sets DlgMain.Instance, which the
                // start-up uses next.
                formsHost.Child = new DlgMain();
            }
            catch(Exception)
            {
            }
            
        }

        /// <summary>
        /// Initialization Callback
        /// </summary>
        /// <param name="sender">(object)sender is ignored</param>
        /// <param name="e">(EventArgs)e is ignored</param>
        private void Init(object sender, EventArgs e)
        {

        }

    }
}
