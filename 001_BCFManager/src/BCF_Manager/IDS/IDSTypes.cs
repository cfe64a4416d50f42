using System.Collections.Generic;

namespace BCF_Manager
{
    /// <summary>An entry of the palette's set list; the list shows its title.</summary>
    internal class IDSSpecificationSet
    {
        public long Id { get; internal set; } = -1;
        public string Title { get; internal set; } = string.Empty;

        public override string ToString() => Title;
    }

    /// <summary>A specification of the palette: the set's position in the list and the specification's in the set.</summary>
    internal class IDSModelIndex
    {
        public IDSModelIndex(int setIdx, int specificationIdx)
        {
            SetIdx = setIdx;
            SpecificationIdx = specificationIdx;
        }

        public int SetIdx { get; }
        public int SpecificationIdx { get; }

        /// <summary>The id of the specification's element in the palette page.</summary>
        public override string ToString() => $"ids_{SetIdx}_{SpecificationIdx}";
    }

    /// <summary>What the palette is filtered by: IFC classes (of the model selection) and a search text.</summary>
    internal class IDSQueryParameter
    {
        public uint SetIdx { get; set; }
        public List<string> IfcClassNames { get; } = new List<string>();
        public string SearchText { get; set; } = string.Empty;

        public bool IsEmpty() => IfcClassNames.Count == 0 && string.IsNullOrEmpty(SearchText);
    }
}
