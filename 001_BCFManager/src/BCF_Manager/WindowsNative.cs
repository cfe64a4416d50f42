/*
 * Win32 interop for the UI: P/Invoke declarations for SendMessage, DPI, foreground and window-long
 * calls, plus helpers built on SendMessage that set list view item state, pause and resume a
 * control's redrawing, and set a combo box's cue banner.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BCF_Manager
{
    static class WindowsNative
    {
        /// <summary>
        /// 96 DPI is the Windows baseline scale, given here as int, float and uint.
        /// </summary>
        public const int DEFAULT_DPI       = 96;
        public const float DEFAULT_DPI_FLOAT = 96.0f;
        const int WM_SETREDRAW = 0x000B;
        public const int GWLP_HWNDPARENT = -8;
        const int CB_SETCUEBANNER = 0x1703;
        public const int EM_REPLACESEL = 0xC2;
        public const uint USER_DEFAULT_SCREEN_DPI = 96;
        const int LVM_SETITEMSTATE = 0x102B;

        /// <summary>
        /// Field order and types mirror the native LVITEM so it can be passed by reference; only
        /// state and stateMask are filled here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct LVITEM
        {
            public int mask, iItem, iSubItem, state, stateMask;
            public IntPtr pszText;
            public int cchTextMax, iImage;
            public IntPtr lParam;
            public int iIndent, iGroupId, cColumns;
            public IntPtr puColumns;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, int lParam);

        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref LVITEM lParam);

        [DllImport("kernel32.dll")]
        public static extern ErrorModes GetErrorMode();

        [DllImport("kernel32.dll")]
        public static extern ErrorModes SetErrorMode(ErrorModes mode);

        /// <summary>Sets the state bits in mask of one item, or of all items for index -1.</summary>
        public static void SetItemState(ListView listView, int index, int mask, int state)
        {
            var item = new LVITEM { stateMask = mask, state = state };
            // The index travels in wParam and the item structure, by reference, in lParam.
            SendMessage(listView.Handle, LVM_SETITEMSTATE, new IntPtr(index), ref item);
        }

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Unicode marshaling sends the string as UTF-16, which the cue banner message expects.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint GetDpiForWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        public static void SuspendControlDrawing(this Control control)
        {
            // wParam 0 stops repainting; each call needs a matching ResumeControlDrawing, or the
            // control stays frozen.
            SendMessage(control.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
        }

        public static void ResumeControlDrawing(this Control control)
        {
            SendMessage(control.Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
            // Refresh is needed because changes made while drawing was off are not painted when
            // redraw is turned back on.
            control.Refresh();
        }

        public static void SetComboBoxCue(ComboBox combo, string text)
        {
            // The message is not sent before the handle exists; instead the cue is applied in
            // HandleCreated, which also runs again each time the handle is recreated.
            if (combo.IsHandleCreated)
            {
                SendMessage(combo.Handle, CB_SETCUEBANNER, IntPtr.Zero, text);
            }
            else
            {
                combo.HandleCreated += (_, __) =>
                {
                    SendMessage(combo.Handle, CB_SETCUEBANNER, IntPtr.Zero, text);
                };
            }
        }
    }
}
