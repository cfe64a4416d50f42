/*
 * Handles the main panel's commands for comment snapshots and viewpoints, quick comments, zoom and
 * capture settings, issue deletion and the issue filter. Every snapshot edit goes through
 * VPCaptureImage_ReplaceCommentSnapshot. It hands the selected comment to a delegate and, only if
 * the delegate reports success, marks the issue changed, repaints the view and then either pushes
 * the issue or refreshes the project buttons. Shared state is the issue shown in the details pane
 * (_issueDataIssueIndex), the selected comment index (uint.MaxValue meaning none) and the settings
 * held in Globals. Filtering is done in two steps: OpenFilterDialog edits copies of the Globals
 * filter values, and ApplyIssueFilter writes them back, stores them per project, refreshes the
 * project and rebuilds the issue table.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using BCF_Manager.ControlExtension;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using PRIVIVEX;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Thread = System.Threading.Thread;

namespace BCF_Manager;

public partial class DlgMain : UserControl
{
	/// <summary>
	/// Looks up the issue in the details pane and its selected comment, then runs the delegate on
	/// that comment. A null delegate, or one that returns false, leaves everything unchanged with
	/// no repaint or push. Any exception goes to Globals.HandleException, so a failure partway
	/// through can leave the UI partly refreshed.
	/// </summary>
	private void VPCaptureImage_ReplaceCommentSnapshot(ReplaceCommentSnapshotDelegate replaceCommentSnapshot)
	{
		try
		{
			// The comment index is read before ReloadIssueData runs and is written back at the
			// end, so the same comment stays selected after the details are reloaded.
			uint commentsSelectedCommentIndex = ucIssueDetails.CommentsSelectedCommentIndex;
			BC_Issue issue = GetIssueByIssueIndex(_issueDataIssueIndex);
			BC_Comment comment = issue.GetCommentByIndex(commentsSelectedCommentIndex);
			// The delegate both changes the comment and reports whether it did, so each caller
			// decides what counts as a change.
			if (replaceCommentSnapshot != null && replaceCommentSnapshot(comment))
			{
				MarkIssueChanged(issue);
				if (Globals._isTileView)
				{
					lvIssueTiles.Invalidate();
				}
				else
				{
					dgvIssues.Invalidate();
				}
				SetButtonsForIssueData(_issueDataIssueIndex);
				ucIssueDetails.ReloadIssueData();
				// With auto sync on, only this one issue is pushed, wrapped in one-element lists
				// to fit ExecuteAutoPush. Without auto sync, only the project-level buttons are
				// refreshed.
				if (IsAutoSyncActive())
				{
					IList<BC_Issue> issues = new List<BC_Issue>
					{
						issue
					};
					IList<uint> issueIndices = new List<uint> { _issueDataIssueIndex };
					ExecuteAutoPush(issues, issueIndices, false);
				}
				else
				{
					SetButtonsForProject();
				}
				ucIssueDetails.CommentsSelectedCommentIndex = commentsSelectedCommentIndex;
				// Switches back to the comments section so focus lands on the comment that was
				// just edited.
				SetActiveSection(ActiveSection.CommentsSection, false);
				ucIssueDetails.Focus();
			}
		}
		catch (Exception ex)
		{
			Globals.HandleException(ex);
		}
	}

	/// <summary>
	/// Needs exactly one selected issue and a selected comment. The delegate always returns true,
	/// so the issue is marked changed even when the comment had no viewpoint to remove.
	/// </summary>
	private void VPCaptureViewpoint_DeleteViewpoint()
	{
		if (IsSingleIssueSelected() && ucIssueDetails.CommentsSelectedCommentIndex != uint.MaxValue)
		{
			VPCaptureImage_ReplaceCommentSnapshot(delegate(BC_Comment comment)
			{
				if (comment.HasViewPoint())
				{
					comment.RemoveViewPoint();
				}
				return true;
			});
		}
	}

	/// <summary>
	/// The editor returns the modified image bytes, and only when it reports an edit are they
	/// written through the shared replace path. Unlike the open, paste and capture paths, this one
	/// keeps the comment's existing viewpoint.
	/// </summary>
	private void VPCaptureViewpoint_EditSnapshotImage()
	{
		if (IsSingleIssueSelected() && ucIssueDetails.CommentsSelectedCommentIndex != uint.MaxValue)
		{
			// The wait cursor is reset in finally, so it is restored even when the editor or the
			// replace step throws.
			Cursor = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				BC_Issue issue = GetIssueByIssueIndex(_issueDataIssueIndex);
				uint commentsSelectedCommentIndex = ucIssueDetails.CommentsSelectedCommentIndex;
				BC_Comment comment = issue.GetCommentByIndex(commentsSelectedCommentIndex);
				if (ManageComment.EditCommentSnapshotImage(comment, out var modifiedImageData))
				{
					VPCaptureImage_ReplaceCommentSnapshot(delegate(BC_Comment editComment)
					{
						return ManageComment.ReplaceCommentSnapshotImage(editComment, modifiedImageData, true);
					});
				}
			}
			catch (Exception ex)
			{
				Globals.HandleException(ex);
			}
			finally
			{
				Cursor = System.Windows.Forms.Cursors.Default;
			}
		}
	}

	/// <summary>
	/// Returns the chosen file path, or an empty string when the dialog is cancelled or the chosen
	/// file no longer exists. Callers can therefore test the result with File.Exists.
	/// </summary>
	private string BrowseForImagePath()
	{
		string fileName = string.Empty;
		using (OpenFileDialog openFileDialog = new OpenFileDialog())
		{
			openFileDialog.FileName = "";
			openFileDialog.Filter = Localization.GetText(Globals.TEXT_FILTER_IMAGE_FILES) + Globals.FILTER_IMAGE_FILES;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				fileName = openFileDialog.FileName;
			}
		}
		// On cancel fileName is still empty, and File.Exists returns false for an empty path, so
		// cancel also yields an empty string.
		return !File.Exists(fileName) ? string.Empty : fileName;
	}

	/// <summary>
	/// Replaces the selected comment's snapshot with an image file chosen by the user. Any existing
	/// viewpoint is removed first, so the comment holds only the loaded picture.
	/// </summary>
	private void VPCaptureViewpoint_OpenImage()
	{
		if (!IsSingleIssueSelected())
		{
			return;
		}
		if (ucIssueDetails.CommentsSelectedCommentIndex != uint.MaxValue)
		{
			string imageFileName = BrowseForImagePath();
			// A cancelled browse returns an empty path, which fails this check and leaves the
			// comment untouched.
			if (File.Exists(imageFileName))
			{
				VPCaptureImage_ReplaceCommentSnapshot(delegate(BC_Comment comment)
				{
					if (comment.HasViewPoint())
					{
						comment.RemoveViewPoint();
					}
					return ManageComment.ReplaceCommentSnapshotImage(comment, imageFileName);
				});
			}
		}
	}

	private void VPCaptureViewpoint_PasteImage()
	{
		if (!IsSingleIssueSelected())
		{
			return;
		}
		if (ucIssueDetails.CommentsSelectedCommentIndex != uint.MaxValue)
		{
			// When the clipboard holds no image, an information message is shown and nothing is
			// changed.
			if (!Clipboard.ContainsImage())
			{
				MessageBox.Show(Localization.GetText(Globals.TEXT_ERROR_PASTING_SNAPSHOT), "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				Image clipboardImage = Clipboard.GetImage();
				VPCaptureImage_ReplaceCommentSnapshot(delegate(BC_Comment comment)
				{
					if (comment.HasViewPoint())
					{
						comment.RemoveViewPoint();
					}
					return ManageComment.ReplaceCommentSnapshotImage(comment, clipboardImage);
				});
				// The delegate runs synchronously inside the call above, so the clipboard image is
				// disposed only after it has been used. The null-conditional covers a null image
				// returned by GetImage.
				clipboardImage?.Dispose();
			}
		}
	}

	/// <summary>
	/// Checks that the current model view can be captured; OkToSetView also reports whether the
	/// view is 2D. It then writes a snapshot file into the picture folder and stores it, together
	/// with the current view state, as the comment's new viewpoint. If any of the three checks
	/// fails, the method returns without a message.
	/// </summary>
	private void VPCaptureViewpoint_CaptureScreenAndSaveViewpoint()
	{
		if (!IsSingleIssueSelected())
		{
			return;
		}
		if (ucIssueDetails.CommentsSelectedCommentIndex != uint.MaxValue)
		{
			string currentPicturePath = GetCurrentPicturePath();
			string message = string.Empty;
			bool is2DView = false;

			if (!OkToSetView(ref message, ref is2DView, true) || !CreateSnapshot(currentPicturePath) || !File.Exists(currentPicturePath + Globals.FILE_SNAPSHOT))
				return;

			// The snapshot file is decoded and re-encoded as PNG bytes in memory. This lets the
			// file stream and the image be closed before the delegate runs, since an image from
			// Image.FromStream needs its stream open for as long as it is in use.
			var imageArray = (byte[])null;
			try
			{
				using (FileStream f = new FileStream(currentPicturePath + Globals.FILE_SNAPSHOT, FileMode.Open, FileAccess.Read))
				using (var image = Image.FromStream(f))
				using (var inMemoryCopy = new MemoryStream())
				{
					image.Save(inMemoryCopy, System.Drawing.Imaging.ImageFormat.Png);
					imageArray = inMemoryCopy.ToArray();
				}

				VPCaptureImage_ReplaceCommentSnapshot(delegate(BC_Comment comment)
				{
					if (comment.HasViewPoint())
					{
						comment.RemoveViewPoint();
					}
					var success = ManageComment.ReplaceCommentSnapshotImage(comment, imageArray);
					if (success)
					{
						// The viewpoint is read after the image has been replaced, so SetView
						// fills in the viewpoint the comment holds now. SetView receives the
						// negation of is2DView together with the global component color setting.
						var viewpoint = comment.GetViewPoint();
						SetView(!is2DView, viewpoint, Globals.saveComponentColor);
					}
					return success;
				});
			}
			catch (Exception ex)
			{
				Globals.HandleException(ex);
				// The exception is logged first, and the user then gets the generic snapshot error
				// text.
				MessageBox.Show(Localization.GetText(Globals.TEXT_ERROR_CREATING_SNAPSHOT), "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
	}

	/// <summary>
	/// Maps the clicked zoom menu item to Globals.zoomToMode and records an analytics event.
	/// Settings are saved on every click, including clicks on items that match no branch.
	/// </summary>
	private void tsVPZoomToToolStripMenuItem_CheckedChanged(object sender, ToolStripItemClickedEventArgs e)
	{
		if (e.ClickedItem == tsMenu_VPFullZoom)
		{
			SharedAnalytics.TrackEvent("Issue management", "Full zoom selected");
			Globals.zoomToMode = ZoomToMode.FullZoom;
		}
		else if (e.ClickedItem == tsMenu_VPQuickZoom)
		{
			SharedAnalytics.TrackEvent("Issue management", "Quick zoom selected");
			Globals.zoomToMode = ZoomToMode.QuickZoom;
		}
		else if (e.ClickedItem == tsMenu_VPSmartZoom)
		{
			SharedAnalytics.TrackEvent("Issue management", "Smart zoom selected");
			Globals.zoomToMode = ZoomToMode.SmartZoom;
		}
		Globals.SaveSettings();
	}

	/// <summary>
	/// The five link-object items all set the LinkObjects mode and differ only in the sLinkObjects
	/// option they store. The save-selections item only toggles bSaveSelected from its check state
	/// and leaves the capture mode as it was.
	/// </summary>
	private void tsVPCaptureMenuItem_CheckedChanged(object sender, ToolStripItemClickedEventArgs e)
	{
		if (e.ClickedItem == tsMenu_VPOpenImage)
		{
			Globals.viewpointCaptureMode = ViewpointCaptureMode.OpenImage;
		}
		else if (e.ClickedItem == tsMenu_VPCaptureOrPasteImage)
		{
			Globals.viewpointCaptureMode = ViewpointCaptureMode.CaptureOrPasteImage;
		}
		else if (e.ClickedItem == tsMenu_VPSaveCameraPropertiesOnly)
		{
			Globals.viewpointCaptureMode = ViewpointCaptureMode.LinkObjects;
			Globals.sLinkObjects = Globals.COMPONENT_OPTION_NONE;
		}
		else if (e.ClickedItem == tsMenu_VPSaveAutoVisibleHidden)
		{
			Globals.viewpointCaptureMode = ViewpointCaptureMode.LinkObjects;
			Globals.sLinkObjects = Globals.COMPONENT_OPTION_AUTO;
		}
		else if (e.ClickedItem == tsMenu_VPSaveVisible)
		{
			Globals.viewpointCaptureMode = ViewpointCaptureMode.LinkObjects;
			Globals.sLinkObjects = Globals.COMPONENT_OPTION_VISIBLE;
		}
		else if (e.ClickedItem == tsMenu_VPSaveHidden)
		{
			Globals.viewpointCaptureMode = ViewpointCaptureMode.LinkObjects;
			Globals.sLinkObjects = Globals.COMPONENT_OPTION_HIDDEN;
		}
		else if (e.ClickedItem == tsMenu_VPSaveSelected)
		{
			Globals.viewpointCaptureMode = ViewpointCaptureMode.LinkObjects;
			Globals.sLinkObjects = Globals.COMPONENT_OPTION_SELECTED;
		}
		else if (e.ClickedItem == tsMenu_VPSaveSelections)
		{
			Globals.bSaveSelected = tsMenu_VPSaveSelections.IsMenuItemChecked();
		}
		Globals.SaveSettings();
	}

	private void DlgMain_Resize(object sender, EventArgs e)
	{
		splitContainer1.Invalidate();
	}

	private void tsButton_ImportIssues_Click(object sender, EventArgs e)
	{
		// Asks only when the web service is not enabled, and opens the manual connect dialog on
		// Yes. When the service is enabled, the click does nothing.
		if (!Globals.mWS_Params.IsEnabled && MessageBox.Show(Localization.GetText(Globals.TEXT_NO_CLASH_ISSUE_MESSAGE, Globals.runningApp), "JaltaTra BCF Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
		{
			ShowConnectDialog(Globals.ConnectingType.Manual);
		}
	}

	private void tsButton_VPViewpointInfo_Click(object sender, EventArgs e)
	{
		ShowViewpointInfo(_issueDataIssueIndex, ucIssueDetails.CommentsSelectedCommentIndex);
	}

	private void tsDropDownButton_Misc_Help_Click(object sender, EventArgs e)
	{
		SharedAnalytics.TrackEvent("Miscellaneous", "Help");
		// The help address is the base help URL with the application language code appended.
		var applicationLanguageCode = SettingsLanguage.GetUrlApplicationLanguageCode();
		string url = Globals.TEXT_URL_JALTATRA_HELPCENTER + applicationLanguageCode;
		try
		{
			// UseShellExecute must be true for Process.Start to open a URL through the shell on
			// .NET Core and later, where the default is false. Failures such as no registered
			// browser are handed to HandleException.
			Process.Start(new ProcessStartInfo(url)
			{
				UseShellExecute = true
			});
		}
		catch (Exception ex)
		{
			Globals.HandleException(ex);
		}
	}

	/// <summary>
	/// Clears the collected zoom messages and hides the button that shows them, so the next zoom
	/// starts from an empty list.
	/// </summary>
	private void ResetZoomMessage()
	{
		bZoomMessageVisible = false;
		Globals.lZoomMessages.Clear();
		tsButton_VPZoomMessage.Visible = false;
	}

	/// <summary>
	/// Joins all collected zoom messages with a blank line between each pair; for example, three
	/// messages A, B and C become "A\n\nB\n\nC". With no messages the click does nothing.
	/// </summary>
	private void tsButton_VPZoomMessage_Click(object sender, EventArgs e)
	{
		if (Globals.lZoomMessages.Count > 0)
		{
			string text = string.Empty;
			for (int i = 0; i < Globals.lZoomMessages.Count; i++)
			{
				text += Globals.lZoomMessages[i].sMessage;
				if (i < Globals.lZoomMessages.Count - 1)
				{
					text += "\n\n";
				}
			}
			MessageBox.Show(text, "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}

	private void tsButton_Save_Click(object sender, EventArgs e)
	{
		commandFactory.GetCmdExportBCFFile(this).Execute();
	}

	/// <summary>
	/// Raises SelectionFromIssueChanged before zooming to the viewpoint of the double-clicked
	/// comment, and does neither when no comment is selected.
	/// </summary>
	private void ucIssueDetails_CommentDoubleClick(object sender, EventArgs e)
	{
		uint commentsSelectedCommentIndex = ucIssueDetails.CommentsSelectedCommentIndex;
		if (commentsSelectedCommentIndex != uint.MaxValue)
		{
			SelectionFromIssueChanged?.Invoke(sender, e);
			ZoomTo(_issueDataIssueIndex, commentsSelectedCommentIndex);
		}
	}

	/// <summary>
	/// Rebuilds the table rows for the given issues, then optionally updates the quick-edit
	/// control, re-sorts and refreshes the details. After that it reselects the issues and
	/// repaints. Reselection comes after sorting because sorting can move rows. An empty issue list
	/// does nothing.
	/// </summary>
	private void UpdateIssueUIAfterChanges(IList<BC_Issue> issues, IList<uint> issueIndices, bool updateActionButtons = false, bool sortIssues = false, bool refreshCommentsAndDetails = false, bool refreshIssueView = true)
	{
		List<BC_Issue> issueList = issues.ToList();
		List<uint> issueIndexList = issueIndices.ToList();
		if (issueList.Count != 0)
		{
			UpdateIssuesInDataTable(issueList, issueIndexList);
			if (updateActionButtons)
			{
				ucQuickEditIssues.Issues = issues;
			}
			if (sortIssues)
			{
				SortIssues();
			}
			if (refreshCommentsAndDetails)
			{
				ucIssueDetails.RefreshDetails();
			}
			SelectItemsByIssueIndices(issueIndexList);
			if (refreshIssueView)
			{
				RefreshIssueView();
			}
		}
	}

	/// <summary>
	/// Reads the selection from whichever view is active (tiles or list) and passes the status
	/// change to a command object.
	/// </summary>
	private void ucQuickEditIssues_ChangeIssueStatus(object sender, ChangeIssueStatusEventArgs e)
	{
		var issues = GetSelectedIssues(true);
		var issueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();
		var cmd = commandFactory.GetCmdChangeIssueStatus(this, issues, issueIndices, e.Status, e.AnalyticsEvent);
		cmd.Execute();
	}

	private void ucQuickEditIssues_ChangeIssueOwner(object sender, ChangeIssueOwnerEventArgs e)
	{
		var issues = GetSelectedIssues(true);
		var issueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();
		// The quick-assign event is recorded only for a real assignment, not when the owner is
		// being cleared.
		if (!e.Unassigned)
		{
			SharedAnalytics.TrackEvent("Issue management", "Quick assign to");
		}
		var cmd = commandFactory.GetCmdChangeIssueOwner(this, issues, issueIndices, e.OwnerIndex, e.Unassigned);
		cmd.Execute();
	}

	/// <summary>
	/// Does nothing when no issue is selected or the comment text is empty. With a snapshot, the
	/// image bytes are obtained once, using the current capture mode. Each selected issue then gets
	/// a new comment and viewpoint that share those same bytes. Without a snapshot, adding the text
	/// is delegated to ManageComment.AddCommentToIssues.
	/// </summary>
	private void ucQuickComment_AddQuickComment(object sender, AddQuickCommentEventArgs e)
	{
		var issues = GetSelectedIssues(true);
		if (issues.Count == 0 || e.Comment.Length == 0)
			return;

		var issueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();

		bool anyCommentsWereAdded = false;
		if (e.WithSnapshot)
		{
			string currentPicturePath = GetCurrentPicturePath();
			byte[] data = null;
			bool is2DView = false;
			bool takeSnapshot = false;

			try
			{
				switch (Globals.viewpointCaptureMode)
				{
					case ViewpointCaptureMode.OpenImage:
						// A cancelled browse gives an empty path; if reading it yields null, the
						// data check below ends the method without adding any comment.
						currentPicturePath = BrowseForImagePath();
						data = ManageComment.ReadImageFromFile(currentPicturePath);
						break;

					case ViewpointCaptureMode.CaptureOrPasteImage:
						if (!Clipboard.ContainsImage())
						{
							MessageBox.Show(Localization.GetText(Globals.TEXT_ERROR_PASTING_SNAPSHOT), sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
							return;
						}
						else
						{
							using (var image = Clipboard.GetImage())
							using (var memoryStream = new MemoryStream())
							{
								image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
								data = memoryStream.ToArray();
							}
						}

						break;

					// When no model is open, this branch leaves data null, so the method returns
					// below without adding any comment.
					case ViewpointCaptureMode.LinkObjects:
						if (App_Interface.hasModel)
						{
							string message = string.Empty;
							if (!OkToSetView(ref message, ref is2DView, true))
							{
								MessageBox.Show(message, sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
								return;
							}

							if (CreateSnapshot(currentPicturePath) && File.Exists(currentPicturePath + Globals.FILE_SNAPSHOT))
							{
								// The using declaration keeps the file stream open until the end
								// of this if block, which covers the decode and the re-encode.
								using var f = new FileStream(currentPicturePath + Globals.FILE_SNAPSHOT, FileMode.Open, FileAccess.Read);
								var snapshotImage = Image.FromStream(f);
								var memoryStream = new MemoryStream();
								snapshotImage.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png); 
								data = memoryStream.ToArray();
								memoryStream.Dispose();
								snapshotImage.Dispose();
								// takeSnapshot is set only on this path, so view state is written
								// into the new viewpoints only when the image came from the model
								// view.
								takeSnapshot = true;
							}
							else
							{
								MessageBox.Show(Localization.GetText(Globals.TEXT_ERROR_CREATING_SNAPSHOT), sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
								return;
							}
						}

						break;
				}
			}
			catch (Exception caughtEx) 
			{
				Globals.HandleException(caughtEx);
				MessageBox.Show(Localization.GetText(Globals.TEXT_ERROR_CREATING_SNAPSHOT), sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				data = null;
			}

			if (data == null)
				return;
			
			// Each issue has its own try block, so a failure on one issue does not stop the
			// others. anyCommentsWereAdded becomes true if at least one issue succeeds.
			foreach (var issue in issues)
			{
				try
				{
					BC_Comment comment = issue.CreateComment();
					comment.SetText(e.Comment);
					BC_ViewPoint viewPoint = comment.CreateViewPointWithSortedComponents();
					if (App_Interface.hasModel && takeSnapshot)
						SetView(!is2DView, viewPoint, Globals.saveComponentColor);
					// Every new viewpoint gets the same byte array, and its length is passed as a
					// uint.
					viewPoint.GetSnapShot().SetImage(data, (uint)data.Length);
					anyCommentsWereAdded = true;
				}
				catch (Exception caughtEx)
				{
					Globals.HandleException(caughtEx);
				}
			}
		}
		else
		{
			if (ManageComment.AddCommentToIssues(issues, e.Comment))
				anyCommentsWereAdded = true;
		}

		// All follow-up steps run once for the whole batch: analytics, marking the issues changed,
		// then either an auto push or a local table update. When exactly one issue was commented,
		// the details pane switches to its comments page.
		if (anyCommentsWereAdded)
		{
			SharedAnalytics.TrackEvent("Issue comments", "Quick comment sent");
			MarkIssuesChanged(issues);
			if (IsAutoSyncActive())
			{
				ExecuteAutoPush(issues, issueIndices, false);
			}
			else
			{
				UpdateIssueUIAfterChanges(issues, issueIndices);
			}
			ucIssueDetails.ReloadIssueData();
			ucQuickComment.ClearComment();
			if (issues.Count == 1)
			{
				ucIssueDetails.ActivePage = UcIssueDetails.DetailPage.CommentsPage;
			}
		}
	}

	private void ucQuickComment_CameraDropDownClick(object sender, EventArgs e)
	{
		// The cloned context menu is built lazily from the capture split button's items the first
		// time it is opened.
		if (ctxMenu_VPCaptureViewpoint_QCClone.Items.Count == 0)
		{
			ctxMenu_VPCaptureViewpoint_QCClone.InitializeCloneMenu(tsSplitButton_VPCaptureViewpoint);
		}
		if (sender is Control control)
		{
			// The menu is placed at the sender control's bottom-left corner, so it opens just
			// below the camera button.
			ctxMenu_VPCaptureViewpoint_QCClone.Show(control, new System.Drawing.Point(0, control.Height));
		}
	}

	private void dgvComments_SelectionChanged(object sender, EventArgs e)
	{
		CommentSelection_Changed();
	}

	private void dgvComments_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Return)
		{
			ChangeComment(_issueDataIssueIndex);
		}
	}

	private void tsButton_VPBoundingBox_Click(object sender, EventArgs e)
	{
		SharedAnalytics.TrackEvent("Settings", "Create section box");
		// Holding Shift while clicking passes true to SetBoundingBox.
		App_Interface.SetBoundingBox(ModifierKeys == Keys.Shift);
	}

	private void tsButton_DeleteIssue_Click(object sender, EventArgs e)
	{
		SharedAnalytics.TrackEvent("Issue management", "Remove issue");

		DeleteIssue();
	}

	/// <summary>
	/// Checks that every selected issue can be removed before asking the user. If any cannot, or no
	/// active project is available, an error is shown and nothing is deleted.
	/// </summary>
	internal void DeleteIssue()
	{
		var issueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();
		var question = issueIndices.Count > 1 ? Localization.GetText(Globals.TEXT_DELETE_ISSUES_QUESTION) : Localization.GetText(Globals.TEXT_DELETE_ISSUE_QUESTION);
		// The flag starts false, so an exception during the check counts as "cannot delete".
		var canDeleteAllIssues = false;
		try
		{
			var project = Globals.mDataModel.GetActiveProject();
			canDeleteAllIssues = true;
			foreach (var issueIndex in issueIndices)
			{
				if (!project.CanRemoveIssueByIndex(issueIndex))
				{
					canDeleteAllIssues = false;
					break;
				}
			}
		}
		catch (Exception)
		{
			// Ignored: no project === no issues to remove.
		}

		if (!canDeleteAllIssues)
		{
			MessageBox.Show(Localization.GetText(Globals.ERROR_TEXT_COULD_NOT_DELETE_ISSUE), sMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return;
		}

		if (MessageBox.Show(question, sMessageBoxCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
		{
			// Deleting from the highest index down means each removal can only affect indices
			// above those still waiting. For example, for {2, 5}, 5 is removed before 2.
			issueIndices = issueIndices.OrderByDescending(i => i).ToList();
			foreach (var issueIndex in issueIndices)
			{
				// uint.MaxValue entries are skipped, and the loop stops at the first deletion that
				// fails; later issues are left in place.
				if (issueIndex != uint.MaxValue && !DeleteIssue(issueIndex)) break;
			}

			try
			{
				// After deletion the table is rebuilt and the first item is focused and selected,
				// because the old selection no longer exists.
				RegenerateIssueDataTable();
				SortIssues();
				FocusOnItemByItemIndex(0);
				SelectItemByItemIndex(0);
				RefreshIssueView();
				ShowIssueData(true);
			}
			catch (Exception ex)
			{
				Globals.HandleException(ex);
			}  
		}
	}

	/// <summary>
	/// Removes the comment selected in the details pane only when the issue exists, a comment is
	/// selected and the issue allows that comment to be removed. It then refreshes the selected
	/// issue rows and the buttons.
	/// </summary>
	private void DeleteComment()
	{
		BC_Issue issue = GetIssueByIssueIndex(_issueDataIssueIndex);
		if (issue != null)
		{
			uint commentsSelectedCommentIndex = ucIssueDetails.CommentsSelectedCommentIndex;
			uint selectedItemIndex = (uint)ucIssueDetails.CommentsSelectedItemIndex;
			if (commentsSelectedCommentIndex != uint.MaxValue && issue.CanRemoveCommentByIndex(commentsSelectedCommentIndex))
			{
				DeleteComment(commentsSelectedCommentIndex);
				UpdateIssueList(selectedOnly: true);
				SetButtonsForIssueData(_issueDataIssueIndex);
			}
		}
	}

	/// <summary>
	/// Updates either the selected issues or all visible issues in the table, then re-sorts. With
	/// selectedOnly set, it refocuses on the first selected issue index, so that mode requires at
	/// least one selected issue.
	/// </summary>
	private void UpdateIssueList(bool selectedOnly)
	{
		List<uint> issueIndices;
		List<BC_Issue> issuesToUpdate;
		if (selectedOnly)
		{
			issuesToUpdate = GetSelectedIssues(includeClosedIssues: true);
			issueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();
		}
		else
		{
			issuesToUpdate = GetAllVisibleIssues(includeClosedIssues: true);
			issueIndices = GetAllIssueIndices();
		}
		UpdateIssuesInDataTable(issuesToUpdate, issueIndices);
		SortIssues();
		if (selectedOnly)
		{
			uint issueIndex = issueIndices[0];
			FocusOnItemByIssueIndex(issueIndex, false);
			SelectItemByIssueIndex(issueIndex);
		}
	}

	/// <summary>
	/// Creates the filter view on first use. The current Globals filter values are copied into
	/// locals and passed by ref, so the dialog edits only the copies. Despite their names, the
	/// locals hold the new values after the dialog. Globals change only on OK, through
	/// ApplyIssueFilter; Cancel leaves everything as it was.
	/// </summary>
	private DialogResult OpenFilterDialog()
	{
		Globals.issueFilterView = Globals.issueFilterView ?? new IssueFilterView();
		var dialogResult = DialogResult.Cancel;
		bool oldHideInvisibleForAll = Globals.bHideInvisibleForAll;
		bool oldShowActive = Globals.bShowActive;
		bool oldShowResolved = Globals.bShowResolved;
		bool oldShowClosed = Globals.bShowClosed;
		bool oldShowToApprove = Globals.bShowToApprove;
		int oldFilterMilestoneIndex = Globals.iFilterMilestoneIndex;
		int oldFilterLabelIndex = Globals.iFilterLabelIndex;
		int oldFilterAreaIndex = Globals.iFilterAreaIndex;
		int oldTypeIndex = Globals.iFilterTypeIndex;
		int oldFilterCustom1Index = Globals.iFilterCustom1Index;
		int oldFilterCustom2Index = Globals.iFilterCustom2Index;
		string oldFilterAssignedToEmail = Globals.sFilterAssignedToEmail;
		string oldFilterCreatedByEmail = Globals.sFilterCreatedByEmail;
		string oldFilterApprovalEmail = Globals.sFilterApprovalEmail;
		int oldFilterPriorityIdx = Globals.iFilterPriorityIdx;
		OperatorType oldFilterPriorityOperator = Globals.filterPriorityOperator;
		int oldFilterDeadline = Globals.iFilterDeadline;
		OperatorType oldFilterDeadlineOperator = Globals.filterDeadlineOperator;

		// The user emails of the selected project are passed to the dialog.
		var projectUsers = Globals.GetUserEmailsById(Globals.mDataModel.GetProjectByIndex((uint)iSelectedProjectIndex));
		if (Globals.issueFilterView.ShowForm(iSelectedProjectIndex, Globals.mWS_Params.IsEnabled, projectUsers,
				ref oldHideInvisibleForAll, ref oldShowActive, ref oldShowResolved, ref oldShowClosed, ref oldShowToApprove, ref oldFilterMilestoneIndex, ref oldFilterLabelIndex, ref oldFilterAreaIndex, ref oldTypeIndex, ref oldFilterCustom1Index,
				ref oldFilterCustom2Index, ref oldFilterAssignedToEmail, ref oldFilterCreatedByEmail, ref oldFilterApprovalEmail,
				ref oldFilterPriorityIdx, ref oldFilterPriorityOperator, ref oldFilterDeadline, ref oldFilterDeadlineOperator) == DialogResult.OK)
		{
			dialogResult = DialogResult.OK;

			ApplyIssueFilter(oldHideInvisibleForAll, oldShowActive, oldShowResolved, oldShowClosed, oldShowToApprove, oldFilterMilestoneIndex, oldFilterLabelIndex, oldFilterAreaIndex, oldTypeIndex, oldFilterCustom1Index,
				oldFilterCustom2Index, oldFilterAssignedToEmail, oldFilterCreatedByEmail, oldFilterApprovalEmail,
				oldFilterPriorityIdx, oldFilterPriorityOperator, oldFilterDeadline, oldFilterDeadlineOperator);
		}
		return dialogResult;
	}

	/// <summary>
	/// Writes the filter into Globals and pauses auto pull. With the web service enabled, it also
	/// stores the filter in the MRU entry for this project and service. For a selected project it
	/// then sets the selection filter and refreshes the project. Finally it rebuilds and re-sorts
	/// the table, restoring focus and selection, and resumes auto pull.
	/// </summary>
	private void ApplyIssueFilter(
		bool hideInvisibleForAll,
		bool showActive,
		bool showResolved,
		bool showClosed,
		bool showToApprove,
		int milestoneIndex,
		int labelIndex,
		int areaIndex,
		int typeIndex,
		int custom1Index,
		int custom2Index,
		string assignedToGuid,
		string createdByGuid,
		string approvalGuid,
		int priorityIdx,
		OperatorType priorityOperator,
		int deadline,
		OperatorType deadlineOperator)
	{
		Globals.bHideInvisibleForAll = hideInvisibleForAll;
		Globals.bShowActive = showActive;
		Globals.bShowResolved = showResolved;
		Globals.bShowClosed = showClosed;
		Globals.bShowToApprove = showToApprove;
		Globals.iFilterMilestoneIndex = milestoneIndex;
		Globals.iFilterLabelIndex = labelIndex;
		Globals.iFilterAreaIndex = areaIndex;
		Globals.iFilterTypeIndex = typeIndex;
		Globals.iFilterCustom1Index = custom1Index;
		Globals.iFilterCustom2Index = custom2Index;
		Globals.sFilterAssignedToEmail = assignedToGuid;
		Globals.sFilterCreatedByEmail = createdByGuid;
		Globals.sFilterApprovalEmail = approvalGuid;
		Globals.iFilterPriorityIdx = priorityIdx;
		Globals.filterPriorityOperator = priorityOperator;
		Globals.iFilterDeadline = deadline;
		Globals.filterDeadlineOperator = deadlineOperator;

		// Auto pull stays suspended while the project is refreshed and the table rebuilt, and is
		// resumed near the end of this method.
		SuspendAutoPull(false);

		// Store issue selection filter
		if (Globals.mWS_Params.IsEnabled)
		{
			var projectGuid = string.Empty;
			try
			{
				projectGuid = Globals.mDataModel.GetProjectByIndex((uint)iSelectedProjectIndex).GetId();
			}
			catch (Exception caughtEx)
			{
				Globals.HandleException(caughtEx);
			}
			// An empty GUID, including one left empty when reading the project failed, skips the
			// MRU update.
			if (!String.IsNullOrEmpty(projectGuid))
			{
				// Update filter
				Globals.ProjectInfo projectInfo = default(Globals.ProjectInfo);
				for (int ix = 0; ix < Globals.MRUs_Project.Count; ix++)
				{
					projectInfo = Globals.MRUs_Project[ix];
					// The MRU entry must match both the project GUID and the current service URL,
					// so the same project on another service keeps its own filter.
					if (projectInfo.sProjectGuid == projectGuid &&
						projectInfo.sService == Globals.mWS_Params.WS_URL)
					{
						projectInfo.bHideInvisibleForAll = hideInvisibleForAll;
						projectInfo.bShowActive = showActive;
						projectInfo.bShowResolved = showResolved;
						projectInfo.bShowClosed = showClosed;
						projectInfo.bShowToApprove = showToApprove;
						projectInfo.iMilestoneFilterIndex = milestoneIndex;
						projectInfo.iLabelFilterIndex = labelIndex;
						projectInfo.iAreaFilterIndex = areaIndex;
						projectInfo.iTypeFilterIndex = typeIndex;
						projectInfo.iCustom1FilterIndex = custom1Index;
						projectInfo.iCustom2FilterIndex = custom2Index;
						projectInfo.sAssignedToFilterEmail = assignedToGuid;
						projectInfo.sCreatedByFilterEmail = createdByGuid;
						projectInfo.sApprovalFilterEmail = approvalGuid;
						projectInfo.iPriorityFilterIdx = priorityIdx;
						projectInfo.priorityFilterOperator = priorityOperator;
						// The favorite filter index is cleared here, matching the global reset to
						// -1 made after the refresh below.
						projectInfo.iFilterFavoriteIdx = -1;
						projectInfo.iDeadlineFilter = deadline;
						projectInfo.deadlineFilterOperator = deadlineOperator;

						// The changed entry is written back with remove-then-insert at the same
						// position, which keeps the MRU order unchanged. Only the first matching
						// entry is updated.
						Globals.MRUs_Project.RemoveAt(ix);
						Globals.MRUs_Project.Insert(ix, projectInfo);
						Globals.SaveSettings();
						break;
					}
				}
			}
		}
		// A negative project index means no project is selected, so the selection filter and the
		// refresh are skipped.
		if (iSelectedProjectIndex >= 0)
		{
			try
			{
				string filterAssignedByGuid = Globals.GetMyUserGuid(Globals.mDataModel.GetActiveProject(), Globals.mWS_Params.User_email);

				// The first argument is true only when the assigned-to filter equals the current
				// user's id, which requests the "assigned to me" selection.
				Globals.SetIssueSelectionFilter(filterAssignedByGuid == Globals.sFilterAssignedToEmail, Globals.bShowActive, Globals.bShowResolved, Globals.bShowClosed, Globals.bShowToApprove);

				Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				Globals.mDataModel.GetActiveProject().Refresh();
			}
			catch (Exception ex)
			{
				// When the exception message contains this marker, the connection-error text is
				// shown; any other failure shows the generic refresh error.
				MessageBox.Show(ex.Message.Contains("BC_Exception: 2 ")
					? Localization.GetText(Globals.TEXT_REFRESH_ERROR_CONN)
					: Localization.GetText(Globals.TEXT_REFRESH_ERROR), "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		// The cursor is reset on every path, including when the refresh was skipped or failed.
		Cursor.Current = System.Windows.Forms.Cursors.Default;


		Load_MRUsProject();
		Globals.iFilterFavoriteIdx = -1;

		// The selection and the focused issue are captured before the table is regenerated,
		// because the rebuild discards them.
		var issueIndices = Globals._isTileView ? GetSelectedIssueIndicesFromTileView() : GetSelectedIssueIndicesFromListView();
		var focusedIssueIndex = GetFocusedIssueIndex();
		RegenerateIssueDataTable();
		SortIssues();
		FocusOnItemByIssueIndex(focusedIssueIndex, true);
		RefreshIssueView();
		ResumeAutoPull();
		// If none of the previously selected issues passes the new filter, the first row is
		// selected instead, so the details pane always has an issue to show.
		if (AnyIssueInList(issueIndices))
		{
			SelectItemsByIssueIndices(issueIndices);
		}
		else
		{
			SelectItemByItemIndex(0);
		}

		ShowIssueData(true);
	}
}
