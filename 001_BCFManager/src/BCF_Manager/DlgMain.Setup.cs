/*
 * Sets up the main BCF issue manager control. The constructor wraps SetupForm in a
 * setup-in-progress flag. SetupForm configures analytics, toolbars, DPI-scaled icons, the
 * viewpoint zoom and capture menus, the shared data model, host callbacks and the issue grid, then
 * creates an empty offline project and shows either the list view or the tile view. The auto-sync
 * helpers run push and pull commands only when the session is online, auto-sync is enabled
 * globally and robot mode is off, and they share one AutoSyncState with the command factory. The
 * fields declared here hold the virtual-mode index maps, the thumbnail cache, column layout hints
 * and column persistence rules. SetupForm creates the data model before it discards it, sets its
 * timestamp format and creates the offline project, so those steps depend on their order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;
using System.IO.Compression;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Interop;
using System.Text.RegularExpressions;
using RevitCommandExecutor;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Brush = System.Drawing.Brush;
using System.Data;
using System.Runtime.InteropServices; // 5.7.6.2
using BCF_Manager.ControlExtension;

namespace BCF_Manager
{
    public partial class DlgMain : UserControl
    {
        //5.7.1.14
        Label lblProgress = new Label();
        /// <summary>
        /// SetupForm passes this label and this progress bar to App_Interface as the progress label
        /// and progress bar, so long-running actions report progress through these two controls.
        /// </summary>
        ProgressBar pbVisibleComponents = new ProgressBar();

        /// <summary>
        /// Initializes a new instance of the <see cref="DlgMain"/> class.
        /// </summary>
        /// <param name="language">Specific language code representing the language to use in the UI.</param>
        /// <param name="path">Specific project folder path, call usually sent from Revit plugin using Argument Ribbon meaning path of target Share&Coordinate folder.</param>
        /// <remarks>
        /// The language code should be as described in https://msdn.microsoft.com/en-us/library/ee825488.aspx.
        /// If the language is not supported, the default language will be used.
        /// </remarks>
        public DlgMain(string language = "", string path = "")
        {
            // Stores this control in _instance before any other setup runs, so code reached from
            // SetProcessDPIAware, InitializeComponent or SetupForm that reads _instance already
            // finds it.
            _instance = this;
            // 5.7.6.2.2
            SetProcessDPIAware();

            // #C[3425310] - Put back to default
            Font = System.Drawing.SystemFonts.DefaultFont;
            //

            InitializeComponent();

            // #A[3218626]
            mSetupFormInProgress = true;

            // SetupForm runs while mSetupFormInProgress is true, so handlers fired by its property
            // changes can tell that initialization is still under way. An exception escaping
            // SetupForm leaves the constructor with the flag still set.
            SetupForm(language, path);

            // The flag is cleared only after SetupForm returns normally.
            mSetupFormInProgress = false;

            // Loads the two login assemblies by file name through LoadDllFromFolder, after the
            // form and its data model are fully set up.
            LoadDllFromFolder("JaltaTra.Login.CLR.dll");
            LoadDllFromFolder("JaltaTra.Login.Webview.dll");
        }

        /// <summary>
        /// All three conditions must hold: the session is online, auto-sync is switched on
        /// globally, and robot mode is not active. If any one fails, both automatic push and
        /// automatic pull are skipped.
        /// </summary>
        private bool IsAutoSyncActive()
        {
            return IsOnline() && Globals.isAutoSyncEnabled && !_robotModeActive; //currently not supported for robot commands
        }

        /// <summary>
        /// Does nothing when auto-sync is inactive. Otherwise it asks the factory for a push
        /// command that receives this control, the shared autoSyncState, the issues, their indices
        /// and isIssueAdd unchanged, and executes it right away.
        /// </summary>
        private void ExecuteAutoPush(IList<BC_Issue> issues, IList<uint> issueIndices, bool isIssueAdd)
        {
            if (!IsAutoSyncActive())
            {
                return;
            }

            ICommand cmd = commandFactory.GetCmdAutoSyncPush(this, autoSyncState, issues, issueIndices, isIssueAdd);
            cmd.Execute();
        }

        /// <summary>
        /// Mirrors ExecuteAutoPush for pulling. It uses the same activity check and the same shared
        /// autoSyncState, but takes no add flag.
        /// </summary>
        private void ExecuteAutoPull(IList<BC_Issue> issues, IList<uint> issueIndices)
        {
            if (!IsAutoSyncActive())
            {
                return;
            }

            ICommand cmd = commandFactory.GetCmdAutoSyncPull(this, autoSyncState, issues, issueIndices);
            cmd.Execute();
        }

        /// <summary>
        /// Marks pulling as suspended in the shared state and forgets the remembered last
        /// selection. With clearIssueInfoUI set, it also empties the issue panels so they show no
        /// stale issue while pulls are paused.
        /// </summary>
        private void SuspendAutoPull(bool clearIssueInfoUI)
        {
            autoSyncState.AutoSyncPullSuspended = true;
            autoSyncState.ResetLastSelection();

            if (clearIssueInfoUI)
            {
                //clear panel1
                ucIssuesTitle.Issues = null;
                ucIssueDetails.Issues = null;
                ucQuickEditIssues.Issues = null;
                // The quick comment control is disabled rather than given an empty issue list.
                ucQuickComment.Enabled = false;
                ucSelectNotifiedUsers.Issues = null;

                //clear panel3
                ucQuickIssueInfo.Issue = null;
                // The quick info panel is cleared and then disabled, so it cannot be edited until
                // an issue is assigned again.
                ucQuickIssueInfo.Enabled = false;
            }
        }

        /// <summary>
        /// Only clears the suspended flag. It neither restores the forgotten selection nor starts a
        /// pull itself.
        /// </summary>
        private void ResumeAutoPull()
        {
            autoSyncState.AutoSyncPullSuspended = false;
        }

        ///<summary>
        /// Sets up the analytics
        /// <para>Params: None</para>
        ///</summary>
        static void InitAnalytics()
        {
            // The third argument is the negation of the allow-tracking setting, so analytics are
            // set up disabled whenever statistics tracking is not allowed.
            string runningApp = Globals.runningApp;
            string ApplicationPrefixApplication = Globals.sApplicationPrefixApplication;
            SharedAnalytics.SetupAnalytics(runningApp, ApplicationPrefixApplication, !Globals.bAllowStatisticsTracking);
        }

        /// <summary>
        /// The mapping is inverted: true sets bMandatoryStarCloserToLabel to false, and false sets
        /// it to true.
        /// </summary>
        public void SetMandatoryStarSpacing(bool space) // 6.4.1.8
        {
            if (space)
                Globals.bMandatoryStarCloserToLabel = false;
            else
                Globals.bMandatoryStarCloserToLabel = true;
        }

        private void DlgMain_Load(object sender, EventArgs e)
        {
            // Send a "BCF manager Start" event to Amplitude Analytics
            if (Globals.bAllowStatisticsTracking)
            {
                // The start-session event is sent only when statistics tracking is allowed. It
                // carries the application name and the host version taken from App_Interface.
                AmplitudeAnalyticsClient.SendStartSession(App_Interface.GetApplicationName(), App_Interface.GetHostApplicationVersion());
            }
        }

        /// <summary>
        /// Sets the up form.
        /// </summary>
        /// <param name="language">Specific language code representing the language to use in the UI.</param>
        /// <param name="path">Specific project folder path, call usually sent from Revit plugin using Argument Ribbon meaning path of target Share&Coordinate folder.</param>
        /// The language code should be as described in https://msdn.microsoft.com/en-us/library/ee825488.aspx.
        /// If the language is not supported, the default language will be used.
        private void SetupForm(string language = "", string path = "")
        {
            // #I[3480717]
            InitAnalytics();
            // #Z[3480717]

            // Hide new version notification button
            tsButton_NewVersion.Visible = false;

            // Both the grid and the tile list allow several issues to be selected at once.
            dgvIssues.MultiSelect = true;
            lvIssueTiles.MultiSelect = true;

            //5.7.5.2 add idsbutton
            tsButton_ShowIDSPalette = new System.Windows.Forms.ToolStripButton();
            // The IDS palette button is built in code. Its Image is set here and replaced later by
            // the DPI icon setup, which lists it under the resource name IDS_Palette_Button.
            this.tsButton_ShowIDSPalette.AccessibleName = "tsButton_ShowIDSPalette";
            this.tsButton_ShowIDSPalette.AutoSize = false;
            this.tsButton_ShowIDSPalette.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsButton_ShowIDSPalette.Image = global::BCF_Manager.BcfManagerResources.Resources.IDS_Palette_Button_16;
            this.tsButton_ShowIDSPalette.Name = "tsButton_ShowIDSPalette";
            this.tsButton_ShowIDSPalette.Padding = new System.Windows.Forms.Padding(4, 0, 3, 0);
            this.tsButton_ShowIDSPalette.Size = new System.Drawing.Size(32, 27);
            this.tsButton_ShowIDSPalette.Text = "";
            this.tsButton_ShowIDSPalette.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_SHOW_IDS_SPECIFICATIONS_PALETTE);
            // Clicking the button runs tsButton_ShowIDSPalette_Click, which asks the command
            // factory for the palette command.
            this.tsButton_ShowIDSPalette.Click += tsButton_ShowIDSPalette_Click;

            tsButton_ShowIDSPalette.Visible = true;
            // Inserts the button right after the publish split button. If that button were not in
            // tsMain, IndexOf would return -1 and the button would be inserted at index 0.
            tsMain.Items.Insert(tsMain.Items.IndexOf(tsSplitButton_Publish) + 1, this.tsButton_ShowIDSPalette);

            // The default user name is checked before the captions are translated and before the
            // data model is created.
            Globals.CheckDefaultUsername();
            TranslateCaptions();
            // Fixed RGB colors for the issue status states active, due, to approve, resolved and
            // closed.
            colIssueStatusActive = Color.FromArgb(76, 75, 75);
            colIssueStatusDue = Color.FromArgb(244, 111, 93);
            colIssueStatusToApprove = Color.FromArgb(113, 63, 234);
            colIssueStatusResolved = Color.FromArgb(0, 197, 229);
            colIssueStatusClosed = Color.FromArgb(204, 202, 200);
            // Double buffering is turned on for the tile list, the grid and the detail controls so
            // that repainting them flickers less. The tile size is applied right after the tile
            // list is buffered.
            DlgMain.SetDoubleBuffered(lvIssueTiles, true);
            SetSelectedTileSize();

            DlgMain.SetDoubleBuffered(dgvIssues, true);
            DlgMain.SetDoubleBuffered(ucIssueDetails, true);
            DlgMain.SetDoubleBuffered(ucQuickEditIssues, true);
            DlgMain.SetDoubleBuffered(ucQuickComment, true);

            // The issue details control gets separate selection colors for the active and the
            // non-active state, taken from the shared selection color values.
            ucIssueDetails.SelectionBackColor = ColorSelected.Color;
            ucIssueDetails.SelectionForeColor = ColorSelectedText;
            ucIssueDetails.SelectionBackColorNonActive = ColorSelectedNonActive.Color;
            ucIssueDetails.SelectionForeColorNonActive = ColorSelectedTextNonActive;

            // Fix problem with Revit crashing on missing images
            // when selecting export file dialog
            #region SetErrorMode

            try
            {
                // Reads the current Windows error mode and adds SEM_FAILCRITICALERRORS only when
                // it is missing, keeping all other bits. Any failure goes to
                // Globals.HandleException and setup continues.
                ErrorModes mode = NativeMethods.GetErrorMode();
                if ((mode & ErrorModes.SEM_FAILCRITICALERRORS) != ErrorModes.SEM_FAILCRITICALERRORS)
                {
                    NativeMethods.SetErrorMode(mode | ErrorModes.SEM_FAILCRITICALERRORS);
                }
            }
            catch (Exception exc)
            {
                Globals.HandleException(exc);
            }

            #endregion

            // recalculate sizes based on font scaling
            float resizeScale = IconHelper.GetResizeScale();
            // Scales the grid heights by the font scale factor and truncates the result. For
            // example, a row of 22 at a scale of 1.25 gives 27.5, which becomes 27.
            dgvIssues.RowTemplate.Height = (int)(dgvIssues.RowTemplate.Height * resizeScale);
            dgvIssues.ColumnHeadersHeight = (int)(dgvIssues.ColumnHeadersHeight * resizeScale);

            // set correct icon sizes
            int iconSize = IconHelper.GetSmallIconSize();
            // All three tool strips use the same small icon size from IconHelper as their image
            // scaling size.
            tsMain.ImageScalingSize = new Size(iconSize, iconSize);
            tsFilterBar.ImageScalingSize = new Size(iconSize, iconSize);
            tsViewpointManagement.ImageScalingSize = new Size(iconSize, iconSize);

            // set up icons
            var buttons = new[] {
                                new IconToolStripButton(tsButton_NewOfflineProject, "Icon_New"),
                                new IconToolStripButton(tsButton_Save, "Icon_Save"),
                                new IconToolStripButton(tsButton_NewVersion, "Icon_UpdateAvailable"),
                                new IconToolStripButton(tsButton_Large, "Icon_ArrowRight"),
                                new IconToolStripButton(tsButton_Small, "Icon_ArrowDown"),
                                new IconToolStripButton(tsButton_ImportIssues, "Icon_Import"),
                                new IconToolStripButton(tsButton_EditIssue, "Icon_Edit"),
                                new IconToolStripButton(tsButton_AddIssue, "Icon_Add"),
                                new IconToolStripButton(tsButton_DeleteIssue, "Icon_Remove"),
                                new IconToolStripButton(tsButton_VPViewpointInfo, "Icon_InfoViewpoint"),
                                new IconToolStripButton(tsButton_VPLargeView, "Icon_LargeImage"),
                                new IconToolStripButton(tsButton_VPEditImage, "Icon_Edit"),
                                new IconToolStripButton(tsButton_VPMakeDefault, "Icon_OverrideIssueVP"),
                                new IconToolStripButton(tsButton_VPDelete, "Icon_Delete"),
                                new IconToolStripButton(tsButton_VPBoundingBox, "Icon_Boundingbox"),      // 5.7.1.8  
                                new IconToolStripButton(tsButton_VPZoomMessage, "Icon_Error"),      // 5.7.1.8  
                                new IconToolStripButton(tsButton_ShowIDSPalette, "IDS_Palette_Button"),
                                };
            // The split buttons, drop-down buttons and menu items are paired with icon resource
            // names in the same way as the plain buttons.
            var splitButtons = new[] {
                                    new IconToolStripSplitButton(tsSplitButton_Open, "Icon_Open"),
                                    new IconToolStripSplitButton(tsSplitButton_Connect, "Icon_BC"), //  5.7.5.2 replaced icon
                                    new IconToolStripSplitButton(tsSplitButton_Publish, "Icon_Refresh2"),
                                    new IconToolStripSplitButton(tsSplitButton_VPZoomTo, "Icon_ZoomTo"),
                                    new IconToolStripSplitButton(tsSplitButton_VPCaptureViewpoint, "Icon_Camera"),
                                };  
            var dropDownButtons = new[] {
                                        new IconToolStripDropDownButton(tsDropDownButton_View, "Icon_ListView"),
                                        new IconToolStripDropDownButton(tsDropDownButton_Filter, "Icon_Filter"),
                                        new IconToolStripDropDownButton(tsDropDownButton_Misc, "Icon_Misc"),
                                    };
            var menuItems = new[]  {
                                    new IconToolStripMenuItem(tsMenuItemFilter, "Icon_Filter"),
                                    new IconToolStripMenuItem(tsMenuItemFavoritesRed, "Favorites_R"),
                                    new IconToolStripMenuItem(tsMenuItemFavoritesYellow, "Favorites_Y"),
                                    new IconToolStripMenuItem(tsMenuItemFavoritesGreen, "Favorites_G"),
                                    new IconToolStripMenuItem(tsMenuItem_View_List, "Icon_ListView"),
                                    new IconToolStripMenuItem(tsMenuItem_View_Tile_Small, "Icon_TileView_Small"),
                                    new IconToolStripMenuItem(tsMenuItem_View_Tile_Medium, "Icon_TileView_Medium"),
                                    new IconToolStripMenuItem(tsMenuItem_View_Tile_Large, "Icon_TileView_Large"),
                                    new IconToolStripMenuItem(tsDropDownButton_Misc_Settings, "Icon_Settings"),
                                    new IconToolStripMenuItem(tsDropDownButton_Misc_Info, "Icon_Info"),
                                    new IconToolStripMenuItem(tsDropDownButton_Misc_Help, "Icon_Help"),
                                };
            // Each group goes to its own IconHelper routine, which assigns DPI-appropriate images
            // by resource name.
            IconHelper.SetupDpiToolStripIcons(buttons);
            IconHelper.SetupDpiToolStripSplitIcons(splitButtons);
            IconHelper.SetupDpiToolStripDropDownIcons(dropDownButtons);
            IconHelper.SetupDpiToolStripMenuItems(menuItems);

            // The tool strip image list is initialized here, before the publish drop-down below
            // points at ilToolStripImages.
            InitializeToolStripImages();

            //#[3196253]
            tsDropDownButton_Filter.Enabled = false;
            // These controls start disabled because no issue data or viewpoint is loaded yet.
            tsButton_VPLargeView.Enabled = false;
            tsButton_VPViewpointInfo.Enabled = false;
            tsButton_VPMakeDefault.Enabled = false;

            // Set tsMain ToolStrip Render
            tsMain.Renderer = new toolstripArrowRenderer();

            // Set tsViewpointManagement ToolStrip Render
            tsViewpointManagement.Renderer = new tsViewpointManagementRenderer();

            // scale toolstrips according to windows dpi settings
            scaleToolstrip(ref tsMain);
            // Both tool strips are scaled for the Windows DPI setting after their renderers are
            // assigned.
            scaleToolstrip(ref tsViewpointManagement);
            // The issue list view is set up before the column context menu is built for the grid.
            SetupIssueListView();

            // Issue column customization context menu
            PrepareIssueGridColumnContextMenu();

            // set correct image scaling size for the Connect context menu
            tsSplitButton_Publish.DropDown.ImageScalingSize = this.ilToolStripImages.ImageSize;
            // UpdateAutoSyncMenuItem picks image 0 or image 1 from this list, so the list must be
            // assigned first.
            tsSplitButton_Publish.DropDown.ImageList = this.ilToolStripImages;
            UpdateAutoSyncMenuItem();

            // Set up smartZoom, Capture viewpoint and snapshot button
            tsMenu_VPSmartZoom.Visible = true;
            // The three zoom items form one radio group. The switch checks the item that matches
            // the saved Globals.zoomToMode, and any other value leaves no item checked.
            tsSplitButton_VPZoomTo.InitializeRadioGroup("ZoomTo", tsMenu_VPSmartZoom, tsMenu_VPFullZoom, tsMenu_VPQuickZoom);

            switch (Globals.zoomToMode)
            {
                case ZoomToMode.FullZoom:
                    tsMenu_VPFullZoom.CheckMenuItem(true, true);
                    break;
                case ZoomToMode.QuickZoom:
                    tsMenu_VPQuickZoom.CheckMenuItem(true, true);
                    break;
                case ZoomToMode.SmartZoom:
                    tsMenu_VPSmartZoom.CheckMenuItem(true, true);
                    break;
            }

            // The handlers are attached after the saved mode has been checked, so setting the
            // initial check is not reported to tsVPZoomToToolStripMenuItem_CheckedChanged.
            tsMenu_VPFullZoom.AddItemCheckedChangedEventHandler(tsVPZoomToToolStripMenuItem_CheckedChanged);
            tsMenu_VPQuickZoom.AddItemCheckedChangedEventHandler(tsVPZoomToToolStripMenuItem_CheckedChanged);
            tsMenu_VPSmartZoom.AddItemCheckedChangedEventHandler(tsVPZoomToToolStripMenuItem_CheckedChanged);

            // #A 3561712: Disable zoom to initial on loading
            tsSplitButton_VPZoomTo.Enabled = false;
            // The seven capture modes form one radio group. Save selections and save override
            // colors are separate check items that can be combined with any of these modes.
            tsSplitButton_VPCaptureViewpoint.InitializeRadioGroup("CaptureImage", tsMenu_VPOpenImage, tsMenu_VPCaptureOrPasteImage, tsMenu_VPSaveCameraPropertiesOnly, tsMenu_VPSaveAutoVisibleHidden, tsMenu_VPSaveVisible, tsMenu_VPSaveHidden, tsMenu_VPSaveSelected);
            tsSplitButton_VPCaptureViewpoint.InitializeCheckItems(tsMenu_VPSaveSelections, tsMenu_VPSaveOverrideColors);

            // #A 3217427
            tsMenu_VPSaveOverrideColors.Available = false;
            UpdateVPCaptureViewpointMenuState();
            // #A 3217427

            tsMenu_VPOpenImage.AddItemCheckedChangedEventHandler(tsVPCaptureMenuItem_CheckedChanged);
            tsMenu_VPCaptureOrPasteImage.AddItemCheckedChangedEventHandler(tsVPCaptureMenuItem_CheckedChanged);
            tsMenu_VPSaveCameraPropertiesOnly.AddItemCheckedChangedEventHandler(tsVPCaptureMenuItem_CheckedChanged);
            tsMenu_VPSaveAutoVisibleHidden.AddItemCheckedChangedEventHandler(tsVPCaptureMenuItem_CheckedChanged);
            tsMenu_VPSaveVisible.AddItemCheckedChangedEventHandler(tsVPCaptureMenuItem_CheckedChanged);
            tsMenu_VPSaveHidden.AddItemCheckedChangedEventHandler(tsVPCaptureMenuItem_CheckedChanged);
            tsMenu_VPSaveSelected.AddItemCheckedChangedEventHandler(tsVPCaptureMenuItem_CheckedChanged);
            tsMenu_VPSaveSelections.AddItemCheckedChangedEventHandler(tsVPCaptureMenuItem_CheckedChanged);


            //5.7.1.0
            Globals.mDataModel = BC_ProjectManager.GetInstance(
                App_Interface.GetToken(), Globals.GetAssemblyFileVersion(), App_Interface.GetApplicationClientId());
            // The data model is obtained with the token, file version and client ID from
            // App_Interface. It starts the query for the available add-on version here, and
            // CheckAddOnVersion later uses that result.
            Globals.mDataModel.StartGetAvailableAddOnVersion();

            // 5.4.1.1 set up class to show zommEndMessage
            App_Interface.SetShowZoomMessageDelegate(ShowZoomMessage);
            // Registers callbacks so the host side can show zoom end messages and add zoom
            // messages through this control.
            App_Interface.SetAddZoomMessageDelegate(AddZoomMessage);

            // #A[3198233]
            Globals.mDataModel.SetTimestampFormat(Globals.BC_TIMESTAMP_FORMAT_USER_LOCAL, "%DAY%-%MONTH%-%YEAR%T%HOUR%:%MIN%:%SEC%.000000+00.00");
            // #Z[3198233]

            dgvIssues.ColumnDisplayIndexChanged += dgvIssues_ColumnDisplayIndexChanged;
            // Column reorder, width and state changes in the grid are tracked so the column layout
            // can be saved per project.
            dgvIssues.ColumnWidthChanged += dgvIssues_ColumnWidthChanged;
            // #A[4638621]
            dgvIssues.ColumnStateChanged += dgvIssues_ColumnStateChanged;
            // #Z[4638621]

            // variables and controls for long actions like pushing issues to the server
            // when SaveOnExit = true is called, the message loop should still continue to be active
            App_Interface.SetSaveOnExiteDelegate(SaveOnExitDelegate);
            // The progress label and progress bar created as fields are handed to App_Interface,
            // together with the save-on-exit delegate, so long actions can keep reporting
            // progress.
            App_Interface.SetProgressLabel(lblProgress); // #M[5.7.1.14]
            App_Interface.SetProgressBar(pbVisibleComponents); // #M[5.7.1.15]

            // In virtual mode the grid requests its cell values on demand. It relies on the index
            // dictionaries and range fields declared below.
            dgvIssues.VirtualMode = true;

            // The starting size is recorded before any resizing below.
            iInitialDialogWidth = Width;
            iInitialDialogHeight = Height;

            // The double-click-to-zoom tooltips are set only when the host has a model, because
            // zooming needs one.
            if (App_Interface.hasModel)
            {
                ToolTip1.SetToolTip(dgvIssues, PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_DOUBLECLICK_TO_ZOOM_TO));
                ucIssueDetails.SetCommentsToolTip(ToolTip1, PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_DOUBLECLICK_TO_ZOOM_TO));
            }

            tsButton_VPLargeView.ToolTipText = PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_ZOOM_SNAPSHOT);

            logoPrivivex.Visible = true;
            tsButton_VPLargeView.Visible = true;
            tsButton_VPViewpointInfo.Visible = true;
            tsButton_VPMakeDefault.Visible = true;
            // The bounding box button and the import button depend on host capability flags in
            // App_Interface. The zoom message button starts hidden.
            tsButton_VPBoundingBox.Visible = App_Interface.hasButtonBoundingBox;
            tsButton_VPZoomMessage.Visible = false;
            if (!App_Interface.hasButtonImportIssues)
                tsButton_ImportIssues.Visible = false;

            // When the min and max buttons are hidden, the Misc drop-down takes the Small button's
            // margin so the toolbar spacing stays the same.
            if (!App_Interface.hasButtonMinMax)
            {
                tsButton_Large.Visible = false;
                tsButton_Small.Visible = false;
                tsDropDownButton_Misc.Margin = tsButton_Small.Margin;
            }

            // The minimum scroll width is 240 scaled by resizeScale, so 300 at a scale of 1.25.
            // The minimum height is the control height, reduced by MIN_HEIGHT_DECREASE_AMOUNT when
            // the host asks for a shorter issue list.
            this.AutoScrollMinSize = new Size((int)(240 * resizeScale), App_Interface.bShorterIssuelist ? base.Height - MIN_HEIGHT_DECREASE_AMOUNT : base.Height);
            splitContainer1.Panel2MinSize = (int)(splitContainer1.Panel2MinSize * resizeScale);
            splitContainer1.Panel1MinSize = (int)(splitContainer1.Panel1MinSize * resizeScale);

            // check if the splitter distance can correctly be applied
            float canApplySplitter = ((splitContainer1.Height * resizeScale) - splitContainer1.Panel2MinSize);

            // if it can, apply it
            if (canApplySplitter >= splitContainer1.Panel1MinSize)
            {
                // The candidate splitter distance is the container height times the scale minus
                // the scaled Panel2MinSize. For example, 600 × 1.25 − 100 = 650 is used if it is
                // at least Panel1MinSize, and otherwise Panel1MinSize is used.
                splitContainer1.SplitterDistance = (Int32)canApplySplitter;

            }
            // if it cannot, set the splitterdistance to its minimum
            else
            {
                splitContainer1.SplitterDistance = splitContainer1.Panel1MinSize;
            }

            // The row height is set again from the font height plus 6, which replaces the scaled
            // template height set earlier.
            dgvIssues.RowTemplate.Height = dgvIssues.Font.Height + 6;

            Globals.sMinimizedState = "0";

            SetDialogSizeButtons();

            sMessageBoxCaption = "JaltaTra BCF Manager";

            // Discarding the data model and setting iSelectedProjectIndex to -1 means that no
            // project is selected before the offline project is created.
            Globals.mDataModel.Discard();
            iSelectedProjectIndex = -1;

            // The web service starts disabled. UpdateSelectNotifiedUserState keeps the notified
            // users control disabled while this flag is false.
            Globals.mWS_Params.IsEnabled = false;
            Globals.ApplyProxySettings();

            //#C[3425310]
            lblProjectTitle.TextChanged += new System.EventHandler(this.OnProjectTitleTextChanged);
            // #A[3189185]
            lblProjectTitle.Text = string.Empty;
            // The title is cleared only after OnProjectTitleTextChanged is attached, so that
            // handler may run for the empty title. Its tooltip is cleared as well.
            ToolTip1.SetToolTip(lblProjectTitle, string.Empty);
            // #Z[3189185]

            Load_MRUs();
            // The recently used files and recently used projects are loaded before the add-on
            // version check and the column setup.
            Load_MRUsProject();

            CheckAddOnVersion();

            Initialize_DatagridviewsColumns();
            // The header height is fitted after the columns exist.
            dgvIssues.AutoResizeColumnHeadersHeight();

            //#A[3154276]
            try
            {
                // Creates the offline project without save-on-exit, refreshes the view, disables
                // the issue buttons and applies the column customization for the active project.
                // Any exception goes to Globals.HandleException and setup continues.
                CreateOfflineProject(saveOnExit: false);
                RefreshIssueView(true);
                DisableButtonsForIssueData();

                //#I[3445232]
                InitializeIssueColumnCustomization(GetActiveProject());
                //#Z[3445232]
            }
            catch (Exception exc)
            {
                Globals.HandleException(exc);
            }

            // Restores the saved view mode. The stored integer tile size is cast to TileViewSize.
            if (Globals._isTileView)
                ShowIssueTileView((TileViewSize)Globals.iTileSize);
            else
                ShowIssueListView();
            // Issue control events are wired on the first panel, and the issues section is then
            // made active.
            AddEventsToIssueControls(splitContainer1.Panel1);
            SetActiveSection(ActiveSection.IssuesSection, true);
        }
        /// <summary>
        /// The factory may return null, in which case the click does nothing.
        /// </summary>
        private void tsButton_ShowIDSPalette_Click(object sender, EventArgs e)
        {
	    	ICommand cmd = commandFactory.GetCmdShowRevitIDSPalette();
            if (cmd != null)
                cmd.Execute();
        }
        /// <summary>
        /// A value of -1 in these range fields means no virtual row range or displayed row has been
        /// recorded yet.
        /// </summary>
        private int _virtualStartIndex = -1;
        private int _virtualEndIndex = -1;
        private int _lastIssueInRange = -1;
        private int _firstIssueInRange = -1;
        private int _firstDisplayedScrollingRowIndex = -1;
        IssueLastUsedValues lastUsedValues = new IssueLastUsedValues();

        //#[3212540]
        private string _filterText = string.Empty;
        /// <summary>
        /// uint.MaxValue means there is no pending issue to jump to.
        /// </summary>
        private uint _issueIndexToJumpTo = uint.MaxValue;
        /// <summary>
        /// Tile thumbnails are cached by an integer key, so repainting does not rebuild them.
        /// </summary>
        Dictionary<Int32, Image> tileThumbnailCache = new Dictionary<Int32, Image>();

        private void tb_DiscardAndReload_Click(object sender, EventArgs e)
        {
            DiscardAndReloadIssues();
        }

        private System.Data.DataTable dataTable = new System.Data.DataTable();

        #region Start datagridview

        /// <summary>
        /// These two dictionaries are inverse maps between view item indices and issue indices. Any
        /// update to one must be made to the other, or lookups will disagree.
        /// </summary>
        private Dictionary<int, uint> _dictItemIndexToIssueIndex = new Dictionary<int, uint>();
        private Dictionary<uint, int> _dictIssueIndexToItemIndex = new Dictionary<uint, int>();

        #endregion

        /// <summary>
        /// Switching auto-sync is done by a factory command that receives this control.
        /// </summary>
        private void tsMenuItem_AutoSync_Click(object sender, EventArgs e)
        {
            ICommand cmd = commandFactory.GetCmdSwitchAutoSyncOnOff(this);
            cmd.Execute();
        }

        private void UpdateAutoSyncMenuItem()
        {
            // Image 0 shows auto-sync switched on, and image 1 shows it switched off.
            tsMenuItem_AutoSync.ImageIndex = Globals.isAutoSyncEnabled ? 0 : 1;
        }

        public void UpdateSelectNotifiedUserState(bool enabled)
        {
            // Notified users can be selected only when the caller enables the control, the web
            // service is enabled and auto-sync is off.
            ucSelectNotifiedUsers.Enabled = enabled
                && Globals.mWS_Params.IsEnabled
                && !Globals.isAutoSyncEnabled;
        }

        /// <summary>
        /// Sets the splitter distance directly, without the minimum-size check that SetupForm
        /// applies.
        /// </summary>
        public void SplitterDistance(int splitterDistance)
        {
            splitContainer1.SplitterDistance = splitterDistance;
        }

        /// <summary>
        /// A single AutoSyncState instance is shared by the push and pull commands and by
        /// SuspendAutoPull and ResumeAutoPull.
        /// </summary>
        private AutoSyncState autoSyncState = new AutoSyncState();
        private CommandFactory commandFactory = new CommandFactory();

        #region issueListDataGridView


        #region Issue Field Layout

        /// <summary>
        /// Maps grid column names to BC field IDs for twelve columns. Columns such as number or
        /// modified date have no entry and so no field ID.
        /// </summary>
        private IDictionary<string, BC_FieldId> issueColumnToBCFieldMap = new Dictionary<string, BC_FieldId>()
        {
            { Globals.ISSUE_COLUMNNAME_TITLE, BC_FieldId.fieldIdTitle}, 
            { Globals.ISSUE_COLUMNNAME_STATUS, BC_FieldId.fieldIdStatus},
            { Globals.ISSUE_COLUMNNAME_AREA, BC_FieldId.fieldIdArea},
            { Globals.ISSUE_COLUMNNAME_TYPE, BC_FieldId.fieldIdType},
            { Globals.ISSUE_COLUMNNAME_LABELS, BC_FieldId.fieldIdLabels},
            { Globals.ISSUE_COLUMNNAME_MILESTONE, BC_FieldId.fieldIdMilestone},
            { Globals.ISSUE_COLUMNNAME_DEADLINE, BC_FieldId.fieldIdDeadline},
            { Globals.ISSUE_COLUMNNAME_PRIORITY, BC_FieldId.fieldIdPriority},
            { Globals.ISSUE_COLUMNNAME_VISIBLEFOR, BC_FieldId.fieldIdVisibility},
            { Globals.ISSUE_COLUMNNAME_APPROVAL, BC_FieldId.fieldIdApprovers},
            { Globals.ISSUE_COLUMNNAME_CUSTOMSELECT1, BC_FieldId.fieldIdCustomSelect1},
            { Globals.ISSUE_COLUMNNAME_CUSTOMSELECT2, BC_FieldId.fieldIdCustomSelect2},
        };
        #endregion

        #region Sorting

        /// <summary>
        /// Issue grid column names that must not be persisted in application settings.
        /// </summary>
        private HashSet<string> issueColumnsNotPersist = new HashSet<string>()
        {
            //#[3212540]
            "issueSortDate",
            "issueSortNr",
            Globals.ISSUE_COLUMNNAME_INDEX,
            "issueSortFavorites",
            Globals.ISSUE_SORT_COLUMNNAME_DEADLINE,
        };

        #endregion


        /// <summary>
        /// The column state starts out tied to the offline project's UUID until another project
        /// becomes active.
        /// </summary>
        private string mIssueGridColumnStateCurrentProject = PersistentSettingsStorage.OFFLINE_PROJECT_UUID;

        /// <summary>
        /// Handles user saving a model without saving changed done in our Add-In
        /// </summary>
        private Dictionary<string, BC_Issue> publishIssueProblems = new Dictionary<string, BC_Issue>();

        // Helper var used to temporarily store the anchor values of controls on the screen we are currently navigating from
        private Dictionary<string, AnchorStyles> tmpAnchorStorage = new Dictionary<string, AnchorStyles>();

        //#[4638621]
        SuspendCounter dgvIssues_SelectionChangedSuspend = new SuspendCounter();

        /// <summary>
        /// -1 means no cache item has been recorded yet.
        /// </summary>
        int firstCacheItem = -1;
        int iMarginHorizontal = 2;
        int iMarginVertical = 8;
        /// <summary>
        /// The Graphics object comes from a new Label and is kept for drawing ellipses.
        /// </summary>
        System.Drawing.Graphics ellipseGraphics = new Label().CreateGraphics(); //#[3213210]

        /// <summary>
        /// Layout hints per column, looked up without regard to case. Growable marks columns that
        /// may take extra width, and CellOptimalChars gives the preferred width in characters, for
        /// example 35 for the title and 3 for the favorites column.
        /// </summary>
        private readonly IDictionary<string, DataGridViewColumnLayoutInfo> IssueGridColumnLayoutInfo = new Dictionary<string, DataGridViewColumnLayoutInfo>(StringComparer.InvariantCultureIgnoreCase)
        {
            { Globals.ISSUE_COLUMNNAME_TITLE,       new DataGridViewColumnLayoutInfo() { Growable = true,   CellOptimalChars = 35  } },
            { Globals.ISSUE_COLUMNNAME_TOPUBLISH,   new DataGridViewColumnLayoutInfo() { Growable = false,  CellOptimalChars = 3   } },
            { Globals.ISSUE_COLUMNNAME_NR,          new DataGridViewColumnLayoutInfo() { Growable = false,  CellOptimalChars = 6   } },
            { Globals.ISSUE_COLUMNNAME_MODIFIEDON,  new DataGridViewColumnLayoutInfo() { Growable = false,  CellOptimalChars = 11  } },
            { Globals.ISSUE_COLUMNNAME_ASSIGNEDTO,  new DataGridViewColumnLayoutInfo() { Growable = true,   CellOptimalChars = 17  } },
            { Globals.ISSUE_COLUMNNAME_AREA,        new DataGridViewColumnLayoutInfo() { Growable = true,   CellOptimalChars = 10  } },
            //#[3212540]
            { Globals.ISSUE_COLUMNNAME_STATUS,      new DataGridViewColumnLayoutInfo() { Growable = false,  CellOptimalChars = 10  } }, // #G[3198651:Issue color vs. Issue status color]
            { Globals.ISSUE_COLUMNNAME_AUTHOR,      new DataGridViewColumnLayoutInfo() { Growable = true,   CellOptimalChars = 17  } },
            { Globals.ISSUE_COLUMNNAME_FAVORITES,   new DataGridViewColumnLayoutInfo() { Growable = false,  CellOptimalChars = 3   } },
            { Globals.ISSUE_COLUMNNAME_TYPE,        new DataGridViewColumnLayoutInfo() { Growable = true,   CellOptimalChars = 8   } },
            { Globals.ISSUE_COLUMNNAME_LABELS,      new DataGridViewColumnLayoutInfo() { Growable = true,   CellOptimalChars = 16  } },
            { Globals.ISSUE_COLUMNNAME_MILESTONE,   new DataGridViewColumnLayoutInfo() { Growable = true,   CellOptimalChars = 17  } },
            { Globals.ISSUE_COLUMNNAME_DEADLINE,    new DataGridViewColumnLayoutInfo() { Growable = false,  CellOptimalChars = 10  } },
            { Globals.ISSUE_COLUMNNAME_PRIORITY,    new DataGridViewColumnLayoutInfo() { Growable = false,  CellOptimalChars = 10  } },
            { Globals.ISSUE_COLUMNNAME_VISIBLEFOR,  new DataGridViewColumnLayoutInfo() { Growable = true,   CellOptimalChars = 17  } },
            { Globals.ISSUE_COLUMNNAME_APPROVAL,    new DataGridViewColumnLayoutInfo() { Growable = true,   CellOptimalChars = 17  } },
            { Globals.ISSUE_COLUMNNAME_CUSTOMSELECT1,   new DataGridViewColumnLayoutInfo() { Growable = true,   CellOptimalChars = 17  } },
            { Globals.ISSUE_COLUMNNAME_CUSTOMSELECT2,   new DataGridViewColumnLayoutInfo() { Growable = true,   CellOptimalChars = 17  } },
        };


        /// <summary>
        /// Adding issues starts out allowed.
        /// </summary>
        bool addIssueEnabled = true;

        #endregion

    }
}
