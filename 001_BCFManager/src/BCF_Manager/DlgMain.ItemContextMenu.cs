/*
 * Builds the right-click menu for the issues selected in the tile or list view. One pass over the
 * selection does two things: it records each issue's favorites membership and view indices in a
 * shared RightClickEventData, and it works out a per-issue set of visibility flags. Those flags
 * come from the issue's changes, publish problems, link, status, allowed operations and deleted
 * state. Each menu entry is then added only when its flag holds for every selected issue, with
 * separators between the groups. Every click handler receives that same RightClickEventData, so
 * the commands act on the selection as it stood when the menu opened.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BCF_Manager
{
    public partial class DlgMain : UserControl
    {
        /// <summary>
        /// A new menu is built on each call and nothing is cached, so the entries reflect issue
        /// state at the moment of the right-click, read from the current selection.
        /// </summary>
        private ContextMenuStrip ProcessRightClickOnItem(int row)
        {
            ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
            List<ContextMenuItemsVisible> visibleItems = new List<ContextMenuItemsVisible>();
            RightClickEventData e = new RightClickEventData();
            // Both index lists come from whichever view is active, as GetSelectedIssues does. The
            // loop reads them at the same position i as selectedIssues, so the three lists must
            // share one order, and the index lists need at least as many entries as there are
            // issues.
            List<uint> issueIndices = (Globals._isTileView ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView());
            List<int> itemIndices = (Globals._isTileView ? GetSelectedItemIndicesFromTileView() : GetSelectedItemIndicesFromListView());
            List<BC_Issue> selectedIssues = GetSelectedIssues(true);
            // If any selected issue is deleted, Edit is left out and the separator before View in
            // BC is skipped.
            bool anyDeleted = AnyIssueDeleted(selectedIssues);
            contextMenuStrip.AutoSize = true;
            // Only View in BC and the separator before the status group need a single selection.
            // Status, approval and favorites entries can still appear for several issues when
            // every one qualifies.
            bool singleSelection = selectedIssues.Count == 1;
            // These start true and are overwritten for each issue, so after the loop they hold the
            // last selected issue's membership. With an empty selection they stay true. They
            // decide only the favorites icons, not the labels.
            bool lastRedFavValue = true;
            bool lastYellowFavValue = true;
            bool lastGreenFavValue = true;
            e.ItemData = new List<ItemData>();
            for (int i = 0; i < selectedIssues.Count; i++)
            {
                // Set 0 feeds the red flags, set 1 the yellow flags and set 2 the green flags.
                lastRedFavValue = Globals.IssueIsInFavoritesSet(selectedIssues[i], 0u);
                lastYellowFavValue = Globals.IssueIsInFavoritesSet(selectedIssues[i], 1u);
                lastGreenFavValue = Globals.IssueIsInFavoritesSet(selectedIssues[i], 2u);
                // The All and None flags are folded with AND, so once any issue clears one it
                // stays false. Example: red membership true for the first issue and false for the
                // second leaves both AllInFavoritesSetRed and NoneInFavoritesSetRed false.
                e.AllInFavoritesSetRed &= lastRedFavValue;
                e.AllInFavoritesSetYellow &= lastYellowFavValue;
                e.AllInFavoritesSetGreen &= lastGreenFavValue;
                e.NoneInFavoritesSetRed &= !lastRedFavValue;
                e.NoneInFavoritesSetYellow &= !lastYellowFavValue;
                e.NoneInFavoritesSetGreen &= !lastGreenFavValue;
                // Each ItemData pairs the issue with its issue and item indices and its three
                // membership values, taken at the same position i.
                e.ItemData.Add(new ItemData
                {
                    Issue = selectedIssues[i],
                    IssueIndex = issueIndices[i],
                    ItemIndex = itemIndices[i],
                    IsInFavoritesSetRed = lastRedFavValue,
                    IsInFavoritesSetYellow = lastYellowFavValue,
                    IsInFavoritesSetGreen = lastGreenFavValue
                });
                // Per-issue flags start as all false. Flags this loop never sets, such as
                // PutOnHold, PublishNow, DiscardReload and Reload, stay false
                // for every issue. Their entries therefore show only when the selection is empty.
                ContextMenuItemsVisible item = default(ContextMenuItemsVisible);
                // publishIssueProblems is keyed by the issue's GUID; a hit steers the publish
                // branch below toward overwrite instead of allow-publish.
                bool hasPublishProblem = publishIssueProblems.ContainsKey(selectedIssues[i].GetGuid());
                bool hasUrl = false;
                BC_Issue issue = selectedIssues[i];
                // GetJaltaTraUrl is called only to see whether it throws. Its result is
                // discarded, and any exception is taken to mean the issue has no viewable link.
                try
                {
                    issue.GetJaltaTraUrl();
                    hasUrl = true;
                }
                catch (Exception)
                {
                    hasUrl = false;
                }
                // Only issues with changes can get the overwrite-publish or allow-publish flags.
                // An unchanged issue leaves both false, which hides those entries for the whole
                // selection.
                if (issue.HasChanges())
                {
                    // An issue with a recorded publish problem never gets AllowPublish, even when
                    // it has changes that are not in the publish. The error-code comparison decides
                    // whether the overwrite-publish entry is offered.
                    if (hasPublishProblem)
                    {
                        item.OverwritePublish = issue.GetActiveError().GetCode() == BC_MessageCode.messageCodePublishFailedModified;
                    }
                    else if (!issue.IsIncludedInPublish())
                    {
                        item.AllowPublish = true;
                    }
                }

                // ViewInBc depends only on the link probe above; it is also forced on for deleted
                // issues further down.
                if (hasUrl)
                {
                    item.ViewInBc = true;
                }
                // Status values are compared as plain numbers, and each branch below pairs the
                // current status with a permitted target status.
                uint currentStatus = issue.GetStatus();
                bool approvalAllowed = issue.IsOperationAllowed(BC_Operation.operationIssueActionApprove) || issue.IsOperationAllowed(BC_Operation.operationIssueActionDisapprove);
                // All five status entries need the general change-status permission first and then
                // the specific transition. Example: status 0 with targets 1 and 2 both allowed
                // sets Resolve and ResolveClose, and status 1 with target 2 allowed sets Close.
                if (issue.IsOperationAllowed(BC_Operation.operationIssueChangeStatus))
                {
                    if (currentStatus == 0 && issue.IsOperationAllowed(BC_Operation.operationIssueChangeStatus, 1u))
                    {
                        item.Resolve = true;
                    }
                    if (currentStatus == 0 && issue.IsOperationAllowed(BC_Operation.operationIssueChangeStatus, 2u))
                    {
                        item.ResolveClose = true;
                    }
                    if (currentStatus == 1 && issue.IsOperationAllowed(BC_Operation.operationIssueChangeStatus, 2u))
                    {
                        item.Close = true;
                    }
                    // Reactivate also needs Globals.mWS_Params.IsEnabled and no approve or
                    // disapprove permission, so on one issue it never appears together with
                    // Approve or Reject.
                    if (currentStatus == 1 && issue.IsOperationAllowed(BC_Operation.operationIssueChangeStatus, 0u) && Globals.mWS_Params.IsEnabled && !approvalAllowed)
                    {
                        item.Reactivate = true;
                    }
                    if (currentStatus == 2 && issue.IsOperationAllowed(BC_Operation.operationIssueChangeStatus, 0u))
                    {
                        item.Reopen = true;
                    }
                }
                // Approve and Reject are decided separately, so an issue may offer either one or
                // both.
                if (approvalAllowed && (issue.IsOperationAllowed(BC_Operation.operationIssueActionApprove) || issue.IsOperationAllowed(BC_Operation.operationIssueActionDisapprove)))
                {
                    if (issue.IsOperationAllowed(BC_Operation.operationIssueActionApprove))
                    {
                        item.Approve = true;
                    }
                    if (issue.IsOperationAllowed(BC_Operation.operationIssueActionDisapprove))
                    {
                        item.Reject = true;
                    }
                }
                // This permission is read from the active project's author, not from the issue, so
                // it gives the same answer for every issue in the loop; only deleted issues
                // differ, through the reset below.
                if (Globals.mDataModel.GetActiveProject().GetAuthor().IsOperationAllowed(BC_Operation.operationIssueCreateFavoritesSet))
                {
                    item.Favorites = true;
                }

                // This runs last so it overrides every flag set above. A deleted issue offers only
                // View in BC, which hides every other conditional entry for any selection that
                // contains it.
                if (issue.IsDeleted())
                {
                    item = default(ContextMenuItemsVisible);
                    item.ViewInBc = true;
                }
                // visibleItems stays aligned with selectedIssues. The All checks below return true
                // on an empty list.
                visibleItems.Add(item);
            }
            ToolStripMenuItem editItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_EDIT))
            {
                AutoSize = true,
                Image = IconHelper.GetIconWithSuffix("Icon_Edit"),
                ImageScaling = ToolStripItemImageScaling.None
            };
            // EditSelectedIssues runs at click time and does not use the captured e.
            editItem.Click += delegate
            {
                EditSelectedIssues();
            };
            if (!anyDeleted)
            {
                contextMenuStrip.Items.Add(editItem);
            }
            // Each conditional entry uses All, so one issue without the flag hides the entry for
            // the whole selection. Example: two changed issues, one with a publish-failed-modified
            // error and one with no publish problem, give OverwritePublish true and false, so the
            // entry is hidden.
            if (visibleItems.All((ContextMenuItemsVisible i) => i.OverwritePublish))
            {
                ToolStripMenuItem overwritePublishItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_MENU_OVERWRITE_PUBLISH))
                {
                    AutoSize = true,
                    Image = IconHelper.GetIconWithSuffix("Icon_PublishNow"),
                    ImageScaling = ToolStripItemImageScaling.None
                };
                // The handler is passed e, the RightClickEventData built above, instead of the
                // menu's own EventArgs, so it sees the selection captured when the menu opened.
                overwritePublishItem.Click += delegate (object s, EventArgs ea)
                {
                    itemOverwritePublishNow_Click(s, e);
                };
                contextMenuStrip.Items.Add(overwritePublishItem);
            }
            if (visibleItems.All((ContextMenuItemsVisible i) => i.PutOnHold))
            {
                ToolStripMenuItem putOnHoldItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_MENU_PUT_ON_HOLD))
                {
                    AutoSize = true,
                    Image = IconHelper.GetIconWithSuffix("Icon_Hold"),
                    ImageScaling = ToolStripItemImageScaling.None
                };
                putOnHoldItem.Click += delegate (object s, EventArgs ea)
                {
                    itemOnHold_Click(s, e);
                };
                contextMenuStrip.Items.Add(putOnHoldItem);
            }
            if (visibleItems.All((ContextMenuItemsVisible i) => i.AllowPublish))
            {
                ToolStripMenuItem allowPublishItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_MENU_ALLOW_PUBLISH))
                {
                    AutoSize = true,
                    Image = IconHelper.GetIconWithSuffix("MainDialog_SyncSmall"),
                    ImageScaling = ToolStripItemImageScaling.None
                };
                allowPublishItem.Click += delegate (object s, EventArgs ea)
                {
                    itemReady_Click(s, e);
                };
                contextMenuStrip.Items.Add(allowPublishItem);
            }
            // Closes the hold and allow-publish group with a separator when either of those
            // entries was added.
            if (visibleItems.All((ContextMenuItemsVisible i) => i.PutOnHold) || visibleItems.All((ContextMenuItemsVisible i) => i.AllowPublish))
            {
                contextMenuStrip.Items.Add(new ToolStripSeparator());
            }
            if (visibleItems.All((ContextMenuItemsVisible i) => i.PublishNow))
            {
                ToolStripMenuItem publishNowItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_MENU_PUBLISH_NOW))
                {
                    AutoSize = true,
                    Image = IconHelper.GetIconWithSuffix("Icon_PublishNow"),
                    ImageScaling = ToolStripItemImageScaling.None
                };
                publishNowItem.Click += delegate (object s, EventArgs ea)
                {
                    itemPublishNow_Click(s, e);
                };
                contextMenuStrip.Items.Add(publishNowItem);
            }
            if (visibleItems.All((ContextMenuItemsVisible i) => i.DiscardReload))
            {
                ToolStripMenuItem discardReloadItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_MENU_DISCARD_RELOAD))
                {
                    AutoSize = true,
                    Image = IconHelper.GetIconWithSuffix("Icon_Reload"),
                    ImageScaling = ToolStripItemImageScaling.None
                };
                discardReloadItem.Click += delegate (object s, EventArgs ea)
                {
                    itemDiscardNow_Click(s, e);
                };
                contextMenuStrip.Items.Add(discardReloadItem);
            }
            // Reload and Discard and reload both go to itemDiscardNow_Click with the same e; they
            // differ only in label and flag.
            if (visibleItems.All((ContextMenuItemsVisible i) => i.Reload))
            {
                ToolStripMenuItem reloadItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_MENU_RELOAD))
                {
                    AutoSize = true,
                    Image = IconHelper.GetIconWithSuffix("Icon_Reload"),
                    ImageScaling = ToolStripItemImageScaling.None
                };
                reloadItem.Click += delegate (object s, EventArgs ea)
                {
                    itemDiscardNow_Click(s, e);
                };
                contextMenuStrip.Items.Add(reloadItem);
            }
            // View in BC needs exactly one selected issue whose link probe succeeded or that is
            // deleted.
            if (visibleItems.All((ContextMenuItemsVisible i) => i.ViewInBc) && singleSelection)
            {
                // For a single deleted issue every other flag is cleared and Edit is left out, so
                // View in BC is the first entry and gets no separator above it.
                if (!anyDeleted)
                {
                    contextMenuStrip.Items.Add(new ToolStripSeparator());
                }

                ToolStripMenuItem viewInBcItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_VIEW_IN_BC))
                {
                    AutoSize = true,
                    Image = IconHelper.GetIconWithSuffix("Icon_ViewInBC"),
                    ImageScaling = ToolStripItemImageScaling.None
                };
                viewInBcItem.Click += delegate (object s, EventArgs ea)
                {
                    itemViewNow_Click(s, e);
                };
                contextMenuStrip.Items.Add(viewInBcItem);
            }
            // The separator before the status, approval and favorites groups is added only for a
            // single selection, even though those entries can appear for several issues.
            if (singleSelection && (visibleItems.All((ContextMenuItemsVisible i) => i.Resolve) || visibleItems.All((ContextMenuItemsVisible i) => i.ResolveClose) || visibleItems.All((ContextMenuItemsVisible i) => i.Close) || visibleItems.All((ContextMenuItemsVisible i) => i.Reactivate) || visibleItems.All((ContextMenuItemsVisible i) => i.Reopen) || visibleItems.All((ContextMenuItemsVisible i) => i.Approve) || visibleItems.All((ContextMenuItemsVisible i) => i.Reject) || visibleItems.All((ContextMenuItemsVisible i) => i.Favorites)))
            {
                contextMenuStrip.Items.Add(new ToolStripSeparator());
            }

            if (visibleItems.All((ContextMenuItemsVisible i) => i.Resolve))
            {
                ToolStripMenuItem resolveItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_RESOLVE))
                {
                    AutoSize = true
                };
                resolveItem.Click += delegate (object s, EventArgs ea)
                {
                    // The status command is taken from the factory at click time and receives e,
                    // which lists every selected issue in ItemData.
                    commandFactory.GetCmdChangeIssueStatus(this, ContextMenuStatusCommand.ResolveNow, e).Execute();
                };
                contextMenuStrip.Items.Add(resolveItem);
            }
            if (visibleItems.All((ContextMenuItemsVisible i) => i.ResolveClose))
            {
                ToolStripMenuItem resolveCloseItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_RESOLVE_CLOSE))
                {
                    AutoSize = true
                };
                resolveCloseItem.Click += delegate (object s, EventArgs ea)
                {
                    commandFactory.GetCmdChangeIssueStatus(this, ContextMenuStatusCommand.ResolveAndCloseNow, e).Execute();
                };
                contextMenuStrip.Items.Add(resolveCloseItem);
            }
            if (visibleItems.All((ContextMenuItemsVisible i) => i.Close))
            {
                ToolStripMenuItem closeItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_CLOSE))
                {
                    AutoSize = true
                };
                closeItem.Click += delegate (object s, EventArgs ea)
                {
                    commandFactory.GetCmdChangeIssueStatus(this, ContextMenuStatusCommand.CloseNow, e).Execute();
                };
                contextMenuStrip.Items.Add(closeItem);
            }
            if (visibleItems.All((ContextMenuItemsVisible i) => i.Reactivate))
            {
                ToolStripMenuItem reactivateItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_REACTIVATE))
                {
                    AutoSize = true
                };
                reactivateItem.Click += delegate (object s, EventArgs ea)
                {
                    commandFactory.GetCmdChangeIssueStatus(this, ContextMenuStatusCommand.ReactivateNow, e).Execute();
                };
                contextMenuStrip.Items.Add(reactivateItem);
            }
            if (visibleItems.All((ContextMenuItemsVisible i) => i.Reopen))
            {
                ToolStripMenuItem reopenItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_REOPEN))
                {
                    AutoSize = true
                };
                reopenItem.Click += delegate (object s, EventArgs ea)
                {
                    commandFactory.GetCmdChangeIssueStatus(this, ContextMenuStatusCommand.ReopenNow, e).Execute();
                };
                contextMenuStrip.Items.Add(reopenItem);
            }
            // Separates the status group from the approval and favorites entries. Any of Resolve,
            // Resolve and close, Close or Reactivate adds it on its own, while Reopen adds it only
            // when Approve, Reject or Favorites will follow.
            if (visibleItems.All((ContextMenuItemsVisible i) => i.Resolve) || visibleItems.All((ContextMenuItemsVisible i) => i.ResolveClose) || visibleItems.All((ContextMenuItemsVisible i) => i.Close) || visibleItems.All((ContextMenuItemsVisible i) => i.Reactivate) || (visibleItems.All((ContextMenuItemsVisible i) => i.Reopen) && (visibleItems.All((ContextMenuItemsVisible i) => i.Approve) || visibleItems.All((ContextMenuItemsVisible i) => i.Reject) || visibleItems.All((ContextMenuItemsVisible i) => i.Favorites))))
            {
                contextMenuStrip.Items.Add(new ToolStripSeparator());
            }

            if (visibleItems.All((ContextMenuItemsVisible i) => i.Approve))
            {
                ToolStripMenuItem approveItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_APPROVE))
                {
                    AutoSize = true
                };
                approveItem.Click += delegate (object s, EventArgs ea)
                {
                    itemApproveNow_Click(s, e);
                };
                contextMenuStrip.Items.Add(approveItem);
            }
            if (visibleItems.All((ContextMenuItemsVisible i) => i.Reject))
            {
                ToolStripMenuItem rejectItem = new ToolStripMenuItem(PRIVIVEX.Localization.GetText(Globals.GUI_REJECT))
                {
                    AutoSize = true
                };
                rejectItem.Click += delegate (object s, EventArgs ea)
                {
                    itemDisapproveNow_Click(s, e);
                };
                contextMenuStrip.Items.Add(rejectItem);
            }
            // The separator between Approve or Reject and the favorites entries is added only when
            // both groups appear.
            if ((visibleItems.All((ContextMenuItemsVisible i) => i.Approve) || visibleItems.All((ContextMenuItemsVisible i) => i.Reject)) && visibleItems.All((ContextMenuItemsVisible i) => i.Favorites))
            {
                contextMenuStrip.Items.Add(new ToolStripSeparator());
            }

            // The three favorites entries are added together because they share one permission
            // flag.
            if (visibleItems.All((ContextMenuItemsVisible i) => i.Favorites))
            {
                ToolStripMenuItem redFavoriteItem = new ToolStripMenuItem();
                // The label switches to reset only when every selected issue is already in the red
                // set; otherwise it offers set. The icon follows lastRedFavValue, the last issue's
                // membership. Example: first issue in red and second not gives the set label with
                // the plain icon; the reverse order gives the set label with the selected icon.
                redFavoriteItem.Text = PRIVIVEX.Localization.GetText(e.AllInFavoritesSetRed ? Globals.GUI_MENU_RESET_RED_FAVORITE : Globals.GUI_MENU_SET_RED_FAVORITE);
                redFavoriteItem.AutoSize = true;
                redFavoriteItem.Image = IconHelper.GetIconWithSuffix(lastRedFavValue ? "Favorites_R_Selected" : "Favorites_R");
                redFavoriteItem.ImageScaling = ToolStripItemImageScaling.None;
                redFavoriteItem.Click += delegate
                {
                    // The same SetRedFavorites value is passed whichever label is shown. The all,
                    // none and per-issue flags that describe the selection reach the command only
                    // through e.
                    commandFactory.GetCmdChangeIssueFavorite(this, ContextMenuFavoritesCommand.SetRedFavorites, e).Execute();
                };
                contextMenuStrip.Items.Add(redFavoriteItem);
                ToolStripMenuItem yellowFavoriteItem = new ToolStripMenuItem();
                // The yellow label and icon follow the same rule as red, using the yellow flags.
                yellowFavoriteItem.Text = PRIVIVEX.Localization.GetText(e.AllInFavoritesSetYellow ? Globals.GUI_MENU_RESET_YELLOW_FAVORITE : Globals.GUI_MENU_SET_YELLOW_FAVORITE);
                yellowFavoriteItem.AutoSize = true;
                yellowFavoriteItem.Image = IconHelper.GetIconWithSuffix(lastYellowFavValue ? "Favorites_Y_Selected" : "Favorites_Y");
                yellowFavoriteItem.ImageScaling = ToolStripItemImageScaling.None;
                yellowFavoriteItem.Click += delegate
                {
                    commandFactory.GetCmdChangeIssueFavorite(this, ContextMenuFavoritesCommand.SetYellowFavorites, e).Execute();
                };
                contextMenuStrip.Items.Add(yellowFavoriteItem);
                ToolStripMenuItem greenFavoriteItem = new ToolStripMenuItem();
                // The green label and icon follow the same rule as red, using the green flags.
                greenFavoriteItem.Text = PRIVIVEX.Localization.GetText(e.AllInFavoritesSetGreen ? Globals.GUI_MENU_RESET_GREEN_FAVORITE : Globals.GUI_MENU_SET_GREEN_FAVORITE);
                greenFavoriteItem.AutoSize = true;
                greenFavoriteItem.Image = IconHelper.GetIconWithSuffix(lastGreenFavValue ? "Favorites_G_Selected" : "Favorites_G");
                greenFavoriteItem.ImageScaling = ToolStripItemImageScaling.None;
                greenFavoriteItem.Click += delegate
                {
                    commandFactory.GetCmdChangeIssueFavorite(this, ContextMenuFavoritesCommand.SetGreenFavorites, e).Execute();
                };
                contextMenuStrip.Items.Add(greenFavoriteItem);
            }
            // The strip can come back empty. A deleted issue in a multi-selection clears every
            // flag but ViewInBc, which needs a single selection, and drops Edit, so no entry or
            // separator passes its check.
            return contextMenuStrip;
        }
    }
}
