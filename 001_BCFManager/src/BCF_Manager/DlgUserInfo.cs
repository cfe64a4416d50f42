/*
 * Collects the user's email, first name, last name and role in a modal dialog, then writes them
 * into shared Globals settings and starts activation. ShowForm reloads settings, pre-fills the
 * fields, shows the dialog and, on OK, stores trimmed values, saves settings, updates emails and
 * calls Do_Activation. The change handlers keep the OK button enabled only while all three text
 * boxes hold non-blank text and a real role is selected. The OK click sets a flag that FormClosing
 * reads, so an email that fails validation keeps the dialog open.
 */
namespace BCF_Manager
{
    using System;
    using System.Windows.Forms;

    public partial class DlgUserInfo : Form
    {
        /// <summary>
        /// Stored role names; their order matches the combo items added in the constructor at
        /// indices 1 to 8, and ShowForm relies on that order both to preselect a role and, through
        /// matching literals, to write one back, so both switches must change together.
        /// </summary>
        private const string RoleDirector = "Director";
        private const string RoleProjectLeader = "Project leader";
        private const string RoleBimManager = "BIM manager";
        private const string RoleBimModeler = "BIM modeler";
        private const string RoleDesigner = "Designer";
        private const string RoleEngineer = "Engineer";
        private const string RoleStudent = "Student";
        private const string RoleOther = "Other";
        /// <summary>
        /// Set in bOK_Click and cleared in FormClosing, so email validation runs only for a close
        /// started by OK, not by Cancel or the window's close box.
        /// </summary>
        private bool okClicked;

        /// <summary>
        /// Replaces the designer's placeholder captions with localized text; the window title gets
        /// a fixed prefix before the localized caption.
        /// </summary>
        public void TranslateCaptions()
        {
            Text = "JaltaTra - " + PRIVIVEX.Localization.GetText(Globals.GUI_VERIFY_EMAIL);
            lblFirstname.Text = PRIVIVEX.Localization.GetText(Globals.GUI_FIRSTNAME);
            lblLastname.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LASTNAME);
            lblRole.Text = PRIVIVEX.Localization.GetText(Globals.GUI_ROLE);
            lblEmail.Text = PRIVIVEX.Localization.GetText(Globals.STNG_EMAIL);
            bCancel.Text = PRIVIVEX.Localization.GetText(Globals.GUI_CANCEL);
            bOK.Text = PRIVIVEX.Localization.GetText(Globals.GUI_OK);
            lblExplain.Text = PRIVIVEX.Localization.GetText(Globals.GUI_VERIFY_EMAIL_EXPLANATION);
        }

        /// <summary>
        /// Captions are translated after InitializeComponent because the controls exist only from
        /// then on. Index 0 is a placeholder, and the roles follow in the same order as the
        /// constants. Selecting index 0 raises SelectedIndexChanged, so UpdateOkButton leaves OK
        /// disabled.
        /// </summary>
        public DlgUserInfo()
        {
            InitializeComponent();
            TranslateCaptions();
            cbRoles.Items.Add("--- " + PRIVIVEX.Localization.GetText(Globals.USERINFO_SELECT_ROLE) + " ---");
            cbRoles.Items.Add(PRIVIVEX.Localization.GetText(Globals.USERINFO_ROLE_DIRECTOR));
            cbRoles.Items.Add(PRIVIVEX.Localization.GetText(Globals.USERINFO_ROLE_PROJECT_LEADER));
            cbRoles.Items.Add(PRIVIVEX.Localization.GetText(Globals.USERINFO_ROLE_BIM_MANAGER));
            cbRoles.Items.Add(PRIVIVEX.Localization.GetText(Globals.USERINFO_ROLE_BIM_MODELER));
            cbRoles.Items.Add(PRIVIVEX.Localization.GetText(Globals.USERINFO_ROLE_DESIGNER));
            cbRoles.Items.Add(PRIVIVEX.Localization.GetText(Globals.USERINFO_ROLE_ENGINEER));
            cbRoles.Items.Add(PRIVIVEX.Localization.GetText(Globals.USERINFO_ROLE_STUDENT));
            cbRoles.Items.Add(PRIVIVEX.Localization.GetText(Globals.USERINFO_ROLE_OTHER));
            cbRoles.SelectedIndex = 0;
        }

