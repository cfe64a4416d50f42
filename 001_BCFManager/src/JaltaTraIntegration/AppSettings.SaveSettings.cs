using System;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
namespace JaltaTraIntegration {
  internal partial class AppSettings {
    /// <summary>
    /// Writes the in-memory settings fields to a chain of registry keys under the current user's
    /// hive, then passes the innermost key to the three MRU writers. The whole sequence sits in one
    /// try block, so a failure at any step is logged and every later write is skipped, while values
    /// already written before the failure stay in the registry.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SaveSettings()
    {
try {
 // Keys are held as object and passed back into the helper methods that open, create and write
 // through them.
 object softwareKey;
 object appKey;
 
  // The first level under HKEY_CURRENT_USER is named by GetLocalizedText(51094) and opened
  // writable. REG_KEY1 is then created beneath it before the next line opens it.
  softwareKey = OpenRegistrySubKey(Microsoft.Win32.Registry.CurrentUser, GetLocalizedText(51094), true);   CreateRegistrySubKey(softwareKey, REG_KEY1);   // Save current settings to registry 
 // The same create-then-open pattern one level down gives the nesting softwareKey, then REG_KEY1,
 // then REG_KEY_JALTATRA; every value below goes into that innermost key.
 appKey = OpenRegistrySubKey(softwareKey, REG_KEY1, true);   CreateRegistrySubKey(appKey, REG_KEY_JALTATRA);
 object settingsKey = OpenRegistrySubKey(appKey, REG_KEY_JALTATRA, true);
 
 // Booleans are stored as the integers 1 or 0, so bClashCreateComments set to true is written as
 // 1. The proxy password goes through EncryptText before writing, so REG_VALUE_PROXY_PASS holds
 // EncryptText's output rather than the plain sProxyPass. The account fields are read from
 // mWS_Params at the moment of the call.
 SetRegistryValue(settingsKey,REG_VALUE_LAST_STARTED_VERSION,sStartedVersionExpected);   SetRegistryValue(settingsKey, REG_VALUE2, sViewSetting);   SetRegistryValue(settingsKey, REG_VALUE3, sMinimizedState);   SetRegistryValue(settingsKey, REG_VALUE4, iZoomScreenPosX);   SetRegistryValue(settingsKey, REG_VALUE5, iZoomScreenPosY);   SetRegistryValue(settingsKey, REG_VALUE6, iZoomScreenSizeX);   SetRegistryValue(settingsKey, REG_VALUE7, iZoomScreenSizeY);   SetRegistryValue(settingsKey, REG_VALUE8, iMainScreenPosX);   SetRegistryValue(settingsKey, REG_VALUE9, iMainScreenPosY);   SetRegistryValue(settingsKey, REG_VALUE10, sLinkObjects);   SetRegistryValue(settingsKey, REG_VALUE12, mWS_Params.User_email);   SetRegistryValue(settingsKey, REG_VALUE23, mWS_Params.User_email_OFFLINE);   SetRegistryValue(settingsKey, REG_VALUE013, mWS_Params.RefreshToken);   SetRegistryValue(settingsKey, REG_VALUE14, mWS_Params.WS_URL);   SetRegistryValue(settingsKey, REG_VALUE19, sLastDirectoryUsed);   SetRegistryValue(settingsKey, REG_VALUE20, bClashCreateComments ? 1 : 0);   SetRegistryValue(settingsKey, REG_VALUE21, bClashCreateViewpoints ? 1 : 0);   SetRegistryValue(settingsKey, REG_VALUE24, iTileSize);   SetRegistryValue(settingsKey, REG_VALUE25, _isTileView ? 1 : 0);   SetRegistryValue(settingsKey, REG_VALUE26, sLanguage);   SetRegistryValue(settingsKey, REG_VALUE28, sFirstName);   SetRegistryValue(settingsKey, REG_VALUE29, sLastName);   SetRegistryValue(settingsKey, REG_VALUE30, sRole);   SetRegistryValue(settingsKey, REG_VALUE31, bSaveCameraAndSectionPlanesOnly ? 1 : 0);   SetRegistryValue(settingsKey, REG_VALUE32, bSaveSnapshotOnly ? 1 : 0);   SetRegistryValue(settingsKey, REG_VALUE34, bSaveSelected ? 1 : 0);   SetRegistryValue(settingsKey, REG_VALUE_COLOR_ENABLED, showComponentColor ? 1 : 0);   SetRegistryValue(settingsKey, REG_VALUE33, bAllowStatisticsTracking ? 1 : 0);   SetRegistryValue(settingsKey, REG_VALUE22, bKeepProjectionMode ? 1 : 0);   SetRegistryValue(settingsKey, REG_VALUE_PROXY_SERVER, sProxyServer);   SetRegistryValue(settingsKey, REG_VALUE_PROXY_PORT, iProxyPort);   SetRegistryValue(settingsKey, REG_VALUE_PROXY_NAME, sProxyName);   SetRegistryValue(settingsKey, REG_VALUE_PROXY_PASS, EncryptText(sProxyPass));   SetRegistryValue(settingsKey, REG_VALUE_PROXY_ENABLED, bProxyEnabled ? 1 : 0); 
 
  // The main window size is stored under its own names, apart from the iMainScreenPosX/Y position
  // pair written above.
  SetRegistryValue(settingsKey, REG_VALUE_WINDOW_WIDTH, iMainWindowWidth); 
  SetRegistryValue(settingsKey, REG_VALUE_WINDOW_HEIGHT, iMainWindowHeight); 
 
  // Issue-grid column widths, one value per column, each written as the integer its field holds at
  // the time of the call.
  SetRegistryValue(settingsKey, REG_VALUE_HEADERWIDTH_ISSUEINDEX, iDgvIssues_HeaderWidth_IssueIndex); 
  SetRegistryValue(settingsKey, REG_VALUE_HEADERWIDTH_DATE, iDgvIssues_HeaderWidth_Date); 
  SetRegistryValue(settingsKey, REG_VALUE_HEADERWIDTH_TITLE, iDgvIssues_HeaderWidth_Title); 
  SetRegistryValue(settingsKey, REG_VALUE_HEADERWIDTH_STATUS, iDgvIssues_HeaderWidth_Status); 
  SetRegistryValue(settingsKey, REG_VALUE_HEADERWIDTH_ASSIGNED, iDgvIssues_HeaderWidth_Assigned); 
  SetRegistryValue(settingsKey, REG_VALUE_HEADERWIDTH_FAVORITES, iDgvIssues_HeaderWidth_Favorites); 
  SetRegistryValue(settingsKey, REG_VALUE_HEADERWIDTH_TOPUBLISH, iDgvIssues_HeaderWidth_ToPublish); 
  SetRegistryValue(settingsKey, REG_VALUE_HEADERWIDTH_AUTHOR, iDgvIssues_HeaderWidth_Author); 
 
  // Comment-list column widths use their own value names, so they don't collide with the
  // issue-grid widths.
  SetRegistryValue(settingsKey, REG_VALUE_HEADERWIDTH_COMMENT_DATE, iComments_HeaderWidth_CommentDate); 
  SetRegistryValue(settingsKey, REG_VALUE_HEADERWIDTH_COMMENT_TEXT, iComments_HeaderWidth_CommentText); 
  SetRegistryValue(settingsKey, REG_VALUE_HEADERWIDTH_COMMENT_AUTHOR, iComments_HeaderWidth_CommentAuthor); 
 
 // All three MRU writers receive the same innermost settings key, and they run only after every
 // scalar setting has been written. An exception from any of them is caught by the handler below.
 WriteMruList(settingsKey);   WriteMruConnections(settingsKey);   WriteMruProjects(settingsKey); } catch ( Exception ex) 
{
 // The exception is logged and not rethrown. A caller of SaveSettings therefore gets no signal
 // that saving stopped part way.
 LogException(ex);
} } 
    /// <summary>
    /// Rewrites the MRU list as numbered values. Each name is built from
    /// sApplicationPrefixSettings, the text for 51288 and a one-based slot number.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SaveMruList(object key )
    {
 int i = 0;
 
 // Every slot up to MAX_MRU is deleted first, so a list that has shrunk leaves no stale entries.
 // For example, with five entries saved earlier and three now, slots 4 and 5 are removed and only
 // 1 to 3 are written back.
 for ( i = 0; i < MAX_MRU ; i++ )
 {
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51288), (i + 1).ToString()),false); 
 }  // Clean all MRUs 
 
 // Slot p+1 holds MRUs[p], so the first entry is stored under the name ending in "1". The number
 // of entries written is whatever GetMruCount returns for MRUs, not MAX_MRU.
 for ( int p = 0; p < GetMruCount(MRUs); p++ )
 {
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51288), (p + 1).ToString()),MRUs[p]);
 } }
    /// <summary>
    /// Uses the same delete-then-write scheme as SaveMruList, but over MAX_MRU_CONNECT slots. Only
    /// the sService string of each MRUs_Connect entry is stored.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SaveMruConnections(object key )
    {
 int i = 0;
 
 for ( i = 0; i < MAX_MRU_CONNECT ; i++ )
 {
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51298), (i + 1).ToString()),false); 
 }  // Clean all MRUs 
 
 // Slot numbering is one-based here as well, so MRUs_Connect[2] goes to the name ending in "3".
 for ( int p = 0; p < GetConnectCount(MRUs_Connect); p++ )
 {
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51298), (p + 1).ToString()),MRUs_Connect[p].sService);
 }  // Fill MRU list 
 }
    /// <summary>
    /// Stores each recent project as a group of values that share one slot number, one value per
    /// field of its MRUs_Project entry. A single project is therefore spread over many value names
    /// rather than held in one value.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SaveMruProjects(object key )
    {
 int i = 0;
 
 
 // For each of MAX_MRU_PROJECT slots, a set of field names is deleted. This removes fields left by
 // projects that are no longer in the list before the current list is written.
 for ( i = 0; i < MAX_MRU_PROJECT ; i++ )
 {
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51324), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51366), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51410), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51462), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51512), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51562), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52208), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51612), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51666), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51716), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51774), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51846), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51894), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51952), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52002), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52050), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52104), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52158), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52256), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52312), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52368), (i + 1).ToString()),false); 
 DeleteRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52412), (i + 1).ToString()),false); 
 }  // Clean all MRUs 
 
 
 // Entry p's fields are written under suffix p+1, so reading one project back means gathering the
 // names that end in the same number. The count comes from GetProjectCount for MRUs_Project.
 for ( int p = 0; p < GetProjectCount(MRUs_Project); p++ )
 {
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51324), (p + 1).ToString()),MRUs_Project[p].sService);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51366), (p + 1).ToString()),MRUs_Project[p].sUsername);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52208), (p + 1).ToString()),MRUs_Project[p].sCreatedByFilterEmail);
 // The filter flags are stored as 1 or 0, like the booleans in SaveSettings.
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51612), (p + 1).ToString()),MRUs_Project[p].bShowResolved ? 1 : 0);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51666), (p + 1).ToString()),MRUs_Project[p].bShowClosed ? 1 : 0);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51716), (p + 1).ToString()),MRUs_Project[p].bShowToApprove ? 1 : 0);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51562), (p + 1).ToString()),MRUs_Project[p].bShowActive ? 1 : 0);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51774), (p + 1).ToString()),MRUs_Project[p].bHideInvisibleForAll ? 1 : 0);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51846), (p + 1).ToString()),MRUs_Project[p].iAreaFilterIndex);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51894), (p + 1).ToString()),MRUs_Project[p].iMilestoneFilterIndex);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51952), (p + 1).ToString()),MRUs_Project[p].iLabelFilterIndex);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52002), (p + 1).ToString()),MRUs_Project[p].iTypeFilterIndex);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52050), (p + 1).ToString()),MRUs_Project[p].iCustom1FilterIndex);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52104), (p + 1).ToString()),MRUs_Project[p].iCustom2FilterIndex);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52158), (p + 1).ToString()),MRUs_Project[p].sAssignedToFilterEmail);

 // Each project entry keeps its own sRefreshToken and sSessionId, separate from the RefreshToken
 // that SaveSettings writes from mWS_Params.
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51410), (p + 1).ToString()),MRUs_Project[p].sRefreshToken);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52256), (p + 1).ToString()),MRUs_Project[p].iPriorityFilterIdx);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52312), (p + 1).ToString()),MRUs_Project[p].iFilterFavoriteIdx);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52368), (p + 1).ToString()),MRUs_Project[p].iDeadlineFilter);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52412), (p + 1).ToString()),MRUs_Project[p].sSessionId);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51512), (p + 1).ToString()),MRUs_Project[p].sProjectGuid);
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(51462), (p + 1).ToString()),MRUs_Project[p].sProjectName);
 // bIsBcfApiService is also written as 1 or 0, under the name built from the text for 52460.
 SetRegistryValue(key,ConcatThreeStrings(sApplicationPrefixSettings,GetLocalizedText(52460), (p + 1).ToString()),MRUs_Project[p].bIsBcfApiService ? 1 : 0);
 } } 
  } }
