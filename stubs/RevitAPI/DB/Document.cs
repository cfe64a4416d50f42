// Stand-in for the host's project document (Autodesk.Revit.DB.Document and its set, transactions,
// element ids, collector, project location): a document holds its elements in memory; only the
// members the plug-in calls, plus a few obvious construction members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.UI;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        private readonly List<Element> _elements = new List<Element>();
        private long _nextId = 1;
        private readonly bool _created;

        internal Transaction OpenTransaction;
        internal readonly List<UIView> OpenViews = new List<UIView>();
        internal UIView ActiveUIView;
        internal List<ElementId> Selected = new List<ElementId>();
        internal readonly List<Category> Categories = new List<Category>();
        internal readonly Dictionary<string, IDictionary<ExportIFCCategoryKey, ExportIFCCategoryInfo>> IfcTemplates =
            new Dictionary<string, IDictionary<ExportIFCCategoryKey, ExportIFCCategoryInfo>>();

        /// <summary>An empty project: one 3D view family type, the project base point and the survey point.</summary>
        internal Document(Application application, string pathName)
        {
            Application = application;
            PathName = pathName;
            new ViewFamilyType(this, "3D View", ViewFamily.ThreeDimensional);
            new BasePoint(this, false);
            new BasePoint(this, true);
            _created = true;
        }

        public Application Application { get; }
        public string PathName { get; private set; }
        public string Title => Path.GetFileNameWithoutExtension(PathName);
        /// <summary>
        /// These are fixed values in this stub, so every document counts as a writable, unlinked
        /// project; in the Revit API they reflect the actual document.
        /// </summary>
        public bool IsFamilyDocument => false;
        public bool IsLinked => false;
        public bool IsDetached => false;
        public bool IsReadOnly => false;
        public ProjectLocation ActiveProjectLocation { get; } = new ProjectLocation();
        public View ActiveView => ActiveUIView?.View;

        internal IEnumerable<Element> Elements => _elements;

        /// <summary>The box around all element boxes; a 20 ft cube about the origin when there are none.</summary>
        internal BoundingBoxXYZ ModelExtents()
        {
            var boxes = _elements.Select(e => e.get_BoundingBox(null)).Where(b => b != null).ToList();
            if (boxes.Count == 0)
                return new BoundingBoxXYZ { Min = new XYZ(-10, -10, -10), Max = new XYZ(10, 10, 10) };
            return new BoundingBoxXYZ
            {
                Min = new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z)),
                Max = new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z)),
            };
        }

        internal ElementId NewCategoryId() => new ElementId(_nextId++);

        internal ElementId Add(Element element)
        {
            var id = new ElementId(_nextId++);
            _elements.Add(element);
            Record(() => _elements.Remove(element), id, null);
            return id;
        }

        /// <summary>Notes a change: undone on roll back; added/deleted ids go to DocumentChanged on commit.
        /// As in the host, a change needs an open transaction (except the new project's own elements).</summary>
        internal void Record(Action undo, ElementId added = null, ElementId deleted = null)
        {
            if (OpenTransaction == null && _created)
                throw new InvalidOperationException("Attempt to modify the model outside of transaction.");
            OpenTransaction?.Log(undo, added, deleted);
        }

        public Element GetElement(ElementId id) => id == null ? null : _elements.FirstOrDefault(e => e.Id == id);

        /// <summary>
        /// This stub removes and returns only the given id, unlike the Revit API, which also
        /// deletes dependent elements and returns all their ids.
        /// </summary>
        public ICollection<ElementId> Delete(ElementId id)
        {
            var element = GetElement(id) ?? throw new ArgumentException("The element does not exist in the document.");
            var index = _elements.IndexOf(element);
            _elements.RemoveAt(index);
            var uiView = OpenViews.FirstOrDefault(v => v.View == element);
            if (uiView != null)
                OpenViews.Remove(uiView);
            Record(() =>
            {
                _elements.Insert(index, element);
                if (uiView != null)
                    OpenViews.Add(uiView);
            }, null, id);
            return new List<ElementId> { id };
        }

        /// <summary>Nothing is derived lazily in the stand-in, so there is nothing to bring up to date.</summary>
        public void Regenerate() { }

        /// <summary>IFC export runs the active server of the IFC exporter service, as the host does.</summary>
        public bool Export(string folder, string name, IFCExportOptions options)
        {
            // folder, name and options are not passed on here and no file is written, unlike the
            // Revit API, which exports into that folder under that name with those options.
            var service = (SingleServerService)ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.IFCExporterService);
            if (!(service.GetServer(service.GetActiveServerId()) is IExporterIFC exporter))
                return false;
            exporter.ExportIFC(this, new ExporterIFC(), ActiveView);
            return true;
        }

        /// <summary>Closes the document (DocumentClosing is raised first).</summary>
        public bool Close(bool saveModified)
        {
            // saveModified is ignored, nothing is saved and true is returned, unlike the Revit
            // API, which saves a modified document first when saveModified is true.
            Application.OnDocumentClosing(this);
            return true;
        }

        /// <summary>
        /// Only PathName changes here and no file is written, unlike the Revit API, which saves the
        /// document to filepath.
        /// </summary>
        public void SaveAs(string filepath)
        {
            var original = PathName;
            PathName = filepath;
            Application.OnDocumentSavedAs(this, original);
        }
    }

    public class DocumentSet
    {
        internal readonly List<Document> Items = new List<Document>();
        public int Size => Items.Count;
    }

    public class ElementId : IEquatable<ElementId>
    {
        public ElementId(long id) { Value = id; }

        public long Value { get; }
        public static ElementId InvalidElementId => new ElementId(-1);

        public bool Equals(ElementId other) => !(other is null) && other.Value == Value;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    /// <summary>
    /// This is empty in this stub, unlike the Revit API's ElementSet, which holds elements and has
    /// members such as Insert and Size.
    /// </summary>
    public class ElementSet { }

    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed }

    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private readonly string _name;
        private readonly List<Action> _undo = new List<Action>();
        private readonly List<ElementId> _added = new List<ElementId>();
        private readonly List<ElementId> _deleted = new List<ElementId>();
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public Transaction(Document document) : this(document, null) { }

        public Transaction(Document document, string name)
        {
            _document = document;
            _name = name;
        }

        public TransactionStatus Start() => Start(_name);

        public TransactionStatus Start(string name)
        {
            if (_document.OpenTransaction != null)
                throw new InvalidOperationException("A transaction is already open in the document.");
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A transaction needs a name.");
            _undo.Clear();
            _added.Clear();
            _deleted.Clear();
            _document.OpenTransaction = this;
            return _status = TransactionStatus.Started;
        }

        internal void Log(Action undo, ElementId added, ElementId deleted)
        {
            _undo.Add(undo);
            if (added != null)
                _added.Add(added);
            if (deleted != null && !_added.Remove(deleted))
                _deleted.Add(deleted);
        }

        public bool HasStarted() => _status == TransactionStatus.Started;

        public TransactionStatus Commit()
        {
            End();
            _status = TransactionStatus.Committed;
            if (_added.Count > 0 || _deleted.Count > 0)
                _document.Application.OnDocumentChanged(new DocumentChangedEventArgs(_document, _added.ToList(), _deleted.ToList()));
            return _status;
        }

        public TransactionStatus RollBack()
        {
            End();
            for (var i = _undo.Count - 1; i >= 0; i--)
                _undo[i]();
            return _status = TransactionStatus.RolledBack;
        }

        private void End()
        {
            if (_status != TransactionStatus.Started)
                throw new InvalidOperationException("The transaction has not been started.");
            _document.OpenTransaction = null;
        }

        public void Dispose()
        {
            if (_status == TransactionStatus.Started)
                RollBack();
        }
    }

    /// <summary>Elements of a document, filtered when enumerated; the filters narrow the collector itself.</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document _document;
        private readonly List<Func<Element, bool>> _filters = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document)
        {
            _document = document;
        }

        /// <summary>Only the elements shown in the given view.</summary>
        public FilteredElementCollector(Document document, ElementId viewId) : this(document)
        {
            var view = (View)document.GetElement(viewId);
            _filters.Add(e => e.Category != null && !(e is ElementType) && !(e is View) && view.Shows(e));
        }

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);
        public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(e => e.Category?.Id.Value == (long)category);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));

        private FilteredElementCollector Where(Func<Element, bool> filter)
        {
            _filters.Add(filter);
            return this;
        }

        public ICollection<ElementId> ToElementIds() => this.Select(e => e.Id).ToList();
        public IList<Element> ToElements() => this.ToList();

        public IEnumerator<Element> GetEnumerator() =>
            _document.Elements.Where(e => _filters.All(f => f(e))).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class ExportUtils
    {
        public static Guid GetExportId(Document document, ElementId elementId) => document.GetElement(elementId).ExportId;
    }

    public class BasePoint : Element
    {
        internal BasePoint(Document document, bool isShared)
            : base(document, Category.Of(document, isShared ? BuiltInCategory.OST_SharedBasePoint : BuiltInCategory.OST_ProjectBasePoint,
                isShared ? "Survey Point" : "Project Base Point"), isShared ? "Survey Point" : "Project Base Point")
        {
            IsShared = isShared;
        }

        public bool IsShared { get; }

        /// <summary>Position in the document's internal coordinates.</summary>
        public XYZ Position { get; set; } = XYZ.Zero;

        public static BasePoint GetProjectBasePoint(Document document) => document.Elements.OfType<BasePoint>().First(p => !p.IsShared);
        public static BasePoint GetSurveyPoint(Document document) => document.Elements.OfType<BasePoint>().First(p => p.IsShared);
    }

    /// <summary>Shared coordinates: a point p maps to Rz(Angle)·p + (EastWest, NorthSouth, Elevation).</summary>
    public class ProjectLocation
    {
        private ProjectPosition _atOrigin = new ProjectPosition(0, 0, 0, 0);

        public ProjectPosition GetProjectPosition(XYZ point)
        {
            var shared = Transform.CreateRotationAtPoint(XYZ.BasisZ, _atOrigin.Angle, XYZ.Zero).OfPoint(point)
                + new XYZ(_atOrigin.EastWest, _atOrigin.NorthSouth, _atOrigin.Elevation);
            return new ProjectPosition(shared.X, shared.Y, shared.Z, _atOrigin.Angle);
        }

        public void SetProjectPosition(XYZ point, ProjectPosition position)
        {
            var rotated = Transform.CreateRotationAtPoint(XYZ.BasisZ, position.Angle, XYZ.Zero).OfPoint(point);
            _atOrigin = new ProjectPosition(position.EastWest - rotated.X, position.NorthSouth - rotated.Y, position.Elevation - rotated.Z, position.Angle);
        }
    }

    public class ProjectPosition
    {
        public ProjectPosition(double eastWest, double northSouth, double elevation, double angle)
        {
            EastWest = eastWest;
            NorthSouth = northSouth;
            Elevation = elevation;
            Angle = angle;
        }

        public double EastWest { get; }
        public double NorthSouth { get; }
        public double Elevation { get; }
        public double Angle { get; }
    }
}
