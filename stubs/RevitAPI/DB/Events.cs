// Stand-in for the host's application and document event arguments (Autodesk.Revit.DB.Events):
// only the members the plug-in calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Events
{
    public class ApplicationInitializedEventArgs : EventArgs { }

    public class DocumentChangedEventArgs : EventArgs
    {
        private readonly Document _document;
        private readonly ICollection<ElementId> _added;
        private readonly ICollection<ElementId> _deleted;

        internal DocumentChangedEventArgs(Document document, ICollection<ElementId> added, ICollection<ElementId> deleted)
        {
            _document = document;
            _added = added;
            _deleted = deleted;
        }

        public Document GetDocument() => _document;
        public ICollection<ElementId> GetAddedElementIds() => new List<ElementId>(_added);
        public ICollection<ElementId> GetDeletedElementIds() => new List<ElementId>(_deleted);
    }

    public class DocumentOpenedEventArgs : EventArgs
    {
        internal DocumentOpenedEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public class DocumentCreatedEventArgs : EventArgs
    {
        internal DocumentCreatedEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    /// <summary>
    /// These arguments offer no way to cancel, so a close in this stub always goes ahead, whereas
    /// Revit's DocumentClosing arguments let a handler cancel the close, except while the
    /// application itself is closing.
    /// </summary>
    public class DocumentClosingEventArgs : EventArgs
    {
        internal DocumentClosingEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public class DocumentSavedAsEventArgs : EventArgs
    {
        internal DocumentSavedAsEventArgs(Document document, string originalPath)
        {
            Document = document;
            OriginalPath = originalPath;
        }

        public Document Document { get; }
        public string OriginalPath { get; }
    }
}
