using System;
using System.Collections.Generic;
using System.Linq;

namespace BCF_Manager
{
    /// <summary>
    /// Fills the IDS palette's model from the active project of the data model: its specification
    /// sets on connect and after a synchronization, and the page of the selected set.
    /// </summary>
    internal class IDSPaletteController
    {
        private readonly IDSPaletteModel m_model;
        private readonly string m_disconnectedText;
        private readonly IDSQuerySystem m_querySystem = new IDSQuerySystem();

        public IDSPaletteController(IDSPaletteModel model, string disconnectedText)
        {
            m_model = model;
            m_disconnectedText = disconnectedText;
        }

        public IDSQuerySystem GetQuerySystem() => m_querySystem;

        /// <summary>
        /// Connected: the sets of the active project; disconnected: none. With no set to select, the
        /// page is made at once: the disconnected text, or the empty set page.
        /// </summary>
        public void ConnectedToProject(bool connected)
        {
            LoadSpecificationSets(connected);
            m_model.SetConnected(connected);
            if (m_model.m_specificationSets.Count == 0)
                IDSSpecificationSetSelected();
        }

        /// <summary>
        /// Reloads the sets. The same sets keep the selection and only the page is made again; other
        /// sets reload the palette as a new connection does.
        /// </summary>
        public void Synchronize()
        {
            var oldIds = m_model.m_specificationSets.Select(s => s.m_id).ToList();
            LoadSpecificationSets(m_model.IsConnected());
            if (oldIds.SequenceEqual(m_model.m_specificationSets.Select(s => s.m_id)))
                IDSSpecificationSetSelected();
            else
                m_model.SetConnected(m_model.IsConnected());
        }

        /// <summary>Makes the page of the selected set; the disconnected text while not connected.</summary>
        public void IDSSpecificationSetSelected()
        {
            if (!m_model.IsConnected())
            {
                m_model.SetGeneratedHTML(m_model.m_htmlGenerator.GenerateMessage(m_disconnectedText));
                return;
            }
            int setIdx = m_model.SelectedSetIdx();
            m_model.SetGeneratedHTML(m_model.m_htmlGenerator.Generate(setIdx, setIdx < 0 ? null : m_model.m_specificationSets[setIdx]));
        }

        private void LoadSpecificationSets(bool connected)
        {
            m_model.m_specificationSets.Clear();
            var project = connected ? Globals.mDataModel?.GetActiveProject() : null;
            if (project != null)
                m_model.m_specificationSets.AddRange(project.m_idsSpecificationSets);
        }
    }

    /// <summary>Counts and filters the specifications of a set of the palette.</summary>
    internal class IDSQuerySystem
    {
        public uint GetSpecificationCountOf(IDSPaletteModel model, uint setIdx) =>
            setIdx < model.m_specificationSets.Count ? (uint)model.m_specificationSets[(int)setIdx].m_specifications.Count : 0;

        /// <summary>The specifications of the set that the filter leaves out.</summary>
        public List<IDSModelIndex> NotMatches(IDSPaletteModel model, IDSQueryParameter parameter)
        {
            var result = new List<IDSModelIndex>();
            if (parameter.SetIdx >= model.m_specificationSets.Count)
                return result;
            var specifications = model.m_specificationSets[(int)parameter.SetIdx].m_specifications;
            for (int i = 0; i < specifications.Count; i++)
            {
                if (!MatchesIfcClasses(specifications[i], parameter.IfcClassNames) || !MatchesText(specifications[i], parameter.SearchText))
                    result.Add(new IDSModelIndex((int)parameter.SetIdx, i));
            }
            return result;
        }

        /// <summary>
        /// A specification applies to one of the classes when its applicability names one of them as
        /// entity, or names no entity (it applies to all elements).
        /// </summary>
        private static bool MatchesIfcClasses(BC_IDSSpecification specification, List<string> ifcClassNames)
        {
            if (ifcClassNames.Count == 0)
                return true;
            var entities = specification.m_applicability.Where(f => f.m_type == BC_IDSFacetType.facetEntity).ToList();
            return entities.Count == 0 || entities.Any(f => ifcClassNames.Contains(f.m_name, StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>The text, ignoring case, in the name, the description or a facet.</summary>
        private static bool MatchesText(BC_IDSSpecification specification, string searchText)
        {
            if (string.IsNullOrEmpty(searchText))
                return true;
            var texts = new List<string> { specification.m_name, specification.m_description };
            foreach (var facet in specification.m_applicability.Concat(specification.m_requirements))
            {
                texts.Add(facet.m_name);
                texts.Add(facet.m_qualifier);
                texts.AddRange(facet.m_values);
            }
            return texts.Any(t => t != null && t.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
