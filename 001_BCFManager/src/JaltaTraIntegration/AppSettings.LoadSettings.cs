/*
 * Restores the application's saved settings from a registry key into static fields of AppSettings.
 * LoadSettings opens the key and reads each value through ReadStringValue or ReadIntValue, which
 * return a caller-given default when the value is missing or unreadable. It then forces enumerated
 * strings into known choices and fills the three recent lists through LoadRecentFiles,
 * LoadRecentConnections and LoadRecentProjects. When the last started version differs from the
 * expected one, layout values are set to their defaults instead of being read. An exception is
 * logged and ends loading, so some fields may be updated while others keep their earlier values.
 */
using System;
using Microsoft.Win32;

namespace JaltaTraIntegration
{

internal partial class AppSettings
{
          [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public static void LoadSettings()
        {
            // One try block wraps the whole load. A failure at any step skips every later read,
            // and the fields already assigned keep their new values.
            try
            {
                // The cast throws if OpenSettingsKey returns something other than a RegistryKey.
                // The catch below logs that case and nothing is loaded.
                RegistryKey rk = (RegistryKey)OpenSettingsKey();

                // With no key, every setting keeps whatever value it held before the call.
                if (rk != null)
                {
                    sLastStartedVersion = ReadStringValue(rk, REG_VALUE_LAST_STARTED_VERSION, "");
                    // resetLayout is true when the version text of the last started version does
                    // not match sStartedVersionExpected. A first run has an empty stored value,
                    // which feeds the same comparison. When it is true, tile size, tile view, main
                    // window width and column widths use their defaults instead of the stored
                    // values.
                    bool resetLayout = !StringsEqual(GetVersionText(sLastStartedVersion), sStartedVersionExpected);


                    // Get main settings
                    sViewSetting = ReadStringValue(rk, REG_VALUE2, "1. Front View");
                    // Only the six listed view names are accepted. Any other stored text, such as
                    // a misspelt or renamed entry, falls back to "1. Front View".
                    if (sViewSetting != "2. Back View" && sViewSetting != "3. Left View" &&
                        sViewSetting != "4. Right View" && sViewSetting != "5. Top View" &&
                        sViewSetting != "6. Bottom View")
                        sViewSetting = "1. Front View";

                    sMinimizedState = ReadStringValue(rk, REG_VALUE3, "2. Normal");
                    // The default "2. Normal" also replaces any unknown text, so only the three
                    // listed states can leave this step.
                    if (sMinimizedState != "1. Minimized" && sMinimizedState != "3. Maximized")
                        sMinimizedState = "2. Normal";

                    iZoomScreenPosX = ReadIntValue(rk, REG_VALUE4, 100);
                    iZoomScreenPosY = ReadIntValue(rk, REG_VALUE5, 100);
                    iZoomScreenSizeX = ReadIntValue(rk, REG_VALUE6, 300);
                    iZoomScreenSizeY = ReadIntValue(rk, REG_VALUE7, 300);
                    iMainScreenPosX = ReadIntValue(rk, REG_VALUE8, -1);
                    iMainScreenPosY = ReadIntValue(rk, REG_VALUE9, -1);
                    sLinkObjects = ReadStringValue(rk, REG_VALUE10, COMPONENT_OPTION_VISIBLE);

                    // Boolean flags are stored as integers and only the value 1 means true. A
                    // stored 2 or -1 reads as false, while a missing value takes the given
                    // default.
                    bSaveSelected = ReadIntValue(rk, REG_VALUE34, 1) == 1;
                    // The fallback directory is the Desktop path from GetSpecialFolderPath. It is
                    // computed on every call, even when a stored value exists.
                    sLastDirectoryUsed = ReadStringValue(rk, REG_VALUE19, (string)GetSpecialFolderPath(Environment.SpecialFolder.Desktop));
                    bClashCreateComments = ReadIntValue(rk, REG_VALUE20, 1) == 1;
                    bClashCreateViewpoints = ReadIntValue(rk, REG_VALUE21, 1) == 1;
                    iTileSize = (resetLayout) ? DEFAULT_TILESIZE : ReadIntValue(rk, REG_VALUE24, DEFAULT_TILESIZE);
                    // A layout reset forces tile view on, whatever the stored flag says.
                    _isTileView = resetLayout ? true : (ReadIntValue(rk, REG_VALUE25, 1) == 1);
                    sFirstName = ReadStringValue(rk, REG_VALUE28, "");
                    sLastName = ReadStringValue(rk, REG_VALUE29, "");
                    sRole = ReadStringValue(rk, REG_VALUE30, "");
                    bSaveCameraAndSectionPlanesOnly = ReadIntValue(rk, REG_VALUE31, 0) == 1;
                    bSaveSnapshotOnly = ReadIntValue(rk, REG_VALUE32, 0) == 1;
                    showComponentColor = ReadIntValue(rk, REG_VALUE_COLOR_ENABLED, 1) == 1;
                    bAllowStatisticsTracking = ReadIntValue(rk, REG_VALUE33, 1) == 1;
                    bKeepProjectionMode = ReadIntValue(rk, REG_VALUE22, 0) == 1;

                    // Only COMPONENT_OPTION_SELECTED and COMPONENT_OPTION_NONE pass this check.
                    // Any other text, including the default passed to the read above, is replaced
                    // with COMPONENT_OPTION_SELECTED.
                    if (sLinkObjects != COMPONENT_OPTION_SELECTED && sLinkObjects != COMPONENT_OPTION_NONE)
                        sLinkObjects = COMPONENT_OPTION_SELECTED;




                    // Restore MRU lists
                    
                    LoadRecentFiles(rk);
                    // Each recent-list loader clears its list first, so calling LoadSettings again
                    // rebuilds the lists rather than appending to them.
                    LoadRecentConnections(rk);
                    LoadRecentProjects(rk);
                    

                    // Get proxy settings
                    mWS_Params.User_email = ReadStringValue(rk, REG_VALUE12, "");
                    mWS_Params.User_email_OFFLINE = ReadStringValue(rk, REG_VALUE23, "");
                    mWS_Params.RefreshToken = ReadStringValue(rk, REG_VALUE013, "");
                    mWS_Params.WS_URL = ReadStringValue(rk, REG_VALUE14, "");
                    sProxyServer = ReadStringValue(rk, REG_VALUE_PROXY_SERVER, "");
                    iProxyPort = ReadIntValue(rk, REG_VALUE_PROXY_PORT, 8080);
                    sProxyName = ReadStringValue(rk, REG_VALUE_PROXY_NAME, "");
                    // The password is read as stored text and passed through DecryptPassword. A
                    // missing value passes an empty string to it.
                    sProxyPass = (string)DecryptPassword(ReadStringValue(rk, REG_VALUE_PROXY_PASS, ""));
                    // -999 acts as a marker meaning no usable integer was read. It is returned
                    // when the value is absent or cannot be unboxed as an int.
                    int tempProxyEnabled = ReadIntValue(rk, REG_VALUE_PROXY_ENABLED, -999);
                    // With an explicit flag, only 1 enables the proxy. Without one, the proxy
                    // counts as enabled when the trimmed server text is non-empty. For example, no
                    // flag with server " host " gives true, and no flag with server "  " gives
                    // false.
                    if (tempProxyEnabled != -999)
                        bProxyEnabled = tempProxyEnabled == 1;
                    else
                        bProxyEnabled = (IsEmptyText(TrimText(sProxyServer)) == false);


                    // main window + DGV size
                    iMainWindowWidth = (resetLayout) ? DEFAULT_MAIN_WINDOW_WIDTH : ReadIntValue(rk, REG_VALUE_WINDOW_WIDTH, DEFAULT_MAIN_WINDOW_WIDTH);
                    // This read is not conditioned on resetLayout, so the stored height is used
                    // even after a version change.
                    iMainWindowHeight = ReadIntValue(rk, REG_VALUE_WINDOW_HEIGHT, DEFAULT_MAIN_WINDOW_HEIGHT);

                    // A layout reset sets all eleven column widths to their defaults at once.
                    // Otherwise each width is read, and a missing value gets its fallback.
                    if (resetLayout)
                    {
                        iDgvIssues_HeaderWidth_IssueIndex = DEFAULT_HEADERWIDTH_ISSUEINDEX;
                        iDgvIssues_HeaderWidth_Date = DEFAULT_HEADERWIDTH_DATE;
                        iDgvIssues_HeaderWidth_Title = DEFAULT_HEADERWIDTH_TITLE;
                        iDgvIssues_HeaderWidth_Assigned = DEFAULT_HEADERWIDTH_ASSIGNED;
                        iDgvIssues_HeaderWidth_Status = DEFAULT_HEADERWIDTH_STATUS;
                        iDgvIssues_HeaderWidth_Favorites = DEFAULT_HEADERWIDTH_FAVORITES;
                        iDgvIssues_HeaderWidth_ToPublish = DEFAULT_HEADERWIDTH_TOPUBLISH;
                        iDgvIssues_HeaderWidth_Author = DEFAULT_HEADERWIDTH_AUTHOR;
                        iComments_HeaderWidth_CommentDate = DEFAULT_HEADERWIDTH_COMMENTDATE;
                        iComments_HeaderWidth_CommentText = DEFAULT_HEADERWIDTH_COMMENTTEXT;
                        iComments_HeaderWidth_CommentAuthor = DEFAULT_HEADERWIDTH_COMMENTAUTHOR;
                    }
                    else
                    {
                        iDgvIssues_HeaderWidth_IssueIndex = ReadIntValue(rk, REG_VALUE_HEADERWIDTH_ISSUEINDEX, DEFAULT_HEADERWIDTH_ISSUEINDEX);
                        iDgvIssues_HeaderWidth_Date = ReadIntValue(rk, REG_VALUE_HEADERWIDTH_DATE, DEFAULT_HEADERWIDTH_DATE);
                        iDgvIssues_HeaderWidth_Title = ReadIntValue(rk, REG_VALUE_HEADERWIDTH_TITLE, DEFAULT_HEADERWIDTH_TITLE);
                        iDgvIssues_HeaderWidth_Assigned = ReadIntValue(rk, REG_VALUE_HEADERWIDTH_ASSIGNED, DEFAULT_HEADERWIDTH_ASSIGNED);
                        iDgvIssues_HeaderWidth_Status = ReadIntValue(rk, REG_VALUE_HEADERWIDTH_STATUS, DEFAULT_HEADERWIDTH_STATUS);
                        iDgvIssues_HeaderWidth_Favorites = ReadIntValue(rk, REG_VALUE_HEADERWIDTH_FAVORITES, DEFAULT_HEADERWIDTH_FAVORITES);
                        iDgvIssues_HeaderWidth_ToPublish = ReadIntValue(rk, REG_VALUE_HEADERWIDTH_TOPUBLISH, DEFAULT_HEADERWIDTH_TOPUBLISH);
                        iDgvIssues_HeaderWidth_Author = ReadIntValue(rk, REG_VALUE_HEADERWIDTH_AUTHOR, DEFAULT_HEADERWIDTH_TOPUBLISH);
                        iComments_HeaderWidth_CommentDate = ReadIntValue(rk, REG_VALUE_HEADERWIDTH_COMMENT_DATE, DEFAULT_HEADERWIDTH_COMMENTDATE);
                        iComments_HeaderWidth_CommentText = ReadIntValue(rk, REG_VALUE_HEADERWIDTH_COMMENT_TEXT, DEFAULT_HEADERWIDTH_COMMENTTEXT);
                        iComments_HeaderWidth_CommentAuthor = ReadIntValue(rk, REG_VALUE_HEADERWIDTH_COMMENT_AUTHOR, DEFAULT_HEADERWIDTH_COMMENTAUTHOR);
                    }


                }
            }
            catch (Exception ex)
            {
                // The exception is only logged and not rethrown, so callers cannot tell whether
                // the load completed.
                LogException(ex);
            }



        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private static string ReadStringValue(Object rk, Object valueName, string defaultValue = "")
        {
            // The default stays in place when GetRegistryValue yields null, which is the fallback
            // passed to it here.
            string result = defaultValue;

            object value = GetRegistryValue(rk, valueName, null);
            if (value != null)
            {
                // Any non-null value is turned into text with ToString. A numeric registry value
                // therefore comes back as its decimal text rather than as the default.
                try { result = value.ToString(); }
                catch (Exception ex) { LogException(ex); }
            }

            return result;
        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private static int ReadIntValue(Object rk, Object valueName, int defaultValue = 0)
        {
            int result = defaultValue;

            object value = GetRegistryValue(rk, valueName, null);
            if (value != null)
            {
                // This is an unboxing cast, so it succeeds only when the stored object is exactly
                // an int. A string "5" or a 64-bit value throws, the exception is logged, and the
                // default is returned.
                try { result = (int)value; }
                catch (Exception ex) { LogException(ex); }
            }

            return result;
        }

        

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private static void LoadRecentFiles(Object rk)
        {
            // Slots are read in order starting at 1, and the loop stops at the first empty or
            // missing slot. If slots 1 and 2 hold text and slot 3 is empty, slot 4 is never read
            // even when it has a value. At most MAX_MRU entries are loaded.
            MRUs.Clear();
            bool hasEntry = true;
            int i;
            string strKey;
            for (i = 0; i < MAX_MRU && hasEntry; i++)
            {
                // The value name is built by ConcatThreeStrings from the settings prefix, a label
                // and the 1-based slot number. Loop index 0 reads slot "1".
                strKey = ReadStringValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "14. Email", (i + 1).ToString()), "");
                hasEntry = strKey != "";
                if (hasEntry)
                    MRUs.Add(strKey);
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private static void LoadRecentConnections(Object rk)
        {
            MRUs_Connect.Clear();
            bool hasEntry = true;
            int i;
            string strKey;

            // This uses the same stop-at-first-gap rule as the recent files, capped at
            // MAX_MRU_CONNECT. Each non-empty slot becomes a ConnectEntry holding only the service
            // text.
            for (i = 0; i < MAX_MRU_CONNECT && hasEntry; i++)
            {
                strKey = ReadStringValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "15. Service", (i + 1).ToString()), "");

                hasEntry = strKey != "";


                if (hasEntry)
                {
                    ConnectEntry sID = new ConnectEntry();
                    sID.sService = strKey;
                    MRUs_Connect.Add(sID);

                }
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private static void LoadRecentProjects(Object rk)
        {
            MRUs_Project.Clear();
            bool hasEntry = true;
            
            int i;
            string strKey;
            int intKey;


            // Only the service value decides whether a project slot exists. The other per-slot
            // values are read only for slots whose service is non-empty, and each takes its own
            // default when missing.
            for (i = 0; i < MAX_MRU_PROJECT && hasEntry; i++)
            {
                strKey = ReadStringValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "23. ServiceProject", (i + 1).ToString()), "");
                
                hasEntry = strKey != "";

                if (hasEntry)
                {
                    ProjectEntry sFavouriteMRU = new ProjectEntry();

                    sFavouriteMRU.sService = strKey;

                    // Some value names take their label from GetLocalizedText. Those names come
                    // from whatever text it returns for the given id, not from a fixed string.
                    strKey = ReadStringValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, GetLocalizedText(51366), (i + 1).ToString()), "");
                    sFavouriteMRU.sUsername = strKey;

                    strKey = ReadStringValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, GetLocalizedText(51410), (i + 1).ToString()), "");
                    sFavouriteMRU.sRefreshToken = strKey;

