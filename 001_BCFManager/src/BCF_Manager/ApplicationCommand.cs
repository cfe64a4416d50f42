using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Windows;
using BCF_Manager.Composition;
using BCF_Manager.Revit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;

namespace BCF_Manager
{
    /// <summary>
    /// Entry point of the add-in. Registers the dockable panes and follows the document events.
    /// When statistics tracking is allowed, start and end sessions measure how long the tool is alive.
    /// </summary>
    public class ApplicationCommand : IExternalApplication, IDockablePaneProvider, IFrameworkElementCreator
    {
        #region Global variables

		/// <summary>
		/// Initial sizing of the IDS palette.
		/// </summary>
		private static Autodesk.Revit.DB.Rectangle IDSPaletteFloatingRect = new Autodesk.Revit.DB.Rectangle(32, 32, 288, 288);

        /// <summary>
        /// Set only when Revit asks for the palette content; null until the IDS palette is first
        /// created.
        /// </summary>
        private static IDSPaletteView _idspaletteView;

        /// <summary>
        /// True iff we are currently handling DockableFrameVisibilityChanged event.
        /// </summary>
        private bool _inDockableFrameVisibilityChanged;

		/// <summary>
		/// Fired when the active selection changes. The sender is 'this'.
		/// </summary>
		public static event EventHandler<SelectionChangedEventArgs> SelectionChanged;
		#endregion

		public static IDSPaletteView IDSPaletteView => _idspaletteView;

        /// <summary>
        /// Returns the unique identifier of the BCF Manager dockable pane
        /// </summary>
		public DockablePaneId BCFManagerPaneId => new DockablePaneId(DockConstants.Id);

		/// <summary>
		/// Returns the unique identifier of the IDS Palette dockable pane
		/// </summary>
		public DockablePaneId IDSPalettePaneId => new DockablePaneId(DockConstants.IDSPaletteId);

		/// <summary>
		/// Called when Revit has finished initializing and is ready to accept external calls from the API
		/// </summary>
		/// <param name="sender">The event sender (i.e. the application)</param>
		/// <param name="e">Event arguments</param>
		private void OnApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
        {
            // The Application is only reachable from the sender, so the UIApplication is built
            // from it when the document events have not set one yet.
            var application = sender as Autodesk.Revit.ApplicationServices.Application;
            if (App_Interface.m_uiApp == null)
            {
                App_Interface.m_uiApp = new UIApplication(application);
            }

            ///subscribe to the PropertyChanged event on the RibbonTab where Id == "Modify" -there should only be one, but checking for null first is safest
            Autodesk.Windows.RibbonTab modifyTab = ComponentManager.Ribbon.Tabs.FirstOrDefault(rtb => rtb.Id.Equals("Modify"));
            // The ribbon tab title changes when the selection changes, so its PropertyChanged
            // serves as a selection-change signal.
            if (modifyTab != null)
            {
                modifyTab.PropertyChanged += OnModifyTabPropertyChangedEvent;
            }

            // Subscribed here because m_uiApp is only guaranteed to exist after initialization.
            App_Interface.m_uiApp.DockableFrameVisibilityChanged += ApplicationOnDockableFrameVisibilityChanged;

            /// unsubscribe this handler to avoid future calls into it
            application.ApplicationInitialized -= OnApplicationInitialized;
        }

        private void OnModifyTabPropertyChangedEvent(object sender, PropertyChangedEventArgs e)
        {
            // Only ribbon tabs are handled; other senders are ignored.
            if (!(sender is RibbonTab theRibbonTab))
            {
                return;
            }

            /// check to see if the changed property is "Title"
            if (!string.Equals(e.PropertyName, "Title", StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }

			// Errors while reading the selection are swallowed; a null result then becomes an
			// empty set below.
			ISet<ElementId> elementIds = null;
			bool noDocIsOpen = true;
			try
			{
				/// this code needs DB.Document in which to execute, so check if there is a DB.Document possible
				noDocIsOpen = App_Interface.m_uiApp.ActiveUIDocument == null;
				// If we are in the context menu, GetElementIds is empty
				elementIds = App_Interface.m_uiApp.ActiveUIDocument?.Selection.GetElementIds().ToHashSet();
			}
			catch { }

			// Listeners are only notified while a document is open, and always get a non-null set,
			// possibly empty.
			if (!noDocIsOpen)
			{
				elementIds = elementIds ?? new HashSet<ElementId>();
				SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(elementIds));
			}
		}

