using System;
using System.Collections.Generic;
using System.Linq;

namespace WindowFinder
{
    /// <summary>
    /// Finds the window whose class name and caption
    /// match those of the active window
    /// </summary>
    internal class ActiveWindowFinder : Win32Windows.WindowEnumeratorBase
    {
        private readonly string _activeWindowClassName;
        private readonly string _activeWindowCaption;

        /// <summary>
        /// Looks among the top level windows first,
        /// then among the child windows
        /// </summary>
        /// <returns></returns>
        protected override IntPtr FindTargetWindow()
        {
            // A top-level match wins, and child windows are searched only when none is found.
            IntPtr pCheckWindow = FindAmongTopLevelWindows();
            if (pCheckWindow == IntPtr.Zero)
            {
                pCheckWindow = FindAmongChildWindows();
            }
            return pCheckWindow;
        }

        private IntPtr FindAmongTopLevelWindows()
        {
            // The top-level windows to compare against the active window.
            IEnumerable<IntPtr> windows = GetAllChildHandlesFromApplicationMainWindow();
            return FindMatchingWindow(windows);
        }

        private IntPtr FindAmongChildWindows()
        {
            // Child windows are taken from the desktop window.
            IntPtr pParentWindow = Win32Windows.WindowEnumeratorBase.GetDesktopWindow();
            IEnumerable<IntPtr> children = GetAllChildHandles(pParentWindow);
            return FindMatchingWindow(children);
        }

        private IntPtr FindMatchingWindow(IEnumerable<IntPtr> windows)
        {
            foreach (IntPtr pChild in windows) // For all windows, get the class and check it against the active one
            {
                // The class name must match exactly, but the caption only has to contain the
                // active caption.
                if (GetClassNameOfWindow(pChild) == _activeWindowClassName)
                {
                    // Get the window handle of the window which caption is checked
                    IntPtr pWindowActive = GetAncestor(pChild);
                    if (GetCaptionOfWindow(pWindowActive).Contains(_activeWindowCaption))
                    {
                        return pChild;
                    }
                }
            }
            // IntPtr.Zero means no window matched, and FindTargetWindow uses it as the signal to
            // try the next search.
            return IntPtr.Zero;
        }
    }
}
