/*
 * Declares the shared static state of the partial class Globals: in-memory settings, registry
 * value names, window and column sizes, filter choices, interface and error texts, count limits
 * and fixed numeric codes. Nearly all fields have no initializer. Until other code assigns them,
 * strings and lists hold null, numbers hold 0, DateTime holds its minimum and flags hold false.
 * Values are set in this file only for the consts, iIssueIdx, iCommentIdx, iSecondsInADay, the two
 * license flags, _activation, mWS_Params and srxExceptionCode. Every field is static, so one copy
 * exists per process and every reader sees the last value written; nothing here guards access
 * across threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using File = System.IO.File;
using System.Linq;
using System.Drawing;
using System.Data.SqlTypes;
using System.Diagnostics.Eventing.Reader;
using BCFLicenseManager;

namespace BCF_Manager
{
    internal partial class Globals
	{
        /// <summary>
        /// Public and static, so once assigned the value lasts for the life of the process, and any
        /// form that replaces it changes what every later reader gets.
        /// </summary>
        public static string sWSToken;
        public static string sApplicationPrefixApplication;
        public static string sApplicationPrefixSettings;
        /// <summary>
        /// These display strings start as null. String concatenation treats null as empty, so a
        /// caption built from them before assignment shows nothing rather than throwing.
        /// </summary>
        public static string sDisplayVersion;
        public static string sDisplayCopyRight;
        /// <summary>
        /// False until assigned, so any code testing this flag takes its false branch until a value
        /// is set.
        /// </summary>
        public static bool bMandatoryStarCloserToLabel;
        /// <summary>
        /// The single shared BC_ProjectManager reference. It is null until assigned, so member
        /// access through it before setup throws NullReferenceException.
        /// </summary>
        public static BC_ProjectManager mDataModel;
        /// <summary>
        /// These three are private, so the last-started version, the registry value name it is kept
        /// under and the expected version can only be read and compared by code inside the Globals
        /// parts.
        /// </summary>
        private static string sLastStartedVersion;
        private static string REG_VALUE_LAST_STARTED_VERSION;
        private static string sStartedVersionExpected;

        #region URL Consts
        /// <summary>
        /// These address texts are static fields, not consts. Their values are set at run time,
        /// each is null until then, and a new value is seen at once by every reader.
        /// </summary>
        public static string TEXT_EMPTY_JALTATRA_ADDRESS;
        public static string TEXT_WEBSITE_LIC1;
        public static string TEXT_WEBSITE_HELP;
        public static string TEXT_WEBSITE_HELP_ONLINE_OFFLINE;
        public static string TEXT_JOIN_JALTATRA_CREATE_ACCOUNT;
        public static string TEXT_URL_JALTATRA_COM;
        public static string TEXT_JALTATRA_FORGOT_PASSWORD;
        public static string TEXT_NOT_CONNECTED_MESSAGE_FROM_DM;
        public static string TEXT_URL_NEWVERSION_INFO_ZOOM;
        public static string TEXT_URL_NEWVERSION_INFO_BCFM;
        #endregion

        #region Text Consts

        #region GUI
        /// <summary>
        /// Static rather than const, like the other interface texts below, so a value written to
        /// one of them is seen by every later caller.
        /// </summary>
        public static string JALTATRA_APPLICATION_MANAGER;
        public static string sViewSetting;
        public static string sMinimizedState;
        public static string sLinkObjects;
        public static bool bSortAscending;
        public static bool bSaveSelected;
        public static bool bAskSaveManyComponents;
        /// <summary>
        /// Window positions default to 0, so a form placed from these fields before they are
        /// assigned lands at the top-left corner (0, 0).
        /// </summary>
        public static int iMainScreenPosX;
        public static int iMainScreenPosY;
        public static int iZoomScreenPosX;
        public static int iZoomScreenPosY;
        public static int iZoomScreenSizeX;
        public static int iZoomScreenSizeY;
        /// <summary>
        /// All four tile sizes are 0 until assigned. Any division by one of them before setup
        /// throws DivideByZeroException, for example a panel width divided by iTileSize to get a
        /// column count.
        /// </summary>
        public static int iTileSize;
        public static int iTileSizeSmall;
        public static int iTileSizeMedium;
        public static int iTileSizeLarge;
        /// <summary>
        /// Count limits start at 0, so a test such as count &gt; uiNrComponentsToSaveWarnLimit is
        /// true for every positive count until real limits are set. With a limit of 100, a count of
        /// 150 passes that test and a count of 80 does not.
        /// </summary>
        public static int uiNrComponentsToSaveWarnLimit;
        public static int uiNrComponentsToSaveUpperLimit;
        public static int uiNrComponentsToZoomToAskQuestion;
        public static int uiNrMaxComponentsToShowInList;
        public static int uiMaxNrComponentCount;

        /// <summary>
        /// Favorite colour codes: none is -1, and red, yellow and green run 0, 1 and 2. A colour
        /// code can therefore index a three-element list directly, with code 1 picking the second
        /// (yellow) entry. Code -1 must be tested first, because as a list or array index it
        /// throws.
        /// </summary>
        public const int favoritesSetNone = -1;
        public const int favoritesSetRed = 0;
        public const int favoritesSetYellow = 1;
        public const int favoritesSetGreen = 2;

        #endregion

        #endregion
        
        public static bool optimizeViewpoint;
        public static int tooLargeViewpoints;
        /// <summary>
        /// A long, so this limit can go above int.MaxValue (2,147,483,647); it is 0 until assigned.
        /// </summary>
        public static long iMaxTryElementCategoryCount;

        /// <summary>
        /// saveComponentColorSV and saveComponentColor further down are separate fields, so setting
        /// one leaves the other unchanged.
        /// </summary>
        public static bool saveComponentColorSV;

        /// <summary>
        /// The two title flags are independent; both can be true at once, since nothing here ties
        /// them together.
        /// </summary>
        public static bool appendTestnameToTitle;
        public static bool appendFoldernameToTitle;

        public static bool showComponentColor;
        public static bool saveComponentColor;

        public static bool _isTileView; // tiles or list
        /// <summary>
        /// sLanguage and sLanguagePath start as null. Path.Combine throws ArgumentNullException on
        /// a null part, so the path must be assigned before file names are built from it.
        /// </summary>
        public static string sLanguage;
        public static string sLanguagePath;
        public static bool bKeepProjectionMode;

        public static bool bAllowStatisticsTracking;
        public static string sLastDirectoryUsed;  // used in load and save bcf dialogs

        #region Clash Settings
        /// <summary>
        /// All four clash flags start false. bSaveCameraAndSectionPlanesOnly and bSaveSnapshotOnly
        /// are separate fields, so both can be true at the same time, and code reading them has to
        /// decide which one wins.
        /// </summary>
        public static bool bClashCreateComments;
        public static bool bClashCreateViewpoints;
        public static bool bSaveCameraAndSectionPlanesOnly;
        public static bool bSaveSnapshotOnly;
        #endregion
        #region User account settings

        /// <summary>
        /// Name and role start as null. Joining them with + gives an empty string, but calling a
        /// method on one, such as Trim, throws NullReferenceException.
        /// </summary>
        public static string sFirstName;
        public static string sLastName;
        public static string sRole;

        #endregion

        #region Internal consts
        public static string runningApp;
        public static string sUnzipPath; // unzipping *.bcf
        public static string sSnapshotTempPath; // for saving temporal snapshots
        public static string sLicensefilePath; // for reading license parameters
        public static string sLicenseManagerPath; // for license manager of BCF Manager
        public static string sLicenseModulePathSys32; // for license module in sys32 
        public static string customLanguagePath;
        #endregion

        #region MRU consts
        /// <summary>
        /// Unassigned ints start at 0, which is also the first valid list index.
        /// CLASH_TEST_SELECT_ALL_INDEX must therefore get its value before it is compared with a
        /// selected index.
        /// </summary>
        public static int MAX_MRU;
        public static int MRU_TEXT_WIDTH;
        public static int CLASH_TEST_SELECT_ALL_INDEX;

        /// <summary>
        /// The recent-file list is null until a List&lt;string&gt; is assigned, so calling Add or
        /// Count on it before then throws NullReferenceException.
        /// </summary>
        public static System.Collections.Generic.List<string> MRUs;
        #endregion

        #region made public for access from ConnectForm
        /// <summary>
        /// A uint, so it can hold no negative id; it reads 0 until assigned.
        /// </summary>
        public static uint lastAssignedToId;
        #endregion

        #region new vars to save
        /// <summary>
        /// Starts at 0, the first index, not -1, so an unassigned value looks like a real first
        /// selection.
        /// </summary>
        public static int iLastTestSelected;
        public static string activationEmail;
        #endregion

        #region ZoomMessage settings
        /// <summary>
        /// Null until a list is assigned; reading Count or looping over it before then throws
        /// NullReferenceException.
        /// </summary>
        public static List<Globals.ZoomMessage> lZoomMessages;
        #endregion

        #region MRU consts
        /// <summary>
        /// The project list has its own cap, independent of MAX_MRU and MAX_MRU_CONNECT, so
        /// changing one limit does not change the other lists.
        /// </summary>
        public static int MAX_MRU_PROJECT;
        public static List<Globals.ProjectInfo> MRUs_Project;
        public static Globals.ProjectInfo piCurrent;
        public static bool bSaveToProjectMRU;
        #endregion

        #region MRU consts
        /// <summary>
        /// Null until assigned, like the other two recent lists.
        /// </summary>
        public static int MAX_MRU_CONNECT;
        public static List<Globals.MRU_Connect> MRUs_Connect;
        #endregion

        #region SYNC GUI text consts
        /// <summary>
        /// These labels are consts, so they stay the same whatever language is chosen, unlike the
        /// static string fields that are filled at run time.
        /// </summary>
        public const string TEXT_BCF_PERSPECTIVE = "Perspective";
        public const string TEXT_BCF_ORTHOGONAL = "Orthogonal";
        public const string TEXT_BCF_DRAWING = "Drawing";
        public const string GUI_JALTATRA = "JaltaTra";
        #endregion

        #region login info
        /// <summary>
        /// Public static strings, so any form can change the current project guid or space, and
        /// every other reader then sees the new value; both are null until assigned.
        /// </summary>
        public static string sCurrentProjectGuid;
        public static string sCurrentSpace;
        #endregion

        #region Messages
        /// <summary>
        /// As consts, these messages exist before any language file is read and do not change with
        /// the chosen language.
        /// </summary>
        public const string TEXT_NO_LANGUAGES_INSTALLED = "There are no languages installed.";
        public const string TEXT_COULD_NOT_LOAD_LANGUAGE = "Could not load language";
        /// <summary>
        /// The first half ends with an opening quote and the second half starts with the closing
        /// one. Putting a language name between them, say Deutsch, gives "Could not load language
        /// file for 'Deutsch'." followed by a line break and "Switching to English.".
        /// </summary>
        public const string TEXT_SELECTED_LANGUAGE_NOT_INSTALLED1 = "Could not load language file for '";
        public const string TEXT_SELECTED_LANGUAGE_NOT_INSTALLED2 = "'.\nSwitching to English.";
        /// <summary>
        /// Two wordings of the same failure. Both contain \n, so a message box shows each on two
        /// lines.
        /// </summary>
        public const string TEXT_LANGUAGES_NOT_INSTALLED = "Could not load language files.\nPlease reinstall the BCF Manager";
        public const string TEXT_LANGUAGES_NOT_INSTALLED_UC = "Could not load BCF Manager language files.\nPlease reinstall the application";

        #endregion
        #region Dialog vars
        public static string FILE_SNAPSHOT;
        #endregion

        #region Register value keys
        /// <summary>
        /// The registry key names are private and unset here. Registry calls such as OpenSubKey
        /// throw ArgumentNullException on a null name, so these must be assigned before any setting
        /// is read or written through them.
        /// </summary>
        private static string REG_KEY1;
        private static string REG_KEY_BCF;
        private static string REG_KEY_JALTATRA;
        // - string -
        private static string REG_VALUE1;
        /// <summary>
        /// Each field holds the name of one registry value. The number only tells the fields apart;
        /// which setting a field stands for is fixed where it is assigned and used.
        /// </summary>
        private static string REG_VALUE2;
        private static string REG_VALUE3;
        private static string REG_VALUE4;
        private static string REG_VALUE5;
        private static string REG_VALUE6;
        private static string REG_VALUE7;
        private static string REG_VALUE8;
        private static string REG_VALUE9;
        private static string REG_VALUE10;
        private static string REG_VALUE11;
        private static string REG_VALUE12;
        private static string REG_VALUE013;
        private static string REG_VALUE14;
        private static string REG_VALUE15;
        private static string REG_VALUE16;
        private static string REG_VALUE17;
        private static string REG_VALUE18;
        private static string REG_VALUE19;
        private static string REG_VALUE20;
        private static string REG_VALUE21;
        private static string REG_VALUE22;
        private static string REG_VALUE23;
        private static string REG_VALUE24;
        private static string REG_VALUE25;
        private static string REG_VALUE26;
        private static string REG_VALUE28;
        private static string REG_VALUE29;
        private static string REG_VALUE30;
        private static string REG_VALUE31;
        private static string REG_VALUE32;
        private static string REG_VALUE33;
        private static string REG_VALUE34;
        private static string REG_VALUE35;

        /// <summary>
        /// Private name of the registry value for the colour flag, kept apart from the numbered
        /// REG_VALUE fields.
        /// </summary>
        private static string REG_VALUE_COLOR_ENABLED;
        // - proxy server -
        public static string sProxyServer;
        /// <summary>
        /// A plain int that is 0 until assigned. TCP ports run from 1 to 65535, so 0 is never a
        /// usable proxy port, and code reading this field has to treat 0 as not set.
        /// </summary>
        public static int iProxyPort;
        public static string sProxyName;
        public static string sProxyPass;
        /// <summary>
        /// bProxyEnabled and bProxyUse are independent flags; both start false, and setting one
        /// does not change the other.
        /// </summary>
        public static bool bProxyEnabled;
        public static bool bProxyUse;
        /// <summary>
        /// Private value names, one per stored proxy setting, readable only from code in the
        /// Globals parts.
        /// </summary>
        private static string REG_VALUE_PROXY_SERVER;
        private static string REG_VALUE_PROXY_PORT;
        private static string REG_VALUE_PROXY_NAME;
        private static string REG_VALUE_PROXY_PASS;
        private static string REG_VALUE_PROXY_ENABLED;
        #endregion
        #region Window consts
        /// <summary>
        /// Each DEFAULT_HEADERWIDTH_* field matches, by name, one iDgvIssues_HeaderWidth_* or
        /// iComments_HeaderWidth_* field and one REG_VALUE_HEADERWIDTH_* name below. Adding a
        /// column therefore means adding all three.
        /// </summary>
        public static int DEFAULT_MAIN_WINDOW_WIDTH;
        public static int DEFAULT_MAIN_WINDOW_HEIGHT;
        public static int DEFAULT_HEADERWIDTH_ISSUEINDEX;
        public static int DEFAULT_HEADERWIDTH_DATE;
        public static int DEFAULT_HEADERWIDTH_TITLE;
        public static int DEFAULT_HEADERWIDTH_ASSIGNED;
        public static int DEFAULT_HEADERWIDTH_STATUS;
        public static int DEFAULT_HEADERWIDTH_FAVORITES;
        public static int DEFAULT_HEADERWIDTH_TOPUBLISH;
        public static int DEFAULT_HEADERWIDTH_AUTHOR;
        public static int DEFAULT_HEADERWIDTH_COMMENTDATE;
        public static int DEFAULT_HEADERWIDTH_COMMENTTEXT;
        public static int DEFAULT_HEADERWIDTH_COMMENTAUTHOR;
        #endregion
        #region BCF consts
        public static string JALTATRA_URL;
        public static string ISSUE_COLUMNNAME_FAVORITES;
        public static string ISSUE_COLUMNNAME_TOPUBLISH;
        // LICENSE
        public static string FILENAME_LICENSE_CHECKER;
        /// <summary>
        /// Holds default(DateTime), which is DateTime.MinValue, until assigned. A test such as
        /// LICENSE_END_DATE &lt; DateTime.Now is therefore true before any license data is loaded.
        /// </summary>
        public static string LICENSE_KEY;
        /// <summary>
        /// 0 until assigned, so a test like version &gt;= LICENSE_VERSION_MINIMUM passes for every
        /// non-negative version until a minimum is set.
        /// </summary>
        public static int LICENSE_VERSION_MINIMUM;
        public static DateTime LICENSE_END_DATE;
        // LICENSE CODE END
        public static string DATE_CURRENT_CULTURE_FORMAT;
        /// <summary>
        /// DateTime.ToString(null) falls back to the general "G" format, but DateTime.ParseExact
        /// throws ArgumentNullException on a null format. These format fields need values before
        /// any date is parsed with them.
        /// </summary>
        public static string DATE_DMY_FORMAT;
        public static string DATETIME_DMY_FORMAT;
        public static string DATETIME_YMD_FORMAT;
        /// <summary>
        /// Not consts, so compare against them only after assignment. Until then, a test such as x
        /// == NO_DEADLINE is true for any null x.
        /// </summary>
        public static string NO_DEADLINE;
        public static string EMPTY_IFC_GUID;
        /// <summary>
        /// The five COMPONENT_OPTION_* fields share their suffixes with the five
        /// TEXT_COMPONENT_OPTION_* fields further down. They are separate fields, so setting one
        /// does not set the other.
        /// </summary>
        public static string COMPONENT_OPTION_VISIBLE;
        public static string COMPONENT_OPTION_HIDDEN;
        public static string COMPONENT_OPTION_AUTO;
        public static string COMPONENT_OPTION_SELECTED;
        public static string COMPONENT_OPTION_NONE;
        #endregion
        /// <summary>
        /// UNASSIGNED and GUI_UNASSIGNED are separate fields, so each needs its own value.
        /// </summary>
        public static string UNASSIGNED;
        public static int DEFAULT_TILESIZE;
        /// <summary>
        /// The two const names here are fixed at compile time and built into each use.
        /// TEXT_UNZIP_FOLDER_CANNOT_BE_REMOVED, between them, is set at run time.
        /// </summary>
        public const string GUI_JALTATRA_BCF_MANAGER = "JaltaTra BCF Manager";
        public static string TEXT_UNZIP_FOLDER_CANNOT_BE_REMOVED;
        public const string GUI_BCF_MANAGER = "BCF Manager";
        #region Window var
        /// <summary>
        /// The current size pair is kept apart from DEFAULT_MAIN_WINDOW_WIDTH and
        /// DEFAULT_MAIN_WINDOW_HEIGHT, and each side has its own REG_VALUE_WINDOW_* name.
        /// </summary>
        public static int iMainWindowWidth;
        public static int iMainWindowHeight;
        private static string REG_VALUE_WINDOW_WIDTH;
        private static string REG_VALUE_WINDOW_HEIGHT;
        #endregion

        #region DataGridIssueHeaderWidth var
        /// <summary>
        /// Eight issue-column widths, each with a matching registry value name below. A width of 0
        /// from an unset field is below a DataGridViewColumn's minimum width, so assigning it to a
        /// column's Width throws ArgumentOutOfRangeException.
        /// </summary>
        public static int iDgvIssues_HeaderWidth_IssueIndex;
        public static int iDgvIssues_HeaderWidth_Date;
        public static int iDgvIssues_HeaderWidth_Title;
        public static int iDgvIssues_HeaderWidth_Assigned;
        public static int iDgvIssues_HeaderWidth_Status;
        public static int iDgvIssues_HeaderWidth_Favorites;
        public static int iDgvIssues_HeaderWidth_ToPublish;
        public static int iDgvIssues_HeaderWidth_Author;
        private static string REG_VALUE_HEADERWIDTH_ISSUEINDEX;
        private static string REG_VALUE_HEADERWIDTH_DATE;
        private static string REG_VALUE_HEADERWIDTH_TITLE;
        private static string REG_VALUE_HEADERWIDTH_STATUS;
        private static string REG_VALUE_HEADERWIDTH_ASSIGNED;
        private static string REG_VALUE_HEADERWIDTH_FAVORITES;
        private static string REG_VALUE_HEADERWIDTH_TOPUBLISH;
        private static string REG_VALUE_HEADERWIDTH_AUTHOR;
        #endregion

        #region DataGridCommentHeaderWidth var
        /// <summary>
        /// Three comment-column widths, each paired with one REG_VALUE_HEADERWIDTH_COMMENT_* name,
        /// in the same pattern as the issue columns.
        /// </summary>
        public static int iComments_HeaderWidth_CommentDate;
        public static int iComments_HeaderWidth_CommentText;
        public static int iComments_HeaderWidth_CommentAuthor;
        private static string REG_VALUE_HEADERWIDTH_COMMENT_DATE;
        private static string REG_VALUE_HEADERWIDTH_COMMENT_TEXT;
        private static string REG_VALUE_HEADERWIDTH_COMMENT_AUTHOR;
        #endregion

        #region For ZoomMessages
        public static string TEXT_SETTINGS_EMPTY_USERNAME;
        public static string TEXT_QUOTE;
        public static string TEXT_NO_3D_CAMERA;
        public static string TEXT_2D_CANT_ZOOM;
        public static string TEXT_SELECT_PROJECT;
        #endregion

        #region delcommentui
        public static string GUI_EDIT;
        public static string GUI_EDIT_COMMENT;
        public static string GUI_VIEW_COMMENT;
        public static string GUI_ADD_COMMENT;
        public static string TEXT_NO_COMMENT;
        #endregion
        #region Issue status option text
        /// <summary>
        /// STATUS_* and ST_* are two separate sets of status words. ST_ has an extra ST_APPROVED,
        /// so the two sets do not map one to one.
        /// </summary>
        public static string STATUS_ACTIVE;
        public static string STATUS_RESOLVED;
        public static string STATUS_CLOSED;
        #endregion

        #region Status text
        public static string ST_ACTIVE;
        public static string ST_CLOSED;
        public static string ST_RESOLVED;
        public static string ST_APPROVED;
        #endregion
        #region FilterInfoMessages
        /// <summary>
        /// Fragments such as TEXT_FILTERINFO_OR and ISSUE_FILTER_OR_STATUS are partial phrases, not
        /// whole messages. Joined with + while still null, they add nothing to the result.
        /// </summary>
        public static string TEXT_FILTERINFO_OR;
        public static string TEXT_FILTERINFO_ACTIVE;
        public static string TEXT_FILTERINFO_RESOLVED;
        public static string TEXT_FILTERINFO_CLOSED;

        public static string ISSUE_FILTER_OF_TYPE;
        public static string ISSUE_FILTER_WITH_PRIORITY;
        public static string ISSUE_FILTER_ASSIGNED_TO;
        public static string ISSUE_FILTER_IN_MILESTONE;
        public static string ISSUE_FILTER_AND_AREA;
        public static string ISSUE_FILTER_IN_AREA;
        public static string ISSUE_FILTER_CREATED_BY;
        public static string ISSUE_FILTER_WITH_LABEL;
        public static string ISSUE_FILTER_BEFORE_DEADLINE;

        /// <summary>
        /// These menu texts sit next to the filter texts but are separate fields; GUI_MENU_DISCARD
        /// in the conflict group below is a different field from GUI_MENU_DISCARD_RELOAD here.
        /// </summary>
        public static string GUI_MENU_OVERWRITE_PUBLISH;
        public static string GUI_MENU_PUT_ON_HOLD;
        public static string GUI_MENU_ALLOW_PUBLISH;
        public static string GUI_MENU_PUBLISH_NOW;
        public static string GUI_MENU_DISCARD_RELOAD;
        public static string GUI_MENU_RELOAD;
        public static string GUI_MENU_NO_OPTIONS;

        public static string ISSUE_FILTER_OR_STATUS;
        public static string ISSUE_FILTER_STATUS_ISSUES;
        public static string ISSUE_FILTER_STATUS_ISSUES_VISIBLE_FOR_TM;

        public static string TEXT_FILTERINFO_ALL_ISSUES;
        public static string TEXT_FILTERINFO_HIDE;
        #endregion
        #region Visibility text
        public static string TEXT_VISIBLE_FOR_ALL;
        public static string TEXT_VISIBLE_FOR_YOU;
        #endregion
        #region GUI for Settings:
        /// <summary>
        /// STNG_* and GUI_* prefixes are mixed in this group, so search under both prefixes when
        /// renaming a settings label.
        /// </summary>
        public static string STNG_EMAIL;
        public static string STNG_EMAIL_NOTE;
        public static string STNG_PASSWORD;
        public static string STNG_ADDRESS;
        public static string STNG_PORT;
        public static string STNG_USERNAME;
        public static string STNG_TEST;
        public static string STNG_PROXY_NOTE;
        public static string STNG_PROXY_SERVER;
        public static string STNG_ENABLE_PROXY_SERVER;
        public static string GUI_LBL_PROJECTION_MODE;
        public static string GUI_STNG_GROUP_ZOOMTO;
        public static string GUI_LBL_STAY_ORTHO;
        public static string GUI_LBL_ZOOM_PROJECTION_MODE_EXPLANATION;
        public static string GUI_STNG_VIEW;
        public static string GUI_LBL_VIEW_EXTENSION;
        public static string GUI_LBL_VIEW_EXPLANATION;
        public static string GUI_TLTP_TEST_CONNECTION;
        public static string GUI_DISCARD_AND_RELOAD_PROJECT;

        #endregion

        #region User account
        public static string GUI_GRP_LANGUAGE;
        public static string GUI_LBL_LANGUAGE;
        public static string GUI_GRP_SYSTEM;
        public static string GUI_LBL_ALLOWSTATISTICSTRACKING;
        public static string GUI_LBL_PROJECT;
        public static string GUI_LBL_PROJECTS;
        public static string GUI_FORGOT_PASSWORD;
        public static string GUI_CONNECT;
        public static string GUI_DISCONNECT;
        public static string GUI_CONNECT2;
        public static string GUI_LBL_REMEMBER_ME;
        public static string GUI_LOG_IN;
        public static string GUI_LBL_SAVE_CONNECTION_TO_BCP_FILE;
        public static string GUI_LBL_CREATE_ACCOUNT;
        #endregion
        #region Activation
        public static string LA_OK_ACTIVATE_BTN;
        public static string LA_MESSAGE_TOKEN_BLOCKED;
        #endregion
        #region Common
        public static string GUI_INFO;
        #endregion

        #region Info version
        public static string TEXT_LICENSE_INFO1;
        public static string TEXT_LICENSE_INFO2;
        public static string TEXT_LICENSE_INFO4;
        public static string INFO_LBL_API;
        public static string INFO_LBL_WS;
        public static string INFO_LBL_DB;
        public static string TEXT_NOT_CONNECTED;
        public static string INFO_VERSION_BUILD;
        #endregion

        #region License
        /// <summary>
        /// The three TEXT_NO_LICENSE_BUTTON* fields are separate button captions, so each needs its
        /// own value.
        /// </summary>
        public static string GUI_SETTINGS;
        public static string TEXT_LICENSE_WARNING_WILL_EXPIRE;
        public static string TEXT_LICENSE_WARNING_EXPIRED;
        public static string TEXT_LICENSE_INVALID_VERSION;
        public static string TEXT_LICENSE_INVALID_PC;
        public static string TEXT_LICENSE_CANT_VALIDATE;
        public static string TEXT_LICENSE_CANT_VALIDATE_USER;
        public static string TEXT_NO_LICENSE_MESSAGE;
        public static string TEXT_NO_LICENSE_BUTTON1;
        public static string TEXT_NO_LICENSE_BUTTON2;
        public static string TEXT_NO_LICENSE_BUTTON2A;

        #endregion

        #region Conflict dialog
        /// <summary>
        /// Conflict-dialog texts; every one is a plain static string, so a dialog built before
        /// assignment shows empty captions.
        /// </summary>
        public static string GUI_UPDATE_ISSUE;
        public static string GUI_CONFLICT;
        public static string GUI_VIEW_IN_BC;
        public static string GUI_ISSUE_CHANGED;
        public static string GUI_CHOOSE_ACTION;
        public static string GUI_SAVE_CHANGES;
        public static string GUI_DISCARD_RELOAD_CHANGES;
        public static string GUI_MENU_DISCARD;
        #endregion

        #region Issue UI
        #region Issue Buttons, Menu's

        public static string GUI_PUBLISH;
        public static string GUI_HELP;
        public static string GUI_SAVE;
        public static string GUI_APPROVE;
        public static string GUI_REJECT;

        #endregion
        #region All ui text
        public static string GUI_LBL_ISSUE_TITLE;
        public static string GUI_LBL_ISSUE_DEADLINE;
        public static string GUI_LBL_ISSUE_APPROVAL;
        public static string GUI_LBL_ISSUE_VISIBILITY;
        public static string GUI_LBL_ISSUE_DESCRIPTION;

        public static string GUI_REACTIVATE;
        public static string GUI_REOPEN;
        public static string GUI_RESOLVE;
        public static string GUI_RESOLVE_CLOSE;

        public static string GUI_LBL_INDICATE_REQUIRED;
        public static string GUI_LBL_COMMENT;
        public static string GUI_LBL_NOTIFIERS;
        public static string GUI_LBL_COMPONENT_CHOOSE;
        public static string GUI_LBL_SAVE_SELECTED;
        public static string GUI_LBL_SAVE_COLORED;
        public static string TEXT_SELECT_DESELECT;
        #endregion
        #region All listbox titles
        public static string TEXT_RECIPIENTS;
        public static string TEXT_LABELS;
        public static string TEXT_APPROVERS;
        #endregion
        #region Issue Tooltips
        /// <summary>
        /// Passing a null caption to ToolTip.SetToolTip removes the tip. An unset tooltip field
        /// therefore hides the tip rather than failing.
        /// </summary>
        public static string GUI_TLTP_TAKE_SCREENSHOT;
        public static string GUI_TLTP_OPEN_IMAGE;
        public static string GUI_TLTP_PASTE_IMAGE;
        public static string GUI_TLTP_EDIT_IMAGE;
        public static string GUI_TLTP_DELETE_VIEWPOINT;
        #endregion
        #endregion

        #region IssueFilterText

        public static string GUI_ISSUE_FILTER;
        public static string GUI_RESET;
        public static string GUI_FILTER_ACTIVE;
        public static string GUI_FILTER_RESOLVED;
        public static string GUI_FILTER_CLOSED;
        public static string GUI_FILTER_NOT_VISIBLE_FOR_ALL;
        public static string GUI_FILTER_SHOW_IN_LIST;
        public static string GUI_FILTER_TO_APPROVE;
        public static string GUI_LBL_ISSUE_TYPE;
        public static string GUI_LBL_ISSUE_PRIORITY;
        public static string GUI_LBL_ISSUE_AREA;
        public static string GUI_LBL_ISSUE_ASSIGNED;
        public static string GUI_LBL_ISSUE_MILESTONE;
        public static string GUI_LBL_ISSUE_BEFORE_DEADLINE;
        public static string GUI_LBL_ISSUE_LABEL;
        public static string ISSUE_LBL_LABELS_TITLE;
        public static string GUI_LBL_ISSUE_CREATOR;
        #endregion

        #region ViewpointInfoText

        public static string GUI_VIEWPOINT_INFO;
        public static string GUI_COLUMN_IFC_GUID;
        public static string GUI_COLUMN_VISIBLE;
        public static string GUI_COLUMN_SELECTED;
        public static string GUI_COLUMN_COLOR;
        public static string GUI_COLUMN_IFC_TYPE;

        #endregion

        #region ComponentStatusText

        public static string GUI_CHECK_COMPONENTS;
        public static string GUI_LBL_IFC_GUID_COPY;
        public static string GUI_LBL_REVIT_ID_COPY;
        #endregion

        #region StringsForIssueList

        /// <summary>
        /// The GUI_COLUMN_* prefix is also used by the viewpoint-info columns above, such as
        /// GUI_COLUMN_IFC_GUID, so the prefix alone does not tell which grid a header belongs to.
        /// </summary>
        public static string GUI_COLUMN_NR;
        public static string GUI_COLUMN_MODIFIED;
        public static string GUI_COLUMN_TITLE;
        public static string GUI_COLUMN_ASSIGNED;
        public static string GUI_COLUMN_STATUS;
        public static string GUI_COLUMN_ACTION;
        public static string GUI_COLUMN_FAVORITES;
        public static string GUI_COLUMN_CREATED;
        public static string GUI_COLUMN_COMMENT;
        public static string GUI_COLUMN_AUTHOR;
        public static string GUI_COLUMN_SNAPSHOT;

        #endregion

        #region Favorite color set context menu items
        /// <summary>
        /// Three groups of three, each in the order red, yellow, green, matching favoritesSetRed,
        /// favoritesSetYellow and favoritesSetGreen (0, 1, 2). Putting a group in an array in that
        /// order lets a favorite code pick its string directly, with code 2 giving the green entry.
        /// </summary>
        public static string GUI_MENU_SHOW_RED_FAVORITES;
        public static string GUI_MENU_SHOW_YELLOW_FAVORITES;
        public static string GUI_MENU_SHOW_GREEN_FAVORITES;
        public static string GUI_MENU_SET_RED_FAVORITE;
        public static string GUI_MENU_SET_YELLOW_FAVORITE;
        public static string GUI_MENU_SET_GREEN_FAVORITE;
        public static string GUI_MENU_RESET_RED_FAVORITE;
        public static string GUI_MENU_RESET_YELLOW_FAVORITE;
        public static string GUI_MENU_RESET_GREEN_FAVORITE;
        public static string GUI_FILTER_RED_FAVORITES;
        public static string GUI_FILTER_YELLOW_FAVORITES;
        public static string GUI_FILTER_GREEN_FAVORITES;
        #endregion

        #region UI stuff
        /// <summary>
        /// These texts come in _S and _P pairs for components, clipping planes, annotations and
        /// lines; all eight are separate fields.
        /// </summary>
        public static string TEXT_NOT_CHECKED;
        public static string TEXT_COMPONENT_NOT_FOUND;
        public static string TEXT_COMPONENT_LC_S;
        public static string TEXT_COMPONENT_LC_P;
        public static string TEXT_CLIPPING_PLANE_LC_S;
        public static string TEXT_CLIPPING_PLANE_LC_P;
        public static string TEXT_ANNOTATION_LC_S;
        public static string TEXT_ANNOTATION_LC_P;
        public static string TEXT_LINE_LC_S;
        public static string TEXT_LINE_LC_P;
        public static string TEXT_VISIBLE_LC;
        public static string TEXT_SELECTED_LC;
        public static string TEXT_COLORED_LC;
        public static string GUI_BIG_SNAPSHOT;
        public static string GUI_EDIT_ISSUE;
        public static string GUI_EDIT_N_ISSUES;
        public static string GUI_VIEW_ISSUE;
        public static string GUI_RESOLVE_ISSUE;
        public static string GUI_CLOSE_ISSUE;
        public static string GUI_REACTIVATE_ISSUE;
        public static string GUI_REOPEN_ISSUE;
        public static string TEXT_STATUS_CHANGED_NOT_PUBLISHED;
        public static string GUI_LBL_OFFLINE_PROJECT;
        public static string GUI_ADD_ISSUE;
        public static string TEXT_NEW_ISSUE_ERROR;
        #endregion

        #region IssueHandling

        /// <summary>
        /// The four view-size captions match iTileSizeSmall, iTileSizeMedium and iTileSizeLarge by
        /// name only; nothing here links their values.
        /// </summary>
        public static string GUI_LIST;
        public static string GUI_SMALL;
        public static string GUI_MEDIUM;
        public static string GUI_LARGE;
        public static string TEXT_BCF_MANAGER_NOT_UP_TO_DATE;
        public static string TEXT_BCF_MANAGER_DOWNLOAD_NEW_VERSION;

        public static string TEXT_SAVE_ISSUES_ERROR;
        #endregion

        #region Common
        /// <summary>
        /// Common captions shared by many dialogs, so changing one value changes every dialog that
        /// reads it.
        /// </summary>
        public static string GUI_OK;
        public static string GUI_IMPORT;
        public static string GUI_ALL;
        public static string GUI_YES;
        public static string GUI_NO;
        public static string GUI_CANCEL;
        public static string GUI_CLOSE;
        public static string GUI_MOREINFO;
        public static string GUI_INSTALL;
        public static string GUI_NEXT;
        public static string GUI_UNASSIGNED;
        public static string GUI_OFFLINE;
        #endregion

        #region Exceptions

        public static string TEXT_ERROR_CREATING_SNAPSHOT;
        public static string ERROR_TEXT_COULD_NOT_OPEN_PROJECT;
        public static string TEXT_DELETE_ISSUE_QUESTION;
        public static string TEXT_DELETE_ISSUES_QUESTION;
        public static string ERROR_TEXT_COULD_NOT_DELETE_ISSUE;
        public static string TEXT_DELETE_COMMENT_QUESTION;
        public static string ERROR_TEXT_COULD_NOT_DELETE_COMMENT;

        public static string TEXT_CONNECT_TEXT_OK;
        public static string TEXT_CONNECT_PROXY_TEXT_OK;
        public static string TEXT_COULD_NOT_CONNECT_AUTH_1;

        /// <summary>
        /// One field per publish failure, none shared, so each must be given its own value.
        /// </summary>
        public static string TEXT_PROJECT_PUBLISH_ERROR_CONN;
        public static string TEXT_PROJECT_PUBLISH_ERROR_MODIFIED;
        public static string TEXT_PROJECT_PUBLISH_ERROR_INACTIVE;
        public static string TEXT_PROJECT_PUBLISH_ERROR_ACCESS_DENIED;
        public static string TEXT_PROJECT_PUBLISH_ERROR_EDIT_RIGHTS_REVOKED;
        public static string TEXT_PUBLISH_ERROR_ASSIGN;
        public static string TEXT_PUBLISH_ERROR_ASSIGN_UNKNOWN;

        /// <summary>
        /// There are four custom label fields, but the filter group below holds only
        /// iFilterCustom1Index and iFilterCustom2Index, so just two custom fields have a stored
        /// filter index.
        /// </summary>
        public static string TEXT_AREA;
        public static string TEXT_MILESTONE;
        public static string TEXT_ISSUE_TYPE;
        public static string TEXT_VISIBILITY_TYPE;
        public static string TEXT_CUSTOM_FIELD;
        public static string GUI_LBL_CUSTOM_ONE;
        public static string GUI_LBL_CUSTOM_TWO;
        public static string GUI_LBL_CUSTOM_THREE;
        public static string GUI_LBL_CUSTOM_FOUR;

        public static string TEXT_PUBLISH_ERROR_NOT_VALID_ANYMORE;
        public static string TEXT_PUBLISH_ERROR_ISSUE_LABELS;
        public static string TEXT_PUBLISH_ERROR_ISSUE_CLOSE_RIGHTS;
        public static string TEXT_PUBLISH_ERROR_SINGLE_ISSUE;
        public static string TEXT_PUBLISH_ERROR_SINGLE_ISSUE_CONN;


        public static string TEXT_REFRESH_ERROR;
        public static string TEXT_REFRESH_ERROR_CONN;

        public static string TEXT_RECENT_JALTATRA_PROJECTS;
        public static string TEXT_RECENT_BCF_FILES;

        public static string TEXT_RELOAD_ERROR_SINGLE_ISSUE;
        public static string TEXT_RELOAD_ERROR_SINGLE_ISSUE_CONN;
        public static string TEXT_PUBLISH_ERROR_SINGLE_ISSUE_MODIFIED;
        public static string TEXT_MULTI_EDIT_ONLINE;
        #endregion

        public static string GUI_EMPTY_TEXT;
        public static string TEXT_LICENSE_MANAGER_START_ERROR;
        public static string TEXT_NEW_VIEWPOINT_ERROR;
        public static string TEXT_SAVE_CHANGES_LOST;
        public static string TEXT_QUESTION_CONTINUE;
        public static string TEXT_SAVE_CHANGES_ONLINE;
        public static string TEXT_SAVE_CHANGES_OFFLINE;
        public static string TEXT_ALL_ELEMENTS_TO_VIEWPOINT;
        public static string TEXT_TOO_MANY_ELEMENTS_TO_VIEWPOINT;
        public static string TEXT_DOWNLOAD_ALL_COMPONENTS;
        public static string TEXT_DOWNLOAD_ALL_COMPONENTS_CHOOSE_NO;
        public static string TEXT_WRONG_VIEW_DATA;
        public static string TEXT_2D_EMPTY_VIEWNAME;
        public static string TEXT_NO_VIEWPOINT;
        public static string TEXT_NO_DEFAULT_VIEWPOINT;

        #region MainMenu

        public static string GUI_IMPORT_BCF_FILE;
        public static string GUI_EXPORT_BCF_FILE;
        public static string GUI_TLTP_ADD_NEW_ISSUE;
        public static string GUI_TLTP_DELETE_SELECTED_ISSUE;
        public static string GUI_TLTP_DELETE_SELECTED_COMMENT;
        public static string GUI_TLTP_CONNECT;
        public static string GUI_SYNC_PROJECT;

        #endregion

        #region left toolbar
        public static string GUI_TLTP_SHOW_FILTER_DIALOG;
        public static string GUI_TLTP_OPEN_INFO;
        public static string GUI_TLTP_OPEN_SETTINGS;
        public static string GUI_TLTP_OPEN_HELP;
        #endregion

        #region UpperToolbar
        public static string GUI_TLTP_SHOW_BCF_OPTIONS;
        public static string GUI_TLTP_SEARCH_ISSUE;
        public static string GUI_TLTP_FILTER_INFO;
        public static string GUI_TLTP_ZOOM_INFO;
        public static string GUI_TLTP_QUICK_ZOOM;

        // only relevant when logged in 
        public static string GUI_TLTP_FILTER_MILESTONE;
        /// <summary>
        /// These filter tooltips are separate from the GUI_LBL_ISSUE_* filter labels, so renaming a
        /// filter means updating both.
        /// </summary>
        public static string GUI_TLTP_FILTER_AREA;
        public static string GUI_TLTP_FILTER_LABEL;
        public static string GUI_TLTP_FILTER_TYPE;
        public static string GUI_TLTP_FILTER_ASSIGNED;
        public static string GUI_TLTP_FILTER_CREATOR;
        public static string GUI_TLTP_FILTER_PRIORITY;
        #endregion


        public static string GUI_TLTP_NO_CHANGES;
        public static string TEXT_ERROR_INTERNAL;
        public static string TEXT_NO_ASSIGNED_PROJECTS;
        public static string TEXT_ERROR_OPENING_ONLINE_PROJECT;
        public static string TEXT_ERROR_CREATING_OFFLINE_PROJECT;
        public static string TEXT_PROJECT_READONLY;
        public static string TEXT_ERROR_NO_ASSIGNABLE_USERS;
        public static string TEXT_OPEN_FILE_INVALID;
        public static string TEXT_OPEN_FILE_MOVED_OR_DELETED;
        public static string TEXT_CREATE_UNZIP_FOLDER_FAILED;
        public static string TEXT_OPEN_FILE_ISSUE_FAILED;
        public static string TEXT_OPEN_FILE_ISSUES_FAILED;
        #region Issue details 
        public static string GUI_TLTP_DOUBLECLICK_TO_EDIT;
        public static string GUI_TLTP_DOUBLECLICK_TO_ZOOM_TO;
        public static string GUI_TLTP_RESIZE_CLICK;
        public static string GUI_TLTP_ZOOM_SNAPSHOT;
        public static string GUI_TLTP_ADD_NEW_COMMENT;
        #endregion
        #region SnapshotCodes

        /// <summary>
        /// Snapshot error texts sit together with TEXT_FILTER_IMAGE_FILES. If that field is given
        /// to a FileDialog.Filter, its value must be description|pattern pairs, or setting Filter
        /// throws ArgumentException.
        /// </summary>
        public static string TEXT_ERROR_CREATING_SNAPSHOT2;
        public static string TEXT_ERROR_EDITING_SNAPSHOT;
        public static string TEXT_ERROR_LOADING_SNAPSHOT;
        public static string TEXT_ERROR_READING_SNAPSHOT;
        public static string TEXT_ERROR_PASTING_SNAPSHOT;
        public static string TEXT_FILTER_IMAGE_FILES;
        #endregion
        #region Exceptions
        /// <summary>
        /// These connect texts are public, while the matching authentication and server texts below
        /// are private to Globals.
        /// </summary>
        public static string ERROR_JALTATRA_CONNECT_JOIN;
        public static string ERROR_JALTATRA_CONNECT;
        public static string ERROR_JALTATRA_CONNECT_GENERIC;

        public static string ERROR_JALTATRA_ISSUE_COULD_NOT_BE_FOUND;
        #endregion
        #region Jaltatra connect defaults

        /// <summary>
        /// Private texts that only code in the Globals parts can read. Their suffixes line up by
        /// name with BC_ERROR_* codes, for example the _INVALID_TOKEN text and
        /// BC_ERROR_INVALID_TOKEN (29).
        /// </summary>
        private static string ERROR_JALTATRA_AUTHENTICATION;
        private static string ERROR_JALTATRA_AUTHENTICATION_JOIN;
        private static string ERROR_JALTATRA_CONNECT_INTERFACE;
        private static string ERROR_JALTATRA_INVALID_TOKEN;
        private static string ERROR_JALTATRA_NO_SERVER;
        private static string ERROR_JALTATRA_INVALID_SERVER;
        private static string ERROR_JALTATRA_UNRECOGNIZED;
        private static string ERROR_JALTATRA_CLIENT_CONFIG;
        private static string ERROR_DATAMODEL_UNKNOWN;
        private static string ERROR_UNKNOWN;

        public const uint DEFAULT_VIEW_TO_WORLD_SCALE = 10;
        /// <summary>
        /// Camera defaults are uint consts.
        /// </summary>
        public const uint DEFAULT_FIELD_OF_VIEW = 60;
        /// <summary>
        /// Pi radians equal 180 degrees, so 60 degrees converts as 60 * Math.PI / 180 ≈ 1.047
        /// radians. Dividing DEFAULT_FIELD_OF_VIEW by PI_RADIANS first would be uint division and
        /// give 0.
        /// </summary>
        public const uint PI_RADIANS = 180;
        #endregion

        #region ComponentSettingsTypes

        public static string TEXT_COMPONENT_OPTION_VISIBLE;
        public static string TEXT_COMPONENT_OPTION_HIDDEN;
        public static string TEXT_COMPONENT_OPTION_AUTO;
        public static string TEXT_COMPONENT_OPTION_SELECTED;
        public static string TEXT_COMPONENT_OPTION_NONE;

        #endregion
        #region Status Section Text
        /// <summary>
        /// The three TEXT_LIST_MESSAGE_* texts are separate from the ST_APPROVED status word, so
        /// changing one does not change the other.
        /// </summary>
        public static string TEXT_STATUS;
        public static string TEXT_LIST_MESSAGE_TO_APPROVE;
        public static string TEXT_LIST_MESSAGE_APPROVED;
        public static string TEXT_LIST_MESSAGE_DISAPPROVED;


        #endregion

        #region Tooltips
        public static string COMPONENTS_NOT_ALL_FOUND;
        public static string COMPONENTS_NONE_FOUND;
        public static string GUI_TLTP_COMPONENT_COLOR;
        public static string GUI_TLTP_SHOW_VIEWPOINT_INFO;
        public static string TEXT_ONLY_3D;
        #endregion
        #region Tooltips
        public static string GUI_TLTP_SWITCH_BETWEEN_LIST_TILE_VIEW;
        #endregion

        #region Viewpoint info
        /// <summary>
        /// The two switch texts are direction-specific, so a caller has to pick one by the current
        /// projection.
        /// </summary>
        public static string TEXT_VIEWPOINT_INFO_NO_VIEWPOINT;
        public static string TEXT_VIEWPOINT_INFO_NO_CAMERA;
        public static string TEXT_VIEWPOINT_INFO_ORTHO_CAM;
        public static string TEXT_VIEWPOINT_INFO_PERSP_CAM;
        public static string TEXT_VIEWPOINT_INFO_2D;
        public static string TEXT_SWITCH_ORTHO_TO_PERS;
        public static string TEXT_SWITCH_PERS_TO_ORTHO;
        #endregion
        public static string TEXT_COLORED_COMPONENTS_AS_SELECTED;
        public static string TEXT_COMPONENTS_NOT_FOUND;
        public static string GUI_LBL_ISSUE_DESCRIPTION_PREFIX;
        public static string GUI_LBL_CREATE_COMMENTS;
        public static string GUI_LBL_CREATE_VIEWPOINTS;
        /// <summary>
        /// Declared with String, which is the same System.String type as the string fields around
        /// it.
        /// </summary>
        public static string TEXT_LANGUAGE_HAS_CHANGED;
        public static String TEXT_LANGUAGE_HAS_CHANGED_HOST;

        #region import custom language file errors
        /// <summary>
        /// Unlike the const language messages above, these import errors are static fields, so they
        /// can be given translated values at run time.
        /// </summary>
        public static string SETTINGS_IMPORT_LANGUAGE_FILE_DOESNT_EXIST;
        public static string SETTINGS_IMPORT_LANGUAGE_INVALID_FILE;
        public static string SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_TITLE;
        public static string SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_MISSING;
        public static string SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_NOT_FOUND;
        public static string SETTINGS_IMPORT_LANGUAGE_REVIEW_KEYS_FOOT_NOTE;
        #endregion

        #region ListItemContextMenuItems
        public static string GUI_CLEAR_MENU;
        #endregion

        #region Clash strings
        /// <summary>
        /// GUI_CLASH and GUI_CLASHES are separate fields, so a caller chooses between them; neither
        /// is derived from the other.
        /// </summary>
        public static string GUI_CLASH;
        public static string GUI_CLASHES;
        public static string GUI_CLASH_IMPORT_TITLE_ISSUE;
        public static string GUI_CLASH_IMPORT_TITLE_N_ISSUES;
        public static string GUI_CLASH_IMPORT_NOTE;
        public static string GUI_CLASH_IMPORT_ADD_RULE_NAME;
        public static string GUI_CLASH_IMPORT_COMPONENTS_NAMES;
        public static string GUI_CLASH_IMPORT_STOREY;
        public static string GUI_CLASH_IMPORT_NEAREST_GRID;
        public static string GUI_CLASH_IMPORT_NEAREST_SPACE;
        public static string GUI_CLASH_IMPORT_GENERATE;
        #endregion
        #region Clash settings
        public static string GUI_ISSUES;
        public static string UI_UPDATE_ISSUES;
        public static string UI_SELECTED_ISSUES_ONLY;
        public static string UI_CLOSE_ISSUES_WHERE_ALL_CLASHES_ARE_SOLVED;
        public static string UI_REOPEN_PREVIOUSLY_CLOSED_ISSUES;
        #endregion
        #region Clash mirror stuff
        public static string GUI_UPDATE;
        #endregion
        #region Admin strings
        public static string TEXT_DLL_LOAD_FAILURE;
        #endregion

        #region Settings strings
        public static string GUI_VERIFY_EMAIL;
        public static string GUI_VERIFY_EMAIL_EXPLANATION;
        #endregion

        #region Issue user info
        public static string GUI_FIRSTNAME;
        public static string GUI_LASTNAME;
        public static string GUI_ROLE;
        public static string USERINFO_SELECT_ROLE;
        public static string USERINFO_ROLE_DIRECTOR;
        public static string USERINFO_ROLE_PROJECT_LEADER;
        public static string USERINFO_ROLE_BIM_MANAGER;
        public static string USERINFO_ROLE_BIM_MODELER;
        public static string USERINFO_ROLE_DESIGNER;
        public static string USERINFO_ROLE_ENGINEER;
        public static string USERINFO_ROLE_STUDENT;
        public static string USERINFO_ROLE_OTHER;
        public static string USERINFO_INVALID_EMAIL;
        #endregion
        #region License checker, in case of trialmessage. Can't have translation as is executed without the bcfmanager
        /// <summary>
        /// Private, so only code in the Globals parts can show this text.
        /// </summary>
        private static string LICENSE_CHECKER_MISSING_MESSAGE;
        #endregion
        public static string TK_CLIP_PLANE_TEKLA_PROBLEM;

        public static string TEXT_NO_CLASH_ISSUE_MESSAGE;

        #region SyncRights
        /// <summary>
        /// Four rights names plus one tooltip, each a separate static string that is null until
        /// assigned.
        /// </summary>
        public static string UI_TMR_PROJECT_LEADER;
        public static string UI_TMR_EDITOR;
        public static string UI_TMR_VIEWER;
        public static string UI_TMR_REVIEWER;
        public static string GUI_TLTP_BOX;
        #endregion
        /// <summary>
        /// All six start at 0, so until they get distinct values, ordering by them cannot tell the
        /// messages apart. List&lt;T&gt;.Sort is not stable and may then return equal items in any
        /// order.
        /// </summary>
        public static int ZOOMMESSAGE_ORDER_2D_VIEW;
        public static int ZOOMMESSAGE_ORDER_COMPONENTS_NOT_FOUND;
        public static int ZOOMMESSAGE_ORDER_COMPONENTS_NOT_FOUND_LINKED_FILES;
        public static int ZOOMMESSAGE_ORDER_CLIPPINGPLANES;
        public static int ZOOMMESSAGE_ORDER_COLORED_COMPONENTS;
        public static int ZOOMMESSAGE_ORDER_PROJECTION_SWITCH;

        #region Server consts
        /// <summary>
        /// These two server values are static fields, unlike the const codes that follow, so they
        /// are set at run time.
        /// </summary>
        public static uint BC_DEADLINE_PASSED;
        public static uint BC_TIMESTAMP_FORMAT_USER_LOCAL;
        /// <summary>
        /// Dock pane sizes are consts, fixed at compile time; settings cannot change them.
        /// </summary>
        public const int DOCKPANE_PREFERRED_WIDTH = 120;
        public const int DOCKPANE_PREFERRED_HEIGHT = 690;
        public const int DOCKPANE_MIN_WIDTH = 240;
        /// <summary>
        /// Issue status codes 0, 1 and 2. An unset uint status is 0 and so reads as active.
        /// </summary>
        public const uint BC_ISSUE_STATUS_ACTIVE = 0;
        public const uint BC_ISSUE_STATUS_RESOLVED = 1;
        public const uint BC_ISSUE_STATUS_CLOSED = 2;
        /// <summary>
        /// The error codes are sparse (1, 2, 3, 29, 60, 61, 62, 73, 96), so code must match them by
        /// value, as in a switch, and cannot treat them as an index range.
        /// </summary>
        public const uint BC_ERROR_INTERFACE_VERSION = 1;
        public const uint BC_ERROR_CONNECTION = 2;
        public const uint BC_ERROR_AUTHENTICATION = 3;
        public const uint BC_ERROR_INVALID_TOKEN = 29;
        public const uint BC_ERROR_NO_SERVER = 60;
        public const uint BC_ERROR_INVALID_SERVER = 61;
        public const uint BC_ERROR_UNRECOGNIZED = 62;
        public const uint BC_ERROR_SERVER_CONFIGURATION = 73;
        public const uint BC_ERROR_WEBVIEW_CANCELED = 96;
        #endregion

        /// <summary>
        /// Shared running indexes that start at 0. As uints, decrementing one at 0 in unchecked
        /// code wraps to 4294967295 instead of going negative.
        /// </summary>
        public static uint iIssueIdx = 0;
        public static uint iCommentIdx = 0;

        #region Misc vars
        /// <summary>
        /// Folded at compile time to 60 * 60 * 24 = 86400; as a static field, not a const, it can
        /// still be reassigned.
        /// </summary>
        public static int iSecondsInADay = 60*60*24;
        /// <summary>
        /// Starts false, so each new process begins with the license message counted as not yet
        /// shown.
        /// </summary>
        public static bool bLicenseMessageShown = false;
        #endregion

        #region Filter consent vars, vars are saved and retrieved from registry
        /// <summary>
        /// Index filters start at 0, the first entry, not -1, so an unset index selects the first
        /// item; the two email filters start as null.
        /// </summary>
        public static bool bHideInvisibleForAll;
        public static bool bShowActive;
        public static bool bShowResolved;
        public static bool bShowClosed;
        public static bool bShowToApprove;
        public static int iFilterAreaIndex;
        public static int iFilterMilestoneIndex;
        public static int iFilterLabelIndex;
        public static int iFilterTypeIndex;
        public static int iFilterCustom1Index;
        public static int iFilterCustom2Index;
        public static int iFilterPriorityIdx;
        public static int iFilterFavoriteIdx;
        public static int iFilterDeadline;
        public static string sFilterAssignedToEmail;
        public static string sFilterCreatedByEmail;
        #endregion

        /// <summary>
        /// A const true, so any if on it always takes its true branch, and the compiler reports the
        /// other branch as unreachable code.
        /// </summary>
        public const bool MULTI_EDIT_CONST = true;
        /// <summary>
        /// Private license state starts as false and null, so code must check the license and
        /// create the activation before relying on either.
        /// </summary>
        private static bool bLicenseCheckedAndValid = false;
        private static ProductActivation _activation = null;

        /// <summary>
        /// One Globals.WS_Params is created when the type initializes, and that single instance is
        /// shared. Reassigning the field swaps it for every reader.
        /// </summary>
        public static Globals.WS_Params mWS_Params = new Globals.WS_Params();

        /// <summary>
        /// Matches an opening bracket, three or four letters or digits, and a closing bracket
        /// anywhere in a text. "Failed [E12]" yields "[E12]" and "[A1B2]" matches, while "[AB]" is
        /// too short and "[ABCDE]" too long. Readonly, so the one pattern object is kept for the
        /// life of the process.
        /// </summary>
        private static readonly Regex srxExceptionCode = new Regex(@"\[[a-zA-Z0-9]{3,4}\]");
    } // class
} // namespace
