using System;
using System.Windows.Forms;

namespace BCF_Manager
{
    /// <summary>
    /// Summary description for WindowHandle.
    /// </summary>
    public class WindowHandle : System.Windows.Forms.IWin32Window
    {

        // member variables
        private System.IntPtr m_handle = System.IntPtr.Zero;

        /// <summary>
        /// Constructor for WindowHandle.  Saves the handle
        /// for use later in the GetHandle member function.
        /// </summary>
        /// <param name="_handle">System.IntPtr being the
        /// window handle of the parent window.</param>
        public WindowHandle( System.IntPtr _handle  )
        {
            // save the handle that is passed in
            this.m_handle = _handle;
        }
        #region IWin32Window Members

        /// <summary>
        /// Returns the handle given to the constructor unchanged, so a Windows Forms dialog can be
        /// shown with that window as its owner.
        /// </summary>
        public System.IntPtr Handle
        {
            get { return this.m_handle; }
        }

        #endregion
    }
}
