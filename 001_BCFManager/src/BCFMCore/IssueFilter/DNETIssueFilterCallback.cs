/*
 * Wraps two delegates as an IssueFilterCallback: Run passes refresh-panel arguments to the
 * required view callback, and analytics events go to the optional tracking delegate.
 */
namespace BCFMCore.IssueFilter;

public class DNETIssueFilterCallback : IssueFilterCallback
{
    private readonly ViewUpdatedCallback _callback;
    private readonly TrackAnalyticsCallback? _cbTrackAnalytics;

    public DNETIssueFilterCallback(ViewUpdatedCallback callback, TrackAnalyticsCallback? cbTrackAnalytics)
    {
        _callback = callback;
        _cbTrackAnalytics = cbTrackAnalytics;
    }

    public override void Run(RefreshIssueFilterPanelEventArgs eventArgs) => _callback(eventArgs);

    /// <summary>
    /// With a null tracking delegate this call does nothing.
    /// </summary>
    public override void TrackAnalyticsEvent(TrackIssueFilterAnalyticsEventArgs eventArgs) => _cbTrackAnalytics?.Invoke(eventArgs);
}
