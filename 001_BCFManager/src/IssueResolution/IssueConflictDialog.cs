/*
 * Shows a modal dialog that lets the user settle a conflict on one issue by keeping the local
 * changes or by discarding them and reloading. ShowForm stores the issue and the caller's problems
 * dictionary in fields, then shows the form. The radio buttons enable OK and change its caption.
 * OK runs the chosen Globals action and records whether it succeeded. ShowForm then turns that
 * flag into OK or Cancel. The view button opens the issue's web page in the shell's default
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BCF_Manager;

namespace IssueResolution
{
    internal partial class IssueConflictDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Starts true and becomes false only when btnOK_Click's chosen action succeeds. ShowForm
        /// reads this flag after the dialog closes and ignores ShowDialog's own result.
        /// </summary>
        private bool bCanceled;
        private BC_Issue issue;
        /// <summary>
        /// Holds the caller's own dictionary instance, so a removal made here is visible to the
        /// caller after ShowForm returns.
        /// </summary>
        private Dictionary<string, BC_Issue> publishIssueProblems;



        public IssueConflictDialog()
        {
            InitializeComponent();
            // Set after InitializeComponent, so closing the window without pressing OK still
            // yields Cancel.
            bCanceled = true;
            ApplyLocalizedTexts();
        }

        public void ApplyLocalizedTexts()
        {
            Text = LookupText(29266) + PRIVIVEX.Localization.GetText(UiStrings.GUI_CONFLICT);
            lblResolveDescription.Text = PRIVIVEX.Localization.GetText(UiStrings.GUI_ISSUE_CHANGED);
            grpResolveOptions.Text = PRIVIVEX.Localization.GetText(UiStrings.GUI_CHOOSE_ACTION);
            radioKeepChanges.Text = PRIVIVEX.Localization.GetText(UiStrings.GUI_SAVE_CHANGES);
            radioDiscardChanges.Text = PRIVIVEX.Localization.GetText(UiStrings.GUI_DISCARD_RELOAD_CHANGES);
            btnViewInBC.Text = PRIVIVEX.Localization.GetText(UiStrings.GUI_VIEW_IN_BC);
            btnOK.Text = PRIVIVEX.Localization.GetText(UiStrings.GUI_OK);
            btnCancel.Text = PRIVIVEX.Localization.GetText(UiStrings.GUI_CANCEL);
        }

        /// <summary>
        /// Neither ref parameter is reassigned, so the caller's references stay as they were. Only
        /// the dictionary's contents can change.
        /// </summary>
        public DialogResult ShowForm(ref BC_Issue conflictIssue, ref Dictionary<string, BC_Issue> problems)
        {
            DialogResult oResult;

            publishIssueProblems = problems;
            issue = conflictIssue;
            try
            {
                // OK stays disabled until a radio button is checked, because no option is
                // preselected.
                btnOK.Enabled = false;

                ShowDialog();
                if (bCanceled)
                {
                    oResult = DialogResult.Cancel;
                }
                else
                {
                    oResult = DialogResult.OK;
                }
                return oResult;

            }
            catch (Exception ex)
            {
                // An exception while showing the dialog is passed to the global handler and
                // reported as Cancel.
                Globals.HandleException(ex);

                return DialogResult.Cancel;
            }

        }

        /// <summary>
        /// Wired to btnCancel, which is also the form's CancelButton, so pressing Escape reaches
        /// this handler too.
        /// </summary>
        private void cont_Click(object sender, EventArgs e)
        {
            bCanceled = true;
        }

        private void btnViewInBC_Click(object sender, EventArgs e)
        {
            try
            {
                string language = SettingsLanguage.GetUrlApplicationLanguageCode();
                // The URL joins the issue's page address, a resource text and the language code.
                // UseShellExecute lets the system open it like a document.
                var url = issue.GetJaltaTraUrl() + LookupText(18208) + language;

                System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo(url);
                sInfo.UseShellExecute = true;
                System.Diagnostics.Process.Start(sInfo);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // True means the chosen action failed. It stays false if neither option is checked,
            // but OK is disabled in that case.
            bool bIssueDoesntExistInConflictTable = false;

            if (radioKeepChanges.Checked)
            {
                // Keeping changes overwrites the server copy and publishes; discarding reloads the
                // issue from the server. Either returns false when it fails.
                bIssueDoesntExistInConflictTable = !Globals.IssueOverwriteChanges(issue, publishIssueProblems);
            }
            else if (radioDiscardChanges.Checked)
            {
                bIssueDoesntExistInConflictTable = !Globals.IssueDiscardChanges(issue);

                if (!bIssueDoesntExistInConflictTable)
                {
                    try
                    {
                        // Runs only after a successful discard. It drops the issue's GUID entry
                        // from the caller's dictionary. An exception here is reported but does not
                        // change the result.
                        if (publishIssueProblems.ContainsKey(issue.GetGuid()))
                        {
                            publishIssueProblems.Remove(issue.GetGuid());
                        }
                    }
                    catch (Exception x)
                    {
                        Globals.HandleException(x);
                    }
                }
            }

            // When the chosen action fails, the dialog reports Cancel even though OK was pressed.
            bCanceled = bIssueDoesntExistInConflictTable;
        }

        private void radioDiscardChanges_CheckedChanged(object sender, EventArgs e)
        {
            onRadioButtonCheckedChanged();
        }

        private void radioKeepChanges_CheckedChanged(object sender, EventArgs e)
        {
            onRadioButtonCheckedChanged();
        }

        /// <summary>
        /// Both radio handlers call this, since each CheckedChanged fires when either button
        /// toggles. Choosing keep sets the caption to Publish, and choosing discard sets it to
        /// Discard.
        /// </summary>
        void onRadioButtonCheckedChanged()
        {
            if (radioKeepChanges.Checked)
            {

                btnOK.Enabled = true;
            }
            else
            {
                if (radioDiscardChanges.Checked)
                {

                    btnOK.Text = PRIVIVEX.Localization.GetText(UiStrings.GUI_MENU_DISCARD);
                    btnOK.Enabled = true;
                }
                else
                {
                    btnOK.Enabled = false;
                }
            }     

            if (radioDiscardChanges.Checked)
            {

                btnOK.Text = PRIVIVEX.Localization.GetText(UiStrings.GUI_MENU_DISCARD);

            }
            else if (radioKeepChanges.Checked)
            {
                btnOK.Text = PRIVIVEX.Localization.GetText(UiStrings.GUI_PUBLISH);
            }
        }

        /// <summary>
        /// Loads a resource string by its numeric id.
        /// </summary>
        internal static string LookupText(int id)
        {
            return ResourceAccess.ResourceLoader.GetString(id);
        }
    }
}
