/*
 * Shows a modal settings dialog for the user email, the proxy connection, the 3D view name suffix,
 * the zoom-to and viewpoint coordinate base options, the interface language and statistics
 * tracking. ShowForm drives it: it re-reads settings into Globals, copies them into the controls,
 * fills the coordinate-base and language lists, runs ShowDialog, and on any result other than
 * Cancel writes the choices back and saves them. Several handlers act while the dialog is still
 * open rather than on OK. A language change is saved at once, the statistics checkbox writes its
 * global immediately, and the proxy test writes the typed connection fields before testing.
 * Choosing the custom language entry imports a user-picked text file, compares its keys with the
 * English file, and copies it into the custom language folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BCF_Manager
{
    /// <summary>
    /// Modal settings form; callers should use ShowForm rather than ShowDialog directly, since
    /// ShowForm fills the controls from Globals beforehand and writes them back afterwards.
    /// </summary>
    internal class DlgSettings : Form
    {
        /// <summary>
        /// Container that owns toolTip1, which is created with it in InitializeComponent; it is
        /// released in Dispose.
        /// </summary>
        private IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private GroupBox grpSettings;
        private TextBox tb_Email;
        private Label lblEmail;
        /// <summary>
        /// Hidden checkbox (Visible is false in InitializeComponent); InitializeUserFields loads
        /// Globals.bProxyUse into it, while the proxy test reads Globals.bProxyUse itself.
        /// </summary>
        private CheckBox chckProxy;
        /// <summary>
        /// Hidden checkbox that only gets a translated caption; the projection-mode setting is read
        /// from and written to chkStayInOrtho instead.
        /// </summary>
        private CheckBox chkKeepProjection;
        private ToolTip toolTip1;
        private GroupBox grpZoomTo;
        private CheckBox chkStayInOrtho;
        private Label lblZoomToExplanation;
        private GroupBox grpAdvProxy;
        private Button btnTestConnect;
        private TextBox txtProxyPort;
        private Label lblProxyPort;
        private TextBox txtProxyPassword;
        private TextBox txtProxyName;
        private TextBox txtProxyServer;
        private Label lblProxyPassword;
        private Label lblProxyName;
        private Label lblProxyHost;
        private GroupBox grpViewName;
        private Label lblViewName;
        private TextBox txtViewName;
        private Label lblViewExtensionExplanation;
        private GroupBox grpSystem;
        private ComboBox cmbLanguages;
        /// <summary>
        /// File picker opened only when the user moves to the custom language entry; its filter
        /// offers .txt files.
        /// </summary>
        private OpenFileDialog openFileImportLanguage;
        private Label lblLanguage;
        private Label lblProxy;
        private Label lblAssignedToExplanation;
        private CheckBox chkProxyEnabled;
        private CheckBox chkAllowStatisticsTracking;
        private ComboBox cmbCoordinateBase;
        private Label lblCoordinateBase;

        /// <summary>
        /// Replaces the designer captions with localized text looked up through
        /// PRIVIVEX.Localization. It must run after InitializeComponent, because the control fields
        /// are null until then. ShowForm later replaces the zoom-to group caption set here with a
        /// different key.
        /// </summary>
        public void TranslateCaptions()
        {
            // The product prefix of the title stays fixed; only the part after the dash is
            // localized.
            Text = "JaltaTra BCF Manager - " + PRIVIVEX.Localization.GetText( Globals.GUI_SETTINGS );
            lblEmail.Text = PRIVIVEX.Localization.GetText(Globals.STNG_EMAIL);
            lblAssignedToExplanation.Text = PRIVIVEX.Localization.GetText(Globals.STNG_EMAIL_NOTE);
            grpZoomTo.Text = PRIVIVEX.Localization.GetText(Globals.GUI_STNG_GROUP_ZOOMTO);
            chkStayInOrtho.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_STAY_ORTHO);
            lblZoomToExplanation.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ZOOM_PROJECTION_MODE_EXPLANATION );
            grpViewName.Text = PRIVIVEX.Localization.GetText(Globals.GUI_STNG_VIEW);
            lblViewName.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_VIEW_EXTENSION);
            lblViewExtensionExplanation.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_VIEW_EXPLANATION);
            grpAdvProxy.Text = PRIVIVEX.Localization.GetText(Globals.STNG_PROXY_SERVER);
            chkProxyEnabled.Text = PRIVIVEX.Localization.GetText(Globals.STNG_ENABLE_PROXY_SERVER);
            lblProxyHost.Text = PRIVIVEX.Localization.GetText(Globals.STNG_ADDRESS);
            lblProxyPort.Text = PRIVIVEX.Localization.GetText(Globals.STNG_PORT);
            lblProxyName.Text = PRIVIVEX.Localization.GetText(Globals.STNG_USERNAME);
            lblProxyPassword.Text = PRIVIVEX.Localization.GetText(Globals.STNG_PASSWORD);
            btnTestConnect.Text = PRIVIVEX.Localization.GetText(Globals.STNG_TEST);
            lblProxy.Text = PRIVIVEX.Localization.GetText(Globals.STNG_PROXY_NOTE);
            grpSystem.Text = PRIVIVEX.Localization.GetText(Globals.GUI_GRP_SYSTEM);
            lblLanguage.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_LANGUAGE);
            chkAllowStatisticsTracking.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ALLOWSTATISTICSTRACKING);
            chkKeepProjection.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_PROJECTION_MODE);
            btnOK.Text = PRIVIVEX.Localization.GetText(Globals.GUI_OK);
            btnCancel.Text = PRIVIVEX.Localization.GetText(Globals.GUI_CANCEL);
            lblCoordinateBase.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_COORDINATE_BASE);
            // The tooltip text is formatted with the JaltaTra address argument.
            this.toolTip1.SetToolTip(this.btnTestConnect, PRIVIVEX.Localization.GetText(Globals.GUI_TLTP_TEST_CONNECTION, Globals.TEXT_EMPTY_JALTATRA_ADDRESS));
        }


        #region CoordinateBaseListItem implementation
        /// <summary>
        /// Combo box entry that pairs a viewpoint creation mode with its localized label, so the
        /// selected item can be cast back to read the mode.
        /// </summary>
        private struct CoordinateBaseListItem
        {
            public ViewpointCreationMode Key { get; set; }
            public string Label { get; set; }

            /// <summary>
            /// The combo box displays this text; with a null Label it falls back to the enum name,
            /// e.g. Key SurveyPointBase with no label shows "SurveyPointBase".
            /// </summary>
            public override string ToString() => Label ?? $"{Key}";
        }
        #endregion CoordinateBaseListItem implementation


        #region Contructor

        public DlgSettings()
        {
            // The form gets the system default font; controls that set no font of their own
            // inherit it.
            this.Font = SystemFonts.DefaultFont;
            InitializeComponent();

            TranslateCaptions();
        }
        #endregion Contructor

        #region Methods

        /// <summary>
        /// Runs whenever the language selection changes, including when ShowForm sets SelectedIndex
        /// while filling the list. It maps the shown name to a code and imports a file when moving
        /// to the custom entry. It shows a notice when the code differs from the current one and
        /// saves settings whenever nothing throws, so the change persists even if the dialog is
        /// later cancelled.
        /// </summary>
        private void cmbLanguages_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Captured before any import, because ImportLanguage overwrites Globals.sLanguage
                // with "custom" on success and the comparison below needs the previous value.
                string sOldLanguage = Globals.sLanguage;
                string sOldLanguageName = SettingsLanguage.GetLanguageName(sOldLanguage);

                string sLanguage = SettingsLanguage.GetLanguageCode(cmbLanguages.Text);

                if (!string.IsNullOrEmpty(sLanguage))
                {
                    // The import runs only on a move into the custom entry; if custom is already
                    // active, selecting it again imports nothing.
                    if (!sOldLanguage.Equals("custom") && sLanguage.Equals("custom"))
                    {
                        if (openFileImportLanguage.ShowDialog() == DialogResult.OK)
                        {
                            if(!ImportLanguage(openFileImportLanguage.FileName))
                            {
                                // A failed import puts back the previous name and code, so the
                                // change check below finds no difference and no notice is shown.
                                cmbLanguages.Text = sOldLanguageName;
                                sLanguage = sOldLanguage;
                            }

                        }
                        else
                        {
                            // Same rollback when the file dialog is cancelled.
                            cmbLanguages.Text = sOldLanguageName;
                            sLanguage = sOldLanguage;
                        }
                    }
                }
                // Example: an English code before and a successful custom import give sLanguage
                // "custom", which differs, so the notice is shown; the assignment repeats what
                // ImportLanguage already set.
                if (!String.IsNullOrEmpty(sLanguage) &&
                    (!sLanguage.Equals(sOldLanguage)))
                {
                    System.Windows.Forms.MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_LANGUAGE_HAS_CHANGED_HOST),
                        "JaltaTra BCF Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    Globals.sLanguage = sLanguage;
                }

                // Saved even when nothing changed, for instance when ShowForm reselects the
                // language that is already stored.
                Globals.SaveSettings();
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        /// <summary>
        /// Returns Cancel when the user cancels or closes the window, and OK otherwise after
        /// storing and saving the choices. Globals.ReadSettings runs before InitializeUserFields,
        /// which copies the Globals values into the controls.
        /// </summary>
        public DialogResult ShowForm()
        {
            DialogResult res = DialogResult.OK;

            Globals.ReadSettings();

            InitializeUserFields();

            // Same rule as tb_Email_TextChanged: a blank or whitespace-only email keeps OK
            // disabled, so the dialog cannot be confirmed without one.
            if (tb_Email.Text.Trim().Equals(""))
            {
                btnOK.Enabled = false;
            }
            else
            {
                btnOK.Enabled = true;
            }

            // Overrides the caption that TranslateCaptions took from GUI_STNG_GROUP_ZOOMTO.
            grpZoomTo.Text = PRIVIVEX.Localization.GetText(Globals.GUI_STNG_GROUP_ZOOMTO_VIEWPOINT);
            // Items are added in this order and Sorted is false, so list positions stay matched to
            // these modes for the loop below.
            cmbCoordinateBase.Items.AddRange(new object[]{
                new CoordinateBaseListItem { Key = ViewpointCreationMode.SurveyPointBase, Label = PRIVIVEX.Localization.GetText (Globals.GUI_VIEWPOINT_SURVERYPOINT)},
                new CoordinateBaseListItem { Key = ViewpointCreationMode.ProjectBasePointBase, Label = PRIVIVEX.Localization.GetText(Globals.GUI_VIEWPOINT_PROJECTBASEPOINT)},
                new CoordinateBaseListItem { Key = ViewpointCreationMode.SharedCoordinateBase, Label = PRIVIVEX.Localization.GetText(Globals.GUI_VIEWPOINT_SHAREDCOORDS) }
            });
            // Falls back to index 0, the survey point entry, when the project's stored mode
            // matches none of the keys in the list.
            var selectedIndex = 0;
            for (int index = 0; index < cmbCoordinateBase.Items.Count; index++)
            {
                if (((CoordinateBaseListItem)cmbCoordinateBase.Items[index]).Key == Revit.ProjectSettings.ViewpointCreationMode)
                {
                    selectedIndex = index;
                    break;
                }
            }
            cmbCoordinateBase.SelectedIndex = selectedIndex;
            lblCoordinateBase.Visible = true;
            cmbCoordinateBase.Visible = true;

            chkStayInOrtho.Visible = true;
            chkStayInOrtho.Checked = Globals.bKeepProjectionMode;
            // The explanation is visible only while the checkbox is checked;
            // chkStayInOrtho_Clicked keeps the two in step afterwards.
            lblZoomToExplanation.Visible = chkStayInOrtho.Checked;

            chkAllowStatisticsTracking.Visible = false;
            chkAllowStatisticsTracking.Visible = true;
            chkAllowStatisticsTracking.Checked = Globals.bAllowStatisticsTracking;


            // Starts empty rather than null, so the no-languages check below still works if the
            // lookup throws. If the lookup returns null, the loop throws, the catch swallows it,
            // and the null check shows the message.
            List<string> language_list = new List<string>();
            // Index of the English entry, used when the stored language's name is not in the list;
            // if English is absent too it stays 0, the first entry.
            int idx_english = 0;
            try
            {
                language_list = SettingsLanguage.GetSortedApplicationLanguageNames();

                cmbLanguages.Items.Clear();
                cmbLanguages.Enabled = true;

                int idx_selected_lang = -1;

                for (int i = 0; i < language_list.Count; i++)
                {
                    cmbLanguages.Items.Add(language_list[i]);

                    if (language_list[i].Equals("English"))
                    {
                        idx_english = i;
                    }


                    if (language_list[i].Equals(SettingsLanguage.GetLanguageName(Globals.sLanguage)))
                    {
                        idx_selected_lang = i;
                    }
                }


                // Setting SelectedIndex runs cmbLanguages_SelectedIndexChanged, which saves
                // settings.
                if (idx_selected_lang > -1)
                {
                    cmbLanguages.SelectedIndex = idx_selected_lang;
                }
                else
                {
                    // With this fallback, if the English code differs from the stored one, the
                    // handler shows the change notice and switches Globals.sLanguage to English.
                    cmbLanguages.SelectedIndex = idx_english;
                }
            }
            catch (Exception)
            {
            }

            // Shown after a swallowed failure or an empty list; the dialog still opens afterwards.
            if (language_list == null || language_list.Count <= 0)
            {
                MessageBox.Show("There are no languages installed.", "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }


            // OK closes the form with DialogResult.OK after btnOK_Click has run; the Cancel
            // button, Esc (the form's CancelButton) and the window close box return Cancel.
            DialogResult dialogresult = ShowDialog();
            if (dialogresult == DialogResult.Cancel)
            {
                // Cancel skips only the writes in the other branch; the language change, the
                // statistics flag and any proxy test have already updated Globals while the dialog
                // was open.
                res = DialogResult.Cancel;
            }
            else
            {
                // btnOK_Click has already passed the email, the proxy fields and the view suffix
                // through SetGlobalSettings, so this branch stores the remaining options.
                Globals.bKeepProjectionMode = chkStayInOrtho.Checked;
                // SelectedIndex was set above, so SelectedItem is one of the entries added above
                // and the cast holds.
                BCF_Manager.Revit.ProjectSettings.ViewpointCreationMode = ((CoordinateBaseListItem)cmbCoordinateBase.SelectedItem).Key;

                // Records the chosen coordinate base as an analytics event.
                switch (((CoordinateBaseListItem)cmbCoordinateBase.SelectedItem).Key)
                {
                    case ViewpointCreationMode.SharedCoordinateBase: SharedAnalytics.TrackEvent("Revit specific", "Shared coordinates option selected"); break;
                    case ViewpointCreationMode.ProjectBasePointBase: SharedAnalytics.TrackEvent("Revit specific", "Project base point"); break;
                    case ViewpointCreationMode.SurveyPointBase: SharedAnalytics.TrackEvent("Revit specific", "Survey base point"); break;
                }

                // The null-conditional steps pass null when there is no UI application or no
                // active document.
                Revit.PersistentStorageMgr.SaveIntoDocument(App_Interface.m_uiApp?.ActiveUIDocument?.Document);

                Globals.bAllowStatisticsTracking = chkAllowStatisticsTracking.Checked;
                // Called last so the saved settings include every value assigned above.
                Globals.SaveSettings();
            }
            return res;
        }

        /// <summary>
        /// Import the custom language : open the file in parameter and check if its a JaltaTra language file.
        /// If so, copy to the custom folder and define current language as custom.
        /// </summary>
        /// <param name="fileName">File of the custom language.</param>
        /// <returns>If the custom language is imported.</returns>
        private bool ImportLanguage(string fileName)
        {
            // Returns true only after the custom file and the English reference both load and the
            // copy succeeds. Any exception on the way returns false without a message to the user.
            bool result = false;

            // check selected language if valid, if file exists and content is valid
            if (File.Exists(fileName))
            {
                try
                {
                    Dictionary<string, string> lngDictionary = new Dictionary<string, string>();
                    Dictionary<string, string> custDictionary = new Dictionary<string, string>();

                    
                    // Load English by default to compare with selected language to check versions.
                    string[] english_language_array = new string[0];
                    // Paths are built by plain string concatenation, so DEFAULT_LANGUAGE_PATH and
                    // CUSTOM_LANGUAGE_PATH must end with a directory separator; a missing English
                    // file throws into the catch below.
                    english_language_array = File.ReadAllLines(SettingsLanguage.DEFAULT_LANGUAGE_PATH + "en.txt");
                    bool loadEnglishResult = PRIVIVEX.Localization.LoadText(ref english_language_array, ref lngDictionary);
                    

                    string[] custom_language_array = new string[0];
                    custom_language_array = File.ReadAllLines(fileName);
                    bool loadCustomResult = PRIVIVEX.Localization.LoadText(ref custom_language_array, ref custDictionary);
                    
                    // File seems valid, match versions
                    if (loadCustomResult && loadEnglishResult)
                    {
                        // missingKeys holds keys that are in English but not in the custom file;
                        // notFoundKeys holds keys that are in the custom file but not in English.
                        List<string>missingKeys = KeysNotFoundInComparedLanguage(lngDictionary, custDictionary);
                        List<string> notFoundKeys = KeysNotFoundInComparedLanguage(custDictionary, lngDictionary);

                        // Check if folder exists, create if not
                        if (! Directory.Exists(SettingsLanguage.CUSTOM_LANGUAGE_PATH))
                        {
                            Directory.CreateDirectory(SettingsLanguage.CUSTOM_LANGUAGE_PATH);
                        }
                        // Overwrites any earlier custom.txt, so only one custom language is kept.
                        File.Copy(fileName, SettingsLanguage.CUSTOM_LANGUAGE_PATH + "custom.txt", true);

                        KeysMissingOrNotFound(missingKeys, notFoundKeys);

                        // The caller compares against the language it captured before this call,
                        // so setting it here does not hide the change.
                        Globals.sLanguage = "custom";
                        result = true;
                    }
                    else
                    {
                        MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.SETTINGS_IMPORT_LANGUAGE_INVALID_FILE),
                            "JaltaTra BCF Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
                catch
                {
                    result = false;
                }
            }
            else
            {
                MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.SETTINGS_IMPORT_LANGUAGE_FILE_DOESNT_EXIST),
                            "JaltaTra BCF Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return result;
        }

        /// <summary>
        /// Display message for missing or not found keys between two language. This informs the user 
        /// that some text will be in the default language in the BCF Manager panel.
        /// </summary>
        /// <param name="missingKeys">Keys found in reference language but not in compared language.</param>
        /// <param name="notFoundKeys">Keys found in compared language but not in reference language.</param>
        /// <param name="keys_to_show">Max number of keys to show for each category.</param>
        private void KeysMissingOrNotFound(List<string>missingKeys, List<string> notFoundKeys, uint keys_to_show = 5)
        {
            // Shows nothing when both lists are empty. Example with 7 missing keys, none not found
            // and keys_to_show 5: the title, a blank line, "7 " plus the missing text, five "-
            // key" lines, "...", a blank line, then the foot note.
            if (missingKeys.Count > 0 || notFoundKeys.Count > 0)
            {
                // Language file not exactly matching the default one, key(s) not found or missing
                // Missing key(s) can generate errors.
                string message = PRIVIVEX.Localization.GetText(Globals.SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_TITLE) + "\n\n";

                if (missingKeys.Count > 0)
                {
                    message = message + missingKeys.Count.ToString() + " ";
                    message = message + PRIVIVEX.Localization.GetText(Globals.SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_MISSING) + "\n";
                    message += GetSomeKeys(missingKeys, keys_to_show);
                }

                if (notFoundKeys.Count > 0)
                {
                    message = message + notFoundKeys.Count.ToString() + " ";
                    message = message + PRIVIVEX.Localization.GetText(Globals.SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_NOT_FOUND) + "\n";
                    message += GetSomeKeys(notFoundKeys, keys_to_show);
                }

                // The word English is appended untranslated after the localized foot note.
                message = message + PRIVIVEX.Localization.GetText(Globals.SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_FOOT_NOTE) + " English";

                MessageBox.Show(message, "JaltaTra BCF Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Get some keys from a list as a string. Used to display keys to the user for missing or not found keys.
        /// </summary>
        /// <param name="keys">List of keys to display in string.</param>
        /// <param name="max_number">Number of keys to show.</param>
        /// <returns>String of keys.</returns>
        private string GetSomeKeys(List<string> keys, uint max_number)
        {
            string keys_string = "";
            // Caps the count at max_number: 3 keys with max 5 give 3 lines and no ellipsis, while
            // 7 keys give 5 lines plus "...".
            uint max = (keys.Count < max_number) ? (uint)keys.Count : max_number;
            
            for (int i = 0; i < max; i++)
            {
                keys_string = keys_string + "- " + keys[i] + "\n";
            }

            // The int count and the uint max are both widened to long for this comparison, so no
            // value wraps.
            if (keys.Count > max)
            {
                keys_string += "...\n";
            }

            // The trailing blank line separates this block from the next part of the message; an
            // empty list yields just this newline.
            keys_string += "\n";
            return keys_string;
        }

        /// <summary>
        /// Find keys of a language not found in another (compared) one.
        /// </summary>
        /// <param name="language">The reference language to find if it contains some keys not found in the compared language.</param>
        /// <param name="comparedLanguage"></param>
        /// <returns>List of keys not found for a given language.</returns>
        private List<string> KeysNotFoundInComparedLanguage(Dictionary<string, string> language, Dictionary<string, string> comparedLanguage)
        {
            // Order follows the enumeration of language, and the lookup uses the comparer of
            // comparedLanguage, so case matching depends on how LoadText built those dictionaries.
            List<string> keysNotFound = new List<string>();
            foreach (var kv in language)
            {
                if (!comparedLanguage.ContainsKey(kv.Key))
                {
                    keysNotFound.Add(kv.Key);
                }
            }
            return keysNotFound;
        }

        /// <summary>
        ///         OK-button
        /// </summary>
        /// <param name="sender">button</param>
        /// <param name="e">OK clicked event.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Runs before ShowDialog returns OK, because btnOK's DialogResult closes the form only
            // after this Click handler finishes.
            SetGlobalSettings();
        }

        private void tb_Email_TextChanged(object sender, EventArgs e)
        {
            // Trimmed so that whitespace-only input counts as empty.
            if (tb_Email.Text.Trim().Equals(""))
            {
                btnOK.Enabled = false;
            }
            else
            {
                btnOK.Enabled = true;
            }
        }

        #region User Settings
        /// <summary>
        /// Initialize the user settings.
        /// </summary>
        private void InitializeUserFields()
        {
            // Each control is filled from its Globals counterpart; the port is shown as the text
            // of its integer.
            tb_Email.Text = Globals.mWS_Params.User_email_OFFLINE;
            txtProxyServer.Text = Globals.sProxyServer;
            txtProxyPort.Text = Globals.iProxyPort.ToString();
            txtProxyName.Text = Globals.sProxyName;
            txtProxyPassword.Text = Globals.sProxyPass;
            chkProxyEnabled.Checked = Globals.bProxyEnabled;
            // Called explicitly because CheckedChanged fires only on a change: with a stored
            // false, Checked stays false and the handler would not disable the proxy fields.
            EnableDisableProxy();
            chckProxy.Checked = Globals.bProxyUse;
            txtViewName.Text = Globals.sViewPostFix;
        }
        /// <summary>
        ///  Set the values.
        /// </summary>
        private void SetGlobalSettings()
        {
            // The email is trimmed and lowercased, e.g. " AbC " becomes "abc". The port goes
            // through as raw text, and the proxy fields are passed even when the proxy is
            // disabled.
            SettingsHelper.SetConnectionSettings(tb_Email.Text.Trim().ToLower(),
                                                 txtProxyServer.Text,
                                                 txtProxyPort.Text,
                                                 txtProxyName.Text,
                                                 txtProxyPassword.Text,
                                                 chkProxyEnabled.Checked);
            // The view suffix is written straight to Globals; txtViewName limits it to 50
            // characters.
            Globals.sViewPostFix = txtViewName.Text;
        }

        #endregion
        #region proxy methods
        private void txtProxyPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Accepts digits and backspace (character code 8) and swallows every other key;
            // char.IsDigit also accepts non-ASCII decimal digits.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != 8)
                e.Handled = true;
        }

        /// <summary>
        /// Start a test procedure to check the logins and connection to JaltaTra.
        /// </summary>
        /// <param name="sender">btnTestConnect</param>
        /// <param name="e">Click</param>
        private void btnTestConnect_Click(object sender, EventArgs e)
        {
            // The wait cursor covers the whole test, including the network call.
            Cursor.Current = Cursors.WaitCursor;
            // Stays -1 when anything throws, which leads to the default error message below.
            int iTestConnectResult = -1;
            try
            {
                // Writes the dialog's current connection fields first; the proxy is then built
                // from Globals, so the test uses what is typed, and those values stay in Globals
                // even if the dialog is later cancelled.
                SetGlobalSettings();
                // ClearProxy runs before SetProxy, and ForceProxy follows only when
                // Globals.bProxyUse is true.
                Globals.mDataModel.ClearProxy();
                Globals.mDataModel.SetProxy(Globals.sProxyServer, (uint)Globals.iProxyPort,
                                           Globals.sProxyName, Globals.sProxyPass);

                if (Globals.bProxyUse)
                {
                    Globals.mDataModel.ForceProxy(Globals.sProxyServer, (uint)Globals.iProxyPort,
                                              Globals.sProxyName, Globals.sProxyPass);
                }

                iTestConnectResult = Globals.mDataModel.TestConnection(Globals.TEXT_EMPTY_JALTATRA_ADDRESS);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
            // Restored after the try/catch, so the wait cursor ends whether or not the test threw.
            Cursor.Current = Cursors.Default;
            // 0 shows the success message and 2 the TEXT_COULD_NOT_CONNECT_AUTH_1 message; -1 from
            // an exception and every other code show the general connection error.
            switch (iTestConnectResult)
            {
                case 0:
                    MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.TEXT_CONNECT_TEXT_OK),
                        "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                case 2:
                    MessageBox.Show(
                        PRIVIVEX.Localization.GetText(Globals.TEXT_COULD_NOT_CONNECT_AUTH_1),
                        "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                default:
                    MessageBox.Show(PRIVIVEX.Localization.GetText(Globals.ERROR_JALTATRA_CONNECT_JOIN),
                        "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
            }
        }
        #endregion
        /// <summary>
        /// Click on stay in ortho mode.
        /// </summary>
        /// <param name="sender">chkStayInOrtho</param>
        /// <param name="e">Clicked</param>
        private void chkStayInOrtho_Clicked(object sender, EventArgs e)
        {
            // Click fires after the checkbox toggles, so Checked already holds the new state. The
            // choice itself reaches Globals.bKeepProjectionMode only when the dialog closes with
            // OK.
            SharedAnalytics.TrackEvent("Revit specific", chkStayInOrtho.Checked ? "Stay in the ortho enabled" : "Stay in the ortho disabled");
            lblZoomToExplanation.Visible = chkStayInOrtho.Checked;
        }
        private void chkAllowStatisticsTracking_Click(object sender, EventArgs e)
        {
            // Written to Globals at once, unlike the other options, so a later Cancel keeps the
            // new value in memory; it is saved at the next SaveSettings call.
            Globals.bAllowStatisticsTracking = chkAllowStatisticsTracking.Checked;
        }
        private void chkProxyEnabled_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableProxy();
        }

        private void EnableDisableProxy()
        {
            // Toggles the nine address, port, name, password and test controls together;
            // chkProxyEnabled itself and the lblProxy note stay enabled.
            var enabled = chkProxyEnabled.Checked;
            lblProxyHost.Enabled = enabled;
            txtProxyServer.Enabled = enabled;
            lblProxyPort.Enabled = enabled;
            txtProxyPort.Enabled = enabled;
            lblProxyName.Enabled = enabled;
            txtProxyName.Enabled = enabled;
            lblProxyPassword.Enabled = enabled;
            txtProxyPassword.Enabled = enabled;
            btnTestConnect.Enabled = enabled;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, so disposing it releases the tooltip; the child controls
            // are disposed by base.Dispose through the form's Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.lblAssignedToExplanation = new System.Windows.Forms.Label();
            this.tb_Email = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.chckProxy = new System.Windows.Forms.CheckBox();
            this.chkKeepProjection = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnTestConnect = new System.Windows.Forms.Button();
            this.grpZoomTo = new System.Windows.Forms.GroupBox();
            this.lblZoomToExplanation = new System.Windows.Forms.Label();
            this.chkStayInOrtho = new System.Windows.Forms.CheckBox();
            this.grpAdvProxy = new System.Windows.Forms.GroupBox();
            this.chkProxyEnabled = new System.Windows.Forms.CheckBox();
            this.lblProxy = new System.Windows.Forms.Label();
            this.txtProxyPort = new System.Windows.Forms.TextBox();
            this.lblProxyPort = new System.Windows.Forms.Label();
            this.txtProxyPassword = new System.Windows.Forms.TextBox();
            this.txtProxyName = new System.Windows.Forms.TextBox();
            this.txtProxyServer = new System.Windows.Forms.TextBox();
            this.lblProxyPassword = new System.Windows.Forms.Label();
            this.lblProxyName = new System.Windows.Forms.Label();
            this.lblProxyHost = new System.Windows.Forms.Label();
            this.grpViewName = new System.Windows.Forms.GroupBox();
            this.lblViewExtensionExplanation = new System.Windows.Forms.Label();
            this.txtViewName = new System.Windows.Forms.TextBox();
            this.lblViewName = new System.Windows.Forms.Label();
            this.grpSystem = new System.Windows.Forms.GroupBox();
            this.chkAllowStatisticsTracking = new System.Windows.Forms.CheckBox();
            this.cmbLanguages = new System.Windows.Forms.ComboBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.openFileImportLanguage = new System.Windows.Forms.OpenFileDialog();
            this.lblCoordinateBase = new System.Windows.Forms.Label();
            this.cmbCoordinateBase = new System.Windows.Forms.ComboBox();
            this.grpSettings.SuspendLayout();
            this.grpZoomTo.SuspendLayout();
            this.grpAdvProxy.SuspendLayout();
            this.grpViewName.SuspendLayout();
            this.grpSystem.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.AccessibleName = "btnOK";
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(301, 594);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 23);
            this.btnOK.TabIndex = 50;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleName = "btnCancel";
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(387, 594);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 60;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpSettings
            // 
            this.grpSettings.AccessibleName = "grpSettings";
            this.grpSettings.Controls.Add(this.lblAssignedToExplanation);
            this.grpSettings.Controls.Add(this.tb_Email);
            this.grpSettings.Controls.Add(this.lblEmail);
            this.grpSettings.Location = new System.Drawing.Point(12, 6);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.Size = new System.Drawing.Size(454, 70);
            this.grpSettings.TabIndex = 0;
            this.grpSettings.TabStop = false;
            // 
            // lblAssignedToExplanation
            // 
            this.lblAssignedToExplanation.AccessibleName = "lblAssignedToExplanation";
            this.lblAssignedToExplanation.BackColor = System.Drawing.Color.Transparent;
            this.lblAssignedToExplanation.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAssignedToExplanation.Location = new System.Drawing.Point(10, 45);
            this.lblAssignedToExplanation.Name = "lblAssignedToExplanation";
            this.lblAssignedToExplanation.Size = new System.Drawing.Size(434, 28);
            this.lblAssignedToExplanation.TabIndex = 11;
            this.lblAssignedToExplanation.Text = "A change will be effective when you create or open a new project.";
            // 
            // tb_Email
            // 
            this.tb_Email.AccessibleName = "tb_Email";
            this.tb_Email.Location = new System.Drawing.Point(136, 19);
            this.tb_Email.Margin = new System.Windows.Forms.Padding(12);
            this.tb_Email.Name = "tb_Email";
            this.tb_Email.Size = new System.Drawing.Size(305, 20);
            this.tb_Email.TabIndex = 10;
            this.tb_Email.TextChanged += new System.EventHandler(this.tb_Email_TextChanged);
            // 
            // lblEmail
            // 
            this.lblEmail.AccessibleName = "lblEmail";
            this.lblEmail.Location = new System.Drawing.Point(9, 21);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(120, 13);
            this.lblEmail.TabIndex = 0;
            this.lblEmail.Text = "Email";
            // 
            // chckProxy
            // 
            this.chckProxy.AccessibleName = "chckProxy";
            this.chckProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chckProxy.AutoSize = true;
            this.chckProxy.Location = new System.Drawing.Point(182, 598);
            this.chckProxy.Name = "chckProxy";
            this.chckProxy.Size = new System.Drawing.Size(101, 17);
            this.chckProxy.TabIndex = 30;
            this.chckProxy.Text = "Force use proxy";
            this.chckProxy.UseVisualStyleBackColor = true;
            this.chckProxy.Visible = false;
            // 
            // chkKeepProjection
            // 
            this.chkKeepProjection.AccessibleName = "chkKeepProjection";
            this.chkKeepProjection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkKeepProjection.Location = new System.Drawing.Point(12, 598);
            this.chkKeepProjection.Name = "chkKeepProjection";
            this.chkKeepProjection.Size = new System.Drawing.Size(237, 17);
            this.chkKeepProjection.TabIndex = 25;
            this.chkKeepProjection.Text = "Keep projection mode";
            this.chkKeepProjection.UseVisualStyleBackColor = true;
            this.chkKeepProjection.Visible = false;
            // 
            // btnTestConnect
            // 
            this.btnTestConnect.AccessibleName = "btnTestConnect";
            this.btnTestConnect.Location = new System.Drawing.Point(386, 178);
            this.btnTestConnect.Name = "btnTestConnect";
            this.btnTestConnect.Size = new System.Drawing.Size(55, 23);
            this.btnTestConnect.TabIndex = 10;
            this.btnTestConnect.Text = "Test";
            this.btnTestConnect.UseVisualStyleBackColor = true;
            this.btnTestConnect.Click += new System.EventHandler(this.btnTestConnect_Click);
            // 
            // grpZoomTo
            // 
            this.grpZoomTo.AccessibleName = "grpZoomTo";
            this.grpZoomTo.Controls.Add(this.cmbCoordinateBase);
            this.grpZoomTo.Controls.Add(this.lblCoordinateBase);
            this.grpZoomTo.Controls.Add(this.lblZoomToExplanation);
            this.grpZoomTo.Controls.Add(this.chkStayInOrtho);
            this.grpZoomTo.Location = new System.Drawing.Point(12, 82);
            this.grpZoomTo.Name = "grpZoomTo";
            this.grpZoomTo.Size = new System.Drawing.Size(454, 99);
            this.grpZoomTo.TabIndex = 1;
            this.grpZoomTo.TabStop = false;
            this.grpZoomTo.Text = "Zoom-to";
            // 
            // lblZoomToExplanation
            // 
            this.lblZoomToExplanation.AccessibleName = "lblZoomToExplanation";
            this.lblZoomToExplanation.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
            this.lblZoomToExplanation.Location = new System.Drawing.Point(10, 66);
            this.lblZoomToExplanation.Name = "lblZoomToExplanation";
            this.lblZoomToExplanation.Size = new System.Drawing.Size(434, 28);
            this.lblZoomToExplanation.TabIndex = 2;
            this.lblZoomToExplanation.Text = "To use the projection mode in the viewpoint, press Ctrl during zoom-to.";
            this.lblZoomToExplanation.Visible = false;
            // 
            // chkStayInOrtho
            // 
            this.chkStayInOrtho.AccessibleName = "chkStayInOrtho";
            this.chkStayInOrtho.Location = new System.Drawing.Point(12, 48);
            this.chkStayInOrtho.Name = "chkStayInOrtho";
            this.chkStayInOrtho.Size = new System.Drawing.Size(429, 17);
            this.chkStayInOrtho.TabIndex = 1;
            this.chkStayInOrtho.Text = "Stay in orthographic mode";
            this.chkStayInOrtho.UseVisualStyleBackColor = true;
            this.chkStayInOrtho.Click += new System.EventHandler(this.chkStayInOrtho_Clicked);
            // 
            // grpAdvProxy
            // 
            this.grpAdvProxy.AccessibleName = "grpAdvProxy";
            this.grpAdvProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpAdvProxy.Controls.Add(this.chkProxyEnabled);
            this.grpAdvProxy.Controls.Add(this.lblProxy);
            this.grpAdvProxy.Controls.Add(this.btnTestConnect);
            this.grpAdvProxy.Controls.Add(this.txtProxyPort);
            this.grpAdvProxy.Controls.Add(this.lblProxyPort);
            this.grpAdvProxy.Controls.Add(this.txtProxyPassword);
            this.grpAdvProxy.Controls.Add(this.txtProxyName);
            this.grpAdvProxy.Controls.Add(this.txtProxyServer);
            this.grpAdvProxy.Controls.Add(this.lblProxyPassword);
            this.grpAdvProxy.Controls.Add(this.lblProxyName);
            this.grpAdvProxy.Controls.Add(this.lblProxyHost);
            this.grpAdvProxy.Location = new System.Drawing.Point(12, 271);
            this.grpAdvProxy.Name = "grpAdvProxy";
            this.grpAdvProxy.Size = new System.Drawing.Size(454, 215);
            this.grpAdvProxy.TabIndex = 3;
            this.grpAdvProxy.TabStop = false;
            this.grpAdvProxy.Text = "Proxy server";
            // 
            // chkProxyEnabled
            // 
            this.chkProxyEnabled.AccessibleName = "chkProxyEnabled";
            this.chkProxyEnabled.Location = new System.Drawing.Point(12, 22);
            this.chkProxyEnabled.Name = "chkProxyEnabled";
            this.chkProxyEnabled.Size = new System.Drawing.Size(429, 17);
            this.chkProxyEnabled.TabIndex = 0;
            this.chkProxyEnabled.Text = "Enable proxy server";
            this.chkProxyEnabled.UseVisualStyleBackColor = true;
            this.chkProxyEnabled.CheckedChanged += new System.EventHandler(this.chkProxyEnabled_CheckedChanged);
            // 
            // lblProxy
            // 
            this.lblProxy.AccessibleName = "lblProxy";
            this.lblProxy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProxy.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
            this.lblProxy.Location = new System.Drawing.Point(12, 48);
            this.lblProxy.Name = "lblProxy";
            this.lblProxy.Size = new System.Drawing.Size(429, 49);
            this.lblProxy.TabIndex = 1;
            // 
            // txtProxyPort
            // 
            this.txtProxyPort.Location = new System.Drawing.Point(386, 100);
            this.txtProxyPort.Name = "txtProxyPort";
            this.txtProxyPort.Size = new System.Drawing.Size(55, 20);
            this.txtProxyPort.TabIndex = 5;
            // 
            // lblProxyPort
            // 
            this.lblProxyPort.AccessibleName = "lblProxyPort";
            this.lblProxyPort.Location = new System.Drawing.Point(289, 103);
            this.lblProxyPort.Name = "lblProxyPort";
            this.lblProxyPort.Size = new System.Drawing.Size(91, 13);
            this.lblProxyPort.TabIndex = 4;
            this.lblProxyPort.Text = "Port";
            this.lblProxyPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtProxyPassword
            // 
            this.txtProxyPassword.AccessibleName = "txtProxyPassword";
            this.txtProxyPassword.Location = new System.Drawing.Point(136, 152);
            this.txtProxyPassword.Name = "txtProxyPassword";
            this.txtProxyPassword.PasswordChar = '•';
            this.txtProxyPassword.Size = new System.Drawing.Size(305, 20);
            this.txtProxyPassword.TabIndex = 9;
            // 
            // txtProxyName
            // 
            this.txtProxyName.AccessibleName = "txtProxyName";
            this.txtProxyName.Location = new System.Drawing.Point(136, 126);
            this.txtProxyName.Name = "txtProxyName";
            this.txtProxyName.Size = new System.Drawing.Size(305, 20);
            this.txtProxyName.TabIndex = 7;
            // 
            // txtProxyServer
            // 
            this.txtProxyServer.AccessibleName = "txtProxyServer";
            this.txtProxyServer.Location = new System.Drawing.Point(136, 100);
            this.txtProxyServer.Name = "txtProxyServer";
            this.txtProxyServer.Size = new System.Drawing.Size(140, 20);
            this.txtProxyServer.TabIndex = 3;
            // 
            // lblProxyPassword
            // 
            this.lblProxyPassword.AccessibleName = "lblProxyPassword";
            this.lblProxyPassword.Location = new System.Drawing.Point(9, 155);
            this.lblProxyPassword.Name = "lblProxyPassword";
            this.lblProxyPassword.Size = new System.Drawing.Size(120, 13);
            this.lblProxyPassword.TabIndex = 8;
            this.lblProxyPassword.Text = "Password";
            // 
            // lblProxyName
            // 
            this.lblProxyName.AccessibleName = "lblProxyName";
            this.lblProxyName.Location = new System.Drawing.Point(9, 129);
            this.lblProxyName.Name = "lblProxyName";
            this.lblProxyName.Size = new System.Drawing.Size(120, 13);
            this.lblProxyName.TabIndex = 6;
            this.lblProxyName.Text = "Username";
            // 
            // lblProxyHost
            // 
            this.lblProxyHost.AccessibleName = "lblProxyHost";
            this.lblProxyHost.Location = new System.Drawing.Point(9, 103);
            this.lblProxyHost.Name = "lblProxyHost";
            this.lblProxyHost.Size = new System.Drawing.Size(120, 13);
            this.lblProxyHost.TabIndex = 2;
            this.lblProxyHost.Text = "Address";
            // 
            // grpViewName
            // 
            this.grpViewName.AccessibleName = "grpViewName";
            this.grpViewName.Controls.Add(this.lblViewExtensionExplanation);
            this.grpViewName.Controls.Add(this.txtViewName);
            this.grpViewName.Controls.Add(this.lblViewName);
            this.grpViewName.Location = new System.Drawing.Point(12, 186);
            this.grpViewName.Name = "grpViewName";
            this.grpViewName.Size = new System.Drawing.Size(454, 81);
            this.grpViewName.TabIndex = 2;
            this.grpViewName.TabStop = false;
            this.grpViewName.Text = "3D View";
            // 
            // lblViewExtensionExplanation
            // 
            this.lblViewExtensionExplanation.AccessibleName = "lblViewExtensionExplanation";
            this.lblViewExtensionExplanation.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
            this.lblViewExtensionExplanation.Location = new System.Drawing.Point(10, 49);
            this.lblViewExtensionExplanation.Name = "lblViewExtensionExplanation";
            this.lblViewExtensionExplanation.Size = new System.Drawing.Size(434, 29);
            this.lblViewExtensionExplanation.TabIndex = 3;
            this.lblViewExtensionExplanation.Text = "When working with shared models each user needs to have his own extension";
            // 
            // txtViewName
            // 
            this.txtViewName.AccessibleName = "txtViewName";
            this.txtViewName.Location = new System.Drawing.Point(280, 24);
            this.txtViewName.MaxLength = 50;
            this.txtViewName.Name = "txtViewName";
            this.txtViewName.Size = new System.Drawing.Size(164, 20);
            this.txtViewName.TabIndex = 1;
            // 
            // lblViewName
            // 
            this.lblViewName.AccessibleName = "lblViewName";
            this.lblViewName.Location = new System.Drawing.Point(9, 27);
            this.lblViewName.Name = "lblViewName";
            this.lblViewName.Size = new System.Drawing.Size(267, 13);
            this.lblViewName.TabIndex = 0;
            this.lblViewName.Text = "View name extension";
            // 
            // grpSystem
            // 
            this.grpSystem.AccessibleName = "grpLanguage";
            this.grpSystem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpSystem.Controls.Add(this.chkAllowStatisticsTracking);
            this.grpSystem.Controls.Add(this.cmbLanguages);
            this.grpSystem.Controls.Add(this.lblLanguage);
            this.grpSystem.Location = new System.Drawing.Point(12, 494);
            this.grpSystem.Name = "grpSystem";
            this.grpSystem.Size = new System.Drawing.Size(453, 85);
            this.grpSystem.TabIndex = 4;
            this.grpSystem.TabStop = false;
            this.grpSystem.Text = "System";
            //
            // chkAllowStatisticsTracking
            //
            this.chkAllowStatisticsTracking.AccessibleName = "chkAllowStatisticsTracking";
            this.chkAllowStatisticsTracking.Location = new System.Drawing.Point(12, 53);
            this.chkAllowStatisticsTracking.Name = "chkAllowStatisticsTracking";
            this.chkAllowStatisticsTracking.Size = new System.Drawing.Size(429, 17);
            this.chkAllowStatisticsTracking.TabIndex = 11;
            this.chkAllowStatisticsTracking.Text = "Allow statistics tracking";
            this.chkAllowStatisticsTracking.UseVisualStyleBackColor = true;
            this.chkAllowStatisticsTracking.Click += new System.EventHandler(this.chkAllowStatisticsTracking_Click);
            // 
            // cmbLanguages
            // 
            this.cmbLanguages.AccessibleName = "cmbLanguages";
            this.cmbLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguages.FormattingEnabled = true;
            this.cmbLanguages.Location = new System.Drawing.Point(280, 22);
            this.cmbLanguages.Name = "cmbLanguages";
            this.cmbLanguages.Size = new System.Drawing.Size(164, 21);
            this.cmbLanguages.TabIndex = 1;
            this.cmbLanguages.SelectedIndexChanged += new System.EventHandler(this.cmbLanguages_SelectedIndexChanged);
            // 
            // lblLanguage
            // 
            this.lblLanguage.AccessibleName = "lblLanguage";
            this.lblLanguage.Location = new System.Drawing.Point(9, 25);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(262, 13);
            this.lblLanguage.TabIndex = 0;
            this.lblLanguage.Text = "Selected language";
            // 
            // openFileImportLanguage
            // 
            this.openFileImportLanguage.Filter = "JaltaTra language (*.txt)| *.txt";
            this.openFileImportLanguage.ReadOnlyChecked = true;
            this.openFileImportLanguage.ShowReadOnly = true;
            this.openFileImportLanguage.Title = "Import language";
            // 
            // lblCoordinateBase
            // 
            this.lblCoordinateBase.AccessibleName = "lblCoordinateBase";
            this.lblCoordinateBase.Location = new System.Drawing.Point(9, 22);
            this.lblCoordinateBase.Name = "lblCoordinateBase";
            this.lblCoordinateBase.Size = new System.Drawing.Size(267, 13);
            this.lblCoordinateBase.TabIndex = 3;
            this.lblCoordinateBase.Text = "Coordinate base for viewpoint creation";
            this.lblCoordinateBase.Visible = false;
            // 
            // cmbCoordinateBase
            // 
            this.cmbCoordinateBase.AccessibleName = "cmbCoordinateBase";
            this.cmbCoordinateBase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCoordinateBase.FormattingEnabled = true;
            this.cmbCoordinateBase.Location = new System.Drawing.Point(280, 19);
            this.cmbCoordinateBase.Name = "cmbCoordinateBase";
            this.cmbCoordinateBase.Size = new System.Drawing.Size(164, 21);
            this.cmbCoordinateBase.Sorted = false;
            this.cmbCoordinateBase.TabIndex = 4;
            this.cmbCoordinateBase.Visible = false;
            // 
            // DlgSettings
            // 
            this.AccessibleName = "DlgSettings";
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(478, 628);
            this.Controls.Add(this.chckProxy);
            this.Controls.Add(this.grpSystem);
            this.Controls.Add(this.grpViewName);
            this.Controls.Add(this.grpAdvProxy);
            this.Controls.Add(this.grpZoomTo);
            this.Controls.Add(this.chkKeepProjection);
            this.Controls.Add(this.grpSettings);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = BcfManagerResources.Resources.Icon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.grpSettings.ResumeLayout(false);
            this.grpSettings.PerformLayout();
            this.grpZoomTo.ResumeLayout(false);
            this.grpAdvProxy.ResumeLayout(false);
            this.grpAdvProxy.PerformLayout();
            this.grpViewName.ResumeLayout(false);
            this.grpViewName.PerformLayout();
            this.grpSystem.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Methods
    }
}
