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
		/// Fills the combo from the project's issue values, keeping item 0 in place and inserting
		/// each new name before the first existing item whose name sorts after it, so the list
		/// stays ordered. Does nothing when offline.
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
							// A value whose tag cannot be read still gets listed, with an empty
							// tag.
							tag = GetUserEmail(GetUserByIndex(this.project, index));
						}
						catch (Exception)
						{
						}
						if (!IsNullOrWhiteSpace(name) && AreNotEqual(name, GetResourceValue(10660)))
						{
							int insertIndex = -1;
							if (GetItemCount(GetItems(comboBox)) > 1)
							{
								// Starts at 1 so the first entry keeps its place and is never
								// compared.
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
								// No later name was found, so the item goes to the end.
								AddItem(GetItems(comboBox), new BlankListItem(name, tag));
							}
						}
					}
					if (comboBox == this.cmbAssignedTo && HasAssignableUsers(this.project))
					{
						// Inserted at index 1, after the sort, so the unassigned entry sits right
						// below the first item whatever its name.
						InsertItem(GetItems(comboBox), 1, new BlankListItem(GetTranslation(AppSettings.GUI_UNASSIGNED), AppSettings.UNASSIGNED));
					}
					SetComboDisplayMember(comboBox, GetResourceValue(10632));
					SetComboValueMember(comboBox, GetResourceValue(10646));
					int position = 0;
					// Selects the first item whose tag matches the stored choice. With no match
					// the selection is left unchanged.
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
							EkxnX3PQkHHfcDFbr9W(disposable);
						}
					}
				}
				catch (Exception value)
				{
					// Any failure while filling is reported here rather than thrown, so the combo
					// may be left half filled.
					HandleException(value);
				}
			}
		}

		private void OnDeadlinePickerChanged(object sender, EventArgs e)
		{
			if (nT9FWLPnn3qh4nndn1i(this.dtpDeadline))
			{
				// 1970-01-01 is the "no deadline" value; RefreshDeadlineState turns it into
				// iDeadline 0.
				A4LlBRPU6MVpnBhuiMq(this.dtpDeadline, new DateTime(1970, 1, 1));
			}
		}

		private void ShowDeadlineLabel(bool show)
		{
			if (show)
			{
				// The flag keeps the width and position shift from being applied twice when called
				// repeatedly.
				if (!this.bLabelDeadlineShown)
				{
					// Shrinks the picker by the label width and moves it right by the same amount,
					// so the label fits beside it.
					GF0bKVP6dlgKTDDgeWT(this.dtpDeadline, IFRoI2PgOIfW4328vdi(this.dtpDeadline) - IFRoI2PgOIfW4328vdi(this.lblDeadlineValue));
					SM2dN7PzPArBPRnJy4J(this.dtpDeadline, new Point(ET1v1aPx0RiarqYoket(this.dtpDeadline).X + IFRoI2PgOIfW4328vdi(this.lblDeadlineValue), ET1v1aPx0RiarqYoket(this.dtpDeadline).Y));
				}
				DhODXCPRPQJtHGo9XFD(this.lblDeadlineValue, true);
				this.bLabelDeadlineShown = true;
			}
			else
			{
				if (this.bLabelDeadlineShown)
				{
					// Undoes the shift above in reverse order, putting the picker back where it
					// was.
					SM2dN7PzPArBPRnJy4J(this.dtpDeadline, new Point(ET1v1aPx0RiarqYoket(this.dtpDeadline).X - IFRoI2PgOIfW4328vdi(this.lblDeadlineValue), ET1v1aPx0RiarqYoket(this.dtpDeadline).Y));
					GF0bKVP6dlgKTDDgeWT(this.dtpDeadline, IFRoI2PgOIfW4328vdi(this.dtpDeadline) + IFRoI2PgOIfW4328vdi(this.lblDeadlineValue));
				}
				DhODXCPRPQJtHGo9XFD(this.lblDeadlineValue, false);
				this.bLabelDeadlineShown = false;
			}
		}

		private void OnDeadlineResetToDefault(object sender, EventArgs e)
		{
			if (nT9FWLPnn3qh4nndn1i(this.dtpDeadline))
			{
				A4LlBRPU6MVpnBhuiMq(this.dtpDeadline, o60EB5Ri4Te5QoZacP3());
			}
		}

		private void RefreshDeadlineState(object sender, EventArgs e)
		{
			TimeSpan timeSpan = default(TimeSpan);
			this.iDeadline = 0;
			try
			{
				DateTime dateTime = LUaEhORdrHG9nDOLUxN(this.dtpDeadline);
				// Deadline in whole seconds since 1970-01-01, taken from the date only; for
				// example 1970-01-02 gives 86400.
				timeSpan = tJcPZnRwEgWSOvUIPNs(dateTime.Date, new DateTime(1970, 1, 1));
				this.iDeadline = (int)timeSpan.TotalSeconds;
			}
			catch (Exception)
			{
			}
			// A failed read leaves iDeadline at 0, which shows the label and disables the clear
			// button.
			this.ShowDeadlineLabel(this.iDeadline == 0);
			BpOgnqPZIpFxW7g7lIh(this.btnClearDeadline, this.iDeadline != 0);
		}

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
			// Clears the deadline using the same 1970-01-01 value as "no deadline".
			A4LlBRPU6MVpnBhuiMq(this.dtpDeadline, new DateTime(1970, 1, 1));
			UjPkQIPAl7a2tiUbE5N(this.chkHideInvisibleForAll, false);
			UjPkQIPAl7a2tiUbE5N(this.chkShowActive, true);
			UjPkQIPAl7a2tiUbE5N(this.chkShowResolved, true);
			UjPkQIPAl7a2tiUbE5N(this.chkShowClosed, false);
			UjPkQIPAl7a2tiUbE5N(this.chkShowToApprove, false);
		}

		private void SelectFirstItem(ComboBox comboBox)
		{
			// An empty combo is skipped, since selecting index 0 would fail.
			if (GetItemCount(GetItems(comboBox)) > 0)
			{
				SetComboSelectedIndex(comboBox, 0);
			}
		}

		private void OnResetFiltersClicked(object sender, EventArgs e)
		{
			Wb6b4bPtvIJ3gDuFMoL(zVOVwdPHoqqVZ7xkbdL(), wNoIp4R2Y5M8sHh9Qe2());
			this.ResetFilters();
		}

		private void OnAssignedToChanged(object sender, EventArgs e)
		{
			if (GetComboSelectedIndex(this.cmbAssignedTo) != 0)
			{
				BpOgnqPZIpFxW7g7lIh(this.chkShowToApprove, true);
			}
			else
			{
				// Unchecked before disabling, so the approval filter is never left on without an
				// assignee.
				UjPkQIPAl7a2tiUbE5N(this.chkShowToApprove, false);
				BpOgnqPZIpFxW7g7lIh(this.chkShowToApprove, false);
			}
		}

		private void OnDeadlineDefaultRequested(object sender, EventArgs e)
		{
			if (this.iDeadline == 0)
			{
				A4LlBRPU6MVpnBhuiMq(this.dtpDeadline, o60EB5Ri4Te5QoZacP3());
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				EkxnX3PQkHHfcDFbr9W(this.components);
			}
			base.Dispose(disposing);
		}
	}
}
