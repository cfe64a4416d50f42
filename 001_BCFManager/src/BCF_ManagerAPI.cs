/*
 * Declares the enums used across the API layer: view setup hints, connection setup and test
 * results, connection modes, BCF versions, approval status, search results, field types and ids,
 * licensed feature ids, team roles, feature limit kinds, and message codes. Most members take
 * implicit values, each one higher than the previous, so inserting a member in the middle shifts
 * every later value.
 */
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

using PRIVIVEX;
using ListBox = System.Windows.Controls.ListBox;

/// <summary>
/// The members are numbered 0, 1 and 2 in declaration order.
/// </summary>
internal enum BC_ViewSetupHint
{
    viewSetupHintSpacesVisible = 0,
    viewSetupHintSpaceBoundariesVisible,
    viewSetupHintOpeningsVisible
};

internal enum BC_ConnectionSetupType
{
    connectionSetupTypeUnknown = 0,
    connectionSetupTypePassive,
    connectionSetupTypeActive,
    connectionSetupTypeNotSupported
};

internal enum BC_TestConnectionResult
{
    /// <summary>
    /// Undefined is -1, outside the range that begins with Ok at 0. ProxyConnectFailed through
    /// UnknownError are then 1 to 4.
    /// </summary>
    testConnectionResultUndefined = -1,
    testConnectionResultOk = 0,
    testConnectionResultProxyConnectFailed,
    testConnectionResultProxyAuthorizationFailed,
    testConnectionResultServerConnectFailed,
    testConnectionResultUnknownError
};

/// <summary>
/// connectModeUnknown is 0 and connectModeBcfApi21Extended ends at 6.
/// </summary>
internal enum BC_ConnectMode
{
    connectModeUnknown = 0,
    connectModeBcfApiAuto,
    connectModeBcfApiAutoBasic,
    connectModeBcfApiAutoExtended,
    connectModeBcfApi10Basic,
    connectModeBcfApi21Basic,
    connectModeBcfApi21Extended
};

/// <summary>
/// Numeric order follows version order, from bcfVersion_no_bcf at 0 to bcfVersion_2_1 at 4.
/// </summary>
internal enum BC_BcfVersion
{
    bcfVersion_no_bcf = 0,
    bcfVersion_1_0,
    bcfVersion_1_1,
    bcfVersion_2_0,
    bcfVersion_2_1
}

/// <summary>
/// Unchanged is 0, so it is the default value.
/// </summary>
internal enum BC_ApprovalStatus
{
    approvalStatusUnchanged = 0,
    approvalStatusApproved,
    approvalStatusDisapproved
}

/// <summary>
/// findResultInvisible is 2 and differs from findResultNotFound, which is 0.
/// </summary>
internal enum BC_FindResult
{
    findResultNotFound = 0,
    findResultFound,
    findResultInvisible
};

/// <summary>
/// fieldTypeDateTime is 6, after the separate date and time kinds.
/// </summary>
internal enum BC_FieldType
{
    fieldTypeUnknown = 0,
    fieldTypeText,
    fieldTypeInteger,
    fieldTypeList,
    fieldTypeDate,
    fieldTypeTime,
    fieldTypeDateTime
};

/// <summary>
/// The trailing comma after fieldIdApprovers is legal in C#. fieldIdApprovers is 16. Owner through
/// Labels appear in the same order as the mandatory-field message codes, and Approvers has no such
/// code.
/// </summary>
internal enum BC_FieldId
{
    fieldIdUnknown = 0,
    fieldIdOwner,
    fieldIdTitle,
    fieldIdStatus,
    fieldIdType,
    fieldIdMilestone,
    fieldIdArea,
    fieldIdPriority,
    fieldIdVisibility,
    fieldIdDeadline,
    fieldIdDescription,
    fieldIdCustomSelect1,
    fieldIdCustomSelect2,
    fieldIdCustomText1,
    fieldIdCustomText2,
    fieldIdLabels,
    fieldIdApprovers,
};

