/*
 * Fills the issue filter form's dropdowns (milestone, label, area, type, priority, two custom
 * select fields, assigned-to and created-by) from the current project's option lists. Each Load
 * method first resets its combo to a single "all" placeholder entry. Only while m_bOnline is set
 * does it then add every active, non-blank option in name order and restore the previously stored
 * selection index. It returns the combo's contents through GetComboItems. Exceptions from project
 * calls are handed to Ignore, so a failed load leaves whatever entries were already added rather
 * than stopping the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AppSettings = BCF_Manager.Globals;
using Project = BCF_DOTNET.BC_Project;

namespace FormHelpers
{
    internal partial class IssueFilterForm : Form
    {
        /// <summary>
        /// Only resets each combo to its placeholder and never queries the project, so the Load
        /// methods must run afterwards to get real options; the two custom combos go through
        /// ResetComboSelection, so a disabled one ends up with no items at all.
        /// </summary>
        private void ReloadAllFilters()
        {
            this.PrepareAreaCombo();
            this.PrepareMilestoneCombo();
            this.PrepareLabelCombo();
            this.PrepareTypeCombo();
            this.PrepareAssignedToCombo();
            this.PrepareCreatedByCombo();
            this.PreparePriorityCombo();
            this.ResetComboSelection(this.cmbCustom1);
            this.ResetComboSelection(this.cmbCustom2);
        }

        /// <summary>
        /// Returns the form's project field; LoadAreas reads the same field directly, so both paths
        /// see the same object.
        /// </summary>
        private Project GetProject()
        {
            return this.project;
        }

        /// <summary>
        /// Load project's milestones
        /// </summary>
        public List<IssueFilterForm.FilterItem> LoadMilestones()
        {
            // Resetting first keeps repeated calls from stacking duplicate entries on top of an
            // earlier load.
            this.PrepareMilestoneCombo();

            // Milestones are the only list that also needs a selected project index; offline or
            // with no selection, the caller gets just the placeholder.
            if (this.m_bOnline && this.m_iSelectedProjectIndex > -1)
            {
                try
                {
                    Project project = this.GetProject();

                    uint milestoneCount = project.GetNumberOfMilestones();

                    for (uint i = 0u; i < milestoneCount; i++)
                    {
                        string milestone = project.GetMilestoneLabelByIndex(i);
                        // Blank or inactive milestones are skipped, and the loop index i is stored
                        // with the item, so the entry still points back to its position in the
                        // project even after the sort moves it.
                        if (!AppSettings.IsNullOrWhiteSpace(milestone) && project.GetMilestoneActiveByIndex(i))
                        {
                            int insertAt = -1;

                            // Sorted insertion by name: with [All, Beta, Delta], adding "Charlie"
                            // finds Delta at position 2 sorting after it and inserts there, while
                            // adding "Gamma" finds nothing greater and is appended;
                            // String.CompareTo uses the current culture's ordering.
                            if (cmbMilestone.Items.Count > 2)
                            {
                                for (int j = 2; j < cmbMilestone.Items.Count; j++)
                                {
                                    if (((FilterItem)this.cmbMilestone.Items[j]).Name.CompareTo(milestone) > 0)
                                    {
                                        insertAt = j;
                                        break;
                                    }
                                }
                            }

                            if (insertAt > -1)
                            {
                                this.cmbMilestone.Items.Insert(insertAt, new FilterItem(milestone, (int)i));
                            }
                            else
                            {
                                this.cmbMilestone.Items.Add(new FilterItem(milestone, (int)i));
                            }
                        }
                    }

                    // The combo shows each item's Name property and uses its Value property as the
                    // bound value.
                    this.cmbMilestone.DisplayMember = "Name";
                    this.cmbMilestone.ValueMember = "Value";

                    int itemIndex = 0;
                    // Selects the first item whose Tag equals the stored milestone index; if none
                    // matches, the placeholder chosen in PrepareMilestoneCombo stays selected.
                    foreach (FilterItem item in this.cmbMilestone.Items)
                    {
                        if (item.Tag == this.iMileStoneIdx)
                        {
                            try
                            {
                                // A failure to set SelectedIndex is swallowed and the scan goes on
                                // with the next item instead of aborting the load.
                                this.cmbMilestone.SelectedIndex = itemIndex;
                                break;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        itemIndex++;
                    }
                }
                catch (Exception innerException)
                {
                    // An exception partway through leaves the milestones already added in the
                    // combo, and the method still returns them below.
                    Ignore(innerException);
                }
            }

            // Runs on every path, so callers always get the combo's current contents, placeholder
            // included.
            return this.GetComboItems(this.cmbMilestone);
        }

        private void PrepareMilestoneCombo()
        {
            this.cmbMilestone.Items.Clear();
            // The placeholder sits at position 0 with -1, a value the loop index (which starts at
            // 0) never takes, so it stays apart from real options.
            this.cmbMilestone.Items.Insert(0, new FilterItem(sAllValue, -1));
            this.cmbMilestone.SelectedIndex = 0;
        }

        /// <summary>
        /// Load project's labels
        /// </summary>
        public List<IssueFilterForm.FilterItem> LoadLabels()
        {
            this.PrepareLabelCombo();

            if (this.m_bOnline)
            {
                try
                {
                    Project project = this.GetProject();

                    // The count comes from the Labels field's option list, while each label is
                    // read by the same index through GetIssueLabelLabelByIndex, so both lists are
                    // assumed to line up.
                    uint labelCount = project.GetFieldById(BC_FieldId.fieldIdLabels).GetNumberOfOptions();

                    for (uint i = 0u; i < labelCount; i++)
                    {
                        string label = project.GetIssueLabelLabelByIndex(i);
                        if (!AppSettings.IsNullOrWhiteSpace(label) && project.GetIssueLabelActiveByIndex(i))
                        {
                            int insertAt = -1;

                            // Unlike milestones and areas, the scan starts right after the
                            // placeholder, so every existing label is compared against the new
                            // one.
                            if (cmbLabel.Items.Count > 1)
                            {
                                for (int j = 1; j < cmbLabel.Items.Count; j++)
                                {
                                    if (((FilterItem)this.cmbLabel.Items[j]).Name.CompareTo(label) > 0)
                                    {
                                        insertAt = j;
                                        break;
                                    }
                                }
                            }

                            if (insertAt > -1)
                            {
                                this.cmbLabel.Items.Insert(insertAt, new FilterItem(label, (int)i));
                            }
                            else
                            {
                                this.cmbLabel.Items.Add(new FilterItem(label, (int)i));
                            }
                        }

                        // This block sits inside the per-option loop, so the bindings are reset
                        // and the selection rescanned after each option; the last pass sees the
                        // full list. If the count is zero it never runs and the placeholder
                        // remains selected.
                        this.cmbLabel.DisplayMember = "Name";
                        this.cmbLabel.ValueMember = "Value";

                        int itemIndex = 0;
                        foreach (FilterItem item in this.cmbLabel.Items)
                        {
                            if (item.Tag == this.iLabelIdx)
                            {
                                try
                                {
                                    this.cmbLabel.SelectedIndex = itemIndex;
                                    break;
                                }
                                catch (Exception)
                                {
                                }
                            }
                            itemIndex++;
                        }
                    }
                }
                catch (Exception innerException)
                {
                    Ignore(innerException);
                }
            }

            return this.GetComboItems(this.cmbLabel);
        }

        private void PrepareLabelCombo()
        {
            this.cmbLabel.Items.Clear();
            this.cmbLabel.Items.Insert(0, new FilterItem(sAllValue, -1));
            this.cmbLabel.SelectedIndex = 0;
        }

        /// <summary>
        ///  Load project's area
        /// </summary>
        public List<IssueFilterForm.FilterItem> LoadAreas()
        {
            this.PrepareAreaCombo();
            // Areas depend only on the online flag, not on a selected project index.
            if (this.m_bOnline)
            {
                try
                {
                    // Reads the project field directly rather than through GetProject; the effect
                    // is the same.
                    uint areaCount = project.GetNumberOfAreas();

                    for (uint i = 0u; i < areaCount; i++)
                    {
                        string area = project.GetAreaLabelByIndex(i);
                        // Same rule as milestones: whitespace-only or inactive areas are left out,
                        // and i keeps the area's project index.
                        if (!AppSettings.IsNullOrWhiteSpace(area) && project.GetAreaActiveByIndex(i))
                        {
                            int insertAt = -1;

                            if (cmbArea.Items.Count > 2)
                            {
                                for (int j = 2; j < cmbArea.Items.Count; j++)
                                {
                                    if (((FilterItem)this.cmbArea.Items[j]).Name.CompareTo(area) > 0)
                                    {
                                        insertAt = j;
                                        break;
                                    }
                                }
                            }

                            if (insertAt > -1)
                            {
                                this.cmbArea.Items.Insert(insertAt, new FilterItem(area, (int)i));
                            }
                            else
                            {
                                this.cmbArea.Items.Add(new FilterItem(area, (int)i));
                            }
                        }
                    }

                    this.cmbArea.DisplayMember = "Name";
                    this.cmbArea.ValueMember = "Value";

                    int itemIndex = 0;
                    // Restores the stored area index in the same way as milestones; no match
                    // leaves the placeholder selected.
                    foreach (FilterItem item in this.cmbArea.Items)
                    {
                        if (item.Tag == this.iAreaIdx)
                        {
                            try
                            {
                                this.cmbArea.SelectedIndex = itemIndex;
                                break;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        itemIndex++;
                    }
                }
                catch (Exception innerException)
                {
                    Ignore(innerException);
                }
            }

            return this.GetComboItems(this.cmbArea);
        }

        private void PrepareAreaCombo()
        {
            this.cmbArea.Items.Clear();
            this.cmbArea.Items.Insert(0, new FilterItem(sAllValue, -1));
            this.cmbArea.SelectedIndex = 0;
        }

        /// <summary>
        ///  Load project's type
        /// </summary>
        public List<IssueFilterForm.FilterItem> LoadTypes()
        {
            this.PrepareTypeCombo();
            if (this.m_bOnline)
            {
                try
                {
                    Project project = this.GetProject();

                    // The type count is taken from the Type field's options and paired index by
                    // index with GetIssueTypeLabelByIndex.
                    uint typeCount = project.GetFieldById(BC_FieldId.fieldIdType).GetNumberOfOptions();

                    for (uint i = 0u; i < typeCount; i++)
                    {
                        string type = project.GetIssueTypeLabelByIndex(i);
                        if (!AppSettings.IsNullOrWhiteSpace(type) && project.GetIssueTypeActiveByIndex(i))
                        {
                            int insertAt = -1;

                            if (cmbType.Items.Count > 1)
                            {
                                for (int j = 1; j < cmbType.Items.Count; j++)
                                {
                                    if (((FilterItem)this.cmbType.Items[j]).Name.CompareTo(type) > 0)
                                    {
                                        insertAt = j;
                                        break;
                                    }
                                }
                            }

                            if (insertAt > -1)
                            {
                                this.cmbType.Items.Insert(insertAt, new FilterItem(type, (int)i));
                            }
                            else
                            {
                                this.cmbType.Items.Add(new FilterItem(type, (int)i));
                            }
                        }

                        // As with labels, the bindings and the selection scan repeat after every
                        // option, so the final selection reflects the complete list.
                        this.cmbType.DisplayMember = "Name";
                        this.cmbType.ValueMember = "Value";

                        int itemIndex = 0;
                        foreach (FilterItem item in this.cmbType.Items)
                        {
                            if (item.Tag == this.iTypeIdx)
                            {
                                try
                                {
                                    this.cmbType.SelectedIndex = itemIndex;
                                    break;
                                }
                                catch (Exception)
                                {
                                }
                            }
                            itemIndex++;
                        }
                    }
                }
                catch (Exception innerException)
                {
                    Ignore(innerException);
                }
            }

            return GetComboItems(this.cmbType);
        }

        private void PrepareTypeCombo()
        {
            this.cmbType.Items.Clear();
            this.cmbType.Items.Insert(0, new FilterItem(sAllValue, -1));
            this.cmbType.SelectedIndex = 0;
        }

        /// <summary>
        /// Load project fields
        /// </summary>
        private void PrepareCustomCombos()
        {
            // Each call resets and refills its own combo, so the order between the two only
            // matters for which combo is filled first.
            this.LoadCustom1();
            this.LoadCustom2();
        }

        /// <summary>
        /// Load Project's Custom Type #1
        /// </summary>
        public List<IssueFilterForm.FilterItem> LoadCustom1()
        {
            // The field lookup below runs before FillCustomCombo's own handler, even when offline,
            // so an exception from it reaches the caller of LoadCustom1.
            Project project = this.GetProject();

            // iCustom1Idx is passed by value, so FillCustomCombo compares against the index as it
            // stands when this call is made.
            FillCustomCombo(BC_FieldId.fieldIdCustomSelect1,
                project.GetFieldById(BC_FieldId.fieldIdCustomSelect1), cmbCustom1, iCustom1Idx);

            return GetComboItems(cmbCustom1);
        }

        /// <summary>
        /// Load Project's Custom Type #2
        /// </summary>
        public List<IssueFilterForm.FilterItem> LoadCustom2()
        {
            Project project = this.GetProject();

            // Same flow as LoadCustom1, using the second custom select field and iCustom2Idx.
            FillCustomCombo(BC_FieldId.fieldIdCustomSelect2,
                project.GetFieldById(BC_FieldId.fieldIdCustomSelect2), cmbCustom2, iCustom2Idx);

            return GetComboItems(cmbCustom2);
        }

        /// <summary>
        /// Refills a custom select combo from a project field's options, keeping option 0
        /// unconditionally and restoring the entry whose Tag equals initIdx.
        /// </summary>
        private void FillCustomCombo(BC_FieldId selectedFieldID,
            BC_Field myBCFProjectconfig,
            ComboBox itemToUpdate, int initIdx)
        {
            // ResetComboSelection adds no placeholder to a disabled combo, so in that case the
            // list starts empty and the first kept option lands at position 0.
            this.ResetComboSelection(itemToUpdate);

            if (!m_bOnline)
            {
                return;
            }

            try
            {
                int index = 0;
                // The count is read once when the loop starts; index is both the loop counter and
                // the value stored with each item.
                for (uint n = myBCFProjectconfig.GetNumberOfOptions(); index < n; ++index)
                {
                    BC_Enumeration field = myBCFProjectconfig.GetOptionByIndex((uint)index);
                    string fieldValue = field.GetLabel();
                    // Because && binds tighter than ||, this reads as (label non-empty and option
                    // active) or first option: option 0 is kept even if blank or inactive, while
                    // option 3 labelled "X" but inactive is dropped. IsNullOrEmpty lets
                    // whitespace-only labels through, unlike the other lists.
                    if (!string.IsNullOrEmpty(fieldValue) &&
                        field.IsActive() || index == 0)
                    {
                        int insertAt = -1;

                        // With [All, Red, Tan] and "Blue", position 2 holds Tan, which sorts after
                        // Blue, so Blue goes in at position 2; a name sorting after everything is
                        // appended.
                        if (itemToUpdate.Items.Count > 1)
                        {
                            for (int j = 2; j < itemToUpdate.Items.Count; ++j)
                            {
                                if (((FilterItem)itemToUpdate.Items[j]).Name.CompareTo(fieldValue) > 0)
                                {
                                    insertAt = j;
                                    break;
                                }
                            }
                        }

                        if (insertAt > -1)
                        {
                            itemToUpdate.Items.Insert(insertAt, new FilterItem(fieldValue, index));
                        }
                        else
                        {
                            itemToUpdate.Items.Add(new FilterItem(fieldValue, index));
                        }
                    }

                    // Inside the option loop, as in LoadLabels, so the selection is rescanned
                    // after each option and settles once the last one is added.
                    itemToUpdate.DisplayMember = "Name";
                    itemToUpdate.ValueMember = "Value";

                    int itemNum = 0;
                    foreach (FilterItem item in itemToUpdate.Items)
                    {
                        if (item.Tag == initIdx)
                        {
                            try
                            {
                                itemToUpdate.SelectedIndex = itemNum;
                                break;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        itemNum++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the field's option calls are passed to Ignore, leaving the
                // options added so far in the combo.
                Ignore(ex);
            }
        }

        /// <summary>
        /// Empties the combo and, only when it is enabled, restores the "all" placeholder and
        /// selects it.
        /// </summary>
        private void ResetComboSelection(ComboBox comboBox)
        {
            comboBox.Items.Clear();

            // A disabled combo is left with no items and no selection, so callers should not
            // assume position 0 exists.
            if (comboBox.Enabled)
            {
                comboBox.Items.Insert(0, new FilterItem(sAllValue, -1));
                comboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Rebuilds the assigned-to list and hands the combo, passed by ref, together with the
        /// saved email to PopulateFilterCombo.
        /// </summary>
        private void RestoreAssignedTo()
        {
            this.PrepareAssignedToCombo();
            this.PopulateFilterCombo(ref this.cmbAssignedTo, this.sAssignedToEmail);
        }

        private void PrepareAssignedToCombo()
        {
            this.cmbAssignedTo.Items.Clear();
            // This placeholder is a BlankListItem carrying an empty string, not a FilterItem with
            // -1, so code reading these two combos works with a different item type.
            this.cmbAssignedTo.Items.Insert(0, new BlankListItem(sAllValue, ""));
            this.cmbAssignedTo.SelectedIndex = 0;
        }

        /// <summary>
        /// Same flow as RestoreAssignedTo, but for the created-by combo and its saved email.
        /// </summary>
        private void RestoreCreatedBy()
        {
            this.PrepareCreatedByCombo();
            this.PopulateFilterCombo(ref this.cmbCreatedBy, this.sCreatedByEmail);
        }

        private void PrepareCreatedByCombo()
        {
            this.cmbCreatedBy.Items.Clear();
            this.cmbCreatedBy.Items.Insert(0, new BlankListItem(sAllValue, ""));
            this.cmbCreatedBy.SelectedIndex = 0;
        }

        /// <summary>
        /// Loads active priorities in name order when online and restores the stored priority
        /// index, returning the combo's items.
        /// </summary>
        public List<IssueFilterForm.FilterItem> LoadPriorities()
        {
            this.PreparePriorityCombo();
            if (this.m_bOnline)
            {
                try
                {
                    Project project = this.GetProject();

                    // The priority count comes from GetNumberOfIssuePriorities, not from a field's
                    // options as labels and types do.
                    uint priorityCount = project.GetNumberOfIssuePriorities();

                    for (uint i = 0u; i < priorityCount; i++)
                    {
                        string priority = project.GetIssuePriorityLabelByIndex(i);
                        if (!AppSettings.IsNullOrWhiteSpace(priority) && project.GetIssuePriorityActiveByIndex(i))
                        {
                            int insertAt = -1;

                            // Insertion starts at position 1, right after the placeholder, so
                            // priorities end up fully in name order.
                            if (cmbPriorities.Items.Count > 1)
                            {
                                for (int j = 1; j < cmbPriorities.Items.Count; j++)
                                {
                                    if (((FilterItem)this.cmbPriorities.Items[j]).Name.CompareTo(priority) > 0)
                                    {
                                        insertAt = j;
                                        break;
                                    }
                                }
                            }

                            if (insertAt > -1)
                            {
                                this.cmbPriorities.Items.Insert(insertAt, new FilterItem(priority, (int)i));
                            }
                            else
                            {
                                this.cmbPriorities.Items.Add(new FilterItem(priority, (int)i));
                            }
                        }

                        // Repeats inside the loop like the label and type lists; with no
                        // priorities the placeholder stays selected.
                        this.cmbPriorities.DisplayMember = "Name";
                        this.cmbPriorities.ValueMember = "Value";

                        int itemIndex = 0;
                        foreach (FilterItem item in this.cmbPriorities.Items)
                        {
                            if (item.Tag == this.iPriorityIdx)
                            {
                                try
                                {
                                    this.cmbPriorities.SelectedIndex = itemIndex;
                                    break;
                                }
                                catch (Exception)
                                {
                                }
                            }
                            itemIndex++;
                        }
                    }
                }
                catch (Exception innerException)
                {
                    Ignore(innerException);
                }
            }

            return this.GetComboItems(this.cmbPriorities);
        }

        /// <summary>
        /// Same reset as the other FilterItem-based combos: clear, insert the "all" entry at
        /// position 0 with -1, and select it.
        /// </summary>
        private void PreparePriorityCombo()
        {
            this.cmbPriorities.Items.Clear();
            this.cmbPriorities.Items.Insert(0, new FilterItem(sAllValue, -1));
            this.cmbPriorities.SelectedIndex = 0;
        }
    }
}
