/*
 * Declares callback signatures for refreshing the filter panel and for tracking filter analytics.
 */
namespace BCFMCore.IssueFilter
{
    public delegate void ViewUpdatedCallback(RefreshIssueFilterPanelEventArgs args);

    public delegate void TrackAnalyticsCallback(TrackIssueFilterAnalyticsEventArgs args);
}
