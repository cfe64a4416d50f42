/*
 * A modal settings dialog that edits the user email, proxy server details, interface language and
 * a few on/off options, all held in the static AppSettings. The constructor builds the controls
 * and then fills their captions from localized text. Callers use ShowSettingsDialog, which reloads
 * settings, copies them into the controls, hides the zoom and view groups, fills the language list
 * and shows the form. Email and proxy values are written by the OK click and by the
 * test-connection button, projection mode is written only after the dialog returns OK, and
 * language and statistics changes go into AppSettings as soon as the user makes them. Choosing the
 * custom language opens a file picker, and the chosen file is checked key by key against the
 * default language file before it is copied into place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using JaltaTraIntegration;

namespace SettingsDialogs
{
    class SettingsForm : Form
    {
        /// <summary>
        /// Owns toolTip1, which is created with this container, and is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private GroupBox grpSettings;
        private TextBox tb_Email;
        private Label lblEmail;
        /// <summary>
        /// Hidden; LoadSettingsIntoControls sets its Checked state from AppSettings.bProxyUse, and
        /// nothing in this class reads it back.
        /// </summary>
        private CheckBox chckProxy;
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
        private OpenFileDialog openFileImportLanguage;
        private Label lblLanguage;
        private Label lblProxy;
        private Label lblAssignedToExplanation;
        /// <summary>
        /// Drives the enabled state of the proxy fields and the test button through
        /// UpdateProxyControls.
        /// </summary>
        private CheckBox chkProxyEnabled;
        private CheckBox chkAllowStatisticsTracking;

        /// <summary>
        /// Creates and positions every control but leaves most captions empty; ApplyLocalizedTexts
        /// must run afterwards to give them visible text. Layout is suspended on the form and its
        /// groups while children are added, then resumed in the same order.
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
            this.openFileImportLanguage = new System.Windows.Forms.OpenFileDialog();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.grpSettings.SuspendLayout();
            this.grpZoomTo.SuspendLayout();
            this.grpAdvProxy.SuspendLayout();
            this.grpViewName.SuspendLayout();
            this.grpSystem.SuspendLayout();
            this.SuspendLayout();
            //
            // openFileImportLanguage
            //
            string languageFileExtension = "";
            this.openFileImportLanguage.Filter = "" + languageFileExtension + "" + languageFileExtension;
            this.openFileImportLanguage.Multiselect = false;
            this.openFileImportLanguage.Title = "";
            this.openFileImportLanguage.ReadOnlyChecked = true;
            this.openFileImportLanguage.ShowReadOnly = true;
            //
            // btnOK
            //
            this.btnOK.AccessibleName = "GUI_OK";
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(301, 568);
            this.btnOK.Name = "GUI_OK";
            this.btnOK.Size = new System.Drawing.Size(80, 23);
            this.btnOK.TabIndex = 50;
            this.btnOK.Text = "";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.AccessibleName = "";
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(387, 568);
            this.btnCancel.Name = "";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 60;
            this.btnCancel.Text = "";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // grpSettings
            //
            this.grpSettings.AccessibleName = "GUI_LBL_USER_EMAIL";
            this.grpSettings.Controls.Add(this.lblAssignedToExplanation);
            this.grpSettings.Controls.Add(this.tb_Email);
            this.grpSettings.Controls.Add(this.lblEmail);
            this.grpSettings.Location = new System.Drawing.Point(12, 6);
            this.grpSettings.Name = "GUI_LBL_USER_EMAIL";
            this.grpSettings.Size = new System.Drawing.Size(454, 70);
            this.grpSettings.TabIndex = 0;
            this.grpSettings.TabStop = false;
            //
            // lblAssignedToExplanation
            //
            this.lblAssignedToExplanation.AccessibleName = "STNG_EMAIL_NOTE";
            this.lblAssignedToExplanation.BackColor = System.Drawing.Color.Transparent;
            this.lblAssignedToExplanation.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.lblAssignedToExplanation.Location = new System.Drawing.Point(10, 45);
            this.lblAssignedToExplanation.Name = "STNG_EMAIL_NOTE";
            this.lblAssignedToExplanation.Size = new System.Drawing.Size(434, 28);
            this.lblAssignedToExplanation.TabIndex = 11;
            this.lblAssignedToExplanation.Text = "";
            //
            // tb_Email
            //
            this.tb_Email.AccessibleName = "";
            this.tb_Email.Location = new System.Drawing.Point(136, 19);
            this.tb_Email.Margin = new System.Windows.Forms.Padding(12);
            this.tb_Email.Name = "";
            this.tb_Email.Size = new System.Drawing.Size(305, 20);
            this.tb_Email.TabIndex = 10;
            this.tb_Email.TextChanged += new System.EventHandler(this.tb_Email_TextChanged);
            //
            // lblEmail
            //
            this.lblEmail.AccessibleName = "STNG_EMAIL";
            this.lblEmail.Location = new System.Drawing.Point(9, 21);
            this.lblEmail.Name = "STNG_EMAIL";
            this.lblEmail.Size = new System.Drawing.Size(120, 13);
            this.lblEmail.TabIndex = 0;
            this.lblEmail.Text = "";
            //
            // chckProxy
            //
            this.chckProxy.AccessibleName = "";
            this.chckProxy.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.chckProxy.AutoSize = true;
            this.chckProxy.Location = new System.Drawing.Point(182, 572);
            this.chckProxy.Name = "";
            this.chckProxy.Size = new System.Drawing.Size(101, 17);
            this.chckProxy.TabIndex = 30;
            this.chckProxy.Text = "";
            this.chckProxy.UseVisualStyleBackColor = true;
            this.chckProxy.Visible = false;
            //
            // chkKeepProjection
            //
            this.chkKeepProjection.AccessibleName = "GUI_LBL_PROJECTION_MODE";
            this.chkKeepProjection.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.chkKeepProjection.Location = new System.Drawing.Point(12, 572);
            this.chkKeepProjection.Name = "GUI_LBL_PROJECTION_MODE";
            this.chkKeepProjection.Size = new System.Drawing.Size(237, 17);
            this.chkKeepProjection.TabIndex = 25;
            this.chkKeepProjection.Text = "";
            this.chkKeepProjection.UseVisualStyleBackColor = true;
            this.chkKeepProjection.Visible = false;
            //
            // btnTestConnect
            //
            this.btnTestConnect.AccessibleName = "STNG_TEST";
            this.btnTestConnect.Location = new System.Drawing.Point(386, 178);
            this.btnTestConnect.Name = "STNG_TEST";
            this.btnTestConnect.Size = new System.Drawing.Size(55, 23);
            this.btnTestConnect.TabIndex = 10;
            this.btnTestConnect.Text = "";
            this.btnTestConnect.UseVisualStyleBackColor = true;
            this.btnTestConnect.Click += new System.EventHandler(this.btnTestConnect_Click);
            //
            // grpZoomTo
            //
            this.grpZoomTo.AccessibleName = "GUI_LBL_STAY_ORTHO_HEADER";
            this.grpZoomTo.Controls.Add(this.lblZoomToExplanation);
            this.grpZoomTo.Controls.Add(this.chkStayInOrtho);
            this.grpZoomTo.Location = new System.Drawing.Point(12, 82);
            this.grpZoomTo.Name = "GUI_LBL_STAY_ORTHO_HEADER";
            this.grpZoomTo.Size = new System.Drawing.Size(454, 73);
            this.grpZoomTo.TabIndex = 1;
            this.grpZoomTo.TabStop = false;
            this.grpZoomTo.Text = "";
            //
            // lblZoomToExplanation
            //
            this.lblZoomToExplanation.AccessibleName = "GUI_LBL_ZOOM_PROJECTION_MODE_EXPLANATION";
            this.lblZoomToExplanation.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.lblZoomToExplanation.Location = new System.Drawing.Point(10, 40);
            this.lblZoomToExplanation.Name = "GUI_LBL_ZOOM_PROJECTION_MODE_EXPLANATION";
            this.lblZoomToExplanation.Size = new System.Drawing.Size(434, 28);
            this.lblZoomToExplanation.TabIndex = 2;
            this.lblZoomToExplanation.Text = "";
            this.lblZoomToExplanation.Visible = false;
            //
            // chkStayInOrtho
            //
            this.chkStayInOrtho.AccessibleName = "GUI_LBL_STAY_ORTHO";
            this.chkStayInOrtho.Location = new System.Drawing.Point(12, 22);
            this.chkStayInOrtho.Name = "GUI_LBL_STAY_ORTHO";
            this.chkStayInOrtho.Size = new System.Drawing.Size(429, 17);
            this.chkStayInOrtho.TabIndex = 1;
            this.chkStayInOrtho.Text = "";
            this.chkStayInOrtho.UseVisualStyleBackColor = true;
            this.chkStayInOrtho.Click += new System.EventHandler(this.chkStayInOrtho_Click);
            //
            // grpAdvProxy
            //
            this.grpAdvProxy.AccessibleName = "STNG_PROXY_SERVER";
            this.grpAdvProxy.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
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
            this.grpAdvProxy.Location = new System.Drawing.Point(12, 245);
            this.grpAdvProxy.Name = "STNG_PROXY_SERVER";
            this.grpAdvProxy.Size = new System.Drawing.Size(454, 215);
            this.grpAdvProxy.TabIndex = 3;
            this.grpAdvProxy.TabStop = false;
            this.grpAdvProxy.Text = "";
            //
            // chkProxyEnabled
            //
            this.chkProxyEnabled.AccessibleName = "STNG_ENABLE_PROXY_SERVER";
            this.chkProxyEnabled.Location = new System.Drawing.Point(12, 22);
            this.chkProxyEnabled.Name = "STNG_ENABLE_PROXY_SERVER";
            this.chkProxyEnabled.Size = new System.Drawing.Size(429, 17);
            this.chkProxyEnabled.TabIndex = 0;
            this.chkProxyEnabled.Text = "";
            this.chkProxyEnabled.UseVisualStyleBackColor = true;
            this.chkProxyEnabled.CheckedChanged += new System.EventHandler(this.chkProxyEnabled_CheckedChanged);
            //
            // lblProxy
            //
            this.lblProxy.AccessibleName = "STNG_PROXY_NOTE";
            this.lblProxy.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblProxy.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.lblProxy.Location = new System.Drawing.Point(12, 48);
            this.lblProxy.Name = "STNG_PROXY_NOTE";
            this.lblProxy.Size = new System.Drawing.Size(429, 49);
            this.lblProxy.TabIndex = 1;
            //
            // txtProxyPort
            //
            this.txtProxyPort.Location = new System.Drawing.Point(386, 100);
            this.txtProxyPort.Name = "STNG_PORT";
            this.txtProxyPort.Size = new System.Drawing.Size(55, 20);
            this.txtProxyPort.TabIndex = 5;
            //
            // lblProxyPort
            //
            this.lblProxyPort.AccessibleName = "STNG_PORT";
            this.lblProxyPort.Location = new System.Drawing.Point(289, 103);
            this.lblProxyPort.Name = "STNG_PORT";
            this.lblProxyPort.Size = new System.Drawing.Size(91, 13);
            this.lblProxyPort.TabIndex = 4;
            this.lblProxyPort.Text = "";
            this.lblProxyPort.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // txtProxyPassword
            //
            this.txtProxyPassword.AccessibleName = "STNG_PASSWORD";
            this.txtProxyPassword.Location = new System.Drawing.Point(136, 152);
            this.txtProxyPassword.Name = "STNG_PASSWORD";
            this.txtProxyPassword.PasswordChar = '•';
            this.txtProxyPassword.Size = new System.Drawing.Size(305, 20);
            this.txtProxyPassword.TabIndex = 9;
            //
            // txtProxyName
            //
            this.txtProxyName.AccessibleName = "STNG_USERNAME";
            this.txtProxyName.Location = new System.Drawing.Point(136, 126);
            this.txtProxyName.Name = "STNG_USERNAME";
            this.txtProxyName.Size = new System.Drawing.Size(305, 20);
            this.txtProxyName.TabIndex = 7;
            //
            // txtProxyServer
            //
            this.txtProxyServer.AccessibleName = "STNG_ADDRESS";
            this.txtProxyServer.Location = new System.Drawing.Point(136, 100);
            this.txtProxyServer.Name = "STNG_ADDRESS";
            this.txtProxyServer.Size = new System.Drawing.Size(140, 20);
            this.txtProxyServer.TabIndex = 3;
            //
            // lblProxyPassword
            //
            this.lblProxyPassword.AccessibleName = "STNG_PASSWORD";
            this.lblProxyPassword.Location = new System.Drawing.Point(9, 155);
            this.lblProxyPassword.Name = "STNG_PASSWORD";
            this.lblProxyPassword.Size = new System.Drawing.Size(120, 13);
            this.lblProxyPassword.TabIndex = 8;
            this.lblProxyPassword.Text = "";
            //
            // lblProxyName
            //
            this.lblProxyName.AccessibleName = "STNG_USERNAME";
            this.lblProxyName.Location = new System.Drawing.Point(9, 129);
            this.lblProxyName.Name = "STNG_USERNAME";
            this.lblProxyName.Size = new System.Drawing.Size(120, 13);
            this.lblProxyName.TabIndex = 6;
            this.lblProxyName.Text = "";
            //
            // lblProxyHost
            //
            this.lblProxyHost.AccessibleName = "STNG_ADDRESS";
            this.lblProxyHost.Location = new System.Drawing.Point(9, 103);
            this.lblProxyHost.Name = "STNG_ADDRESS";
            this.lblProxyHost.Size = new System.Drawing.Size(120, 13);
            this.lblProxyHost.TabIndex = 2;
            this.lblProxyHost.Text = "";
            //
            // grpViewName
            //
            this.grpViewName.AccessibleName = "GUI_STNG_VIEW";
            this.grpViewName.Controls.Add(this.lblViewExtensionExplanation);
            this.grpViewName.Controls.Add(this.txtViewName);
            this.grpViewName.Controls.Add(this.lblViewName);
            this.grpViewName.Location = new System.Drawing.Point(12, 160);
            this.grpViewName.Name = "GUI_STNG_VIEW";
            this.grpViewName.Size = new System.Drawing.Size(454, 81);
            this.grpViewName.TabIndex = 2;
            this.grpViewName.TabStop = false;
            this.grpViewName.Text = "";
            //
            // lblViewExtensionExplanation
            //
            this.lblViewExtensionExplanation.AccessibleName = "GUI_LBL_VIEW_EXPLANATION";
            this.lblViewExtensionExplanation.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.lblViewExtensionExplanation.Location = new System.Drawing.Point(10, 49);
            this.lblViewExtensionExplanation.Name = "GUI_LBL_VIEW_EXPLANATION";
            this.lblViewExtensionExplanation.Size = new System.Drawing.Size(434, 29);
            this.lblViewExtensionExplanation.TabIndex = 3;
            this.lblViewExtensionExplanation.Text = "";
            //
            // txtViewName
            //
            this.txtViewName.AccessibleName = "";
            this.txtViewName.Location = new System.Drawing.Point(280, 24);
            this.txtViewName.MaxLength = 50;
            this.txtViewName.Name = "";
            this.txtViewName.Size = new System.Drawing.Size(164, 20);
            this.txtViewName.TabIndex = 1;
            //
            // lblViewName
            //
            this.lblViewName.AccessibleName = "GUI_LBL_VIEW_EXTENSION";
            this.lblViewName.Location = new System.Drawing.Point(9, 27);
            this.lblViewName.Name = "GUI_LBL_VIEW_EXTENSION";
            this.lblViewName.Size = new System.Drawing.Size(267, 13);
            this.lblViewName.TabIndex = 0;
            this.lblViewName.Text = "";
            //
            // grpSystem
            //
            this.grpSystem.AccessibleName = "GUI_GRP_SYSTEM";
            this.grpSystem.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.grpSystem.Controls.Add(this.chkAllowStatisticsTracking);
            this.grpSystem.Controls.Add(this.cmbLanguages);
            this.grpSystem.Controls.Add(this.lblLanguage);
            this.grpSystem.Location = new System.Drawing.Point(12, 468);
            this.grpSystem.Name = "";
            this.grpSystem.Size = new System.Drawing.Size(453, 85);
            this.grpSystem.TabIndex = 4;
            this.grpSystem.TabStop = false;
            this.grpSystem.Text = "";
            //
            // chkAllowStatisticsTracking
            //
            this.chkAllowStatisticsTracking.AccessibleName = "GUI_LBL_ALLOWSTATISTICSTRACKING";
            this.chkAllowStatisticsTracking.Location = new System.Drawing.Point(12, 53);
            this.chkAllowStatisticsTracking.Name = "GUI_LBL_ALLOWSTATISTICSTRACKING";
            this.chkAllowStatisticsTracking.Size = new System.Drawing.Size(429, 17);
            this.chkAllowStatisticsTracking.TabIndex = 11;
            this.chkAllowStatisticsTracking.Text = "";
            this.chkAllowStatisticsTracking.UseVisualStyleBackColor = true;
            this.chkAllowStatisticsTracking.Click += new System.EventHandler(this.chkAllowStatisticsTracking_Click);
            //
            // cmbLanguages
            //
            this.cmbLanguages.AccessibleName = "";
            this.cmbLanguages.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLanguages.FormattingEnabled = true;
            this.cmbLanguages.Location = new System.Drawing.Point(280, 22);
            this.cmbLanguages.Name = "";
            this.cmbLanguages.Size = new System.Drawing.Size(164, 21);
            this.cmbLanguages.TabIndex = 1;
            this.cmbLanguages.SelectedIndexChanged += new System.EventHandler(this.cmbLanguages_SelectedIndexChanged);
            //
            // lblLanguage
            //
            this.lblLanguage.AccessibleName = "GUI_LBL_LANGUAGE";
            this.lblLanguage.Location = new System.Drawing.Point(9, 25);
            this.lblLanguage.Name = "GUI_LBL_LANGUAGE";
            this.lblLanguage.Size = new System.Drawing.Size(262, 13);
            this.lblLanguage.TabIndex = 0;
            this.lblLanguage.Text = "";
            //
            // SettingsForm
            //
            this.AccessibleName = "JaltaTraPluginForm";
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(478, 602);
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
            this.Icon = BCF_Manager.Properties.Resources.Icon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JaltaTraPluginForm";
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

        /// <summary>
        /// Sets each caption from PRIVIVEX.Localization.GetText, keyed by AppSettings constants. It
        /// dereferences every control field, so it only works after InitializeComponent has created
        /// them. The tooltip uses the two-argument GetText overload, which passes the server
        /// address along with the key.
        /// </summary>
        public void ApplyLocalizedTexts()
        {
            this.Text = "" + PRIVIVEX.Localization.GetText(AppSettings.GUI_SETTINGS);
            //
            // lblEmail
            //
            this.lblEmail.Text = PRIVIVEX.Localization.GetText(AppSettings.STNG_EMAIL);
            //
            // lblAssignedToExplanation
            //
            this.lblAssignedToExplanation.Text = PRIVIVEX.Localization.GetText(AppSettings.STNG_EMAIL_NOTE);
            //
            // grpZoomTo
            //
            this.grpZoomTo.Text = PRIVIVEX.Localization.GetText(AppSettings.GUI_STNG_GROUP_ZOOMTO);
            //
            // chkStayInOrtho
            //
            this.chkStayInOrtho.Text = PRIVIVEX.Localization.GetText(AppSettings.GUI_LBL_STAY_ORTHO);
            //
            // lblZoomToExplanation
            //
            this.lblZoomToExplanation.Text = PRIVIVEX.Localization.GetText(AppSettings.GUI_LBL_ZOOM_PROJECTION_MODE_EXPLANATION);
            //
            // grpViewName
            //
            this.grpViewName.Text = PRIVIVEX.Localization.GetText(AppSettings.GUI_STNG_VIEW);
            //
            // lblViewName
            //
            this.lblViewName.Text = PRIVIVEX.Localization.GetText(AppSettings.GUI_LBL_VIEW_EXTENSION);
            //
            // lblViewExtensionExplanation
            //
            this.lblViewExtensionExplanation.Text = PRIVIVEX.Localization.GetText(AppSettings.GUI_LBL_VIEW_EXPLANATION);
            //
            // grpAdvProxy
            //
            this.grpAdvProxy.Text = PRIVIVEX.Localization.GetText(AppSettings.STNG_PROXY_SERVER);
            //
            // chkProxyEnabled
            //
            this.chkProxyEnabled.Text = PRIVIVEX.Localization.GetText(AppSettings.STNG_ENABLE_PROXY_SERVER);
            //
            // lblProxyHost
            //
            this.lblProxyHost.Text = PRIVIVEX.Localization.GetText(AppSettings.STNG_ADDRESS);
            //
            // lblProxyPort
            //
            this.lblProxyPort.Text = PRIVIVEX.Localization.GetText(AppSettings.STNG_PORT);
            //
            // lblProxyName
            //
            this.lblProxyName.Text = PRIVIVEX.Localization.GetText(AppSettings.STNG_USERNAME);
            //
            // lblProxyPassword
            //
            this.lblProxyPassword.Text = PRIVIVEX.Localization.GetText(AppSettings.STNG_PASSWORD);
            //
            // btnTestConnect
            //
            this.btnTestConnect.Text = PRIVIVEX.Localization.GetText(AppSettings.STNG_TEST);
            //
            // lblProxy
            //
            this.lblProxy.Text = PRIVIVEX.Localization.GetText(AppSettings.STNG_PROXY_NOTE);
            //
            // grpSystem
            //
            this.grpSystem.Text = PRIVIVEX.Localization.GetText(AppSettings.GUI_GRP_SYSTEM);
            //
            // lblLanguage
            //
            this.lblLanguage.Text = PRIVIVEX.Localization.GetText(AppSettings.GUI_LBL_LANGUAGE);
            //
            // chkAllowStatisticsTracking
            //
            this.chkAllowStatisticsTracking.Text = PRIVIVEX.Localization.GetText(AppSettings.GUI_LBL_ALLOWSTATISTICSTRACKING);
            //
            // chkKeepProjection
            //
            this.chkKeepProjection.Text = PRIVIVEX.Localization.GetText(AppSettings.GUI_LBL_PROJECTION_MODE);
            //
            // btnOK
            //
            this.btnOK.Text = PRIVIVEX.Localization.GetText(AppSettings.GUI_OK);
            //
            // btnCancel
            //
            this.btnCancel.Text = PRIVIVEX.Localization.GetText(AppSettings.GUI_CANCEL);
            //
            // toolTip1
            //
            this.toolTip1.SetToolTip(this.btnTestConnect, PRIVIVEX.Localization.GetText(AppSettings.GUI_TLTP_TEST_CONNECTION, AppSettings.TEXT_EMPTY_JALTATRA_ADDRESS));
        }

        public SettingsForm()
        {
            // Must come before ApplyLocalizedTexts, because the controls are null until it runs.
            InitializeComponent();
            ApplyLocalizedTexts();
        }

        /// <summary>
        /// Runs whenever the language selection changes, including when ShowSettingsDialog sets
        /// SelectedIndex on the freshly filled list. It maps the displayed name to a language code
        /// and saves settings on every call, even when the language has not changed.
        /// </summary>
        private void cmbLanguages_SelectedIndexChanged(object sender, EventArgs e)
        {
            string newLanguage;
            try
            {
                string currentLanguage = AppSettings.sLanguage;
                string currentName = (string)BCF_Manager.SettingsLanguage.GetLanguageName(currentLanguage);
                newLanguage = (string)BCF_Manager.SettingsLanguage.GetLanguageCode((string)cmbLanguages.Text);
                // The file picker appears only when switching to the custom entry from another
                // language; reselecting custom while it is already active skips the import.
                if (!string.IsNullOrEmpty(newLanguage) && !currentLanguage.Equals("custom") && newLanguage.Equals("custom"))
                {
                    if (this.openFileImportLanguage.ShowDialog() != DialogResult.OK)
                    {
                        // Picker cancelled: puts the combo back on the current language's name and
                        // keeps the current code, so the step below sees no change.
                        this.cmbLanguages.Text = currentName;
                        newLanguage = currentLanguage;
                    }
                    else if (!ImportLanguageFile(openFileImportLanguage.FileName))
                    {
                        this.cmbLanguages.Text = currentName;
                        newLanguage = currentLanguage;
                    }
                }
                // After a successful import, ImportLanguageFile has already set sLanguage to the
                // custom code, but currentLanguage still holds the old code, so the notice is
                // still shown here. For example, going from "en" to "custom" displays the message
                // and writes "custom" again.
                if (!string.IsNullOrEmpty(newLanguage) && !newLanguage.Equals(currentLanguage))
                {
                    MessageBox.Show(PRIVIVEX.Localization.GetText(AppSettings.TEXT_LANGUAGE_HAS_CHANGED_HOST), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    AppSettings.sLanguage = newLanguage;
                }
                AppSettings.SaveSettings();
            }
            catch (Exception ex)
            {
                // Any failure, including one from SaveSettings, is handed to AppSettings.Ignore;
                // the combo may be left showing the newly picked name.
                AppSettings.Ignore(ex);
            }
        }

        /// <summary>
        /// Returns Cancel when the form is closed with Cancel, Escape or the window close button.
        /// Otherwise it returns OK after writing the projection and statistics flags; email and
        /// proxy values were already stored by btnOK_Click before the form closed.
        /// </summary>
        public DialogResult ShowSettingsDialog()
        {
            DialogResult result = DialogResult.OK;
            AppSettings.LoadSettings();
            LoadSettingsIntoControls();
            // Uses the same rule as tb_Email_TextChanged: OK stays disabled while the email is
            // empty or whitespace.
            if (tb_Email.Text.Trim().Equals(""))
            {
                btnOK.Enabled = false;
            }
            else
            {
                btnOK.Enabled = true;
            }
            chkKeepProjection.Visible = true;
            chkKeepProjection.Checked = AppSettings.bKeepProjectionMode;
            chkStayInOrtho.Checked = false;
            grpZoomTo.Visible = false;
            grpViewName.Visible = false;
            // Hiding the two groups leaves a gap between grpZoomTo (Y 82) and grpAdvProxy (Y 245).
            // Shrinking the form by that difference, 163 design pixels, moves the bottom-anchored
            // proxy group, system group, checkboxes and buttons up into the gap.
            this.Height = this.Height - (grpAdvProxy.Location.Y - grpZoomTo.Location.Y);
            chkAllowStatisticsTracking.Visible = false;
            chkAllowStatisticsTracking.Visible = true;
            chkAllowStatisticsTracking.Checked = AppSettings.bAllowStatisticsTracking;

            List<string> sortedApplicationLanguageNames = new List<string>();
            // If no name matches the current language, the entry named custom is selected, or the
            // first entry when the list has no custom entry.
            int customIndex = 0;
            try
            {
                sortedApplicationLanguageNames = BCF_Manager.SettingsLanguage.GetSortedApplicationLanguageNames();
                cmbLanguages.Items.Clear();
                cmbLanguages.Enabled = true;
                int selectedIndex = -1;
                for (int i = 0; i < sortedApplicationLanguageNames.Count; i++)
                {
                    cmbLanguages.Items.Add(sortedApplicationLanguageNames[i]);
                    if (sortedApplicationLanguageNames[i].Equals("custom"))
                    {
                        customIndex = i;
                    }
                    if (sortedApplicationLanguageNames[i].Equals(BCF_Manager.SettingsLanguage.GetLanguageName(AppSettings.sLanguage)))
                    {
                        selectedIndex = i;
                    }
                }
                if (selectedIndex > -1)
                {
                    // After Items.Clear the index is -1, so this assignment changes it and raises
                    // SelectedIndexChanged, which runs the language handler and saves settings
                    // before the dialog is shown.
                    cmbLanguages.SelectedIndex = selectedIndex;
                }
                else
                {
                    cmbLanguages.SelectedIndex = customIndex;
                }
            }
            catch (Exception)
            {
            }
            // The list is still the empty one created above when loading the names throws. If
            // GetSortedApplicationLanguageNames returns null, the loop throws, the error is
            // swallowed, and the null check catches that case here.
            if (sortedApplicationLanguageNames == null || sortedApplicationLanguageNames.Count == 0)
            {
                MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            if (this.ShowDialog() == DialogResult.Cancel)
            {
                result = DialogResult.Cancel;
                return result;
            }
            if (AppSettings.bKeepProjectionMode != chkKeepProjection.Checked)
            {
                if (chkKeepProjection.Checked)
                {
                    BCF_Manager.SharedAnalytics.TrackEvent(AnalyticsCategories.TeklaSpecific, AnalyticsEvents.KeepProjectionModeEnabled);
                }
                else
                {
                    BCF_Manager.SharedAnalytics.TrackEvent(AnalyticsCategories.TeklaSpecific, AnalyticsEvents.KeepProjectionModeDisabled);
                }
            }
            AppSettings.bKeepProjectionMode = chkKeepProjection.Checked;
            // chkAllowStatisticsTracking_Click writes this flag on every click, so a click
            // followed by Cancel still leaves the new value in AppSettings.
            AppSettings.bAllowStatisticsTracking = chkAllowStatisticsTracking.Checked;
            return result;
        }

        /// <summary>
        /// Returns false, with a message, when the file is missing or when either file fails to
        /// parse. Any exception while reading or copying also returns false, silently. In every
        /// failure case the caller restores the previous language.
        /// </summary>
        private bool ImportLanguageFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                MessageBox.Show(PRIVIVEX.Localization.GetText(AppSettings.SETTINGS_IMPORT_LANGUAGE_FILE_DOESNT_EXIST), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            try
            {
                Dictionary<string, string> defaultTexts = new Dictionary<string, string>();
                Dictionary<string, string> customTexts = new Dictionary<string, string>();
                string[] defaultLines = File.ReadAllLines(BCF_Manager.SettingsLanguage.DEFAULT_LANGUAGE_PATH + "");
                bool defaultLoaded = PRIVIVEX.Localization.LoadText(ref defaultLines, ref defaultTexts);
                string[] customLines = File.ReadAllLines(fileName);
                // The custom file has been parsed regardless of the result; the single & then
                // rejects the import if either the default or the custom load failed.
                if (!(PRIVIVEX.Localization.LoadText(ref customLines, ref customTexts) & defaultLoaded))
                {
                    MessageBox.Show(PRIVIVEX.Localization.GetText(AppSettings.SETTINGS_IMPORT_LANGUAGE_INVALID_FILE), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                // With default keys {A,B,C} and custom keys {B,C,D}, missingKeys is [A] and
                // unknownKeys is [D].
                List<string> missingKeys = this.GetMissingKeys(defaultTexts, customTexts);
                List<string> unknownKeys = this.GetMissingKeys(customTexts, defaultTexts);
                if (!Directory.Exists(BCF_Manager.SettingsLanguage.CUSTOM_LANGUAGE_PATH))
                {
                    Directory.CreateDirectory(BCF_Manager.SettingsLanguage.CUSTOM_LANGUAGE_PATH);
                }
                // The file is copied, replacing any earlier custom file, before the review is
                // shown, so key differences are reported but never block the import.
                File.Copy(fileName, BCF_Manager.SettingsLanguage.CUSTOM_LANGUAGE_PATH + "", true);
                this.ShowLanguageKeyReview(missingKeys, unknownKeys, 5u);
                AppSettings.sLanguage = "custom";
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Shows nothing when both lists are empty. Otherwise it builds one message from a title, a
        /// count and a short list for each non-empty list, and a closing note.
        /// </summary>
        private void ShowLanguageKeyReview(List<string> missingKeys, List<string> unknownKeys, uint maxListed = 5u)
        {
            if (missingKeys.Count > 0 || unknownKeys.Count > 0)
            {
                string str = PRIVIVEX.Localization.GetText(AppSettings.SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_TITLE) + ":\n";
                if (missingKeys.Count > 0)
                {
                    str = str + missingKeys.Count.ToString() + " ";
                    str += PRIVIVEX.Localization.GetText(AppSettings.SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_MISSING);
                    str += ":";
                    str += FormatKeyList(missingKeys, maxListed);
                }
                if (unknownKeys.Count > 0)
                {
                    str = str + unknownKeys.Count.ToString() + " ";
                    str += PRIVIVEX.Localization.GetText(AppSettings.SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_NOT_FOUND);
                    str += ":";
                    str += FormatKeyList(unknownKeys, maxListed);
                }
                str += PRIVIVEX.Localization.GetText(AppSettings.SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_FOOT_NOTE);
                MessageBox.Show(str, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Lists at most maxListed keys, one per line, and adds an ellipsis line when more exist.
        /// For 7 keys and a limit of 5, it writes five key lines followed by "...".
        /// </summary>
        private string FormatKeyList(List<string> keys, uint maxListed)
        {
            string str = "";
            // Widening to long lets the int count be compared with the uint limit; listedCount is
            // the smaller of the two.
            uint listedCount = (uint)((keys.Count < (long)((ulong)maxListed)) ? keys.Count : ((int)maxListed));
            for (int i = 0; i < listedCount; i++)
            {
                str = str + "\n" + keys[i] + ":";
            }
            if (keys.Count > (long)((ulong)listedCount))
            {
                str += "\n...";
            }
            str += ":";
            return str;
        }

        /// <summary>
        /// Returns the keys of source that target lacks, in source's enumeration order; the default
        /// string comparer makes the match case-sensitive.
        /// </summary>
        private List<string> GetMissingKeys(Dictionary<string, string> source, Dictionary<string, string> target)
        {
            List<string> list = new List<string>();
            foreach (KeyValuePair<string, string> keyValuePair in source)
            {
                if (!target.ContainsKey(keyValuePair.Key))
                {
                    list.Add(keyValuePair.Key);
                }
            }
            return list;
        }

        /// <summary>
        /// The button's DialogResult closes the form only after this handler returns, so the values
        /// are stored before ShowDialog comes back with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.StoreSettings();
        }

        /// <summary>
        /// Also fires when LoadSettingsIntoControls assigns the stored email.
        /// </summary>
        private void tb_Email_TextChanged(object sender, EventArgs e)
        {
            if (!this.tb_Email.Text.Trim().Equals(""))
            {
                this.btnOK.Enabled = true;
                return;
            }
            this.btnOK.Enabled = false;
        }

        /// <summary>
        /// UpdateProxyControls is called directly because CheckedChanged fires only when the value
        /// changes; if the stored flag equals the checkbox's current state, the proxy fields would
        /// otherwise keep their old enabled state.
        /// </summary>
        private void LoadSettingsIntoControls()
        {
            this.tb_Email.Text = AppSettings.mWS_Params.User_email_OFFLINE;
            this.txtProxyServer.Text = AppSettings.sProxyServer;
            this.txtProxyPort.Text = AppSettings.iProxyPort.ToString();
            this.txtProxyName.Text = AppSettings.sProxyName;
            this.txtProxyPassword.Text = AppSettings.sProxyPass;
            this.chkProxyEnabled.Checked = AppSettings.bProxyEnabled;
            this.UpdateProxyControls();
            this.chckProxy.Checked = AppSettings.bProxyUse;
        }

        /// <summary>
        /// The email is trimmed and lower-cased; the proxy port is passed as the raw text typed in
        /// the box.
        /// </summary>
        private void StoreSettings()
        {
            SettingsStorage.SaveUserSettings(this.tb_Email.Text.Trim().ToLower(), this.txtProxyServer.Text, this.txtProxyPort.Text, this.txtProxyName.Text, this.txtProxyPassword.Text, this.chkProxyEnabled.Checked);
        }

        /// <summary>
        /// Stores the form's values first, because the calls that follow read the proxy settings
        /// from AppSettings rather than from the controls. A result of 0 reports success and 2
        /// reports an authentication problem. Any other code, including the -1 left when an
        /// exception is swallowed, shows the general connection error.
        /// </summary>
        private void btnTestConnect_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            int connectionResult = -1;
            try
            {
                this.StoreSettings();
                AppSettings.mDataModel.Initialize();
                AppSettings.mDataModel.ConfigureProxy(AppSettings.sProxyServer, (uint)AppSettings.iProxyPort, AppSettings.sProxyName, AppSettings.sProxyPass);
                // ConfigureProxy runs on every test, but ApplyProxy runs only when
                // AppSettings.bProxyUse is set.
                if (AppSettings.bProxyUse)
                {
                    AppSettings.mDataModel.ApplyProxy(AppSettings.sProxyServer, (uint)AppSettings.iProxyPort, AppSettings.sProxyName, AppSettings.sProxyPass);
                }
                connectionResult = AppSettings.mDataModel.CheckAddress(AppSettings.TEXT_EMPTY_JALTATRA_ADDRESS);
            }
            catch (Exception ex)
            {
                AppSettings.Ignore(ex);
            }
            Cursor.Current = Cursors.Default;
            switch (connectionResult)
            {
                case 0:
                    MessageBox.Show(PRIVIVEX.Localization.GetText(AppSettings.TEXT_CONNECT_TEXT_OK), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;
                case 2:
                    MessageBox.Show(PRIVIVEX.Localization.GetText(AppSettings.TEXT_COULD_NOT_CONNECT_AUTH_1), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;
                default:
                    MessageBox.Show(PRIVIVEX.Localization.GetText(AppSettings.ERROR_JALTATRA_CONNECT_JOIN), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;
            }
        }

        /// <summary>
        /// Shows the explanation label only while the box is checked.
        /// </summary>
        private void chkStayInOrtho_Click(object sender, EventArgs e)
        {
            this.lblZoomToExplanation.Visible = this.chkStayInOrtho.Checked;
        }

        /// <summary>
        /// Writes the flag at once rather than waiting for OK.
        /// </summary>
        private void chkAllowStatisticsTracking_Click(object sender, EventArgs e)
        {
            AppSettings.bAllowStatisticsTracking = this.chkAllowStatisticsTracking.Checked;
        }

        private void chkProxyEnabled_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateProxyControls();
        }

        /// <summary>
        /// Enables or disables the nine proxy controls, including the test button, so a connection
        /// test is only possible while the proxy is enabled.
        /// </summary>
        private void UpdateProxyControls()
        {
            bool enabled = this.chkProxyEnabled.Checked;
            this.lblProxyHost.Enabled = enabled;
            this.txtProxyServer.Enabled = enabled;
            this.lblProxyPort.Enabled = enabled;
            this.txtProxyPort.Enabled = enabled;
            this.lblProxyName.Enabled = enabled;
            this.txtProxyName.Enabled = enabled;
            this.lblProxyPassword.Enabled = enabled;
            this.txtProxyPassword.Enabled = enabled;
            this.btnTestConnect.Enabled = enabled;
        }

        /// <summary>
        /// Disposes the components container, which holds the tooltip; the controls in Controls are
        /// released by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
