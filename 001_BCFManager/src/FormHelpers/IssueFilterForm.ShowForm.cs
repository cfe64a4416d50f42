/*
 * Shows a modal issue-filter dialog seeded from the caller's current filter values and writes the
 * user's choices back through the ref parameters. ShowForm copies the incoming values into the
 * form's fields, sets control visibility from the project index and the rules flag, picks which
 * project object to read fields from, fills the combo boxes, and then calls ShowDialog. After the
 * dialog closes, it walks each combo to find the selected item's Tag, compares it with the stored
 * field, and records whether anything differs. It returns Cancel when the user cancels, or when
 * nothing changed and no favorite filter is selected; otherwise it copies the fields into the ref
 * parameters and returns OK.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using AppSettings = BCF_Manager.Globals;
using Project = BCF_DOTNET.BC_Project;


namespace FormHelpers
{
    internal partial class IssueFilterForm : Form
    {
        /// <summary>
        /// Returns OK only when the caller should reapply the filter. The checkbox ref parameters
        /// are written as soon as a difference is found, while every index, email and deadline ref
        /// is written only at the very end. A Cancel from the dialog itself leaves every ref
        /// untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DialogResult ShowForm(int projectIndex, bool is_BCF_20_rules_enabled, System.Collections.Generic.IDictionary<uint, string> userEmails, ref bool hideInvisibleForAll, ref bool showActive, ref bool showResolved, ref bool showClosed, ref bool showToApprove, ref int milestoneIdx, ref int labelIdx, ref int areaIdx, ref int typeIdx, ref int custom1Idx, ref int custom2Idx, ref string assignedToEmail, ref string createdByEmail, ref string approvalEmail, ref int priorityIdx, ref OperatorType priorityOperator, ref int deadlineDays, ref OperatorType deadlineOperator)
        {
            bool online = is_BCF_20_rules_enabled;
            Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentUICulture;
            bool hasProject = projectIndex >= 0;
            bool changed = false;

            // These fields are what the Load and Restore calls further down and the dialog's
            // controls work against; the ref parameters are not touched again until the dialog has
            // closed.
            m_iSelectedProjectIndex = projectIndex;
            m_bOnline = online;
            bFilterHideInvisibleForAll = hideInvisibleForAll;
            bFilterActive = showActive;
            bFilterResolved = showResolved;
            bFilterClosed = showClosed;
            bFilterToApprove = showToApprove;
            iAreaIdx = areaIdx;
            iMileStoneIdx = milestoneIdx;
            iLabelIdx = labelIdx;
            iTypeIdx = typeIdx;
            iCustom1Idx = custom1Idx;
            iCustom2Idx = custom2Idx;
            sAssignedToEmail = assignedToEmail;
            sCreatedByEmail = createdByEmail;
            iPriorityIdx = priorityIdx;
            // The deadline is held in seconds while the dialog is open, so that it can be added to
            // the epoch for the date picker. If the multiplication throws, the catch leaves it at
            // 0, which is the epoch itself.
            iDeadline = 0;
            try
            {
                iDeadline = deadlineDays * AppSettings.iSecondsInADay;
            }
            catch (Exception)
            {
            }

            // Every project-specific control needs both a selected project (index 0 or above) and
            // the rules flag; with either one missing, only the status checkboxes remain visible.
            cmbArea.Visible = hasProject & online;
            cmbMilestone.Visible = hasProject & online;
            cmbLabel.Visible = hasProject & online;
            cmbType.Visible = hasProject & online;
            cmbAssignedTo.Visible = hasProject & online;
            cmbCreatedBy.Visible = hasProject & online;
            cmbPriorities.Visible = hasProject & online;
            lblDeadlineValue.Visible = hasProject & online;
            dtpDeadline.Visible = hasProject & online;
            btnClearDeadline.Visible = hasProject & online;
            chkHideInvisibleForAll.Visible = hasProject & online;

            chkHideInvisibleForAll.Checked = hideInvisibleForAll;
            chkShowActive.Checked = showActive;
            chkShowResolved.Checked = showResolved;
            chkShowClosed.Checked = showClosed;
            chkShowToApprove.Checked = showToApprove;

            toolTip1.SetToolTip(cmbArea, Translate(AppSettings.GUI_TLTP_FILTER_AREA));
            toolTip1.SetToolTip(cmbMilestone, Translate(AppSettings.GUI_TLTP_FILTER_MILESTONE));
            toolTip1.SetToolTip(cmbLabel, Translate(AppSettings.GUI_TLTP_FILTER_LABEL));
            toolTip1.SetToolTip(cmbType, Translate(AppSettings.GUI_TLTP_FILTER_TYPE));
            toolTip1.SetToolTip(cmbAssignedTo, Translate(AppSettings.GUI_TLTP_FILTER_ASSIGNED));
            toolTip1.SetToolTip(cmbCreatedBy, Translate(AppSettings.GUI_TLTP_FILTER_CREATOR));
            toolTip1.SetToolTip(cmbPriorities, Translate(AppSettings.GUI_TLTP_FILTER_PRIORITY));

            dtpDeadline.Format = DateTimePickerFormat.Custom;
            dtpDeadline.CustomFormat = AppSettings.DATE_DMY_FORMAT;

            // When the selected project has the same ID as the active project, the active
            // project's instance is used instead. If GetActiveProject throws, currentProject stays
            // null and the selected project is used.
            Project selectedProject = AppSettings.mDataModel.GetProjectByIndex((uint)m_iSelectedProjectIndex);
            Project currentProject = null;
            try
            {
                currentProject = AppSettings.mDataModel.GetActiveProject();
            }
            catch (Exception)
            {
            }

            if (currentProject != null && selectedProject.GetId() == currentProject.GetId())
            {
                project = currentProject;
            }
            else
            {
                project = selectedProject;
            }

            lblCustom1Filter.Text = Translate(AppSettings.GUI_LBL_CUSTOM_ONE);
            lblCustom2Filter.Text = Translate(AppSettings.GUI_LBL_CUSTOM_TWO);
            // The custom combos start hidden with the translated default labels. If a field lookup
            // throws, whatever was assigned before the throw stays, so a failure on the first
            // lookup leaves both combos hidden.
            lblCustom1Filter.Visible = false;
            lblCustom2Filter.Visible = false;
            cmbCustom1.Visible = false;
            cmbCustom2.Visible = false;
            try
            {
                BC_Field customField1 = project.GetFieldById(BC_FieldId.fieldIdCustomSelect1);
                BC_Field customField2 = project.GetFieldById(BC_FieldId.fieldIdCustomSelect2);
                // An empty label on the project field falls back to the translated default; any
                // other label is shown as the project defines it.
                lblCustom1Filter.Text = customField1.GetLabel() == string.Empty ? Translate(AppSettings.GUI_LBL_CUSTOM_ONE) : customField1.GetLabel();
                lblCustom2Filter.Text = customField2.GetLabel() == string.Empty ? Translate(AppSettings.GUI_LBL_CUSTOM_TWO) : customField2.GetLabel();
                lblCustom1Filter.Visible = customField1.IsEnabled();
                lblCustom2Filter.Visible = customField2.IsEnabled();
                cmbCustom1.Visible = customField1.IsEnabled();
                cmbCustom2.Visible = customField2.IsEnabled();
            }
            catch (Exception)
            {
            }

            ReloadAllFilters();
            LoadAreas();
            LoadMilestones();
            LoadLabels();
            LoadTypes();
            RestoreAssignedTo();
            RestoreCreatedBy();
            LoadPriorities();
            PrepareCustomCombos();

            // The checkboxes are set again from the fields after the Load and Restore calls, so
            // they show the bFilter values as those calls leave them.
            chkHideInvisibleForAll.Checked = bFilterHideInvisibleForAll;
            chkShowActive.Checked = bFilterActive;
            chkShowResolved.Checked = bFilterResolved;
            chkShowClosed.Checked = bFilterClosed;
            chkShowToApprove.Checked = bFilterToApprove;

            // The picker shows the Unix epoch plus iDeadline seconds. For example, deadlineDays 3
            // shows the epoch plus 3 × iSecondsInADay seconds. Without a project or the rules
            // flag, it shows the epoch itself.
            if (m_iSelectedProjectIndex > -1 && m_bOnline)
            {
                DateTime epoch = new DateTime(1970, 1, 1);
                dtpDeadline.Value = epoch.AddSeconds(iDeadline);
            }
            else
            {
                dtpDeadline.Value = new DateTime(1970, 1, 1);
            }

            // The to-approve option is offered only when the assigned-to combo is not on its first
            // entry; on that entry it is unchecked, so showToApprove comes back false. A
            // SelectedIndex of -1 also counts as not 0 and keeps the option visible.
            if (cmbAssignedTo.SelectedIndex != 0)
            {
                chkShowToApprove.Visible = true;
            }
            else
            {
                chkShowToApprove.Checked = false;
                chkShowToApprove.Visible = false;
            }

            DialogResult result = ShowDialog();
            // Converts the seconds back to whole days before any comparison, with integer division
            // dropping any remainder. For example, 3 × iSecondsInADay becomes 3 again. This runs
            // before the cancel check, but on Cancel the result is not used.
            iDeadline /= AppSettings.iSecondsInADay;
            if (result == DialogResult.Cancel)
            {
                return DialogResult.Cancel;
            }

            if (hideInvisibleForAll != chkHideInvisibleForAll.Checked)
            {
                hideInvisibleForAll = chkHideInvisibleForAll.Checked;
                changed = true;
            }

            if (showActive != chkShowActive.Checked)
            {
                showActive = chkShowActive.Checked;
                changed = true;
            }

            if (showResolved != chkShowResolved.Checked)
            {
                showResolved = chkShowResolved.Checked;
                changed = true;
            }

            if (showClosed != chkShowClosed.Checked)
            {
                showClosed = chkShowClosed.Checked;
                changed = true;
            }

            if (showToApprove != chkShowToApprove.Checked)
            {
                showToApprove = chkShowToApprove.Checked;
                changed = true;
            }

            // Each combo is scanned with a running index until it reaches SelectedIndex, and that
            // item's Tag becomes the new value. With no selection (-1), no item matches and the
            // field keeps its incoming value. Every item must be a FilterItem, because foreach
            // casts each one.
            int index = -1;
            foreach (FilterItem item in cmbArea.Items)
            {
                index++;
                if (index != cmbArea.SelectedIndex)
                {
                    continue;
                }

                if (iAreaIdx != item.Tag)
                {
                    iAreaIdx = item.Tag;
                    changed = true;
                }

                break;
            }

            index = -1;
            foreach (FilterItem item in cmbMilestone.Items)
            {
                index++;
                if (index != cmbMilestone.SelectedIndex)
                {
                    continue;
                }

                if (iMileStoneIdx != item.Tag)
                {
                    iMileStoneIdx = item.Tag;
                    changed = true;
                }

                break;
            }

            index = -1;
            foreach (FilterItem item in cmbLabel.Items)
            {
                index++;
                if (index != cmbLabel.SelectedIndex)
                {
                    continue;
                }

                if (iLabelIdx != item.Tag)
                {
                    iLabelIdx = item.Tag;
                    changed = true;
                }

                break;
            }

            index = -1;
            foreach (FilterItem item in cmbType.Items)
            {
                index++;
                if (index != cmbType.SelectedIndex)
                {
                    continue;
                }

                if (iTypeIdx != item.Tag)
                {
                    iTypeIdx = item.Tag;
                    changed = true;
                }

                break;
            }

            index = -1;
            // The assigned-to and created-by combos hold BlankListItem entries, and their Tag is
            // compared with the stored email rather than an index.
            foreach (BlankListItem item in cmbAssignedTo.Items)
            {
                index++;
                if (index != cmbAssignedTo.SelectedIndex)
                {
                    continue;
                }

                if (sAssignedToEmail != item.Tag)
                {
                    sAssignedToEmail = item.Tag;
                    changed = true;
                }

                break;
            }

            index = -1;
            foreach (BlankListItem item in cmbCreatedBy.Items)
            {
                index++;
                if (index != cmbCreatedBy.SelectedIndex)
                {
                    continue;
                }

                if (sCreatedByEmail != item.Tag)
                {
                    sCreatedByEmail = item.Tag;
                    changed = true;
                }

                break;
            }

            index = -1;
            foreach (FilterItem item in cmbPriorities.Items)
            {
                index++;
                if (index != cmbPriorities.SelectedIndex)
                {
                    continue;
                }

                if (iPriorityIdx != item.Tag)
                {
                    iPriorityIdx = item.Tag;
                    changed = true;
                }

                break;
            }

            index = -1;
            foreach (FilterItem item in cmbCustom1.Items)
            {
                index++;
                if (index != cmbCustom1.SelectedIndex)
                {
                    continue;
                }

                if (iCustom1Idx != item.Tag)
                {
                    iCustom1Idx = item.Tag;
                    changed = true;
                }

                break;
            }

            index = -1;
            foreach (FilterItem item in cmbCustom2.Items)
            {
                index++;
                if (index != cmbCustom2.SelectedIndex)
                {
                    continue;
                }

                if (iCustom2Idx != item.Tag)
                {
                    iCustom2Idx = item.Tag;
                    changed = true;
                }

                break;
            }

            // deadlineDays is still the caller's original day count here, and iDeadline is now
            // also in days, so the two are directly comparable.
            if (deadlineDays != iDeadline)
            {
                changed = true;
            }

            // With a favorite filter selected (iFilterFavoriteIdx not -1), OK is returned even
            // when nothing differs, so the caller still applies the filter.
            if (!changed && AppSettings.iFilterFavoriteIdx == -1)
            {
                return DialogResult.Cancel;
            }

            // Every value is copied back even if only one changed; unchanged fields just rewrite
            // the caller's original values.
            areaIdx = iAreaIdx;
            milestoneIdx = iMileStoneIdx;
            labelIdx = iLabelIdx;
            typeIdx = iTypeIdx;
            custom1Idx = iCustom1Idx;
            custom2Idx = iCustom2Idx;
            assignedToEmail = sAssignedToEmail;
            createdByEmail = sCreatedByEmail;
            priorityIdx = iPriorityIdx;
            deadlineDays = iDeadline;
            return DialogResult.OK;
        }
    }
}
