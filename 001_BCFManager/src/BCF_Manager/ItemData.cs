/*
 * Plain data holder linking an issue to its list position and issue index. Three flags mark its
 * membership in the red, yellow and green favorite sets.
 */
using System.Windows;
using Autodesk.Revit.DB;        // XYZ, ElementId
using Autodesk.Revit.UI;      // TaskDialog

namespace BCF_Manager
{
    class ItemData
    {
        public BC_Issue     Issue                   { get; set;}
        public int          ItemIndex               { get;set;}
        public uint         IssueIndex              { get; set; }
        public bool         IsInFavoritesSetRed     { get; set; }
        public bool         IsInFavoritesSetYellow  { get;set;}
        public bool         IsInFavoritesSetGreen   { get; set; }
    }

}
