/*
 * Relays property changes of a BindableModel to bindings through INotifyPropertyChanged, raising
 * them on the dispatcher of the thread that built the view model.
 */
using BCFMCore;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace BCF_Manager
{
    class ViewModelBase : INotifyPropertyChanged
    {
        private readonly BindableModel _model;
        private readonly DNETPropertyChangedCallback _callback;
        private readonly Dispatcher _dispatcher;

        public event PropertyChangedEventHandler PropertyChanged;


        public ViewModelBase(BindableModel model)
        {
            _callback = new DNETPropertyChangedCallback(new PropertyUpdated(OnModelPropertyChanged));
            _model = model;
            _model.Bind(_callback);
            // Captures the constructing thread's dispatcher, so events are raised on the thread
            // that created this view model.
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        protected virtual void OnModelPropertyChanged(PropertyChangedArgs args)
        {
            OnPropertyChanged(args.PropertyChanged);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // the target is the UI thread
            _dispatcher.Invoke(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)), DispatcherPriority.Normal);
        }
    }
}
