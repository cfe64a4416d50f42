using System.Collections.Generic;

namespace BCFMCore
{
    /// <summary>Names the model property that changed.</summary>
    public class PropertyChangedArgs
    {
        public PropertyChangedArgs(string propertyChanged) => PropertyChanged = propertyChanged;

        public string PropertyChanged { get; }
    }

    /// <summary>Receives model property changes; DNETPropertyChangedCallback forwards them to a delegate.</summary>
    public class PropertyChangedCallback
    {
        public virtual void OnModelPropertyChanged(PropertyChangedArgs eventArgs)
        {
        }
    }

    /// <summary>A model that tells its bound callbacks when one of its properties changes.</summary>
    public class BindableModel
    {
        private readonly List<PropertyChangedCallback> m_callbacks = new List<PropertyChangedCallback>();

        public void Bind(DNETPropertyChangedCallback callback) => m_callbacks.Add(callback);

        protected void NotifyPropertyChanged(string propertyName)
        {
            var args = new PropertyChangedArgs(propertyName);
            foreach (var callback in m_callbacks.ToArray()) callback.OnModelPropertyChanged(args);
        }
    }
}

namespace BCFMCore.IssueFilter
{
    public class RefreshIssueFilterPanelEventArgs
    {
    }

    public class TrackIssueFilterAnalyticsEventArgs
    {
    }

    /// <summary>Receives the issue filter panel's refresh requests and analytics events.</summary>
    public class IssueFilterCallback
    {
        public virtual void Run(RefreshIssueFilterPanelEventArgs eventArgs)
        {
        }

        public virtual void TrackAnalyticsEvent(TrackIssueFilterAnalyticsEventArgs eventArgs)
        {
        }
    }
}