        public DialogResult ShowForm()
        {
            int roleIndex;
            // Settings are read first so that the Globals values used below are current.
            Globals.ReadSettings();
            string userEmailOFFLINE = Globals.mWS_Params.User_email_OFFLINE;
            if (!string.IsNullOrEmpty(userEmailOFFLINE))
            {
                tbEmail.Text = userEmailOFFLINE;
            }
            else
            {
                string activationEmail = Globals.activationEmail;
                if (string.IsNullOrEmpty(activationEmail))
                {
                    tbEmail.Text = "";
                }
                else
                {
                    tbEmail.Text = activationEmail;
                }
            }
            tbFirstname.Text = Globals.sFirstName;
            tbLastname.Text = Globals.sLastName;
            // A null or unrecognized role leaves the placeholder at index 0 selected, so OK stays
            // disabled until the user picks a role.
            string sRole = Globals.sRole;
            if (sRole != null)
            {
                switch (sRole)
                {
                    case RoleDirector:
                        {
                            cbRoles.SelectedIndex = 1;
                            break;
                        }
                    case RoleProjectLeader:
                        {
                            cbRoles.SelectedIndex = 2;
                            break;
                        }
                    case RoleBimManager:
                        {
                            cbRoles.SelectedIndex = 3;
                            break;
                        }
                    case RoleBimModeler:
                        {
                            cbRoles.SelectedIndex = 4;
                            break;
                        }
                    case RoleDesigner:
                        {
                            cbRoles.SelectedIndex = 5;
                            break;
                        }
                    case RoleEngineer:
                        {
                            cbRoles.SelectedIndex = 6;
                            break;
                        }
                    case RoleStudent:
                        {
                            cbRoles.SelectedIndex = 7;
                            break;
                        }
                    case RoleOther:
                        {
                            cbRoles.SelectedIndex = 8;
                            break;
                        }
                }
            }


            // Blocks until the dialog closes. FormClosing may cancel an OK close, so reaching this
            // point with OK means the email passed validation.
            DialogResult dialogResult = ShowDialog();

            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                Globals.mWS_Params.User_email = tbEmail.Text.Trim().ToLower();
                Globals.activationEmail = tbEmail.Text.Trim().ToLower();
                roleIndex = cbRoles.SelectedIndex;
                Globals.sFirstName = tbFirstname.Text.Trim();
                Globals.sLastName = tbLastname.Text.Trim();
                Globals.mWS_Params.User_email_OFFLINE = tbEmail.Text.Trim().ToLower();
                Globals.sUserEmail = tbEmail.Text.Trim().ToLower();
                // OK is enabled only when the index is above 0, so the placeholder normally never
                // reaches here; any unmatched index leaves sRole unchanged.
                switch (roleIndex)
                {
                    case 1:
                        {
                            Globals.sRole = "Director";
                            break;
                        }
                    case 2:
                        {
                            Globals.sRole = "Project leader";
                            break;
                        }
                    case 3:
                        {
                            Globals.sRole = "BIM manager";
                            break;
                        }
                    case 4:
                        {
                            Globals.sRole = "BIM modeler";
                            break;
                        }
                    case 5:
                        {
                            Globals.sRole = "Designer";
                            break;
                        }
                    case 6:
                        {
                            Globals.sRole = "Engineer";
                            break;
                        }
                    case 7:
                        {
                            Globals.sRole = "Student";
                            break;
                        }
                    case 8:
                        {
                            Globals.sRole = "Other";
                            break;
                        }
                }
                // Saving runs after every Globals field is updated; the email update and
                // activation then work with the new values.
                Globals.SaveSettings();
                Globals.UpdateAllBcmEmails();
                Globals.Do_Activation(true, 0);
            }
            return dialogResult;
        }

        private void tbEmail_TextChanged(object sender, EventArgs e)
        {
            UpdateOkButton();
        }

        private void tbFirstname_TextChanged(object sender, EventArgs e)
        {
            UpdateOkButton();
        }

        private void tbLastname_TextChanged(object sender, EventArgs e)
        {
            UpdateOkButton();
        }

        private void Input_Changed(object sender, EventArgs e)
        {
            UpdateOkButton();
        }

        /// <summary>
        /// Disables first and re-enables only when all four conditions hold. Whitespace-only text
        /// counts as empty, so "  " in any box keeps OK disabled.
        /// </summary>
        private void UpdateOkButton()
        {
            bOK.Enabled = false;
            if (!string.IsNullOrEmpty(tbEmail.Text.Trim()) && !string.IsNullOrEmpty(tbFirstname.Text.Trim()) && !string.IsNullOrEmpty(tbLastname.Text.Trim()) && cbRoles.SelectedIndex > 0)
            {
                bOK.Enabled = true;
            }
        }

        private void cbRoles_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateOkButton();
        }

        /// <summary>
        /// On a failed check, e.Cancel keeps the form open and focus returns to the email box. The
        /// check uses the trimmed but not lowercased text.
        /// </summary>
        private void DlgUserInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (okClicked)
            {
                string email = tbEmail.Text.Trim();
                bool emailIsValid = Globals.UserNameIsValidEmail(email);
                if (!emailIsValid)
                {
                    MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.USERINFO_INVALID_EMAIL), PRIVIVEX.Localization.GetText(Globals.INFO_CAPTION), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    e.Cancel = true;
                    tbEmail.Focus();
                }
            }
            // Reset on every close attempt, so after a rejected OK a later Cancel closes without
            // validation, and a further OK click sets the flag again.
            okClicked = false;
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            // The click runs before the DialogResult-triggered close, so the flag is already set
            // when FormClosing reads it.
            okClicked = true;
        }
    }
}
