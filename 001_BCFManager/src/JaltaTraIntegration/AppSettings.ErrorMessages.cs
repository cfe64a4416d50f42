/*
 * Turns errors into text and dialogs for the user, as part of the partial AppSettings class.
 * MeasureIssueWidth sizes an error form's auto-size label to fit the widest entry in an issue
 * list. ParseExceptionCode reads a numeric code from a message and returns -1 when it cannot.
 * GetConnectErrorMessage maps a connection failure message to a localized explanation that
 * includes the target address. ShowPublishError reads an issue's last publish state, adds issues
 * that failed validation to a dictionary the caller supplies, and shows at most one information
 * dialog through ShowMessageIfEnabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace JaltaTraIntegration
{
    internal partial class AppSettings
    {
        /// <summary>
        /// Finds the widest measured text among the errors in the form's font, never going below
        /// minimumWidth, then adds 20 pixels of padding. For example, with minimumWidth 100 and
        /// entries measuring 80 and 150, the label width is 170. An empty ErrorList gives
        /// minimumWidth + 20.
        /// </summary>
        public static void MeasureIssueWidth(ref IssueCollection e, int minimumWidth = 0)
        {
            SizeF preferredSize = new SizeF();
            int desiredWidth = minimumWidth;

            foreach(var error in e.ErrorList)
            {
                // IssueRecord entries are measured by their display text, and any other object by
                // ToString, so mixed lists size correctly.
                IssueRecord issue = error as IssueRecord;

                if (issue != null)
                {
                    preferredSize = TextRenderer.MeasureText(issue.GetDisplayText(), e.ErrorForm.Font);
                }
                else
                {
                    preferredSize = TextRenderer.MeasureText(error.ToString(), e.ErrorForm.Font);
                }

                // The width only ever grows, so the result is the running maximum over all
                // entries.
                if (desiredWidth < preferredSize.Width)
                {
                    desiredWidth = (int)preferredSize.Width;
                }
            }

            e.ErrorForm.SetAutoSizeLabelWidth(desiredWidth + 20);
        }

        /// <summary>
        /// Returns the first capture group of srxExceptionCode as an int, or -1 if the pattern does
        /// not match.
        /// </summary>
        public static int ParseExceptionCode(object message)
        {
            // A message that is not a string becomes null through the cast, and Regex.Match then
            // throws. That exception, and any int.Parse failure such as overflow, is caught here
            // and reported as -1.
            try
            {
                var match = srxExceptionCode.Match(message as string);

                if (!match.Success)
                {
                    return -1;
                }

                return int.Parse(match.Groups[1].Value);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Builds the connection error text by comparing the message's second space-separated word
        /// against a series of localized code texts. The first match wins, and no match returns the
        /// unknown-datamodel text.
        /// </summary>
        public static string GetConnectErrorMessage(object message, object address)
        {
            string result = "";
            string provided = message as string;

            // Messages that do not start with the expected localized prefix are not treated as
            // connection errors and get the generic unknown-error text.
            if (!provided.StartsWith(GetLocalizedText(52520)))
            {
                return PRIVIVEX.Localization.GetText(ERROR_UNKNOWN);
            }

            // Splitting into at most three parts leaves anything after the second word intact in
            // the third part. For example, "A 17 rest of text" gives the code "17".
            string code = provided.Split(new char[] { ' ' }, 3)[1];

            // This code produces an empty string, so the caller receives no message text.
            if (code == GetLocalizedText(52590))
            {
                return result;
            }
            if (code == GetLocalizedText(52566))
            {
                // Most branches join the connect-failure line, which is formatted with the
                // address, and a reason line, using the separator text from id 12430.
                return String.Join(GetLocalizedText(12430)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_CONNECT, address)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_INVALID_SERVER)
                    );
            }
            if (code == GetLocalizedText(52558))
            {
                return String.Join(GetLocalizedText(12430)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_CONNECT, address)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_NO_SERVER)
                    );
            }
            if (code == GetLocalizedText(52574))
            {
                return String.Join(GetLocalizedText(12430)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_CONNECT, address)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_UNRECOGNIZED)
                    );
            }
            if (code == GetLocalizedText(24736))
            {
                return String.Join(GetLocalizedText(12430)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_CONNECT, address)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_CONNECT_INTERFACE)
                    );
            }
            if (code == GetLocalizedText(24742))
            {
                // The cast makes a non-string address compare as null, so only an address equal to
                // TEXT_EMPTY_JALTATRA_ADDRESS gets the join-specific authentication text.
                if ((address as string) == TEXT_EMPTY_JALTATRA_ADDRESS)
                {
                    return String.Join(GetLocalizedText(12430)
                        , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_CONNECT, address)
                        , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_AUTHENTICATION_JOIN)
                        );
                }
                return String.Join(GetLocalizedText(12430)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_CONNECT, address)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_AUTHENTICATION)
                    );
            }
            if (code == GetLocalizedText(15832))
            {
                // This branch concatenates the two texts with no separator, unlike the other
                // branches.
                return String.Concat(
                    PRIVIVEX.Localization.GetText(ERROR_JALTATRA_CONNECT, address)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_CONNECT_GENERIC)
                    );
            }
            if (code == GetLocalizedText(52582))
            {
                // The client-config branch joins with the separator text from id 16288 instead of
                // 12430.
                return String.Join(GetLocalizedText(16288)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_CONNECT, address)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_CLIENT_CONFIG)
                    );
            }
            if (code == GetLocalizedText(52550))
            {
                return String.Join(GetLocalizedText(12430)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_CONNECT, address)
                    , PRIVIVEX.Localization.GetText(ERROR_JALTATRA_INVALID_TOKEN)
                    );
            }

            return PRIVIVEX.Localization.GetText(ERROR_DATAMODEL_UNKNOWN);
        }

        /// <summary>
        /// Accepts any value and does nothing with it.
        /// </summary>
        public static void Ignore(object value)
        {
        }

        /// <summary>
        /// Routes every dialog in this file through one place, so the showMessage flag can suppress
        /// all of them.
        /// </summary>
        private static void ShowMessageIfEnabled(object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon, bool showMessage)
        {
            if (showMessage)
            {
                ShowMessage(text, caption, buttons, icon);
            }
        }

        /// <summary>
        /// Picks one dialog for a failed publish based on the issue's last publish message code.
        /// When showErrorMessage is false, no dialog appears, but validation failures are still
        /// added to invalidIssues.
        /// </summary>
        public static void ShowPublishError(object possibleJaltaTraError, Dictionary<string, PublishIssue> invalidIssues, bool showErrorMessage = true)
        {
            bool generic = false;
            bool modifiedIssue = false;
            bool connectionError = false;

            // The direct cast throws InvalidCastException if the object is not a PublishIssue.
            PublishIssue issue = (PublishIssue)possibleJaltaTraError;

            if (issue.HasLastPublishStateObject())
            {
                switch (issue.GetLastPublishStateObject().GetMessageCode())
                {
                    // Access denial, revoked edit rights and an inactive project each show their
                    // own message and return at once, skipping the flag handling below.
                    case MessageCode.messageCodeAccessDenied:
                        ShowMessageIfEnabled(PRIVIVEX.Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_ACCESS_DENIED), ResourceStrings.ProductCaptions.GetString(10018), MessageBoxButtons.OK, MessageBoxIcon.Information, showErrorMessage);
                        return;
                    case MessageCode.messageCodePublishFailedEditRightRevoked:
                        ShowMessageIfEnabled(PRIVIVEX.Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_EDIT_RIGHTS_REVOKED), ResourceStrings.ProductCaptions.GetString(10018), MessageBoxButtons.OK, MessageBoxIcon.Information, showErrorMessage);
                        return;
                    case MessageCode.messageCodePublishFailedProjectNotActive:
                        ShowMessageIfEnabled(PRIVIVEX.Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_INACTIVE), ResourceStrings.ProductCaptions.GetString(10018), MessageBoxButtons.OK, MessageBoxIcon.Information, showErrorMessage);
                        return;

                    case MessageCode.messageCodePublishFailedModified:
                    case MessageCode.messageCodePublishFailedAssignRightRevoked:
                    case MessageCode.messageCodePublishFailedChangeVisibilityNotAllowed:
                    case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueType:
                    case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueLabel:
                    case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueVisibility:
                    case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueArea:
                    case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueMilestone:
                    case MessageCode.messageCodePublishFailedClosingRightRevoked:
                    case MessageCode.messageCodePublishFailedValueMadeUnavailableFavoritesSet:
                    case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect1:
                    case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect2:
                    case MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldOwner:
                    case MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldType:
                    case MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldMilestone:
                    case MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldArea:
                    case MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldPriority:
                    case MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldVisibility:
                    case MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldDeadline:
                    case MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomSelect1:
                    case MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomSelect2:
                    case MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomText1:
                    case MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldCustomText2:
                    case MessageCode.messageCodePublishFailedValueNullNotAllowedOnMandatoryFieldLabels:
                        // Issues are keyed by full identifier, and only the first one recorded for
                        // an identifier is kept, so repeated failures of the same issue do not
                        // throw on Add.
                        if (!invalidIssues.ContainsKey(issue.GetFullIdentifier()))
                        {
                            invalidIssues.Add(issue.GetFullIdentifier(), issue);
                        }
                        modifiedIssue = true;
                        break;
                    // Connection errors are only flagged here, and their message is chosen after
                    // the switch.
                    case MessageCode.messageCodeConnectionError:
                        connectionError = true;
                        break;
                    default:
                        generic = true;
                        break;
                }
            }
            else
            {
                // An issue with no publish state object is handled as a generic failure.
                generic = true;
            }

            // The switch sets exactly one flag, so these checks choose the generic, modified-issue
            // or connection dialog.
            if (generic)
            {
                ShowMessageIfEnabled(PRIVIVEX.Localization.GetText(TEXT_PUBLISH_ERROR_SINGLE_ISSUE), ResourceStrings.ProductCaptions.GetString(10018), MessageBoxButtons.OK, MessageBoxIcon.Information, showErrorMessage);
                return;
            }

            if (modifiedIssue)
            {
                ShowMessageIfEnabled(PRIVIVEX.Localization.GetText(TEXT_PUBLISH_ERROR_SINGLE_ISSUE_MODIFIED), ResourceStrings.ProductCaptions.GetString(10018), MessageBoxButtons.OK, MessageBoxIcon.Information, showErrorMessage);
                return;
            }

            if (connectionError)
            {
                ShowMessageIfEnabled(PRIVIVEX.Localization.GetText(TEXT_PUBLISH_ERROR_SINGLE_ISSUE_CONN), ResourceStrings.ProductCaptions.GetString(10018), MessageBoxButtons.OK, MessageBoxIcon.Information, showErrorMessage);
                return;
            }

            ShowMessageIfEnabled(PRIVIVEX.Localization.GetText(TEXT_PUBLISH_ERROR_SINGLE_ISSUE), ResourceStrings.ProductCaptions.GetString(10018), MessageBoxButtons.OK, MessageBoxIcon.Information, showErrorMessage);
        }
    }
}
