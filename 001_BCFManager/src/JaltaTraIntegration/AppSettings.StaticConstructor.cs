/*
 * Gives the static fields of AppSettings their starting values in a single static constructor,
 * which the runtime runs once before any static member of the class is first used. Most string
 * fields come from GetLocalizedText called with a fixed numeric key. Many name fields are built by
 * putting sApplicationPrefixSettings in front of such a text, and several paths are assembled from
 * Environment special folders or the application assembly's directory. Numbers, flags, empty lists
 * and index fields are set directly. Order matters wherever one field feeds another:
 * sApplicationPrefixSettings, runningApp and the DEFAULT_ sizes are assigned before they are read,
 * because a static field read earlier still holds 0 or null.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace JaltaTraIntegration
{
  internal partial class AppSettings
  {
    /// <summary>
    /// NoInlining stops the JIT from inlining this constructor into a caller. The static
    /// constructor runs at most once per application domain. If an exception escapes it, the
    /// runtime reports a TypeInitializationException, and later uses of AppSettings keep failing.
    /// Nothing below is wrapped in a try block, so every helper call and cast here has to succeed
    /// for the class to be usable at all.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static AppSettings()
    {
      // InitializeGlobals runs before any field in this constructor is assigned. Whatever it
      // prepares is therefore in place before the helper calls that follow, and moving an
      // assignment above it would change that order.
      InitializeGlobals();
      // The cast to string passes null through unchanged. It throws InvalidCastException for any
      // other object that is not a string, and inside this constructor that would abort the whole
      // type initializer.
      sWSToken = (string)GetSettingsValue();
      // Both prefix fields start from their own fresh GetLocalValue call, one passed through
      // ToObjectValue and the other through ToStringValue. sApplicationPrefixSettings must be
      // assigned before any line that concatenates it, because a static string field read before
      // its assignment is still null. A name built above it would not carry the prefix set here.
      sApplicationPrefixApplication = (string)ToObjectValue(GetLocalValue());
      sApplicationPrefixSettings = (string)ToStringValue(GetLocalValue());
      // Reading VersionInfo's static fields runs that type's own initialization first if it has
      // not run yet. The two string references are copied once, so a later reassignment of the
      // VersionInfo fields does not show up in these AppSettings fields.
      sDisplayVersion = ApplicationInfo.VersionInfo.sDisplayVersion;
      sDisplayCopyRight = ApplicationInfo.VersionInfo.sDisplayCopyRight;
      bMandatoryStarCloserToLabel = false;
      // mDataModel starts null and sLastStartedVersion starts as an empty string. Code that reads
      // the model before anything assigns one has to handle null.
      mDataModel = null;
      sLastStartedVersion = "";
      // This is the first of many names formed as sApplicationPrefixSettings followed by a
      // GetLocalizedText result, so changing the prefix changes each such name at once.
      // sStartedVersionExpected on the next line takes its text with no prefix.
      REG_VALUE_LAST_STARTED_VERSION = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(28132));
      sStartedVersionExpected = (string)GetLocalizedText(28172);
      // Each TEXT_ field here takes its value straight from GetLocalizedText with a fixed key. The
      // key alone decides the text, so giving a field a different number changes what it holds
      // without any other edit in this constructor.
      TEXT_EMPTY_JALTATRA_ADDRESS = (string)GetLocalizedText(28182);
      TEXT_WEBSITE_LIC1 = (string)GetLocalizedText(28222);
      TEXT_WEBSITE_HELP = (string)GetLocalizedText(28254);
      TEXT_WEBSITE_HELP_ONLINE_OFFLINE = (string)GetLocalizedText(28254);
      TEXT_JOIN_JALTATRA_CREATE_ACCOUNT = (string)GetLocalizedText(28274);
      TEXT_URL_JALTATRA_COM = (string)GetLocalizedText(28288);
      TEXT_JALTATRA_FORGOT_PASSWORD = (string)GetLocalizedText(28344);
      TEXT_NOT_CONNECTED_MESSAGE_FROM_DM = (string)GetLocalizedText(28440);
      TEXT_URL_NEWVERSION_INFO_ZOOM = (string)GetLocalizedText(28470);
      TEXT_URL_NEWVERSION_INFO_BCFM = (string)GetLocalizedText(28598);
      JALTATRA_APPLICATION_MANAGER = (string)GetLocalizedText(28726);
      sViewSetting = (string)GetLocalizedText(28788);
      // sMinimizedState uses key 10988, from a much lower range than its neighbours. The key, not
      // the field's position in this list, decides which text it gets.
      sMinimizedState = (string)GetLocalizedText(10988);
      sLinkObjects = "";
      bSortAscending = false;
      bSaveSelected = true;
      bAskSaveManyComponents = true;
      // The main screen position starts at -1 on both axes, outside the range 0 and up. The zoom
      // window instead starts at a concrete 100,100 with a 300 by 300 size.
      iMainScreenPosX = -1;
      iMainScreenPosY = -1;
      iZoomScreenPosX = 100;
      iZoomScreenPosY = 100;
      iZoomScreenSizeX = 300;
      iZoomScreenSizeY = 300;
      // iTileSize gets the literal 1, the same number DEFAULT_TILESIZE receives further down.
      // Writing iTileSize = DEFAULT_TILESIZE here would read that field before its assignment and
      // copy 0. The three named sizes that follow rise from 125 to 150 to 234.
      iTileSize = 1;
      iTileSizeSmall = 125;
      iTileSizeMedium = 150;
      iTileSizeLarge = 234;
      // Component-count thresholds are unsigned. The warn limit of 5000 sits below the upper limit
      // of 25000, so a count of 8000 passes the first but not the second. The zoom-question
      // threshold is also 25000, and the list display cap of 10000 lies between the two save
      // limits.
      uiNrComponentsToSaveWarnLimit = 5000;
      uiNrComponentsToSaveUpperLimit = 25000;
      uiNrComponentsToZoomToAskQuestion = 25000;
      uiNrMaxComponentsToShowInList = 10000;
      // At 1000, uiMaxNrComponentCount is smaller than each of the four thresholds just above it.
      // tooLargeViewpoints starts at zero, next to an optimizeViewpoint flag that starts false.
      uiMaxNrComponentCount = 1000;
      optimizeViewpoint = false;
      tooLargeViewpoints = 0;
      // The L suffix makes 100 a long literal, so iMaxTryElementCategoryCount is a field that
      // accepts a long rather than only an int.
      iMaxTryElementCategoryCount = 100L;
      saveComponentColorSV = false;
      appendTestnameToTitle = true;
      appendFoldernameToTitle = true;
      showComponentColor = true;
      saveComponentColor = false;
      useQuickZoom = false;
      _isTileView = false;
      // sLanguage comes from GetLocalizedText while sLanguagePath comes from GetConfigValue. The
      // two are read from different sources and are not compared or checked against each other
      // here.
      sLanguage = (string)GetLocalizedText(14152);
      sLanguagePath = (string)GetConfigValue();
      bKeepProjectionMode = false;
      bAllowStatisticsTracking = false;
      sLastDirectoryUsed = "";
      // bClashCreateComments and bClashCreateViewpoints start true. The camera-only and
      // snapshot-only save flags on the following lines start false.
      bClashCreateComments = true;
      bClashCreateViewpoints = true;
      bSaveCameraAndSectionPlanesOnly = false;
      bSaveSnapshotOnly = false;
      // The name and role fields start as empty strings rather than null, so calling string
      // members on them does not throw before they are filled.
      sFirstName = "";
      sLastName = "";
      sRole = "";
      // runningApp must be assigned before sUnzipPath, which uses it as the last of its three
      // pieces. Two values of runningApp therefore give two different unzip paths under the same
      // base folder.
      runningApp = (string)GetRuntimeValue();
      // sUnzipPath and sSnapshotTempPath are joined with ConcatThreeStrings and ConcatStrings,
      // while the two paths below go through CombinePaths. Both start from what
      // GetSpecialFolderPath returns for Environment.SpecialFolder.ApplicationData.
      sUnzipPath = (string)ConcatThreeStrings(GetSpecialFolderPath(Environment.SpecialFolder.ApplicationData), GetLocalizedText(28816), runningApp);
      sSnapshotTempPath = (string)ConcatStrings(GetSpecialFolderPath(Environment.SpecialFolder.ApplicationData), GetLocalizedText(28858));
      sLicensefilePath = (string)GetLocalizedText(28910);
      // The path is derived in a chain: GetAppAssembly feeds GetAssemblyLocation,
      // GetDirectoryOfPath takes the folder of that location, and CombinePaths appends the text
      // for key 14104. FILENAME_LICENSE_CHECKER uses that same key further down.
      sLicenseManagerPath = (string)CombinePaths(GetDirectoryOfPath(GetAssemblyLocation(GetAppAssembly())), GetLocalizedText(14104));
      // Unlike the path above, this one is combined onto the folder for
      // Environment.SpecialFolder.System rather than onto the application's own directory.
      sLicenseModulePathSys32 = (string)CombinePaths(GetSpecialFolderPath(Environment.SpecialFolder.System), GetLocalizedText(29006));
      // customLanguagePath is built from four pieces. Its third piece repeats the expression that
      // produced sApplicationPrefixApplication, calling GetLocalValue again instead of reading
      // that field.
      customLanguagePath = (string)ConcatFourStrings(GetSpecialFolderPath(Environment.SpecialFolder.ApplicationData), GetLocalizedText(29052), ToObjectValue(GetLocalValue()), GetLocalizedText(13990));
      // MAX_MRU and MAX_MRU_PROJECT are 10, MAX_MRU_CONNECT is 5, and MRU_TEXT_WIDTH is 70. The
      // three matching lists are created empty, so a count of 0 is their normal starting state and
      // never null.
      MAX_MRU = 10;
      MRU_TEXT_WIDTH = 70;
      // CLASH_TEST_SELECT_ALL_INDEX and iLastTestSelected both start at -1, a value no zero-based
      // index can take. The two therefore compare equal until another selection value is stored.
      CLASH_TEST_SELECT_ALL_INDEX = -1;
      MRUs = new List<string>();
      // The u suffix keeps the literal 0 typed as uint for the unsigned lastAssignedToId.
      lastAssignedToId = 0u;
      iLastTestSelected = -1;
      lZoomMessages = new List<ZoomMessage>();
      MAX_MRU_PROJECT = 10;
      MRUs_Project = new List<ProjectEntry>();
      // piCurrent takes the default of ProjectEntry: a zeroed value if ProjectEntry is a struct,
      // null if it is a class. It is not taken from MRUs_Project, which is still empty at this
      // point.
      piCurrent = default(ProjectEntry);
      bSaveToProjectMRU = false;
      MAX_MRU_CONNECT = 5;
      MRUs_Connect = new List<ConnectEntry>();
      // The current project and space identifiers start as empty strings rather than null.
      sCurrentProjectGuid = "";
      sCurrentSpace = "";
      FILE_SNAPSHOT = (string)GetLocalizedText(29070);
      // REG_KEY1, REG_KEY_BCF and REG_KEY_JALTATRA take their text without the prefix.
      // REG_KEY_JALTATRA uses key 9970, far below the surrounding keys.
      REG_KEY1 = (string)GetLocalizedText(29098);
      REG_KEY_BCF = (string)GetLocalizedText(29112);
      REG_KEY_JALTATRA = (string)GetLocalizedText(9970);
      // The names from REG_VALUE1 to REG_VALUE26 each prepend sApplicationPrefixSettings, so two
      // different prefixes give two different names from the same key. REG_VALUE12 draws on key
      // 22680, outside the rising sequence around it.
      REG_VALUE1 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(23590));
      REG_VALUE2 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29138));
      REG_VALUE3 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29164));
      REG_VALUE4 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29186));
      REG_VALUE5 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29218));
      REG_VALUE6 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29250));
      REG_VALUE7 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29284));
      REG_VALUE8 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29318));
      REG_VALUE9 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29350));
      REG_VALUE10 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29382));
      REG_VALUE11 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29408));
      REG_VALUE12 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(22680));
      REG_VALUE013 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29432));
      REG_VALUE14 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29460));
      REG_VALUE15 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29470));
      REG_VALUE16 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29494));
      REG_VALUE17 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29518));
      REG_VALUE18 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29546));
      REG_VALUE19 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29570));
      REG_VALUE20 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29608));
      REG_VALUE21 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29650));
      REG_VALUE22 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29696));
      REG_VALUE23 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29728));
      REG_VALUE24 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29756));
      REG_VALUE25 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29776));
      REG_VALUE26 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29796));
      // REG_VALUE28 through REG_VALUE32 break the pattern and take the GetLocalizedText result
      // alone. A change to sApplicationPrefixSettings leaves these five names as they are, and the
      // prefix returns with REG_VALUE33.
      REG_VALUE28 = (string)GetLocalizedText(29816);
      REG_VALUE29 = (string)GetLocalizedText(29846);
      REG_VALUE30 = (string)GetLocalizedText(29874);
      REG_VALUE31 = (string)GetLocalizedText(29894);
      REG_VALUE32 = (string)GetLocalizedText(29958);
      REG_VALUE33 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(29994));
      REG_VALUE34 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30044));
      REG_VALUE35 = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30072));
      // REG_VALUE_COLOR_ENABLED follows the prefixed pattern, like REG_VALUE33 to REG_VALUE35 just
      // above it.
      REG_VALUE_COLOR_ENABLED = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30112));
      // Proxy server, name and password start as empty strings and the port starts at 80.
      // bProxyEnabled and bProxyUse both start false.
      sProxyServer = "";
      iProxyPort = 80;
      sProxyName = "";
      sProxyPass = "";
      bProxyEnabled = false;
      bProxyUse = false;
      // The five proxy name fields are unprefixed, like REG_VALUE28 to REG_VALUE32, so they stay
      // the same whatever sApplicationPrefixSettings holds.
      REG_VALUE_PROXY_SERVER = (string)GetLocalizedText(30140);
      REG_VALUE_PROXY_PORT = (string)GetLocalizedText(30166);
      REG_VALUE_PROXY_NAME = (string)GetLocalizedText(30188);
      REG_VALUE_PROXY_PASS = (string)GetLocalizedText(30218);
      REG_VALUE_PROXY_ENABLED = (string)GetLocalizedText(30248);
      // The issue list column defaults add up to 25 + 65 + 175 + 115 + 55 + 50 + 60 + 115 = 660,
      // wider than the 528 default window width. The comment columns add up to 85 + 316 + 115 =
      // 516.
      DEFAULT_MAIN_WINDOW_WIDTH = 528;
      DEFAULT_MAIN_WINDOW_HEIGHT = 800;
      DEFAULT_HEADERWIDTH_ISSUEINDEX = 25;
      DEFAULT_HEADERWIDTH_DATE = 65;
      DEFAULT_HEADERWIDTH_TITLE = 175;
      DEFAULT_HEADERWIDTH_ASSIGNED = 115;
      DEFAULT_HEADERWIDTH_STATUS = 55;
      DEFAULT_HEADERWIDTH_FAVORITES = 50;
      DEFAULT_HEADERWIDTH_TOPUBLISH = 60;
      DEFAULT_HEADERWIDTH_AUTHOR = 115;
      DEFAULT_HEADERWIDTH_COMMENTDATE = 85;
      DEFAULT_HEADERWIDTH_COMMENTTEXT = 316;
      DEFAULT_HEADERWIDTH_COMMENTAUTHOR = 115;
      // ISSUE_COLUMNNAME_FAVORITES and ISSUE_COLUMNNAME_TOPUBLISH reuse keys 15848 and 16256 from
      // an earlier range instead of continuing the current one.
      JALTATRA_URL = (string)GetLocalizedText(30276);
      ISSUE_COLUMNNAME_FAVORITES = (string)GetLocalizedText(15848);
      ISSUE_COLUMNNAME_TOPUBLISH = (string)GetLocalizedText(16256);
      // Because it shares key 14104 with the last piece of sLicenseManagerPath above, this file
      // name and the end of that path come from a single lookup key.
      FILENAME_LICENSE_CHECKER = (string)GetLocalizedText(14104);
      LICENSE_KEY = "";
      LICENSE_VERSION_MINIMUM = 200;
      LICENSE_END_DATE = new DateTime(1999, 12, 31);
      // The four date and time format strings are plain lookups, and none of them is derived from
      // a CultureInfo in this constructor.
      DATE_CURRENT_CULTURE_FORMAT = (string)GetLocalizedText(30308);
      DATE_DMY_FORMAT = (string)GetLocalizedText(30314);
      DATETIME_DMY_FORMAT = (string)GetLocalizedText(30338);
      DATETIME_YMD_FORMAT = (string)GetLocalizedText(30380);
      NO_DEADLINE = (string)GetLocalizedText(30428);
      EMPTY_IFC_GUID = (string)GetLocalizedText(30452);
      COMPONENT_OPTION_VISIBLE = (string)GetLocalizedText(12776);
      COMPONENT_OPTION_HIDDEN = (string)GetLocalizedText(30500);
      COMPONENT_OPTION_AUTO = (string)GetLocalizedText(30516);
      COMPONENT_OPTION_SELECTED = (string)GetLocalizedText(12794);
      COMPONENT_OPTION_NONE = (string)GetLocalizedText(26904);
      UNASSIGNED = (string)GetLocalizedText(30528);
      // DEFAULT_TILESIZE is set only here, after iTileSize has already taken the literal 1, so
      // changing this value alone does not change the starting iTileSize.
      DEFAULT_TILESIZE = 1;
      TEXT_UNZIP_FOLDER_CANNOT_BE_REMOVED = (string)GetLocalizedText(30552);
      // iMainWindowWidth and iMainWindowHeight copy the DEFAULT_ values assigned earlier, 528 and
      // 800. This works only because those defaults are assigned first; placed above them, these
      // lines would copy 0.
      iMainWindowWidth = DEFAULT_MAIN_WINDOW_WIDTH;
      iMainWindowHeight = DEFAULT_MAIN_WINDOW_HEIGHT;
      // The window size names are prefixed with sApplicationPrefixSettings, in the same way as the
      // header width names that follow.
      REG_VALUE_WINDOW_WIDTH = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30626));
      REG_VALUE_WINDOW_HEIGHT = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30660));
      // Each iDgvIssues_ width copies its DEFAULT_HEADERWIDTH_ field, so the title column, for
      // example, starts at 175. The copies are separate int fields, so a later change to a width
      // leaves its default untouched.
      iDgvIssues_HeaderWidth_IssueIndex = DEFAULT_HEADERWIDTH_ISSUEINDEX;
      iDgvIssues_HeaderWidth_Date = DEFAULT_HEADERWIDTH_DATE;
      iDgvIssues_HeaderWidth_Title = DEFAULT_HEADERWIDTH_TITLE;
      iDgvIssues_HeaderWidth_Assigned = DEFAULT_HEADERWIDTH_ASSIGNED;
      iDgvIssues_HeaderWidth_Status = DEFAULT_HEADERWIDTH_STATUS;
      iDgvIssues_HeaderWidth_Favorites = DEFAULT_HEADERWIDTH_FAVORITES;
      iDgvIssues_HeaderWidth_ToPublish = DEFAULT_HEADERWIDTH_TOPUBLISH;
      iDgvIssues_HeaderWidth_Author = DEFAULT_HEADERWIDTH_AUTHOR;
      // Each of these eight names is formed on its own from the prefix and one key. Their order
      // here has no effect on their values, even though STATUS comes before ASSIGNED.
      REG_VALUE_HEADERWIDTH_ISSUEINDEX = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30696));
      REG_VALUE_HEADERWIDTH_DATE = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30732));
      REG_VALUE_HEADERWIDTH_TITLE = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30756));
      REG_VALUE_HEADERWIDTH_STATUS = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30782));
      REG_VALUE_HEADERWIDTH_ASSIGNED = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30810));
      REG_VALUE_HEADERWIDTH_FAVORITES = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30842));
      REG_VALUE_HEADERWIDTH_TOPUBLISH = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30876));
      REG_VALUE_HEADERWIDTH_AUTHOR = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30910));
      // The comment grid has its own three widths and three prefixed names, kept apart from the
      // issue grid's eight.
      iComments_HeaderWidth_CommentDate = DEFAULT_HEADERWIDTH_COMMENTDATE;
      iComments_HeaderWidth_CommentText = DEFAULT_HEADERWIDTH_COMMENTTEXT;
      iComments_HeaderWidth_CommentAuthor = DEFAULT_HEADERWIDTH_COMMENTAUTHOR;
      REG_VALUE_HEADERWIDTH_COMMENT_DATE = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30938));
      REG_VALUE_HEADERWIDTH_COMMENT_TEXT = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(30976));
      REG_VALUE_HEADERWIDTH_COMMENT_AUTHOR = (string)ConcatStrings(sApplicationPrefixSettings, GetLocalizedText(31014));
      // None of the text fields from here to the regex reads a field assigned in this constructor.
      // Each is a single GetLocalizedText call with its own fixed key.
      TEXT_SETTINGS_EMPTY_USERNAME = (string)GetLocalizedText(31056);
      TEXT_QUOTE = (string)GetLocalizedText(31072);
      TEXT_NO_3D_CAMERA = (string)GetLocalizedText(31096);
      TEXT_2D_CANT_ZOOM = (string)GetLocalizedText(31134);
      TEXT_SELECT_PROJECT = (string)GetLocalizedText(31172);
      GUI_EDIT = (string)GetLocalizedText(31214);
      GUI_EDIT_COMMENT = (string)GetLocalizedText(31234);
      GUI_VIEW_COMMENT = (string)GetLocalizedText(31270);
      GUI_ADD_COMMENT = (string)GetLocalizedText(31306);
      TEXT_NO_COMMENT = (string)GetLocalizedText(31340);
      // Two status sets use different keys. STATUS_ACTIVE, STATUS_RESOLVED and STATUS_CLOSED form
      // one group, while ST_ACTIVE, ST_CLOSED, ST_RESOLVED and ST_APPROVED form another, with
      // ST_CLOSED and ST_RESOLVED reusing keys 25786 and 25814 from an earlier range.
      STATUS_ACTIVE = (string)GetLocalizedText(31374);
      STATUS_RESOLVED = (string)GetLocalizedText(31404);
      STATUS_CLOSED = (string)GetLocalizedText(31438);
      ST_ACTIVE = (string)GetLocalizedText(31468);
      ST_CLOSED = (string)GetLocalizedText(25786);
      ST_RESOLVED = (string)GetLocalizedText(25814);
      ST_APPROVED = (string)GetLocalizedText(31484);
      TEXT_FILTERINFO_OR = (string)GetLocalizedText(31504);
      TEXT_FILTERINFO_ACTIVE = (string)GetLocalizedText(31544);
      TEXT_FILTERINFO_RESOLVED = (string)GetLocalizedText(31592);
      TEXT_FILTERINFO_CLOSED = (string)GetLocalizedText(31644);
      ISSUE_FILTER_OF_TYPE = (string)GetLocalizedText(31692);
      ISSUE_FILTER_WITH_PRIORITY = (string)GetLocalizedText(31736);
      ISSUE_FILTER_ASSIGNED_TO = (string)GetLocalizedText(31792);
      ISSUE_FILTER_IN_MILESTONE = (string)GetLocalizedText(31844);
      ISSUE_FILTER_AND_AREA = (string)GetLocalizedText(31898);
      ISSUE_FILTER_IN_AREA = (string)GetLocalizedText(31944);
      ISSUE_FILTER_CREATED_BY = (string)GetLocalizedText(31988);
      ISSUE_FILTER_WITH_LABEL = (string)GetLocalizedText(32038);
      ISSUE_FILTER_BEFORE_DEADLINE = (string)GetLocalizedText(32088);
      GUI_MENU_OVERWRITE_PUBLISH = (string)GetLocalizedText(32148);
      GUI_MENU_PUT_ON_HOLD = (string)GetLocalizedText(32204);
      GUI_MENU_ALLOW_PUBLISH = (string)GetLocalizedText(32248);
      GUI_MENU_PUBLISH_NOW = (string)GetLocalizedText(32296);
      GUI_MENU_DISCARD_RELOAD = (string)GetLocalizedText(32340);
      GUI_MENU_RELOAD = (string)GetLocalizedText(32390);
      GUI_MENU_NO_OPTIONS = (string)GetLocalizedText(32424);
      ISSUE_FILTER_OR_STATUS = (string)GetLocalizedText(32466);
      ISSUE_FILTER_STATUS_ISSUES = (string)GetLocalizedText(32514);
      ISSUE_FILTER_STATUS_ISSUES_VISIBLE_FOR_TM = (string)GetLocalizedText(32570);
      TEXT_FILTERINFO_ALL_ISSUES = (string)GetLocalizedText(32656);
      TEXT_FILTERINFO_HIDE = (string)GetLocalizedText(32712);
      TEXT_VISIBLE_FOR_ALL = (string)GetLocalizedText(32756);
      TEXT_VISIBLE_FOR_YOU = (string)GetLocalizedText(32800);
      STNG_EMAIL = (string)GetLocalizedText(32844);
      STNG_EMAIL_NOTE = (string)GetLocalizedText(32868);
      STNG_PASSWORD = (string)GetLocalizedText(32902);
      STNG_ADDRESS = (string)GetLocalizedText(32932);
      STNG_PORT = (string)GetLocalizedText(32960);
      STNG_USERNAME = (string)GetLocalizedText(32982);
      STNG_TEST = (string)GetLocalizedText(33012);
      STNG_PROXY_NOTE = (string)GetLocalizedText(33034);
      STNG_PROXY_SERVER = (string)GetLocalizedText(33068);
      STNG_ENABLE_PROXY_SERVER = (string)GetLocalizedText(33106);
      GUI_LBL_PROJECTION_MODE = (string)GetLocalizedText(33158);
      GUI_STNG_GROUP_ZOOMTO = (string)GetLocalizedText(33208);
      GUI_LBL_STAY_ORTHO = (string)GetLocalizedText(33254);
      GUI_LBL_ZOOM_PROJECTION_MODE_EXPLANATION = (string)GetLocalizedText(33294);
      GUI_STNG_VIEW = (string)GetLocalizedText(33378);
      GUI_LBL_VIEW_EXTENSION = (string)GetLocalizedText(33408);
      GUI_LBL_VIEW_EXPLANATION = (string)GetLocalizedText(33456);
      GUI_TLTP_TEST_CONNECTION = (string)GetLocalizedText(33508);
      GUI_DISCARD_AND_RELOAD_PROJECT = (string)GetLocalizedText(33560);
      GUI_GRP_LANGUAGE = (string)GetLocalizedText(33624);
      GUI_LBL_LANGUAGE = (string)GetLocalizedText(33654);
      GUI_GRP_SYSTEM = (string)GetLocalizedText(33702);
      GUI_LBL_ALLOWSTATISTICSTRACKING = (string)GetLocalizedText(33728);
      GUI_LBL_PROJECT = (string)GetLocalizedText(33804);
      GUI_LBL_PROJECTS = (string)GetLocalizedText(33838);
      GUI_FORGOT_PASSWORD = (string)GetLocalizedText(33874);
      GUI_CONNECT = (string)GetLocalizedText(33916);
      GUI_DISCONNECT = (string)GetLocalizedText(33942);
      GUI_CONNECT2 = (string)GetLocalizedText(33974);
      GUI_LBL_REMEMBER_ME = (string)GetLocalizedText(34002);
      GUI_LOG_IN = (string)GetLocalizedText(34044);
      GUI_LBL_SAVE_CONNECTION_TO_BCP_FILE = (string)GetLocalizedText(34068);
      GUI_LBL_CREATE_ACCOUNT = (string)GetLocalizedText(34142);
      GUI_INFO = (string)GetLocalizedText(34190);
      LA_OK_ACTIVATE_BTN = (string)GetLocalizedText(34210);
      LA_MESSAGE_TOKEN_BLOCKED = (string)GetLocalizedText(34250);
      TEXT_LICENSE_INFO1 = (string)GetLocalizedText(34302);
      TEXT_LICENSE_INFO2 = (string)GetLocalizedText(34342);
      TEXT_LICENSE_INFO4 = (string)GetLocalizedText(34382);
      INFO_LBL_API = (string)GetLocalizedText(34422);
      INFO_LBL_WS = (string)GetLocalizedText(34450);
      INFO_LBL_DB = (string)GetLocalizedText(34476);
      TEXT_NOT_CONNECTED = (string)GetLocalizedText(34502);
      INFO_VERSION_BUILD = (string)GetLocalizedText(34542);
      GUI_SETTINGS = (string)GetLocalizedText(34582);
      TEXT_LICENSE_WARNING_WILL_EXPIRE = (string)GetLocalizedText(34610);
      TEXT_LICENSE_WARNING_EXPIRED = (string)GetLocalizedText(34678);
      TEXT_LICENSE_INVALID_VERSION = (string)GetLocalizedText(34738);
      TEXT_LICENSE_INVALID_PC = (string)GetLocalizedText(34798);
      TEXT_LICENSE_CANT_VALIDATE = (string)GetLocalizedText(34848);
      TEXT_LICENSE_CANT_VALIDATE_USER = (string)GetLocalizedText(34904);
      TEXT_NO_LICENSE_MESSAGE = (string)GetLocalizedText(34970);
      TEXT_NO_LICENSE_BUTTON1 = (string)GetLocalizedText(35020);
      TEXT_NO_LICENSE_BUTTON2 = (string)GetLocalizedText(35070);
      TEXT_NO_LICENSE_BUTTON2A = (string)GetLocalizedText(35120);
      // A static string field given no assignment in this constructor keeps the default null. A
      // new text field therefore needs its own line here to hold anything from the start.
      GUI_UPDATE_ISSUE = (string)GetLocalizedText(35172);
      GUI_CONFLICT = (string)GetLocalizedText(35208);
      GUI_VIEW_IN_BC = (string)GetLocalizedText(35236);
      GUI_ISSUE_CHANGED = (string)GetLocalizedText(35268);
      GUI_CHOOSE_ACTION = (string)GetLocalizedText(35306);
      GUI_SAVE_CHANGES = (string)GetLocalizedText(35344);
      GUI_DISCARD_RELOAD_CHANGES = (string)GetLocalizedText(35380);
      GUI_MENU_DISCARD = (string)GetLocalizedText(35436);
      GUI_PUBLISH = (string)GetLocalizedText(35472);
      GUI_HELP = (string)GetLocalizedText(35498);
      GUI_SAVE = (string)GetLocalizedText(35518);
      GUI_APPROVE = (string)GetLocalizedText(35538);
      GUI_REJECT = (string)GetLocalizedText(35564);
      GUI_LBL_ISSUE_TITLE = (string)GetLocalizedText(35588);
      GUI_LBL_ISSUE_DEADLINE = (string)GetLocalizedText(35630);
      GUI_LBL_ISSUE_APPROVAL = (string)GetLocalizedText(35678);
      GUI_LBL_ISSUE_VISIBILITY = (string)GetLocalizedText(35726);
      GUI_LBL_ISSUE_DESCRIPTION = (string)GetLocalizedText(35778);
      GUI_REACTIVATE = (string)GetLocalizedText(35832);
      GUI_REOPEN = (string)GetLocalizedText(35864);
      GUI_RESOLVE = (string)GetLocalizedText(35888);
      GUI_RESOLVE_CLOSE = (string)GetLocalizedText(35914);
      GUI_LBL_INDICATE_REQUIRED = (string)GetLocalizedText(35952);
      GUI_LBL_COMMENT = (string)GetLocalizedText(36006);
      GUI_LBL_NOTIFIERS = (string)GetLocalizedText(36040);
      GUI_LBL_COMPONENT_CHOOSE = (string)GetLocalizedText(36078);
      GUI_LBL_SAVE_SELECTED = (string)GetLocalizedText(36130);
      GUI_LBL_SAVE_COLORED = (string)GetLocalizedText(36176);
      TEXT_SELECT_DESELECT = (string)GetLocalizedText(36220);
      TEXT_RECIPIENTS = (string)GetLocalizedText(36264);
      TEXT_LABELS = (string)GetLocalizedText(36298);
      TEXT_APPROVERS = (string)GetLocalizedText(36324);
      GUI_TLTP_TAKE_SCREENSHOT = (string)GetLocalizedText(36356);
      GUI_TLTP_OPEN_IMAGE = (string)GetLocalizedText(36408);
      GUI_TLTP_PASTE_IMAGE = (string)GetLocalizedText(36450);
      GUI_TLTP_EDIT_IMAGE = (string)GetLocalizedText(36494);
      GUI_TLTP_DELETE_VIEWPOINT = (string)GetLocalizedText(36536);
      GUI_ISSUE_FILTER = (string)GetLocalizedText(36590);
      GUI_RESET = (string)GetLocalizedText(36626);
      GUI_FILTER_ACTIVE = (string)GetLocalizedText(36648);
      GUI_FILTER_RESOLVED = (string)GetLocalizedText(36686);
      GUI_FILTER_CLOSED = (string)GetLocalizedText(36728);
      GUI_FILTER_NOT_VISIBLE_FOR_ALL = (string)GetLocalizedText(36766);
      GUI_FILTER_SHOW_IN_LIST = (string)GetLocalizedText(36830);
      GUI_FILTER_TO_APPROVE = (string)GetLocalizedText(36880);
      GUI_LBL_ISSUE_TYPE = (string)GetLocalizedText(36926);
      GUI_LBL_ISSUE_PRIORITY = (string)GetLocalizedText(36966);
      GUI_LBL_ISSUE_AREA = (string)GetLocalizedText(37014);
      GUI_LBL_ISSUE_ASSIGNED = (string)GetLocalizedText(37054);
      GUI_LBL_ISSUE_MILESTONE = (string)GetLocalizedText(37102);
      GUI_LBL_ISSUE_BEFORE_DEADLINE = (string)GetLocalizedText(37152);
      GUI_LBL_ISSUE_LABEL = (string)GetLocalizedText(37214);
      ISSUE_LBL_LABELS_TITLE = (string)GetLocalizedText(37256);
      GUI_LBL_ISSUE_CREATOR = (string)GetLocalizedText(37304);
      GUI_VIEWPOINT_INFO = (string)GetLocalizedText(37350);
      GUI_COLUMN_IFC_GUID = (string)GetLocalizedText(37390);
      GUI_COLUMN_VISIBLE = (string)GetLocalizedText(37432);
      GUI_COLUMN_SELECTED = (string)GetLocalizedText(37472);
      GUI_COLUMN_COLOR = (string)GetLocalizedText(37514);
      GUI_COLUMN_IFC_TYPE = (string)GetLocalizedText(37550);
      GUI_CHECK_COMPONENTS = (string)GetLocalizedText(37592);
      GUI_LBL_IFC_GUID_COPY = (string)GetLocalizedText(37636);
      GUI_LBL_REVIT_ID_COPY = (string)GetLocalizedText(37682);
      GUI_COLUMN_NR = (string)GetLocalizedText(37728);
      GUI_COLUMN_MODIFIED = (string)GetLocalizedText(37758);
      GUI_COLUMN_TITLE = (string)GetLocalizedText(37800);
      GUI_COLUMN_ASSIGNED = (string)GetLocalizedText(37836);
      GUI_COLUMN_STATUS = (string)GetLocalizedText(37878);
      GUI_COLUMN_ACTION = (string)GetLocalizedText(37916);
      GUI_COLUMN_FAVORITES = (string)GetLocalizedText(37954);
      GUI_COLUMN_CREATED = (string)GetLocalizedText(37998);
      GUI_COLUMN_COMMENT = (string)GetLocalizedText(38038);
      GUI_COLUMN_AUTHOR = (string)GetLocalizedText(38078);
      GUI_COLUMN_SNAPSHOT = (string)GetLocalizedText(38116);
      // The nine favorite menu texts come as red, yellow and green triples for show, set and
      // reset, each with its own key. The three GUI_FILTER_ favorite texts after them keep the
      // same colour order.
      GUI_MENU_SHOW_RED_FAVORITES = (string)GetLocalizedText(38158);
      GUI_MENU_SHOW_YELLOW_FAVORITES = (string)GetLocalizedText(38216);
      GUI_MENU_SHOW_GREEN_FAVORITES = (string)GetLocalizedText(38280);
      GUI_MENU_SET_RED_FAVORITE = (string)GetLocalizedText(38342);
      GUI_MENU_SET_YELLOW_FAVORITE = (string)GetLocalizedText(38396);
      GUI_MENU_SET_GREEN_FAVORITE = (string)GetLocalizedText(38456);
      GUI_MENU_RESET_RED_FAVORITE = (string)GetLocalizedText(38514);
      GUI_MENU_RESET_YELLOW_FAVORITE = (string)GetLocalizedText(38572);
      GUI_MENU_RESET_GREEN_FAVORITE = (string)GetLocalizedText(38636);
      GUI_FILTER_RED_FAVORITES = (string)GetLocalizedText(38698);
      GUI_FILTER_YELLOW_FAVORITES = (string)GetLocalizedText(38750);
      GUI_FILTER_GREEN_FAVORITES = (string)GetLocalizedText(38808);
      TEXT_NOT_CHECKED = (string)GetLocalizedText(38864);
      TEXT_COMPONENT_NOT_FOUND = (string)GetLocalizedText(38900);
      TEXT_COMPONENT_LC_S = (string)GetLocalizedText(38952);
      TEXT_COMPONENT_LC_P = (string)GetLocalizedText(38994);
      TEXT_CLIPPING_PLANE_LC_S = (string)GetLocalizedText(39036);
      TEXT_CLIPPING_PLANE_LC_P = (string)GetLocalizedText(39088);
      TEXT_ANNOTATION_LC_S = (string)GetLocalizedText(39140);
      TEXT_ANNOTATION_LC_P = (string)GetLocalizedText(39184);
      TEXT_LINE_LC_S = (string)GetLocalizedText(39228);
      TEXT_LINE_LC_P = (string)GetLocalizedText(39260);
      TEXT_VISIBLE_LC = (string)GetLocalizedText(39292);
      TEXT_SELECTED_LC = (string)GetLocalizedText(39326);
      TEXT_COLORED_LC = (string)GetLocalizedText(39362);
      GUI_BIG_SNAPSHOT = (string)GetLocalizedText(39396);
      GUI_EDIT_ISSUE = (string)GetLocalizedText(39432);
      GUI_EDIT_N_ISSUES = (string)GetLocalizedText(39464);
      GUI_VIEW_ISSUE = (string)GetLocalizedText(39502);
      GUI_RESOLVE_ISSUE = (string)GetLocalizedText(39534);
      GUI_CLOSE_ISSUE = (string)GetLocalizedText(39572);
      GUI_REACTIVATE_ISSUE = (string)GetLocalizedText(39606);
      GUI_REOPEN_ISSUE = (string)GetLocalizedText(39650);
      TEXT_STATUS_CHANGED_NOT_PUBLISHED = (string)GetLocalizedText(39686);
      GUI_LBL_OFFLINE_PROJECT = (string)GetLocalizedText(39756);
      GUI_ADD_ISSUE = (string)GetLocalizedText(39806);
      TEXT_NEW_ISSUE_ERROR = (string)GetLocalizedText(39836);
      GUI_LIST = (string)GetLocalizedText(39880);
      GUI_SMALL = (string)GetLocalizedText(39900);
      GUI_MEDIUM = (string)GetLocalizedText(39922);
      GUI_LARGE = (string)GetLocalizedText(39946);
      TEXT_BCF_MANAGER_NOT_UP_TO_DATE = (string)GetLocalizedText(39968);
      TEXT_BCF_MANAGER_DOWNLOAD_NEW_VERSION = (string)GetLocalizedText(40034);
      TEXT_SAVE_ISSUES_ERROR = (string)GetLocalizedText(40112);
      GUI_OK = (string)GetLocalizedText(40160);
      GUI_IMPORT = (string)GetLocalizedText(40176);
      GUI_ALL = (string)GetLocalizedText(40200);
      GUI_YES = (string)GetLocalizedText(40218);
      GUI_NO = (string)GetLocalizedText(40236);
      GUI_CANCEL = (string)GetLocalizedText(40252);
      GUI_CLOSE = (string)GetLocalizedText(40276);
      GUI_MOREINFO = (string)GetLocalizedText(40298);
      GUI_INSTALL = (string)GetLocalizedText(40326);
      GUI_NEXT = (string)GetLocalizedText(40352);
      GUI_UNASSIGNED = (string)GetLocalizedText(40372);
      GUI_OFFLINE = (string)GetLocalizedText(40404);
      TEXT_ERROR_CREATING_SNAPSHOT = (string)GetLocalizedText(40430);
      ERROR_TEXT_COULD_NOT_OPEN_PROJECT = (string)GetLocalizedText(40490);
      TEXT_DELETE_ISSUE_QUESTION = (string)GetLocalizedText(40560);
      TEXT_DELETE_ISSUES_QUESTION = (string)GetLocalizedText(40616);
      ERROR_TEXT_COULD_NOT_DELETE_ISSUE = (string)GetLocalizedText(40674);
      TEXT_DELETE_COMMENT_QUESTION = (string)GetLocalizedText(40744);
      ERROR_TEXT_COULD_NOT_DELETE_COMMENT = (string)GetLocalizedText(40804);
      TEXT_CONNECT_TEXT_OK = (string)GetLocalizedText(40878);
      TEXT_CONNECT_PROXY_TEXT_OK = (string)GetLocalizedText(40922);
      TEXT_COULD_NOT_CONNECT_AUTH_1 = (string)GetLocalizedText(40978);
      TEXT_PROJECT_PUBLISH_ERROR_CONN = (string)GetLocalizedText(41040);
      TEXT_PROJECT_PUBLISH_ERROR_MODIFIED = (string)GetLocalizedText(41106);
      TEXT_PROJECT_PUBLISH_ERROR_INACTIVE = (string)GetLocalizedText(41180);
      TEXT_PROJECT_PUBLISH_ERROR_ACCESS_DENIED = (string)GetLocalizedText(41254);
      TEXT_PROJECT_PUBLISH_ERROR_EDIT_RIGHTS_REVOKED = (string)GetLocalizedText(41338);
      TEXT_PUBLISH_ERROR_ASSIGN = (string)GetLocalizedText(41434);
      TEXT_PUBLISH_ERROR_ASSIGN_UNKNOWN = (string)GetLocalizedText(41488);
      TEXT_AREA = (string)GetLocalizedText(41558);
      TEXT_MILESTONE = (string)GetLocalizedText(41580);
      TEXT_ISSUE_TYPE = (string)GetLocalizedText(41612);
      TEXT_VISIBILITY_TYPE = (string)GetLocalizedText(41646);
      TEXT_CUSTOM_FIELD = (string)GetLocalizedText(41690);
      GUI_LBL_CUSTOM_ONE = (string)GetLocalizedText(41728);
      GUI_LBL_CUSTOM_TWO = (string)GetLocalizedText(41768);
      GUI_LBL_CUSTOM_THREE = (string)GetLocalizedText(41808);
      GUI_LBL_CUSTOM_FOUR = (string)GetLocalizedText(41852);
      TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE = (string)GetLocalizedText(41894);
      TEXT_PUBLISH_ERROR_ISSUE_LABELS = (string)GetLocalizedText(41970);
      TEXT_PUBLISH_ERROR_ISSUE_CLOSE_RIGHTS = (string)GetLocalizedText(42036);
      TEXT_PUBLISH_ERROR_SINGLE_ISSUE = (string)GetLocalizedText(42114);
      TEXT_PUBLISH_ERROR_SINGLE_ISSUE_CONN = (string)GetLocalizedText(42180);
      TEXT_REFRESH_ERROR = (string)GetLocalizedText(42256);
      TEXT_REFRESH_ERROR_CONN = (string)GetLocalizedText(42296);
      TEXT_RECENT_JALTATRA_PROJECTS = (string)GetLocalizedText(42346);
      TEXT_RECENT_BCF_FILES = (string)GetLocalizedText(42410);
      TEXT_RELOAD_ERROR_SINGLE_ISSUE = (string)GetLocalizedText(42456);
      TEXT_RELOAD_ERROR_SINGLE_ISSUE_CONN = (string)GetLocalizedText(42520);
      TEXT_PUBLISH_ERROR_SINGLE_ISSUE_MODIFIED = (string)GetLocalizedText(42594);
      TEXT_MULTI_EDIT_ONLINE = (string)GetLocalizedText(42678);
      GUI_EMPTY_TEXT = (string)GetLocalizedText(42726);
      TEXT_LICENSE_MANAGER_START_ERROR = (string)GetLocalizedText(42758);
      TEXT_NEW_VIEWPOINT_ERROR = (string)GetLocalizedText(42826);
      TEXT_SAVE_CHANGES_LOST = (string)GetLocalizedText(42878);
      TEXT_QUESTION_CONTINUE = (string)GetLocalizedText(42926);
      TEXT_SAVE_CHANGES_ONLINE = (string)GetLocalizedText(42974);
      TEXT_SAVE_CHANGES_OFFLINE = (string)GetLocalizedText(43026);
      TEXT_ALL_ELEMENTS_TO_VIEWPOINT = (string)GetLocalizedText(43080);
      TEXT_TOO_MANY_ELEMENTS_TO_VIEWPOINT = (string)GetLocalizedText(43144);
      TEXT_DOWNLOAD_ALL_COMPONENTS = (string)GetLocalizedText(43218);
      TEXT_DOWNLOAD_ALL_COMPONENTS_CHOOSE_NO = (string)GetLocalizedText(43278);
      TEXT_WRONG_VIEW_DATA = (string)GetLocalizedText(43358);
      TEXT_2D_EMPTY_VIEWNAME = (string)GetLocalizedText(43402);
      TEXT_NO_VIEWPOINT = (string)GetLocalizedText(43450);
      TEXT_NO_DEFAULT_VIEWPOINT = (string)GetLocalizedText(43488);
      GUI_IMPORT_BCF_FILE = (string)GetLocalizedText(43542);
      GUI_EXPORT_BCF_FILE = (string)GetLocalizedText(43584);
      GUI_TLTP_ADD_NEW_ISSUE = (string)GetLocalizedText(43626);
      GUI_TLTP_DELETE_SELECTED_ISSUE = (string)GetLocalizedText(43674);
      GUI_TLTP_DELETE_SELECTED_COMMENT = (string)GetLocalizedText(43738);
      GUI_TLTP_CONNECT = (string)GetLocalizedText(43806);
      GUI_SYNC_PROJECT = (string)GetLocalizedText(43842);
      GUI_TLTP_SHOW_FILTER_DIALOG = (string)GetLocalizedText(43878);
      GUI_TLTP_OPEN_INFO = (string)GetLocalizedText(43936);
      GUI_TLTP_OPEN_SETTINGS = (string)GetLocalizedText(43976);
      GUI_TLTP_OPEN_HELP = (string)GetLocalizedText(44024);
      GUI_TLTP_SHOW_BCF_OPTIONS = (string)GetLocalizedText(44064);
      GUI_TLTP_SEARCH_ISSUE = (string)GetLocalizedText(44118);
      GUI_TLTP_FILTER_INFO = (string)GetLocalizedText(44164);
      GUI_TLTP_ZOOM_INFO = (string)GetLocalizedText(44208);
      GUI_TLTP_QUICK_ZOOM = (string)GetLocalizedText(44248);
      GUI_TLTP_FILTER_MILESTONE = (string)GetLocalizedText(44290);
      GUI_TLTP_FILTER_AREA = (string)GetLocalizedText(44344);
      GUI_TLTP_FILTER_LABEL = (string)GetLocalizedText(44388);
      GUI_TLTP_FILTER_TYPE = (string)GetLocalizedText(44434);
      GUI_TLTP_FILTER_ASSIGNED = (string)GetLocalizedText(44478);
      GUI_TLTP_FILTER_CREATOR = (string)GetLocalizedText(44530);
      GUI_TLTP_FILTER_PRIORITY = (string)GetLocalizedText(44580);
      GUI_TLTP_NO_CHANGES = (string)GetLocalizedText(44632);
      TEXT_ERROR_INTERNAL = (string)GetLocalizedText(44674);
      TEXT_NO_ASSIGNED_PROJECTS = (string)GetLocalizedText(44716);
      TEXT_ERROR_OPENING_ONLINE_PROJECT = (string)GetLocalizedText(44770);
      TEXT_ERROR_CREATING_OFFLINE_PROJECT = (string)GetLocalizedText(44840);
      TEXT_PROJECT_READONLY = (string)GetLocalizedText(44914);
      TEXT_ERROR_NO_ASSIGNABLE_USERS = (string)GetLocalizedText(44960);
      TEXT_OPEN_FILE_INVALID = (string)GetLocalizedText(45024);
      TEXT_OPEN_FILE_MOVED_OR_DELETED = (string)GetLocalizedText(45072);
      TEXT_CREATE_UNZIP_FOLDER_FAILED = (string)GetLocalizedText(45138);
      TEXT_OPEN_FILE_ISSUE_FAILED = (string)GetLocalizedText(45204);
      TEXT_OPEN_FILE_ISSUES_FAILED = (string)GetLocalizedText(45262);
      GUI_TLTP_DOUBLECLICK_TO_EDIT = (string)GetLocalizedText(45322);
      GUI_TLTP_DOUBLECLICK_TO_ZOOM_TO = (string)GetLocalizedText(45382);
      GUI_TLTP_RESIZE_CLICK = (string)GetLocalizedText(45448);
      GUI_TLTP_ZOOM_SNAPSHOT = (string)GetLocalizedText(45494);
      GUI_TLTP_ADD_NEW_COMMENT = (string)GetLocalizedText(45542);
      TEXT_ERROR_CREATING_SNAPSHOT2 = (string)GetLocalizedText(45594);
      TEXT_ERROR_EDITING_SNAPSHOT = (string)GetLocalizedText(45656);
      TEXT_ERROR_LOADING_SNAPSHOT = (string)GetLocalizedText(45714);
      TEXT_ERROR_READING_SNAPSHOT = (string)GetLocalizedText(45772);
      TEXT_ERROR_PASTING_SNAPSHOT = (string)GetLocalizedText(45830);
      TEXT_FILTER_IMAGE_FILES = (string)GetLocalizedText(45888);
      ERROR_JALTATRA_CONNECT_JOIN = (string)GetLocalizedText(45938);
      ERROR_JALTATRA_CONNECT = (string)GetLocalizedText(45998);
      ERROR_JALTATRA_CONNECT_GENERIC = (string)GetLocalizedText(46048);
      ERROR_JALTATRA_ISSUE_COULD_NOT_BE_FOUND = (string)GetLocalizedText(46114);
      ERROR_JALTATRA_AUTHENTICATION = (string)GetLocalizedText(46198);
      ERROR_JALTATRA_AUTHENTICATION_JOIN = (string)GetLocalizedText(46262);
      ERROR_JALTATRA_CONNECT_INTERFACE = (string)GetLocalizedText(46336);
      ERROR_JALTATRA_INVALID_TOKEN = (string)GetLocalizedText(46406);
      ERROR_JALTATRA_NO_SERVER = (string)GetLocalizedText(46468);
      ERROR_JALTATRA_INVALID_SERVER = (string)GetLocalizedText(46522);
      ERROR_JALTATRA_UNRECOGNIZED = (string)GetLocalizedText(46586);
      ERROR_JALTATRA_CLIENT_CONFIG = (string)GetLocalizedText(46646);
      ERROR_DATAMODEL_UNKNOWN = (string)GetLocalizedText(46708);
      ERROR_UNKNOWN = (string)GetLocalizedText(46758);
      // The TEXT_COMPONENT_OPTION_ texts use keys separate from the COMPONENT_OPTION_ fields set
      // earlier, so each option value and its TEXT_ counterpart can change independently.
      TEXT_COMPONENT_OPTION_VISIBLE = (string)GetLocalizedText(46788);
      TEXT_COMPONENT_OPTION_HIDDEN = (string)GetLocalizedText(46850);
      TEXT_COMPONENT_OPTION_AUTO = (string)GetLocalizedText(46910);
      TEXT_COMPONENT_OPTION_SELECTED = (string)GetLocalizedText(46966);
      TEXT_COMPONENT_OPTION_NONE = (string)GetLocalizedText(47030);
      TEXT_STATUS = (string)GetLocalizedText(47086);
      TEXT_LIST_MESSAGE_TO_APPROVE = (string)GetLocalizedText(47112);
      TEXT_LIST_MESSAGE_APPROVED = (string)GetLocalizedText(47172);
      TEXT_LIST_MESSAGE_DISAPPROVED = (string)GetLocalizedText(47228);
      COMPONENTS_NOT_ALL_FOUND = (string)GetLocalizedText(47290);
      COMPONENTS_NONE_FOUND = (string)GetLocalizedText(47342);
      GUI_TLTP_COMPONENT_COLOR = (string)GetLocalizedText(47388);
      GUI_TLTP_SHOW_VIEWPOINT_INFO = (string)GetLocalizedText(47440);
      TEXT_ONLY_3D = (string)GetLocalizedText(47500);
      GUI_TLTP_SWITCH_BETWEEN_LIST_TILE_VIEW = (string)GetLocalizedText(47528);
      TEXT_VIEWPOINT_INFO_NO_VIEWPOINT = (string)GetLocalizedText(47608);
      TEXT_VIEWPOINT_INFO_NO_CAMERA = (string)GetLocalizedText(47676);
      TEXT_VIEWPOINT_INFO_ORTHO_CAM = (string)GetLocalizedText(47738);
      TEXT_VIEWPOINT_INFO_PERSP_CAM = (string)GetLocalizedText(47800);
      TEXT_VIEWPOINT_INFO_2D = (string)GetLocalizedText(47862);
      TEXT_SWITCH_ORTHO_TO_PERS = (string)GetLocalizedText(47910);
      TEXT_SWITCH_PERS_TO_ORTHO = (string)GetLocalizedText(47964);
      TEXT_COLORED_COMPONENTS_AS_SELECTED = (string)GetLocalizedText(48018);
      TEXT_COMPONENTS_NOT_FOUND = (string)GetLocalizedText(48092);
      GUI_LBL_ISSUE_DESCRIPTION_PREFIX = (string)GetLocalizedText(48146);
      GUI_LBL_CREATE_COMMENTS = (string)GetLocalizedText(48214);
      GUI_LBL_CREATE_VIEWPOINTS = (string)GetLocalizedText(48264);
      TEXT_LANGUAGE_HAS_CHANGED = (string)GetLocalizedText(48318);
      TEXT_LANGUAGE_HAS_CHANGED_HOST = (string)GetLocalizedText(48388);
      SETTINGS_IMPORT_LANGUAGE_FILE_DOESNT_EXIST = (string)GetLocalizedText(48452);
      SETTINGS_IMPORT_LANGUAGE_INVALID_FILE = (string)GetLocalizedText(48540);
      SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_TITLE = (string)GetLocalizedText(48618);
      SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_MISSING = (string)GetLocalizedText(48706);
      SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_NOT_FOUND = (string)GetLocalizedText(48798);
      SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_FOOT_NOTE = (string)GetLocalizedText(48894);
      GUI_CLEAR_MENU = (string)GetLocalizedText(48990);
      GUI_CLASH = (string)GetLocalizedText(49022);
      GUI_CLASHES = (string)GetLocalizedText(49044);
      GUI_CLASH_IMPORT_TITLE_ISSUE = (string)GetLocalizedText(49070);
      GUI_CLASH_IMPORT_TITLE_N_ISSUES = (string)GetLocalizedText(49130);
      GUI_CLASH_IMPORT_NOTE = (string)GetLocalizedText(49196);
      GUI_CLASH_IMPORT_ADD_RULE_NAME = (string)GetLocalizedText(49242);
      GUI_CLASH_IMPORT_COMPONENTS_NAMES = (string)GetLocalizedText(49306);
      GUI_CLASH_IMPORT_STOREY = (string)GetLocalizedText(49376);
      GUI_CLASH_IMPORT_NEAREST_GRID = (string)GetLocalizedText(49426);
      GUI_CLASH_IMPORT_NEAREST_SPACE = (string)GetLocalizedText(49488);
      GUI_CLASH_IMPORT_GENERATE = (string)GetLocalizedText(49552);
      GUI_ISSUES = (string)GetLocalizedText(49606);
      UI_UPDATE_ISSUES = (string)GetLocalizedText(49630);
      UI_SELECTED_ISSUES_ONLY = (string)GetLocalizedText(49666);
      UI_CLOSE_ISSUES_WHERE_ALL_CLASHES_ARE_SOLVED = (string)GetLocalizedText(49716);
      UI_REOPEN_PREVIOUSLY_CLOSED_ISSUES = (string)GetLocalizedText(49808);
      GUI_UPDATE = (string)GetLocalizedText(49880);
      TEXT_DLL_LOAD_FAILURE = (string)GetLocalizedText(49904);
      GUI_VERIFY_EMAIL = (string)GetLocalizedText(49950);
      GUI_VERIFY_EMAIL_EXPLANATION = (string)GetLocalizedText(49986);
      GUI_FIRSTNAME = (string)GetLocalizedText(50046);
      GUI_LASTNAME = (string)GetLocalizedText(50076);
      GUI_ROLE = (string)GetLocalizedText(50104);
      USERINFO_SELECT_ROLE = (string)GetLocalizedText(50124);
      // The eight USERINFO_ROLE_ texts are fetched in a fixed order. sRole itself starts as an
      // empty string and is not set from any of them here.
      USERINFO_ROLE_DIRECTOR = (string)GetLocalizedText(50168);
      USERINFO_ROLE_PROJECT_LEADER = (string)GetLocalizedText(50216);
      USERINFO_ROLE_BIM_MANAGER = (string)GetLocalizedText(50276);
      USERINFO_ROLE_BIM_MODELER = (string)GetLocalizedText(50330);
      USERINFO_ROLE_DESIGNER = (string)GetLocalizedText(50384);
      USERINFO_ROLE_ENGINEER = (string)GetLocalizedText(50432);
      USERINFO_ROLE_STUDENT = (string)GetLocalizedText(50480);
      USERINFO_ROLE_OTHER = (string)GetLocalizedText(50526);
      USERINFO_INVALID_EMAIL = (string)GetLocalizedText(50568);
      LICENSE_CHECKER_MISSING_MESSAGE = (string)GetLocalizedText(50616);
      TK_CLIP_PLANE_TEKLA_PROBLEM = (string)GetLocalizedText(50682);
      TEXT_NO_CLASH_ISSUE_MESSAGE = (string)GetLocalizedText(50740);
      UI_TMR_PROJECT_LEADER = (string)GetLocalizedText(50798);
      UI_TMR_EDITOR = (string)GetLocalizedText(50844);
      UI_TMR_VIEWER = (string)GetLocalizedText(50874);
      UI_TMR_REVIEWER = (string)GetLocalizedText(50904);
      GUI_TLTP_BOX = (string)GetLocalizedText(50938);
      // ZOOMMESSAGE_ORDER_2D_VIEW and ZOOMMESSAGE_ORDER_COMPONENTS_NOT_FOUND share the value 1, so
      // these two cannot be told apart by this number alone. The remaining values run 2 through 5.
      ZOOMMESSAGE_ORDER_2D_VIEW = 1;
      ZOOMMESSAGE_ORDER_COMPONENTS_NOT_FOUND = 1;
      ZOOMMESSAGE_ORDER_COMPONENTS_NOT_FOUND_LINKED_FILES = 2;
      ZOOMMESSAGE_ORDER_CLIPPINGPLANES = 3;
      ZOOMMESSAGE_ORDER_COLORED_COMPONENTS = 4;
      ZOOMMESSAGE_ORDER_PROJECTION_SWITCH = 5;
      BC_DEADLINE_PASSED = 3u;
      BC_TIMESTAMP_FORMAT_USER_LOCAL = 6u;
      // uint.MaxValue is 4294967295, which is larger than any count a List can reach (at most
      // int.MaxValue). No real list position can equal it, so iIssueIdx and iCommentIdx start
      // distinct from every valid index.
      iIssueIdx = uint.MaxValue;
      iCommentIdx = uint.MaxValue;
      // 86400 is 24 × 60 × 60, the number of seconds in a day.
      iSecondsInADay = 86400;
      // Filter state starts cleared. The four status flags and the approval flag are false, each
      // index filter starts at -1, iFilterDeadline is 0, and the two e-mail filters are empty
      // strings.
      bLicenseMessageShown = false;
      bHideInvisibleForAll = false;
      bShowActive = false;
      bShowResolved = false;
      bShowClosed = false;
      bShowToApprove = false;
      iFilterAreaIndex = -1;
      iFilterMilestoneIndex = -1;
      iFilterLabelIndex = -1;
      iFilterTypeIndex = -1;
      iFilterCustom1Index = -1;
      iFilterCustom2Index = -1;
      iFilterPriorityIdx = -1;
      iFilterFavoriteIdx = -1;
      iFilterDeadline = 0;
      sFilterAssignedToEmail = "";
      sFilterCreatedByEmail = "";
      bLicenseCheckedAndValid = false;
      // mWS_Params gets a fresh WebServiceParams instance, so it is not null once the class is
      // initialized.
      mWS_Params = new WebServiceParams();
      // The regex pattern itself comes from GetLocalizedText. RegexOptions.Compiled moves the
      // compilation cost into this one-time constructor, and Singleline lets '.' also match
      // newline characters. A pattern text that does not parse makes the Regex constructor throw
      // ArgumentException, which would fail the whole type initializer.
      srxExceptionCode = new Regex((string)GetLocalizedText(50984), RegexOptions.Compiled | RegexOptions.Singleline);
    }
  }
}
