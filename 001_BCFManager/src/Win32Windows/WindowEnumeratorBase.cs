using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Win32Windows
{
    /// <summary>
    /// Older name of BCF_Manager.ScreenCapture's window search, used by WindowFinder; its members
    /// keep the names they are called by and forward to ScreenCapture's, on the windows of the
    /// current process's main window.
    /// </summary>
    internal abstract class WindowEnumeratorBase : BCF_Manager.ScreenCapture
    {
        protected WindowEnumeratorBase() : base(Process.GetCurrentProcess().MainWindowHandle, string.Empty)
        {
        }

        protected abstract IntPtr FindTargetWindow();

        protected override IntPtr GetActiveWindowHandle() { return FindTargetWindow(); }

        protected IEnumerable<IntPtr> XNXO3H7oRH() { return GetAllChildHandlesFromApplicationMainWindow(); }

        internal static IntPtr GVUO0pGdDy() { return GetDesktopWindow(); }

        protected IEnumerable<IntPtr> b5POQvEjel(IntPtr parent) { return GetAllChildHandles(parent); }

        protected string pavOv3fGdu(IntPtr hWnd) { return GetClassNameOfWindow(hWnd); }

        protected IntPtr LyuOD8W40U(IntPtr hWnd) { return GetAncestor(hWnd); }

        protected string rExOJl16Pi(IntPtr hWnd) { return GetCaptionOfWindow(hWnd); }
    }
}
