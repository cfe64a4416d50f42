/*
 * Holds one viewpoint of an issue: its cameras, clipping planes, per-component flags, snapshot and
 * 2D drawing viewport. Every edit is reported to the owning issue through Touch. Components are
 * stored as plain ComponentData records and read back through a cursor.
 * MoveComponentIteratorToFirst, ToNext or ToIfcGuid positions m_iterator, and the single
 * BC_Component returned by GetComponent reads whichever record the cursor points at when its
 * getters run. A retrieval limit caps how far the cursor can reach without removing records.
 * BC_SnapShot keeps the PNG bytes and builds a smaller PNG thumbnail from them on first request,
 * caching it until the image is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BCF_DOTNET
{
    /// <summary>
    /// A viewpoint: camera (perspective or orthogonal), components with visibility, selection
    /// and colour, clipping planes, snapshot and, for 2D views, the drawing viewport. Components
    /// are read through an iterator; GetComponent returns a view on its current position.
    /// </summary>
    internal class BC_ViewPoint
    {
        /// <summary>
        /// The owning issue: every setter marks it modified, and the snapshot reaches it through
        /// this field.
        /// </summary>
        internal readonly BC_Issue m_issue;
        internal string m_guid;
        internal uint m_projectionType;
        internal BC_3DPoint m_orthoViewPoint, m_orthoDirection, m_orthoUp;
        internal double m_orthoScale;
        internal BC_3DPoint m_perspViewPoint, m_perspDirection, m_perspUp;
        internal double m_perspFieldOfView;
        internal readonly List<ComponentData> m_components = new List<ComponentData>();
        internal readonly List<BC_ClippingPlane> m_clippingPlanes = new List<BC_ClippingPlane>();
        internal XElement m_lines;   // kept as read
        internal readonly BC_SnapShot m_snapShot;
        /// <summary>
        /// Cursor into m_components. It is valid only while below GetNumberOfComponents, which
        /// Current checks on every read.
        /// </summary>
        private int m_iterator;
        /// <summary>
        /// Null means no limit; otherwise the cursor can reach at most this many records from the
        /// start of the list.
        /// </summary>
        private uint? m_toRetrieve;
        /// <summary>
        /// One shared view object that stores no component itself, so every caller of GetComponent
        /// gets this same instance reading the current record.
        /// </summary>
        private readonly BC_Component m_current;

        // Drawing viewport (2D views)
        internal string m_dvClient = string.Empty, m_dvViewName = string.Empty;
        internal uint m_dvViewType, m_dvViewId1, m_dvViewId2;
        internal int m_dvViewStory;
        internal BC_2DPoint m_dvLeftTop = new BC_2DPoint(0, 0), m_dvRightBottom = new BC_2DPoint(0, 0);

        /// <summary>
        /// One component's stored state. A new record is visible and uncoloured, and an empty Color
        /// means no colour entry when the viewpoint is written out.
        /// </summary>
        internal class ComponentData
        {
            internal string IfcGuid, Color = string.Empty, OriginatingSystem, AuthoringToolId;
            internal bool Selected, Visible = true;
        }

        internal BC_ViewPoint(BC_Issue issue, string guid)
        {
            m_issue = issue;
            m_guid = guid;
            // The snapshot and the component view are created once, hold this viewpoint, and live
            // as long as it does.
            m_snapShot = new BC_SnapShot(this);
            m_current = new BC_Component(this);
            // All six camera fields start at the origin; the setters below replace a field rather
            // than change the point it holds.
            m_orthoViewPoint = m_orthoDirection = m_orthoUp = m_perspViewPoint = m_perspDirection = m_perspUp = new BC_3DPoint(0, 0, 0);
        }

        /// <summary>A copy of this viewpoint under a new guid.</summary>
        internal BC_ViewPoint Duplicate(string guid)
        {
            var copy = new BC_ViewPoint(m_issue, guid);
            copy.m_projectionType = m_projectionType;
            copy.m_orthoViewPoint = m_orthoViewPoint; copy.m_orthoDirection = m_orthoDirection; copy.m_orthoUp = m_orthoUp; copy.m_orthoScale = m_orthoScale;
            copy.m_perspViewPoint = m_perspViewPoint; copy.m_perspDirection = m_perspDirection; copy.m_perspUp = m_perspUp; copy.m_perspFieldOfView = m_perspFieldOfView;
            // Component records are rebuilt field by field, so later edits to the copy's flags
            // leave this viewpoint's records untouched.
            foreach (var c in m_components)
                copy.m_components.Add(new ComponentData { IfcGuid = c.IfcGuid, Color = c.Color, OriginatingSystem = c.OriginatingSystem, AuthoringToolId = c.AuthoringToolId, Selected = c.Selected, Visible = c.Visible });
            // The same plane objects are added to the copy; BC_ClippingPlane has no setters, so
            // neither viewpoint can alter a plane the other holds.
            copy.m_clippingPlanes.AddRange(m_clippingPlanes);
            // The XElement copy constructor gives the copy its own line element tree.
            copy.m_lines = m_lines == null ? null : new XElement(m_lines);
            // Only the image is carried over; the copy's thumbnail cache starts empty, so the copy
            // builds its own thumbnail on first request.
            copy.m_snapShot.m_image = m_snapShot.m_image;
            copy.m_dvClient = m_dvClient; copy.m_dvViewName = m_dvViewName; copy.m_dvViewType = m_dvViewType; copy.m_dvViewStory = m_dvViewStory;
            copy.m_dvViewId1 = m_dvViewId1; copy.m_dvViewId2 = m_dvViewId2; copy.m_dvLeftTop = m_dvLeftTop; copy.m_dvRightBottom = m_dvRightBottom;
            return copy;
        }

        /// <summary>
        /// Every setter below ends here, so the issue is marked modified after each single edit.
        /// </summary>
        private void Changed() => m_issue.Touch();

        public string GetGuid() => m_guid;
        public BC_Project GetProject() => m_issue.m_project;

        /// <summary>Index into the project's projection types: 0 none, 1 orthogonal, 2 perspective, 3 drawing.</summary>
        public uint GetProjectionType() => m_projectionType;
        public void SetProjectionType(uint type) { m_projectionType = type; Changed(); }

        public BC_3DPoint GetOrthogonalCameraViewPoint() => m_orthoViewPoint;
        public BC_3DPoint GetOrthogonalCameraDirection() => m_orthoDirection;
        public BC_3DPoint GetOrthogonalCameraUpVector() => m_orthoUp;
        public double GetOrthogonalCameraViewToWorldScale() => m_orthoScale;
        public void SetOrthogonalCameraViewPoint(BC_3DPoint p) { m_orthoViewPoint = p; Changed(); }
        public void SetOrthogonalCameraDirection(BC_3DPoint p) { m_orthoDirection = p; Changed(); }
        public void SetOrthogonalCameraUpVector(BC_3DPoint p) { m_orthoUp = p; Changed(); }
        public void SetOrthogonalCameraViewToWorldScale(double scale) { m_orthoScale = scale; Changed(); }

        public BC_3DPoint GetPerspectiveCameraViewPoint() => m_perspViewPoint;
        public BC_3DPoint GetPerspectiveCameraDirection() => m_perspDirection;
        public BC_3DPoint GetPerspectiveCameraUpVector() => m_perspUp;
        public double GetPerspectiveCameraFieldOfView() => m_perspFieldOfView;
        public void SetPerspectiveCameraViewPoint(BC_3DPoint p) { m_perspViewPoint = p; Changed(); }
        public void SetPerspectiveCameraDirection(BC_3DPoint p) { m_perspDirection = p; Changed(); }
        public void SetPerspectiveCameraUpVector(BC_3DPoint p) { m_perspUp = p; Changed(); }
        public void SetPerspectiveCameraFieldOfView(double fieldOfView) { m_perspFieldOfView = fieldOfView; Changed(); }

        public string GetDrawingViewportClient() => m_dvClient;
        public string GetDrawingViewportViewName() => m_dvViewName;
        /// <summary>
        /// The stored uint is handed out as int.
        /// </summary>
        public int GetDrawingViewportViewType() => (int)m_dvViewType;
        public BC_2DPoint GetDrawingViewportViewLeftTop() => m_dvLeftTop;
        public BC_2DPoint GetDrawingViewportViewRightBottom() => m_dvRightBottom;
        public void SetDrawingViewportClient(string client) { m_dvClient = client; Changed(); }
        public void SetDrawingViewportViewName(string name) { m_dvViewName = name; Changed(); }
        public void SetDrawingViewportViewType(uint type) { m_dvViewType = type; Changed(); }
        public void SetDrawingViewportViewStory(int story) { m_dvViewStory = story; Changed(); }
        public void SetDrawingViewportViewID1(uint id) { m_dvViewId1 = id; Changed(); }
        public void SetDrawingViewportViewID2(uint id) { m_dvViewId2 = id; Changed(); }
        public void SetDrawingViewportViewLeftTop(BC_2DPoint p) { m_dvLeftTop = p; Changed(); }
        public void SetDrawingViewportViewRightBottom(BC_2DPoint p) { m_dvRightBottom = p; Changed(); }

        public bool HasSnapShot() => m_snapShot.HasImage();
        public BC_SnapShot GetSnapShot() => m_snapShot;

        /// <summary>
        /// Counts the direct child elements of the line data kept from reading; zero when no line
        /// data was read.
        /// </summary>
        public int GetNumberOfLines() => m_lines == null ? 0 : m_lines.Elements().Count();

        // ---- clipping planes
        public uint GetNumberOfClippingPlanes() => (uint)m_clippingPlanes.Count;
        /// <summary>
        /// The index is cast to int and passed to the list, so an index at or past the count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public BC_ClippingPlane GetClippingPlaneByIndex(uint index) => m_clippingPlanes[(int)index];
        /// <summary>
        /// Arguments arrive as direction then location, but the plane constructor takes location
        /// then direction.
        /// </summary>
        public void CreateClippingPlane(BC_3DPoint direction, BC_3DPoint location) { m_clippingPlanes.Add(new BC_ClippingPlane(location, direction)); Changed(); }
        /// <summary>
        /// Planes after the removed one each shift down by one index.
        /// </summary>
        public void RemoveClippingPlaneByIndex(uint index) { m_clippingPlanes.RemoveAt((int)index); Changed(); }

        // ---- components
        /// <summary>All components of the viewpoint as stored.</summary>
        public uint GetNumberOfComponentsInSource() => (uint)m_components.Count;

        /// <summary>The components available to the iterator (all of them, or the number set to retrieve).</summary>
        public uint GetNumberOfComponents() => m_toRetrieve.HasValue ? Math.Min(m_toRetrieve.Value, (uint)m_components.Count) : (uint)m_components.Count;

        public bool IsSetNumberOfComponentsToRetrieve() => m_toRetrieve.HasValue;
        /// <summary>
        /// Only caps the cursor: no record is removed and Changed is not called.
        /// </summary>
        public void SetNumberOfComponentsToRetrieve(uint count) => m_toRetrieve = count;

        /// <summary>
        /// Only reserves list space. The capacity never drops below the current count, because List
        /// throws when Capacity is set below Count.
        /// </summary>
        public void SetMaxNumberOfComponents(uint count) => m_components.Capacity = Math.Max(m_components.Count, (int)count);

        /// <summary>Adds a component; color is an ARGB/RGB hex string or empty.</summary>
        public void CreateComponent(string ifcGuid, string color, bool selected, bool visible)
        {
            // A null colour is stored as empty so the Color.Length tests made when writing need no
            // null check; Changed is left to FinalizeComponentAddition.
            m_components.Add(new ComponentData { IfcGuid = ifcGuid, Color = color ?? string.Empty, Selected = selected, Visible = visible });
        }

        /// <summary>Ends a run of CreateComponent calls: one change for the whole batch.</summary>
        public void FinalizeComponentAddition() => Changed();

        /// <summary>
        /// The cursor returns to the start so it cannot point past the emptied list.
        /// </summary>
        public void RemoveAllComponents() { m_components.Clear(); m_iterator = 0; Changed(); }

        public void MoveComponentIteratorToFirst() => m_iterator = 0;

        public bool MoveComponentIteratorToNext()
        {
            // Example with 3 reachable records: from index 2 the test 3 >= 3 refuses the move and
            // the cursor stays on the last record. With no records it returns false at once.
            if (m_iterator + 1 >= GetNumberOfComponents()) return false;
            m_iterator++;
            return true;
        }

        public bool MoveComponentIteratorToIfcGuid(string ifcGuid)
        {
            // Only the reachable records are searched. The first match wins when guids repeat, and
            // on no match the cursor stays where it was.
            int limit = (int)GetNumberOfComponents();
            for (int i = 0; i < limit; i++)
            {
                if (m_components[i].IfcGuid == ifcGuid)
                {
                    m_iterator = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>The component at the iterator; the object follows later iterator moves.</summary>
        public BC_Component GetComponent() => m_current;

        internal ComponentData Current()
        {
            // Throws on an empty list, and also when the retrieval limit was lowered below a
            // cursor that had already moved further.
            if (m_iterator >= GetNumberOfComponents())
                throw new BC_Exception(BC_MessageCode.messageCodeGeneralError, "no component at the iterator");
            return m_components[m_iterator];
        }
    }

    /// <summary>
    /// Each getter reads the viewpoint's current record at call time, so a held instance follows
    /// the cursor and throws when the cursor is outside the reachable range.
    /// </summary>
    internal class BC_Component
    {
        private readonly BC_ViewPoint m_viewPoint;

        internal BC_Component(BC_ViewPoint viewPoint) => m_viewPoint = viewPoint;

        public string GetIfcGlobalId() => m_viewPoint.Current().IfcGuid;
        public bool IsSelected() => m_viewPoint.Current().Selected;
        public bool IsVisible() => m_viewPoint.Current().Visible;
        public string GetColor() => m_viewPoint.Current().Color;
    }

    /// <summary>
    /// A plane given by a point on it and a direction, both fixed at construction.
    /// </summary>
    internal class BC_ClippingPlane
    {
        private readonly BC_3DPoint m_location, m_direction;

        internal BC_ClippingPlane(BC_3DPoint location, BC_3DPoint direction)
        {
            m_location = location;
            m_direction = direction;
        }

        public BC_3DPoint GetLocation() => m_location;
        public BC_3DPoint GetDirection() => m_direction;
    }

    /// <summary>A viewpoint's snapshot (PNG bytes) and a thumbnail made from it.</summary>
    internal class BC_SnapShot
    {
        private const int ThumbnailSize = 128;
        private readonly BC_ViewPoint m_viewPoint;
        /// <summary>
        /// The PNG bytes as set or read; null until an image is set.
        /// </summary>
        internal byte[] m_image;
        /// <summary>
        /// Cached thumbnail bytes; null until first built, and reset whenever the image is
        /// replaced.
        /// </summary>
        private byte[] m_thumbnail;

        internal BC_SnapShot(BC_ViewPoint viewPoint) => m_viewPoint = viewPoint;

        public bool HasImage() => m_image != null && m_image.Length > 0;
        public uint GetImageSize() => HasImage() ? (uint)m_image.Length : 0;

        /// <summary>Copies up to size bytes of the image into buffer.</summary>
        public void GetImage(byte[] buffer, uint size) => Array.Copy(m_image, buffer, Math.Min(size, (uint)m_image.Length));

        public void SetImage(byte[] image, uint size)
        {
            // Copies the first size bytes into a fresh array, so later changes to the caller's
            // buffer do not reach the stored image. A size larger than image.Length makes
            // Array.Copy throw.
            m_image = new byte[size];
            Array.Copy(image, m_image, size);
            // Dropping the cache makes the next thumbnail request rebuild from the new image.
            m_thumbnail = null;
            // Marks the issue directly, since Changed is private to the viewpoint.
            m_viewPoint.m_issue.Touch();
        }

        /// <summary>
        /// Any stored image can give a thumbnail, because the thumbnail is built on demand.
        /// </summary>
        public bool HasThumbnail() => HasImage();
        /// <summary>
        /// The first call builds and caches the thumbnail, so the size reported here matches the
        /// bytes GetThumbnail copies later.
        /// </summary>
        public uint GetThumbnailSize() => (uint)Thumbnail().Length;
        public void GetThumbnail(byte[] buffer, uint size) { var t = Thumbnail(); Array.Copy(t, buffer, Math.Min(size, (uint)t.Length)); }

        // The image scaled to fit ThumbnailSize pixels, as PNG.
        private byte[] Thumbnail()
        {
            // Returns the cached bytes until SetImage clears them.
            if (m_thumbnail != null) return m_thumbnail;
            using (var input = new System.IO.MemoryStream(m_image))
            using (var image = System.Drawing.Image.FromStream(input))
            {
                // Example: a 1024 by 768 image gives scale 0.125 and a 128 by 96 thumbnail. A 100
                // by 50 image keeps scale 1, so images are never enlarged.
                double scale = Math.Min(1.0, (double)ThumbnailSize / Math.Max(image.Width, image.Height));
                // Math.Max keeps each side at least one pixel: a 2000 by 5 image scales its height
                // to 0.32, which truncates to 0 and is raised to 1.
                using (var thumb = new System.Drawing.Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale))))
                using (var output = new System.IO.MemoryStream())
                {
                    thumb.Save(output, System.Drawing.Imaging.ImageFormat.Png);
                    m_thumbnail = output.ToArray();
                }
            }
            return m_thumbnail;
        }
    }

    /// <summary>A component collected from the model before it is written to a viewpoint.</summary>
    internal class ComponentToSave
    {
        public string IFC_GUID { get; set; }
        public bool Visible { get; set; }
        public bool Selected { get; set; }
    }
}
