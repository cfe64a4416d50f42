namespace BCF_Manager
{
	public partial class DlgMain
	{
		/// <summary>
		/// Container of the components created in InitializeComponent.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ToolTip ToolTip1;
		private System.Windows.Forms.OpenFileDialog openPngDialog;
		private System.Windows.Forms.ToolStrip tsMain;
		private ToolStripEx tsFilterBar;
		private System.Windows.Forms.ToolStripButton tsButton_NewOfflineProject;
		private System.Windows.Forms.ToolStripSplitButton tsSplitButton_Open;
		private System.Windows.Forms.ToolStripButton tsButton_Save;
		private System.Windows.Forms.ToolStripSeparator tsSeparator1;
		private System.Windows.Forms.ToolStripSplitButton tsSplitButton_Connect;
		private System.Windows.Forms.ToolStripSplitButton tsSplitButton_Publish;
		private System.Windows.Forms.ToolStripSeparator tsSeparator_AutoSync;
		private System.Windows.Forms.ToolStripMenuItem tsMenuItem_AutoSync;
		private System.Windows.Forms.ToolStripMenuItem tsmi_DiscardAndReloadProject;
		private System.Windows.Forms.ToolStripButton tsButton_Large;
		private System.Windows.Forms.ToolStripButton tsButton_Small;
		private System.Windows.Forms.ToolStripDropDownButton tsDropDownButton_Misc;
		private System.Windows.Forms.ToolStripMenuItem tsDropDownButton_Misc_Settings;
		private System.Windows.Forms.ToolStripSeparator tsMiscSeparator1;
		private System.Windows.Forms.ToolStripMenuItem tsDropDownButton_Misc_Info;
		private System.Windows.Forms.ToolStripMenuItem tsDropDownButton_Misc_Help;
		private System.Windows.Forms.ToolStripTextBox tsTextBox_DisplayFilter;
		private System.Windows.Forms.ToolStripDropDownButton tsDropDownButton_Filter;
		private System.Windows.Forms.ToolStripMenuItem tsMenuItemFilter;
		private System.Windows.Forms.ToolStripMenuItem tsMenuItemFavoritesRed;
		private System.Windows.Forms.ToolStripMenuItem tsMenuItemFavoritesYellow;
		private System.Windows.Forms.ToolStripMenuItem tsMenuItemFavoritesGreen;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem tsMenuItemResetFilter;
		private System.Windows.Forms.ToolStripDropDownButton tsDropDownButton_View;
		private System.Windows.Forms.ToolStripMenuItem tsMenuItem_View_List;
		private System.Windows.Forms.ToolStripMenuItem tsMenuItem_View_Tile_Small;
		private System.Windows.Forms.ToolStripMenuItem tsMenuItem_View_Tile_Medium;
		private System.Windows.Forms.ToolStripMenuItem tsMenuItem_View_Tile_Large;
		private System.Windows.Forms.ToolStripButton tsButton_NewVersion;
		private SplitPanelContainer splitContainer1;
		private System.Windows.Forms.Panel panelTopHalf;
		private System.Windows.Forms.Panel panelMiddleSectionHeader;
		private System.Windows.Forms.Label lblFilterInfo;
		private System.Windows.Forms.Label lblToolbarLine;
		private System.Windows.Forms.Label lblProjectTitle;
		private System.Windows.Forms.Label lblProjectOnlineStatus;
		private System.Windows.Forms.Panel panelIssuesBorder;
		private System.Windows.Forms.ListView lvIssueTiles;
		private System.Windows.Forms.DataGridView dgvIssues;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueNr;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueModifiedOn;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueTitle;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueAssignedTo;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueStatus;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueAuthor;
		private System.Windows.Forms.DataGridViewImageColumn issueFavorites;
		private System.Windows.Forms.DataGridViewImageColumn issueToPublish;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueAreaColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueTypeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueLabelsColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueMilestoneColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueDeadlineColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn issuePriorityColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueVisibleForColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueApprovalColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueCustomSelect1Column;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueCustomSelect2Column;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueSortDate;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueSortNr;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueIndex;
		private System.Windows.Forms.DataGridViewTextBoxColumn issueSortFavorites;
		private System.Windows.Forms.ContextMenuStrip ctxIssueGridColumnSelect;
		private System.Windows.Forms.ImageList ilToolStripImages;
		private System.Windows.Forms.ToolStripSeparator tsSeparator_ColumnContextBottom;
		private System.Windows.Forms.ToolStripMenuItem tsMenuItem_ColumnContextReset;
		private System.Windows.Forms.ToolStripMenuItem tsMenuItem_ColumnContextResize;
		private System.Windows.Forms.Panel panelBottomHalf;
		private System.Windows.Forms.PictureBox logoPrivivex;
		private System.Windows.Forms.ToolStripButton tsButton_DeleteIssue;
		private System.Windows.Forms.ToolStripButton tsButton_AddIssue;
		private System.Windows.Forms.ToolStripButton tsButton_EditIssue;
		private System.Windows.Forms.ToolStripButton tsButton_ImportIssues;
		private System.Windows.Forms.PictureBox pbCommentTile;
		private System.Windows.Forms.PictureBox pbIssueTile;
		private System.Windows.Forms.ToolStrip tsViewpointManagement;
		private System.Windows.Forms.ToolStripButton tsButton_VPViewpointInfo;
		private System.Windows.Forms.ToolStripSplitButton tsSplitButton_VPZoomTo;
		private System.Windows.Forms.ToolStripMenuItem tsMenu_VPSmartZoom;
		private System.Windows.Forms.ToolStripMenuItem tsMenu_VPFullZoom;
		private System.Windows.Forms.ToolStripMenuItem tsMenu_VPQuickZoom;
		private System.Windows.Forms.ToolStripButton tsButton_VPEditImage;
		private System.Windows.Forms.ToolStripButton tsButton_VPMakeDefault;
		private System.Windows.Forms.ToolStripSplitButton tsSplitButton_VPCaptureViewpoint;
		private System.Windows.Forms.ContextMenuStrip ctxMenu_VPCaptureViewpoint_QCClone;
		private System.Windows.Forms.ToolStripButton tsButton_VPLargeView;
		private System.Windows.Forms.ToolStripButton tsButton_VPDelete;
		private System.Windows.Forms.ToolStripButton tsButton_VPBoundingBox;
		private System.Windows.Forms.ToolStripButton tsButton_VPZoomMessage;
		private System.Windows.Forms.ToolStripSeparator tsSeparator_VPSeparator1;
		private System.Windows.Forms.ToolStripSeparator tsSeparator_VPSeparator2;
		private System.Windows.Forms.ToolStripMenuItem tsMenu_VPCaptureOrPasteImage;
		private System.Windows.Forms.ToolStripMenuItem tsMenu_VPOpenImage;
		private System.Windows.Forms.ToolStripMenuItem tsMenu_VPSaveCameraPropertiesOnly;
		private System.Windows.Forms.ToolStripMenuItem tsMenu_VPSaveAutoVisibleHidden;
		private System.Windows.Forms.ToolStripMenuItem tsMenu_VPSaveVisible;
		private System.Windows.Forms.ToolStripMenuItem tsMenu_VPSaveHidden;
		private System.Windows.Forms.ToolStripMenuItem tsMenu_VPSaveSelected;
		private System.Windows.Forms.ToolStripSeparator tsSeparator_VP1;
		private System.Windows.Forms.ToolStripMenuItem tsMenu_VPSaveSelections;
		private System.Windows.Forms.ToolStripMenuItem tsMenu_VPSaveOverrideColors;
		private System.Windows.Forms.Panel panelCommentsBorder;
		private System.Windows.Forms.ProgressBar pbIssuePublish;
		private UcIssueDetails ucIssueDetails;
		private UcQuickEditIssues ucQuickEditIssues;
		private UcIssuesTitle ucIssuesTitle;
		private UcQuickComment ucQuickComment;
		private UcQuickIssueInfo ucQuickIssueInfo;
		private UcEditComment ucEditComment;
		private UcSelectNotifiedUsers ucSelectNotifiedUsers;
		private System.Windows.Forms.Label lblMiddleSectionBottomLine;
	}
}
