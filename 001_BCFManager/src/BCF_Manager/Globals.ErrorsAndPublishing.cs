/*
 * Static helpers on Globals that save the recent-project list to the registry and turn engine
 * error codes and exception texts into localized messages. They also run the publish, overwrite
 * and discard flow for issues and projects, look up users in a project, and provide small system
 * and UI utilities. The publish helpers share a caller-owned dictionary of problem issues keyed by
 * issue GUID. Handle_PublishProject clears and refills it, HandlePublishIssueError adds to it, and
 * IssuePublishNow removes an issue from it once that issue publishes. IssueOverwriteChanges pushes
 * local changes over the server's and then runs IssuePublishNow, which reports failures through
 * HandlePublishIssueError.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Collections;
using System.Net.Http;
using System.Net.WebSockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics;

using WpfSize = System.Windows.Size;
using WpfPoint = System.Windows.Point;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Management;
using PRIVIVEX;

namespace BCF_Manager
{
    internal partial class Globals
    {

        /// <summary>
        /// Saves MRUs_Project under the given registry key as numbered values, one group of names
        /// per entry, with slots counted from 1. For example, the second entry's service goes to
        /// sApplicationPrefixSettings + "MRU_PROJECT_SERVICE2". The caller owns the key, and it
        /// must be open for writing.
        /// </summary>
        private static void Write_MRUs_Project(Microsoft.Win32.RegistryKey key)
        {
            // Clears every slot up to MAX_MRU_PROJECT before writing. When the list has shrunk,
            // the names deleted here then leave no values from older entries behind. With
            // MAX_MRU_PROJECT = 5 and two entries, slots 1 to 5 are cleared and only slots 1 and 2
            // are written again.
            for (int i = 0; i < MAX_MRU_PROJECT; i++)
            {
                // Passing false means a value that does not exist is skipped instead of throwing,
                // so a first save or a partly filled set of slots still works.
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_SERVICE" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_USERNAME" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_REFRESHTOKEN" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_PROJECTNAME" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_PROJECTGUID" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_SHOW_ACTIVE" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_SHOW_RESOLVED" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_SHOW_CLOSED" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_SHOW_TO_APPROVE" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_HIDE_INVISIBLE_FOR_ALL" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_AREA_INDEX" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_MILESTONE_INDEX" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_LABEL_INDEX" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_TYPE_INDEX" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_CUSTOM1_INDEX" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_CUSTOM2_INDEX" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_ASSIGNED_TO" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_CREATED_BY" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_PRIORITY_INDEX" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_FAVORITE_INDEX" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_DEADLINE" + (i + 1), false);
                key.DeleteValue(sApplicationPrefixSettings + "MRU_PROJECT_SESSION_ID" + (i + 1), false);
            }

            // Writes each current entry into slot i + 1, so list position 0 becomes slot 1.
            for (int i = 0; i < MRUs_Project.Count; i++)
            {
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_SERVICE" + (i + 1), MRUs_Project[i].sService);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_USERNAME" + (i + 1), MRUs_Project[i].sUsername);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_REFRESHTOKEN" + (i + 1), MRUs_Project[i].sRefreshToken);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_PROJECTNAME" + (i + 1), MRUs_Project[i].sProjectName);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_PROJECTGUID" + (i + 1), MRUs_Project[i].sProjectGuid);
                // Flags are stored as the integers 1 or 0, not as booleans.
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_SHOW_ACTIVE" + (i + 1), MRUs_Project[i].bShowActive ? 1 : 0);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_SHOW_RESOLVED" + (i + 1), MRUs_Project[i].bShowResolved ? 1 : 0);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_SHOW_CLOSED" + (i + 1), MRUs_Project[i].bShowClosed ? 1 : 0);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_SHOW_TO_APPROVE" + (i + 1), MRUs_Project[i].bShowToApprove ? 1 : 0);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_HIDE_INVISIBLE_FOR_ALL" + (i + 1), MRUs_Project[i].bHideInvisibleForAll ? 1 : 0);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_AREA_INDEX" + (i + 1), MRUs_Project[i].iAreaFilterIndex);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_MILESTONE_INDEX" + (i + 1), MRUs_Project[i].iMilestoneFilterIndex);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_LABEL_INDEX" + (i + 1), MRUs_Project[i].iLabelFilterIndex);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_TYPE_INDEX" + (i + 1), MRUs_Project[i].iTypeFilterIndex);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_CUSTOM1_INDEX" + (i + 1), MRUs_Project[i].iCustom1FilterIndex);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_CUSTOM2_INDEX" + (i + 1), MRUs_Project[i].iCustom2FilterIndex);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_ASSIGNED_TO" + (i + 1), MRUs_Project[i].sAssignedToFilterEmail);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_CREATED_BY" + (i + 1), MRUs_Project[i].sCreatedByFilterEmail);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_APPROVAL" + (i + 1), MRUs_Project[i].sApprovalFilterEmail);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_PRIORITY_INDEX" + (i + 1), MRUs_Project[i].iPriorityFilterIdx);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_PRIORITY_OPERATOR" + (i + 1), MRUs_Project[i].priorityFilterOperator);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_FAVORITE_INDEX" + (i + 1), MRUs_Project[i].iFilterFavoriteIdx);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_DEADLINE" + (i + 1), MRUs_Project[i].iDeadlineFilter);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_DEADLINE_OPERATOR" + (i + 1), MRUs_Project[i].deadlineFilterOperator);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_SESSION_ID" + (i + 1), MRUs_Project[i].sSessionId);
                key.SetValue(sApplicationPrefixSettings + "MRU_PROJECT_IS_BCFAPISERVICE" + (i + 1), MRUs_Project[i].bIsBcfApiService ? 1 : 0);
            }
        }

        /// <summary>
        /// Queries WMI for each installed memory module and returns the sum of their capacities in
        /// whole megabytes.
        /// </summary>
        public static long GetPhysicalMemoryMB()
        {
            var query = new ObjectQuery("SELECT Capacity FROM Win32_PhysicalMemory");
            var searcher = new ManagementObjectSearcher(query);

            long totalMemory = 0;
            foreach (var obj in searcher.Get().OfType<ManagementObject>())
            {
                // Convert.ToInt64 returns 0 for a null Capacity, so a module that reports no size
                // adds nothing to the total.
                long memory = Convert.ToInt64(obj["Capacity"]);
                totalMemory += memory;
            }

            // Integer division drops any part of a megabyte. Two modules of 8589934592 bytes give
            // 17179869184 / 1048576 = 16384.
            totalMemory /= (1024 * 1024); // Convert bytes to megabytes

            return totalMemory;
        }

        /// <summary>
        /// Widens the combo box's drop-down to fit its widest item's text, measured in the box's
        /// own font. The defValue argument is a lower limit on the width.
        /// </summary>
        public static void SetDropDownWidth(ref CustomComboBox cmb, int defValue = 0)
        {
            // Starting at defValue means the result is never narrower than that value. A box with
            // no items ends up at defValue + 20.
            int maxWidth = defValue;  // Width of largest item
            // This starting value is always replaced inside the loop before it is compared.
            int valueWidth = 50;      // Width of current item

            foreach (Object obj in cmb.Items)
            {
                // BC_ListItem entries are measured by their Label. Any other object is measured by
                // its ToString text.
                BC_ListItem item = obj as BC_ListItem;

                if (item != null)
                {
                    valueWidth = TextRenderer.MeasureText(item.Label, cmb.Font).Width;
                }
                else
                {
                    valueWidth = TextRenderer.MeasureText(obj.ToString(), cmb.Font).Width;
                }

                if (valueWidth > maxWidth)
                {
                    maxWidth = valueWidth;
                }
            }

            // Adds 20 pixels to the widest text. Example: item widths of 80 and 120 with defValue
            // 100 give a drop-down width of 140.
            cmb.DropDownWidth = maxWidth + 20;
        }

        /// <summary>
        /// Pulls the numeric code out of an exception message with srxExceptionCode, reading its
        /// first capture group. It returns -1 when there is no match.
        /// </summary>
        public static int Get_BC_ExceptionCode(string exceptionMessage)
        {
            try
            {
                // A null message makes Regex.Match throw, and a captured number too large for an
                // int makes int.Parse throw. Both are caught below, so the result is -1 in those
                // cases as well.
                Match match = srxExceptionCode.Match(exceptionMessage);
                if (match.Success)
                {
                    return int.Parse(match.Groups[1].Value);
                }
            }
            catch (Exception) 
            { 
                
            }
            return -1;
        }

        /// <summary>
        /// Turns an engine exception text of the form "BC_Exception: &lt;code&gt; &lt;details&gt;"
        /// into a localized message for the user. Most known codes produce the connect-failure text
        /// for sURL followed by a more specific reason.
        /// </summary>
        public static string Handle__BC_Exception(string exceptionMessage, string sURL)
        {
            string errorMessage = "";
            // Any message without this prefix gets the generic unknown-error text.
            if (exceptionMessage.StartsWith("BC_Exception:"))
            {
                // Splitting on spaces into at most three parts keeps the details together.
                // "BC_Exception: 60 host not found" gives "BC_Exception:", "60" and "host not
                // found", and the switch reads the middle part.
                string[] parts = exceptionMessage.Split(new char[] { ' ' }, 3);
                switch (parts[1])
                {
					// Code 96 deliberately produces an empty message, so the caller gets "" back.
					case "96":
                        break;
                    case "1":
                        errorMessage = Localization.GetText(ERROR_JALTATRA_CONNECT, sURL) + " " + Localization.GetText(ERROR_JALTATRA_CONNECT_INTERFACE);
                        break;
                    case "2":
                        errorMessage = Localization.GetText(ERROR_JALTATRA_CONNECT, sURL) + Localization.GetText(ERROR_JALTATRA_CONNECT_GENERIC);
                        break;
                    case "3":
                        // When the address equals TEXT_EMPTY_JALTATRA_ADDRESS, the authentication
                        // failure gets the join-specific text instead of the ordinary
                        // authentication text.
                        if (sURL == TEXT_EMPTY_JALTATRA_ADDRESS)
                        {
                            errorMessage = Localization.GetText(ERROR_JALTATRA_CONNECT, sURL) + " " + Localization.GetText(ERROR_JALTATRA_AUTHENTICATION_JOIN);
                        }
                        else
                        {
                            errorMessage = Localization.GetText(ERROR_JALTATRA_CONNECT, sURL) + " " + Localization.GetText(ERROR_JALTATRA_AUTHENTICATION);
                        }
                        break;
                    case "29":
                        errorMessage = Localization.GetText(ERROR_JALTATRA_CONNECT, sURL) + " " + Localization.GetText(ERROR_JALTATRA_INVALID_TOKEN);
                        break;
                    case "60":
                        errorMessage = Localization.GetText(ERROR_JALTATRA_CONNECT, sURL) + " " + Localization.GetText(ERROR_JALTATRA_NO_SERVER);
                        break;
                    case "61":
                        errorMessage = Localization.GetText(ERROR_JALTATRA_CONNECT, sURL) + " " + Localization.GetText(ERROR_JALTATRA_INVALID_SERVER);
                        break;
                    case "62":
                        errorMessage = Localization.GetText(ERROR_JALTATRA_CONNECT, sURL) + " " + Localization.GetText(ERROR_JALTATRA_UNRECOGNIZED);
                        break;
                    case "73":
                        errorMessage = Localization.GetText(ERROR_JALTATRA_CONNECT, sURL) + ". " + Localization.GetText(ERROR_JALTATRA_CLIENT_CONFIG);
                        break;
                    default:
                        // An unlisted numeric code is appended to the data-model error text:
                        // "BC_Exception: 999 x" gives the unknown-data-model text plus " (code:
                        // 999)". A code that is not a number gets the unknown text alone.
                        int unknownErrorNr = 0;
                        errorMessage = int.TryParse(parts[1], out unknownErrorNr) ? Localization.GetText(ERROR_DATAMODEL_UNKNOWN) + " (code: " + unknownErrorNr + ")" : Localization.GetText(ERROR_DATAMODEL_UNKNOWN);
                        break;
                }
            }
            else
            {
                errorMessage = Localization.GetText(ERROR_UNKNOWN);
            }
            return errorMessage;
        }

        public static void HandleException(Exception exceptionToHandle)
        {
        }

        /// <summary>
        /// Shows a message box only when showMessage is true. Otherwise the call does nothing, so
        /// batch callers can suppress the dialogs.
        /// </summary>
        private static void ShowMessageOrSaveToLog(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, bool showMessage)
        {
            if (showMessage)
            {
                MessageBox.Show(text, caption, buttons, icon);
            }
        }

        /// <summary>
        /// Reports why a single issue failed to publish, using the issue's active error code.
        /// Issues that can be corrected and published again are recorded in publishIssueProblems
        /// under their GUID.
        /// </summary>
        public static void HandlePublishIssueError(BC_Issue issueToPublish, Dictionary<string, BC_Issue> publishIssueProblems, bool displayMessage = true)
        {
            bool bGenericError = false;
            bool bModifiedRetry = false;
            bool bConnectionError = false;

            // An issue with no active error is treated as a generic failure.
            if (issueToPublish.HasActiveError())
            {
                switch (issueToPublish.GetActiveError().GetCode())
                {
                    // Access denied, edit rights revoked and an inactive project each show their
                    // own text and return at once, without adding the issue to the problem
                    // dictionary.
                    case BC_MessageCode.messageCodeAccessDenied:
                        // apparently one issue failed because we can't write on the server
                        ShowMessageOrSaveToLog(Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_ACCESS_DENIED), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information, displayMessage);
                        return;
                    case BC_MessageCode.messageCodePublishFailedEditRightRevoked:
                        ShowMessageOrSaveToLog(Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_EDIT_RIGHTS_REVOKED), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information, displayMessage);
                        return;
                    case BC_MessageCode.messageCodePublishFailedProjectNotActive:
                        ShowMessageOrSaveToLog(Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_INACTIVE), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information, displayMessage);
                        return;
                    // This group covers server-side changes, revoked rights, values the server no
                    // longer offers, and mandatory fields left empty. These issues go into
                    // publishIssueProblems so the caller can show them for correction and another
                    // attempt.
                    case BC_MessageCode.messageCodePublishFailedModified:
                    case BC_MessageCode.messageCodePublishFailedAssignRightRevoked:
                    case BC_MessageCode.messageCodePublishFailedChangeVisibilityNotAllowed:
                    case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueType:
                    case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueLabel:
                    case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueVisibility:
                    case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueArea:
                    case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueMilestone:
                    case BC_MessageCode.messageCodePublishFailedClosingRightRevoked:
                    case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableFavoritesSet:

                    case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect1:
                    case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect2:

                    case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldOwner:
                    case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldType:
                    case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldMilestone:
                    case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldArea:
                    case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldPriority:
                    case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldVisibility:
                    case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldDeadline:

                    case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomSelect1:
                    case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomSelect2:
                    case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomText1:
                    case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomText2:

                    case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldLabels:
                        // The check keeps Add from throwing when the same issue fails more than
                        // once while still recorded.
                        if (!publishIssueProblems.ContainsKey(issueToPublish.GetGuid()))
                        {
                            publishIssueProblems.Add(issueToPublish.GetGuid(), issueToPublish);
                        }
                        bModifiedRetry = true;
                        break;
                    // A connection error gets its own connection text but is not recorded in the
                    // problem dictionary.
                    case BC_MessageCode.messageCodeConnectionError:
                        bConnectionError = true;
                        break;
                    default:
                        bGenericError = true;
                        break;
                }
            }
            else
            {
                bGenericError = true;
            }

            // Each path through the switch sets exactly one flag, so only one of these messages
            // appears, and only when displayMessage is true.
            if (bGenericError)
            {
                ShowMessageOrSaveToLog(Localization.GetText(TEXT_PUBLISH_ERROR_SINGLE_ISSUE), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information, displayMessage);
            }
            else if (bModifiedRetry)
            {
                ShowMessageOrSaveToLog(Localization.GetText(TEXT_PUBLISH_ERROR_SINGLE_ISSUE_MODIFIED), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information, displayMessage);
            }
            else if (bConnectionError)
            {
                ShowMessageOrSaveToLog(Localization.GetText(TEXT_PUBLISH_ERROR_SINGLE_ISSUE_CONN), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information, displayMessage);
            }
            else
            {
                ShowMessageOrSaveToLog(Localization.GetText(TEXT_PUBLISH_ERROR_SINGLE_ISSUE), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information, displayMessage);
            }
        }


        /// <summary>
        /// Checks the outcome of publishing a whole project. It returns false when the project
        /// itself carries a blocking error, or when any issue marked for publish still has changes
        /// afterwards. Issues that published cleanly are taken out of the publish set.
        /// </summary>
        public static bool Handle_PublishProject(BC_Project projectToPublish, Dictionary<string, BC_Issue> publishIssueProblems)
        {
            bool bSuccess = true;
            bool bModifiedRetry = false;

            // These project-level errors each show a message and stop before any issue is
            // examined.
            if (projectToPublish.HasActiveError())
            {
                // check the project errors
                BC_MessageCode bc_MessageCode = projectToPublish.GetActiveError().GetCode();
                if (bc_MessageCode == BC_MessageCode.messageCodeAccessDenied)
                {
                    // apparently one issue failed because we can't write on the server
                    MessageBox.Show(Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_ACCESS_DENIED), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                else if (bc_MessageCode == BC_MessageCode.messageCodePublishFailedEditRightRevoked)
                {
                    MessageBox.Show(Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_EDIT_RIGHTS_REVOKED), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                else if (bc_MessageCode == BC_MessageCode.messageCodePublishFailedProjectNotActive)
                {
                    MessageBox.Show(Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_INACTIVE), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                else if (bc_MessageCode == BC_MessageCode.messageCodeConnectionError)
                {
                    MessageBox.Show(Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_CONN), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            bModifiedRetry = false;
            // Cleared first so the dictionary holds only the issues that failed in this publish
            // pass.
            publishIssueProblems.Clear();

            BC_Issue compiledIssue = null;
            // Walks every issue by index, and only looks at those still marked for inclusion in
            // the publish.
            for (uint i = 0; i < projectToPublish.GetNumberOfIssues(); i++)
            {
                compiledIssue = projectToPublish.GetIssueByIndex(i);
                if (compiledIssue.IsIncludedInPublish())
                {
                    // An included issue that still has changes did not publish, so any such issue
                    // makes the result false.
                    if (compiledIssue.HasChanges())
                    {
                        if (compiledIssue.HasActiveError())
                        {
                            switch (compiledIssue.GetActiveError().GetCode())
                            {
                                // These codes cannot be fixed by editing the issue. They set
                                // bModifiedRetry, which chooses the connection-style summary shown
                                // after the loop.
                                case BC_MessageCode.messageCodePublishFailedGeneral:
                                case BC_MessageCode.messageCodeIssueRetrieveFailed:
                                case BC_MessageCode.messageCodeIssueMergeFailed:
                                case BC_MessageCode.messageCodeAccessDenied:
                                case BC_MessageCode.messageCodePublishFailedProjectNotActive:
                                case BC_MessageCode.messageCodePublishFailedModifyClientIssueIdNotAllowed:
                                case BC_MessageCode.messageCodePublishFailedClientIssueIdNotUnique:
                                    bModifiedRetry = true;
                                    break;
                                // These codes come from server-side changes, revoked rights or
                                // values that are no longer available. The issue is added to
                                // publishIssueProblems for correction. Add throws if the same GUID
                                // is added twice.
                                case BC_MessageCode.messageCodePublishFailedModified:
                                case BC_MessageCode.messageCodePublishFailedEditRightRevoked:
                                case BC_MessageCode.messageCodePublishFailedAssignRightRevoked:
                                case BC_MessageCode.messageCodePublishFailedChangeVisibilityNotAllowed:
                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueType:
                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueLabel:
                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueVisibility:
                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueArea:
                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueMilestone:
                                case BC_MessageCode.messageCodePublishFailedClosingRightRevoked:
                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableFavoritesSet:

                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect1:
                                case BC_MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect2:

                                case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldOwner:
                                case BC_MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldType:
                                    publishIssueProblems.Add(compiledIssue.GetGuid(), compiledIssue);
                                    break;
                                default:
                                    bModifiedRetry = true;
                                    break;
                            }
                        }
                        else
                        {
                            // An issue that still has changes but no active error is handled like
                            // the retry group above.
                            bModifiedRetry = true;
                        }
                        bSuccess = false;
                    }
                    else
                    {
                        // An included issue with no remaining changes has published, so it is
                        // removed from the publish set.
                        compiledIssue.IncludeInPublish(false);
                    }
                }
            }
            // One summary message covers all failed issues. If any issue fell into the retry
            // group, the connection text is shown; otherwise the modified text is shown.
            if (!bSuccess)
            {
                if (bModifiedRetry)
                {
                    MessageBox.Show(Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_CONN), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_MODIFIED), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Throws away local edits to an issue by reloading it from its source. It returns false
        /// and shows a message if the reload reports an error or throws.
        /// </summary>
        public static bool IssueDiscardChanges(BC_Issue issueToDiscard)
        {
            bool bSuccess = true;
            try
            {
                // reset the local changes
                issueToDiscard.Reload();
                if (issueToDiscard.HasActiveError())
                {
                    MessageBox.Show(Localization.GetText(TEXT_RELOAD_ERROR_SINGLE_ISSUE), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    bSuccess = false;
                }
                else
                {
                    // After a successful reload there is nothing left to publish, so the issue is
                    // taken out of the publish set.
                    issueToDiscard.IncludeInPublish(false);
                }
            }
            catch (Exception ex)
            {
                // Exception texts containing code 2, in the "BC_Exception: <code> " form that
                // Handle__BC_Exception reads, get the connection-specific reload message. Every
                // other exception gets the general reload message.
                MessageBox.Show(ex.Message.Contains("BC_Exception: 2 ") ? Localization.GetText(TEXT_RELOAD_ERROR_SINGLE_ISSUE_CONN) : Localization.GetText(TEXT_RELOAD_ERROR_SINGLE_ISSUE), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information);
                Globals.HandleException(ex);
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Makes the local version of an issue win over server-side changes, then publishes it at
        /// once with messages turned on. It returns false if either step fails.
        /// </summary>
        public static bool IssueOverwriteChanges(BC_Issue issueToPublish, Dictionary<string, BC_Issue> publishIssueProblems)
        {
            bool bSuccess = true;
            try
            {
                issueToPublish.OverwriteServerChanges();
            }
            catch (System.Exception ex)
            {
                // The "(OSC)" argument is filled into the internal-error text so that the message
                // shows which operation failed.
                MessageBox.Show(Localization.GetText(TEXT_ERROR_INTERNAL, "(OSC)"), GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Information);
                Globals.HandleException(ex);
                bSuccess = false;
            }

            // The issue is published only after the overwrite succeeded. Publishing then also
            // updates its publish flag and its entry in publishIssueProblems.
            if (bSuccess)
            {
                // handle the issue in hand so things get "refreshed" properly
                bSuccess = IssuePublishNow(issueToPublish, publishIssueProblems, true);
            }

            return bSuccess;
        }

        /// <summary>
        /// Publishes one issue and returns whether it went through. When it fails, the reason goes
        /// to HandlePublishIssueError, which shows a message only if displayMessage is true. Any
        /// exception is caught and turned into false.
        /// </summary>
        public static bool IssuePublishNow(BC_Issue issueToPublish, Dictionary<string, BC_Issue> publishIssueProblems, bool displayMessage = true)
        {
            bool bSuccess = true;
            try
            {
                issueToPublish.Publish();
                if (issueToPublish.HasActiveError())
                {
                    // A deleted issue that reports an error is counted as a success, and no error
                    // message is shown for it.
                    bool bIsDeleted = issueToPublish.IsDeleted();
                    if (!bIsDeleted)
                    {
                        // show the error
                        HandlePublishIssueError(issueToPublish, publishIssueProblems, displayMessage);
                    }
                    if (bIsDeleted)
                    {
                        // if issue is deleted we confirm it's ok
                        return true;
                    }
                    bSuccess = false;
                }
                else
                {
                    // turn off the update issue flag to clear it from the list
                    issueToPublish.IncludeInPublish(false);
                    // On success the issue is removed from the problem dictionary, so it stops
                    // being offered for correction.
                    if (publishIssueProblems.ContainsKey(issueToPublish.GetGuid()))
                    {
                        publishIssueProblems.Remove(issueToPublish.GetGuid());
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Reads the file version resource of the running assembly's file on disk. This may differ
        /// from the assembly version.
        /// </summary>
        public static string GetAssemblyFileVersion()
        {
            return System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        public static string GetAssemblyLocation()
        {
            // Returns the folder that contains the running assembly.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// Returns true as soon as one user in the project can become an issue owner. It returns
        /// false for a null project or a project with no users.
        /// </summary>
        public static bool HasAssignableUsers(BC_Project project)
        {
            bool hasAssignableUsers = false;
            if (project != null)
            {
                uint numberOfUsers = project.GetNumberOfUsers();
                for (uint i = 0; i < numberOfUsers; i++)
                {
                    BC_User user = project.GetUserByIndex(i);
                    if (user.CanBecomeOwner())
                    {
                        hasAssignableUsers = true;
                        break;
                    }
                }
            }
            return hasAssignableUsers;
        }

        /// <summary>
        /// Maps each user's position in the project's user list, from 0 to count minus 1, to that
        /// user's email. A null project gives an empty dictionary.
        /// </summary>
        internal static IDictionary<uint, string> GetUserEmailsById(BC_Project project)
        {
            Dictionary<uint, string> userEmailById = new Dictionary<uint, string>();
            if (project != null)
            {
                uint numberOfUsers = project.GetNumberOfUsers();
                for (uint i = 0; i < numberOfUsers; i++)
                {
                    BC_User user = project.GetUserByIndex(i);
                    userEmailById[i] = user.GetEmail();
                }
            }
            return userEmailById;
        }

        /// <summary>
        /// Returns the user's display name at the given list index, or the email when the name is
        /// empty. Any exception inside the try leaves the result as an empty string. The
        /// appendCompanyName argument is not read in this method.
        /// </summary>
        public static string GetUserName(BC_Project project, uint uiUserIndex, bool appendCompanyName = true)
        {
            BC_User BCuser = project.GetUserByIndex(uiUserIndex);
            string userName = string.Empty;
            try
            {
                userName = BCuser.GetName();

                if (userName == string.Empty)
                {
                    userName = BCuser.GetEmail();
                }

            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
            return userName;
        }

        /// <summary>
        /// Finds the first user whose email matches, ignoring case, and returns that user's display
        /// name through the index overload. It returns an empty string when no user matches or an
        /// exception is raised.
        /// </summary>
        public static string GetUserName(BC_Project project, string userEmail, bool appendCompanyName = true)
        {
            string name = string.Empty;
            userEmail = userEmail.ToLower();
            try
            {
                uint numberOfUsers = project.GetNumberOfUsers();
                for (uint i = 0; i < numberOfUsers; i++)
                {
                    BC_User user = project.GetUserByIndex(i);

                    if (user.GetEmail().ToLower() == userEmail)
                    {
                        name = GetUserName(project, i, appendCompanyName);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
            return name;
        }
        /// <summary>
        /// Finds a user's list index in the active project of mDataModel, comparing emails exactly
        /// and with case. It returns notFound, uint.MaxValue by default, when there is no match, no
        /// active project, or any exception.
        /// </summary>
        public static uint GetUserIndexByEmail(string email, uint notFound = uint.MaxValue)
        {
            uint index = notFound;
            try
            {
                BC_Project project = mDataModel.GetActiveProject();
                uint numberOfUsers = project.GetNumberOfUsers();
                bool found = false;
                // The found flag ends the loop at the first match, so with duplicate emails the
                // lowest index wins.
                for (uint i = 0; i < numberOfUsers && !found; i++)
                {
                    if (project.GetUserByIndex(i).GetEmail() == email)
                    {
                        index = i;
                        found = true;
                    }
                }
            }
            catch (Exception) { }
            return index;
        }

        /// <summary>
        /// Returns the localized name of a user's role in the active project, looked up by email.
        /// It returns an empty string when the role is not one of the four listed, and also when
        /// any exception occurs during the lookup.
        /// </summary>
        public static string GetUserRoleText(string email)
        {
            string roleText = string.Empty;
            try
            {
                // If the email is not found, the index passed on is uint.MaxValue. Any exception
                // that lookup causes is caught below.
                uint userIndex = GetUserIndexByEmail(email, uint.MaxValue);
                BC_TeamMemberRole role = mDataModel.GetActiveProject().GetUserByIndex(userIndex).GetRole();
                switch (role)
                {
                    case BC_TeamMemberRole.teamMemberRoleProjectLeader:
                        roleText = Localization.GetText(UI_TMR_PROJECT_LEADER);
                        break;
                    case BC_TeamMemberRole.teamMemberRoleEditor:
                        roleText = Localization.GetText(UI_TMR_EDITOR);
                        break;
                    case BC_TeamMemberRole.teamMemberRoleViewer:
                        roleText = Localization.GetText(UI_TMR_VIEWER);
                        break;
                    case BC_TeamMemberRole.teamMemberRoleReviewer:
                        roleText = Localization.GetText(UI_TMR_REVIEWER);
                        break;
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
            return roleText;
        }


        /// <summary>
        /// Decodes image bytes in any format GDI+ accepts. The MemoryStream is left open on
        /// purpose, because an Image created from a stream needs that stream for as long as the
        /// Image is used.
        /// </summary>
        public static Image ByteArrayToImage(byte[] byteArrayIn)
        {
            return Image.FromStream(new MemoryStream(byteArrayIn));
        }
    }
}
