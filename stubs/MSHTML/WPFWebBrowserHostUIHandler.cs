// Stand-in for the Windows browser host helper that sets a WPF WebBrowser's UI handler (context
// menu, script errors, host flags); it only keeps the settings the IDS palette makes.
using System.Windows.Controls;

public enum HostUIFlags
{
    DPI_AWARE = 0x40000000,
}

public class WPFWebBrowserHostUIHandler
{
    public WPFWebBrowserHostUIHandler(WebBrowser browser)
    {
    }

    public bool IsWebBrowserContextMenuEnabled { get; set; }
    public bool ScriptErrorsSuppressed { get; set; }
    public HostUIFlags Flags { get; set; }
}
