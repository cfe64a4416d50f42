/*
 * Defines the enums shared by the issue filter: value and operator kinds, a bit-flag set naming
 * which panel controls to refresh, index enums for checkboxes and dropdowns, rule identifiers, and
 * analytics event ids. It also declares a delegate that carries property-change arguments. Names
 * repeat across the refresh flags, the dropdown and checkbox ids and the rule types, but the
 * numbers differ between them, so values must be converted by name and not copied from one enum to
 * another.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using PRIVIVEX;

/// <summary>
/// Represents the different value types
/// </summary>
public enum ValueType
{
    Boolean,
    String,
    DateTime
}

public enum OperatorType
{
    None,
    Equals,
    LessThanOrEquals,
    GreaterThanOrEquals
}

/// <summary>
/// Each named control flag is a distinct single bit, so hints combine with bitwise OR; for example,
/// RefreshArea | RefreshLabel is 0x04 | 0x10 = 0x14.
/// </summary>
public enum UIRefreshHintFlag : uint
{
    RefreshSavedFilterSelect = 0x00000001,
    RefreshIssueType = 0x00000002,
    RefreshArea = 0x00000004,
    RefreshMilestone = 0x00000008,
    RefreshLabel = 0x00000010,
    RefreshPriorityOperator = 0x00000020,
    RefreshPriority = 0x00000040,
    RefreshAssignedTo = 0x00000080,
    RefreshApproval = 0x00000100,
    RefreshCreatedBy = 0x00000200,
    RefreshCustomLabel1 = 0x00000400,
    RefreshCustomLabel2 = 0x00000800,
    RefreshDeadlineOperator = 0x00001000,
    RefreshDeadline = 0x00002000,
    RefreshActiveIssues = 0x00004000,
    RefreshResolvedIssues = 0x00008000,
    RefreshClosedIssues = 0x00010000,
    RefreshHideIssuesNotVisibleForAll = 0x00020000,
    RefreshIssuesIHaveToApprove = 0x00040000,
    RefreshDeleteButton = 0x00080000,
    RefreshResetButton = 0x00100000,
    RefreshSaveButton = 0x00200000,
    RefreshOKButton = 0x00400000,
    RefreshSavedFilterSelectedItem = 0x00800000,

    /// <summary>
    /// Sets every bit of the uint, including bits above 0x00800000 that no named flag uses.
    /// </summary>
    RefreshAll = 0xFFFFFFFF,
    RefreshNone = 0x00000000,
    /// <summary>
    /// Equals RefreshAll with only the lowest bit cleared, and that bit is
    /// RefreshSavedFilterSelect.
    /// </summary>
    RefreshAllButSavedFilterSelect = 0xFFFFFFFE        
};

//sub enums to merge similar checkbox id's or combobox id;'s
public enum UICheckBoxId
{
    /// <summary>
    /// First can name ActiveIssues before its declaration because C# resolves enum members within
    /// the enum. A loop from First to Last visits ids 0 through 4.
    /// </summary>
    First = ActiveIssues,
    ActiveIssues = 0,
    ResolvedIssues = 1,
    ClosedIssues = 2,
    HideIssuesNotVisibleForAll = 3,
    IssuesIHaveToApprove = 4,
    Last = IssuesIHaveToApprove
}

public enum UIDropDownId : uint
{
    /// <summary>
    /// First and Last bound the range 0 through 12, thirteen ids. Deadline has a refresh flag but
    /// no dropdown id here.
    /// </summary>
    First = FilterSelect,
    FilterSelect = 0,
    IssueType = 1,
    Area = 2,
    Milestone = 3,
    Label = 4,
    PriorityOperator = 5,
    Priority = 6,
    AssignedTo = 7,
    Approval = 8,
    CreatedBy = 9,
    CustomLabel1 = 10,
    CustomLabel2 = 11,
    DeadlineOperator = 12,
    Last = DeadlineOperator
}

//to be compatible with BCF2. Be aware: this will mess up if an item is added to the RuleType enum !!!
public enum RuleType : uint
{
    /// <summary>
    /// Shared names are one lower here than in UIDropDownId, because FilterSelect takes 0 there;
    /// Area, for example, is 1 here and 2 there. The checkbox rules continue from 13 after
    /// Deadline, so UICheckBoxId.ActiveIssues 0 corresponds to 13 here.
    /// </summary>
    IssueType = 0,
    Area = 1,
    Milestone = 2,
    Label = 3,
    PriorityOperator = 4,
    Priority = 5,
    AssignedTo = 6,
    Approval = 7,
    CreatedBy = 8,
    CustomLabel1 = 9,
    CustomLabel2 = 10,
    DeadlineOperator = 11,
    Deadline = 12,
    ActiveIssues = 13,
    ResolvedIssues = 14,
    ClosedIssues = 15,
    HideIssuesNotVisibleForAll = 16,
    IssuesIHaveToApprove = 17
}

public enum IssueFilterAnalyticsEvent : uint
{
    IssueFilterSavedEvent = 0,
    SavedIssueFilterSelectedEvent = 1
}

namespace BCFMCore
{
    public delegate void PropertyUpdated(PropertyChangedArgs args);
}
