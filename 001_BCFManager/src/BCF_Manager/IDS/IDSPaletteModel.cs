using System.Collections.Generic;
using BCFMCore;
using PRIVIVEX.Controllers.Mapping;

namespace BCF_Manager
{
    /// <summary>
    /// State of the IDS palette: the specification sets of the connected project, the selected set,
    /// the page shown for it and whether a project is connected. Changes reach the view model through
    /// the bound callbacks, under the view model's property names.
    /// </summary>
    internal class IDSPaletteModel : BindableModel
    {
        internal readonly IDSToHTMLGenerator m_htmlGenerator;
        internal readonly List<BC_IDSSpecificationSet> m_specificationSets = new List<BC_IDSSpecificationSet>();
        private bool m_connected;
        private long m_selectedSetId = -1;
        private string m_html = string.Empty;

        public IDSPaletteModel(LocalizationMap localizations)
        {
            m_htmlGenerator = new IDSToHTMLGenerator(localizations);
        }

        public string GeneratedHTML() => m_html;

        public void SetGeneratedHTML(string html)
        {
            m_html = html;
            NotifyPropertyChanged("GeneratedHTML");
        }

        public bool IsConnected() => m_connected;

        /// <summary>Always notifies: a new connection (or another project) reloads the palette.</summary>
        internal void SetConnected(bool connected)
        {
            m_connected = connected;
            NotifyPropertyChanged("IsConnected");
        }

        public long SelectedIDSSpecificationSetId() => m_selectedSetId;

        public void SetSelectedIDSSpecificationSetId(long id)
        {
            if (m_selectedSetId == id)
                return;
            m_selectedSetId = id;
            NotifyPropertyChanged("SelectedIDSSpecificationSetId");
        }

        public uint GetSpecificationSetCount() => (uint)m_specificationSets.Count;

        /// <summary>Fills the given entry with the set at that position.</summary>
        public void GetSpecificationSetAt(uint index, IDSSpecificationSet specificationSet)
        {
            specificationSet.Id = m_specificationSets[(int)index].m_id;
            specificationSet.Title = m_specificationSets[(int)index].m_title;
        }

        /// <summary>The position of the selected set in the list, -1 when none is selected.</summary>
        internal int SelectedSetIdx() => m_specificationSets.FindIndex(s => s.m_id == m_selectedSetId);
    }
}
