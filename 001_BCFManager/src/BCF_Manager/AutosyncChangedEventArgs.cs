/*
 * Event data holding one flag, fixed at construction.
 */
using System;

namespace BCF_Manager;

public class AutosyncChangedEventArgs : EventArgs
{
    public bool Enabled { get; private set; }

    public AutosyncChangedEventArgs(bool enabled)
    {
        Enabled = enabled;
    }
}
