/*
 * Reads and prepares application settings: it builds the license activation, decides the user
 * email, picks the UI language from the registry or the current culture, and resets the issue
 * filters. It also provides helpers for path suffixes, text replacement, sorted zoom messages,
 * loading assemblies from beside the application, and running an external process while the caller
 * waits. InitializeActivation fills _activation, activationEmail and bLicenseCheckedAndValid,
 * which IsLicenseValid then reads. GetJaltaTraRegistryKey also sets sLanguage as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using Microsoft.Win32;

namespace JaltaTraIntegration
{
    internal partial class AppSettings
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string EnsureTrailingSlash(object path)
        {
            // Appends the suffix text 15764 only when it is missing, so calling this twice gives
            // the same result as calling it once.
            string text = (string)path;
            if (!EndsWithText(text, GetLocalizedText(15764)))
            {
                text = (string)ConcatStrings(text, GetLocalizedText(15764));
            }
            return text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string TrimTrailingSlash(object path)
        {
            string text = (string)path;
            // When the text ends with text 15764, only its last character is dropped; a value
            // ending in the suffix twice loses just one copy.
            if (EndsWithText(text, GetLocalizedText(15764)))
            {
                text = (string)GetSubstring(text, 0, GetStringLength(text) - 1);
            }
            return text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void RefreshDataModelView(bool bReload, bool bUpdateList, bool bUpdateDetails, bool bUpdateViewer, bool bForceDetails)
        {
            // If no part is requested, all three parts are refreshed. bForceDetails is ORed into
            // the details flag after this, so all false with force true still refreshes every
            // part.
            if (!bUpdateList && !bUpdateDetails && !bUpdateViewer)
            {
                bUpdateList = true;
                bUpdateDetails = true;
                bUpdateViewer = true;
            }
            ConfigureProxy(mDataModel, bReload, bUpdateList, bUpdateDetails | bForceDetails, bUpdateViewer);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void InsertZoomMessageSorted(object message, int order)
        {
            ZoomMessage zoomMessage = default(ZoomMessage);
            zoomMessage.sMessage = (string)message;
            zoomMessage.iOrder = order;
            int index = 0;
            // Assumes lZoomMessages is already ordered by iOrder. The scan stops at the first
            // larger order, so a new entry goes after any equal ones: inserting order 3 into
            // [1,3,3,5] lands at index 3.
            while (index < GetListCount(lZoomMessages) && lZoomMessages[index].iOrder <= order)
            {
                index++;
            }
            lZoomMessages.Insert(index, zoomMessage);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ReplaceEncodedCharacters(ref string text)
        {
            // The replacements run in sequence, so the second one also sees any text produced by
            // the first.
            text = (string)ReplaceText(text, GetLocalizedText(15648), GetLocalizedText(51034));
            text = (string)ReplaceText(text, GetLocalizedText(51042), GetLocalizedText(51050));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ResetFilters(bool bClear = true)
        {
            // The project and space are cleared whatever bClear says. The show flags become false
            // when clearing and true otherwise.
            sCurrentProjectGuid = "";
            sCurrentSpace = "";
            bHideInvisibleForAll = !bClear;
            bShowActive = !bClear;
            bShowResolved = !bClear;
            bShowClosed = !bClear;
            bShowToApprove = !bClear;
            // Every index filter goes back to -1 and the deadline filter goes back to 0.
            iFilterAreaIndex = -1;
            iFilterMilestoneIndex = -1;
            iFilterLabelIndex = -1;
            iFilterTypeIndex = -1;
            iFilterCustom1Index = -1;
            iFilterCustom2Index = -1;
            iFilterPriorityIdx = -1;
            iFilterDeadline = 0;
            sFilterAssignedToEmail = "";
            sFilterCreatedByEmail = "";
            iFilterFavoriteIdx = -1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsLicenseValid()
        {
            // The checks run cheapest first: an activated instance, then the cached flag, and only
            // then the external license checker file.
            if (_activation != null && IsProductActivated(_activation))
            {
                return true;
            }
            bool bOk = bLicenseCheckedAndValid;
            if (bOk)
            {
                return bOk;
            }
            if (!FileExists(sLicenseManagerPath))
            {
                // With no checker file, the user sees a message and the method returns false
                // without reloading languages.
                ShowMessage(PRIVIVEX.Localization.GetText(LICENSE_CHECKER_MISSING_MESSAGE, new object[]
                {
                    FILENAME_LICENSE_CHECKER,
                    GetLocalizedText(10018)
                }), GetLocalizedText(10018), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }
            ReloadLanguages();
            BCFLicenseManager.ProductActivation activation = _activation;
            // This result is returned but not written to bLicenseCheckedAndValid, so a later call
            // runs these checks again.
            bOk = activation != null && IsProductLicensed(activation);
            return bOk;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void InitializeActivation()
        {
            // TLS 1.2 is set for the whole process before the activation object is created below.
            SetSecurityProtocol(SecurityProtocolType.Tls12);
            bool bAlternateServer = GetEnvironmentMode() == 4;
            // Environment mode 4 selects text 51074, and every other mode selects 51066.
            string str = bAlternateServer ? GetLocalizedText(51074) : GetLocalizedText(51066);
            // The first argument joins text 51056, the chosen text, the separator 15764 and
            // sWSToken, in that order.
            BCFLicenseManager.ProductActivation tempActivation = new BCFLicenseManager.ProductActivation((string)ConcatFourStrings(GetLocalizedText(51056), str, GetLocalizedText(15764), sWSToken), ApplicationInfo.VersionInfo.sDisplayVersion, sLanguage);
            _activation = tempActivation;
            string user;
            // An empty activation email falls back to text 31056. The chosen value goes into
            // activationEmail and into both the online and offline user email fields.
            if (IsNullOrEmptyText(GetActivationEmail(tempActivation)))
            {
                user = GetLocalizedText(31056);
            }
            else
            {
                user = (string)GetActivationEmail(tempActivation);
            }
            activationEmail = user;
            mWS_Params.User_email = user;
            mWS_Params.User_email_OFFLINE = user;
            // User settings are applied only after the email is set. The data model is updated
            // only if one already exists.
            ApplyUserSettings();
            if (mDataModel != null)
            {
                UpdateDataModelUser(mDataModel);
            }
            bLicenseCheckedAndValid = IsProductActivated(tempActivation);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Assembly LoadAssemblyByName(object sender, object args)
        {
            Assembly result;
            try
            {
                string name = Enumerable.FirstOrDefault<string>((IEnumerable<string>)SplitText(GetRequestedAssemblyName(args), new char[]
                {
                    ','
                }));
                // The path is the application's directory, then text 13990, the name, and text
                // 51082.
                string text = (string)ConcatFourStrings(GetDirectoryOfPath(GetAssemblyLocation(GetAppAssembly())), GetLocalizedText(13990), name, GetLocalizedText(51082));
                if (FileExists(text))
                {
                    result = (Assembly)LoadAssemblyFromFile(text);
                }
                else
                {
                    result = null;
                }
            }
            catch (Exception ex)
            {
                // Any failure, like a missing file, gives null, so the caller gets no assembly
                // instead of an exception.
                result = null;
            }
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void LaunchProcessAndWait(object fileName, string arguments = "")
        {
            try
            {
                // This blocks the calling thread, checking every 500 ms until the process exits.
                Process process = (Process)StartProcess(fileName, arguments);
                SetCurrentCursor(GetWaitCursor());
                while (!HasProcessExited(process))
                {
                    SleepMilliseconds(500);
                }
            }
            catch (Exception ex)
            {
            }
            // Runs after the try block, so the default cursor comes back even when starting or
            // waiting fails.
            SetCurrentCursor(GetDefaultCursor());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static RegistryKey GetJaltaTraRegistryKey(object rootKey)
        {
            // The JaltaTra key is used as is when it already holds the last-started version.
            RegistryKey registryKey = (RegistryKey)OpenRegistrySubKey(rootKey, REG_KEY_JALTATRA, true);
            bool flag = false;
            if (registryKey != null && GetRegistryValue(registryKey, REG_VALUE_LAST_STARTED_VERSION, null) != null)
            {
                flag = true;
            }
            if (!flag)
            {
                // Otherwise the JaltaTra key is created. The BCF key is used only if it exists and
                // holds that version value. If the BCF key is missing, the new JaltaTra key is
                // used; if it exists without the value, the JaltaTra key is opened again.
                RegistryKey registryKey2 = (RegistryKey)CreateRegistrySubKey(rootKey, REG_KEY_JALTATRA);
                registryKey = (RegistryKey)OpenRegistrySubKey(rootKey, REG_KEY_BCF, true);
                if (registryKey == null)
                {
                    registryKey = registryKey2;
                }
                else if (GetRegistryValue(registryKey, REG_VALUE_LAST_STARTED_VERSION, null) == null)
                {
                    registryKey = (RegistryKey)OpenRegistrySubKey(rootKey, REG_KEY_JALTATRA, true);
                }
            }
            // A stored language is used only if it is available. Otherwise the current culture's
            // name is tried, then text 22158. sLanguage is always set before the key is returned.
            string text = ReadStringValue(registryKey, REG_VALUE26, (string)GetStringValue(""));
            if (IsLanguageAvailable(text))
            {
                sLanguage = text;
            }
            else
            {
                string str = (string)GetCultureName(GetCurrentCulture());
                if (!IsLanguageAvailable(str))
                {
                    str = (string)GetStringValue(GetLocalizedText(22158));
                }
                sLanguage = str;
            }
            return registryKey;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ResolveUserEmail()
        {
            string email = mWS_Params.User_email_OFFLINE;
            // The offline email is trimmed and normalized before it is compared with the
            // normalized empty-user placeholder.
            email = (string)NormalizeText(TrimText(email));
            string emptyUserName = TEXT_SETTINGS_EMPTY_USERNAME;
            string emptyUserNameNormalized = (string)NormalizeText(emptyUserName);
            // A stored value that matches the placeholder counts as empty. It is replaced by
            // activationEmail, or by the raw placeholder when no activation email exists.
            if (!IsNullOrEmptyText(email) && TextsDiffer(email, emptyUserNameNormalized))
            {
                mWS_Params.User_email_OFFLINE = email;
            }
            else if (IsNullOrEmptyText(activationEmail))
            {
                mWS_Params.User_email_OFFLINE = emptyUserName;
            }
            else
            {
                mWS_Params.User_email_OFFLINE = activationEmail;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static RegistryKey OpenUserRegistryKey()
        {
            // Opens text 51094 under the current user's hive for writing, and creates REG_KEY1
            // beneath it if it is missing.
            RegistryKey registryKey = (RegistryKey)OpenRegistrySubKey(Registry.CurrentUser, GetLocalizedText(51094), true);
            RegistryKey registryKey2 = (RegistryKey)OpenRegistrySubKey(registryKey, REG_KEY1, true);
            RegistryKey registryKey3 = null;
            if (registryKey2 == null)
            {
                CreateRegistrySubKey(registryKey, REG_KEY1);
                registryKey2 = (RegistryKey)OpenRegistrySubKey(registryKey, REG_KEY1, true);
            }
            if (registryKey2 != null)
            {
                // Returns null when REG_KEY1 still cannot be opened. Otherwise it returns whatever
                // GetSettingsRegistryKey gives for that key.
                registryKey3 = (RegistryKey)GetSettingsRegistryKey(registryKey2);
            }
            return registryKey3;
        }
    }
}
