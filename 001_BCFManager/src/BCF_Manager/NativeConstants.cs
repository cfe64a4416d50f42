namespace BCF_Manager
{
    /// <summary>
    /// Win32 message and return values only; the private constructor prevents instances.
    /// </summary>
    internal sealed class NativeConstants
    {
        // WM_MOUSEACTIVATE
        // Parameters:
        //   wParam
        //     The handle of the window that contains the cursor.
        //
        //   lParam
        //     The low-order word specifies the hit-test code for the active window, and the high-order word
        //     specifies the identifier of the mouse message.
        //
        // Return Value:
        //   Return value and its meaning:
        //   MA_ACTIVATE
        //	Activate the window, do not discard the mouse message.
        //
        //	MA_ACTIVATEANDEAT
        //	Activate the window, discard the mouse message.
        //
        //	MA_NOACTIVATE
        //	Do not activate the window, do not discard the mouse message.
        //
        //	MA_NOACTIVATEANDEAT
        //	Do not activate the window, but discard the mouse message.
        internal const uint WM_MOUSEACTIVATE = 0x0021;
        #region Return values
        /// <summary>
        /// These must equal the Win32 values, since they are returned to the system from a window
        /// procedure.
        /// </summary>
        internal const uint MA_ACTIVATE = 1;
        internal const uint MA_ACTIVATEANDEAT = 2;
        internal const uint MA_NOACTIVATE = 3;
        internal const uint MA_NOACTIVATEANDEAT = 4;
        #endregion

        private NativeConstants() { }
    }
}
