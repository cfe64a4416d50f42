// Stand-in for the host's external events and message dialog (Autodesk.Revit.UI.ExternalEvent,
// IExternalEventHandler, TaskDialog): a raised event runs its handler on the UI thread once the
// current message has been handled, as the host does when idle; only the members the plug-in calls.
using System;
using System.Threading;
using System.Windows.Forms;

namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public enum ExternalEventRequest { Accepted, Pending, Denied, TimedOut }

    public class ExternalEvent : IDisposable
    {
        private readonly IExternalEventHandler _handler;
        private readonly SynchronizationContext _context;

        private ExternalEvent(IExternalEventHandler handler, SynchronizationContext context)
        {
            _handler = handler;
            _context = context;
        }

        /// <summary>The handler will run on the thread (UI context) this is called on.</summary>
        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler, SynchronizationContext.Current);

        public bool IsPending { get; private set; }

        public ExternalEventRequest Raise()
        {
            if (IsPending)
                return ExternalEventRequest.Pending;
            IsPending = true;
            UiQueue.Post(_context, () =>
            {
                IsPending = false;
                _handler.Execute(new UIApplication(Autodesk.Revit.ApplicationServices.Application.Current));
            });
            return ExternalEventRequest.Accepted;
        }

        public void Dispose() { }
    }

    /// <summary>Runs work later on the UI thread: through its WinForms context, else on the next Application.Idle.</summary>
    internal static class UiQueue
    {
        internal static void Post(SynchronizationContext context, Action action)
        {
            context = context ?? SynchronizationContext.Current;
            if (context != null && context.GetType() != typeof(SynchronizationContext))
            {
                context.Post(_ => action(), null);
                return;
            }
            EventHandler idle = null;
            idle = (s, e) =>
            {
                System.Windows.Forms.Application.Idle -= idle;
                action();
            };
            System.Windows.Forms.Application.Idle += idle;
        }
    }

    [Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    public enum TaskDialogResult { None = 0, Ok = 1, Cancel = 2, Retry = 4, Yes = 6, No = 7, Close = 8 }

    public enum TaskDialogIcon { TaskDialogIconNone, TaskDialogIconWarning, TaskDialogIconError, TaskDialogIconInformation }

    /// <summary>Shown as a message box.</summary>
    public class TaskDialog
    {
        public TaskDialog(string title)
        {
            Title = title;
        }

        public string Title { get; }
        public string MainContent { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; } = TaskDialogCommonButtons.Ok;

        public TaskDialogResult Show()
        {
            var b = CommonButtons;
            bool Has(TaskDialogCommonButtons x) => (b & x) == x;
            // Buttons are reduced to the message box's fixed sets. A lone Yes, Retry or Close, or
            // Yes with Cancel but no No, falls through every test and shows only OK in this stub,
            // while the host's task dialog shows the common buttons asked for.
            var buttons = Has(TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No)
                ? Has(TaskDialogCommonButtons.Cancel) ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo
                : Has(TaskDialogCommonButtons.Retry | TaskDialogCommonButtons.Cancel) ? MessageBoxButtons.RetryCancel
                : Has(TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel) ? MessageBoxButtons.OKCancel
                : MessageBoxButtons.OK;
            var icon = MainIcon switch
            {
                TaskDialogIcon.TaskDialogIconWarning => MessageBoxIcon.Warning,
                TaskDialogIcon.TaskDialogIconError => MessageBoxIcon.Error,
                TaskDialogIcon.TaskDialogIconInformation => MessageBoxIcon.Information,
                _ => MessageBoxIcon.None,
            };
            return MessageBox.Show(MainContent, Title, buttons, icon) switch
            {
                DialogResult.OK => TaskDialogResult.Ok,
                DialogResult.Cancel => TaskDialogResult.Cancel,
                DialogResult.Retry => TaskDialogResult.Retry,
                DialogResult.Yes => TaskDialogResult.Yes,
                DialogResult.No => TaskDialogResult.No,
                _ => TaskDialogResult.None,
            };
        }
    }
}
