/*
 * Plain holder of public fields for issue input values; Reset sets every number to zero, every
 * string to empty and every flag to false, and empties both lists.
 */
using System.Collections.Generic;

namespace BCF_Manager;

/// <summary>
/// This class can be used to keep track of the last used value for all input parameters.
/// </summary>
public class IssueLastUsedValues
{
    public uint uiPriority;
    public uint uiVisibility;
    public int iType;
    public int iArea;
    public List<uint> aLabels = new();
    public int iCustomField1;
    public int iCustomField2;
    public string sCustomField3;
    public string sCustomField4;
    public uint uiMilestone;
    public List<uint> aApprovers = new();
    public uint uiUserIndex;
    public string sUser;
    public uint uiDeadline;
    public string sTitle;
    public string sDescription;
    public bool bAddConflictRuleName;
    public bool bAddConflictResultName;
    public bool HasData;

    public void Reset()
    {
        uiPriority = 0;
        uiVisibility = 0;
        iType = 0;
        iArea = 0;
        // Clear keeps the same list instance, so any reference held elsewhere sees the emptied
        // list.
        aLabels.Clear();
        iCustomField1 = 0;
        iCustomField2 = 0;
        // After Reset these strings are empty rather than the null they hold before any Reset or
        // assignment.
        sCustomField3 = "";
        sCustomField4 = "";
        uiMilestone = 0;
        aApprovers.Clear();
        uiUserIndex = 0;
        sUser = "";
        uiDeadline = 0;
        sTitle = "";
        sDescription = "";
        bAddConflictRuleName = false;
        bAddConflictResultName = false;
        HasData = false;
    }
}
