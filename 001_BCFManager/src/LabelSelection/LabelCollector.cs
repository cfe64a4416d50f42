/*
 * Sorts the label indices of the items list into two caller-supplied lists, by whether each item
 * matches a target label and by its selection state. Before the item list is created, the
 * constructor runs a shared static loader.
 */
using RevitAPI = Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.ExtensibleStorage;
namespace LabelSelection
{
    internal partial class LabelCollector
    {
        public List<LabelModel.LabelItem> items;

        /// <summary>
        /// Both lists are cleared first, so they hold only this call's results. Returns true when
        /// either list gained an entry.
        /// </summary>
        public bool CollectLabelIndices(int target, ref List<uint> allSelected, ref List<uint> unselected)
        {
            allSelected.Clear();
            unselected.Clear();
            foreach (LabelModel.LabelItem item in items)
            {
                // Indices of -1 or below are skipped, so the uint casts below never get a negative
                // value.
                if (item.LabelIndex <= -1)
                {
                    continue;
                }
                // A non-matching item counts only if fully selected, and a matching item only if
                // not selected, so a matching fully selected item is ignored.
                if (!item.MatchesLabel(target))
                {
                    if (item.CurrentState == SelectionModel.SelectionKind.SelectedAll)
                    {
                        allSelected.Add((uint)item.LabelIndex);
                    }
                    continue;
                }
                if (item.CurrentState == SelectionModel.SelectionKind.NotSelected)
                {
                    unselected.Add((uint)item.LabelIndex);
                }
            }
            return allSelected.Count > 0 || unselected.Count > 0;
        }

        public LabelCollector()
        {
            FlushPending();
            items = new List<LabelModel.LabelItem>();
            InitializeInstance(this);
        }

        internal static void FlushPending()
        {
            Initialization.StaticInitializer.EnsureLoaded();
        }
    }
}
