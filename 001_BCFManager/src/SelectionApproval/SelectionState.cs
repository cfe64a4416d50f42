/*
 * Holds a pair of selected and approved flags behind plain get/set properties. The constructor
 * runs the shared static loader and instance setup before storing the flags.
 */
using RevitAPI = Autodesk.Revit.DB;
using System.Windows.Controls;
using System.Windows;
using System.Xml.XPath;

namespace SelectionApproval
{
	internal partial class SelectionState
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

		public SelectionState(bool selected, bool approved)
		{
			FlushPending();
			InitializeInstance(this);
			// The flags are set after the initialization calls, so the constructor's arguments are
			// their values once it returns.
			m_bSelected = selected;
			m_bApproved = approved;
		}

		internal static void FlushPending()
		{
			Initialization.StaticInitializer.EnsureLoaded();
		}
	}
}
