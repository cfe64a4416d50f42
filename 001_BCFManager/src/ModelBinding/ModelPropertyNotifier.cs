/*
 * Adapts a BindableModel to INotifyPropertyChanged. The constructor binds a callback to the model,
 * and each change the model reports is raised as PropertyChanged on the dispatcher of the thread
 * that built the notifier.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using BCFMCore;

namespace ModelBinding
{
    internal class ModelPropertyNotifier : System.ComponentModel.INotifyPropertyChanged
    {
        private readonly BindableModel _model;
        private readonly DNETPropertyChangedCallback _callback;
        private readonly Dispatcher _dispatcher;

        public event PropertyChangedEventHandler PropertyChanged;

        public ModelPropertyNotifier(BindableModel model)
        {
            _model = model;
            _callback = new DNETPropertyChangedCallback(new PropertyUpdated(OnModelPropertyChanged));
            // Captures the constructing thread's dispatcher, so events reach handlers on that
            // thread.
            _dispatcher = Dispatcher.CurrentDispatcher;
            // Binding comes last, so the callback never runs before the dispatcher is set.
            model.Bind(_callback);
        }

        protected virtual void OnModelPropertyChanged(PropertyChangedArgs args)
        {
            OnPropertyChanged(args.PropertyChanged);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Invoke is synchronous: the reporting thread waits until the handlers have run.
            _dispatcher.Invoke(() =>
            {
                var handler = PropertyChanged;
                if (handler == null) return;
                handler(this, new PropertyChangedEventArgs(propertyName));
            }, DispatcherPriority.Normal);
        }
    }
}
