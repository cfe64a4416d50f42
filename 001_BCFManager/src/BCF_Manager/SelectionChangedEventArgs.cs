/*
 * Event arguments carrying the ids of selected model elements. The constructor copies the input
 * into a HashSet, so duplicates collapse and a null selection becomes an empty set. The getter
 * hands out that same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using MsgBox = System.Windows.MessageBox;
using Task = System.Threading.Tasks.Task;

namespace BCF_Manager
{
    public class SelectionChangedEventArgs : EventArgs
    {
        private readonly ISet<ElementId> _selectedElements;
        public SelectionChangedEventArgs(IEnumerable<ElementId> selection)
        {
            _selectedElements = selection?.ToHashSet() ?? new HashSet<ElementId>();
        }

        public ISet<ElementId> GetSelectedElements() => _selectedElements;
    }
}
