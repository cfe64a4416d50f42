/*
 * Static helpers of AppSettings that check a project publish result, reload issues, update and
 * re-check a single issue, derive paths from the app assembly, look up child items by name, turn a
 * team member's role into localized text, and crop a picture box image to the box's aspect ratio.
 * The dictionary passed as p_mapPublishedIssues is keyed by issue guid. ValidatePublish refills it
 * with selected issues that failed with one of a listed set of message codes, and
 * RefreshIssueState removes an issue from it once the issue has no result. FindIssueIndex and
 * GetTeamMemberRoleText both read the project from the shared mDataModel. SaveAndVerify must run
 * update() before RefreshIssueState and skips that check when update() throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace JaltaTraIntegration
{
    internal partial class AppSettings
    {
        #region Send Routines

        //#############################################################################
        //## METHODS PUBLIC STATIC

        public static bool ValidatePublish(object p_iAsyncResult, Dictionary<string, PublishIssue> p_mapPublishedIssues)
        {
            // l_bIsSuccess turns false when any selected issue has failed. l_bIsError records
            // whether any such failure had no result or a code outside the first case group, and
            // it picks which summary message is shown at the end.
            bool l_bIsSuccess = true;
            bool l_bIsError = false;

            // The project-level result is checked first. Each of these four codes shows its own
            // message and returns false before the map is cleared, so the map keeps its earlier
            // contents in those cases. Any other code, or no result at all, falls through to the
            // per-issue loop.
            if (((Project)p_iAsyncResult).HasResult())
            {
                MessageCode messageCode = ((Project)p_iAsyncResult).GetResult().GetMessageCode();

                if (messageCode == MessageCode.messageCodeAccessDenied)
                {
                    System.Windows.Forms.MessageBox.Show(
                            PRIVIVEX.Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_ACCESS_DENIED),
                            "Issue Data",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Information);
                    return false;
                }
                else if (messageCode == MessageCode.messageCodePublishFailedEditRightRevoked)
                {
                    System.Windows.Forms.MessageBox.Show(
                                PRIVIVEX.Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_EDIT_RIGHTS_REVOKED),
                                "Issue Data",
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Information);
                    return false;
                }
                else if (messageCode == MessageCode.messageCodePublishFailedProjectNotActive)
                {
                    System.Windows.Forms.MessageBox.Show(
                            PRIVIVEX.Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_INACTIVE),
                            "Issue Data",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Information);
                    return false;
                }
                else if (messageCode == MessageCode.messageCodeConnectionError)
                {
                    System.Windows.Forms.MessageBox.Show(
                            PRIVIVEX.Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_CONN),
                            "Issue Data",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Information);
                    return false;
                }
            }

            // The map is cleared only after the project-level checks pass, so from here on it
            // holds only issues from this result.
            p_mapPublishedIssues.Clear();

            PublishIssue issue = null;
            // GetIssueCount is evaluated again on every pass of the loop.
            for (uint i = 0; i < ((Project)p_iAsyncResult).GetIssueCount(); ++i)
            {
                issue = ((Project)p_iAsyncResult).GetIssueAt(i);

                // Unselected issues are skipped completely: they are neither counted as failures
                // nor deselected.
                if (issue.IsSelected() == true)
                {
                    if (issue.HasFailed() == true)
                    {
                        if (issue.HasResult() == true)
                        {
                            MessageCode messageCode = issue.GetResult().GetMessageCode();

                            switch (messageCode)
                            {
                                // A failed issue with one of these codes is added under its guid
                                // and does not set l_bIsError. Dictionary.Add needs distinct keys,
                                // so a repeated guid throws ArgumentException out of this method.
                                case MessageCode.messageCodePublishFailedModified:
                                case MessageCode.messageCodePublishFailedEditRightRevoked:
                                case MessageCode.messageCodePublishFailedAssignRightRevoked:
                                case MessageCode.messageCodePublishFailedChangeVisibilityNotAllowed:
                                case MessageCode.messageCodePublishFailedClosingRightRevoked:
                                case MessageCode.messageCodePublishFailedValueMadeUnavailableFavoritesSet:
                                case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueType:
                                case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueLabel:
                                case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueVisibility:
                                case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueArea:
                                case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueMilestone:
                                case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect1:
                                case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect2:
                                case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect3:
                                case MessageCode.messageCodePublishFailedValueMadeUnavailableIssueCustomSelect4:
                                {
                                    p_mapPublishedIssues.Add(issue.GetGuid(), issue);
                                    break;
                                }
                                // These codes share the default branch, so any code not in the
                                // first group sets l_bIsError. Listing them here does not change
                                // the behavior.
                                case MessageCode.messageCodeIssueRetrieveFailed:
                                case MessageCode.messageCodeIssueMergeFailed:
                                case MessageCode.messageCodePublishFailedGeneral:
                                case MessageCode.messageCodeAccessDenied:
                                case MessageCode.messageCodePublishFailedProjectNotActive:
                                case MessageCode.messageCodePublishFailedModifyClientIssueIdNotAllowed:
                                case MessageCode.messageCodePublishFailedClientIssueIdNotUnique:
                                default:
                                {
                                    l_bIsError = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A failed issue with no result is also treated as an error.
                            l_bIsError = true;
                        }

                        // Every failed selected issue makes the overall result false, whether or
                        // not it was added to the map.
                        l_bIsSuccess = false;
                    }
                    else
                    {
                        // A selected issue that did not fail is deselected, so after the loop only
                        // failed issues stay selected.
                        issue.SetIsSelected(false);
                    }
                }
            }

            // One summary message covers all failures. For example, if one selected issue failed
            // with messageCodePublishFailedModified and another with
            // messageCodePublishFailedGeneral, the map holds only the first, l_bIsError is true,
            // the connection-error text is shown, and false is returned.
            if (!l_bIsSuccess)
            {
                if (l_bIsError == true)
                {
                    System.Windows.Forms.MessageBox.Show(
                            PRIVIVEX.Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_CONN),
                            "Issue Data",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Information);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(
                            PRIVIVEX.Localization.GetText(TEXT_PROJECT_PUBLISH_ERROR_MODIFIED),
                            "Issue Data",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Information);
                }
            }

            return l_bIsSuccess;
        }

        /// <summary>
        /// Logs the call together with its result, then checks for an unauthorized response. If
        /// unauthorized, it shows the reload error and returns false. Otherwise it calls
        /// SetModeGlobalAsync with false and returns true. An exception from any of these steps is
        /// shown, logged and turned into false.
        /// </summary>
        public static bool TryReloadIssues(object p_iAsyncResult)
        {
            bool bRet = true;

            try
            {
                LogRestServiceCallWithResult(p_iAsyncResult);

                if (CheckForUnauthorized(p_iAsyncResult))
                {
                    System.Windows.Forms.MessageBox.Show(
                                PRIVIVEX.Localization.GetText(TEXT_RELOAD_ERROR_SINGLE_ISSUE),
                                "",
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Information);

                    bRet = false;
                }
                else
                {
                    SetModeGlobalAsync(p_iAsyncResult, false);
                }
            }
            catch (System.Exception l_exception)
            {
                // The connection-specific text is chosen only when the exception message equals
                // "CONNECTION ERROR" exactly, with case-sensitive ordinal string equality. Any
                // other message gets the general reload error.
                System.Windows.Forms.MessageBox.Show(((l_exception.Message == "CONNECTION ERROR") ? PRIVIVEX.Localization.GetText(TEXT_RELOAD_ERROR_SINGLE_ISSUE_CONN) : PRIVIVEX.Localization.GetText(TEXT_RELOAD_ERROR_SINGLE_ISSUE)),
                                                    "Issue",
                                                    System.Windows.Forms.MessageBoxButtons.OK,
                                                    System.Windows.Forms.MessageBoxIcon.Information);

                LogException(l_exception);
                bRet = false;
            }

            return bRet;
        }
        #endregion

        #region Receive Routines

        //####################################################################################################
        //## METHODS STATIC PUBLIC
        public static bool SaveAndVerify(object p_iAsyncResult, Dictionary<string, PublishIssue> p_mapPublishedIssues)
        {
            // Runs update() on the issue and then checks its state. If update() throws, the
            // internal-error message with code " OR003" is shown, the exception goes to Ignore,
            // RefreshIssueState is never called, and false is returned. Otherwise the result of
            // RefreshIssueState with child processing on is returned.
            bool bRet = true;

            try
            {
                ((PublishIssue)p_iAsyncResult).update();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(
                            PRIVIVEX.Localization.GetText(TEXT_ERROR_INTERNAL, new Object[] { " OR003" }),
                            "Issue Data",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Information);

                Ignore(e);
                bRet = false;
            }

            if (bRet)
            {
                bRet = RefreshIssueState(p_iAsyncResult, p_mapPublishedIssues, true);
            }

            return bRet;
        }

        /// <summary>
        /// Calls calcStatus() before reading the result. A successful result returns true at once.
        /// A failed result calls ShowPublishError with the map and flag and returns false. If there
        /// is no result, the issue is deselected, taken out of the map, and true is returned. Any
        /// exception returns false.
        /// </summary>
        public static bool RefreshIssueState(object p_iAsyncResult, Dictionary<string, PublishIssue> p_mapPublishedIssues, bool p_bProcessChildren = true)
        {
            Boolean bRet = true;

            try
            {
                ((PublishIssue)p_iAsyncResult).calcStatus();

                if (((PublishIssue)p_iAsyncResult).HasResult())
                {
                    Boolean bIsSuccess = ((PublishIssue)p_iAsyncResult).IsSuccess();

                    // ShowPublishError runs only on failure. On success the next check returns
                    // before bRet changes.
                    if (!bIsSuccess)
                    {
                        ShowPublishError(p_iAsyncResult, p_mapPublishedIssues, p_bProcessChildren);
                    }

                    if (bIsSuccess)
                    {
                        return true;
                    }

                    bRet = false;
                }
                else
                {
                    ((PublishIssue)p_iAsyncResult).SetIsSelected(false);

                    // An issue with no result after calcStatus is treated as settled and dropped
                    // from the map of failed issues, if it was there.
                    if (p_mapPublishedIssues.ContainsKey(((PublishIssue)p_iAsyncResult).GetGuid()))
                    {
                        p_mapPublishedIssues.Remove(((PublishIssue)p_iAsyncResult).GetGuid());
                    }
                }
            }
            catch (Exception e)
            {
                Ignore(e);
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Both this method and the next start from the app assembly's location. This one takes the
        /// parent of that location and returns its full name; the next returns the directory part
        /// of the same location.
        /// </summary>
        public static string GetSettingValue()
        {
            return (string)GetPathFullName(GetParentOfPath(GetAssemblyLocation(GetAppAssembly())));
        }

        public static string GetCachedSetting()
        {
            return (string)GetDirectoryOfPath(GetAssemblyLocation(GetAppAssembly()));
        }

        /// <summary>
        /// A null collection returns false without calling GetChildCount. Otherwise the scan stops
        /// at the first child for which IsMatchingItem is true.
        /// </summary>
        public static bool HasMatchingItem(object p_items)
        {
            bool bRet = false;

            if (p_items == null)
            {
                return bRet;
            }

            uint l_ui = GetChildCount(p_items);
            for (uint i = 0; i < l_ui; ++i)
            {
                if (IsMatchingItem(GetChildAt(p_items, i)))
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

        /// <summary>
        /// The cast to IssueField is outside the try block, so a child of another type throws to
        /// the caller. The field's value is returned, or the item's name when the value is the
        /// empty string. An exception inside the try is logged and returns whatever text was read
        /// so far, starting from empty.
        /// </summary>
        public static string GetIssueValueText(object p_items, uint p_uiIndex, bool p_bOption = true)
        {
            IssueField l_field = (IssueField)GetChildAt(p_items, p_uiIndex);
            string l_sText = string.Empty;

            try
            {
                l_sText = (string)GetFieldValue(l_field);
                // Only an exact empty string triggers the fallback. If GetFieldValue yields null,
                // the cast keeps it null, the comparison is false, and null is returned.
                if (l_sText == string.Empty)
                {
                    l_sText = (string)GetItemName(l_field);
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }

            return l_sText;
        }

        /// <summary>
        /// Normalizes the search text once, outside the try block, so an exception there reaches
        /// the caller. Each child's normalized name is compared with it, and the first match
        /// returns the value text at that same index through GetIssueValueText. No match, or an
        /// exception in the loop, returns the empty string.
        /// </summary>
        public static string FindMatchingText(object p_items, object p_text, bool p_bOption = true)
        {
            string l_sText = string.Empty;
            string l_sSearch = (string)NormalizeText(p_text);

            try
            {
                for (uint i = 0; i < GetChildCount(p_items); ++i)
                {
                    if ((string)NormalizeText(GetItemName(GetChildAt(p_items, i))) == l_sSearch)
                    {
                        l_sText = GetIssueValueText(p_items, i, p_bOption);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }

            return l_sText;
        }

        public static uint FindIssueIndex(object p_name)
        {
            // Stays uint.MaxValue when the name is not found or any step throws, so a miss cannot
            // be taken for a real index.
            uint l_uiIndex = uint.MaxValue;

            try
            {
                // The project is taken from the shared mDataModel, so the result depends on the
                // model loaded at the time of the call.
                Project l_project = (Project)GetProject(mDataModel);
                uint l_uiCount = GetChildCount(l_project);

                for (uint i = 0; i < l_uiCount; ++i)
                {
                    // Names are compared with exact, case-sensitive string equality, and the first
                    // matching child wins.
                    if ((string)GetItemName(GetChildAt(l_project, i)) == (string)p_name)
                    {
                        l_uiIndex = i;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }

            return l_uiIndex;
        }

        /// <summary>
        /// Looks up the member's index, reads the role of the project child at that index, and maps
        /// the four known roles to localized text. Any other role, or an exception at any step,
        /// returns the empty string.
        /// </summary>
        public static string GetTeamMemberRoleText(object p_member)
        {
            string l_sText = string.Empty;

            try
            {
                uint l_uiIndex = GetMemberIndex(p_member);
                TeamMemberRole l_eRole = GetTeamMemberRole(GetChildAt(GetProject(mDataModel), l_uiIndex));

                if (l_eRole == TeamMemberRole.teamMemberRoleProjectLeader)
                {
                    l_sText = PRIVIVEX.Localization.GetText(UI_TMR_PROJECT_LEADER);
                }
                else if (l_eRole == TeamMemberRole.teamMemberRoleEditor)
                {
                    l_sText = PRIVIVEX.Localization.GetText(UI_TMR_EDITOR);
                }
                else if (l_eRole == TeamMemberRole.teamMemberRoleViewer)
                {
                    l_sText = PRIVIVEX.Localization.GetText(UI_TMR_VIEWER);
                }
                else if (l_eRole == TeamMemberRole.teamMemberRoleReviewer)
                {
                    l_sText = PRIVIVEX.Localization.GetText(UI_TMR_REVIEWER);
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }

            return l_sText;
        }

        /// <summary>
        /// The stream is not closed here, because an Image created by FromStream needs its stream
        /// for as long as the image is used. Passing anything but a byte array throws
        /// InvalidCastException.
        /// </summary>
        public static Image BytesToImage(object p_Value)
        {
            MemoryStream l_ms = new MemoryStream((byte[])p_Value);
            return (Image)System.Drawing.Image.FromStream(l_ms);
        }

        /// <summary>
        /// Replaces the box's image with a centered crop that has the box's aspect ratio, keeping
        /// the image's full width or full height. If any step throws, for example a missing image
        /// or an image that is not a Bitmap, the exception is logged and the box keeps its current
        /// image.
        /// </summary>
        public static void ScalePictureBoxImage(ref PictureBox p_pictureBox)
        {
            System.Drawing.Rectangle l_objectCropArea = new Rectangle();

            double l_fPercent = 0;
            double l_fRenderWidth = 0;
            double l_fRenderHeight = 0;
            double l_fPosX = 0;
            double l_fPosY = 0;

            double l_fScaleFactor = 0;

            try
            {
                Image l_image = p_pictureBox.Image;
                Size l_size = p_pictureBox.Size;

                // This is the box's width-to-height ratio divided by the image's ratio. Above 1,
                // the box is relatively wider, so the full image width is kept and the height is
                // trimmed. Otherwise the full height is kept and the width is trimmed.
                l_fScaleFactor = ((double)l_size.Width / l_size.Height) / ((double)l_image.Width / (double)l_image.Height);

                if (l_fScaleFactor > 1)
                {
                    l_fPercent = (double)l_image.Width / l_size.Width;
                }
                else
                {
                    l_fPercent = (double)l_image.Height / l_size.Height;
                }

                // For a 200x100 box and a 400x400 image, the factor is 2 and the percent is
                // 400/200 = 2, giving a 400x200 crop region. For a 100x200 box, the factor is 0.5
                // and the percent is 400/200 = 2, giving a 200x400 crop region.
                l_fRenderWidth = l_fPercent * l_size.Width;
                l_fRenderHeight = l_fPercent * l_size.Height;

                // These offsets center the crop region. In the 200x100 example they are (0, 100),
                // so the crop rectangle is 0,100,400,200. The int casts then truncate any
                // fractions toward zero.
                l_fPosX = (l_image.Width - l_fRenderWidth) / 2;
                l_fPosY = (l_image.Height - l_fRenderHeight) / 2;

                l_objectCropArea = new Rectangle(new Point((int)l_fPosX, (int)l_fPosY), new Size((int)l_fRenderWidth, (int)l_fRenderHeight));

                p_pictureBox.Image = (Image)CropBitmap((Bitmap)p_pictureBox.Image, l_objectCropArea);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// Runs the same centered-crop calculation as ScalePictureBoxImage, but returns the cropped
        /// image and leaves the box unchanged. The cast to PictureBox is inside the try block, so a
        /// wrong argument type, a missing image or a failed crop is logged and null is returned.
        /// </summary>
        public static Image ScaleImageToFit(object p_pictureBox)
        {
            Rectangle l_objectCropArea = new Rectangle();

            double l_fPercent = 0;
            double l_fRenderWidth = 0;
            double l_fRenderHeight = 0;
            double l_fPosX = 0;
            double l_fPosY = 0;

            double l_fScaleFactor = 0;

            try
            {
                PictureBox l_pictureBox = (PictureBox)p_pictureBox;
                Image l_image = l_pictureBox.Image;
                Size l_size = l_pictureBox.Size;

                l_fScaleFactor = ((double)l_size.Width / l_size.Height) / ((double)l_image.Width / (double)l_image.Height);

                if (l_fScaleFactor > 1)
                {
                    l_fPercent = (double)l_image.Width / l_size.Width;
                }
                else
                {
                    l_fPercent = (double)l_image.Height / l_size.Height;
                }

                l_fRenderWidth = l_fPercent * l_size.Width;
                l_fRenderHeight = l_fPercent * l_size.Height;

                l_fPosX = (l_image.Width - l_fRenderWidth) / 2;
                l_fPosY = (l_image.Height - l_fRenderHeight) / 2;

                l_objectCropArea = new Rectangle(new Point((int)l_fPosX, (int)l_fPosY), new Size((int)l_fRenderWidth, (int)l_fRenderHeight));

                return (Image)CropBitmap((Bitmap)l_image, l_objectCropArea);
            }
            catch (Exception e)
            {
                LogException(e);
            }

            return null;
        }

        #endregion
    }
}
