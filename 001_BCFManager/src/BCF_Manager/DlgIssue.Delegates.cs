/*
 * Delegate types nested in DlgIssue for setting a view, checking whether one may be set, and
 * creating a snapshot.
 */
using System.Windows.Forms;

namespace BCF_Manager
{
    internal partial class DlgIssue : Form
    {
        public delegate bool SetView(bool b3D, BC_ViewPoint viewpoint, bool bOverrideColors);
        /// <summary>
        /// The ref parameters let the callee hand back a message and change the 2D flag.
        /// </summary>
        public delegate bool OkToSetView(ref string sMessage, ref bool b2D, bool bResettingView = false);
        public delegate bool CreateSnapshot(string tempPicturePath);
    }
}
