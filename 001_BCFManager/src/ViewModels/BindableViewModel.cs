/*
 * Relays changes reported by a bound model to WPF bindings, raising PropertyChanged on the
 * dispatcher of the thread that constructed the view model.
 */
using System.ComponentModel;

namespace ViewModels
{
    /// <summary>
    /// The BindableViewModel provides an Implementation
    /// of the INotifyPropertyChanged Interface which basically
    /// callbacks a function when a value is changed in the
    /// Class
    /// </summary>
    internal class BindableViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private readonly BindableModel _model;
        private readonly BCFMCore.DNETPropertyChangedCallback _callback;
        private readonly System.Windows.Threading.Dispatcher _dispatcher;
        public BindableViewModel(BindableModel model)
        {
            _callback = new BCFMCore.DNETPropertyChangedCallback(new BCFMCore.PropertyUpdated(OnModelPropertyChanged));

            _model = model;
            model.Bind(_callback);
            // Captured at construction, so the view model must be created on the UI thread whose
            // bindings listen.
            _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
        }
        protected virtual void OnModelPropertyChanged(PropertyChangedArgs args)
        {
            OnPropertyChanged(args.PropertyChanged);
        }
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // Invoke is synchronous, so the model's calling thread waits until the handlers have
            // run on the dispatcher thread.
            _dispatcher.Invoke(() =>
            {
                // Copied to a local so that an unsubscribe between the null check and the call
                // cannot cause a null reference.
                PropertyChangedEventHandler propertyChanged = PropertyChanged;
                if (propertyChanged != null)
                {
                    propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }, System.Windows.Threading.DispatcherPriority.Normal);
        }
    }
}