        /// <summary>
        /// Called when Revit starts
        /// </summary>
        /// <param name="application">The Autodesk Revit application object</param>
        /// <returns>Indicates if the external application completes its work successfully.</returns>
        public Result OnStartup(UIControlledApplication application)
        {
            // Handlers are registered at startup, but work needing a UIApplication is deferred to
            // ApplicationInitialized.
            App_Interface.RevitMainWindowHandle = application.MainWindowHandle;
            application.ControlledApplication.ApplicationInitialized += OnApplicationInitialized;
            
            var commandContainer = CommandContainer.Instance();
            if (commandContainer.Valid)
            {
                commandContainer.BuildRibbon(application);
            }

            // Registering a pane id twice would fail, so each pane is registered only when absent.
            if (!DockablePane.PaneIsRegistered(BCFManagerPaneId))
            {
                var paneState = new DockablePaneState
                {
                    DockPosition = DockPosition.Right
                };
                var control = new Dock();
                application.RegisterDockablePane(BCFManagerPaneId.Guid, "JaltaTra BCF Manager", control, paneState, true);
            }

            if (!DockablePane.PaneIsRegistered(IDSPalettePaneId))
            {
                // This class supplies the palette content through SetupDockablePane and
                // CreateFrameworkElement.
                application.RegisterDockablePane(IDSPalettePaneId, "JaltaTra IDS specifications palette", this);
            }

            // External events let the palette's toggle and filter run inside a valid Revit API
            // context.
            App_Interface.ToggleIDSPaletteEvent = ExternalEvent.Create(new ToggleIDSPaletteEventHandler());
            App_Interface.FilterByElementSelectionEvent = ExternalEvent.Create(new FilterByElementSelectionEventHandler());

            DlgMain.Instance.Connected += OnProjectConnected;
            DlgMain.Instance.Disconnected += OnProjectDisconnected;

            // The handler and its event are stored together so callers can raise the event and
            // reach its handler.
            var handler = new RequestHandler();
            var ex_event = ExternalEvent.Create(handler);
            App_Interface.m_Handler = handler;
            App_Interface.m_ExEvent = ex_event;

            // These document events keep the component lists in step with open, saved, closed and
            // edited documents.
            application.ControlledApplication.DocumentCreated += DocumentCreated;
            application.ControlledApplication.DocumentOpened += DocumentOpened;
            application.ControlledApplication.DocumentClosing += DocumentClosing;
            application.ControlledApplication.DocumentChanged += DocumentChanged;
            application.ControlledApplication.DocumentSavedAs += DocumentSavedAs;
            PersistentStorageMgr.OnStartup(application);

            return Result.Succeeded;
        }

        public void SetupDockablePane(DockablePaneProviderData data)
        {
            // KeepAlive keeps the palette usable while an editor command is active.
            data.EditorInteraction.InteractionType = EditorInteractionType.KeepAlive;
            // Minimum size equals the floating rectangle, 288 - 32 = 256 in both directions.
            data.InitialState.MinimumHeight = IDSPaletteFloatingRect.Bottom - IDSPaletteFloatingRect.Top;
            data.InitialState.MinimumWidth = IDSPaletteFloatingRect.Right - IDSPaletteFloatingRect.Left;
            data.InitialState.SetFloatingRectangle(IDSPaletteFloatingRect);
            data.InitialState.DockPosition = DockPosition.Tabbed;
            // The palette opens as a tab behind the BCF Manager pane.
            data.InitialState.TabBehind = BCFManagerPaneId;
            data.FrameworkElementCreator = this;
        }

        public System.Windows.FrameworkElement CreateFrameworkElement()
        {
            // The view is kept in a static field so the external event handlers can reach its view
            // model.
            _idspaletteView = new IDSPaletteView();
            _idspaletteView.SetZoom(80);
            return _idspaletteView;
        }

        public void OnProjectConnected(object sender, EventArgs e)
        {
            HideIDSPaletteIfNecessary();
        }

        public void OnProjectDisconnected(object sender, EventArgs e)
        {
            HideIDSPaletteIfNecessary();
        }

        /// <summary>
        /// Called when visibility of a dockable frame is changed in the UI.
        /// </summary>
        private void ApplicationOnDockableFrameVisibilityChanged(object sender, Autodesk.Revit.UI.Events.DockableFrameVisibilityChangedEventArgs e)
        {
            // Hiding the palette raises this event again; the flag stops the handler from
            // re-entering itself.
            if (_inDockableFrameVisibilityChanged)
            {
                return;
            }
            _inDockableFrameVisibilityChanged = true;
            if (e.PaneId == BCFManagerPaneId && e.DockableFrameShown && Globals.bAllowStatisticsTracking)
            {
				// A start session is sent each time the BCF Manager pane is shown with statistics
				// allowed.
				AmplitudeAnalyticsClient.SendStartSession(App_Interface.GetApplicationName(), App_Interface.GetHostApplicationVersion());
			}
            // The palette may only stay visible while IDS is available.
            if (e.PaneId == IDSPalettePaneId && e.DockableFrameShown)
            {
                HideIDSPaletteIfNecessary();
            }
			_inDockableFrameVisibilityChanged = false;
        }

