/*
 * Holds the filter choices for an issue list as private fields and shows them in a localized
 * WinForms dialog. The constructor reads the "all" text, builds the controls, and then relabels
 * them, so the controls exist before any text is written to them. SelectProject marks the form
 * online and picks the project it works against: the data model's current project when its id
 * matches the one at the chosen index, otherwise the project at that index. GetComboItems copies a
 * combo box's entries into a list of FilterItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Project = BCF_DOTNET.BC_Project;
using AppSettings = BCF_Manager.Globals;
using DataModel = BCF_DOTNET.BC_ProjectManager;

namespace FormHelpers
{
	internal partial class IssueFilterForm : System.Windows.Forms.Form
	{
		// Private members
		bool bFilterHideInvisibleForAll = false;
		bool bFilterActive = false;
		bool bFilterResolved = false;
		bool bFilterClosed = false;
		bool bFilterToApprove = false;
		/// <summary>
		/// Selection indexes start at -1, the value ComboBox.SelectedIndex holds when nothing is
		/// selected.
		/// </summary>
		int iAreaIdx = -1;
		int iMileStoneIdx = -1;
		int iLabelIdx = -1;
		int iTypeIdx = -1;
		int iCustom1Idx = -1;
		int iCustom2Idx = -1;
		String sAssignedToEmail = "";
		String sCreatedByEmail = "";
		int iPriorityIdx = -1;
		/// <summary>
		/// Has no initializer, so it starts at the field default 0.
		/// </summary>
		int iDeadline;
		/// <summary>
		/// Stays -1 until SelectProject stores an index.
		/// </summary>
		int m_iSelectedProjectIndex = -1;
		bool m_bOnline = false;
		bool bLabelDeadlineShown = false;
		/// <summary>
		/// Assigned once in the constructor, before InitializeComponent runs.
		/// </summary>
		private String sAllValue;
		
		/// <summary>
		/// Null until SelectProject runs, then either the current project or the one at the chosen
		/// index.
		/// </summary>
		private Project project = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.GroupBox grpFilter;
		private System.Windows.Forms.ComboBox cmbLabel;
		private System.Windows.Forms.ComboBox cmbMilestone;
		private System.Windows.Forms.CheckBox chkShowClosed;
		private System.Windows.Forms.CheckBox chkHideInvisibleForAll;
		private System.Windows.Forms.ComboBox cmbArea;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ComboBox cmbType;
		private System.Windows.Forms.CheckBox chkShowResolved;
		private System.Windows.Forms.CheckBox chkShowActive;
		private System.Windows.Forms.ComboBox cmbPriorities;
		private System.Windows.Forms.ComboBox cmbCreatedBy;
		private System.Windows.Forms.ComboBox cmbAssignedTo;
		private System.Windows.Forms.Label lblAreaFilter;
		private System.Windows.Forms.Label lblPriorityFilter;
		private System.Windows.Forms.Label lblCreatedByFilter;
		private System.Windows.Forms.Label lblAssignedToFilter;
		private System.Windows.Forms.Label lblTypeFilter;
		private System.Windows.Forms.Label lblLabelsFilter;
		private System.Windows.Forms.Label lblMilestoneFilter;
		private System.Windows.Forms.Label lblDeadlineFilter;
		private System.Windows.Forms.Label lblDeadlineValue;
		private ClearDeadlineButton btnClearDeadline;
		private System.Windows.Forms.DateTimePicker dtpDeadline;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.CheckBox chkShowToApprove;
		private System.Windows.Forms.Label lblCustom2Filter;
		private System.Windows.Forms.Label lblCustom1Filter;
		private System.Windows.Forms.ComboBox cmbCustom2;
		private System.Windows.Forms.ComboBox cmbCustom1;

		/// <summary>
		/// Writes to controls created by InitializeComponent, so calling it before that would throw
		/// on null controls. The title joins a resource string with the localized filter caption.
		/// </summary>
		public void ApplyLocalizedLabels()
		{
			this.Text = GetResourceString(9918) + GetLocalizedText(AppSettings.GUI_ISSUE_FILTER);
			btnOk.Text = GetLocalizedText(AppSettings.GUI_OK);
			btnCancel.Text = GetLocalizedText(AppSettings.GUI_CANCEL);
			btnReset.Text = GetLocalizedText(AppSettings.GUI_RESET);
			chkShowActive.Text = GetLocalizedText(AppSettings.GUI_FILTER_ACTIVE);
			chkShowResolved.Text = GetLocalizedText(AppSettings.GUI_FILTER_RESOLVED);
			chkShowClosed.Text = GetLocalizedText(AppSettings.GUI_FILTER_CLOSED);
			chkHideInvisibleForAll.Text = GetLocalizedText(AppSettings.GUI_FILTER_NOT_VISIBLE_FOR_ALL);
			chkShowToApprove.Text = GetLocalizedText(AppSettings.GUI_FILTER_TO_APPROVE);
			grpFilter.Text = GetLocalizedText(AppSettings.GUI_FILTER_SHOW_IN_LIST);
			lblTypeFilter.Text = GetLocalizedText(AppSettings.GUI_LBL_ISSUE_TYPE);
			lblPriorityFilter.Text = GetLocalizedText(AppSettings.GUI_LBL_ISSUE_PRIORITY);
			lblAreaFilter.Text = GetLocalizedText(AppSettings.GUI_LBL_ISSUE_AREA);
			lblAssignedToFilter.Text = GetLocalizedText(AppSettings.GUI_LBL_ISSUE_ASSIGNED);
			lblMilestoneFilter.Text = GetLocalizedText(AppSettings.GUI_LBL_ISSUE_MILESTONE);
			lblDeadlineFilter.Text = GetLocalizedText(AppSettings.GUI_LBL_ISSUE_BEFORE_DEADLINE);
			lblLabelsFilter.Text = GetLocalizedText(AppSettings.GUI_LBL_ISSUE_LABEL);
			lblCreatedByFilter.Text = GetLocalizedText(AppSettings.GUI_LBL_ISSUE_CREATOR);
		}
		
		public IssueFilterForm()
		{
			sAllValue = GetLocalizedText(AppSettings.GUI_ALL);
			// Must run before ApplyLocalizedLabels and RegisterTextBindings, which use the
			// controls it creates.
			InitializeComponent();
			ApplyLocalizedLabels();
			RegisterTextBindings(new ControlTextBinding[] { new ControlTextBinding(btnClearDeadline, GetResourceString(10606)) });
			// The deadline value label starts hidden.
			lblDeadlineValue.Visible = false;
		}

		/// <summary>
		/// Returns an empty list when the combo box or its Items is null. The foreach casts each
		/// entry to FilterItem, so an entry of any other type throws InvalidCastException.
		/// </summary>
		private List<IssueFilterForm.FilterItem> GetComboItems(ComboBox comboBox)
		{
			List<FilterItem> items = new List<FilterItem>();
			if(comboBox != null && comboBox.Items != null)
			{
				foreach(FilterItem item in comboBox.Items)
				{
					items.Add(item);
				}
			}
			return items;
		}
		
		public void SelectProject(int index)
		{
			m_bOnline = true;
			m_iSelectedProjectIndex = index;
			// The int index is cast to uint. In an unchecked context, -1 becomes 4294967295.
			Project selectedProject = GetProjectAt(AppSettings.mDataModel, (uint)m_iSelectedProjectIndex);
			Project currentProject = null;
			// Any exception from GetCurrentProject is swallowed. currentProject then stays null,
			// and the selected project is used.
			try
			{
				currentProject = GetCurrentProject(AppSettings.mDataModel);
			}
			catch(Exception)
			{}
			// object.Equals compares the ids by value. Two null ids also count as equal, but a
			// null currentProject skips the comparison.
			if(currentProject != null && Equals(GetProjectId(selectedProject), GetProjectId(currentProject)))
			{
				// When the ids match, the current project's instance is kept rather than the one
				// fetched by index.
				project = currentProject;
			}
			else
			{
				project = selectedProject;
			}
		}
	}
}
