using System.Windows.Forms;

using rtn = System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Events;
using System.Xml.Serialization;
using MessageBox = System.Windows.MessageBox;
using System.Windows;
using System.Windows.Controls;

using System.Management;
using Microsoft.Win32;
using Autodesk.Revit.UI.Selection;
using rWin = System.Windows;
using WinForms = System.Windows.Forms;
using WinUI = System.Windows;

namespace ProjectFeatures
{
    /// <summary>
    /// Each member takes its implicit value from its position, so inserting or reordering members
    /// shifts every later value; append new features at the end.
    /// </summary>
    internal enum ProjectFeature
    #region txt features
    {
        /// <summary>
        /// Being first, this member is the default value of the enum, so an unset or
        /// zero-initialised feature reads as unknown rather than as a real feature.
        /// </summary>
        featureUnknown, // keep placeholder at index 0 due to 1 of n logic

        featureReportsXlsPdfIssues, // issues PDFs/XLs

        featureReportsXlsPdfActivities, // activities PDFs/XLs

        featureReportsXlsPdf_graphs, // graph PDFs/XLs

        featureReportsScheduledMailActivitesProjectLeader, // send scheduled mail instead of pdfs and xls

        featureReportsXlsPdfBcfIssuesForNonProjectLeader, // BCF issues list in project monitoring for non project leaders

        featureReportsCombineGraphAndPdf, // combine graph image and summary report within one pdf document

        featureProjectsUseSettingsTemplate, // support for template files when creating projects

        featureProjectsSetOwner, // owner can be csv for projects

        featureAreaSetOwner, // owner can be set per area

        featureIssuesSetClosingRights, // user list can be set with right to close

        featureIssuesSetVisibility, // issue types and own only can be set per user in global settings

        featureIssuesSetApprovalList, // user list can be set with right to approve

        featureIssuesMandatoryFields, // jobs fields can be set to be mandatory -> user will get error when creating issues

        featureIssuesCustomFields, // jobs fields and labels can be set and will be shown per issue

        featureGraphsSettingsAccess, // Access to graphs and summary in menu for user group

        featureGraphsIssuesPerCompany, // allows checking pie chart graph

        featureGraphsIssuesPerPriority, // allows checking pie chart graph

        featureGraphsIssuesTimeToClose, // allows checking graph

        featureGraphsActivityOverTime, // allows checking graph

        featureGraphsIssuesOverTime, // allows checking graph

        featureGraphsCrossProject, // allows checking graphs across projects

        featureIntegrationsBim360, // allows filing issues to BIM360

        featureIntegrationsDropbox, // allows filing issues to Dropbox

        featureIntegrationsTrimbleConnect, // allows filing issues to Trimble Connect

        featureLicensingMultipleLicensepools, // multiple pools per user possible

        featureLicensingOnedriveBusiness, // use onedrive business as backend instead of SharePoint

        /// <summary>
        /// The API variant is a separate flag from featurePowerBIAPIActivity, so a project can hold
        /// one without the other.
        /// </summary>
        featurePowerBIApi, // license key method added to script instead of URL

        featurePowerBIAPIActivity, // activity links will be set for API

        featureIssuesVisibilityFilter, // set visibility start date per user globaly or only for projects

        featureIDSEditor, // Activates the IDS editor within the BCF Manager
    };
    #endregion
}
namespace FeatureLimits
{
    /// <summary>
    /// Values are positional like ProjectFeature, so members must only be appended to keep stored
    /// or compared values meaning the same kind.
    /// </summary>
    internal enum LimitKind
    #region txt limit types
    {
        /// <summary>
        /// Zero is the enum default, so a limit whose kind was never set is read as unknown rather
        /// than as on/off or a number.
        /// </summary>
        featureLimitTypeUnknown, // keep placeholder at index 0 due to 1 of n logic

        featureLimitTypeOnOff, // basically true -> unlimited

        /// <summary>
        /// A stored zero denies the feature entirely, unlike on/off where being on already means
        /// unlimited.
        /// </summary>
        featureLimitTypeNumber, // number given in database, if value is zero no rights at all
    };
    #endregion
}
