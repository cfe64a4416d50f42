using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BCF_Manager
{
    static class WindowsNative
    {
        public const int DEFAULT_DPI       = 96;
        public const float DEFAULT_DPI_FLOAT = 96.0f;
        const int WM_SETREDRAW = 0x000B;
        public const int GWLP_HWNDPARENT = -8;
        const int CB_SETCUEBANNER = 0x1703;
        public const int EM_REPLACESEL = 0xC2;

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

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
            SendMessage(control.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
        }

        public static void ResumeControlDrawing(this Control control)
        {
            SendMessage(control.Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
            control.Refresh();
        }

        public static void SetComboBoxCue(ComboBox combo, string text)
        {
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
