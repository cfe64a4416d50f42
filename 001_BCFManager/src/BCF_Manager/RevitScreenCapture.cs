/*
 * Finds the window to capture by its class name and by a caption fragment of its ancestor, for use
 * by the ScreenCapture base class.
 */
using System;
using System.Collections.Generic;

namespace BCF_Manager
{
    internal class RevitScreenCapture : ScreenCapture
    {
        private readonly string _activeWindowClassName;
        private readonly string _activeWindowCaption;

        public RevitScreenCapture(IntPtr mainWindowHandle, string snapshotPath, string activeWindowClassName, string activeWindowCaption) : base(mainWindowHandle, snapshotPath)
        {
            _activeWindowClassName = activeWindowClassName;
            _activeWindowCaption = activeWindowCaption;
        }

        /// <summary>
        /// Searches the children of the application's main window first and falls back to all
        /// children of the desktop; IntPtr.Zero means neither search found a match.
        /// </summary>
        protected override IntPtr GetActiveWindowHandle()
        {
            // Check in current window
            var ptr = this.CheckInApplicationMainWindow();
            if (ptr == IntPtr.Zero)
                ptr = CheckInDesktopWindow();
            return ptr;
        }

        private IntPtr CheckInApplicationMainWindow()
        {
            var childWindows = GetAllChildHandlesFromApplicationMainWindow();
            return CheckChildHandles(childWindows);
        }

        private IntPtr CheckInDesktopWindow()
        {
            var desktop = GetDesktopWindow();
            var childWindows = GetAllChildHandles(desktop);
            return CheckChildHandles(childWindows);
        }

        /// <summary>
        /// Returns the first child, in enumeration order, whose class name equals the stored one
        /// exactly and whose ancestor caption contains the stored caption. string.Contains compares
        /// ordinally, so case must match.
        /// </summary>
        private IntPtr CheckChildHandles(IEnumerable<IntPtr> childWindows)
        {
            foreach (var childWin in childWindows)
            {
                if (this.GetClassNameOfWindow(childWin) == _activeWindowClassName)
                {
                    var ancestor = this.GetAncestor(childWin);
                    var ancestorCaption = GetCaptionOfWindow(ancestor);
                    if (ancestorCaption.Contains(_activeWindowCaption))
                        return childWin;
                }
            }
            return IntPtr.Zero;
        }
    }
}
