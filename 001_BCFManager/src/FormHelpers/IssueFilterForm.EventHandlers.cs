/*
 * Fills and resets the controls of an issue filter dialog and keeps the deadline picker, its
 * companion label and the dependent checkboxes consistent with one another. User combos are filled
 * from the project's user list while online, and each entry's Tag is compared to select a stored
 * value. The deadline is held in iDeadline as whole seconds from a fixed reference date, so zero
 * means no deadline. RefreshDeadlineState turns that value into the label's visibility and the
 * clear button's enabled state, with ShowDeadlineLabel moving the picker to make room.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using AppSettings = BCF_Manager.Globals;

namespace FormHelpers
{
	internal partial class IssueFilterForm : Form
	{
		/// <summary>
		/// Does nothing while offline. A user whose e-mail lookup throws is still added, with an
		/// empty tag. Blank names and names equal to resource 10660 are skipped. Any other
		/// exception goes to HandleException and stops the fill.
		/// </summary>
		private void PopulateFilterCombo(ref ComboBox comboBox, string selectedTag)
		{
			if (this.m_bOnline)
			{
				try
				{
					uint count = GetNumberOfUsers(this.project);
					for (uint index = 0u; index < count; index += 1u)
					{
						string name = AppSettings.GetUserName(this.project, index, true);
						string tag = "";
						try
						{
							tag = GetUserEmail(GetUserByIndex(this.project, index));
						}
						catch (Exception)
						{
						}
						if (!IsNullOrWhiteSpace(name) && AreNotEqual(name, GetResourceValue(10660)))
						{
							// Sorted insertion that never moves index 0. With items [first, Bob,
							// Dan] and the name Carl, Bob compares ≤ 0 and Dan compares > 0, so
							// insertIndex is 2. If no existing name sorts after it, the new item
							// is appended.
							int insertIndex = -1;
							if (GetItemCount(GetItems(comboBox)) > 1)
							{
								for (int i = 1; i < GetItemCount(GetItems(comboBox)); i++)
								{
									if (CompareText(((BlankListItem)GetItemAt(GetItems(comboBox), i)).Name, name) > 0)
									{
										insertIndex = i;
										break;
									}
								}
							}
							if (insertIndex > -1)
							{
								InsertItem(GetItems(comboBox), insertIndex, new BlankListItem(name, tag));
							}
							else
							{
								AddItem(GetItems(comboBox), new BlankListItem(name, tag));
							}
						}
					}
					if (comboBox == this.cmbAssignedTo && HasAssignableUsers(this.project))
					{
						// Placed at index 1 after sorting, so it sits directly after the first
						// item.
						InsertItem(GetItems(comboBox), 1, new BlankListItem(GetTranslation(AppSettings.GUI_UNASSIGNED), AppSettings.UNASSIGNED));
					}
					SetComboDisplayMember(comboBox, GetResourceValue(10632));
					SetComboValueMember(comboBox, GetResourceValue(10646));
					// The enumerator gives no index, so position counts items. Selection stops at
					// the first tag match. If setting the index throws, scanning carries on to
					// later items.
					int position = 0;
					IEnumerator enumerator = (IEnumerator)EnumerateItems(GetItems(comboBox));
					try
					{
						while (MoveNext(enumerator))
						{
							if (AreEqual(((BlankListItem)GetCurrent(enumerator)).Tag, selectedTag))
							{
								try
								{
									SetComboSelectedIndex(comboBox, position);
									break;
								}
								catch (Exception)
								{
								}
							}
							position++;
						}
					}
					finally
					{
						IDisposable disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							DisposeOf(disposable);
						}
					}
				}
				catch (Exception value)
				{
					HandleException(value);
				}
			}
		}

		private void OnDeadlinePickerChanged(object sender, EventArgs e)
		{
			if (IsEnabled(this.dtpDeadline))
			{
				SetPickerDate(this.dtpDeadline, new DateTime(1970, 1, 1));
			}
		}

		/// <summary>
		/// bLabelDeadlineShown makes repeated calls with the same value leave the picker where it
		/// is. Showing the label shrinks the picker by the label's width and shifts it right by
		/// that width. Hiding it reverses both steps.
		/// </summary>
		private void ShowDeadlineLabel(bool show)
		{
			if (show)
			{
				if (!this.bLabelDeadlineShown)
				{
					SetWidth(this.dtpDeadline, GetWidth(this.dtpDeadline) - GetWidth(this.lblDeadlineValue));
					SetLocation(this.dtpDeadline, new Point(GetLocation(this.dtpDeadline).X + GetWidth(this.lblDeadlineValue), GetLocation(this.dtpDeadline).Y));
				}
				SetVisible(this.lblDeadlineValue, true);
				this.bLabelDeadlineShown = true;
			}
			else
			{
				if (this.bLabelDeadlineShown)
				{
					SetLocation(this.dtpDeadline, new Point(GetLocation(this.dtpDeadline).X - GetWidth(this.lblDeadlineValue), GetLocation(this.dtpDeadline).Y));
					SetWidth(this.dtpDeadline, GetWidth(this.dtpDeadline) + GetWidth(this.lblDeadlineValue));
				}
				SetVisible(this.lblDeadlineValue, false);
				this.bLabelDeadlineShown = false;
			}
		}

		private void OnDeadlineResetToDefault(object sender, EventArgs e)
		{
			if (IsEnabled(this.dtpDeadline))
			{
				SetPickerDate(this.dtpDeadline, GetCurrentDate());
			}
		}

		private void RefreshDeadlineState(object sender, EventArgs e)
		{
			TimeSpan timeSpan = default(TimeSpan);
			// Cleared first, so a picker that cannot be read counts as no deadline.
			this.iDeadline = 0;
			try
			{
				DateTime dateTime = GetPickerDate(this.dtpDeadline);
				// Only the date part counts. A date one day after the reference gives 86400, and
				// the reference date itself gives 0.
				timeSpan = DateDifference(dateTime.Date, new DateTime(1970, 1, 1));
				this.iDeadline = (int)timeSpan.TotalSeconds;
			}
			catch (Exception)
			{
			}
			this.ShowDeadlineLabel(this.iDeadline == 0);
			SetEnabled(this.btnClearDeadline, this.iDeadline != 0);
		}

		/// <summary>
		/// Puts each listed combo on its first item. The picker is set to the reference date, which
		/// makes iDeadline zero.
		/// </summary>
		private void ResetFilters()
		{
			this.SelectFirstItem(this.cmbArea);
			this.SelectFirstItem(this.cmbMilestone);
			this.SelectFirstItem(this.cmbLabel);
			this.SelectFirstItem(this.cmbType);
			this.SelectFirstItem(this.cmbCustom1);
			this.SelectFirstItem(this.cmbCustom2);
			this.SelectFirstItem(this.cmbAssignedTo);
			this.SelectFirstItem(this.cmbCreatedBy);
			this.SelectFirstItem(this.cmbPriorities);
			SetPickerDate(this.dtpDeadline, new DateTime(1970, 1, 1));
			SetChecked(this.chkHideInvisibleForAll, false);
			SetChecked(this.chkShowActive, true);
			SetChecked(this.chkShowResolved, true);
			SetChecked(this.chkShowClosed, false);
			SetChecked(this.chkShowToApprove, false);
		}

		private void SelectFirstItem(ComboBox comboBox)
		{
			// An empty combo keeps its current selection.
			if (GetItemCount(GetItems(comboBox)) > 0)
			{
				SetComboSelectedIndex(comboBox, 0);
			}
		}

		private void OnResetFiltersClicked(object sender, EventArgs e)
		{
			TrackEvent(GetAnalyticsCategory(), GetResetEventName());
			this.ResetFilters();
		}

		private void OnAssignedToChanged(object sender, EventArgs e)
		{
			// The to-approve box is usable only when a specific entry is chosen. At index 0 it is
			// unchecked before being disabled.
			if (GetComboSelectedIndex(this.cmbAssignedTo) != 0)
			{
				SetEnabled(this.chkShowToApprove, true);
			}
			else
			{
				SetChecked(this.chkShowToApprove, false);
				SetEnabled(this.chkShowToApprove, false);
			}
		}

		private void OnDeadlineDefaultRequested(object sender, EventArgs e)
		{
			// Fills the picker with today's date only when no deadline is set.
			if (this.iDeadline == 0)
			{
				SetPickerDate(this.dtpDeadline, GetCurrentDate());
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				DisposeOf(this.components);
			}
			base.Dispose(disposing);
		}
	}
}
