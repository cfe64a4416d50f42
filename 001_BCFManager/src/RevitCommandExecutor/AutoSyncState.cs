using System.Collections.Generic;

namespace RevitCommandExecutor
{
    /// <summary>
    /// State shared by all auto-sync push and pull commands of one main window.
    /// </summary>
    internal class AutoSyncState
    {
        /// <summary>
        /// While set, pulls are skipped.
        /// </summary>
        public bool AutoSyncPullSuspended { get; set; }

        /// <summary>
        /// Issue indices of the last pulled selection; a pull for the same selection is skipped.
        /// </summary>
        public IList<uint> LastSelection { get; private set; }

        public void ResetLastSelection()
        {
            LastSelection = null;
        }

        public void SetLastSelection(IList<uint> issueIndices)
        {
            LastSelection = issueIndices == null ? null : new List<uint>(issueIndices);
        }
    }
}
