using System;

namespace BCF_Manager
{
    /// <summary>
    /// Which context menu entries one selected issue allows. A struct: DlgMain starts each issue
    /// from default(ContextMenuItemsVisible), all false.
    /// </summary>
    public struct ContextMenuItemsVisible
    {
        public bool AllowPublish;
        public bool ViewInBc;
        public bool Resolve;
        public bool ResolveClose;
        public bool Close;
        public bool Reactivate;
        public bool Reopen;
        public bool Approve;
        public bool Reject;
        public bool Favorites;
        public bool OverwritePublish;
        public bool PutOnHold;
        public bool PublishNow;
        public bool DiscardReload;
        public bool Reload;
    }

    /// <summary>Width wanted for one issue grid column, measured from its header and a sample cell text.</summary>
    public class DataGridViewColumnLayoutInfo
    {
        public bool Growable { get; set; }
        public int CellOptimalChars { get; set; }
        public uint HeaderOptimalWidth { get; set; }
        public uint CellOptimalWidth { get; set; }

        /// <summary>The wider of header and cell, so neither is cut off.</summary>
        public uint OptimalWidth
        {
            get { return Math.Max(HeaderOptimalWidth, CellOptimalWidth); }
        }
    }

    /// <summary>Tag of an issue tile in the tile view.</summary>
    public class IssueTagObject
    {
        public uint IssueIndex { get; set; }
        public int CachedImageIndex { get; set; }
        public bool IsDeleted { get; set; }

        public IssueTagObject(uint issueIndex, int cachedImageIndex)
        {
            IssueIndex = issueIndex;
            CachedImageIndex = cachedImageIndex;
        }
    }
}
