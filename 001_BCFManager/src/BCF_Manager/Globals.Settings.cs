/*
 * Saves and restores the application's user settings in the current user's registry, and holds a
 * few small helpers used around them. ReadSettings finds its key through GetManagerKey and
 * GetJaltaTraSubKey, which may fall back to an older BCF key. It then reads each value through
 * ReadStringSetting and ReadIntSetting, which return the given default when a value is absent, and
 * checks several values against allowed sets. SaveSettings writes only to the JaltaTra key,
 * including the last-started version, so the next read finds that key and no longer consults the
 * BCF key. All state lives in static fields of the partial Globals class. The other helpers reset
 * filters, keep zoom messages ordered, normalise line feeds and resolve assemblies from the
 * executable's folder.
 */
using PRIVIVEX;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BCF_Manager
{
    partial class Globals
    {
        /// <summary>
        /// Returns the prefix with a trailing underscore added when it is missing: "App" becomes
        /// "App_", and "App_" stays "App_". Only the last character is checked, so "App__" is
        /// returned unchanged. A null prefix throws on EndsWith.
        /// </summary>
        private static string PrepareApplicationPrefixSettings(string applicationPrefix)
        {
            string sApplicationPrefixSettings = applicationPrefix;
            if (!sApplicationPrefixSettings.EndsWith("_"))
                sApplicationPrefixSettings = sApplicationPrefixSettings + "_";

            return sApplicationPrefixSettings;
        }

        /// <summary>
        /// Removes one trailing underscore, if any: "App_" becomes "App", "App__" becomes "App_",
        /// and "App" is returned as is. A null prefix throws on EndsWith.
        /// </summary>
        private static string PrepareApplicationPrefixApplication(string applicationPrefix)
        {
            string sApplicationPrefixApplication = applicationPrefix;
            if (sApplicationPrefixApplication.EndsWith("_"))
                sApplicationPrefixApplication = sApplicationPrefixApplication.Substring(0, sApplicationPrefixApplication.Length - 1);

            return sApplicationPrefixApplication;
        }

        /// <summary>
        /// Plain wrapper over _isAutoSyncEnabled. ReadSettings sets it from
        /// REG_VALUE_AUTO_SYNC_ENABLED, where only a stored 1 means true, and SaveSettings writes
        /// it back as 1 or 0.
        /// </summary>
        public static bool isAutoSyncEnabled
        {
            get { return _isAutoSyncEnabled; }
            set { _isAutoSyncEnabled = value; }
        }

        /// <summary>
        /// True only when zoomToMode is QuickZoom. ReadSettings starts zoomToMode at SmartZoom, so
        /// this stays false unless the stored mode parses to QuickZoom.
        /// </summary>
        public static bool useQuickZoom
        {
            get { return zoomToMode == ZoomToMode.QuickZoom; }
        }

        /// <summary>
        /// Passes the issue filter to mDataModel. When none of active, resolved or closed is
        /// requested, all three are switched on; the only-mine and to-approve flags play no part in
        /// that check. For example, (false, false, false, false, true) sends active, resolved and
        /// closed all as true, while (false, true, false, false, false) sends active only.
        /// </summary>
        public static void SetIssueSelectionFilter(bool bShowOnlyMyIssues, bool bShowActiveIssues, bool bShowResolvedIssues, bool bShowClosedIssues, bool bShowIssuesToApprove)
        {
            //Default behaviour is to show all Issues.
            //If they are no options specified, then display All issues (just like default).
            //If some are specified, then it should mean the user wants to filter down...
            if (!bShowActiveIssues && !bShowResolvedIssues && !bShowClosedIssues)
            {
                bShowActiveIssues = true;
                bShowResolvedIssues = true;
                bShowClosedIssues = true;
            }
            // The data model takes no separate to-approve flag, so a to-approve request is sent as
            // a request for resolved issues. If either the resolved flag or the to-approve flag is
            // true, the resolved argument is true.
            mDataModel.SetIssueSelectionFilter(bShowOnlyMyIssues, bShowActiveIssues, bShowResolvedIssues || bShowIssuesToApprove, bShowClosedIssues);
        }

        /// <summary>
        /// Inserts the message so that lZoomMessages stays sorted by ascending iOrder. The loop
        /// stops at the first entry with a larger order, so a new message goes after every existing
        /// message of the same order. For example, orders [1,3,3,5] plus a new 3 give index 3,
        /// which yields [1,3,3,new 3,5]. An empty list gives index 0.
        /// </summary>
        public static void AddZoomMessage(string sZoomMessage, int iErrorOrder)
        {
            ZoomMessage zoomMessage;
            zoomMessage.sMessage = sZoomMessage;
            zoomMessage.iOrder = iErrorOrder;

            // i is declared outside the loop so that its final value, the insert position, is
            // still in scope afterwards. When no entry has a larger order, i ends at Count and the
            // message is appended.
            int i = 0;
            for( i = 0; i < lZoomMessages.Count; i++ )
            {
                if (lZoomMessages[i].iOrder > iErrorOrder)
                    break;
            }

            lZoomMessages.Insert(i, zoomMessage);
        }

        /// <summary>
        /// Converts the text to CRLF line breaks in place through the ref parameter.
        /// </summary>
        public static void FormatLineFeeds(ref string sText)
        {
            // Text that already has "\r\n" turns into "\r\r\n" here. The next step collapses that
            // back, so "a\r\nb\nc" becomes "a\r\r\nb\r\nc" and then "a\r\nb\r\nc".
            sText = sText.Replace("\n", "\r\n"); //Ensure all Linux line feeds are converted
            // Replace handles non-overlapping pairs from left to right, so a run of three "\r"
            // becomes two rather than one.
            sText = sText.Replace("\r\r", "\r"); //And ensure there are no double line feeds.
        }

        /// <summary>
        /// Clears the current project and space and sets every index filter to -1, meaning no
        /// selection. It sets the deadline filter to 0 with LessThanOrEquals and the priority
        /// operator to Equals, and empties the three email filters. The status flags and
        /// hide-invisible take the opposite of bOnlineMde: the online default leaves them all
        /// false, and offline sets them all true.
        /// </summary>
        public static void ResetFilters(bool bOnlineMde = true)
        {
            sCurrentProjectGuid = "";
            sCurrentSpace = "";
            bHideInvisibleForAll = !bOnlineMde;
            bShowActive = !bOnlineMde;
            bShowResolved = !bOnlineMde;
            bShowClosed = !bOnlineMde;
            bShowToApprove = !bOnlineMde;
            iFilterAreaIndex = -1;
            iFilterMilestoneIndex = -1;
            iFilterLabelIndex = -1;
            iFilterTypeIndex = -1;
            iFilterCustom1Index = -1;
            iFilterCustom2Index = -1;
            iFilterPriorityIdx = -1;
            filterPriorityOperator = OperatorType.Equals;
            iFilterDeadline = 0;
            filterDeadlineOperator = OperatorType.LessThanOrEquals;
            sFilterAssignedToEmail = "";
            sFilterCreatedByEmail = "";
            sFilterApprovalEmail = "";
            iFilterFavoriteIdx = -1;
        }

        /// <summary>
        /// IDS counts as available only when mWS_Params.IsEnabled is set and the data model reports
        /// the IDS editor feature as active. A disabled service returns false at once, before the
        /// feature lookup.
        /// </summary>
        public static bool IsIDSAvailable()
        {
            bool isAvailable = Globals.mWS_Params.IsEnabled;
            if (!isAvailable)
                return isAvailable;

            try
            {
                var feature = Globals.mDataModel?.GetFeatureById(BC_FeatureId.featureIDSEditor);
                // IsActive() through ?. yields a nullable bool, so a null data model or a missing
                // feature compares as not true and gives false. Any exception from the lookup also
                // ends in false through the catch.
                isAvailable &= (feature?.IsActive() == true);
            }
            catch (Exception)
            {
                isAvailable = false;
            }

            return isAvailable;
        }

        /// <summary>
        /// Opens the new-version dialog with the given caption.
        /// </summary>
        public static void ShowUpdateAvailableMessage(string caption)
        {
            DlgNewVersion dlgVersion = new DlgNewVersion();
            dlgVersion.ShowForm(caption);
        }
        public static Assembly JaltaTraDependencyResolver(object sender, ResolveEventArgs args)
        {
            try
            {
                var assemblyName = args.Name.Split(',').FirstOrDefault();
                var assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + assemblyName + ".dll";
                if (File.Exists(assemblyPath))
                    return Assembly.LoadFrom(assemblyPath);

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static RegistryKey GetJaltaTraSubKey(RegistryKey key1)
        {
            // Picks the key settings are read from. If the JaltaTra key already holds a
            // last-started version, it is used as is. If not, the JaltaTra key is created and the
            // BCF key is read instead, but only when that BCF key holds a version of its own.
            // Otherwise the empty JaltaTra key is used, so every read falls back to its default.
            // As a side effect this also sets sLanguage.
            RegistryKey key2 = key1.OpenSubKey(REG_KEY_JALTATRA, true);

            // Set to true only when the JaltaTra key exists and already holds a last-started
            // version value, which marks it as written by SaveSettings.
            bool bIsVersion711OrLater = false;
            if (key2 != null)
            {
                //If this key is here, the JaltaTra key is valid and no settings should be copied.
                object objVal = key2.GetValue(REG_VALUE_LAST_STARTED_VERSION, null);

                if (objVal != null)
                    bIsVersion711OrLater = true;
            }

            // The JaltaTra key is created here even when reading goes on from BCF. SaveSettings
            // only writes to JaltaTra, so after one save the check above passes and BCF is never
            // read again.
            if (!bIsVersion711OrLater)
            {
                // if there is no JaltaTra Key, we need to read the previous values. Unfortunately
                // since it just re-writes the settings to the JaltaTra key it never deletes the BCF key,
                // but let's just take it from there.
                RegistryKey keyJaltatra = key1.CreateSubKey(REG_KEY_JALTATRA); // this is to create the JaltaTra if it's not already there.

                // This point is reached only when JaltaTra held no last-started version. key2 is
                // reassigned, so from here on it may point at the older key.
                key2 = key1.OpenSubKey(REG_KEY_BCF, true); // and here we get the BCF key.
                // When the BCF key does not exist, the key returned by CreateSubKey is used.
                // Either way the result is an open JaltaTra key, only without stored values.
                if (key2 != null)
                {
                    if (key2.GetValue(REG_VALUE_LAST_STARTED_VERSION, null) == null)
                        key2 = key1.OpenSubKey(REG_KEY_JALTATRA, true); // First time use! Use default values.
                }
                else
                    key2 = keyJaltatra;
            }

            //Read language setting. Get language setting from Registry Key.
            //If it is not found there, it may be a first run, so read out the user language setting
            string sLanguageCode = ReadStringSetting(key2, REG_VALUE26, Localization.GetLanguageCode(""));
            // The stored code is used only if SettingsLanguage accepts it. The read's default is
            // Localization.GetLanguageCode(""), so an absent value goes through the same check
            // and, if rejected, falls to the UI culture below.
            if (SettingsLanguage.IsValidLanguageCode(sLanguageCode))
                sLanguage = sLanguageCode;
            else
            {
                //This is only for the first time.
                string sUserLanguageCode = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                // The two-letter name of the current UI culture, such as "de", is tried next. If
                // it is also rejected, the code Localization gives for "English" is used.
                if (!SettingsLanguage.IsValidLanguageCode(sUserLanguageCode))
                    sUserLanguageCode = Localization.GetLanguageCode("English");

                sLanguage = sUserLanguageCode;
            }

            // In the migration case this is the BCF key, so ReadSettings takes old values from it
            // while SaveSettings later writes only to JaltaTra.
            return key2;
        }

        /// <summary>
        /// Normalises the offline email by trimming it and lower-casing it, so "  ABC " is stored
        /// as "abc". An empty value, or one equal to TEXT_SETTINGS_EMPTY_USERNAME ignoring case, is
        /// replaced by that constant in its own casing. A null email throws on Trim.
        /// </summary>
        public static void CheckDefaultUsername()
        {
            string sEmail = Globals.mWS_Params.User_email_OFFLINE;
            sEmail = sEmail.Trim().ToLower();
            string defaultName = TEXT_SETTINGS_EMPTY_USERNAME;
            string defaultCheck = defaultName.ToLower();
            if (!string.IsNullOrEmpty(sEmail) && sEmail != defaultCheck)
            {
                Globals.mWS_Params.User_email_OFFLINE = sEmail;
            }
            else
            {
                Globals.mWS_Params.User_email_OFFLINE = defaultName;
            }
        }

        /// <summary>
        /// Opens HKCU\Software with write access, creates REG_KEY1 under it if missing, and hands
        /// that key to GetJaltaTraSubKey, which picks the key to read from and sets sLanguage.
        /// Returns null only when REG_KEY1 still cannot be opened after creation. ReadSettings
        /// wraps this call in its catch, so an exception here ends the whole read.
        /// </summary>
        private static RegistryKey GetManagerKey()
        {
            //Backwards compatibility: change from "BCF" to "JaltaTra" registry keys.
            //Let's start at the top from our key.
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software", true);
            RegistryKey key1 = key.OpenSubKey(REG_KEY1, true);
            RegistryKey key2 = null;
            if (key1 == null)
            {
                key.CreateSubKey(REG_KEY1);
                key1 = key.OpenSubKey(REG_KEY1, true);
            }

            if (key1 != null)
            {
                key2 = GetJaltaTraSubKey(key1);
            }

            return key2;
        }

        /// <summary>
        /// Loads every setting into static fields. Each read passes its own default, and several
        /// values are then checked against allowed sets. An exception anywhere goes to
        /// HandleException and stops the read, so fields not yet assigned keep their previous
        /// values. sLanguage is set as a side effect of finding the key.
        /// </summary>
        public static void ReadSettings()
        {
            try
            {
                RegistryKey key2 = GetManagerKey();
                if (key2 != null)
                {
                    // The version is "" when absent, as on a first run.
                    sLastStartedVersion = ReadStringSetting(key2, REG_VALUE_LAST_STARTED_VERSION);

                    // True whenever the stored version, lower-cased, differs from
                    // sStartedVersionExpected, which includes the "" of a first run or a key
                    // migrated from BCF. When true, tile size, tile view, main window width and
                    // the column widths below skip their stored values and take the defaults.
                    bool bInternalUpdateToAddNewColumnDefaults = sLastStartedVersion.ToLower().Equals(sStartedVersionExpected) ? false : true;

                    sViewSetting = ReadStringSetting(key2, REG_VALUE2, "Viewmode for 3D zoom-to");
                    // Only these five view names are kept. Anything else reverts to the same
                    // default text that is used when the value is absent.
                    if (sViewSetting != "Wireframe"
                     && sViewSetting != "Hidden Line"
                     && sViewSetting != "Shaded"
                     && sViewSetting != "Consistent Colors"
                     && sViewSetting != "Realistic")
                        sViewSetting = "Viewmode for 3D zoom-to";

                    sMinimizedState = ReadStringSetting(key2, REG_VALUE3, "0");
                    // Only "1" and "2" are kept. Any other stored string becomes "0".
                    if (sMinimizedState != "1" && sMinimizedState != "2")
                        sMinimizedState = "0";

                    iZoomScreenPosX = ReadIntSetting(key2, REG_VALUE4, 100);
                    iZoomScreenPosY = ReadIntSetting(key2, REG_VALUE5, 100);
                    iZoomScreenSizeX = ReadIntSetting(key2, REG_VALUE6, 300);
                    iZoomScreenSizeY = ReadIntSetting(key2, REG_VALUE7, 300);
                    iMainScreenPosX = ReadIntSetting(key2, REG_VALUE8, -1);
                    iMainScreenPosY = ReadIntSetting(key2, REG_VALUE9, -1);
                    sLinkObjects = ReadStringSetting(key2, REG_VALUE10, COMPONENT_OPTION_VISIBLE);
                    // Booleans are stored as 1 or 0, and only exactly 1 reads as true, so a stored
                    // 2 reads as false.
                    bSaveSelected = ReadIntSetting(key2, REG_VALUE34, 1) == 1;

                    sLastDirectoryUsed = ReadStringSetting(key2, REG_VALUE19, Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                    bClashCreateComments = ReadIntSetting(key2, REG_VALUE20, 1) == 1;
                    bClashCreateViewpoints = ReadIntSetting(key2, REG_VALUE21, 1) == 1;

                    // With the version unchanged, the stored size is read. With any other version,
                    // DEFAULT_TILESIZE is used even if a size is stored.
                    iTileSize = (bInternalUpdateToAddNewColumnDefaults) ? DEFAULT_TILESIZE : ReadIntSetting(key2, REG_VALUE24, DEFAULT_TILESIZE);

                    // After a version change, tile view is forced on without reading the stored
                    // flag.
                    _isTileView = bInternalUpdateToAddNewColumnDefaults || ReadIntSetting(key2, REG_VALUE25, 1) == 1;

                    sFirstName = ReadStringSetting(key2, REG_VALUE28, "");
                    sLastName = ReadStringSetting(key2, REG_VALUE29, "");
                    sRole = ReadStringSetting(key2, REG_VALUE30, "");
                    bSaveCameraAndSectionPlanesOnly = ReadIntSetting(key2, REG_VALUE31, 0) == 1;
                    bSaveSnapshotOnly = ReadIntSetting(key2, REG_VALUE32, 0) == 1;
                    
                    showComponentColor = ReadIntSetting(key2, REG_VALUE_COLOR_ENABLED, 1) == 1;
                    isAutoSyncEnabled = ReadIntSetting(key2, REG_VALUE_AUTO_SYNC_ENABLED, 0) == 1;
                    bAllowStatisticsTracking = ReadIntSetting(key2, REG_VALUE33, 1) == 1;
                    bKeepProjectionMode = ReadIntSetting(key2, REG_VALUE22, 0) == 1;

                    sViewPostFix = ReadStringSetting(key2, REG_VALUE_3DVIEW_POSTFIX, "");

                    // Values outside these four constants become COMPONENT_OPTION_AUTO. An absent
                    // value first defaulted to COMPONENT_OPTION_VISIBLE, so it passes the check
                    // unchanged.
                    if (sLinkObjects != COMPONENT_OPTION_SELECTED
                     && sLinkObjects != COMPONENT_OPTION_NONE
                     && sLinkObjects != COMPONENT_OPTION_VISIBLE
                     && sLinkObjects != COMPONENT_OPTION_HIDDEN)
                        sLinkObjects = COMPONENT_OPTION_AUTO;

                    // The mode starts at SmartZoom and is replaced only when the stored string
                    // parses as a ZoomToMode name. The default passed to the read is that same
                    // name, so an absent value keeps SmartZoom.
                    zoomToMode = ZoomToMode.SmartZoom;
                    ZoomToMode tempZoomTo;
                    string readZoomToMode = ReadStringSetting(key2, REG_VALUE_ZOOM_TO_MODE, zoomToMode.ToString());
                    if (Enum.TryParse(readZoomToMode, out tempZoomTo))
                    {
                        zoomToMode = tempZoomTo;
                    }

                    // Same pattern as the zoom mode, with OpenImage as the fallback.
                    viewpointCaptureMode = ViewpointCaptureMode.OpenImage;
                    ViewpointCaptureMode tempViewpointCaptureMode;
                    string readViewpointCaptureMode = ReadStringSetting(key2, REG_VALUE_VPCAPTURE_MODE, viewpointCaptureMode.ToString());
                    if (Enum.TryParse(readViewpointCaptureMode, out tempViewpointCaptureMode))
                    {
                        viewpointCaptureMode = tempViewpointCaptureMode;
                    }

                    // Each MRU list is rebuilt from scratch and stops at the first missing entry.
                    Read_MRUs(key2);
                    Read_MRUs_Project(key2);
                    Read_MRUs_Connect(key2);
                    Globals.mWS_Params.User_email = ReadStringSetting(key2, REG_VALUE12, "");
                    Globals.mWS_Params.User_email_OFFLINE = ReadStringSetting(key2, REG_VALUE23, "");
                    Globals.mWS_Params.RefreshToken = ReadStringSetting(key2, REG_VALUE013, "");
                    Globals.mWS_Params.WS_URL = ReadStringSetting(key2, REG_VALUE14, "");
                    //This ws_params is not up to date. We use it to see if we should check for updates and refresh registries, but the actual stuff is saved in 
                    //BCF_Form.
                    sProxyServer = ReadStringSetting(key2, REG_VALUE_PROXY_SERVER, "");
                    // An absent proxy port defaults to 8080.
                    iProxyPort = ReadIntSetting(key2, REG_VALUE_PROXY_PORT, 8080);
                    sProxyName = ReadStringSetting(key2, REG_VALUE_PROXY_NAME, "");
                    // The stored string goes through Encryption_Simple.Decrypt, matching the
                    // Encrypt call in SaveSettings. An absent value passes "" to Decrypt.
                    sProxyPass = Encryption_Simple.Decrypt(ReadStringSetting(key2, REG_VALUE_PROXY_PASS, ""));

                    // The value -999 marks a flag that was never stored, which keeps it apart from
                    // a stored 0. In that case the proxy counts as enabled only when a non-blank
                    // server is stored, so a server of "  " gives false.
                    int iProxyEnabledSetting = ReadIntSetting(key2, REG_VALUE_PROXY_ENABLED, -999);
                    if (iProxyEnabledSetting != -999)
                        bProxyEnabled = (iProxyEnabledSetting == 1);
                    else
                        bProxyEnabled = !string.IsNullOrEmpty(sProxyServer.Trim());

                    // Only the width is reset on a version change; the height is always read from
                    // the registry.
                    iMainWindowWidth = (bInternalUpdateToAddNewColumnDefaults) ? DEFAULT_MAIN_WINDOW_WIDTH : ReadIntSetting(key2, REG_VALUE_WINDOW_WIDTH, DEFAULT_MAIN_WINDOW_WIDTH);
                    iMainWindowHeight = ReadIntSetting(key2, REG_VALUE_WINDOW_HEIGHT, DEFAULT_MAIN_WINDOW_HEIGHT);

                    // Issue-grid column widths are reset to their defaults on a version change and
                    // read from the registry otherwise.
                    iDgvIssues_HeaderWidth_IssueIndex = (bInternalUpdateToAddNewColumnDefaults) ? DEFAULT_HEADERWIDTH_ISSUEINDEX : ReadIntSetting(key2, REG_VALUE_HEADERWIDTH_ISSUEINDEX, DEFAULT_HEADERWIDTH_ISSUEINDEX);
                    iDgvIssues_HeaderWidth_Date = (bInternalUpdateToAddNewColumnDefaults) ? DEFAULT_HEADERWIDTH_DATE : ReadIntSetting(key2, REG_VALUE_HEADERWIDTH_DATE, DEFAULT_HEADERWIDTH_DATE);
                    iDgvIssues_HeaderWidth_Title = (bInternalUpdateToAddNewColumnDefaults) ? DEFAULT_HEADERWIDTH_TITLE : ReadIntSetting(key2, REG_VALUE_HEADERWIDTH_TITLE, DEFAULT_HEADERWIDTH_TITLE);
                    iDgvIssues_HeaderWidth_Assigned = (bInternalUpdateToAddNewColumnDefaults) ? DEFAULT_HEADERWIDTH_ASSIGNED : ReadIntSetting(key2, REG_VALUE_HEADERWIDTH_ASSIGNED, DEFAULT_HEADERWIDTH_ASSIGNED);
                    iDgvIssues_HeaderWidth_Status = (bInternalUpdateToAddNewColumnDefaults) ? DEFAULT_HEADERWIDTH_STATUS : ReadIntSetting(key2, REG_VALUE_HEADERWIDTH_STATUS, DEFAULT_HEADERWIDTH_STATUS);
                    iDgvIssues_HeaderWidth_Favorites = (bInternalUpdateToAddNewColumnDefaults) ? DEFAULT_HEADERWIDTH_FAVORITES : ReadIntSetting(key2, REG_VALUE_HEADERWIDTH_FAVORITES, DEFAULT_HEADERWIDTH_FAVORITES);
                    iDgvIssues_HeaderWidth_ToPublish = (bInternalUpdateToAddNewColumnDefaults) ? DEFAULT_HEADERWIDTH_TOPUBLISH : ReadIntSetting(key2, REG_VALUE_HEADERWIDTH_TOPUBLISH, DEFAULT_HEADERWIDTH_TOPUBLISH);
                    iDgvIssues_HeaderWidth_Author = (bInternalUpdateToAddNewColumnDefaults) ? DEFAULT_HEADERWIDTH_AUTHOR : ReadIntSetting(key2, REG_VALUE_HEADERWIDTH_AUTHOR, DEFAULT_HEADERWIDTH_TOPUBLISH);

                    // Comment-grid column widths follow the same rule as the issue grid.
                    iComments_HeaderWidth_CommentDate = (bInternalUpdateToAddNewColumnDefaults) ? DEFAULT_HEADERWIDTH_COMMENTDATE : ReadIntSetting(key2, REG_VALUE_HEADERWIDTH_COMMENT_DATE, DEFAULT_HEADERWIDTH_COMMENTDATE);
                    iComments_HeaderWidth_CommentText = (bInternalUpdateToAddNewColumnDefaults) ? DEFAULT_HEADERWIDTH_COMMENTTEXT : ReadIntSetting(key2, REG_VALUE_HEADERWIDTH_COMMENT_TEXT, DEFAULT_HEADERWIDTH_COMMENTTEXT);
                    iComments_HeaderWidth_CommentAuthor = (bInternalUpdateToAddNewColumnDefaults) ? DEFAULT_HEADERWIDTH_COMMENTAUTHOR : ReadIntSetting(key2, REG_VALUE_HEADERWIDTH_COMMENT_AUTHOR, DEFAULT_HEADERWIDTH_COMMENTAUTHOR);
                }
            }
            catch (Exception ex)
            {
                // Reached for any failure, including a missing key or a bad stored value surfacing
                // here. Reading stops at that point.
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns sDefault when the value is absent, and otherwise the stored object's ToString().
        /// A DWORD 5 therefore reads as "5", while a multi-string value gives its array type name.
        /// </summary>
        private static string ReadStringSetting(RegistryKey key2, string Key, string sDefault = "")
        {
            string sValue = sDefault;
            object objVal = key2.GetValue(Key, null);
            if (objVal != null)
            {
                try
                {
                    sValue = objVal.ToString();
                }
                catch (Exception ex)
                {
                    HandleException(ex);
                }
            }

            return sValue;
        }

        /// <summary>
        /// The cast succeeds only for a boxed int, which is what a DWORD value comes back as. A
        /// string or QWORD value throws InvalidCastException, which goes to HandleException, and
        /// the default is returned.
        /// </summary>
        private static int ReadIntSetting(RegistryKey key2, string Key, int iDefault = 0)
        {
            int iValue = iDefault;
            object objVal = key2.GetValue(Key, null);
            if (objVal != null)
            {
                try
                {
                    iValue = (int)objVal;
                }
                catch (Exception ex)
                {
                    HandleException(ex);
                }
            }

            return iValue;
        }

        /// <summary>
        /// Reads values named prefix plus "MRU1", "MRU2" and so on, up to MAX_MRU. It stops at the
        /// first absent or empty value, so a gap hides every later entry. The list is cleared
        /// first, so repeated calls do not duplicate entries.
        /// </summary>
        private static void Read_MRUs(RegistryKey key2)
        {
            MRUs.Clear();
            bool bFound = true;

            for (int i = 0; i < MAX_MRU && bFound; i++)
            {
                string s = ReadStringSetting(key2, sApplicationPrefixSettings + "MRU" + (i + 1).ToString());
                bFound = (s != "");
                if (bFound) MRUs.Add(s);
            }
        }

        /// <summary>
        /// Same stop-at-first-empty scan as Read_MRUs. Only sService is filled, and the other
        /// MRU_Connect fields keep their default values.
        /// </summary>
        private static void Read_MRUs_Connect(RegistryKey key2)
        {
            MRUs_Connect.Clear();
            bool bFound = true;

            for (int i = 0; i < MAX_MRU_CONNECT && bFound; i++)
            {
                string s = ReadStringSetting(key2, sApplicationPrefixSettings + "MRU_SERVICE" + (i + 1).ToString());
                bFound = (s != "");
                if (bFound)
                {
                    MRU_Connect mruconnect = default(MRU_Connect);
                    mruconnect.sService = s;

                    MRUs_Connect.Add(mruconnect);
                }
            }
        }

        /// <summary>
        /// Whether entry i exists depends only on its PROJECT_SERVICE value; the remaining values
        /// for that index are read with fallbacks. Missing flags give false, missing filter indexes
        /// give -1, and missing text gives "", so a partly written entry still loads.
        /// </summary>
        private static void Read_MRUs_Project(RegistryKey key2)
        {
            MRUs_Project.Clear();
            bool bFound = true;

            for (int i = 0; i < MAX_MRU_PROJECT && bFound; i++)
            {
                string s = ReadStringSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_SERVICE" + (i + 1).ToString());
                bFound = (s != "");
                if (bFound)
                {
                    ProjectInfo pi = default(ProjectInfo);
                    pi.sService = s;
                    
                    s = ReadStringSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_USERNAME" + (i + 1).ToString());
                    pi.sUsername = s;
                    
                    s = ReadStringSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_REFRESHTOKEN" + (i + 1).ToString());
                    pi.sRefreshToken = s;

                    s = ReadStringSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_PROJECTNAME" + (i + 1).ToString());
                    pi.sProjectName = s;
                    
                    s = ReadStringSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_PROJECTGUID" + (i + 1).ToString());
                    pi.sProjectGuid = s;

                    int iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_SHOW_ACTIVE" + (i + 1).ToString(), 0);
                    pi.bShowActive = iVal == 1;
                    
                    iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_SHOW_RESOLVED" + (i + 1).ToString(), 0);
                    pi.bShowResolved = iVal == 1;
                    
                    iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_SHOW_CLOSED" + (i + 1).ToString(), 0);
                    pi.bShowClosed = iVal == 1;

                    iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_SHOW_TO_APPROVE" + (i + 1).ToString(), 0);
                    pi.bShowToApprove = iVal == 1;

                    iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_HIDE_INVISIBLE_FOR_ALL" + (i + 1).ToString(), 0);
                    pi.bHideInvisibleForAll = iVal == 1;
                    
                    iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_AREA_INDEX" + (i + 1).ToString(), -1);
                    pi.iAreaFilterIndex = iVal;

                    iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_MILESTONE_INDEX" + (i + 1).ToString(), -1);
                    pi.iMilestoneFilterIndex = iVal;

                    iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_LABEL_INDEX" + (i + 1).ToString(), -1);
                    pi.iLabelFilterIndex = iVal;
                    
                    iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_TYPE_INDEX" + (i + 1).ToString(), -1);
                    pi.iTypeFilterIndex = iVal;

                    iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_CUSTOM1_INDEX" + (i + 1).ToString(), -1);
                    pi.iCustom1FilterIndex = iVal;

                    iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_CUSTOM2_INDEX" + (i + 1).ToString(), -1);
                    pi.iCustom2FilterIndex = iVal;

                    s = ReadStringSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_ASSIGNED_TO" + (i + 1).ToString(), "");
                    pi.sAssignedToFilterEmail = s;
                    
                    s = ReadStringSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_CREATED_BY" + (i + 1).ToString(), "");
                    pi.sCreatedByFilterEmail = s;

                    s = ReadStringSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_APPROVAL" + (i + 1).ToString(), "");
                    pi.sApprovalFilterEmail = s;

                    iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_PRIORITY_INDEX" + (i + 1).ToString(), -1);
                    pi.iPriorityFilterIdx = iVal;

                    s = ReadStringSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_PRIORITY_OPERATOR" + (i + 1).ToString(), "");
                    OperatorType tempDLOp;
                    // An unparsable or absent operator falls back to Equals, the same value
                    // ResetFilters uses.
                    pi.priorityFilterOperator = Enum.TryParse(s, out tempDLOp) ? tempDLOp : OperatorType.Equals;

                    iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_FAVORITE_INDEX" + (i + 1).ToString(), -1);
                    // Only 0, 1 and 2 are kept, so a stored 3 or 7 becomes -1, the same as an
                    // absent value.
                    if (iVal != 0 && iVal != 1 && iVal != 2)
                        iVal = -1;
                    pi.iFilterFavoriteIdx = iVal;

                    iVal = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_DEADLINE" + (i + 1).ToString(), 0);
                    // The sign is dropped, so a stored -7 becomes 7.
                    pi.iDeadlineFilter = Math.Abs(iVal);

                    s = ReadStringSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_DEADLINE_OPERATOR" + (i + 1).ToString(), "");
                    OperatorType tempOp;
                    // An unparsable or absent operator falls back to LessThanOrEquals, the same
                    // value ResetFilters uses.
                    pi.deadlineFilterOperator = Enum.TryParse(s, out tempOp) ? tempOp : OperatorType.LessThanOrEquals;

                    s = ReadStringSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_SESSION_ID" + (i + 1).ToString(), "");
                    pi.sSessionId = s;

                    // Any positive value counts as true here, unlike the other flags, which need
                    // exactly 1.
                    pi.bIsBcfApiService = ReadIntSetting(key2, sApplicationPrefixSettings + "MRU_PROJECT_IS_BCFAPISERVICE" + (i + 1).ToString(), 0) > 0;

                    // Entries are added in index order, so position 0 holds entry 1.
                    MRUs_Project.Add(pi);
                }
            }
        }

        /// <summary>
        /// Writes every setting to the JaltaTra key, never to BCF. CreateSubKey leaves an existing
        /// key as it is, so it is safe to call on every save. Booleans are written as 1 or 0 and
        /// ints as DWORD values. Any exception goes to HandleException, and values written before
        /// the failure stay in the registry.
        /// </summary>
        public static void SaveSettings()
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software", true); //If we don't specify "true", we can't create keys..
                key.CreateSubKey(REG_KEY1);
                RegistryKey key1 = key.OpenSubKey(REG_KEY1, true);
                key1.CreateSubKey(REG_KEY_JALTATRA);
                RegistryKey key2 = key1.OpenSubKey(REG_KEY_JALTATRA, true);
                
                // Writing the expected version makes the next ReadSettings see no version change
                // and read the stored widths. It also marks JaltaTra as current for
                // GetJaltaTraSubKey.
                key2.SetValue(REG_VALUE_LAST_STARTED_VERSION, sStartedVersionExpected);
                key2.SetValue(REG_VALUE2, sViewSetting);
                key2.SetValue(REG_VALUE3, sMinimizedState);
                key2.SetValue(REG_VALUE4, iZoomScreenPosX);
                key2.SetValue(REG_VALUE5, iZoomScreenPosY);
                key2.SetValue(REG_VALUE6, iZoomScreenSizeX);
                key2.SetValue(REG_VALUE7, iZoomScreenSizeY);
                key2.SetValue(REG_VALUE8, iMainScreenPosX);
                key2.SetValue(REG_VALUE9, iMainScreenPosY);
                key2.SetValue(REG_VALUE10, sLinkObjects);
                key2.SetValue(REG_VALUE12, Globals.mWS_Params.User_email);
                key2.SetValue(REG_VALUE23, Globals.mWS_Params.User_email_OFFLINE);
                key2.SetValue(REG_VALUE013, Globals.mWS_Params.RefreshToken);
                key2.SetValue(REG_VALUE14, Globals.mWS_Params.WS_URL);
                key2.SetValue(REG_VALUE19, sLastDirectoryUsed);
                key2.SetValue(REG_VALUE20, (bClashCreateComments) ? 1 : 0);
                key2.SetValue(REG_VALUE21, (bClashCreateViewpoints) ? 1 : 0);
                key2.SetValue(REG_VALUE24, iTileSize);
                key2.SetValue(REG_VALUE25, (_isTileView) ? 1 : 0);
                // Read back by GetJaltaTraSubKey rather than by ReadSettings.
                key2.SetValue(REG_VALUE26, sLanguage);
                key2.SetValue(REG_VALUE28, sFirstName);
                key2.SetValue(REG_VALUE29, sLastName);
                key2.SetValue(REG_VALUE30, sRole);
                key2.SetValue(REG_VALUE31, (bSaveCameraAndSectionPlanesOnly) ? 1 : 0);
                key2.SetValue(REG_VALUE32, (bSaveSnapshotOnly) ? 1 : 0);
                key2.SetValue(REG_VALUE34, (bSaveSelected) ? 1 : 0);

                key2.SetValue(REG_VALUE_COLOR_ENABLED, (showComponentColor) ? 1 : 0);
                key2.SetValue(REG_VALUE_AUTO_SYNC_ENABLED, (isAutoSyncEnabled) ? 1 : 0);

                key2.SetValue(REG_VALUE33, (bAllowStatisticsTracking) ? 1 : 0);
                key2.SetValue(REG_VALUE22, (bKeepProjectionMode) ? 1 : 0);
                key2.SetValue(REG_VALUE_3DVIEW_POSTFIX, sViewPostFix);

                key2.SetValue(REG_VALUE_PROXY_SERVER, sProxyServer);
                key2.SetValue(REG_VALUE_PROXY_PORT, iProxyPort);
                key2.SetValue(REG_VALUE_PROXY_NAME, sProxyName);
                // Stored as the output of Encrypt, which ReadSettings reverses with Decrypt.
                key2.SetValue(REG_VALUE_PROXY_PASS, Encryption_Simple.Encrypt(sProxyPass));
                key2.SetValue(REG_VALUE_PROXY_ENABLED, (bProxyEnabled) ? 1 : 0);

                key2.SetValue(REG_VALUE_WINDOW_WIDTH, iMainWindowWidth);
                key2.SetValue(REG_VALUE_WINDOW_HEIGHT, iMainWindowHeight);

                key2.SetValue(REG_VALUE_HEADERWIDTH_ISSUEINDEX, iDgvIssues_HeaderWidth_IssueIndex);
                key2.SetValue(REG_VALUE_HEADERWIDTH_DATE, iDgvIssues_HeaderWidth_Date);
                key2.SetValue(REG_VALUE_HEADERWIDTH_TITLE, iDgvIssues_HeaderWidth_Title);
                key2.SetValue(REG_VALUE_HEADERWIDTH_STATUS, iDgvIssues_HeaderWidth_Status);
                key2.SetValue(REG_VALUE_HEADERWIDTH_ASSIGNED, iDgvIssues_HeaderWidth_Assigned);
                key2.SetValue(REG_VALUE_HEADERWIDTH_FAVORITES, iDgvIssues_HeaderWidth_Favorites);
                key2.SetValue(REG_VALUE_HEADERWIDTH_TOPUBLISH, iDgvIssues_HeaderWidth_ToPublish);
                key2.SetValue(REG_VALUE_HEADERWIDTH_AUTHOR, iDgvIssues_HeaderWidth_Author);

                key2.SetValue(REG_VALUE_HEADERWIDTH_COMMENT_DATE, iComments_HeaderWidth_CommentDate);
                key2.SetValue(REG_VALUE_HEADERWIDTH_COMMENT_TEXT, iComments_HeaderWidth_CommentText);
                key2.SetValue(REG_VALUE_HEADERWIDTH_COMMENT_AUTHOR, iComments_HeaderWidth_CommentAuthor);                
                // Enums are stored by name, which is the form Enum.TryParse reads back.
                key2.SetValue(REG_VALUE_ZOOM_TO_MODE, zoomToMode.ToString());
                key2.SetValue(REG_VALUE_VPCAPTURE_MODE, viewpointCaptureMode.ToString());

                Write_MRUs(key2);
                Write_MRUs_Connect(key2);
                Write_MRUs_Project(key2);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Deletes every slot from 1 to MAX_MRU first, with no error for slots that do not exist,
        /// and then writes the current list from index 1. A shorter list therefore leaves no old
        /// entries behind. Entries beyond MAX_MRU are written but not read back by Read_MRUs.
        /// </summary>
        private static void Write_MRUs(RegistryKey key)
        {
            for (int i = 0; i < MAX_MRU; i++)
                key.DeleteValue(sApplicationPrefixSettings + "MRU" + (i + 1).ToString(), false);

            for (int i = 0; i < MRUs.Count; i++)
                key.SetValue(sApplicationPrefixSettings + "MRU" + (i + 1).ToString(), MRUs[i]);
        }

        /// <summary>
        /// Same delete-then-write pattern as Write_MRUs. Only sService is persisted for each
        /// connection, which matches what Read_MRUs_Connect restores.
        /// </summary>
        private static void Write_MRUs_Connect(RegistryKey key)
        {
            for (int i = 0; i < MAX_MRU_CONNECT; i++)
            {
                key.DeleteValue(sApplicationPrefixSettings + "MRU_SERVICE" + (i + 1).ToString(), false);
            }

            for (int i = 0; i < MRUs_Connect.Count; i++)
            {
                key.SetValue(sApplicationPrefixSettings + "MRU_SERVICE" + (i + 1).ToString(), MRUs_Connect[i].sService);
            }
        }
    }
}