		/// <summary>
		/// Utility for getting the dockable pane of a Dockable Framework.
		/// </summary>
		/// <returns>The 'Dockable Pane'. Null if it does not exist.</returns>
		public static DockablePane GetDockablePane(Guid id)
        {
			try
			{
				// Returns null when no UIApplication exists yet or the pane is unknown.
				if (App_Interface.m_uiApp?.PaneExists(id, out var pane) ?? false)
				{
					return pane;
				}
			}
            catch (Exception e)
            {
				// A Revit error is reported to the user and the method then returns null.
				MessageBox.Show("Revit error: " + e.Message, "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
            return null;
		}

		/// <summary>
		/// Whether to close the IDS palette, if visible.
		/// </summary>
		private void HideIDSPaletteIfNecessary()
        {
            var idsPalette = GetDockablePane(IDSPalettePaneId.Guid);
            if (idsPalette == null)
            {
                return;
            }
			// The palette is hidden only when IDS is unavailable and it is currently shown.
			if (!Globals.IsIDSAvailable() && idsPalette.IsShown())
			{
				idsPalette.Hide();
			}  
        }

        #region Document handling

        /// <summary>
        /// SendStartSession needs the current document, understand which component are there.
        /// </summary>
        public void DocumentCreated(object sender, DocumentCreatedEventArgs e)
        {
            ConnectToUIapplication(e.Document);
            // Component lists are kept only for project documents, never for family documents.
            if(!e.Document.IsFamilyDocument)
                App_Interface.CreateComponentlist(e.Document);

            HideIDSPaletteIfNecessary();
            if (Globals.bAllowStatisticsTracking)
            {
                var dockablePane = GetDockablePane(BCFManagerPaneId.Guid);
                if (dockablePane != null && dockablePane.IsShown())
                {
                    AmplitudeAnalyticsClient.SendStartSession(App_Interface.GetApplicationName(), App_Interface.GetHostApplicationVersion());
                }
            }
        }
        /// <summary>
		/// SendStartSession needs the current document, understand which component are there. 
		/// </summary>
        public void DocumentOpened(object sender, DocumentOpenedEventArgs e)
        {
            Document document = e.Document;
            // Falls back to the active document when the event carries none.
            if (document == null && App_Interface.m_uiApp?.ActiveUIDocument != null)
            {
                document = App_Interface.m_uiApp.ActiveUIDocument.Document;
            }
            if (document != null)
            {
                ConnectToUIapplication(document);
                if(!document.IsFamilyDocument)
                    App_Interface.CreateComponentlist(document);
            }
            HideIDSPaletteIfNecessary();

            if (Globals.bAllowStatisticsTracking)
            {
                var dockablePane = GetDockablePane(BCFManagerPaneId.Guid);
                if (dockablePane != null && dockablePane.IsShown())
                {
                    AmplitudeAnalyticsClient.SendStartSession(App_Interface.GetApplicationName(), App_Interface.GetHostApplicationVersion());
                }
            }
        }
        /// <summary>
        /// A rename would leave the current component list stale.
        /// So we need to follow the renaming and track it.
        /// </summary>
		public void DocumentSavedAs(object sender, DocumentSavedAsEventArgs e)
        {
            // A null document is treated like a family document and ignored.
            if (e.Document?.IsFamilyDocument ?? true)
            {
                return;
            }
            ConnectToUIapplication(e.Document);
            // The original path is passed so the list kept under the old name can be moved to the
            // new one.
            ComponentLists.RenameComponentlist(e.Document, e.OriginalPath);
        }

        /// <summary>
        /// We remove components list to lower the memory print when a document is closed.
        /// </summary>
        public void DocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            // When the last open document closes, pending data is saved before its component list
            // goes.
            if(e.Document.Application.Documents.Size == 1)
            {
                App_Interface.SaveOnExit.Invoke();
            }

            if (e.Document?.IsFamilyDocument ?? true)
            {
                return;
            }
            App_Interface.RemoveComponentlist(e.Document);
        }
        #endregion

        #region Know when a component is added or deleted

        public void DocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            // A missing document is treated like a family document and skipped.
            if (e.GetDocument()?.IsFamilyDocument ?? true)
            {
                return;
            }
            ICollection<ElementId> added = e.GetAddedElementIds();
            ICollection<ElementId> deleted = e.GetDeletedElementIds();

            // Additions are applied before deletions, both against the same document.
            foreach (var id in added)
            {
                App_Interface.AddComponent(id, e.GetDocument());
            }
            foreach (var id in deleted)
            {
                App_Interface.DeleteComponent(id, e.GetDocument());
            }
        }
        #endregion

        /// <summary>
        /// Connect to the UIApplication
        /// </summary>
        /// <param name="doc">The revit document</param>
        private void ConnectToUIapplication(Document doc)
        {
            if (App_Interface.m_uiApp == null)
            {
                // Only the first document seen creates the UIApplication; later calls keep the
                // existing one.
                App_Interface.m_uiApp = new UIApplication(doc.Application);
            }
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            // Storage shutdown runs before the end session is sent and before analytics are torn
            // down.
            PersistentStorageMgr.OnShutdown(application);
            if (Globals.bAllowStatisticsTracking)
            {
                AmplitudeAnalyticsClient.SendEndSession(App_Interface.GetApplicationName(), App_Interface.GetHostApplicationVersion());
            }
            // Teardown runs even when statistics are off.
            SharedAnalytics.TeardownAnalytics();
            return Result.Succeeded;
        }
    }
}
