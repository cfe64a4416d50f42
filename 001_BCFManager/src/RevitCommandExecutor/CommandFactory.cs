/*
 * Turns main-window actions into ICommand objects, each bound to the DlgMain that asked for it.
 * The context-menu builders map a menu choice and the right-click data to a target value and to
 * issue and index lists through IssueChangeCommand. The other overloads take lists the caller has
 * already built. Building a command does not run it.
 */
using System.Collections.Generic;
using BCF_Manager;

namespace RevitCommandExecutor
{
    /// <summary>
    /// Builds the commands the main window runs for its menus, buttons and auto-sync.
    /// </summary>
    internal class CommandFactory
    {
        public ICommand GetConnectToProjectCommand(DlgMain dlg)
        {
            // The flag picks between connecting to a project (true) and creating an offline one
            // (false); both use the same command type.
            return new ProjectStateCommand(dlg, true);
        }

        public ICommand GetCreateOfflineProjectCommand(DlgMain dlg)
        {
            return new ProjectStateCommand(dlg, false);
        }

        public ICommand GetCmdExportBCFFile(DlgMain dlg)
        {
            return new ExportBcfFileCommand(dlg);
        }

        public ICommand GetCmdChangeIssueStatus(DlgMain dlg, ContextMenuStatusCommand command, RightClickEventData data)
        {
            // ResolveNow maps to resolved, ResolveAndCloseNow and CloseNow to closed, and
            // everything else, such as ReactivateNow and ReopenNow, to active.
            uint status = command == ContextMenuStatusCommand.ResolveNow ? BC_IssueStatus.IssueStatusResolved
                : command == ContextMenuStatusCommand.ResolveAndCloseNow || command == ContextMenuStatusCommand.CloseNow ? BC_IssueStatus.IssueStatusClosed
                : BC_IssueStatus.IssueStatusActive;
            // The flag is true only for ResolveAndCloseNow, so the command can tell it apart from
            // CloseNow although both target closed; no analytics event name is passed.
            return new ChangeIssueStatusCommand(dlg, IssueChangeCommand.Issues(data), IssueChangeCommand.IssueIndices(data), status,
                command == ContextMenuStatusCommand.ResolveAndCloseNow, null);
        }

        public ICommand GetCmdChangeIssueStatus(DlgMain dlg, List<BC_Issue> issues, List<uint> issueIndices, uint status, string analyticsEvent)
        {
            // Used when the caller already holds the issues and the target status; this path never
            // sets the resolve-and-close flag.
            return new ChangeIssueStatusCommand(dlg, issues, issueIndices, status, false, analyticsEvent);
        }

        public ICommand GetCmdChangeIssueOwner(DlgMain dlg, List<BC_Issue> issues, List<uint> issueIndices, uint ownerIndex, bool unassigned)
        {
            return new ChangeIssueOwnerCommand(dlg, issues, issueIndices, ownerIndex, unassigned);
        }

        public ICommand GetCmdChangeIssueApproveStatus(DlgMain dlg, ApprovalCommand command, RightClickEventData data)
        {
            // Approve gives true and Disapprove gives false.
            return new ChangeIssueApprovalCommand(dlg, IssueChangeCommand.Issues(data), IssueChangeCommand.IssueIndices(data), command == ApprovalCommand.Approve);
        }

        public ICommand GetCmdChangeIssueFavorite(DlgMain dlg, ContextMenuFavoritesCommand command, RightClickEventData data)
        {
            // Any command other than red or yellow falls through to green.
            uint favoritesSet = command == ContextMenuFavoritesCommand.SetRedFavorites ? (uint)BC_FavoriteSet.FavoritesSetRed
                : command == ContextMenuFavoritesCommand.SetYellowFavorites ? (uint)BC_FavoriteSet.FavoritesSetYellow
                : (uint)BC_FavoriteSet.FavoritesSetGreen;
            // When every selected issue is already in the set, the command takes them out of it.
            bool allInSet = command == ContextMenuFavoritesCommand.SetRedFavorites ? data.AllInFavoritesSetRed
                : command == ContextMenuFavoritesCommand.SetYellowFavorites ? data.AllInFavoritesSetYellow
                : data.AllInFavoritesSetGreen;
            // The negated flag is passed, so true means add the issues to the set and false means
            // remove them.
            return new ChangeIssueFavoriteCommand(dlg, IssueChangeCommand.Issues(data), IssueChangeCommand.IssueIndices(data), favoritesSet, !allInSet);
        }

        public ICommand GetCmdMakeIssueCommentVPDefault(DlgMain dlg, BC_Issue issue, uint issueIndex, uint commentIndex)
        {
            return new MakeCommentViewPointDefaultCommand(dlg, issue, issueIndex, commentIndex);
        }

        public ICommand GetCmdSwitchAutoSyncOnOff(DlgMain dlg)
        {
            return new SwitchAutoSyncCommand(dlg);
        }

        public ICommand GetCmdAutoSyncPush(DlgMain dlg, AutoSyncState state, IList<BC_Issue> issues, IList<uint> issueIndices, bool isIssueAdd)
        {
            return new AutoSyncPushCommand(dlg, issues, issueIndices, isIssueAdd);
        }

        public ICommand GetCmdAutoSyncPull(DlgMain dlg, AutoSyncState state, IList<BC_Issue> issues, IList<uint> issueIndices)
        {
            // Unlike the other builders, this one hands the caller's AutoSyncState to the command
            // along with the issue lists.
            return new AutoSyncPullCommand(dlg, state, issues, issueIndices);
        }

        /// <summary>
        /// Null when the host has no IDS palette (no toggle event registered).
        /// </summary>
        public ICommand GetCmdShowRevitIDSPalette()
        {
            // Reads the host's toggle event on every call, so a palette registered later is picked
            // up on the next request.
            return App_Interface.ToggleIDSPaletteEvent == null ? null : new ShowIDSPaletteCommand();
        }
    }
}
