/*
 * Backs the issue panel of the main dialog, which can show issues either as a virtual-mode grid
 * (dgvIssues) or as an owner-drawn, virtual tile list (lvIssueTiles), both fed from the same
 * dataTable rows. Grid cells and tile items are built on demand from those rows, and tile
 * thumbnails are cut from each issue's default viewpoint snapshot into tileThumbnailCache, keyed
 * by issue index. Switching views moves the current selection and focus from one control to the
 * other while the selection-changed handlers are detached, then re-attaches them. Tile geometry
 * (iTileWidth, iTileHeight, margins) is shared by spacing, drawing and icon hit-testing, and
 * changing the tile size clears every cache so tiles are rebuilt at the new size.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using TabControl = System.Windows.Forms.TabControl;
using Image = System.Drawing.Image;
using Keys = System.Windows.Forms.Keys;
using System.Collections.Concurrent;

namespace BCF_Manager
{
    public partial class DlgMain : UserControl
    {
        /// <summary>
        /// Returns true as soon as one of the given issue indices resolves to a deleted issue; an
        /// empty list gives false.
        /// </summary>
        private bool AnyIssueDeleted(List<uint> issueIndices)
        {
            foreach (uint issueIndice in issueIndices)
            {
                if (GetIssueByIssueIndex(issueIndice).IsDeleted())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same check as the index overload, but on issue objects that are already resolved.
        /// </summary>
        private bool AnyIssueDeleted(List<BC_Issue> issues)
        {
            foreach (BC_Issue issue in issues)
            {
                if (issue.IsDeleted())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each index costs a full scan of dataTable through IsIssueInList, so the cost grows with
        /// rows times indices.
        /// </summary>
        private bool AnyIssueInList(List<uint> issuesIndices)
        {
            foreach (uint issuesIndice in issuesIndices)
            {
                if (IsIssueInList(issuesIndice))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scans every row and compares its index column, parsed as uint, with the wanted index;
        /// rows whose index text does not parse are skipped rather than failing the search.
        /// </summary>
        private bool IsIssueInList(uint issueIndice)
        {
            int count = dataTable.Rows.Count;
            for (int i = 0; i < count; i++)
            {
                if (uint.TryParse(dataTable.Rows[i].Field<string>(Globals.ISSUE_COLUMNNAME_INDEX), out var result) && result == issueIndice)
                {
                    return true;
                }
            }

            return false;
        }

        private void ResetIssueFilter()
        {
            // Passes a fixed set of default arguments to ApplyIssueFilter, so every reset goes
            // through the same path as a user-applied filter.
            ApplyIssueFilter(false, true, true, false, false, -1, -1, -1, -1, -1, -1,
                            string.Empty, string.Empty, string.Empty, -1, OperatorType.Equals, 0, OperatorType.LessThanOrEquals);
        }

        private void SetFilterInfo()
        {
            // The same text feeds both the label and its tooltip, so a label cut short by the
            // layout still shows the full filter description on hover.
            string globalFilterInfo = Globals.GetGlobalFilterInfo();
            lblFilterInfo.Text = globalFilterInfo;
            ToolTip1.SetToolTip(lblFilterInfo, globalFilterInfo);
            // Runs after the text is set because the top labels are sized from their current text.
            ResizeInfoTopLabels();
        }

        /// <summary>
        /// Delete in the grid and Delete in the tile view (lvTiles_KeyUp) do the same thing, so
        /// both views record the same analytics event before deleting.
        /// </summary>
        private void dgvIssues_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                SharedAnalytics.TrackEvent("Issue management", "Remove issue");
                DeleteIssue();
            }
       }

        private void dgvComments_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteComment();
            }
        }

        /// <summary>
        /// The grid runs in virtual mode: each cell value is pulled from dataTable on request, so a
        /// request for a row past the table's end just returns with no value.
        /// </summary>
        private void dgvIssues_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= dataTable.Rows.Count)
            {
                return;
            }

            DataRow issueData = dataTable.Rows[e.RowIndex];
            string name = dgvIssues.Columns[e.ColumnIndex].Name;
            _ = issueData.Field<bool>("isDeleted");
            switch (name)
            {
                // Only these two columns hold images in dataTable; every other column is read as a
                // string, so a new image column has to be added to this case.
                case "issueToPublish":
                case "issueFavorites":
                    e.Value = issueData.Field<Image>(name);
                    break;
                default:
                    e.Value = issueData.Field<string>(name);
                    break;
            }

            // The row colour is applied again on every cell request, so a status or deletion
            // change shows up the next time the row is painted.
            dgvIssues.Rows[e.RowIndex].DefaultCellStyle.ForeColor = GetRowColor(issueData);
        }

        private void dgvIssues_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Keeps formatting and conversion errors in the virtual grid from raising an
            // exception; the cell is left as it is.
            e.ThrowException = false;
        }

        private void dgvIssues_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Turns off cell tooltips whenever the pointer enters a cell.
            dgvIssues.ShowCellToolTips = false;
        }

        private void tsButton_NewVersion_Click(object sender, EventArgs e)
        {
            Globals.ShowUpdateAvailableMessage(DlgMain.sMessageBoxCaption);
        }

        /// <summary>
        /// Maps the row's "color" code to a status colour: 1 resolved, 2 to approve, 3 closed, 4
        /// due. Missing, unparsable or other codes keep the active colour, so "3" gives
        /// colIssueStatusClosed and "x" gives colIssueStatusActive.
        /// </summary>
        private Color GetRowColor(DataRow dataRow)
        {
            int colorCode = 0;
            Color rowColor = colIssueStatusActive;
            if (int.TryParse(dataRow.Field<string>("color"), out colorCode))
            {
                switch (colorCode)
                {
                    case 1:
                        rowColor = colIssueStatusResolved;
                        break;
                    case 2:
                        rowColor = colIssueStatusToApprove;
                        break;
                    case 3:
                        rowColor = colIssueStatusClosed;
                        break;
                    case 4:
                        rowColor = colIssueStatusDue;
                        break;
                }
            }

            // The deletion check runs last, so a deleted issue is red whatever its status code.
            if (dataRow.Field<bool>("isDeleted"))
            {
                rowColor = Color.Red;
            }

            return rowColor;
        }

        /// <summary>
        /// Each issue index is mapped to its item index, and the index is then read back from that
        /// row before caching. Issues that are not in the map, or whose item index is past the
        /// current table end, are skipped.
        /// </summary>
        private void ReloadTileImageCacheEntries(IList<uint> issueIndices)
        {
            foreach (uint issueIndex in issueIndices)
            {
                if (_dictIssueIndexToItemIndex.TryGetValue(issueIndex, out var iIndex) && iIndex < dataTable.Rows.Count && uint.TryParse(dataTable.Rows[iIndex].Field<string>(Globals.ISSUE_COLUMNNAME_INDEX), out var rowIssueIndex))
                {
                    CacheIssueImage(rowIssueIndex);
                }
            }
        }

        /// <summary>
        /// pbIssueTile is used as a scratch canvas: it is reset to the empty tile image, then
        /// loaded with the snapshot's thumbnail, or else its full image, so an issue with no
        /// viewpoint or snapshot still gets the empty tile cached.
        /// </summary>
        private void CacheIssueImage(uint issueIndex)
        {
            try
            {
                BC_Issue issue = Globals.mDataModel.GetActiveProject().GetIssueByIndex(issueIndex);
                pbIssueTile.Image = BcfManagerResources.Resources.Image_IssueTileEmpty;
                BC_ViewPoint defaultViewPoint = GetDefaultViewPoint(issue);
                if (defaultViewPoint != null && defaultViewPoint.HasSnapShot())
                {
                    BC_SnapShot snapShot = defaultViewPoint.GetSnapShot();
                    if (snapShot.HasThumbnail())
                    {
                        uint thumbnailSize = snapShot.GetThumbnailSize();
                        // The buffer is sized from the reported length and filled by the snapshot,
                        // so size and copy come from the same snapshot.
                        byte[] thumbnailBytes = new byte[thumbnailSize];
                        snapShot.GetThumbnail(thumbnailBytes, thumbnailSize);
                        pbIssueTile.Image = Globals.ByteArrayToImage(thumbnailBytes);
                    }
                    else if (snapShot.HasImage())
                    {
                        uint imageSize = snapShot.GetImageSize();
                        byte[] imageBytes = new byte[imageSize];
                        snapShot.GetImage(imageBytes, imageSize);
                        pbIssueTile.Image = Globals.ByteArrayToImage(imageBytes);
                    }
                }

                // The image is first cropped to the picture box's client size and then scaled to
                // the current tile size, so every cached entry matches iTileWidth x iTileHeight
                // until the size changes and ClearTileCache runs.
                tileThumbnailCache[(int)issueIndex] = Globals.ResizeImage(Globals.CropImageToSize(pbIssueTile.Image, pbIssueTile.ClientSize), iTileWidth, iTileHeight);
            }
            catch (Exception ex)
            {
                // On failure no cache entry is written for this issue, so the tile draws without a
                // thumbnail and the next item build tries again.
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Builds the caption as number, ". ", title; number "12" and title "Wall" give "12. Wall",
        /// and a blank number gives just the title. The result is then shortened to fit the tile
        /// width plus 9 pixels.
        /// </summary>
        private string GetListViewItemText(DataRow issueData)
        {
            string text = issueData.Field<string>(Globals.ISSUE_COLUMNNAME_NR);
            if (!Globals.IsNullOrWhiteSpace(text))
            {
                text += ". ";
            }

            text += issueData.Field<string>(Globals.ISSUE_COLUMNNAME_TITLE);
            return EllipseText(text, lvIssueTiles.Font, iTileWidth + 9);
        }

        /// <summary>
        /// Builds the tile for item Idx from dataTable; an index past the end returns a blank item
        /// with no Tag. The Tag starts with issue index 0 and keeps it when the row's index text
        /// does not parse.
        /// </summary>
        private ListViewItem GetListViewItem(int Idx)
        {
            ListViewItem listViewItem = new ListViewItem();
            if (Idx < dataTable.Rows.Count)
            {
                DataRow dataRow = dataTable.Rows[Idx];
                listViewItem.Text = GetListViewItemText(dataRow);
                listViewItem.ForeColor = GetRowColor(dataRow);
                uint issueIndex = 0u;
                IssueTagObject issueTagObject = new IssueTagObject(issueIndex, 0);
                if (uint.TryParse(dataRow.Field<string>(Globals.ISSUE_COLUMNNAME_INDEX), out issueIndex))
                {
                    try
                    {
                        issueTagObject.IssueIndex = issueIndex;
                        Image cachedImage;
                        // The deleted check and the row update run only when no thumbnail is
                        // cached yet, so this happens on the first build after a cache clear.
                        if (!tileThumbnailCache.TryGetValue((int)issueIndex, out cachedImage))
                        {
                            if (Globals.mDataModel.GetActiveProject().GetIssueByIndex(issueIndex).IsDeleted())
                            {
                                issueTagObject.IsDeleted = true;
                                // Marks the row itself as deleted so that GetRowColor and the grid
                                // also paint it red.
                                dataRow["isDeleted"] = bool.TrueString;
                            }

                            CacheIssueImage(issueIndex);
                        }

                        // The thumbnail cache is keyed by issue index, so the same number is
                        // stored as the image key for lvTiles_DrawItem.
                        issueTagObject.CachedImageIndex = (int)issueIndex;
                    }
                    catch (Exception ex)
                    {
                        Globals.HandleException(ex);
                    }
                }

                listViewItem.Tag = issueTagObject;
                listViewItem.ToolTipText = string.Empty;
            }

            return listViewItem;
        }

        private void lvTiles_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Items inside the window built by lvTiles_CacheVirtualItems are served from
            // cacheTiles; any other index is built fresh and not stored in the window.
            if (cacheTiles != null && e.ItemIndex >= firstCacheItem && e.ItemIndex < firstCacheItem + cacheTiles.Length)
            {
                e.Item = cacheTiles[e.ItemIndex - firstCacheItem];
                return;
            }

            int itemIndex = e.ItemIndex;
            lvi = GetListViewItem(itemIndex);
            e.Item = lvi;
        }

        private void lvTiles_CacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
            // Keeps the current window when the requested range fits inside it; otherwise the
            // window is rebuilt to exactly the new range, e.g. StartIndex 20 and EndIndex 35 give
            // 16 items starting at 20.
            if (cacheTiles != null && e.StartIndex >= firstCacheItem && e.EndIndex <= firstCacheItem + cacheTiles.Length)
            {
                return;
            }

            firstCacheItem = e.StartIndex;
            int itemCount = e.EndIndex - e.StartIndex + 1;
            cacheTiles = new ListViewItem[itemCount];
            for (int i = 0; i < itemCount; i++)
            {
                lvi = GetListViewItem(i + firstCacheItem);
                cacheTiles[i] = lvi;
            }
        }

        /// <summary>
        /// Resets the item window and drops every thumbnail, so items and images are rebuilt from
        /// dataTable and the current tile size on their next request.
        /// </summary>
        private void ClearTileCache()
        {
            firstCacheItem = -1;
            cacheTiles = null;
            tileThumbnailCache.Clear();
        }

        /// <summary>
        /// Owner-draws one tile: selection background, cached thumbnail, status badge in the lower
        /// right, favorites icon in the upper right, and the caption under the image. If the issue
        /// can no longer be found in the active project, nothing is drawn.
        /// </summary>
        private void lvTiles_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            IssueTagObject issueTagObject = (IssueTagObject)e.Item.Tag;
            BC_Issue issue = null;
            try
            {
                issue = Globals.mDataModel.GetActiveProject().GetIssueByIndex(issueTagObject.IssueIndex);
            }
            catch (Exception)
            {
            }

            if (issue == null)
            {
                return;
            }

            if (e.Item.Selected)
            {
                Brush brush = ColorSelected;
                col = ColorSelectedText;
                // A non-zero mActiveSection uses the non-active selection colours.
                if (mActiveSection != 0)
                {
                    brush = ColorSelectedNonActive;
                    col = ColorSelectedTextNonActive;
                }

                // The highlight covers the image, both horizontal margins, the vertical margin and
                // one line of caption text, the same height used for the tile spacing in
                // UpdateTileViewSpacing.
                e.Graphics.FillRectangle(brush, e.Bounds.Left, e.Bounds.Top, iTileWidth + 2 * iMarginHorizontal, iTileHeight + iMarginVertical + lvIssueTiles.Font.Height - 1);
            }
            else
            {
                col = e.Item.ForeColor;
            }

            if (issueTagObject.IsDeleted)
            {
                col = System.Drawing.Color.Red;
            }

            // Thumbnails are drawn unscaled because the cache already holds them at tile size; a
            // tile whose image is not cached simply has no picture.
            if (issueTagObject.CachedImageIndex > -1 && tileThumbnailCache.ContainsKey(issueTagObject.CachedImageIndex))
            {
                e.Graphics.DrawImageUnscaled(tileThumbnailCache[issueTagObject.CachedImageIndex], e.Bounds.Left + iMarginHorizontal, e.Bounds.Top + iMarginHorizontal);
            }

            if (issue.HasChanges())
            {
                Image image;
                // A changed issue gets the error icon when it has a recorded publish problem, the
                // sync icon when the web service is enabled, and the check icon otherwise; a
                // changed issue left out of publishing gets the hold icon.
                if (issue.IsIncludedInPublish())
                {
                    string key = issue.GetGuid();
                    image = ((!publishIssueProblems.ContainsKey(key)) ? ((!Globals.mWS_Params.IsEnabled) ? IconHelper.GetIconWithSuffix("Icon_Check") : IconHelper.GetIconWithSuffix("MainDialog_SyncSmall")) : IconHelper.GetIconWithSuffix("Icon_Error"));
                }
                else
                {
                    image = IconHelper.GetIconWithSuffix("Icon_Hold");
                }

                if (image != null)
                {
                    // The badge sits 7 pixels in from the image's lower-right corner.
                    // lvTiles_MouseClick rebuilds the same rectangle to hit-test it, so both
                    // places have to change together.
                    System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(e.Bounds.Left + iTileWidth - image.Width + iMarginHorizontal - 7, e.Bounds.Top + iTileHeight - image.Height + iMarginHorizontal - 7, image.Width, image.Height);
                    e.Graphics.FillRectangle(WhiteBrush, rectangle);
                    e.Graphics.DrawImage(image, rectangle);
                    e.Graphics.DrawRectangle(BlackPen, rectangle.Left - 1, rectangle.Top - 1, rectangle.Width + 1, rectangle.Height + 1);
                }
            }

            // Favorites icons are drawn only when the web service is enabled, placed at the top
            // right of the image.
            if (Globals.mWS_Params.IsEnabled && Globals.IssueIsInAnyFavoritesSet(issue))
            {
                Image favoritesIcon = Globals.GetFavoritesIcon(issue, true);
                if (favoritesIcon != null)
                {
                    System.Drawing.Rectangle rectangle2 = new System.Drawing.Rectangle(e.Bounds.Left + iTileWidth - favoritesIcon.Width + iMarginHorizontal - 6, e.Bounds.Top + iMarginHorizontal, favoritesIcon.Width, favoritesIcon.Height);
                    e.Graphics.DrawImage(favoritesIcon, rectangle2);
                }
            }

            ColorBrush.Color = col;
            e.Graphics.DrawString(e.Item.Text, lvIssueTiles.Font, ColorBrush, e.Bounds.Left, e.Bounds.Top + iTileHeight + iMarginVertical / 2);
        }

        private void lvTiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-click and Return both raise the selection event before zooming, and they zoom
            // only when exactly one tile is selected.
            if (SelectionFromIssueChanged != null)
            {
                SelectionFromIssueChanged(sender, e);
            }

            if (IsSingleIssueSelected())
            {
                ZoomTo(GetSelectedIssueIndexFromTileView(), uint.MaxValue);
            }
        }

        private void lvTiles_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (SelectionFromIssueChanged != null)
                {
                    SelectionFromIssueChanged(sender, e);
                }

                if (IsSingleIssueSelected())
                {
                    ZoomTo(GetSelectedIssueIndexFromTileView(), uint.MaxValue);
                }
            }

            if (e.Control && e.KeyCode == Keys.A)
            {
                SelectAllIssuesInTileView();
            }

            // Records whether the last key was an arrow key, stored for use outside this handler.
            _arrowsPressed = e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right;
        }

        private void lvTiles_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                SharedAnalytics.TrackEvent("Issue management", "Remove issue");
                DeleteIssue();
            }
        }

        /// <summary>
        /// Spacing depends on the client width, so it is recomputed on resize while the tile view
        /// is shown.
        /// </summary>
        private void lvTiles_Resize(object sender, EventArgs e)
        {
            if (lvIssueTiles.Visible)
            {
                UpdateTileViewSpacing();
            }
        }

        /// <summary>
        /// Fits as many whole tiles (tile width plus both margins) as the width allows, at least
        /// one, and spreads the width evenly. With width 500, tile 120 and margin 10 that is 500 /
        /// 140 = 3 columns at 166 pixels each.
        /// </summary>
        private void UpdateTileViewSpacing()
        {
            int width = lvIssueTiles.ClientSize.Width;
            int columnCount = Math.Max(width / (iTileWidth + 2 * iMarginHorizontal), 1);
            ListViewItem_SetSpacing(lvIssueTiles, (short)(width / columnCount), (short)(iTileHeight + iMarginVertical + lvIssueTiles.Font.Height));
        }

        private void ShowIssueListView()
        {
            lvIssueTiles.Visible = false;
            dgvIssues.Visible = true;
            // The focused index is taken before anything changes so the same issue can be focused
            // after the switch.
            int focusedItemIndex = GetFocusedItemIndex();
            if (Globals._isTileView)
            {
                // Item and thumbnail caches are only needed by the tile view and are dropped when
                // leaving it.
                ClearTileCache();
                Globals._isTileView = false;
                if (dataTable.Rows.Count > 0)
                {
                    List<int> selectedItemIndicesFromTileView = GetSelectedItemIndicesFromTileView();
                    RefreshIssueListView();
                    FocusOnListViewItemByItemIndex(focusedItemIndex, itemVisibleInCentre: true);
                    // The grid's selection handler is detached while the selection is copied, so
                    // the intermediate changes do not raise selection events; it is re-attached
                    // even when copying throws.
                    StopListViewSelectionChangeHandling();
                    try
                    {
                        ClearListViewSelection();
                        // Selecting every row uses SelectAll, a partial selection is copied index
                        // by index, and no selection falls back to the first row.
                        if (selectedItemIndicesFromTileView.Count == dataTable.Rows.Count)
                        {
                            dgvIssues.SelectAll();
                        }
                        else if (selectedItemIndicesFromTileView.Count > 0)
                        {
                            SelectItemsInListViewByItemIndices(selectedItemIndicesFromTileView);
                        }
                        else
                        {
                            SelectItemInListViewByItemIndex(0);
                        }

                        ShowIssueData();
                    }
                    catch (Exception)
                    {
                    }

                    StartListViewSelectionChangeHandling();
                }

                // Runs only when actually switching from the tile view.
                SetButtonsForListViewItemSelection();
            }

            Globals.SaveSettings();
            tsDropDownButton_View.Image = IconHelper.GetIconWithSuffix("Icon_ListView");
            dgvIssues.Select();
            dgvIssues.Focus();
        }

        /// <summary>
        /// Switches to the tile view, carrying over the grid's selection the same way
        /// ShowIssueListView does in the other direction, and then applies the requested tile size.
        /// </summary>
        internal void ShowIssueTileView(TileViewSize size)
        {
            lvIssueTiles.Visible = true;
            dgvIssues.Visible = false;
            int focusedItemIndex = GetFocusedItemIndex();
            if (!Globals._isTileView)
            {
                Globals._isTileView = true;
                if (dataTable.Rows.Count > 0)
                {
                    List<int> selectedItemIndicesFromListView = GetSelectedItemIndicesFromListView();
                    // The handler is detached while the selection is copied and re-attached before
                    // the refresh, even when copying throws.
                    StopTileViewSelectionChangeHandling();
                    try
                    {
                        ClearTileViewSelection();
                        if (selectedItemIndicesFromListView.Count == dataTable.Rows.Count)
                        {
                            SelectAllIssuesInTileView();
                        }
                        else if (selectedItemIndicesFromListView.Count > 0)
                        {
                            SelectItemsInTileViewByItemIndices(selectedItemIndicesFromListView);
                        }
                        else
                        {
                            SelectItemInTileViewByItemIndex(0);
                        }

                        ShowIssueData();
                    }
                    catch (Exception)
                    {
                    }

                    StartTileViewSelectionChangeHandling();
                    RefreshIssueTileView();
                }
            }

            // Globals.iTileSize has to be set before SetSelectedTileSize runs, because that method
            // reads it to choose the tile width.
            switch (size)
            {
                case TileViewSize.Small:
                    Globals.iTileSize = 0;
                    tsDropDownButton_View.Image = IconHelper.GetIconWithSuffix("Icon_TileView_Small");
                    break;
                case TileViewSize.Medium:
                    Globals.iTileSize = 1;
                    tsDropDownButton_View.Image = IconHelper.GetIconWithSuffix("Icon_TileView_Medium");
                    break;
                case TileViewSize.Large:
                    Globals.iTileSize = 2;
                    tsDropDownButton_View.Image = IconHelper.GetIconWithSuffix("Icon_TileView_Large");
                    break;
            }

            Globals.SaveSettings();
            lvIssueTiles.Select();
            lvIssueTiles.Focus();
            // Applying the size clears the tile caches, so tiles come back at the new size; focus
            // is restored only afterwards.
            SetSelectedTileSize();
            FocusOnTileViewItemByItemIndex(focusedItemIndex);
        }

        /// <summary>
        /// Visible issues are the keys of the issue-to-item map, in that map's enumeration order;
        /// closed issues are left out when includeClosedIssues is false.
        /// </summary>
        internal List<BC_Issue> GetAllVisibleIssues(bool includeClosedIssues = true)
        {
            List<BC_Issue> visibleIssues = new List<BC_Issue>();
            BC_Project activeProject = Globals.mDataModel.GetActiveProject();
            foreach (uint issueIndex in _dictIssueIndexToItemIndex.Keys)
            {
                BC_Issue issue = activeProject.GetIssueByIndex(issueIndex);
                if (includeClosedIssues || issue.GetStatus() != BC_IssueStatus.IssueStatusClosed)
                {
                    visibleIssues.Add(issue);
                }
            }

            return visibleIssues;
        }

        /// <summary>
        /// Selects every tile through a native call while the handler is detached, then calls the
        /// handler once, so a large selection raises one event instead of one per tile.
        /// </summary>
        private void SelectAllIssuesInTileView()
        {
            StopTileViewSelectionChangeHandling();
            NativeMethods.SetItemState(lvIssueTiles, -1, 2, 2);
            StartTileViewSelectionChangeHandling();
            lvTiles_SelectedIndexChanged(lvIssueTiles, EventArgs.Empty);
        }

        /// <summary>
        /// Removing before adding keeps exactly one subscription, because removing a handler that
        /// is not attached does nothing; repeated Start calls therefore never double-fire.
        /// </summary>
        private void StartTileViewSelectionChangeHandling()
        {
            lvIssueTiles.SelectedIndexChanged -= lvTiles_SelectedIndexChanged;
            lvIssueTiles.SelectedIndexChanged += lvTiles_SelectedIndexChanged;
        }

        private void StopTileViewSelectionChangeHandling()
        {
            lvIssueTiles.SelectedIndexChanged -= lvTiles_SelectedIndexChanged;
        }

        private void StartListViewSelectionChangeHandling()
        {
            dgvIssues.SelectionChanged -= dgvIssues_SelectionChanged;
            dgvIssues.SelectionChanged += dgvIssues_SelectionChanged;
        }

        private void StopListViewSelectionChangeHandling()
        {
            dgvIssues.SelectionChanged -= dgvIssues_SelectionChanged;
        }

        /// <summary>
        /// Clears every tile selection without raising the selection-changed handler.
        /// </summary>
        private void DeselectAllIssuesInTileView()
        {
            _ = lvIssueTiles.SelectedIndices;
            StopTileViewSelectionChangeHandling();
            lvIssueTiles.SelectedIndices.Clear();
            StartTileViewSelectionChangeHandling();
        }

        private void ClearListViewSelection()
        {
            dgvIssues.ClearSelection();
        }

        private void ClearTileViewSelection()
        {
            DeselectAllIssuesInTileView();
        }

        /// <summary>
        /// Reads the selection from whichever view is active and shows details only when exactly
        /// one issue is selected; zero or several selected leave the current details in place.
        /// </summary>
        private void ShowIssueData(bool showMessageBox = true)
        {
            uint issueIndex = 0u;
            uint selectedCount = 0u;
            if (Globals._isTileView)
            {
                issueIndex = GetSelectedIssueIndexFromTileView();
                selectedCount = (uint)GetNumberOfSelectedItemsFromTileView();
            }
            else
            {
                issueIndex = GetSelectedIssueIndexFromListView();
                selectedCount = (uint)GetNumberOfSelectedItemsFromListView();
            }

            if (selectedCount == 1)
            {
                ShowIssueData(issueIndex, showMessageBox);
            }
        }

        private void ShowIssueData(uint issueIndex, bool showMessageBox = true)
        {
            // uint.MaxValue stands for no issue, and nothing is loaded for it.
            if (issueIndex != uint.MaxValue)
            {
                // The shown issue index is remembered before the picture is loaded.
                _issueDataIssueIndex = issueIndex;
                BC_Issue issue = GetIssueByIssueIndex(issueIndex);
                LoadPicture(issue);
            }
        }

        /// <summary>
        /// Tile height follows the picture box's aspect ratio. A 200 x 150 box and width 120 give
        /// 1.333 and height 90, truncated toward zero.
        /// </summary>
        private void SetTileWidth(int iWidth)
        {
            lvIssueTiles.LargeImageList = new ImageList();
            iTileWidth = iWidth;
            double aspectRatio = (double)pbIssueTile.Width / (double)pbIssueTile.Height;
            iTileHeight = (int)((double)iTileWidth / aspectRatio);
            lvIssueTiles.LargeImageList.ImageSize = new System.Drawing.Size(iTileWidth, iTileHeight);
            // Spacing is updated for the new size and both caches are cleared, because cached
            // thumbnails and items were made at the old size.
            UpdateTileViewSpacing();
            ClearTileCache();
        }

        /// <summary>
        /// Shift-clicks have their range computed on mouse-down, before the click handler runs.
        /// </summary>
        private void lvTiles_MouseDown(object sender, MouseEventArgs e)
        {
            if (Globals.HasFlag(Control.ModifierKeys, Keys.Shift))
            {
                ListViewItem itemAt = lvIssueTiles.GetItemAt(e.X, e.Y);
                if (itemAt != null)
                {
                    SetSelectionRange(itemAt);
                }
            }
        }

        private void lvTiles_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewItem itemAt = lvIssueTiles.GetItemAt(e.X, e.Y);
            int itemIndex = -1;
            if (itemAt != null)
            {
                itemIndex = itemAt.Index;
            }

            // Clicks that miss every tile do nothing.
            if (itemIndex < 0 || itemIndex >= lvIssueTiles.Items.Count)
            {
                return;
            }

            lvi = lvIssueTiles.Items[itemIndex];
            if (Globals.mWS_Params.IsEnabled)
            {
                if (e.Button == MouseButtons.Right)
                {
                    // The context menu opens at the pointer position converted to screen
                    // coordinates.
                    ContextMenuStrip contextMenuStrip = ProcessRightClickOnItem(itemIndex);
                    System.Drawing.Point point = new System.Drawing.Point(e.X, e.Y);
                    System.Drawing.Point screen = new System.Drawing.Point(lvIssueTiles.PointToScreen(point).X, lvIssueTiles.PointToScreen(point).Y);
                    contextMenuStrip.Show(screen);
                }
                else
                {
                    System.Drawing.Point point = new System.Drawing.Point(e.X, e.Y);
                    System.Drawing.Size smallIconSizeAsSize = IconHelper.GetSmallIconSizeAsSize();
                    // Hit-tests the status badge with the same geometry lvTiles_DrawItem uses,
                    // relative to the item's position and sized to the small icon, and repaints
                    // the view when the badge action reports a change.
                    System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(lvi.Position.X + iTileWidth - smallIconSizeAsSize.Width + iMarginHorizontal - 7, lvi.Position.Y + iTileHeight - smallIconSizeAsSize.Height + iMarginHorizontal - 7, smallIconSizeAsSize.Width, smallIconSizeAsSize.Height);
                    if (point.X > rectangle.Left && point.X < rectangle.Left + rectangle.Width && point.Y > rectangle.Top && point.Y < rectangle.Top + rectangle.Height && ProcessLeftClickOnItemActionIcon(itemIndex))
                    {
                        lvIssueTiles.Invalidate();
                    }
                }
            }

            // Whether the last tile is on screen is recorded before IssuePanelClicked is raised,
            // so EnsureTileVisible can scroll it back into view afterwards; both flags are reset
            // once the event returns.
            _lastItemVisible = lvIssueTiles.Items[lvIssueTiles.Items.Count - 1].Bounds.IntersectsWith(lvIssueTiles.ClientRectangle);
            if (_lastItemVisible)
            {
                _lastItem = lvIssueTiles.Items[lvIssueTiles.Items.Count - 1];
            }

            _tilesClicked = true;
            if (IssuePanelClicked != null)
            {
                IssuePanelClicked(sender, e);
            }

            _tilesClicked = false;
            _lastItemVisible = false;
            // The selection handler is called directly so every click goes through it, even one
            // that did not change the selection.
            lvTiles_SelectedIndexChanged(lvIssueTiles, EventArgs.Empty);
        }

        /// <summary>
        /// Computes the shift-click range from the clicked item and the current selection; nothing
        /// is selected here, SelectCorrectIssuesOnShift applies it. With tiles 4 to 6 selected,
        /// clicking 2 sets first 6 and last 2, which are swapped to 2..6; clicking 9 gives 4..9.
        /// Clicking inside the selection leaves the previous start.
        /// </summary>
        private void SetSelectionRange(ListViewItem item)
        {
            StopTileViewSelectionChangeHandling();
            if (Globals.HasFlag(Control.ModifierKeys, Keys.Shift))
            {
                if (lvIssueTiles.SelectedIndices.Count > 0)
                {
                    _lastIssueInRange = item.Index;
                    if (_lastIssueInRange < lvIssueTiles.SelectedIndices[0])
                    {
                        _firstIssueInRange = lvIssueTiles.SelectedIndices[lvIssueTiles.SelectedIndices.Count - 1];
                    }

                    if (_lastIssueInRange > lvIssueTiles.SelectedIndices[lvIssueTiles.SelectedIndices.Count - 1])
                    {
                        _firstIssueInRange = lvIssueTiles.SelectedIndices[0];
                    }
                }

                // Both ends are clamped to 0..Items.Count and then ordered so that first is not
                // greater than last.
                _firstIssueInRange = Math.Max(0, _firstIssueInRange);
                _firstIssueInRange = Math.Min(_firstIssueInRange, lvIssueTiles.Items.Count);
                _lastIssueInRange = Math.Max(0, _lastIssueInRange);
                _lastIssueInRange = Math.Min(_lastIssueInRange, lvIssueTiles.Items.Count);
                if (_lastIssueInRange < _firstIssueInRange)
                {
                    int lastIssueInRange = _lastIssueInRange;
                     _lastIssueInRange = _firstIssueInRange;
                    _firstIssueInRange = lastIssueInRange;
                }
            }

            StartTileViewSelectionChangeHandling();
        }

        /// <summary>
        /// Replaces the selection with the inclusive range first..last. The range is applied only
        /// when last is below the item count, so a range clamped to Items.Count selects nothing.
        /// </summary>
        private void SelectCorrectIssuesOnShift()
        {
            _ = lvIssueTiles.SelectedIndices.Count;
            ClearTileViewSelection();
            StopTileViewSelectionChangeHandling();
            if (_lastIssueInRange < lvIssueTiles.Items.Count)
            {
                for (int i = _firstIssueInRange; i <= _lastIssueInRange; i++)
                {
                    lvIssueTiles.Items[i].Selected = true;
                }
            }

            StartTileViewSelectionChangeHandling();
        }

        /// <summary>
        /// Scrolls back to the last tile only when it was visible when the click was recorded, then
        /// clears the flag so this happens once.
        /// </summary>
        private void EnsureTileVisible()
        {
            if (_lastItem != null && _lastItemVisible)
            {
                _lastItem.EnsureVisible();
                _lastItemVisible = false;
            }
        }

        /// <summary>
        /// Restores a saved grid scroll position, with -1 meaning none saved. The value is clamped
        /// so a full page still fits: 50 rows with 20 fully shown clamp 45 to 30. If setting it
        /// throws, the grid scrolls to the top, and the saved value is cleared either way.
        /// </summary>
        private void EnsureRowVisible()
        {
            if (_firstDisplayedScrollingRowIndex != -1 && dgvIssues.RowCount != 0)
            {
                try
                {
                    if (_firstDisplayedScrollingRowIndex > dgvIssues.RowCount - dgvIssues.DisplayedRowCount(includePartialRow: false))
                    {
                        _firstDisplayedScrollingRowIndex = Math.Max(0, dgvIssues.RowCount - dgvIssues.DisplayedRowCount(includePartialRow: false));
                    }

                    dgvIssues.FirstDisplayedScrollingRowIndex = _firstDisplayedScrollingRowIndex;
                }
                catch (Exception)
                {
                    dgvIssues.FirstDisplayedScrollingRowIndex = 0;
                }

                _firstDisplayedScrollingRowIndex = -1;
            }
        }

        private bool IsInTileView()
        {
            return Globals._isTileView;
        }

        /// <summary>
        /// 0 is small and 2 is large; every other stored value maps to medium, as in
        /// SetSelectedTileSize.
        /// </summary>
        private TileViewSize GetTileSize()
        {
            TileViewSize result = TileViewSize.Medium;
            switch (Globals.iTileSize)
            {
                case 0:
                    result = TileViewSize.Small;
                    break;
                case 2:
                    result = TileViewSize.Large;
                    break;
                default:
                    result = TileViewSize.Medium;
                    break;
            }

            return result;
        }

        private void SetSelectedTileSize()
        {
            switch (Globals.iTileSize)
            {
                case 0:
                    SetTileWidth(Globals.iTileSizeSmall);
                    break;
                case 2:
                    SetTileWidth(Globals.iTileSizeLarge);
                    break;
                default:
                    SetTileWidth(Globals.iTileSizeMedium);
                    break;
            }
        }

        /// <summary>
        /// Drops one trailing character at a time, trimming trailing spaces, and appends "..."
        /// until the measured width fits. Text that fits is returned unchanged, and when every
        /// character is removed the result is just "...".
        /// </summary>
        private string EllipseText(string text, System.Drawing.Font font, int maxWidthInPixels)
        {
            string fittedText = text;
            while (ellipseGraphics.MeasureString(fittedText, font).Width > maxWidthInPixels && text.Length > 0)
            {
                text = text.Substring(0, text.Length - 1).TrimEnd();
                fittedText = text + "...";
            }

            return fittedText;
        }

        private static void SetDoubleBuffered(Control control, bool bValue)
        {
            // DoubleBuffered is a non-public property of Control, so it is set through reflection.
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, bValue, null);
        }

        /// <summary>
        /// Sets minimum and starting widths for the grid's resizable columns, skipping fixed-size
        /// ones.
        /// </summary>
        private void Initialize_DatagridviewsColumns()
        {
            bool initMinimum = true;
            foreach (DataGridViewColumn item in dgvIssues.Columns)
            {
                if (item.Resizable == DataGridViewTriState.False)
                {
                    continue;
                }

                // The common minimum is measured once, from the first resizable column: the width
                // of six 'n' characters in the header font plus twice the header content's left
                // offset and 2 pixels.
                if (initMinimum)
                {
                    MIN_ISSUE_COLUMN_WIDTH_PX = (uint)TextRenderer.MeasureText(new string('n', 6), dgvIssues.ColumnHeadersDefaultCellStyle.Font).Width;
                    MIN_ISSUE_COLUMN_WIDTH_PX += (uint)(item.HeaderCell.ContentBounds.Left * 2 + 2);
                    initMinimum = false;
                }

                item.MinimumWidth = (int)MIN_ISSUE_COLUMN_WIDTH_PX;
                if (IssueGridColumnLayoutInfo.TryGetValue(item.Name, out var layoutInfo))
                {
                    // Header and cell widths are measured with the header font, the cell width
                    // from CellOptimalChars copies of 'n', and the header width including the same
                    // padding as the minimum.
                    System.Drawing.Size headerTextSize = TextRenderer.MeasureText(item.HeaderText, item.HeaderCell.InheritedStyle.Font);
                    System.Drawing.Size cellTextSize = TextRenderer.MeasureText(new string('n', layoutInfo.CellOptimalChars), item.HeaderCell.InheritedStyle.Font);
                    layoutInfo.HeaderOptimalWidth = (uint)(headerTextSize.Width + item.HeaderCell.ContentBounds.Left * 2 + 2);
                    layoutInfo.CellOptimalWidth = (uint)(cellTextSize.Width + 2);
                    // Columns that are not growable may not shrink below their optimal width,
                    // while growable ones keep the common minimum; either way each listed column
                    // starts at its optimal width.
                    if (!layoutInfo.Growable)
                    {
                        item.MinimumWidth = (int)layoutInfo.OptimalWidth;
                    }

                    item.Width = (int)layoutInfo.OptimalWidth;
                }
            }
        }
    }
}
