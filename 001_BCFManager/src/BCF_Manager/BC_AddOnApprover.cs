/*
 * Holds two independent boolean flags, Selected and Approved, set together by the constructor and
 * then readable and writable on their own.
 */
namespace BCF_Manager
{
    class BC_AddOnApprover
    {
        private bool m_bApproved;
        private bool m_bSelected;

        public BC_AddOnApprover(bool bSelected, bool bApproved)
        {
            m_bSelected = bSelected;
            m_bApproved = bApproved;
        }

        public bool Selected
        {
            get { return m_bSelected; }
            set { m_bSelected = value; }
        }

        public bool Approved
        {
            get { return m_bApproved; }
            set { m_bApproved = value; }
        }

    }
}
