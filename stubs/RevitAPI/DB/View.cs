// Stand-in for the host's views (Autodesk.Revit.DB.View, View3D, ViewOrientation3D): camera,
// section box, crop box, hidden elements and temporary hide/isolate kept per view; only the
// members the plug-in calls, plus a public constructor for non-3D views.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Keeps per-view state: base views hold hidden element and category sets, crop box flags and a
    /// template link, and 3D views add a camera, a section box and a temporary hide set that Shows
    /// joins with the permanent one; each setter first hands Changing a lambda that puts the old
    /// value back.
    /// </summary>
    public enum ViewType
    {
        Undefined, FloorPlan, CeilingPlan, Elevation, ThreeD, Schedule, DrawingSheet, ProjectBrowser, Report,
        DraftingView, Legend, SystemBrowser, EngineeringPlan, AreaPlan, Section, Detail, CostReport, LoadsReport,
        PresureLossReport, ColumnSchedule, PanelSchedule, Walkthrough, Rendering, Internal,
    }

    public enum TemporaryViewMode { RevealHiddenElements, TemporaryHideIsolate }

    public enum ViewDuplicateOption { Duplicate }

    public class View : Element
    {
        private bool _cropBoxActive;
        private bool _cropBoxVisible;
        private ElementId _viewTemplateId = ElementId.InvalidElementId;
        internal HashSet<ElementId> Hidden = new HashSet<ElementId>();
        internal HashSet<ElementId> HiddenCategories = new HashSet<ElementId>();

        /// <summary>A view of the given type (a plan, section ... or a view template of that type).</summary>
        public View(Document document, ViewType viewType, string name, bool isTemplate = false) : base(document, null, name)
        {
            ViewType = viewType;
            IsTemplate = isTemplate;
        }

        public ViewType ViewType { get; }
        public bool IsTemplate { get; }
        public string Title => $"{ViewType}: {Name}";

        public virtual XYZ Origin => XYZ.Zero;
        public virtual XYZ RightDirection => XYZ.BasisX;
        public virtual XYZ UpDirection => XYZ.BasisY;
        /// <summary>Points from the screen towards the viewer.</summary>
        public virtual XYZ ViewDirection => XYZ.BasisZ;

        public bool CropBoxActive
        {
            get => _cropBoxActive;
            set { var old = _cropBoxActive; Changing(() => _cropBoxActive = old); _cropBoxActive = value; }
        }

        public bool CropBoxVisible
        {
            get => _cropBoxVisible;
            set { var old = _cropBoxVisible; Changing(() => _cropBoxVisible = old); _cropBoxVisible = value; }
        }

        public ElementId ViewTemplateId
        {
            get => _viewTemplateId;
            set
            {
                if (value != ElementId.InvalidElementId && !IsValidViewTemplate(value))
                    throw new ArgumentException("The element is not a view template that can be applied to this view.");
                var old = _viewTemplateId;
                Changing(() => _viewTemplateId = old);
                _viewTemplateId = value;
            }
        }

        public bool IsValidViewTemplate(ElementId templateId) =>
            Document.GetElement(templateId) is View template && template.IsTemplate && template.ViewType == ViewType && !IsTemplate;

        public void UnhideElements(ICollection<ElementId> elementIds)
        {
            var old = new HashSet<ElementId>(Hidden);
            Changing(() => Hidden = old);
            Hidden.ExceptWith(elementIds);
        }

        internal virtual bool Shows(Element element) =>
            !Hidden.Contains(element.Id) && !HiddenCategories.Contains(element.Category.Id);
    }

    public class ViewOrientation3D
    {
        public ViewOrientation3D(XYZ eyePosition, XYZ upDirection, XYZ forwardDirection)
        {
            EyePosition = eyePosition;
            UpDirection = upDirection;
            ForwardDirection = forwardDirection;
        }

        public XYZ EyePosition { get; }
        public XYZ UpDirection { get; }
        public XYZ ForwardDirection { get; }
    }

    public class View3D : View
    {
        private ViewOrientation3D _orientation;
        private BoundingBoxXYZ _sectionBox;
        private bool _sectionBoxActive;
        private HashSet<ElementId> _temporaryHidden = new HashSet<ElementId>();
        private bool _hideIsolateActive;

        private View3D(Document document, ElementId viewFamilyTypeId, string name, bool isPerspective) : base(document, ViewType.ThreeD, name)
        {
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || type.ViewFamily != ViewFamily.ThreeDimensional)
                throw new ArgumentException("viewFamilyTypeId is not a 3D view family type.");
            IsPerspective = isPerspective;
            CropBoxActive = isPerspective;
            Parameters.Insert(new Parameter("Far Clip Offset", BuiltInParameter.RANGE_OFFSET_PARAM, null));
            // Looking down from the south-east corner at the model's centre.
            var box = document.ModelExtents();
            var centre = (box.Min + box.Max) * 0.5;
            var forward = new XYZ(-1, 1, -1).Normalize();
            var up = new XYZ(-1, 1, 2).Normalize();
            _orientation = new ViewOrientation3D(centre - forward * (box.Max - box.Min).GetLength(), up, forward);
            _sectionBox = box;
        }

        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId) =>
            new View3D(document, viewFamilyTypeId, NextName(document, "3D View "), false);

        public static View3D CreatePerspective(Document document, ElementId viewFamilyTypeId) =>
            new View3D(document, viewFamilyTypeId, NextName(document, "3D View "), true);

        private static string NextName(Document document, string prefix)
        {
            var n = 1;
            while (document.Elements.OfType<View>().Any(v => v.Name == prefix + n))
                n++;
            return prefix + n;
        }

        public bool IsPerspective { get; }
        public bool IsLocked { get; private set; }

        public override XYZ Origin => _orientation.EyePosition;
        public override XYZ UpDirection => _orientation.UpDirection;
        public override XYZ RightDirection => _orientation.ForwardDirection.CrossProduct(_orientation.UpDirection);
        public override XYZ ViewDirection => _orientation.ForwardDirection * -1;

        public ViewOrientation3D GetOrientation() => _orientation;

        public void SetOrientation(ViewOrientation3D orientation)
        {
            var old = _orientation;
            Changing(() => _orientation = old);
            MoveCamera(orientation);
        }

        /// <summary>A zoom of the view's window moves the camera without changing the model.</summary>
        internal void MoveCamera(ViewOrientation3D orientation) =>
            _orientation = new ViewOrientation3D(orientation.EyePosition, orientation.UpDirection.Normalize(), orientation.ForwardDirection.Normalize());

        /// <summary>
        /// Only clears the flag, with no call to Changing. Nothing in this stub sets IsLocked to
        /// true, so every view here stays unlocked, unlike the host, where a 3D view can be saved
        /// and locked.
        /// </summary>
        public void Unlock() => IsLocked = false;

        public bool IsSectionBoxActive
        {
            get => _sectionBoxActive;
            set { var old = _sectionBoxActive; Changing(() => _sectionBoxActive = old); _sectionBoxActive = value; }
        }

        /// <summary>The section box; its Enabled tells whether it is active.</summary>
        public BoundingBoxXYZ GetSectionBox()
        {
            var box = _sectionBox.Copy();
            box.Enabled = _sectionBoxActive;
            return box;
        }

        public void SetSectionBox(BoundingBoxXYZ box)
        {
            var old = _sectionBox;
            Changing(() => _sectionBox = old);
            _sectionBox = box.Copy();
            IsSectionBoxActive = box.Enabled;
        }

        public bool CanViewBeDuplicated(ViewDuplicateOption option) => !IsTemplate;

        /// <summary>
        /// The option argument is ignored, and the copy takes the document's first 3D view family
        /// type rather than the source view's own type, as the host would keep.
        /// </summary>
        public ElementId Duplicate(ViewDuplicateOption option)
        {
            var copy = new View3D(Document, Document.Elements.OfType<ViewFamilyType>().First(t => t.ViewFamily == ViewFamily.ThreeDimensional).Id,
                NextName(Document, Name + " Copy "), IsPerspective)
            {
                _orientation = _orientation,
                _sectionBox = _sectionBox.Copy(),
                _sectionBoxActive = _sectionBoxActive,
                Hidden = new HashSet<ElementId>(Hidden),
                HiddenCategories = new HashSet<ElementId>(HiddenCategories),
            };
            copy.CropBoxActive = CropBoxActive;
            copy.CropBoxVisible = CropBoxVisible;
            return copy.Id;
        }

        /// <summary>
        /// RevealHiddenElements always gives false here, and DisableTemporaryViewMode ignores it,
        /// because nothing in this stub turns that mode on; in the host, revealing hidden elements
        /// is a temporary mode of its own that can be active.
        /// </summary>
        public bool IsInTemporaryViewMode(TemporaryViewMode mode) => mode == TemporaryViewMode.TemporaryHideIsolate && _hideIsolateActive;

        public bool IsTemporaryHideIsolateActive() => _hideIsolateActive;

        public void HideElementsTemporary(ICollection<ElementId> elementIds) => SetTemporaryHidden(_temporaryHidden.Union(elementIds), true);

        /// <summary>Temporarily hides every element of the document that can be hidden, except these.</summary>
        public void IsolateElementsTemporary(ICollection<ElementId> elementIds) =>
            SetTemporaryHidden(Document.Elements.Where(e => e.CanBeHidden(this)).Select(e => e.Id).Except(elementIds), true);

        public void DisableTemporaryViewMode(TemporaryViewMode mode)
        {
            if (mode == TemporaryViewMode.TemporaryHideIsolate)
                SetTemporaryHidden(new ElementId[0], false);
        }

        public void ConvertTemporaryHideIsolateToPermanent()
        {
            var old = new HashSet<ElementId>(Hidden);
            Changing(() => Hidden = old);
            Hidden.UnionWith(_temporaryHidden);
            SetTemporaryHidden(new ElementId[0], false);
        }

        private void SetTemporaryHidden(IEnumerable<ElementId> ids, bool active)
        {
            var (oldIds, oldActive) = (_temporaryHidden, _hideIsolateActive);
            Changing(() => (_temporaryHidden, _hideIsolateActive) = (oldIds, oldActive));
            _temporaryHidden = new HashSet<ElementId>(ids);
            _hideIsolateActive = active;
        }

        internal override bool Shows(Element element) => base.Shows(element) && !_temporaryHidden.Contains(element.Id);
    }
}
