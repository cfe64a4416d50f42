/*
 * Holds two independent flags for one entry, selected and approved. The constructor sets both, and
 * the properties read or overwrite them without any checks.
 */
namespace ApprovalState
{
	internal class ApprovalEntry
	{
		private bool m_bApproved;
		private bool m_bSelected;

		/// <summary>
		/// Arguments come as selected then approved, the reverse of the field order, so swapping
		/// them at a call site still compiles.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ApprovalEntry(bool selected,bool approved)
		{
			m_bSelected=selected;
			m_bApproved=approved;
		}

		public bool Selected
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get{return m_bSelected;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set{m_bSelected=value;}
		}

		public bool Approved
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get{return m_bApproved;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set{m_bApproved=value;}
		}
	}
}