                    strKey = ReadStringValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "29. ProjectID", (i + 1).ToString()), "");
                    sFavouriteMRU.sProjectGuid = strKey;


                    strKey = ReadStringValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "28. ProjectName", (i + 1).ToString()), "");
                    sFavouriteMRU.sProjectName = strKey;


                    // Filter indexes default to -1 when missing. A stored value is copied without
                    // any range check.
                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "33. MainFilterType", (i + 1).ToString()), -1);
                    sFavouriteMRU.iTypeFilterIndex = intKey;

                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "31. MainFilterDeadline", (i + 1).ToString()), 0);
                    // Any stored integer is cast to DeadlineFilterEnum unchecked, so a number with
                    // no matching member is kept as is. A missing value gives 0.
                    sFavouriteMRU.iDeadlineFilter = (DeadlineFilterEnum)intKey;

                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "34. MainFilterLabelType", (i + 1).ToString()), -1);
                    sFavouriteMRU.iLabelFilterIndex = intKey;

                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "35. MainFilterMilestone", (i + 1).ToString()), -1);
                    sFavouriteMRU.iMilestoneFilterIndex = intKey;

                    strKey = ReadStringValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "36. MainFilterCreatedBy", (i + 1).ToString()), "");
                    sFavouriteMRU.sCreatedByFilterEmail = strKey;

                    strKey = ReadStringValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "37. MainFilterAssignedTo", (i + 1).ToString()), "");
                    sFavouriteMRU.sAssignedToFilterEmail = strKey;


                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "30. MainFilterArea", (i + 1).ToString()), -1);
                    sFavouriteMRU.iAreaFilterIndex = intKey;



                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "40. MainFilterFavorite", (i + 1).ToString()), -1);
                    // Only 0, 1 and 2 are kept. Any other stored number, such as 5, is turned into
                    // -1, the same value a missing entry gets.
                    if (intKey != 0 && intKey != 1 && intKey != 2)
                        intKey = -1;
                    sFavouriteMRU.iFilterFavoriteIdx = intKey;

                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "45. MainFilterCustom1", (i + 1).ToString()), -1);
                    sFavouriteMRU.iCustom1FilterIndex = intKey;


                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "46. MainFilterCustom2", (i + 1).ToString()), -1);
                    sFavouriteMRU.iCustom2FilterIndex = intKey;




                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "38. MainFilterShowActive", (i + 1).ToString()), 0);
                    sFavouriteMRU.bShowActive = intKey == 1;

                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "39. MainFilterShowClosed", (i + 1).ToString()), 0);
                    sFavouriteMRU.bShowClosed = intKey == 1;

                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "41. MainFilterShowResolved", (i + 1).ToString()), 0);
                    sFavouriteMRU.bShowResolved = intKey == 1;

                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "42. MainFilterShowToApprove", (i + 1).ToString()), 0);
                    sFavouriteMRU.bShowToApprove = intKey == 1;

                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "44. MainFilterIssueId", (i + 1).ToString()), -1);
                    // The value read under the "44. MainFilterIssueId" name is stored in
                    // iPriorityFilterIdx.
                    sFavouriteMRU.iPriorityFilterIdx = intKey;


                    intKey = ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "43. MainHideInvisibleIssuesForAll", (i + 1).ToString()), 0);
                    sFavouriteMRU.bHideInvisibleForAll = intKey == 1;

                    strKey = ReadStringValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, GetLocalizedText(52412), (i + 1).ToString()), "");
                    sFavouriteMRU.sSessionId = strKey;

                    // Unlike the other flags, this one is true for any positive stored value, not
                    // just 1. A stored 2 gives true, while 0, a negative number or a missing value
                    // gives false.
                    sFavouriteMRU.bIsBcfApiService = (ReadIntValue(rk, ConcatThreeStrings(sApplicationPrefixSettings, "61. BIMsSubTopic", (i + 1).ToString()), 0) > 0);
                    // The entry is added only after every field is read. An exception partway
                    // through a slot leaves that slot out of MRUs_Project, though earlier slots
                    // stay in it.
                    MRUs_Project.Add(sFavouriteMRU);
                }


            }
        }




    }
}
