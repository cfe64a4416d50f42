using System.Collections.Generic;
using BCF_Manager;

namespace RevitCommandExecutor
{
    /// <summary>
    /// Brings the window in line with the project that was just connected to, or with the
    /// offline project that was just created or opened from a file.
    /// </summary>
    internal class ProjectStateCommand : ICommand
    {
        private readonly DlgMain _dlg;
        private readonly bool _connected;

        public ProjectStateCommand(DlgMain dlg, bool connected)
        {
            _dlg = dlg;
            _connected = connected;
        }

        public void Execute()
        {
            _dlg.UpdateProjectState(_connected);
        }
    }

    internal class ExportBcfFileCommand : ICommand
    {
        private readonly DlgMain _dlg;

        public ExportBcfFileCommand(DlgMain dlg)
        {
            _dlg = dlg;
        }

        public void Execute()
        {
            _dlg.ExportBcf();
        }
    }

    /// <summary>
    /// Switches auto-sync on or off and stores the setting.
    /// </summary>
    internal class SwitchAutoSyncCommand : ICommand
    {
        private readonly DlgMain _dlg;

        public SwitchAutoSyncCommand(DlgMain dlg)
        {
            _dlg = dlg;
        }

        public void Execute()
        {
            Globals.isAutoSyncEnabled = !Globals.isAutoSyncEnabled;
            Globals.SaveSettings();
            _dlg.AutoSyncSwitched();
        }
    }

    /// <summary>
    /// Publishes the changed issues right after a change, while auto-sync is on.
    /// </summary>
    internal class AutoSyncPushCommand : ICommand
    {
        private readonly DlgMain _dlg;
        private readonly IList<BC_Issue> _issues;
        private readonly IList<uint> _issueIndices;
        private readonly bool _isIssueAdd;

        public AutoSyncPushCommand(DlgMain dlg, IList<BC_Issue> issues, IList<uint> issueIndices, bool isIssueAdd)
        {
            _dlg = dlg;
            _issues = issues;
            _issueIndices = issueIndices;
            _isIssueAdd = isIssueAdd;
        }

        public void Execute()
        {
            _dlg.PublishIssues(_issues, _issueIndices, _isIssueAdd);
        }
    }

    /// <summary>
    /// Reloads the selected issues from the server while auto-sync is on. Issues with local
    /// changes are kept; the same selection is not pulled twice in a row.
    /// </summary>
    internal class AutoSyncPullCommand : ICommand
    {
        private readonly DlgMain _dlg;
        private readonly AutoSyncState _state;
        private readonly IList<BC_Issue> _issues;
        private readonly IList<uint> _issueIndices;

        public AutoSyncPullCommand(DlgMain dlg, AutoSyncState state, IList<BC_Issue> issues, IList<uint> issueIndices)
        {
            _dlg = dlg;
            _state = state;
            _issues = issues;
            _issueIndices = issueIndices;
        }

        public void Execute()
        {
            if (_state.AutoSyncPullSuspended || _issues.Count == 0 || IsLastSelection())
            {
                return;
            }

            _state.SetLastSelection(_issueIndices);
            _dlg.ReloadIssues(_issues, _issueIndices);
        }

        private bool IsLastSelection()
        {
            IList<uint> last = _state.LastSelection;
            if (last == null || last.Count != _issueIndices.Count)
            {
                return false;
            }

            for (int i = 0; i < last.Count; i++)
            {
                if (last[i] != _issueIndices[i])
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Shows or hides the IDS palette through the host's external event.
    /// </summary>
    internal class ShowIDSPaletteCommand : ICommand
    {
        public void Execute()
        {
            App_Interface.ToggleIDSPaletteEvent.Raise();
        }
    }
}
