/*
 * Gives the filter form small static helpers, each forwarding one operation to the project model,
 * WinForms controls, localization or analytics. Several take or return object and cast at the
 * point of use, so a wrong runtime type shows up as an InvalidCastException inside the helper
 * rather than at compile time. None of them keeps state; each call goes straight to the underlying
 * object.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BCF_Manager;

namespace FormHelpers
{
	// Helpers the filter form calls and does not declare, on the project's own model.
	internal partial class IssueFilterForm : Form
	{
		/// <summary>
		/// nameof makes each constant's value equal to its own name, e.g. ResetFilter holds the
		/// string "ResetFilter".
		/// </summary>
		private static class AnalyticsEvents
		{
			public const string ShowIssueFilterDialog = nameof(ShowIssueFilterDialog);
			public const string ResetFilter = nameof(ResetFilter);
		}

		/// <summary>
		/// Casts whatever GetResourceById returns for the id; a non-string resource throws here,
		/// while GetResourceValue below hands it back uncast.
		/// </summary>
		private static string GetResourceString(int id) => (string)GetResourceById(id);
		private static string Translate(string key) => PRIVIVEX.Localization.GetText(key);
		/// <summary>
		/// Takes a value and does nothing with it, so a call's result can be dropped explicitly.
		/// </summary>
		private static void Ignore(object value) { }
		private static BC_Project GetProjectAt(BC_ProjectManager model, uint index) => model.GetProjectByIndex(index);
		private static BC_Project GetCurrentProject(BC_ProjectManager model) => model.GetActiveProject();
		private static object GetProjectId(BC_Project project) => project.GetId();

		/// <summary>
		/// Applies each binding in array order, setting its text on its control right away; nothing
		/// is kept to reapply later.
		/// </summary>
		private static void RegisterTextBindings(ControlTextBinding[] bindings)
		{
			foreach (ControlTextBinding binding in bindings) binding.Apply();
		}

		// Project users (PopulateFilterCombo)
		private static uint GetNumberOfUsers(BC_Project project) => project.GetNumberOfUsers();
		private static object GetUserByIndex(BC_Project project, uint index) => project.GetUserByIndex(index);
		/// <summary>
		/// Expects the object from GetUserByIndex to be a BC_User; any other type throws on the
		/// cast.
		/// </summary>
		private static string GetUserEmail(object user) => ((BC_User)user).GetEmail();
		private static bool HasAssignableUsers(BC_Project project) => Globals.HasAssignableUsers(project);
		private static void HandleException(Exception e) => Globals.HandleException(e);

		// Strings
		private static object GetResourceValue(int id) => GetResourceById(id);
		private static string GetTranslation(string key) => GetLocalizedText(key);
		private static bool IsNullOrWhiteSpace(string value) => Globals.IsNullOrWhiteSpace(value);
		private static bool AreNotEqual(string first, object second) => first != (string)second;
		private static bool AreEqual(string first, string second) => first == second;
		/// <summary>
		/// string.CompareTo compares using the current culture; a null first argument throws.
		/// </summary>
		private static int CompareText(string first, string second) => first.CompareTo(second);

		// Combo boxes and their items
		private static object GetItems(ComboBox comboBox) => comboBox.Items;
		/// <summary>
		/// Each item helper casts its object back to the combo box's item collection, so only
		/// values obtained from GetItems fit here.
		/// </summary>
		private static int GetItemCount(object items) => ((ComboBox.ObjectCollection)items).Count;
		private static object GetItemAt(object items, int index) => ((ComboBox.ObjectCollection)items)[index];
		private static void InsertItem(object items, int index, BlankListItem item) => ((ComboBox.ObjectCollection)items).Insert(index, item);
		private static void AddItem(object items, BlankListItem item) => ((ComboBox.ObjectCollection)items).Add(item);
		/// <summary>
		/// Returned as object; it must be cast to IEnumerator before MoveNext and GetCurrent can
		/// step through it.
		/// </summary>
		private static object EnumerateItems(object items) => ((ComboBox.ObjectCollection)items).GetEnumerator();
		private static bool MoveNext(IEnumerator enumerator) => enumerator.MoveNext();
		private static object GetCurrent(IEnumerator enumerator) => enumerator.Current;
		private static void SetComboDisplayMember(ComboBox comboBox, object member) => comboBox.DisplayMember = (string)member;
		private static void SetComboValueMember(ComboBox comboBox, object member) => comboBox.ValueMember = (string)member;
		private static int GetComboSelectedIndex(ComboBox comboBox) => comboBox.SelectedIndex;
		private static void SetComboSelectedIndex(ComboBox comboBox, int index) => comboBox.SelectedIndex = index;

		// Controls, deadline picker
		private static void DisposeOf(IDisposable disposable) => disposable.Dispose();
		private static void SetEnabled(Control control, bool enabled) => control.Enabled = enabled;
		private static void SetChecked(CheckBox checkBox, bool value) => checkBox.Checked = value;
		private static void SetVisible(Control control, bool visible) => control.Visible = visible;
		private static int GetWidth(Control control) => control.Width;
		private static void SetWidth(Control control, int width) => control.Width = width;
		private static Point GetLocation(Control control) => control.Location;
		private static void SetLocation(Control control, Point location) => control.Location = location;
		private static bool IsEnabled(Control control) => control.Enabled;
		private static DateTime GetPickerDate(DateTimePicker picker) => picker.Value;
		/// <summary>
		/// A date outside the picker's MinDate to MaxDate range throws ArgumentOutOfRangeException.
		/// </summary>
		private static void SetPickerDate(DateTimePicker picker, DateTime value) => picker.Value = value;
		private static DateTime GetCurrentDate() => DateTime.Today;
		/// <summary>
		/// Positive when first is later; e.g. today minus a picker date three days earlier gives
		/// three days.
		/// </summary>
		private static TimeSpan DateDifference(DateTime first, DateTime second) => first - second;

		// Analytics (the reset button)
		private static object GetAnalyticsCategory() => GetIssueFilterCategory();
		private static object GetResetEventName() => GetResetFilterEvent();
		private static void TrackEvent(object category, object eventName) => TrackAnalyticsEvent(category, eventName);
	}
}
