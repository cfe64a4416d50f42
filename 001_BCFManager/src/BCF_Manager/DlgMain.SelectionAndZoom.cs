/*
 * Maps the current selection in the issue grid (dgvIssues) or the tile list (lvIssueTiles) to item
 * and issue indices, and uses that selection to set toolbar buttons, fill the detail controls and
 * zoom the host model to an issue's viewpoint. Item positions become issue indices through
 * _dictItemIndexToIssueIndex, and uint.MaxValue stands for "no issue" or "no comment" throughout.
 * In tile view a virtual range from _virtualStartIndex to _virtualEndIndex counts as the selection
 * when no item is really selected. IssueSelectionChangedInListView is the central handler: it
 * gathers the selected issues, pushes them into the detail controls, then refreshes the picture,
 * the viewpoint buttons and the item-selection buttons. ZoomTo picks a default or comment
 * viewpoint, may ask how many components to retrieve, and sends it to a 2D or 3D zoom according to
 * its projection label.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BCF_DOTNET;

namespace BCF_Manager
{
	public partial class DlgMain : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Returns the issue index mapped from the first entry of SelectedRows. It returns
		/// uint.MaxValue when the grid is empty, when nothing is selected or when that row has no
		/// entry in the map.
		/// </summary>
		private uint GetSelectedIssueIndexFromListView()
		{
			uint issueIndex = uint.MaxValue;
			if (dgvIssues.Rows.Count > 0 && dgvIssues.SelectedRows.Count > 0) 
			{
				int rowIndex = dgvIssues.SelectedRows[0].Index;
				if (_dictItemIndexToIssueIndex.ContainsKey(rowIndex))
				{
					issueIndex = _dictItemIndexToIssueIndex[rowIndex];
				}
			}
			return issueIndex;
		}

		/// <summary>
		/// Multi-select counterpart of the method above. Rows without a map entry are skipped, so
		/// the list can be shorter than the selection. It is empty when nothing is selected.
		/// </summary>
		private List<uint> GetSelectedIssueIndicesFromListView() {
			List<uint> issueIndices = new List<uint>();
			if (this.dgvIssues.Rows.Count > 0 && (this.dgvIssues.SelectedRows.Count) > 0) {
				foreach (System.Windows.Forms.DataGridViewRow row in this.dgvIssues.SelectedRows) {
					int rowIndex = row.Index;
					if (this._dictItemIndexToIssueIndex.ContainsKey(rowIndex)) {
						issueIndices.Add(this._dictItemIndexToIssueIndex[rowIndex]);
					}
				}
			}
			return issueIndices;
		}

		/// <summary>
		/// Gives the raw grid row position, not an issue index, and gives -1 when there is no
		/// selection.
		/// </summary>
		private int GetSelectedItemIndexFromIssueListView()
		{
			int itemIndex = -1;
			if (this.dgvIssues.Rows.Count > 0 && (this.dgvIssues.SelectedRows.Count) > 0) {
				itemIndex = this.dgvIssues.SelectedRows[0].Index;
			}
			return itemIndex;
		}

		/// <summary>
		/// Row positions in SelectedRows order, with no mapping applied, so callers can pair them
		/// with issue lists built in the same order.
		/// </summary>
		private List<int> GetSelectedItemIndicesFromListView() {
			List <int> itemIndices = new List<int>();
			if (this.dgvIssues.Rows.Count > 0 && (this.dgvIssues.SelectedRows.Count) > 0) {
				foreach (System.Windows.Forms.DataGridViewRow row in dgvIssues.SelectedRows) {
					itemIndices.Add(row.Index);
				}
			}
			return itemIndices;
		}

		/// <summary>
		/// Real selected items take precedence, and the virtual range is counted only when none
		/// exist. The range is inclusive: with start 3 and end 7 the count is 7 - 3 + 1 = 5.
		/// </summary>
		private int GetNumberOfSelectedItemsFromTileView()
		{
			int selectedCount = lvIssueTiles.SelectedIndices.Count;
			if (selectedCount == 0 && _hasVirtualSelection)
			{
				selectedCount = _virtualEndIndex - _virtualStartIndex + 1;
			}
			return selectedCount;
		}

		/// <summary>
		/// Same precedence as the count above. Explicitly selected items are returned as they are,
		/// and only when there are none is every position of the inclusive virtual range returned.
		/// </summary>
		private List<int> GetSelectedItemIndicesFromTileView() {
			List<int> itemIndices = new List<int>();
			if (lvIssueTiles.SelectedIndices.Count > 0) {
				foreach (int selectedIndex in lvIssueTiles.SelectedIndices)
				{
					itemIndices.Add(selectedIndex);
				}
			}
			else if (_hasVirtualSelection)
			{
				for (int i = _virtualStartIndex; i <= _virtualEndIndex; ++i)
				{
					itemIndices.Add(i);
				}
			}
			return itemIndices;
		}

		/// <summary>
		/// Reads the issue index from the item's Tag, which must be an IssueTagObject, rather than
		/// from the map. It looks only at real selections, so a virtual range yields uint.MaxValue.
		/// </summary>
		private uint GetSelectedIssueIndexFromTileView()
		{
			uint issueIndex = uint.MaxValue;
			if (lvIssueTiles.SelectedIndices.Count > 0)
			{
				int selectedIndex = lvIssueTiles.SelectedIndices[0];
				IssueTagObject issueDescriptor = (IssueTagObject)lvIssueTiles.Items[selectedIndex].Tag;
				issueIndex = issueDescriptor.IssueIndex;
			}
			return issueIndex;
		}

		/// <summary>
		/// Uses the map's indexer without a lookup check, so every selected or virtual position
		/// must have an entry, or KeyNotFoundException is thrown to the caller.
		/// </summary>
		private List<uint> GetSelectedIssueIndicesFromTileView()
		{
			List<uint> issueIndices = new List<uint>();
			if (lvIssueTiles.SelectedIndices.Count > 0)
			{
				foreach (int selectedIndex in lvIssueTiles.SelectedIndices)
				{
					issueIndices.Add(_dictItemIndexToIssueIndex[selectedIndex]);
				}
			}
			else if (_hasVirtualSelection)
			{
				for (int i = _virtualStartIndex; i <= _virtualEndIndex; ++i)
				{
					issueIndices.Add(_dictItemIndexToIssueIndex[i]);
				}
			}
			return issueIndices;
		}

		/// <summary>
		/// Produces one issue index per tile position from 0 to Items.Count - 1, so the map must
		/// cover every tile.
		/// </summary>
		private List<uint> GetAllIssueIndices()
		{
			List<uint> allIssueIndices = new List<uint>();
			for (int i = 0; i < this.lvIssueTiles.Items.Count; i++)
			{
				allIssueIndices.Add(_dictItemIndexToIssueIndex[i]);
			}
			return allIssueIndices;
		}

		private string GetCurrentPath()
		{
			return Globals.sUnzipPath;
		}

		/// <summary>
		/// Appends a backslash only to a non-empty path so a file name can be added directly. A
		/// null or empty path is returned unchanged.
		/// </summary>
		private string GetCurrentPicturePath()
		{
			string path = GetCurrentPath();
			if (!String.IsNullOrEmpty(path)) path += "\\";
			return path;
		}

		/// <summary>
		/// A null issue is ignored, so callers can pass a lookup result without checking it.
		/// </summary>
		private void LoadPicture(BCF_DOTNET.BC_Issue issue)
		{
			if (issue != null)
			{
				LoadPicture_Snapshot(issue);
			}
		}


		/// <summary>
		/// When the web-service parameters are disabled, any issue at all means there is something
		/// to save. When they are enabled, only an issue marked IsIncludedInPublish counts, and the
		/// scan stops at the first one. With the service disabled and zero issues, the else branch
		/// runs a loop of zero passes and returns false.
		/// </summary>
		private bool HasIssuesToSave(BCF_DOTNET.BC_Project activeProject)
		{
			bool bIsToBeSaved = false;
			try
			{
				uint numberOfIssues = activeProject.GetNumberOfIssues();

				if (!Globals.mWS_Params.IsEnabled && numberOfIssues > 0)
				{
					bIsToBeSaved = true;
				}
				else
				{
					for (uint issueIndex = 0; issueIndex < numberOfIssues; ++issueIndex)
					{
						var issue = activeProject.GetIssueByIndex(issueIndex);

                        if (issue.IsIncludedInPublish())
                        {
                            bIsToBeSaved = true;
                            break;
                        }
                    }
                }
            }
			catch (Exception ex)
			{
				// Any exception while reading the project makes the method report true rather than
				// false.
				bIsToBeSaved = true;
			}
			return bIsToBeSaved;
		}

		/// <summary>
		/// Stops at the first issue whose HasChanges is true. As in HasIssuesToSave, an exception
		/// is reported as true.
		/// </summary>
		private bool HasIssuesWithChanges(BCF_DOTNET.BC_Project activeProject)
		{
			bool hasChanges = false;
			try
			{
				uint numberOfIssues = activeProject.GetNumberOfIssues();

				for (uint issueIndex = 0; issueIndex < numberOfIssues; ++issueIndex)
				{
					var issue = activeProject.GetIssueByIndex(issueIndex);

					if (issue.HasChanges())
					{
						hasChanges = true;
						break;
					}
				}
			}
			catch (Exception ex)
			{
				hasChanges = true;
			}
			return hasChanges;
		}


		private bool IsSingleIssueSelected()
		{
			// Dispatches by the global view mode, so exactly one item, real or virtual, must be
			// selected in the view that is currently shown.
			return Globals._isTileView ? (GetNumberOfSelectedItemsFromTileView() == 1) : (GetNumberOfSelectedItemsFromListView() == 1);
		}

		/// <summary>
		/// Drawing of the viewpoint toolbar is suspended while its buttons change and resumed
		/// afterwards, so the changes show in one repaint. When a comment is selected, viewpoint
		/// presence comes from that comment. Otherwise it comes from the issue's default snapshot.
		/// </summary>
		private void SetButtonsForIssueData(uint issueIndex)
		{
			NativeMethods.SuspendControlDrawing(tsViewpointManagement);

			try
			{
				BCF_DOTNET.BC_Issue issue = Globals.mDataModel.GetActiveProject().GetIssueByIndex(issueIndex);
				uint commentIndex = ucIssueDetails.CommentsSelectedCommentIndex;
				bool bHasViewpoint = false;
				bool bIsIssueOrComment = false;

				if (commentIndex != UInt32.MaxValue)
				{
					bHasViewpoint = issue.GetCommentByIndex(commentIndex).HasViewPoint();
					// Only the comment branch sets this flag, so Make Default can appear only for
					// a comment that has a viewpoint.
					bIsIssueOrComment = true;
				}
				else // issue
				{
					bHasViewpoint = issue.HasDefaultSnapShot();
				}

				// can be set before possible exception
				tsButton_VPLargeView.Visible = bHasViewpoint;
				tsButton_VPLargeView.Enabled = bHasViewpoint;
				tsButton_VPViewpointInfo.Visible = bHasViewpoint;
				tsButton_VPViewpointInfo.Enabled = bHasViewpoint;

				// bEditButton is never changed, so the Visible condition for Make Default always
				// equals its Enabled condition.
				bool bEditButton = false;
				tsButton_VPMakeDefault.Enabled = bIsIssueOrComment && bHasViewpoint;
				tsButton_VPMakeDefault.Visible = !bEditButton && bIsIssueOrComment && bHasViewpoint;
				// Zoom To is always enabled here, but it is visible only when there is a viewpoint
				// to zoom to.
				tsSplitButton_VPZoomTo.Enabled = true;
				tsSplitButton_VPZoomTo.Visible = bHasViewpoint;
			}
			catch (Exception ex)
			{
				// After a failed lookup the buttons keep whatever states were already set, and
				// execution continues so that drawing is always resumed.
				Globals.HandleException(ex);
			}

            // Runs outside the try so the image buttons are updated even when the issue lookup
            // fails, and before ResumeControlDrawing so their changes join the same repaint.
            UpdateVPImageManipulationButtonStates();

            NativeMethods.ResumeControlDrawing(tsViewpointManagement);
        }

        /// <summary>
        /// Hides and disables all four viewpoint buttons. It resumes drawing before updating the
        /// image buttons, which are recomputed from the current comment state rather than simply
        /// hidden.
        /// </summary>
        private void DisableButtonsForIssueData()
        {
            NativeMethods.SuspendControlDrawing(tsViewpointManagement);
            tsButton_VPLargeView.Enabled = false;
            tsButton_VPViewpointInfo.Enabled = false;
            tsButton_VPMakeDefault.Enabled = false;
            tsSplitButton_VPZoomTo.Enabled = false;

            tsButton_VPLargeView.Visible = false;
            tsButton_VPViewpointInfo.Visible = false;
            tsButton_VPMakeDefault.Visible = false;
            tsSplitButton_VPZoomTo.Visible = false;
            NativeMethods.ResumeControlDrawing(tsViewpointManagement);

            UpdateVPImageManipulationButtonStates();
        }

        private void UpdateVPImageManipulationButtonStates()
        {
            bool bImageIsAvailable = false;
            // The image buttons can appear only for a single selected issue, with a comment
            // selected, while the comments section is active.
            bool bVisible = IsSingleIssueSelected()
                            && ucIssueDetails.CommentsSelectedCommentIndex != UInt32.MaxValue
                            && this.mActiveSection == ActiveSection.CommentsSection;
            if (bVisible)
            {
                try
                {
                    var commentIndex = ucIssueDetails.CommentsSelectedCommentIndex;
                    var comment = GetIssueByIssueIndex(_issueDataIssueIndex).GetCommentByIndex(commentIndex);
                    var commentCreator = comment.GetCreator();

                    // Visibility further requires the comment's creator email to equal the active
                    // user and the edit operation to be allowed. A null creator gives a null
                    // email, which matches only if the active user is also null.
                    bVisible &= commentCreator?.GetEmail() == Globals.mDataModel.GetActiveUser() && comment.IsOperationAllowed(BC_Operation.operationCommentActionEdit);

                    // Edit Image and Delete are enabled only if the comment's viewpoint snapshot
                    // has a full image or a thumbnail. Capture stays visible without one.
                    if (comment?.HasViewPoint() == true)
                    {
                        var vp = comment?.GetViewPoint();
                        var snap = vp?.HasSnapShot() == true ? vp.GetSnapShot() : null;
                        bImageIsAvailable = snap?.HasImage() == true || snap?.HasThumbnail() == true;
                    }

                }
                catch (Exception ex)
                {
                    Globals.HandleException(ex);
                    // Any failure while reading the comment hides all the image buttons.
                    bVisible = false;
                }
            }
            tsSplitButton_VPCaptureViewpoint.Visible = bVisible;
            tsButton_VPEditImage.Visible = bVisible;
            tsButton_VPEditImage.Enabled = bVisible && bImageIsAvailable;
            tsButton_VPDelete.Visible = bVisible;
            tsButton_VPDelete.Enabled = bVisible && bImageIsAvailable;
        }

		private void EnableEditButton(bool enable) {
			tsButton_EditIssue.Enabled = enable;
		}

		/// <summary>
		/// Any failure, including a missing map entry for a selected tile, disables the issue
		/// buttons through DisableButtonsForItemSelection.
		/// </summary>
		private void SetButtonsForTileViewItemSelection() {
			try {
				BCF_DOTNET.BC_Project project = Globals.mDataModel.GetActiveProject();
				List<uint> selectedIssueIndices = GetSelectedIssueIndicesFromTileView();
				SetButtonsForItemSelection(project, selectedIssueIndices);
			}
			catch (Exception ex) {
				DisableButtonsForItemSelection();
			}
		}

		private void SetButtonsForListViewItemSelection() {
			try {
				BCF_DOTNET.BC_Project project = Globals.mDataModel.GetActiveProject();
				List<uint> selectedIssueIndices = GetSelectedIssueIndicesFromListView();
				SetButtonsForItemSelection(project, selectedIssueIndices);
			}
			catch (Exception ex) {
				DisableButtonsForItemSelection();
			}
		}

		/// <summary>
		/// Also disables Add and Import, so a failed selection read blocks issue creation as well.
		/// </summary>
		private void DisableButtonsForItemSelection() {
			tsButton_AddIssue.Enabled = false;
			tsButton_ImportIssues.Enabled = false;
			tsButton_EditIssue.Enabled = false;
			tsButton_DeleteIssue.Enabled = false;
		}

		private void SetButtonsForItemSelection() {
			if (Globals._isTileView) {
				SetButtonsForTileViewItemSelection();
			}
			else {
				SetButtonsForListViewItemSelection();
			}
		}

		/// <summary>
		/// Add and Import follow the project's create-issue permission. Delete needs every selected
		/// issue to be removable, and a single refusal stops the scan. An empty selection leaves
		/// both Edit and Delete disabled.
		/// </summary>
		private void SetButtonsForItemSelection(BCF_DOTNET.BC_Project project, System.Collections.Generic.List<uint> selectedIssueIndexes)
		{
			try {
				this.tsButton_AddIssue.Enabled = project.IsOperationAllowed(BC_Operation.operationProjectCreateIssue);
				this.tsButton_ImportIssues.Enabled = this.tsButton_AddIssue.Enabled;
				bool bIssuesAreSelected = false;
				bool canDeleteIssues = false;

				if (selectedIssueIndexes.Count > 0) {
					bIssuesAreSelected = true;
					canDeleteIssues = true;
					foreach (uint selectedIssueIndex in selectedIssueIndexes) {
						if (!project.CanRemoveIssueByIndex(selectedIssueIndex)) {
							canDeleteIssues = false;
							break;
						}
					}

					// If AnyIssueDeleted reports true for the selection, both Edit and Delete are
					// turned off, overriding the removability result.
					if (AnyIssueDeleted(selectedIssueIndexes)) {
						bIssuesAreSelected= false;
						canDeleteIssues = false;
					}
					this.tsButton_EditIssue.Enabled = bIssuesAreSelected;
				}
				else {
					this.tsButton_EditIssue.Enabled = bIssuesAreSelected;
				}
				this.tsButton_DeleteIssue.Enabled = canDeleteIssues;
			}
			catch (Exception ex) {
				DisableButtonsForItemSelection();
			}
		}

		/// <summary>
		/// Filter and Publish follow only the web-service enabled flag. The Publish icon shows the
		/// "Icon_Refresh3" variant when the project has unsaved changes and "Icon_Refresh2"
		/// otherwise. Save needs at least one issue and the save permission.
		/// </summary>
		private void SetButtonsForProject()
		{
			try
			{
				BCF_DOTNET.BC_Project activeProject = null;
				try
				{
					activeProject = Globals.mDataModel.GetActiveProject();
					
					uint numberOfIssues = activeProject.GetNumberOfIssues();
					
					bool bIssues = (numberOfIssues > 0);

					this.tsDropDownButton_Filter.Enabled = Globals.mWS_Params.IsEnabled;
					this.tsSplitButton_Publish.Enabled = Globals.mWS_Params.IsEnabled;
					if (this.tsSplitButton_Publish.Enabled)
					{
						if (activeProject.HasChanges()) this.tsSplitButton_Publish.Image = IconHelper.GetIconWithSuffix("Icon_Refresh3");
						else this.tsSplitButton_Publish.Image = IconHelper.GetIconWithSuffix("Icon_Refresh2");
					}
					else
					{
						this.tsSplitButton_Publish.Image = IconHelper.GetIconWithSuffix("Icon_Refresh2");
					}
					if (bIssues && activeProject.IsOperationAllowed(BC_Operation.operationProjectActionSave))
					{
						this.tsButton_Save.Enabled = true;
					}
					else
					{
						this.tsButton_Save.Enabled = false;
					}
				}
				catch (Exception ex)
				{
					// Any failure while reading the project, including a null active project,
					// disables Filter, Publish and Save together.
					this.tsDropDownButton_Filter.Enabled = false;
					this.tsSplitButton_Publish.Enabled = false;
					this.tsButton_Save.Enabled = false;
				}
			}

			catch (Exception ex)
			{
				Globals.HandleException(ex);
			}

		}


		/// <summary>
		/// Returns null for a null issue, for an issue without a default snapshot, or when
		/// GetDefaultViewPoint throws. Because this overload swallows its own exceptions, ZoomTo's
		/// catch around it only sees failures from LoadPicture.
		/// </summary>
		private BC_ViewPoint GetDefaultViewPoint(BCF_DOTNET.BC_Issue issue)
		{
			BCF_DOTNET.BC_ViewPoint viewPoint = null;

			if (issue != null)
			{
				if (issue.HasDefaultSnapShot())
				{
					try
					{
						viewPoint = issue.GetDefaultViewPoint();
					}
					catch (Exception ex)
					{
					}
				}
			}
			return viewPoint;
		}

		/// <summary>
		/// An index at or beyond the issue count returns null instead of throwing. For example,
		/// index 5 with 5 issues gives null. Unlike the issue overload, it does not check
		/// HasDefaultSnapShot first.
		/// </summary>
		private BC_ViewPoint GetDefaultViewPoint(uint issueIndex)
		{
			BCF_DOTNET.BC_ViewPoint viewPoint = null;
			try
			{
				BCF_DOTNET.BC_Project activeProject = Globals.mDataModel.GetActiveProject();
				BCF_DOTNET.BC_Issue issue = null;

				uint issueCount = activeProject.GetNumberOfIssues();
				if (issueCount > 0 && issueIndex < issueCount)
				{
					issue = activeProject.GetIssueByIndex(issueIndex);
				}
				if (issue != null)
				{
					viewPoint = issue.GetDefaultViewPoint();
				}
			}
			catch (Exception ex)
			{
			}
			return viewPoint;
		}

		/// <summary>
		/// Does nothing while the control is closing or when given uint.MaxValue, so callers can
		/// pass an unselected index straight through.
		/// </summary>
		private void ZoomTo(uint issueIndex, uint commentIndex)
		{
			if (_isClosing) return;
			if (issueIndex != UInt32.MaxValue)
			{
				BCF_DOTNET.BC_Project activeProject = Globals.mDataModel.GetActiveProject();
				BCF_DOTNET.BC_Issue issue = GetIssueByIssueIndex(issueIndex);
				ZoomTo(issue, commentIndex);
			}
		}

		private void ZoomTo(BCF_DOTNET.BC_Issue issue, uint commentIndex)
		{
			ZoomTo(issue, commentIndex, true);
		}

		/// <summary>
		/// A comment index of uint.MaxValue selects the issue's default viewpoint and reloads its
		/// picture. Holding Ctrl when zooming sets noRebuild for the 3D zoom. The method returns
		/// without feedback when no model is loaded.
		/// </summary>
		private void ZoomTo(BCF_DOTNET.BC_Issue issue, uint commentIndex, bool animateZoomTo)
		{
			bool bUseDefaultViewPoint = false;

			ResetZoomMessage();        

			if (commentIndex == UInt32.MaxValue) bUseDefaultViewPoint = true;

			if (!App_Interface.hasModel) return;

            bool noRebuild = false;
			if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
			{
				noRebuild = true;
			}

			Cursor.Current = Cursors.WaitCursor;

			if (issue != null) 
			{
				if (issue.GetNumberOfViewPoints() > 0)
				{
					BCF_DOTNET.BC_ViewPoint viewPoint = null;

					if (bUseDefaultViewPoint)
					{
						try
						{
							viewPoint = GetDefaultViewPoint(issue);
							LoadPicture(issue);
						}
						catch (Exception ex)
						{
							Globals.HandleException(ex);
							MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_NO_DEFAULT_VIEWPOINT),
								"JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
							return;
						}
					}
					else
					{
						// A comment without its own viewpoint falls back to the issue's default
						// viewpoint before the user is told that none exists.
						viewPoint = GetViewPoint(issue, commentIndex);
						if (viewPoint == null)
						{
							viewPoint = GetDefaultViewPoint(issue);
						}
					}
					if (viewPoint == null)
					{
						MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_NO_VIEWPOINT),
							"JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					
					// The numeric projection type is turned into a label through the active
					// project. "Drawing" goes to the 2D zoom, "Perspective" and "Orthogonal" go to
					// the 3D zoom, and any other label shows a wrong-view-data message.
					uint projectionTypeInt = viewPoint.GetProjectionType();
					string projectionType = Globals.mDataModel.GetActiveProject().GetProjectionTypeLabelByIndex(projectionTypeInt);
					bool ok3D = true;
					switch (projectionType)
					{
						case "Drawing":
							App_Interface.ZoomTo2D(viewPoint);
							break;
						case "Perspective":
						case "Orthogonal":
							// The component question is asked only in FullZoom mode and only when
							// AskComponentRetrieveQuestion returns true. Yes keeps the viewpoint's
							// retrieve setting as it is, No sets it to 0 components, and Cancel
							// skips the 3D zoom.
							if (Globals.zoomToMode == ZoomToMode.FullZoom && AskComponentRetrieveQuestion(viewPoint))
							{
								DialogResult result = MessageBox.Show(
									PRIVIVEX.Localization.GetText(Globals.TEXT_DOWNLOAD_ALL_COMPONENTS, viewPoint.GetNumberOfComponentsInSource() ) + 
									"\n" +
									PRIVIVEX.Localization.GetText(Globals.TEXT_DOWNLOAD_ALL_COMPONENTS_CHOOSE_NO, PRIVIVEX.Localization.GetText(Globals.GUI_NO) ),
									"JaltaTra BCF Manager", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
								switch (result)
								{
									case DialogResult.Cancel:
										ok3D = false;
										break;
									case DialogResult.No:
										try
										{
											viewPoint.SetNumberOfComponentsToRetrieve(0);
										}
										catch (Exception ex)
										{
											Globals.HandleException(ex);
										}
										break;
								}
							}

							if (ok3D)
							{
								App_Interface.ZoomTo3D(viewPoint, issue, Globals.zoomToMode, noRebuild);
							}
							break;
						default:
							MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_WRONG_VIEW_DATA), "JaltaTra BCF Manager",
								MessageBoxButtons.OK, MessageBoxIcon.Information);
							break;
					}
				}
				else 
				{
					MessageBox.Show(
						PRIVIVEX.Localization.GetText(Globals.TEXT_NO_VIEWPOINT),
						"JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			else 
			{
				MessageBox.Show(
                    PRIVIVEX.Localization.GetText(Globals.TEXT_NO_VIEWPOINT),
                    "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			Cursor.Current = Cursors.Default;

            // The zoom message button follows the static flag DlgMain.bZoomMessageVisible, which
            // was reset at the start of the zoom.
            tsButton_VPZoomMessage.Visible = DlgMain.bZoomMessageVisible;
        }

		/// <summary>
		/// Applies only with the web service enabled, when the viewpoint holds fewer components
		/// than its source and no retrieve count is set yet. Above the threshold the user must be
		/// asked. At or below it, the full source count is set silently and false is returned. For
		/// example, with a threshold of 500, a source of 1200 returns true, while a source of 300
		/// sets 300.
		/// </summary>
		private bool AskComponentRetrieveQuestion(BC_ViewPoint vp)
		{
			bool bResult = false;
			if (Globals.mWS_Params.IsEnabled)
			{
				uint numberOfComponentsInSource = vp.GetNumberOfComponentsInSource();
				if (vp.GetNumberOfComponents() < numberOfComponentsInSource && !vp.IsSetNumberOfComponentsToRetrieve())
				{
					if (numberOfComponentsInSource > Globals.uiNrComponentsToZoomToAskQuestion) bResult = true;
					else vp.SetNumberOfComponentsToRetrieve(numberOfComponentsInSource);
				}
			}
			return bResult;
		}

		/// <summary>
		/// Directory.CreateDirectory also succeeds when the folder already exists. Other failures
		/// are only reported.
		/// </summary>
		private void CreateUnzipFolder()
		{
			try
			{
				System.IO.Directory.CreateDirectory(Globals.sUnzipPath);
			}
			catch (Exception ex)
			{
				Globals.HandleException(ex);
			}
		}


		/// <summary>
		/// A null viewpoint returns false. The 3D path disables this control and shows a wait
		/// cursor while SetView3D runs. Its catch sits inside, so the control is re-enabled even
		/// after a failure. The 2D path always reports true.
		/// </summary>
		private bool SetView(bool isView3D, BC_ViewPoint viewpoint, bool bOverrideColors)
		{
			bool bResult = false;

			if (viewpoint == null) return bResult;

			if (isView3D)
			{
				this.Enabled = false;

				Cursor.Current = Cursors.WaitCursor;
				try
				{
					if (App_Interface.SetView3D(viewpoint))
					{
						bResult = true;
					}
					else 
					{
						// do not show warning, view-to-component relation not found is a nice 3D-view
						bResult = false;
					}
				}
				catch (Exception ex)
				{
					Globals.HandleException(ex);
					bResult = false;
				}
				Cursor.Current = Cursors.Default;
				this.Enabled = true;
			}
			else
			{
				App_Interface.SetView2D(viewpoint);
				bResult = true;
			}

			return bResult;
		}

		
		/// <summary>
		/// An element counts as hidden if it is hidden in the view itself or if any category in its
		/// parent chain is not visible in the view. The loop stops at the first hidden category or
		/// at a null parent.
		/// </summary>
		private bool IsHiddenElementOrCategory(Autodesk.Revit.DB.Element e, Autodesk.Revit.DB.View v)
		{
			bool bIsHidden = e.IsHidden(v);
			// check whether category is hidden
			if (!bIsHidden)
			{
				for (
					Autodesk.Revit.DB.Category category = e.Category;
					category != null && !bIsHidden;
					category = category.Parent
					)
				{
					bIsHidden = !category.get_Visible(v);
				}
			}
			return bIsHidden;
		}

		/// <summary>
		/// Returns the first non-template 3D view in collector order, or null when the document has
		/// none.
		/// </summary>
		private Autodesk.Revit.DB.View3D Get3dView(Autodesk.Revit.DB.Document doc)
		{
			Autodesk.Revit.DB.FilteredElementCollector fecViews = new Autodesk.Revit.DB.FilteredElementCollector(doc);
			fecViews = fecViews.OfClass(typeof(Autodesk.Revit.DB.View3D));
			foreach (Autodesk.Revit.DB.Element element in fecViews)
			{
                if (element is Autodesk.Revit.DB.View3D && !(((Autodesk.Revit.DB.View3D)element).IsTemplate))
                    return element as Autodesk.Revit.DB.View3D;
			}

			return null;
		}

		private void IssueSelectionChangedInListView()
		{
			// While issues are loading, every detail control is cleared and the issue buttons are
			// disabled instead of reading a selection that may not match the data yet.
			if (bIssuesLoading)
			{
				ucIssueDetails.Issues = null;
				ucIssuesTitle.Issues = null;
				ucQuickEditIssues.Issues = null;
				ucQuickIssueInfo.Issue = null;
				ucQuickComment.Enabled = false;
				ucSelectNotifiedUsers.Issues = null;
				UpdateSelectNotifiedUserState(false);
				DisableButtonsForIssueData();
			}
			else
			{
				Cursor.Current = Cursors.WaitCursor;
				try
				{
					List<uint> issueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();
					// Quick comment needs at least one selected issue, while quick issue info
					// needs exactly one.
					ucQuickComment.Enabled = issueIndices.Count > 0;
					ucQuickIssueInfo.Enabled = issueIndices.Count == 1;

					if (issueIndices.Count > 0)
					{
						uint refreshIssueIndex = GetSelectedIssueIndexFromListView();
						List<uint> refreshIssueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();
						List<int> refreshItemIndices = Globals._isTileView ? GetSelectedItemIndicesFromTileView() : GetSelectedItemIndicesFromListView();

						// Do the refresh
						List<BC_Issue> allSelectedIssues = GetSelectedIssues(true);
						// The pull runs before the issues are assigned to the detail controls,
						// because it can change their cached contents.
						ExecuteAutoPull(allSelectedIssues, refreshIssueIndices);

						// re-load the issue details view, it can change local cached contents)
						ucIssueDetails.Issues = allSelectedIssues;

                        // With more than one issue there is no single issue to show in detail, so
                        // the detail control switches to the summary page.
                        if (allSelectedIssues.Count > 1)
                        {
                            ucIssueDetails.ActivePage = UcIssueDetails.DetailPage.SummaryPage;
                        }
                        
                        ucIssuesTitle.Issues = allSelectedIssues;
						ucQuickEditIssues.Issues = allSelectedIssues;
						ucQuickIssueInfo.Issue = (allSelectedIssues.Count == 1) ? (allSelectedIssues)[0] : null;
						ucSelectNotifiedUsers.Issues = allSelectedIssues;

						// refresh the display of deleted items in the grid / tile view to TRUE
						if (refreshIssueIndex != UInt32.MaxValue)
						{
							// Pairs the issue at position i with the grid or tile item at position
							// i, so both lists must come from the same selection in the same order
							// and have the same length.
							for (var i = 0; i < allSelectedIssues.Count; i++)
							{
								if (allSelectedIssues[i].IsDeleted())
								{
									dataTable.Rows[refreshItemIndices[i]][IS_DELETED] = bool.TrueString;
								}
							}
						}
					}
					else
					{
						// do not pull when no issue is selected
						ExecuteAutoPull(null, null);
						ucIssueDetails.Issues = null;
						ucIssuesTitle.Issues = null;
						ucQuickEditIssues.Issues = null;
						ucQuickIssueInfo.Issue = null;
						ucSelectNotifiedUsers.Issues = null;
					}

					UpdateSelectNotifiedUserState(issueIndices.Count > 0);

					ucQuickComment.ClearComment();

					// Only a single selection loads the picture, shows the issue data and sets the
					// viewpoint buttons. Any other count disables the viewpoint buttons.
					if (issueIndices.Count == 1)
					{
						uint issueIndex = Globals._isTileView ? GetSelectedIssueIndexFromTileView() : GetSelectedIssueIndexFromListView();
						if (issueIndex != UInt32.MaxValue)
						{
							BCF_DOTNET.BC_Issue issue = GetIssueByIssueIndex(issueIndex);
							LoadPicture(issue);
							ShowIssueData(issueIndex, true);
							SetButtonsForIssueData(issueIndex);
						}
					}
					else
					{
						DisableButtonsForIssueData();
					}

					// Control sync feature in Revit side panel
					List<string> issueGuids = new List<string>();
					foreach (uint issueIndex in issueIndices)
					{
						BCF_DOTNET.BC_Issue issue = GetIssueByIssueIndex(issueIndex);
						if (issue != null)
						{
							issueGuids.Add(issue.GetGuid());
						}
					}


					// Issue-level buttons are set last, after the detail controls have been
					// updated.
					SetButtonsForItemSelection();
				}
				catch (Exception ex)
				{
					Globals.HandleException(ex);
				}
				Cursor.Current = Cursors.Default;
			}
			// The tile list is repainted in both branches, including while loading.
			this.lvIssueTiles.Invalidate();
		}

		private void CommentSelection_Changed()
		{
			// Ignored while issues or comments are loading. The method relies on
			// _issueDataIssueIndex naming the issue whose comments are shown.
			if (!bIssuesLoading && !ucIssueDetails.IsCommentsLoading)
			{
				try
				{
					BCF_DOTNET.BC_Comment comment = null;

					uint commentIndex = ucIssueDetails.CommentsSelectedCommentIndex;
					if (commentIndex != UInt32.MaxValue)
					{
						BCF_DOTNET.BC_ViewPoint viewpoint = null;

						viewpoint = GetViewPoint(_issueDataIssueIndex, commentIndex);
						if (viewpoint != null)
						{
							// The comment's snapshot replaces the picture only when a viewpoint is
							// found, otherwise the current picture stays.
							LoadPicture_Snapshot(viewpoint);
						}

						// The editor receives the comment only when exactly one issue is shown.
						// With several issues, or with no comment selected, it receives null.
						if (ucIssueDetails.Issues != null && ucIssueDetails.Issues.Count == 1)
						{
							comment = (ucIssueDetails.Issues)[0].GetCommentByIndex(commentIndex);
						}

					}
					ucEditComment.Comment = comment;
					SetButtonsForIssueData(_issueDataIssueIndex);

					// Clearing the comment selection returns focus to whichever issue view is
					// visible. Selecting a comment makes the comments section active instead.
					if (commentIndex == UInt32.MaxValue)
					{
						if (lvIssueTiles.Visible)
						{
							this.lvIssueTiles.Focus();
						}
						else
						{
							this.dgvIssues.Focus();
						}
					}
					else
					{
						SetActiveSection(ActiveSection.CommentsSection, false);
					}
				}
				catch (Exception ex)
				{
					Globals.HandleException(ex);
				}
			}
		}
	}
}
