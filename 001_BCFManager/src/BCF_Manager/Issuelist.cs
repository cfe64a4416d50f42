
/*
 * Event data for issue edits: a status code paired with an analytics event name, and an owner
 * change that holds either an index or, from the parameterless constructor, no owner.
 */
namespace BCF_Manager
{
    public sealed class ChangeIssueStatusEventArgs
    {
        public uint Status { get; }
        public string AnalyticsEvent { get; }

        public ChangeIssueStatusEventArgs(uint status, string analyticsEvent)
        {
            Status = status;
            AnalyticsEvent = analyticsEvent;
        }
    }

    public sealed class ChangeIssueOwnerEventArgs
    {
        public uint OwnerIndex { get; }
        public bool Unassigned { get; }

        public ChangeIssueOwnerEventArgs()
        {
            // uint.MaxValue marks no owner, so test Unassigned rather than the index.
            Unassigned = true;
            OwnerIndex = uint.MaxValue;
        }

        public ChangeIssueOwnerEventArgs(uint ownerIndex)
        {
            OwnerIndex = ownerIndex;
            Unassigned = false;
        }
    }
}
