/*
 * Keeps, per open document, a map between IFC GUIDs and element ids. CreateComponentList registers
 * a new ComponentList under the document's path and fills it from the model, and the other static
 * methods look up, drop or move that entry by path. A ComponentList keeps two dictionaries that
 * AddComponent and RemoveComponent change together, so a GUID can be turned into an element id and
 * back. The lists are held in a static field shared by every caller.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace BCF_Manager
{
    /// <summary>
    /// The component list of each open document, keyed by the document's path (a saved-as
    /// document keeps its list under the new path).
    /// </summary>
    internal static class ComponentLists
    {
        private static readonly Dictionary<string, ComponentList> sLists = new Dictionary<string, ComponentList>();

        /// <summary>Reads every valid model element of the document, showing the progress on the given controls.</summary>
        public static void CreateComponentList(Document doc, System.Windows.Forms.Label progressLabel, ProgressBar progressBar)
        {
            var list = new ComponentList();
            // The list is registered before loading, so Exists is already true while Load runs;
            // IsLoaded tells whether loading has finished. A second call for the same path
            // replaces the earlier list.
            sLists[doc.PathName] = list;
            list.Load(doc, progressLabel, progressBar);
        }

        public static bool Exists(Document doc)
        {
            return sLists.ContainsKey(doc.PathName);
        }

        /// <summary>Null when the document has no list.</summary>
        public static ComponentList GetComponentList(Document doc)
        {
            sLists.TryGetValue(doc.PathName, out var list);
            return list;
        }

        public static void RemoveComponentList(Document doc)
        {
            sLists.Remove(doc.PathName);
        }

        /// <summary>
        /// Nothing happens when no list is stored under originalPath; a list already stored under
        /// the new path is replaced.
        /// </summary>
        public static void RenameComponentlist(Document doc, string originalPath)
        {
            if (sLists.TryGetValue(originalPath, out var list))
            {
                sLists.Remove(originalPath);
                sLists[doc.PathName] = list;
            }
        }
    }

    /// <summary>Two-way map between the IFC GUIDs and the element ids of one document's model elements.</summary>
    internal class ComponentList
    {
        /// <summary>
        /// Reverse map keyed by the element id's numeric value, kept in step with ifcs_elements by
        /// AddComponent and RemoveComponent.
        /// </summary>
        private readonly Dictionary<long, string> mGuids = new Dictionary<long, string>();

        public Dictionary<string, ElementId> ifcs_elements { get; } = new Dictionary<string, ElementId>();

        public bool IsLoaded { get; private set; }

        internal void Load(Document doc, System.Windows.Forms.Label progressLabel, ProgressBar progressBar)
        {
            IList<Element> elements = new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElements();
            if (progressBar != null)
            {
                // The bar counts every collected element, valid or not, and is advanced once per
                // element, so it ends at its maximum.
                progressBar.Maximum = elements.Count;
                progressBar.Value = 0;
                progressBar.Visible = true;
            }
            if (progressLabel != null)
                progressLabel.Visible = true;
            foreach (Element element in elements)
            {
                // Only elements that pass App_Interface.IsValidComponent are mapped. Either
                // progress control may be null, and it is then skipped.
                if (App_Interface.IsValidComponent(element))
                    AddComponent(element.Id, App_Interface.GetElement_IFCguid(element, doc));
                if (progressBar != null)
                    progressBar.Value++;
            }
            if (progressBar != null)
                progressBar.Visible = false;
            if (progressLabel != null)
                progressLabel.Visible = false;
            IsLoaded = true;
        }

        public void AddComponent(ElementId id, string ifcGuid)
        {
            ifcs_elements[ifcGuid] = id;
            mGuids[id.Value] = ifcGuid;
        }

        /// <summary>
        /// The GUID to drop is found through the id, so an id that was never added changes nothing.
        /// </summary>
        public void RemoveComponent(ElementId id)
        {
            if (mGuids.TryGetValue(id.Value, out var ifcGuid))
            {
                mGuids.Remove(id.Value);
                ifcs_elements.Remove(ifcGuid);
            }
        }

        public bool ContainsGuid(string ifcGuid)
        {
            return ifcs_elements.ContainsKey(ifcGuid);
        }

        /// <summary>
        /// id is left unchanged when the GUID is unknown; the return value tells whether it was
        /// set.
        /// </summary>
        public bool GetElement(string ifcGuid, ref ElementId id)
        {
            if (!ifcs_elements.TryGetValue(ifcGuid, out var found))
                return false;
            id = found;
            return true;
        }

        public bool GetGuid(ElementId id, ref string ifcGuid)
        {
            if (!mGuids.TryGetValue(id.Value, out var found))
                return false;
            ifcGuid = found;
            return true;
        }
    }
}
