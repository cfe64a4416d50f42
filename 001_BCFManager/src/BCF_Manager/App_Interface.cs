/*
 * Connects issue viewpoints with the Revit API in both directions. SetView2D and SetView3D read
 * the active view's camera, zoom rectangle, clipping planes and visible or selected elements into
 * a BC_ViewPoint. ZoomTo2D and the ZoomTo3D path rebuild a named view from a stored viewpoint.
 * UI-side calls such as ZoomTo3D and SetBoundingBox only store their arguments in static fields
 * and raise an ExternalEvent; the handler later runs Handle_ZoomTo3D or Handle_SetBoundingBox
 * inside the API context, where Do_ZoomTo3D and Do_SetBoundingBox change the document through
 * Transactions. Element lookups go through a per-document component list mapping GUID strings to
 * ElementIds, and each lookup first blocks in WaitForComponentsToBeLoaded. All state is static and
 * shared, so m_uiApp must be set before any document call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.ApplicationServices;
using BCF_Manager.Revit;
using Microsoft.Win32;
using View = Autodesk.Revit.DB.View;

namespace BCF_Manager
{
    internal class App_Interface
    {
        /// <summary>
        /// Suffixes appended to the configured view name, so orthographic and perspective
        /// viewpoints end up in separate views. When Globals.sViewPostFix is not blank, a dot and
        /// that postfix follow the suffix.
        /// </summary>
        private static string VIEW_EXTENSION_ORTHOGRAPHIC = " Ortho";
        private static string VIEW_EXTENSION_PERSPECTIVE = " Pers";
        /// <summary>
        /// Baseline element count for smart zoom in Do_ZoomTo3D. It is scaled by installed physical
        /// memory before being compared with the number of entries in the document's component
        /// list.
        /// </summary>
        private static int iSmartVPBaselineThreshold = 6000;
        /// <summary>
        /// Factor between Revit lengths and viewpoint lengths. Positions are divided by it when
        /// written into a viewpoint and multiplied by it when read back; the orthographic scale and
        /// the section box padding use it as well.
        /// </summary>
        private static double dUnits = Globals.UnitsInMeters.FEET;

        /// <summary>
        /// Hand-off fields for the external event. ZoomTo3D fills them on the UI side and
        /// Handle_ZoomTo3D reads them later in the API context, so a second ZoomTo3D call before
        /// the event runs overwrites the first request.
        /// </summary>
        public static BC_ViewPoint m_vp;
        public static ZoomToMode m_bFullZoom;
        public static bool m_bOverrideProjectionMode;
        /// <summary>
        /// Must be assigned before ZoomTo3D or SetBoundingBox is called, as both use the handler
        /// and the event directly.
        /// </summary>
        public static RequestHandler m_Handler;
        public static ExternalEvent m_ExEvent;
        public static UIApplication m_uiApp;
        /// <summary>
        /// Last component list fetched by SetView3D or GetElementsToDisplay. It is reassigned on
        /// every such call instead of being kept per document.
        /// </summary>
        private static ComponentList COMPONENTLIST;
        public static bool hasModel = true;
        public static bool hasButtonBoundingBox = true;
        public static bool hasButtonQuickZoom = true;
        public static bool hasButtonToggleColor = false;
        public static bool hasButtonImportIssues = false;
        public static bool hasButtonMinMax = false;
        public static bool setSecurityProtocol = false;
        public static string importIssuesToolTip = "";
        public static bool bShorterIssuelist = false;
        /// <summary>
        /// Progress controls stored by SetProgressLabel and SetProgressBar and handed to
        /// ComponentLists.CreateComponentList when a list is built.
        /// </summary>
        private static System.Windows.Forms.Label _progressLabel;
        private static System.Windows.Forms.ProgressBar _progressBar;
        /// <summary>
        /// ShowZoomMessage is invoked directly in ZoomTo2D and Do_ZoomTo3D, so it has to be set
        /// through SetShowZoomMessageDelegate before those paths report a message.
        /// </summary>
        private static ShowZoomMessageDelegate ShowZoomMessage = null;
        private static AddZoomMessageDelegate AddZoomMessage = null;
        public static SaveOnExitDelegate SaveOnExit = null;
        /// <summary>
        /// Returned by GetApplicationMainWindowHandle; it stays IntPtr.Zero until a caller assigns
        /// it.
        /// </summary>
        public static IntPtr RevitMainWindowHandle = IntPtr.Zero;
        /// <summary>
        /// Crop box state of the previous orthographic manager view. Do_ZoomTo3D captures it when
        /// that view is found and restores it on an orthographic result. Because the fields are
        /// static, earlier values carry over when no such view exists.
        /// </summary>
        private static bool wasCropBoxActive = false;
        private static bool wasCropBoxVisible = false;
        public static ExternalEvent ToggleIDSPaletteEvent;
        public static ExternalEvent FilterByElementSelectionEvent;

        public delegate void AddZoomMessageDelegate(string message);
        public delegate void SaveOnExitDelegate();
        public delegate void ShowZoomMessageDelegate();

        public static void SetShowZoomMessageDelegate(ShowZoomMessageDelegate showZoomMessageDelegate)
        {
            ShowZoomMessage = showZoomMessageDelegate;
        }

        public static void SetAddZoomMessageDelegate(AddZoomMessageDelegate addZoomMessageDelegate)
        {
            AddZoomMessage = addZoomMessageDelegate;
        }

        /// <summary>
        /// Calling this without an argument, or with null, clears the delegate.
        /// </summary>
        public static void SetSaveOnExiteDelegate(SaveOnExitDelegate saveOnExitDelegate = null)
        {
            SaveOnExit = saveOnExitDelegate;
        }

        public static string VersionNeeded()
        {
            return "2026";
        }
        public static string GetToken()
        {
            return "00000000-0000-0000-0000-000000000000";
        }

        public static string GetRegistryValuePrefix()
        {
            return "Rvt26_";
        }

        public static string GetLanguageFilesPath()
        {
            // Folder of the executing assembly with a trailing backslash, so callers can append a
            // file name directly.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\";
        }

        public static string GetApplicationName()
        {
            return "Revit";
        }

        public static string GetHostApplicationVersion()
        {
            try
            {
                // Returns an empty string when m_uiApp or its Application is null, and also when
                // reading the version throws.
                return m_uiApp?.Application?.VersionNumber ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetApplicationClientId()
        {
            return "Rvt";
        }

        public static IntPtr GetApplicationMainWindowHandle()
        {
            return RevitMainWindowHandle;
        }

        /// <summary>
        /// Captures the active view into snapshotPath through RevitScreenCapture, passing the
        /// process main window, a window class string and the active view's title. An empty path
        /// returns false without trying. Any exception goes to Globals.HandleException and also
        /// yields false.
        /// </summary>
        public static bool CreateSnapshot(string snapshotPath)
        {
            var bSuccess = false;
            if (snapshotPath != string.Empty)
            {
                try
                {
                    var hRevitMainWindow = GetRevitHandle();
                    var documentTitle = GetDocumentTitle();
                    var screenCapture = new RevitScreenCapture(hRevitMainWindow, snapshotPath, "AfxFrameOrView140u", documentTitle);
                    bSuccess = screenCapture.CreateSnapshot(true, false);
                }
                catch (Exception ex)
                {
                    Globals.HandleException(ex);
                }
            }
            return bSuccess;
        }

        private static IntPtr GetRevitHandle()
        {
            // Main window of the current process, which for an add-in is the host application's
            // window.
            return Process.GetCurrentProcess().MainWindowHandle;
        }

        private static string GetDocumentTitle()
        {
            return m_uiApp.ActiveUIDocument.Document.ActiveView.Title;
        }

        /// <summary>
        /// Decides whether a viewpoint can be taken from the active view. 3D views are accepted
        /// with is2D false. Plans, elevations, sections, drafting, legend, detail, walkthrough and
        /// rendering views are accepted with is2D true. Sheets, schedules, reports, the browser,
        /// undefined and any unlisted type are refused with a message whose text resetView selects.
        /// Without an active UI document, document or view, the result is false with the
        /// invalid-active text.
        /// </summary>
        public static bool OkToSetView(ref string message, ref bool is2D, bool resetView = false)
        {
            message = "";
            var OkToSetView = false;
            is2D = false;
            if (m_uiApp != null && m_uiApp.ActiveUIDocument != null && m_uiApp.ActiveUIDocument.Document != null && m_uiApp.ActiveUIDocument.Document.ActiveView != null)
            {
                var vType = m_uiApp.ActiveUIDocument.Document.ActiveView.ViewType;
                if (vType == ViewType.ThreeD)
                {
                    OkToSetView = true;
                }
                else if (vType == ViewType.DrawingSheet || vType == ViewType.Report || vType == ViewType.Schedule || vType == ViewType.ProjectBrowser || vType == ViewType.Undefined)
                {
                    message = resetView ? PRIVIVEX.Localization.GetText(Globals.TEXT_NEW_TOPIC_ERROR2) : PRIVIVEX.Localization.GetText(Globals.TEXT_NEW_TOPIC_ERROR1);
                }
                else if (vType == ViewType.FloorPlan || vType == ViewType.CeilingPlan || vType == ViewType.Elevation || vType == ViewType.DraftingView || vType == ViewType.Legend ||
                    vType == ViewType.EngineeringPlan || vType == ViewType.AreaPlan || vType == ViewType.Section || vType == ViewType.Detail || vType == ViewType.Walkthrough || vType == ViewType.Rendering)
                {
                    is2D = true;
                    OkToSetView = true;
                }
                else
                {
                    message = resetView?PRIVIVEX.Localization.GetText(Globals.TEXT_NEW_TOPIC_ERROR2): PRIVIVEX.Localization.GetText(Globals.TEXT_NEW_TOPIC_ERROR1);
                }
            }
            else
            {
                message = PRIVIVEX.Localization.GetText(Globals.TEXT_NEW_TOPIC_INVALID_ACTIVE);
            }
            return OkToSetView;
        }

        /// <summary>
        /// Stores the active 2D view under the Drawing projection type: its name, the client tag
        /// REVIT, the numeric code from ViewType2Integer and the current zoom rectangle. Story and
        /// both IDs are always written as 0. ZoomTo2D later finds the view by this name and
        /// compares the stored code.
        /// </summary>
        public static void SetView2D(BC_ViewPoint viewpoint)
        {
            int iViewType;
            int iViewTemplate;
            ViewType2Integer(m_uiApp.ActiveUIDocument.ActiveView.ViewType, out iViewType, out iViewTemplate);
            var iViewTemplateType = 0;
            var iViewID1 = 0;
            var iViewID2 = 0;

            var uiProjectionType = viewpoint.GetProject().GetProjectionTypeIndex("Drawing");
            viewpoint.SetProjectionType(uiProjectionType);
            viewpoint.SetDrawingViewportViewName(m_uiApp.ActiveUIDocument.ActiveView.Name);
            viewpoint.SetDrawingViewportClient("REVIT");
            viewpoint.SetDrawingViewportViewType((uint)iViewType);
            viewpoint.SetDrawingViewportViewStory(iViewTemplateType);
            viewpoint.SetDrawingViewportViewID1((uint)iViewID1);
            viewpoint.SetDrawingViewportViewID2((uint)iViewID2);

            // GetZoomCorners yields two points; the first is stored as left-top and the second as
            // right-bottom, and only X and Y are kept.
            var ucorners = GetActiveUiView(m_uiApp.ActiveUIDocument).GetZoomCorners();
            viewpoint.SetDrawingViewportViewLeftTop(new BC_2DPoint(ucorners[0].X, ucorners[0].Y));
            viewpoint.SetDrawingViewportViewRightBottom(new BC_2DPoint(ucorners[1].X, ucorners[1].Y));
        }

        private static void GetBasePoints(ref XYZ projectBase, ref XYZ surveyBase)
        {
            projectBase = BasePoint.GetProjectBasePoint(m_uiApp.ActiveUIDocument.Document).Position;
            surveyBase = BasePoint.GetSurveyPoint(m_uiApp.ActiveUIDocument.Document).Position;
        }

        /// <summary>
        /// Point that non-shared viewpoints are measured from: the survey point in
        /// OriginalCoordinateBase mode and the project base point in every other mode. Callers in
        /// SharedCoordinateBase mode still fetch it but convert through the ProjectPosition
        /// instead.
        /// </summary>
        private static XYZ GetCoordinateBase()
        {
            var projectBase = new XYZ();
            var surveyBase = new XYZ();
            GetBasePoints(ref projectBase, ref surveyBase);

            if (ProjectSettings.ViewpointCreationMode == ViewpointCreationMode.OriginalCoordinateBase)
            {
                // the viewpoint is expressed in thesurveyBase
                return surveyBase;
            }
            else
            {
                return projectBase;
            }
        }

        /// <summary>
        /// Fills the viewpoint from the active view, which is cast to View3D, so the caller must
        /// have confirmed a 3D view, for example with OkToSetView. Camera, clipping planes and
        /// components are written in that order. The result is true whether or not components were
        /// saved.
        /// </summary>
        public static bool SetView3D(BC_ViewPoint viewpoint)
        {
            const double FIELD_OF_VIEW = 60;
            double ORTH_SCALE = 1;

            var view3d = (View3D)m_uiApp.ActiveUIDocument.Document.ActiveView;

            var orientation = view3d.GetOrientation();
            var zoomCorners = GetActiveUiView(m_uiApp.ActiveUIDocument).GetZoomCorners();
            var leftTop = zoomCorners[0];
            var rightBottom = zoomCorners[1];

            var viewPoint_WorldPos = orientation.EyePosition;
            var forwardDir = orientation.ForwardDirection;
            var upVector = orientation.UpDirection;

            // The eye position read from the orientation is replaced here by the midpoint of the
            // two zoom corners, the center of what is on screen. The camera is pulled back from
            // this point further down.
            var x = (leftTop.X + rightBottom.X) / 2;
            var y = (leftTop.Y + rightBottom.Y) / 2;
            var z = (leftTop.Z + rightBottom.Z) / 2;
            viewPoint_WorldPos = new XYZ(x, y, z);

            var projectLocation = m_uiApp.ActiveUIDocument.Document.ActiveProjectLocation;
            var projectPosition = projectLocation.GetProjectPosition(new XYZ(0, 0, 0));

            var coordinateBase = GetCoordinateBase();

            // Shared mode converts the point with AddProjectBasePointToPoint, which rotates it
            // about Z by the project position angle and then adds the east-west, north-south and
            // elevation offsets. Directions are only rotated. Do_ZoomTo3D reverses this with the
            // Subtract helpers.
            if (ProjectSettings.ViewpointCreationMode == ViewpointCreationMode.SharedCoordinateBase)
            {
                var point = new BC_3DPoint(viewPoint_WorldPos.X, viewPoint_WorldPos.Y, viewPoint_WorldPos.Z);
                AddProjectBasePointToPoint(ref point, projectPosition);
				viewPoint_WorldPos = new XYZ(point.GetX(), point.GetY(), point.GetZ());
                
                var viewDir = new BC_3DPoint(forwardDir.X, forwardDir.Y, forwardDir.Z);
                AddProjectBasePointToDirection(ref viewDir, projectPosition.Angle);
                forwardDir = new XYZ(viewDir.GetX(), viewDir.GetY(), viewDir.GetZ());

                var viewUp = new BC_3DPoint(upVector.X, upVector.Y, upVector.Z);
                AddProjectBasePointToDirection(ref viewUp, projectPosition.Angle);
                upVector = new XYZ(viewUp.GetX(), viewUp.GetY(), viewUp.GetZ());
            }
            else
            {
                // Original mode rotates both the survey point and the camera by the survey
                // position's angle before subtracting, so the stored position is relative to the
                // survey point in the rotated frame. Project mode only subtracts the project base
                // point.
                if (ProjectSettings.ViewpointCreationMode == ViewpointCreationMode.OriginalCoordinateBase)
                {
                    var angle = projectLocation.GetProjectPosition(coordinateBase).Angle;
                    var rotation = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, XYZ.Zero);
                    
                    coordinateBase = rotation.OfPoint(coordinateBase);
                    viewPoint_WorldPos = rotation.OfPoint(viewPoint_WorldPos);
                    upVector = rotation.OfVector(upVector);
                    forwardDir = rotation.OfVector(forwardDir);
                   
                }

                viewPoint_WorldPos = viewPoint_WorldPos.Subtract(coordinateBase);

            }

            // Half the diagonal of the zoom rectangle. With a 60 degree field of view, the eye
            // must sit d = CntoScreen / tan(30°) behind the center for that half diagonal to fill
            // half the view angle. For CntoScreen 10, d is about 17.32.
            var CntoScreen = rightBottom.DistanceTo(leftTop)/2;
            
            const double h = 30; // half the field of view
            var d = CntoScreen / Math.Tan(h / 180 * Math.PI); // from geometry, tan(h) = CntoScreen/d

            // forwardDir must be unit length here; otherwise the pull-back below would move the
            // eye by d times its length instead of by d.
            forwardDir.Normalize();

            x = viewPoint_WorldPos.X;
            y = viewPoint_WorldPos.Y;
            z = viewPoint_WorldPos.Z;
			// Moves the eye backward along the view direction by d, from the screen center to the
			// camera position that Do_ZoomTo3D later uses directly.
			x -= d * forwardDir.X;
            y -= d * forwardDir.Y;
            z -= d * forwardDir.Z;
            viewPoint_WorldPos = new XYZ(x, y, z);


            // The projection type name chosen here is what Do_ZoomTo3D checks later. Orthogonal
            // there selects the orthogonal camera fields, and any other name selects the
            // perspective fields.
            if (view3d.IsPerspective)
            {
                var uiProjectionType = viewpoint.GetProject().GetProjectionTypeIndex("Perspective");
                viewpoint.SetProjectionType(uiProjectionType);

                // Position is divided by dUnits, while direction and up vector are written
                // unchanged. The field of view is always the fixed 60 degrees behind d above.
                viewpoint.SetPerspectiveCameraViewPoint(new BC_3DPoint(viewPoint_WorldPos.X / dUnits, viewPoint_WorldPos.Y / dUnits, viewPoint_WorldPos.Z / dUnits));
                viewpoint.SetPerspectiveCameraDirection(new BC_3DPoint(forwardDir.X, forwardDir.Y, forwardDir.Z));
                viewpoint.SetPerspectiveCameraUpVector(new BC_3DPoint(upVector.X, upVector.Y, upVector.Z));
                viewpoint.SetPerspectiveCameraFieldOfView(FIELD_OF_VIEW);
            }
            else
            {
                // View-to-world scale is half the zoom diagonal times the cosine of its angle to
                // the view's right direction, i.e. the half width of the visible area, divided by
                // dUnits. Example: a half diagonal of 10 at 60 degrees gives 10 × 0.5 = 5 before
                // dividing. Abs keeps the value positive for angles past 90 degrees.
                var dOrtohScreenRightTopDiff = leftTop.Subtract(rightBottom);
                ORTH_SCALE = leftTop.DistanceTo(rightBottom) / 2 
                    * Math.Cos(dOrtohScreenRightTopDiff.AngleTo(view3d.RightDirection))
                    / dUnits;
                ORTH_SCALE = System.Math.Abs(ORTH_SCALE);

                var uiProjectionType = viewpoint.GetProject().GetProjectionTypeIndex("Orthogonal");
                viewpoint.SetProjectionType(uiProjectionType);

                viewpoint.SetOrthogonalCameraViewPoint(new BC_3DPoint(viewPoint_WorldPos.X / dUnits, viewPoint_WorldPos.Y / dUnits, viewPoint_WorldPos.Z / dUnits));
                viewpoint.SetOrthogonalCameraDirection(new BC_3DPoint(forwardDir.X, forwardDir.Y, forwardDir.Z));
                viewpoint.SetOrthogonalCameraUpVector(new BC_3DPoint(upVector.X, upVector.Y, upVector.Z));
                viewpoint.SetOrthogonalCameraViewToWorldScale(ORTH_SCALE);
            }

            // Clipping planes are read in the same base as the camera. Shared mode uses the
            // project position. Otherwise the chosen base point is used, with the survey position
            // angle in original mode and angle 0 in project mode.
            if (ProjectSettings.ViewpointCreationMode == ViewpointCreationMode.SharedCoordinateBase)
            {
                ClippingPlanes.GetPlanesFromRevitProjectPosition(view3d, ref viewpoint, projectPosition);
            }
            else
            {
                var angle = 0.0;
                if (ProjectSettings.ViewpointCreationMode == ViewpointCreationMode.OriginalCoordinateBase)
                {
                    angle = projectLocation.GetProjectPosition(coordinateBase).Angle;
                }
                ClippingPlanes.GetPlanesFromRevit(view3d, ref viewpoint, coordinateBase, angle);
            }

            // Components are cleared here and again before writing, so the viewpoint holds only
            // what this call collects.
            viewpoint.RemoveAllComponents();
            var exts = new Dictionary<string, ComponentToSave>();

            var doc = m_uiApp.ActiveUIDocument.Document;

            // retrieving the hidden/visible and selected elements
            if (WaitForComponentsToBeLoaded(doc))
            {
                // Reached only when a component list exists for the document. Without one, no
                // components are collected and zero are written, while camera and planes are
                // already set.
                COMPONENTLIST = ComponentLists.GetComponentList(doc);
                // Only the VISIBLE, HIDDEN and AUTO options store hide/show state. SaveComponent
                // sorts each listed element into one of two lists.
                if (Globals.sLinkObjects == Globals.COMPONENT_OPTION_VISIBLE || Globals.sLinkObjects == Globals.COMPONENT_OPTION_HIDDEN || Globals.sLinkObjects == Globals.COMPONENT_OPTION_AUTO)
                {
                    var collectionHidden = new List<string>();
                    var collectionVisible = new List<string>();
                    foreach (var entry in COMPONENTLIST.ifcs_elements)
                    {
                        SaveComponent(entry, ref doc, ref view3d, ref collectionVisible, ref collectionHidden);
                    }
                    // fill exts with hidden and visible elements
                    var bHiddenTarget = Globals.sLinkObjects == Globals.COMPONENT_OPTION_VISIBLE || (Globals.sLinkObjects == Globals.COMPONENT_OPTION_AUTO && collectionVisible.Count > collectionHidden.Count);
                    if (bHiddenTarget)
                    {
                        foreach (var ifc_guid in collectionHidden)
                        {
                            var cts = new ComponentToSave();
                            cts.IFC_GUID = ifc_guid;
                            cts.Visible = true;
                            cts.Selected = false;
                            if (!exts.ContainsKey(ifc_guid))
                            {
                                exts.Add(ifc_guid, cts);
                            }
                        }
                    }
                    else
                    {
                        foreach (var ifc_guid in collectionVisible)
                        {
                            var cts = new ComponentToSave();
                            cts.IFC_GUID = ifc_guid;
                            cts.Visible = false;
                            cts.Selected = false;
                            if (!exts.ContainsKey(ifc_guid))
                            {
                                exts.Add(ifc_guid, cts);
                            }
                        }
                    }
                }

                // Selected elements are added when bSaveSelected is on or the option is SELECTED.
                // An element is skipped when it has no GUID in the list, is hidden in the view, or
                // has any category up its parent chain turned off there.
                if (Globals.bSaveSelected || Globals.sLinkObjects == Globals.COMPONENT_OPTION_SELECTED)
                {
                    var uids = m_uiApp.ActiveUIDocument.Selection.GetElementIds();
                    if (uids.Count > 0)
                    {
                        foreach (ElementId id in uids)
                        {
                            var ifc_guid = "";
                            if (COMPONENTLIST.GetGuid(id, ref ifc_guid))
                            {
                                var element = doc.GetElement(id);
                                var bSkip = element.IsHidden(view3d);
                                if (!bSkip)
                                {
                                    for (var cat = element.Category; cat != null && !bSkip; cat = cat.Parent)
                                    {
                                        bSkip = !cat.get_Visible(view3d);
                                    }
                                }
                                if (!bSkip)
                                {

                                    var cts = new ComponentToSave();
                                    cts.IFC_GUID = ifc_guid;
                                    // Selected follows bSaveSelected, so with the SELECTED option
                                    // alone the entry is stored as visible but not selected.
                                    cts.Selected = Globals.bSaveSelected;
                                    var bVisible = false;
                                    if (Globals.sLinkObjects == Globals.COMPONENT_OPTION_SELECTED || Globals.sLinkObjects == Globals.COMPONENT_OPTION_VISIBLE)
                                    {
                                        bVisible = true;
                                    }
                                    cts.Visible = bVisible;
                                    if (exts.ContainsKey(ifc_guid))
                                    {
                                        // if already in due to hide and show, remove it and put it in as being selected
                                        exts.Remove(ifc_guid);
                                    }
                                    exts.Add(ifc_guid, cts);
                                }
                            }
                        }
                    }
                }
            }


            // Two limits apply, and each is checked against both a global value and the data
            // model's value, so exceeding either one counts. Above an upper limit, a notice is
            // shown and nothing is saved. Above a warn limit, the user is asked, and No saves
            // nothing. Example: with a warn limit of 500 and an upper limit of 2000, 800
            // components ask and 2500 are refused.
            var bSave = true;
            var numberOfComponentsToSave = exts.Values.Count;
            if (numberOfComponentsToSave > Globals.uiNrComponentsToSaveUpperLimit || numberOfComponentsToSave > Globals.mDataModel.GetNumberOfComponentsInViewpointUpperLimit())
            {
                MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_TOO_MANY_ELEMENTS_TO_VIEWPOINT), "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                bSave = false;
            }
            else if (numberOfComponentsToSave > Globals.uiNrComponentsToSaveWarnLimit || numberOfComponentsToSave > Globals.mDataModel.GetNumberOfComponentsInViewpointWarnLimit())
            {
                var res = MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_ALL_ELEMENTS_TO_VIEWPOINT, PRIVIVEX.Localization.GetText(Globals.GUI_NO)), @"JaltaTra BCF Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.No)
                {
                    bSave = false;
                }
            }

            viewpoint.RemoveAllComponents();
            if (bSave)
            {
                // The component count is announced before the CreateComponent calls.
                // FinalizeComponentAddition runs even when a CreateComponent call throws, so
                // components added before the failure are still finalized.
                viewpoint.SetMaxNumberOfComponents((uint)numberOfComponentsToSave);
                try
                {
                    foreach (var cts in exts.Values)
                    {
                        viewpoint.CreateComponent(cts.IFC_GUID, "", cts.Selected, cts.Visible);
                    }
                }
                catch (Exception ex)
                {
                    Globals.HandleException(ex);
                }
                viewpoint.FinalizeComponentAddition();
            }
            return true;
        }

        /// <summary>
        /// Drops any exception from TrySaveComponent, so an element that cannot be read is left out
        /// of both lists and the walk continues.
        /// </summary>
        private static void SaveComponent(KeyValuePair<string, ElementId> entry, ref Document doc, ref View3D view3d, ref List<string> collectionHidden, ref List<string> collectionVisible)
        {
            try
            {
                TrySaveComponent(entry, ref doc, ref view3d, ref collectionHidden, ref collectionVisible);
            }
            catch (Exception)
            {
                //nothing to be done here
            }
        }
        /// <summary>
        /// Adds the GUID to collectionHidden when the element is hidden in the view, or when its
        /// category or any parent category is not visible there; the loop stops at the first
        /// invisible category. Every other element goes to collectionVisible.
        /// </summary>
        private static void TrySaveComponent(KeyValuePair<string, ElementId> entry, ref Document doc, ref View3D view3d, ref List<string> collectionHidden, ref List<string> collectionVisible)
        {
            ElementId id = entry.Value;
            var element = doc.GetElement(id);
            var bSkip = element.IsHidden(view3d);
            if (!bSkip)
            {
                for (var cat = element.Category; cat != null && !bSkip; cat = cat.Parent)
                {
                    bSkip = !cat.get_Visible(view3d);
                }
            }
            if (bSkip)
            {
                collectionHidden.Add(entry.Key);
            }
            else
            {
                collectionVisible.Add(entry.Key);
            }
        }

        /// <summary>
        /// Accepts elements that can be hidden in the given view and have a named category outside
        /// eight excluded names: cameras, section boxes, scope boxes, model groups, assemblies,
        /// project base point, survey point and sun path. Do_SetBoundingBox uses it to decide which
        /// selected elements count toward the box.
        /// </summary>
        public static bool IsValidComponent(Element el, View3D view3d)
        {
            return el != null && el.CanBeHidden(view3d) && el.Category != null && el.Category.Name != null && el.Category.Name != "Cameras" && el.Category.Name != "Section Boxes" &&
            el.Category.Name != "Scope Boxes" && el.Category.Name != "Model Groups" && el.Category.Name != "Assemblies" && el.Category.Name != "Project Base Point" && el.Category.Name != "Survey Point"
            && el.Category.Name != "Sun Path";
        }

        /// <summary>
        /// View-free variant used when adding to the component list. It requires a Model category
        /// type instead of CanBeHidden and then applies the same eight name exclusions. A null
        /// element or category gives false.
        /// </summary>
        public static bool IsValidComponent(Element el)
        {
            if (el?.Category == null)
                return false;

            if (el.Category.CategoryType != CategoryType.Model)
                return false;

            return el != null && el.Category?.Name != null &&
                el.Category.Name != "Cameras" &&
                el.Category.Name != "Section Boxes" &&
                el.Category.Name != "Scope Boxes" &&
                el.Category.Name != "Model Groups" &&
                el.Category.Name != "Assemblies" &&
                el.Category.Name != "Project Base Point" &&
                el.Category.Name != "Survey Point" &&
                el.Category.Name != "Sun Path";
        }

        /// <summary>
        /// True only for an exact category name match on Scope Boxes.
        /// </summary>
        public static bool IsScopeBox(Element el)
        {
            return el != null && el.Category != null && el.Category.Name != null && el.Category.Name == "Scope Boxes";
        }


        /// <summary>
        /// Restores a 2D viewpoint by view name. Only viewpoints with an empty or REVIT client, in
        /// any letter case, are handled. The first view with a matching name is activated and
        /// zoomed to the stored rectangle, and a template is applied by view kind. An empty name or
        /// a different client only shows a message.
        /// </summary>
        public static void ZoomTo2D(BC_ViewPoint viewpoint)
        {
            var sViewName = "";
            var sViewTemplateName = "";
            var iViewType = 0;
            double X1 = 0;
            double Y1 = 0;
            double X2 = 0;
            double Y2 = 0;
            var bFound = false;

            sViewName = viewpoint.GetDrawingViewportViewName();
            iViewType = viewpoint.GetDrawingViewportViewType();

            X1 = viewpoint.GetDrawingViewportViewLeftTop().GetX();
            Y1 = viewpoint.GetDrawingViewportViewLeftTop().GetY();
            X2 = viewpoint.GetDrawingViewportViewRightBottom().GetX();
            Y2 = viewpoint.GetDrawingViewportViewRightBottom().GetY();

            if (!string.IsNullOrEmpty(sViewName))
            {
                var sClient = viewpoint.GetDrawingViewportClient();
                if (string.IsNullOrEmpty(sClient) || sClient.ToLowerInvariant() == "revit")
                {
                    try
                    {
                        // The same collector is iterated again for the template search. Every
                        // break below ends the outer loop, so only the first matching view is
                        // used, whether or not a template was applied.
                        var fViewCollector = new FilteredElementCollector(m_uiApp.ActiveUIDocument.Document).OfClass(typeof(View));
                        var t = new Transaction(m_uiApp.ActiveUIDocument.Document);
                        var iDocType = 0;
                        var iTmpType = 0;
                        foreach (View fView in fViewCollector)
                        {
                            if (fView.Name == sViewName)
                            {
                                // iDocType keeps the matched view's type code for the check after
                                // the loop, and iTmpType picks the template group.
                                ViewType2Integer(fView.ViewType, out iDocType, out iTmpType);

                                m_uiApp.ActiveUIDocument.ActiveView = fView;
                                bFound = true;

                                var LeftBottom = new XYZ(X1, Y1, 0);
                                var RightTop = new XYZ(X2, Y2, 0);
                                var uiView = GetActiveUiView(m_uiApp.ActiveUIDocument);
                                if (uiView != null)
                                {
                                    const int iter = 2;
                                    for (var i = 0; i < iter; i++)
                                    {
                                        uiView.ZoomAndCenterRectangle(LeftBottom, RightTop);
                                    }
                                    // Template groups come from ViewType2Integer: 1 for floor and
                                    // area plans, 2 for ceiling plans, 3 for sections, details and
                                    // elevations, and 4 for 3D and walkthrough. Group 0 leaves the
                                    // template unchanged.
                                    switch (iTmpType)
                                    {
                                        case 1:
                                            sViewTemplateName = Globals.BCF_TEMPLATENAME1;
                                            break;
                                        case 2:
                                            sViewTemplateName = Globals.BCF_TEMPLATENAME2;
                                            break;
                                        case 3:
                                            sViewTemplateName = Globals.BCF_TEMPLATENAME3;
                                            break;
                                        case 4:
                                            sViewTemplateName = Globals.BCF_TEMPLATENAME4;
                                            break;
                                    }

                                    if (string.IsNullOrEmpty(sViewTemplateName))
                                    {
                                        break;
                                    }

                                    // With a postfix, the dotted name is tried first and the plain
                                    // name second, e.g. X.P then X. Without a postfix both names
                                    // are equal and only one pass runs. A template is set only if
                                    // IsValidViewTemplate accepts it and the transaction starts.
                                    var sViewTemplateNameExt = string.IsNullOrWhiteSpace(Globals.sViewPostFix) ? sViewTemplateName : sViewTemplateName + @"." + Globals.sViewPostFix;

                                    // first try to find if a template with the post fix is availale in the project
                                    var bViewTemplateFound = false;
                                    foreach (View fView2 in fViewCollector)
                                    {
                                        if (fView2.Name == sViewTemplateNameExt)
                                        {
                                            if (fView.IsValidViewTemplate(fView2.Id) && StartTransaction(t, "Set view template"))
                                            {
                                                fView.ViewTemplateId = fView2.Id;
                                                CommitTransaction(t);
                                                bViewTemplateFound = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (bViewTemplateFound || sViewTemplateNameExt == sViewTemplateName)
                                    {
                                        break;
                                    }
                                    {
                                        // set the template from the standard view template for these
                                        foreach (View fView2 in fViewCollector)
                                        {
                                            if (fView2.Name == sViewTemplateName)
                                            {
                                                if (fView.IsValidViewTemplate(fView2.Id) && StartTransaction(t, "Set view template"))
                                                {
                                                    fView.ViewTemplateId = fView2.Id;
                                                    CommitTransaction(t);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        // iDocType differs from the stored code when the view found under the name
                        // is of another kind than when the viewpoint was made, e.g. stored 1
                        // (floor plan) against 15 (ceiling plan). That case only adds a note; the
                        // view is still shown.
                        if (!bFound)
                        {
                            MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_VIEWNAME_NOT_FOUND, sViewName), "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else if (iDocType != iViewType)
                        {
                            Globals.AddZoomMessage(PRIVIVEX.Localization.GetText(Globals.TEXT_2D_VIEWTYPE_DIFFERENT, sViewName), Globals.ZOOMMESSAGE_ORDER_2D_VIEW);
                            ShowZoomMessage();
                        }
                    }
                    catch (Exception fEx)
                    {
                        Globals.HandleException(fEx);
                        MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_2D_ERROR_CREATING_VIEW), "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_2D_CANT_ZOOM, sClient), "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            else
            {
                MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_2D_EMPTY_VIEWNAME), "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return;
        }

        /// <summary>
        /// Queues a 3D zoom: the viewpoint, mode and override flag go into the static fields and
        /// the external event is raised. The work itself runs later in Handle_ZoomTo3D.
        /// </summary>
        public static void ZoomTo3D(BC_ViewPoint viewpoint, BC_Issue issue, ZoomToMode zoomToMode, bool overrideProjectionMode = false)
        {
            // Check if the action from mouse click/doubleclick is prohibited
            if (!ActionIsProhibited(PRIVIVEX.Localization.GetText(Globals.TEXT_ZOOMTO_NOT_POSSIBLE_IN_PERSPECTIVE)))
            {
                // Action is OK!
                m_vp = viewpoint;
                m_bFullZoom = zoomToMode;
                m_bOverrideProjectionMode = overrideProjectionMode;
                m_Handler.Request.Make(RequestId.ZoomTo);
                m_ExEvent.Raise();
            }
        }

        /// <summary>
        /// Same hand-off as ZoomTo3D; the request id depends on whether the current view is kept or
        /// copied into the manager view first.
        /// </summary>
        public static void SetBoundingBox(bool KeepView = false)
        {
            // Check if the action from mouse click/doubleclick is prohibited
            if (!ActionIsProhibited(PRIVIVEX.Localization.GetText(Globals.TEXT_BOX_NOT_POSSIBLE_IN_PERSPECTIVE)))
            {
                // Action is OK!
                if (KeepView)
                {
                    m_Handler.Request.Make(RequestId.SetBoundingBox_KeepView);
                }
                else
                {
                    m_Handler.Request.Make(RequestId.SetBoundingBox);
                }
                m_ExEvent.Raise();
            }
        }

        /// <summary>
        /// Returns false for every message, so both callers always queue their request.
        /// </summary>
        private static bool ActionIsProhibited(string sErrorMessage)
        {
            // Action is allowed!
            return false;
        }

        /// <summary>
        /// Runs from the external event handler. Any exception ends up in Globals.HandleException
        /// instead of propagating into Revit.
        /// </summary>
        public static void Handle_ZoomTo3D(UIApplication uiapp)
        {
            try
            {
                Do_ZoomTo3D(uiapp, m_vp, m_bFullZoom);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        public static void Handle_SetBoundingBox(UIApplication uiapp, bool keepView = false)
        {
            try
            {
                Do_SetBoundingBox(uiapp, keepView);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Replaces the selection with the single element matching ifcGuid. The selection is
        /// cleared first, so a failed lookup or a missing component list leaves nothing selected
        /// and returns false.
        /// </summary>
        public static bool SelectComponent(string ifcGuid)
        {
            ElementId elementId = null;
            var bSuccess = false;
            var fUIDoc = m_uiApp.ActiveUIDocument;
            var fDoc = fUIDoc.Document;
            var oIForm = fUIDoc.Selection;
            var fListUIDs = oIForm.GetElementIds();
            fListUIDs.Clear();
            oIForm.SetElementIds(fListUIDs);

            var doc = m_uiApp.ActiveUIDocument.Document;
            if (WaitForComponentsToBeLoaded(doc))
            {
                bSuccess = ComponentLists.GetComponentList(doc).GetElement(ifcGuid, ref elementId);
            }
            if (bSuccess)
            {
                var listSelections = new List<ElementId>();
                listSelections.Add(elementId);
                oIForm.SetElementIds(listSelections);
                fUIDoc.RefreshActiveView();
            }
            return bSuccess;
        }

        /// <summary>
        /// Selects every GUID that resolves and returns true only if all of them did: three GUIDs
        /// with one unknown select two and return false. An empty list gives an empty selection and
        /// true. A missing component list returns false with the selection cleared.
        /// </summary>
        public static bool SelectComponents(List<string> ifcGuids)
        {
            ElementId elementId = null;
            var bReturn = false;
            var fUIDoc = m_uiApp.ActiveUIDocument;
            var fDoc = fUIDoc.Document;
            var oIForm = fUIDoc.Selection;
            var fListUIDs = oIForm.GetElementIds();
            fListUIDs.Clear();
            oIForm.SetElementIds(fListUIDs);

            var doc = m_uiApp.ActiveUIDocument.Document;
            if (WaitForComponentsToBeLoaded(doc))
            {
                var listSelections = new List<ElementId>();
                var iErrors = 0;
                foreach (var ifcGuid in ifcGuids)
                {
                    if (ComponentLists.GetComponentList(doc).GetElement(ifcGuid, ref elementId))
                    {
                        listSelections.Add(elementId);
                    }
                    else
                    {
                        iErrors++;
                    }
                }
                bReturn = iErrors == 0;
                oIForm.SetElementIds(listSelections);
                fUIDoc.RefreshActiveView();
            }
            return bReturn;
        }

        /// <summary>
        /// False when no list exists for the document; otherwise waits for loading and then checks
        /// the GUID.
        /// </summary>
        public static bool ComponentExists(string ifcGuid)
        {
            return WaitForComponentsToBeLoaded(m_uiApp.ActiveUIDocument.Document) && ComponentLists.GetComponentList(m_uiApp.ActiveUIDocument.Document).ContainsGuid(ifcGuid);
        }

        /// <summary>
        /// Returns the category name of the element matched by the GUID, or an empty string when
        /// there is no list or no match.
        /// </summary>
        public static string GetComponentIfcType(string ifcGuid)
        {
            var returnValue = string.Empty;
            var doc = m_uiApp.ActiveUIDocument.Document;
            if (WaitForComponentsToBeLoaded(doc))
            {
                ElementId elementId = null;
                if (ComponentLists.GetComponentList(doc).GetElement(ifcGuid, ref elementId))
                {
                    var el = GetElement(elementId);
                    returnValue = el.Category.Name;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the Revit ElementId as text, or an empty string when the GUID is unmatched or
        /// there is no list.
        /// </summary>
        public static string GetIfcElementId(string ifcGuid)
        {
            var returnValue = string.Empty;
            var doc = m_uiApp.ActiveUIDocument.Document;
            if (WaitForComponentsToBeLoaded(doc))
            {
                ElementId elementId = null;
                if (ComponentLists.GetComponentList(doc).GetElement(ifcGuid, ref elementId))
                {
                    returnValue = elementId.ToString();
                }
            }
            return returnValue;
        }

        private static Element GetElement(ElementId elId)
        {
            var doc = m_uiApp.ActiveUIDocument.Document;
            return doc.GetElement(elId);
        }

        public static void SetProgressLabel(System.Windows.Forms.Label progressLabel)
        {
            _progressLabel = progressLabel;
        }

        public static void SetProgressBar(System.Windows.Forms.ProgressBar progressBar)
        {
            _progressBar = progressBar;
        }

        /// <summary>
        /// Maps a ViewType to a numeric code stored in viewpoints and to a template group. ZoomTo2D
        /// compares stored codes with fresh ones, so changing a code makes saved viewpoints report
        /// a type difference. Unlisted types give -1 with group 0. Example: Section gives 2 and
        /// group 3, and CeilingPlan gives 15 and group 2.
        /// </summary>
        private static void ViewType2Integer(ViewType viewtype, out int iViewType, out int iViewTemplate)
        {
            switch (viewtype)
            {
                case ViewType.Undefined:
                    iViewType = 0;
                    iViewTemplate = 0;
                    break;

                case ViewType.FloorPlan:
                    iViewType = 1;
                    iViewTemplate = 1;
                    break;

                case ViewType.Section:
                    iViewType = 2;
                    iViewTemplate = 3;
                    break;

                case ViewType.Detail:
                    iViewType = 3;
                    iViewTemplate = 3;
                    break;

                case ViewType.ThreeD:
                    iViewType = 4;
                    iViewTemplate = 4;
                    break;

                case ViewType.DrawingSheet:
                    iViewType = 6;
                    iViewTemplate = 0;
                    break;

                case ViewType.Elevation:
                    iViewType = 10;
                    iViewTemplate = 3;
                    break;

                case ViewType.DraftingView:
                    iViewType = 12;
                    iViewTemplate = 0;
                    break;

                case ViewType.CeilingPlan:
                    iViewType = 15;
                    iViewTemplate = 2;
                    break;

                case ViewType.Schedule:
                    iViewType = 16;
                    iViewTemplate = 0;
                    break;

                case ViewType.ProjectBrowser:
                    iViewType = 17;
                    iViewTemplate = 0;
                    break;

                case ViewType.Report:
                    iViewType = 18;
                    iViewTemplate = 0;
                    break;

                case ViewType.Legend:
                    iViewType = 19;
                    iViewTemplate = 0;
                    break;

                case ViewType.SystemBrowser:
                    iViewType = 20;
                    iViewTemplate = 0;
                    break;

                case ViewType.EngineeringPlan:
                    iViewType = 21;
                    iViewTemplate = 0;
                    break;

                case ViewType.AreaPlan:
                    iViewType = 22;
                    iViewTemplate = 1;
                    break;

                case ViewType.CostReport:
                    iViewType = 23;
                    iViewTemplate = 0;
                    break;

                case ViewType.LoadsReport:
                    iViewType = 24;
                    iViewTemplate = 0;
                    break;

                case ViewType.PresureLossReport:
                    iViewType = 25;
                    iViewTemplate = 0;
                    break;

                case ViewType.ColumnSchedule:
                    iViewType = 26;
                    iViewTemplate = 0;
                    break;

                case ViewType.PanelSchedule:
                    iViewType = 27;
                    iViewTemplate = 0;
                    break;

                case ViewType.Walkthrough:
                    iViewType = 28;
                    iViewTemplate = 4;
                    break;

                case ViewType.Rendering:
                    iViewType = 29;
                    iViewTemplate = 0;
                    break;

                case ViewType.Internal:
                    iViewType = 30;
                    iViewTemplate = 0;
                    break;

                default:
                    iViewType = -1;
                    iViewTemplate = 0;
                    break;
            }
        }

        /// <summary>
        /// Returns true only when Start reports Started. Any other status gives false, because
        /// IsTransactionOK is always passed true. Some callers skip their change on false, while
        /// others ignore the result.
        /// </summary>
        private static bool StartTransaction(Transaction t, string transactionName)
        {
            var transactionStatus = t.Start(transactionName);
            if (transactionStatus != TransactionStatus.Started)
            {
                if (!IsTransactionOK(transactionStatus, true))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule for Commit: true only for Committed. Do_ZoomTo3D returns early at two points
        /// when this is false.
        /// </summary>
        private static bool CommitTransaction(Transaction t)
        {
            var transactionStatus = t.Commit();
            if (transactionStatus != TransactionStatus.Committed)
            {
                if (!IsTransactionOK(transactionStatus, true))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false whenever transactionFailure is true, whatever the status.
        /// </summary>
        private static bool IsTransactionOK(TransactionStatus transactionStatus, bool transactionFailure)
        {
            if (transactionFailure)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the manager's 3D view from a viewpoint. It picks the zoom mode, reads the
        /// camera, finds or creates the target view, sets template and orientation, applies
        /// hide/isolate and clipping planes, zooms orthographic views to the stored scale, selects
        /// stored elements and finally queues notes about anything not restored. Each change is its
        /// own transaction on the shared t, so a failure in a later step leaves the earlier ones
        /// committed.
        /// </summary>
        private static void Do_ZoomTo3D(UIApplication uiapp, BC_ViewPoint viewpoint, ZoomToMode zoomToMode)
        {
            if (viewpoint == null)
            {
                return;
            }

            // Switch between modes:
            var bZoomMode = zoomToMode;

            var elementsToHide = new List<ElementId>();
            var elementsToShow = new List<ElementId>();
            var elementsToSelect = new List<ElementId>();
            var elementsToColor = new List<ElementId>();

            var fUIDoc = uiapp.ActiveUIDocument;
            var fDoc = fUIDoc.Document;

            uint iPointTotElements = 0;
            uint uiTotNumberToRetrieve = 0;
            uint uiCountNotRetrieved = 0;
            uint iCountXATmp = 0;
            var bElementsToZoomFound = true;

            // Element lists are gathered only when the mode is not QuickZoom and the viewpoint has
            // components. uiTotNumberToRetrieve counts matches and iPointTotElements receives the
            // size of the document's list. When nothing matches, the user may cancel.
            if ((bZoomMode != ZoomToMode.QuickZoom) && (viewpoint.GetNumberOfComponentsInSource() > 0))
            {
                GetElementsToDisplay(fDoc, ref elementsToHide, ref elementsToShow, ref elementsToSelect, ref elementsToColor, viewpoint, ref uiTotNumberToRetrieve,
                    ref iPointTotElements);
                if (uiTotNumberToRetrieve == 0)
                {
                    // No elements found in this 3D model
                    if (MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_COMPONENTS_NOT_FOUND), @"JaltaTra BCF Manager", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }
                }
                if (bZoomMode == ZoomToMode.SmartZoom)
                {
                    // SmartZoom mode is on: Set ZoomMode to quick if threshold is passed for all hidden
                    var iTestThreshold = Convert.ToInt32(Math.Max((Math.Log(Globals.GetPhysicalMemoryMB() / 16384d) + 1), 0.05) * iSmartVPBaselineThreshold);
                    if (iPointTotElements > iTestThreshold)
                    {
                        bZoomMode = ZoomToMode.QuickZoom;
                    }
                    else
                    {
                        bZoomMode = ZoomToMode.FullZoom;
                    }
                }
            }

            var uiProjectionType = viewpoint.GetProjectionType();
            double x = 0;
            double y = 0;
            double z = 0;
            double iCountX = 0;
            double iCountY = 0;
            double iCountZ = 0;
            double iCountXA = 0;
            double iCountYA = 0;
            double iCountZA = 0;
            // Only the orthographic zoom uses dh. Orthogonal viewpoints replace it with their
            // view-to-world scale, and a perspective viewpoint shown as orthographic keeps this
            // 10.
            double dh = 10; // Zoom height

            var isPersp = false;
            // Reads the camera from the block that the projection type names. Positions are
            // multiplied by dUnits, which undoes the division in SetView3D.
            if (viewpoint.GetProject().GetProjectionTypeLabelByIndex(uiProjectionType) == "Orthogonal")
            {
                x = viewpoint.GetOrthogonalCameraViewPoint().GetX() * dUnits;
                y = viewpoint.GetOrthogonalCameraViewPoint().GetY() * dUnits;
                z = viewpoint.GetOrthogonalCameraViewPoint().GetZ() * dUnits;
                iCountX = viewpoint.GetOrthogonalCameraDirection().GetX();
                iCountY = viewpoint.GetOrthogonalCameraDirection().GetY();
                iCountZ = viewpoint.GetOrthogonalCameraDirection().GetZ();
                iCountXA = viewpoint.GetOrthogonalCameraUpVector().GetX();
                iCountYA = viewpoint.GetOrthogonalCameraUpVector().GetY();
                iCountZA = viewpoint.GetOrthogonalCameraUpVector().GetZ();
                dh = viewpoint.GetOrthogonalCameraViewToWorldScale();
            }
            else // isPersp
            {
                isPersp = true;
                x = viewpoint.GetPerspectiveCameraViewPoint().GetX() * dUnits;
                y = viewpoint.GetPerspectiveCameraViewPoint().GetY() * dUnits;
                z = viewpoint.GetPerspectiveCameraViewPoint().GetZ() * dUnits;
                iCountX = viewpoint.GetPerspectiveCameraDirection().GetX();
                iCountY = viewpoint.GetPerspectiveCameraDirection().GetY();
                iCountZ = viewpoint.GetPerspectiveCameraDirection().GetZ();
                iCountXA = viewpoint.GetPerspectiveCameraUpVector().GetX();
                iCountYA = viewpoint.GetPerspectiveCameraUpVector().GetY();
                iCountZA = viewpoint.GetPerspectiveCameraUpVector().GetZ();
                var dFov = viewpoint.GetPerspectiveCameraFieldOfView();
            }

            var bViewHasPerspective = isPersp;
            // With bKeepProjectionMode set and no override, a perspective viewpoint is shown in an
            // orthographic view and a note is queued for the user.
            if (isPersp && Globals.bKeepProjectionMode && !m_bOverrideProjectionMode)
            {
                bViewHasPerspective = false;
                Globals.AddZoomMessage(PRIVIVEX.Localization.GetText(Globals.TEXT_SWITCH_PERS_TO_ORTHO), Globals.ZOOMMESSAGE_ORDER_PROJECTION_SWITCH);
                ShowZoomMessage();
            }

            // The target view name is the configured base name plus the projection suffix and an
            // optional dotted postfix; the 3D template name follows the same postfix rule.
            var sView3DName = Globals.BCF_VIEWNAME;
            sView3DName += bViewHasPerspective ? VIEW_EXTENSION_PERSPECTIVE : VIEW_EXTENSION_ORTHOGRAPHIC;

            // One Transaction object is reused for every step below, so each Start has to be
            // closed by a Commit before the next Start.
            var t = new Transaction(fDoc);
            var sView3DNameExt = string.IsNullOrWhiteSpace(Globals.sViewPostFix) ? sView3DName : sView3DName + @"." + Globals.sViewPostFix;
            var sTemplateNameExt = Globals.BCF_TEMPLATENAME4;
            var sTemplateNameExtExt = string.IsNullOrWhiteSpace(Globals.sViewPostFix) ? sTemplateNameExt : sTemplateNameExt + @"." + Globals.sViewPostFix;

            View prevBCFview = null;
            View3D view3d = null;
            var bReuseIndent = false;
            var V3 = new XYZ(x, y, z);
            var V1 = new XYZ(iCountXA, iCountYA, iCountZA);
            var V2 = new XYZ(iCountX, iCountY, iCountZ);
            ZoomToError ztErr = ZoomToError.NO_ERROR;

            try
            {
                // V1 × V2 is zero when up and direction are parallel; ztErr is set first, so that
                // case reports the unusable-viewpoint text. Otherwise up is rebuilt as V2 × (V1 ×
                // V2), the part of the old up perpendicular to the direction. Example: up (0, 0.1,
                // 1) and direction (0, 1, 0) give V1 × V2 = (-1, 0, 0) and a new up of (0, 0, 1).
                var pHmProduct = V1.CrossProduct(V2);
                if (pHmProduct.IsZeroLength())
                {
                    ztErr = ZoomToError.ERROR_SETTING_ORIENTATION;
                    throw new Exception("The camera direction and up-vector are parallel.");
                }
                V1 = V2.CrossProduct(pHmProduct).Normalize();
                V2 = V2.Normalize();

                var collector = new FilteredElementCollector(fDoc).OfClass(typeof(View));
                // An existing 3D view with the target name is reused when its projection matches.
                // If it does not match, it is renamed with a Prev suffix and a 12-hour time so the
                // name is free, and it is deleted after the new view is active. bReuseIndent is
                // true in that replace case.
                foreach (View view in collector)
                {
                    if (view.Name == sView3DNameExt)
                    {
                        prevBCFview = view;
                        if (prevBCFview.ViewType == ViewType.ThreeD)
                        {
                            view3d = (View3D)prevBCFview;
                            if (view3d.IsPerspective)
                            {
                                bReuseIndent = !bViewHasPerspective;
                            }
                            else
                            {
                                wasCropBoxActive = prevBCFview.CropBoxActive;
                                wasCropBoxVisible = prevBCFview.CropBoxVisible;
                                bReuseIndent = bViewHasPerspective;
                            }
                        }
                        if (bReuseIndent)
                        {
                            // Rename is not reusing this one
                            view3d = null;
                            if (StartTransaction(t, "Rename previous view"))
                            {
                                prevBCFview.Name = sView3DNameExt + " Prev " + DateTime.Now.ToString("hh-mm-ss");
                                CommitTransaction(t);
                            }
                        }
                        break;
                    }
                }

                // A 3D ViewFamilyType is looked up and, when no view was kept, a new perspective
                // or isometric view is created. First throws when no 3D type exists; that
                // exception is reported and view3d stays null, so nothing else changes. A new view
                // forces QuickZoom.
                StartTransaction(t, "Start creating/updating 3D view");

                var vftype = from a in (from elem in new FilteredElementCollector(fDoc).OfClass(typeof(ViewFamilyType))
                                        select new { elem, type = elem as ViewFamilyType })
                             where a.type.ViewFamily == ViewFamily.ThreeDimensional
                             select a.type;
                try
                {
                    if (view3d == null)
                    {
                        // Get perspective and orthogonal type of family
                        if (bViewHasPerspective)
                        {
                            view3d = View3D.CreatePerspective(fDoc, vftype.First().Id);
                        }
                        else
                        {
                            view3d = View3D.CreateIsometric(fDoc, vftype.First().Id);
                        }
                        bZoomMode = ZoomToMode.QuickZoom;
                    }
                }
                catch (Exception ex)
                {
                    Globals.HandleException(ex);
                }
                CommitTransaction(t);

                // QuickZoom empties all four lists, so visibility falls to the unhide-all branch
                // and the later selection step selects nothing.
                if (bZoomMode == ZoomToMode.QuickZoom)
                {
                    elementsToShow.Clear();
                    elementsToHide.Clear();
                    elementsToColor.Clear();
                    elementsToSelect.Clear();
                }

                if (view3d != null)
                {
                    StartTransaction(t, "Update 3D view: Template and orientation");
                    try
                    {
                        // If renaming or unlocking throws, the view keeps its current name and the
                        // update continues.
                        view3d.Name = sView3DNameExt;
                        if (view3d.IsLocked)
                        {
                            view3d.Unlock();
                        }
                    }
                    catch (Exception)
                    {
                        // just leave the name like it is
                    }
                    var res = false;
                    // The template search reuses the collector from the name search. It tries the
                    // postfixed name first and the plain name only when that failed and the names
                    // differ.
                    foreach (View fView in collector)
                    {
                        if (fView.Name == sTemplateNameExtExt)
                        {
                            if (view3d.IsValidViewTemplate(fView.Id))
                            {
                                view3d.ViewTemplateId = fView.Id;
                                res = true;
                                break;
                            }
                        }
                    }

                    if (!res && sTemplateNameExtExt != sTemplateNameExt)
                    {
                        // set the 3d template from the standard view template if not overridden
                        foreach (View fView in collector)
                        {
                            if (fView.Name == sTemplateNameExt)
                            {
                                if (view3d.IsValidViewTemplate(fView.Id))
                                {
                                    view3d.ViewTemplateId = fView.Id;
                                    break;
                                }
                            }
                        }
                    }

                    // The project position is taken at the internal origin, as in SetView3D, so
                    // the shared conversion matches the one used when writing.
                    var projectLocation = m_uiApp.ActiveUIDocument.Document.ActiveProjectLocation;
                    var projectPosition = projectLocation.GetProjectPosition(new XYZ(0, 0, 0));

                    // Apply viewpoint orientation
                    var coordinateBase = GetCoordinateBase();

                    var eye = V3;
                    var up = V1;
                    var forward = V2;

                    // Reverses the conversions in SetView3D. Shared mode subtracts the project
                    // position offset and rotates back by its angle. Original mode adds the
                    // rotated survey point and then rotates everything by the negative angle.
                    // Project mode adds the project base point. The stored eye is already pulled
                    // back, so it is used unchanged.
                    if (ProjectSettings.ViewpointCreationMode == ViewpointCreationMode.SharedCoordinateBase)
                    {
                        var point = new BC_3DPoint(eye.X, eye.Y, eye.Z);
                        SubtractProjectBasePointFromPoint(ref point, projectPosition);
                        eye = new XYZ(point.GetX(), point.GetY(), point.GetZ());

                        {
                            var viewDir = new BC_3DPoint(forward.X, forward.Y, forward.Z);
                            SubtractProjectBasePointFromDirection(ref viewDir, projectPosition.Angle);
                            forward = new XYZ(viewDir.GetX(), viewDir.GetY(), viewDir.GetZ());
                        }

                        {
                            var viewUp = new BC_3DPoint(up.X, up.Y, up.Z);
                            SubtractProjectBasePointFromDirection(ref viewUp, projectPosition.Angle);
                            up = new XYZ(viewUp.GetX(), viewUp.GetY(), viewUp.GetZ());
                        }
                    }
                    else
                    {
                        if (ProjectSettings.ViewpointCreationMode == ViewpointCreationMode.OriginalCoordinateBase)
                        {
                            var angle = projectLocation.GetProjectPosition(coordinateBase).Angle;
                            var rotation = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, XYZ.Zero);
                            coordinateBase = rotation.OfPoint(coordinateBase);
                            eye = eye.Add(coordinateBase);

                            var reverseRotation = Transform.CreateRotationAtPoint(XYZ.BasisZ, -angle, XYZ.Zero);
                            eye = reverseRotation.OfPoint(eye);
                            up = reverseRotation.OfVector(up);
                            forward = reverseRotation.OfVector(forward);
                        }
                        else
                        {
                            eye = eye.Add(coordinateBase);
                        }

                    }

                    // ztErr marks the ViewOrientation3D constructor, so if it throws for the given
                    // vectors the user sees the unusable-viewpoint message instead of the general
                    // one.
                    ztErr = ZoomToError.ERROR_SETTING_ORIENTATION;
                    var v3dOrientation = new ViewOrientation3D(eye, up, forward);
                    ztErr = ZoomToError.NO_ERROR;
                    view3d.SetOrientation(v3dOrientation);

                    // Perspective views get the offset parameter set to 0 when it has a value, and
                    // their crop box is switched off.
                    if (bViewHasPerspective)
                    {
                        // clean some pars, may not be for pers view 
                        if (view3d.get_Parameter(BuiltInParameter.RANGE_OFFSET_PARAM).HasValue)
                        {
                            view3d.get_Parameter(BuiltInParameter.RANGE_OFFSET_PARAM).Set(0);
                        }
                        view3d.CropBoxActive = false;
                        view3d.CropBoxVisible = false;
                    }
                    if (!CommitTransaction(t))
                        return;
                    fUIDoc.ActiveView = view3d;

                    // Set active is needed before turning off the view in next commit, otherwise this is done after setting visib in next transaction!
                    StartTransaction(t, "Update 3D view: Regenerate doc with new active view");
                    fDoc.Regenerate();
                    CommitTransaction(t);

                    // Temporary reveal-hidden and hide/isolate modes left on a reused view are
                    // switched off, so the visibility applied below starts from the view's
                    // permanent state.
                    if (view3d.IsInTemporaryViewMode(TemporaryViewMode.RevealHiddenElements))
                    {
                        if (StartTransaction(t, "Reset reveal hidden"))
                        {
                            view3d.DisableTemporaryViewMode(TemporaryViewMode.RevealHiddenElements);
                            CommitTransaction(t);
                        }
                    }
                    if (view3d.IsTemporaryHideIsolateActive())
                    {
                        if (StartTransaction(t, "Reset hide/isolate"))
                        {
                            view3d.DisableTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate);
                            CommitTransaction(t);
                        }
                    }

                    // The section box is switched off and any exception from that is ignored;
                    // clipping planes from the viewpoint may turn it on again below.
                    if (StartTransaction(t, "Disable section box"))
                    {
                        try
                        {
                            view3d.IsSectionBoxActive = false;
                        }
                        catch (Exception)
                        {
                        }
                        CommitTransaction(t);
                    }
                    if (bZoomMode == ZoomToMode.FullZoom)
                    {

                        // Isolation starts from a clean view when none of the viewpoint's
                        // components was found, none is marked visible, or the viewpoint lists no
                        // components; every non-type element is then unhidden. Example: 50
                        // components in the source with 0 found give uiCountNotRetrieved 50, equal
                        // to the total, so everything is unhidden.
                        var bIsolate = false;
                        var elementsToSetTotal = viewpoint.GetNumberOfComponentsInSource();
                        if (elementsToSetTotal > 0)
                        {
                            uiCountNotRetrieved = elementsToSetTotal - uiTotNumberToRetrieve;
                            if (elementsToSetTotal == uiCountNotRetrieved)
                            {
                                bIsolate = true;
                            }
                            else if (elementsToShow.Count == 0)
                            {
                                bIsolate = true;
                            }
                        }
                        else
                        {
                            // we do not know the elements to isolate, so isolate anyway
                            bIsolate = true;
                        }
                        if (bIsolate)
                        {
                            if (StartTransaction(t, "Unhide all"))
                            {
                                var allElements = new FilteredElementCollector(fDoc).WhereElementIsNotElementType().ToElementIds();
                                view3d.UnhideElements(allElements);
                                CommitTransaction(t);
                            }
                        }
                        if (elementsToSetTotal > 0)
                        {
                            StartTransaction(t, "Update 3D view: Hide/Show elements and set clipping planes");

                            // With visible components, the selected and colored ones are added to
                            // that set so the isolation keeps them, and every other element is
                            // hidden. Without visible components, only the explicitly hidden ones
                            // are hidden.
                            if (elementsToShow.Count > 0)
                            {
                                // isolate the visible elements by hiding all others
                                foreach (var elementId in elementsToSelect)
                                {
                                    elementsToShow.Add(elementId);
                                }
                                foreach (var elementId in elementsToColor)
                                {
                                    elementsToShow.Add(elementId);
                                }
                                view3d.UnhideElements(elementsToShow);
                                view3d.IsolateElementsTemporary(elementsToShow);
                            }
                            else
                            {
                                // nothing is visible, only hide the required ones
                                if (elementsToHide.Count > 0)
                                {
                                    view3d.HideElementsTemporary(elementsToHide);
                                }
                            }
                            // Turns the temporary isolate or hide into permanent hidden state, so
                            // it stays after temporary mode ends.
                            view3d.ConvertTemporaryHideIsolateToPermanent();
                            CommitTransaction(t);
                        }
                    }
                    else
                    {
                        if (StartTransaction(t, "Unhide all"))
                        {
                            var allElements = new FilteredElementCollector(fDoc).WhereElementIsNotElementType().ToElementIds();
                            view3d.UnhideElements(allElements);
                            CommitTransaction(t);
                        }
                    }

                    // Clipping planes are applied twice: with a true flag here, before the
                    // regenerate, and with false after the orthographic zoom. Either call can
                    // report mismatches through iCountXATmp or a false result.
                    if ((viewpoint != null) &&
                        (viewpoint.GetNumberOfClippingPlanes() > 0))
                    {
                        if (ProjectSettings.ViewpointCreationMode == ViewpointCreationMode.SharedCoordinateBase)
                        {
                            bElementsToZoomFound = ClippingPlanes.SetPlanesToRevitProjectPosition(view3d, viewpoint, fDoc, ref iCountXATmp, projectPosition, true);
                        }
                        else
                        {
                            var angle = 0.0;
                            if (ProjectSettings.ViewpointCreationMode == ViewpointCreationMode.OriginalCoordinateBase)
                            {
                                angle = projectLocation.GetProjectPosition(coordinateBase).Angle;
                            }
                            bElementsToZoomFound = ClippingPlanes.SetPlanesToRevit(view3d, viewpoint, fDoc, ref iCountXATmp, coordinateBase, angle, true);
                        }
                    }
                    fUIDoc.ActiveView = view3d;
                    StartTransaction(t, "Update 3D view: Regenerate doc with updated active view");
                    fDoc.Regenerate();
                    CommitTransaction(t);

                    // Only the replace case deletes, where prevBCFview was renamed earlier; a
                    // reused view is kept.
                    if (bReuseIndent && prevBCFview != null)
                    {
                        StartTransaction(t, "Delete previous view");
                        fDoc.Delete(prevBCFview.Id);
                        CommitTransaction(t);
                    }
                    // The selection is reset and then set to the viewpoint's selected elements,
                    // which is an empty list after QuickZoom. Crop box state captured from a
                    // reused orthographic view is restored in the same transaction.
                    StartTransaction(t, "Update 3D view: Set selection and complete");
                    var fListUIDs = fUIDoc.Selection.GetElementIds();
                    fListUIDs.Clear();
                    fUIDoc.Selection.SetElementIds(fListUIDs);
                    if (fListUIDs.Count > 0)
                    {
                        fUIDoc.ShowElements(fListUIDs);
                    }
                    fUIDoc.Selection.SetElementIds(elementsToSelect);

                    if (!bViewHasPerspective)
                    {
                        view3d.CropBoxActive = wasCropBoxActive;
                        view3d.CropBoxVisible = wasCropBoxVisible;
                    }
                    if (!CommitTransaction(t))
                        return;

                    fUIDoc.RefreshActiveView();
                    var openView = GetActiveUiView(fUIDoc);
                    // Orthographic zoom projects the current zoom corners onto a plane normal to
                    // the view direction and measures width a and height b along the right and up
                    // axes. A rectangle of half width dh and half height dh / (a/b) is then
                    // centered on the view origin. Example: a 20, b 10 and dh 5 give mult 2 and a
                    // 10 by 5 rectangle with the window's aspect. If a or b is tiny, mult stays 1.
                    if (!bViewHasPerspective)
                    {
                        dh *= dUnits;
                        var corners = openView.GetZoomCorners();
                        var c0 = corners[0];
                        var c1 = corners[1];
                        var right = view3d.RightDirection; // alpha
                        var upDir = view3d.UpDirection; // beta 

                        var c0p = ProjectPointOnPlane(c0, forward, Dot(forward, eye)); // a
                        var c1p = ProjectPointOnPlane(c1, forward, Dot(forward, eye)); // b

                        var a = Dot(c1p, right) - Dot(c0p, right);
                        var b = Dot(c1p, upDir) - Dot(c0p, upDir);

                        a = (a >= 0) ? a : a * -1;
                        b = (b >= 0) ? b : b * -1;

                        var mult = 1.0;
                        if (a > 0.00001 && b > 0.00001)
                        {
                            mult = a / b;
                        }
                        var pt0 = fUIDoc.ActiveView.Origin.Add(fUIDoc.ActiveView.UpDirection.Multiply(dh / mult)).Subtract(fUIDoc.ActiveView.RightDirection.Multiply(dh));
                        var pt1 = fUIDoc.ActiveView.Origin.Subtract(fUIDoc.ActiveView.UpDirection.Multiply(dh / mult)).Add(fUIDoc.ActiveView.RightDirection.Multiply(dh));
                        openView.ZoomAndCenterRectangle(pt0, pt1);
                    }
                    if ((viewpoint != null) &&
                        (viewpoint.GetNumberOfClippingPlanes() > 0))
                    {
                        if (ProjectSettings.ViewpointCreationMode == ViewpointCreationMode.SharedCoordinateBase)
                        {
                            bElementsToZoomFound = ClippingPlanes.SetPlanesToRevitProjectPosition(view3d, viewpoint, fDoc, ref iCountXATmp, projectPosition, false);
                        }
                        else
                        {
                            var angle = 0.0;
                            if (ProjectSettings.ViewpointCreationMode == ViewpointCreationMode.OriginalCoordinateBase)
                            {
                                angle = projectLocation.GetProjectPosition(coordinateBase).Angle;
                            }
                            bElementsToZoomFound = ClippingPlanes.SetPlanesToRevit(view3d, viewpoint, fDoc, ref iCountXATmp, coordinateBase, angle, false);
                        }
                    }
                    // A final refresh, with the update of all open views in its own transaction.
                    fUIDoc.RefreshActiveView();
                    if (StartTransaction(t, "Update open views"))
                    {
                        fUIDoc.UpdateAllOpenViews();
                        CommitTransaction(t);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception above ends the rebuild. The message depends on whether ztErr still
                // marks the orientation step.
                var msg = PRIVIVEX.Localization.GetText(Globals.TEXT_ERROR_CREATING_VIEW);
                if (ztErr == ZoomToError.ERROR_SETTING_ORIENTATION)
                {
                    msg = PRIVIVEX.Localization.GetText(Globals.TEXT_ERROR_CREATING_VIEW_UNUSABLE_VIEWPOINT);
                }
                MessageBox.Show(msg, @"JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Globals.HandleException(ex);
            }
            t?.Dispose();

            // View messages to show what went wrong if any

            if ((uiCountNotRetrieved > 0) || (iCountXATmp > 0) || (!bElementsToZoomFound))
            {
                // Notes are queued after the transaction object is disposed. uiCountNotRetrieved
                // is set only on the full zoom path, so quick zoom reports no missing components.
                // A section box hint is added when one or more Revit link types exist.
                string sMessage = "";
                if (uiCountNotRetrieved > 0)
                {
                    if (uiCountNotRetrieved == viewpoint.GetNumberOfComponents())
                    {
                        sMessage = PRIVIVEX.Localization.GetText(Globals.COMPONENTS_NONE_FOUND);
                    }
                    else
                    {
                        sMessage = PRIVIVEX.Localization.GetText(Globals.COMPONENTS_NOT_ALL_FOUND);
                    }
                    Globals.AddZoomMessage(sMessage, Globals.ZOOMMESSAGE_ORDER_COMPONENTS_NOT_FOUND);
                    var fRevitflCol = new FilteredElementCollector(m_uiApp.ActiveUIDocument.Document).OfCategory(BuiltInCategory.OST_RvtLinks).OfClass(typeof(RevitLinkType));
                    switch (fRevitflCol.ToElements().Count)
                    {
                        case 0:
                            sMessage = "";
                            break;

                        case 1:
                            sMessage = PRIVIVEX.Localization.GetText(Globals.TEXT_LINK_FILE_PRESENT) + " ";
                            break;

                        default:
                            sMessage = PRIVIVEX.Localization.GetText(Globals.TEXT_LINK_FILES_PRESENT) + " ";
                            break;
                    }
                    if (!string.IsNullOrWhiteSpace(sMessage))
                    {
                        sMessage += PRIVIVEX.Localization.GetText(Globals.TEXT_HINT_USE_SECTIONBOX);
                        Globals.AddZoomMessage(sMessage, Globals.ZOOMMESSAGE_ORDER_COMPONENTS_NOT_FOUND_LINKED_FILES);
                    }
                    ShowZoomMessage();
                }

                // A positive iCountXATmp gives the plane-difference note; otherwise a false result
                // from the plane setters gives the plane-error note.
                if (!bElementsToZoomFound || iCountXATmp > 0)
                {
                    if (iCountXATmp > 0)
                    {
                        Globals.AddZoomMessage(PRIVIVEX.Localization.GetText(Globals.TEXT_CLIP_PLANE_DIFFERENCE), Globals.ZOOMMESSAGE_ORDER_CLIPPINGPLANES);
                    }
                    else
                    {
                        Globals.AddZoomMessage(PRIVIVEX.Localization.GetText(Globals.TEXT_CLIP_PLANE_ERROR), Globals.ZOOMMESSAGE_ORDER_CLIPPINGPLANES);
                    }
                    ShowZoomMessage();
                }
            }

            return;
        }


        /// <summary>
        /// Get the active Revit view in the form of a Revit UIView object
        /// </summary>
        static UIView GetActiveUiView(UIDocument uidoc)
        {
            // Returns null when no open UI view shows the active view; ZoomTo2D and
            // Do_SetBoundingBox check for that.
            var doc = uidoc.Document;
            var view = doc.ActiveView;
            var uiviews = uidoc.GetOpenUIViews();
            UIView uiview = null;
            foreach (var uv in uiviews)
            {
                if (uv.ViewId.Equals(view.Id))
                {
                    uiview = uv;
                    break;
                }
            }
            return uiview;
        }

        /// <summary>
        /// Sets a section box around the selected elements in the active 3D view. Unless keepView
        /// is set, the active view is first copied into the manager's named view. Views that are
        /// not 3D only get a message.
        /// </summary>
        public static void Do_SetBoundingBox(UIApplication uiapp, bool keepView = false)
        {
            var fUIDoc = uiapp.ActiveUIDocument;
            var fDoc = fUIDoc.Document;

            if (fDoc.ActiveView.ViewType != ViewType.ThreeD)
            {
                MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_ONLY_3D), @"JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var view3d = (View3D)fDoc.ActiveView;
            var BCFview = (View)null;

            // duplicate view, rename it 'Viewpoint', delete the BCFview
            var t = new Transaction(fDoc);
            if (!keepView)
            {
                if (view3d.CanViewBeDuplicated(ViewDuplicateOption.Duplicate))
                {
                    var sView3DName = Globals.BCF_VIEWNAME;
                    sView3DName += (view3d.IsPerspective) ? VIEW_EXTENSION_PERSPECTIVE : VIEW_EXTENSION_ORTHOGRAPHIC;
                    var sView3DNameExt = string.IsNullOrWhiteSpace(Globals.sViewPostFix) ? sView3DName : sView3DName + @"." + Globals.sViewPostFix;

                    // find existing indent view
                    var bFoundBefore = false;
                    var bReusedViewed = false;
                    // Get active uiview, we need its zoom level
                    IList<XYZ> zoomCorners = null;
                    // The zoom corners are read before duplication so the copy can be zoomed to
                    // the same rectangle once it is open.
                    var uiview = GetActiveUiView(fUIDoc);
                    if (uiview != null)
                    {
                        zoomCorners = uiview.GetZoomCorners();
                    }
                    try
                    {
                        var collector = new FilteredElementCollector(fDoc).OfClass(typeof(View));
                        foreach (View fView in collector)
                        {
                            if (fView.Name == sView3DNameExt && fView.ViewType == ViewType.ThreeD)
                            {
                                BCFview = fView;
                                bFoundBefore = true;
                                if (uiview != null && fView.Id == uiview.ViewId)
                                {
                                    bReusedViewed = true;
                                }
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // When the active view already is the manager view, no copy is made and the
                    // box goes onto it directly. Otherwise an older manager view is renamed so the
                    // duplicate can take its name, and it is deleted once the duplicate is active.
                    if (!bReusedViewed)
                    {
                        // Rename can be renamed to the post-fixed view name, start fresh
                        if (bFoundBefore)
                        {
                            // rename it
                            StartTransaction(t, "Rename previous view");
                            BCFview.Name = sView3DNameExt + " Prev " + DateTime.Now.ToString("hh-mm-ss");
                            CommitTransaction(t);
                        }

                        // now duplicate the view (with details) which gives the 'Viewpoint' as a new non open uiview
                        t.Start("Duplicate view");
                        var id = view3d.Duplicate(ViewDuplicateOption.Duplicate);
                        t.Commit();

                        var duppedView = (View)fDoc.GetElement(id);
                        t.Start("Rename view");
                        duppedView.Name = sView3DNameExt;
                        t.Commit();

                        // make the indent the new active view
                        fUIDoc.ActiveView = duppedView;
                        // so now it is an open uiview, need to be again zoomed
                        view3d = (View3D)duppedView;
                        // Need this so it has Revit opened it
                        System.Windows.Forms.Application.DoEvents();
                        if (zoomCorners != null && zoomCorners.Count > 1)
                        {
                            uiview = GetActiveUiView(fUIDoc);
                            if (uiview != null)
                            {
                                uiview.ZoomAndCenterRectangle(zoomCorners[0], zoomCorners[1]);
                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                        if (bFoundBefore)
                        {
                            // now remove the non-active previous view
                            t.Start("Delete previous manager view");
                            fDoc.Delete(BCFview.Id);
                            t.Commit();
                        }
                    }
                }
            }

            // algorithm to get maximum extent of visable component's bounding box in the view
            var listSelections = fUIDoc.Selection.GetElementIds();
            // The box is the union of the view bounding boxes of the valid selected elements, and
            // an active section box is switched off first. bAddSet is false when no element was
            // valid, since minX then stays at double.MaxValue, above maxX at double.MinValue.
            var boundingBox = new BoundingBoxXYZ();
            var bAddSet = false;
            double minX = double.MaxValue;
            double minY = double.MaxValue;
            double minZ = double.MaxValue;
            double maxX = double.MinValue;
            double maxY = double.MinValue;
            double maxZ = double.MinValue;
            if (listSelections.Count > 0)
            {
                if (view3d.IsSectionBoxActive)
                {
                    t.Start("Disable bounding box");
                    view3d.IsSectionBoxActive = false;
                    t.Commit();
                }
                for (var i = 0; i < listSelections.Count; i++)
                {
                    var id = listSelections.ElementAt(i);
                    var el = fDoc.GetElement(id);
                    if (IsValidComponent(el, view3d))
                    {
                        var elBox = el.get_BoundingBox(view3d);
                        if (minX > elBox.Min.X)
                        {
                            minX = elBox.Min.X;
                        }
                        if (minY > elBox.Min.Y)
                        {
                            minY = elBox.Min.Y;
                        }
                        if (minZ > elBox.Min.Z)
                        {
                            minZ = elBox.Min.Z;
                        }

                        if (maxX < elBox.Max.X)
                        {
                            maxX = elBox.Max.X;
                        }
                        if (maxY < elBox.Max.Y)
                        {
                            maxY = elBox.Max.Y;
                        }
                        if (maxZ < elBox.Max.Z)
                        {
                            maxZ = elBox.Max.Z;
                        }
                    }
                }
                boundingBox.Min = new XYZ(minX, minY, minZ);
                boundingBox.Max = new XYZ(maxX, maxY, maxZ);
                bAddSet = minX <= maxX;
            }

            // Nothing changes when the view shows no elements. Without a selection, the section
            // box is switched off and on again without setting its extent, as with only invalid
            // elements (a scope box, the survey point) selected.
            var allElements = new FilteredElementCollector(fDoc, view3d.Id).WhereElementIsNotElementType().ToElementIds();
            if (allElements.Count > 0)
            {
                if (!bAddSet)
                {
                    t.Start("Disable bounding box");
                    view3d.IsSectionBoxActive = false;
                    t.Commit();
                }
                t.Start("Enable bounding box and show all components");
                view3d.IsSectionBoxActive = true;

                if (bAddSet)
                {
                    // set section bounding
                    var offsetDis = 0.35 * dUnits;
                    // Each side moves out by 0.35 × dUnits, so every axis of the box grows by 0.7
                    // × dUnits over the union.
                    boundingBox.Max += new XYZ(offsetDis, offsetDis, offsetDis);
                    boundingBox.Min -= new XYZ(offsetDis, offsetDis, offsetDis);
                    view3d.SetSectionBox(boundingBox);
                }
                // After the section box is enabled, every non-type element in the document is
                // unhidden in this view, which clears earlier hide or isolate results.
                allElements = new FilteredElementCollector(fDoc).WhereElementIsNotElementType().ToElementIds();
                view3d.UnhideElements(allElements);
                t.Commit();
                t.Start("Regenerate");
                fDoc.Regenerate();
                t.Commit();
            }
            t?.Dispose();
        }

        /// <summary>
        /// Instance method that wraps replacing the selection with elementsToSelect in its own
        /// transaction on m_uiApp's active document. It must run where the API allows transactions.
        /// </summary>
        public void SelectElements(List<ElementId> elementsToSelect)
        {
            var fUIDoc = m_uiApp.ActiveUIDocument;
            var fDoc = fUIDoc.Document;
            Transaction t;
            t = new Transaction(fDoc);
            t.Start("Update 3D view: Set selection and complete");
            var fListUIDs = fUIDoc.Selection.GetElementIds();
            fListUIDs.Clear();
            fUIDoc.Selection.SetElementIds(fListUIDs);
            if (fListUIDs.Count > 0)
            {
                fUIDoc.ShowElements(elementsToSelect);
            }

            fUIDoc.Selection.SetElementIds(elementsToSelect);
            t.Commit();
        }

        /// <summary>
        /// Walks the document's component list and sorts the ElementId of each GUID the viewpoint
        /// contains into the show, hide, select and color lists. The found count goes up once per
        /// match, and nrOfComponentsInDocument is set to the list size. Returns true if at least
        /// one GUID matched.
        /// </summary>
        public static bool GetElementsToDisplay(Document doc, ref List<ElementId> elementsToHide, ref List<ElementId> elementsToShow, ref List<ElementId> elementsToSelect,
            ref List<ElementId> elementsToColor, BC_ViewPoint viewpoint, ref uint nrOfComponentsInViewpointFound, ref uint nrOfComponentsInDocument, bool bSearchHidden = false)
        {
            var bFound = false;
            var bSelected = false;
            var bVisible = false;
            var bColor = false;
            var nrOfComponentsInViewpoint = viewpoint.GetNumberOfComponentsInSource();
            if (nrOfComponentsInViewpoint > 0)
            {
                // When no retrieve count is set, it defaults to the number of components in the
                // source.
                if (!viewpoint.IsSetNumberOfComponentsToRetrieve())
                {
                    viewpoint.SetNumberOfComponentsToRetrieve(nrOfComponentsInViewpoint);
                }
                try
                {
                    if (WaitForComponentsToBeLoaded(doc))
                    {
                        COMPONENTLIST = ComponentLists.GetComponentList(doc);
                        nrOfComponentsInDocument = (uint)COMPONENTLIST.ifcs_elements.Count;
                        viewpoint.MoveComponentIteratorToFirst();
                        BC_Component fViewComponent = viewpoint.GetComponent();

                        foreach (KeyValuePair<string, ElementId> entry in COMPONENTLIST.ifcs_elements)
                        {
                            ElementId id = entry.Value;
                            try
                            {
                                if (viewpoint.MoveComponentIteratorToIfcGuid(entry.Key))
                                {
                                    nrOfComponentsInViewpointFound = nrOfComponentsInViewpointFound + 1;
                                    bVisible = fViewComponent.IsVisible();
                                    bSelected = fViewComponent.IsSelected();
                                    bColor = !string.IsNullOrEmpty(fViewComponent.GetColor());
                                    // Visible components are shown; invisible ones are hidden only
                                    // if they are neither selected nor colored. Independently,
                                    // selected ones are selected, and colored ones that are not
                                    // selected are colored. Example: an invisible, unselected,
                                    // colored component lands only in elementsToColor, and
                                    // Do_ZoomTo3D adds it back into the isolated set.
                                    if (bVisible)
                                    {
                                        elementsToShow.Add(id);
                                    }
                                    else if (!bSelected && !bColor)
                                    {
                                        elementsToHide.Add(id);
                                    }
                                    if (bSelected)
                                    {
                                        elementsToSelect.Add(id);
                                    }

                                    if (!bSelected & bColor)
                                    {
                                        elementsToColor.Add(id);
                                    }
                                    bFound = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure on one entry is reported and the walk continues.
                                // Errors around the whole walk are shown in a message box instead.
                                Globals.HandleException(ex);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                bFound = false;
            }
            return bFound;
        }

        /// <summary>
        /// Takes the value of the first IfcGUID parameter that has one. Otherwise it derives a GUID
        /// from the element's export id, so every element receives a value.
        /// </summary>
        public static string GetElement_IFCguid(Element el, Document doc)
        {
            var sGuid = "";
            foreach (Parameter parameter in el.Parameters)
            {
                if (parameter.Definition.Name.Equals("IfcGUID") && parameter.HasValue)
                {
                    sGuid = parameter.AsString();
                    break;
                }
            }
            // fallback/speedup: compute Guid for each element
            if (sGuid.Equals(""))
            {
                sGuid = IfcGuid.ToIfcGuid(ExportUtils.GetExportId(doc, el.Id)).ToString();
            }
            return sGuid;
        }

        /// <summary>
        /// Subtracts n scaled by t = p·n + d; with a unit n the result satisfies result·n = -d.
        /// Example: p (1, 2, 3), n (0, 0, 1) and d 0 give t 3 and the point (1, 2, 0). Do_ZoomTo3D
        /// only uses differences of projected points, so the plane offset cancels out.
        /// </summary>
        public static XYZ ProjectPointOnPlane(XYZ p, XYZ n, double d)
        {
            var t = Dot(p, n) + d;
            var v = n * t;
            return p - v;
        }

        public static double Dot(XYZ a, XYZ b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        /// <summary>
        /// Rotates about Z by the position's angle and then adds east-west, north-south and
        /// elevation.
        /// </summary>
        public static void AddProjectBasePointToPoint(ref BC_3DPoint point, ProjectPosition projectPosition)
        {
            MoveRotatePoint(ref point, projectPosition.Angle, new XYZ(projectPosition.EastWest, projectPosition.NorthSouth, projectPosition.Elevation));
        }

        public static void AddProjectBasePointToDirection(ref BC_3DPoint dir, double angle)
        {
            MoveRotatePoint(ref dir, angle, XYZ.Zero);
        }

        /// <summary>
        /// Exact inverse of AddProjectBasePointToPoint: the offset is subtracted first and the
        /// rotation uses the negative angle, undoing rotate-then-add in reverse order.
        /// </summary>
        public static void SubtractProjectBasePointFromPoint(ref BC_3DPoint point, ProjectPosition projectPosition)
        {
            point = new BC_3DPoint(
                point.GetX() - projectPosition.EastWest,
                point.GetY() - projectPosition.NorthSouth,
                point.GetZ() - projectPosition.Elevation);
            MoveRotatePoint(ref point, -projectPosition.Angle, XYZ.Zero);
        }

        public static void SubtractProjectBasePointFromDirection(ref BC_3DPoint dir, double angle)
        {
            MoveRotatePoint(ref dir, -angle, XYZ.Zero);
        }

        /// <summary>
        /// Rotates X and Y counterclockwise about the Z axis by angle in radians, then adds the
        /// offset; Z only receives the offset. Example: (1, 0, 5) at π/2 with offset (10, 20, 1)
        /// rotates to (0, 1) and ends at (10, 21, 6).
        /// </summary>
        private static void MoveRotatePoint(ref BC_3DPoint point, double angle, XYZ offset)
        {
            var x1 = point.GetX();
            var y1 = point.GetY();
            var x2 = x1 * Math.Cos(angle) - y1 * Math.Sin(angle);
            var y2 = x1 * Math.Sin(angle) + y1 * Math.Cos(angle);
            x2 += offset.X;
            y2 += offset.Y;

            point = new BC_3DPoint(x2, y2, point.GetZ() + offset.Z);
        }

        /// <summary>
        /// Family documents get no list; for projects the list is built with the stored progress
        /// label and bar.
        /// </summary>
        public static void CreateComponentlist(Document doc)
        {
            if (doc.IsFamilyDocument)
            {
                // for now don't support family documents
            }
            else
            {
                ComponentLists.CreateComponentList(doc, _progressLabel, _progressBar);
            }
        }

        public static void RemoveComponentlist(Document doc)
        {
            if (doc.IsFamilyDocument)
            {
                // for now don't support family documents
            }
            else
            {
                ComponentLists.RemoveComponentList(doc);
            }
        }

        /// <summary>
        /// Resolves the id and passes the element on. Exceptions while resolving or adding are
        /// reported rather than thrown.
        /// </summary>
        public static void AddComponent(ElementId elementId, Document doc)
        {
            if (doc.IsFamilyDocument)
            {
                // for now don't support family documents
                return;
            }
            try
            {
                AddComponent(doc.GetElement(elementId), doc);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Only elements passing the view-free IsValidComponent are added, under their IfcGUID
        /// parameter or a computed GUID. Nothing is added when the document has no list.
        /// </summary>
        public static void AddComponent(Element element, Document doc)
        {
            if (doc.IsFamilyDocument)
            {
                // for now don't support family documents
                return;
            }
            if (IsValidComponent(element))
            {
                var elementIfcGuid = GetElement_IFCguid(element, doc);
                if (WaitForComponentsToBeLoaded(doc))
                {
                    ComponentLists.GetComponentList(doc).AddComponent(element.Id, elementIfcGuid);
                }
            }
        }

        public static void DeleteComponent(ElementId elementId, Document doc)
        {
            if (doc.IsFamilyDocument)
            {
                // for now don't support family documents
                return;
            }

            if (WaitForComponentsToBeLoaded(doc))
            {
                ComponentLists.GetComponentList(doc).RemoveComponent(elementId);
            }
        }

        /// <summary>
        /// Blocks the calling thread under a wait cursor, polling IsLoaded every 100 ms with no
        /// timeout. Returns false for family documents and for documents without a list, and true
        /// once the list is loaded.
        /// </summary>
        public static bool WaitForComponentsToBeLoaded(Document doc)
        {
            if (doc.IsFamilyDocument)
            {
                // for now don't support family documents
                return false;
            }

            if (ComponentLists.Exists(doc))
            {
                if (!ComponentLists.GetComponentList(doc).IsLoaded)
                {
                    var cursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    while (!ComponentLists.GetComponentList(doc).IsLoaded)
                    {
                        Thread.Sleep(100);
                    }
                    Cursor.Current = cursor;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Non-blocking check: false when there is no active document or no list for it.
        /// </summary>
        public static bool IsListLoaded()
        {
            var bLoaded = false;
            if ((m_uiApp != null) && (m_uiApp.ActiveUIDocument != null) && (m_uiApp.ActiveUIDocument.Document != null))
            {
                var fList = ComponentLists.GetComponentList(m_uiApp.ActiveUIDocument.Document);
                if (fList != null)
                {
                    bLoaded = fList.IsLoaded;
                }
            }
            return bLoaded;
        }

        /// <summary>
        /// Shows a Revit TaskDialog in place of a MessageBox, taking the same argument types.
        /// Warning, Information and Error map to matching icons, and any other value to none.
        /// YesNo, OKCancel, YesNoCancel and RetryCancel map to those buttons, and anything else to
        /// OK alone. The result maps back, e.g. Yes to DialogResult.Yes, and any other result to
        /// None.
        /// </summary>
        public static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            var td = new Autodesk.Revit.UI.TaskDialog(caption)
            {
                MainContent = text,
                MainIcon = icon switch
                {
                    MessageBoxIcon.Warning => Autodesk.Revit.UI.TaskDialogIcon.TaskDialogIconWarning,
                    MessageBoxIcon.Information => Autodesk.Revit.UI.TaskDialogIcon.TaskDialogIconInformation,
                    MessageBoxIcon.Error => Autodesk.Revit.UI.TaskDialogIcon.TaskDialogIconError,
                    _ => Autodesk.Revit.UI.TaskDialogIcon.TaskDialogIconNone,
                },
                CommonButtons = buttons switch
                {
                    MessageBoxButtons.YesNo => TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
                    MessageBoxButtons.OKCancel => TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel,
                    MessageBoxButtons.YesNoCancel => TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No | TaskDialogCommonButtons.Cancel,
                    MessageBoxButtons.RetryCancel => TaskDialogCommonButtons.Retry | TaskDialogCommonButtons.Cancel,
                    _ => TaskDialogCommonButtons.Ok,
                }
            };
            return td.Show() switch
            {
                TaskDialogResult.Ok => DialogResult.OK,
                TaskDialogResult.No => DialogResult.No,
                TaskDialogResult.Yes => DialogResult.Yes,
                TaskDialogResult.Retry => DialogResult.Retry,
                TaskDialogResult.Cancel => DialogResult.Cancel,
                _ => DialogResult.None,
            };
        }

        /// <summary>
        /// Posts the command registered for the Settings push button; Revit runs a posted command
        /// after the current API call returns. Lookup and posting failures are ignored.
        /// </summary>
        public static void InvokeSettingsCommand()
        {
            try
            {
                // Find out the RevitCommandId for the command push button "Settings".
                RevitCommandId id = RevitCommandId.LookupCommandId("CustomCtrl_%CustomCtrl_%JaltaTra%BCF Manager%Settings");

                // Post a command for executing by Revit API. 
                m_uiApp.PostCommand(id);
            }
            catch (Exception)
            {
                // nothing to be done here
            }
        }
    }
}
