/*
 * Immutable list entry pairing a display label with an unsigned index and an optional GUID string,
 * which defaults to empty; it sorts and prints by label alone.
 */
using System;

namespace BCF_Manager
{
    internal class BC_ListItem : IComparable<BC_ListItem>
    {
        private string m_label;
        private uint m_index;
        private string m_sGUID;

        public BC_ListItem(string strLabel, uint iIndex, string sGUID = "")
        {
            m_label = strLabel;
            m_index = iIndex;
            m_sGUID = sGUID;
        }

        public string Label
        {
            get{ return m_label; }
        }

        public uint Index
        {
            get { return m_index; }
        }

        public string GUID
        {
            get { return m_sGUID; }
        }

        /// <summary>
        /// Uses string.CompareTo, which is culture-sensitive; a null label on this item, or a null
        /// other item, throws instead of sorting.
        /// </summary>
        public int CompareTo(BC_ListItem that)
        {
            return m_label.CompareTo(that.m_label);
        }

        public override string ToString()
        {
            return m_label;
        }
    }
}
