using System.Collections.Generic;

namespace BCF_DOTNET
{
    /// <summary>The IDS specification sets of a project, held in memory (the IDS palette reads them).</summary>
    internal partial class BC_Project
    {
        internal readonly List<BC_IDSSpecificationSet> m_idsSpecificationSets = new List<BC_IDSSpecificationSet>();
    }

    internal class BC_IDSSpecificationSet
    {
        internal long m_id;
        internal string m_title = string.Empty;
        internal readonly List<BC_IDSSpecification> m_specifications = new List<BC_IDSSpecification>();
    }

    /// <summary>An IDS specification: the elements it applies to and what they must have.</summary>
    internal class BC_IDSSpecification
    {
        internal string m_name = string.Empty;
        internal string m_description = string.Empty;
        internal readonly List<BC_IDSFacet> m_applicability = new List<BC_IDSFacet>();
        internal readonly List<BC_IDSFacet> m_requirements = new List<BC_IDSFacet>();
    }

    internal enum BC_IDSFacetType
    {
        facetEntity,
        facetAttribute,
        facetProperty,
        facetClassification,
        facetMaterial,
        facetPartOf,
    }

    /// <summary>
    /// One facet. m_name: the entity, attribute or property name, the classification system, the
    /// entity of a partOf. m_qualifier: the entity's predefined type, the property set, the partOf
    /// relation (IFCRELAGGREGATES, IFCRELASSIGNSTOGROUP, IFCRELCONTAINEDINSPATIALSTRUCTURE,
    /// IFCRELNESTS). m_values: none for any value, one for that value, several for one of them.
    /// </summary>
    internal class BC_IDSFacet
    {
        internal BC_IDSFacetType m_type;
        internal string m_name = string.Empty;
        internal string m_qualifier = string.Empty;
        internal readonly List<string> m_values = new List<string>();
    }
}