/// <summary>
/// Values depend only on position. For example, featureIDSEditor is 30 because 30 members precede
/// it after featureUnknown at 0.
/// </summary>
internal enum BC_FeatureId
{
    featureUnknown = 0,
    featureReportsXlsPdfIssues,
    featureReportsXlsPdfActivities,
    featureReportsXlsPdf_graphs,
    featureReportsScheduledMailActivitesProjectLeader,
    featureReportsXlsPdfBcfIssuesForNonProjectLeader,
    featureReportsCombineGraphAndPdf,
    featureProjectsUseSettingsTemplate,
    featureProjectsSetOwner,
    featureAreaSetOwner,
    featureIssuesSetClosingRights,
    featureIssuesSetVisibility,
    featureIssuesSetApprovalList,
    featureIssuesMandatoryFields,
    featureIssuesCustomFields,
    featureGraphsSettingsAccess,
    featureGraphsIssuesPerCompany,
    featureGraphsIssuesPerPriority,
    featureGraphsIssuesTimeToClose,
    featureGraphsActivityOverTime,
    featureGraphsIssuesOverTime,
    featureGraphsCrossProject,
    featureIntegrationsBim360,
    featureIntegrationsDropbox,
    featureIntegrationsTrimbleConnect,
    featureLicensingMultipleLicensepools,
    featureLicensingOnedriveBusiness,
    featurePowerBIApi,
    featurePowerBIAPIActivity,
    featureIssuesVisibilityFilter,
    featureIDSEditor
};

/// <summary>
/// ProjectLeader is 0 and is therefore the default. Viewer is 3.
/// </summary>
internal enum BC_TeamMemberRole
{
    teamMemberRoleProjectLeader = 0,
    teamMemberRoleEditor,
    teamMemberRoleReviewer,
    teamMemberRoleViewer
}

/// <summary>
/// OnOff marks a feature limit that is either on or off, and Number marks one expressed as a count.
/// </summary>
internal enum BC_FeatureLimitType
{
    featureLimitTypeUnknown = 0,
    featureLimitTypeOnOff,
    featureLimitTypeNumber
};

/// <summary>
/// Ok is 0 and every failure code is nonzero. Forbidden is 24.
/// </summary>
internal enum BC_MessageCode
{
    messageCodeOk = 0,
    messageCodeGeneralError,
    messageCodeConnectionError,
    messageCodeLoadFailed,
    messageCodePublishFailedModified,
    messageCodePublishFailedGeneral,
    messageCodeIssueRetrieveFailed,
    messageCodeIssueMergeFailed,
    messageCodeAccessDenied,
    messageCodePublishFailedEditRightRevoked,
    messageCodePublishFailedAssignRightRevoked,
    messageCodePublishFailedChangeVisibilityNotAllowed,
    messageCodePublishFailedValueMadeUnavailableIssueType,
    messageCodePublishFailedValueMadeUnavailableIssueLabel,
    messageCodePublishFailedValueMadeUnavailableIssueVisibility,
    messageCodePublishFailedValueMadeUnavailableIssueArea,
    messageCodePublishFailedValueMadeUnavailableIssueMilestone,
    messageCodePublishFailedProjectNotActive,
    messageCodePublishFailedClosingRightRevoked,
    messageCodePublishFailedValueMadeUnavailableFavoritesSet,
    messageCodePublishFailedModifyClientIssueIdNotAllowed,
    messageCodePublishFailedClientIssueIdNotUnique,
    messageCodePublishFailedValueMadeUnavailableIssueCustomSelect1,
    messageCodePublishFailedValueMadeUnavailableIssueCustomSelect2,
    messageCodeForbidden,
    /// <summary>
    /// The mandatory-field codes run from 25 (Owner) to 39 (Labels), each 24 above the matching
    /// BC_FieldId. For example, fieldIdArea is 6 and its code is 30.
    /// </summary>
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldOwner,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldTitle,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldStatus,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldType,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldMilestone,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldArea,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldPriority,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldVisibility,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldDeadline,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldDescription,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomSelect1,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomSelect2,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomText1,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomText2,
    messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldLabels
};
