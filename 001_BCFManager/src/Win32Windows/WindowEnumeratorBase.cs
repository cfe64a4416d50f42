using System;
using System.Diagnostics;

namespace Win32Windows
{
    /// <summary>
    /// BCF_Manager.ScreenCapture's window search as WindowFinder uses it, on the windows of the
    /// current process's main window.
    /// </summary>
    internal abstract class WindowEnumeratorBase : BCF_Manager.ScreenCapture
    {
        protected WindowEnumeratorBase() : base(Process.GetCurrentProcess().MainWindowHandle, string.Empty)
        {
        }

        protected abstract IntPtr FindTargetWindow();

        protected override IntPtr GetActiveWindowHandle() { return FindTargetWindow(); }
    }
}
