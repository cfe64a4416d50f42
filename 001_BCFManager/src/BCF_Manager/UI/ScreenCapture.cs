/*
 * Saves a PNG picture of a host window by copying its area of the screen. The window comes from
 * the subclass's GetActiveWindowHandle, or falls back to the main window handle given to the
 * constructor. CreateSnapshot measures either the whole frame or the client area in screen
 * coordinates, then copies those screen pixels into a bitmap. The protected helpers wrap user32
 * calls for child enumeration, class name, caption and root ancestor, so subclasses can search the
 * main window's descendants for the window to capture.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;

namespace BCF_Manager
{
    /// <summary>
    /// Saves a picture of a window of the host as snapshotPath + Globals.FILE_SNAPSHOT (PNG).
    /// Subclasses say which window is the active (model) window.
    /// </summary>
    internal abstract class ScreenCapture
    {
        /// <summary>
        /// Flag for user32 GetAncestor that asks for the root window, reached by walking the parent
        /// chain.
        /// </summary>
        private const uint GA_ROOT = 2;
        private readonly IntPtr mMainWindowHandle;
        private readonly string mSnapshotPath;

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT { public int Left, Top, Right, Bottom; }

        [DllImport("user32.dll")] private static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc callback, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)] private static extern int GetClassName(IntPtr hWnd, StringBuilder name, int maxCount);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)] private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);
        [DllImport("user32.dll")] private static extern int GetWindowTextLength(IntPtr hWnd);
        [DllImport("user32.dll")] private static extern IntPtr GetAncestor(IntPtr hWnd, uint flags);
        [DllImport("user32.dll")] protected static extern IntPtr GetDesktopWindow();
        [DllImport("user32.dll")] private static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);
        [DllImport("user32.dll")] private static extern bool GetClientRect(IntPtr hWnd, out RECT rect);
        [DllImport("user32.dll")] private static extern bool ClientToScreen(IntPtr hWnd, ref Point point);

        protected ScreenCapture(IntPtr mainWindowHandle, string snapshotPath)
        {
            mMainWindowHandle = mainWindowHandle;
            mSnapshotPath = snapshotPath;
        }

        /// <summary>The window to capture; IntPtr.Zero when it is not found.</summary>
        protected abstract IntPtr GetActiveWindowHandle();

        /// <summary>
        /// Captures the active window (the main window when activeWindow is false or the active
        /// one is not found): its client area, or with wholeWindow its whole frame. False when the
        /// window has no area.
        /// </summary>
        public bool CreateSnapshot(bool activeWindow, bool wholeWindow)
        {
            // When activeWindow is false the subclass is never asked; a zero handle from either
            // path falls back to the main window.
            IntPtr window = activeWindow ? GetActiveWindowHandle() : IntPtr.Zero;
            if (window == IntPtr.Zero)
                window = mMainWindowHandle;

            RECT rect;
            if (wholeWindow)
            {
                // The window rectangle is already in screen coordinates and includes the frame.
                GetWindowRect(window, out rect);
            }
            else
            {
                // The client rectangle always has Left and Top at 0, so its Right and Bottom are
                // the client width and height.
                GetClientRect(window, out rect);
                var topLeft = new Point(0, 0);
                ClientToScreen(window, ref topLeft);
                // Moves the client rectangle to screen coordinates; for example, an 800x600 client
                // area whose origin maps to (100, 50) gives Left 100, Top 50, Right 900, Bottom
                // 650.
                rect = new RECT { Left = topLeft.X, Top = topLeft.Y, Right = topLeft.X + rect.Right, Bottom = topLeft.Y + rect.Bottom };
            }
            int width = rect.Right - rect.Left;
            int height = rect.Bottom - rect.Top;
            // A Bitmap cannot be built with a zero or negative size, so such a window yields false
            // and no file.
            if (width <= 0 || height <= 0)
                return false;

            using (var bitmap = new Bitmap(width, height))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    // Copies whatever is shown on screen in that rectangle, placed at the bitmap's
                    // top-left corner.
                    graphics.CopyFromScreen(rect.Left, rect.Top, 0, 0, bitmap.Size);
                }
                // The file path is snapshot path and file name joined as plain strings, with no
                // separator added.
                bitmap.Save(mSnapshotPath + Globals.FILE_SNAPSHOT, ImageFormat.Png);
            }
            return true;
        }

        protected IEnumerable<IntPtr> GetAllChildHandlesFromApplicationMainWindow()
        {
            return GetAllChildHandles(mMainWindowHandle);
        }

        /// <summary>All descendants of the window, in the order Windows enumerates them.</summary>
        protected static IEnumerable<IntPtr> GetAllChildHandles(IntPtr parent)
        {
            var handles = new List<IntPtr>();
            // The callback returns true so enumeration continues; the list is filled during this
            // call, so it is complete when returned.
            EnumChildWindows(parent, (hWnd, lParam) => { handles.Add(hWnd); return true; }, IntPtr.Zero);
            return handles;
        }

        protected string GetClassNameOfWindow(IntPtr hWnd)
        {
            var name = new StringBuilder(256);
            // Class names longer than the 256-character buffer, terminator included, are cut.
            GetClassName(hWnd, name, name.Capacity);
            return name.ToString();
        }

        /// <summary>The top-level window that holds the window.</summary>
        protected IntPtr GetAncestor(IntPtr hWnd)
        {
            return GetAncestor(hWnd, GA_ROOT);
        }

        protected static string GetCaptionOfWindow(IntPtr hWnd)
        {
            // The extra character leaves room for the terminating null that GetWindowText counts
            // in maxCount, so the whole caption fits.
            var text = new StringBuilder(GetWindowTextLength(hWnd) + 1);
            GetWindowText(hWnd, text, text.Capacity);
            return text.ToString();
        }
    }
}
