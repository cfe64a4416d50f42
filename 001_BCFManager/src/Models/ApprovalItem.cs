/*
 * Holds two independent flags for one item, whether it is selected and whether it is approved. The
 * constructor sets both together, and the properties read or change them afterwards with no
 * checks.
 */
namespace Models
{
    internal class ApprovalItem
    {
        private bool m_bApproved;

        private bool m_bSelected;

        public bool Selected
        {
            get
            {
                return m_bSelected;
            }
            set
            {
                m_bSelected = value;
            }
        }

        public bool Approved
        {
            get
            {
                return m_bApproved;
            }
            set
            {
                m_bApproved = value;
            }
        }

        public ApprovalItem(bool selected, bool approved)
        {
            m_bSelected = selected;
            m_bApproved = approved;
        }
    }
}
