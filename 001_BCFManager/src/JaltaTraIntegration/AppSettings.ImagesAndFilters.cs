/*
 * Holds image helpers and filter-description text for the settings class. RenderToBitmap copies a
 * rectangle out of an image. ScaleImageIntoPictureBox and ResizeImage both shrink or grow an image
 * to fit a fixed canvas, keeping its aspect ratio, centring it and filling the margins with the
 * background color. GetFilterInfoText passes the class's current filter fields to
 * BuildFilterDescription. That method builds a comma-separated summary through
 * AppendFilterSeparator and AppendLabeledValue, logging and skipping any criterion whose lookup
 * throws. FindMatchingString reads an issue attribute by field id, and GetApprovalMessage turns
 * status and approval state into a translated label.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace JaltaTraIntegration {
    internal partial class AppSettings {
        #region Methods

        /// <summary>
        ///     Copies the given region of an image into a new bitmap.
        /// </summary>
        /// <param name="resizableImage">Original image.</param>
        /// <param name="requiredBoarders">Region of the original image that is copied.</param>
        /// <returns>New bitmap, or the original image if copying failed.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Bitmap RenderToBitmap(object resizableImage, Rectangle requiredBoarders) {
            // The new bitmap is exactly the region's size, and the region is drawn at its origin.
            // For example, a region of (10, 20, 100, 50) gives a 100x50 bitmap holding source
            // pixels x 10..109 and y 20..69.
            try {
                var newBitmap = new Bitmap(requiredBoarders.Width, requiredBoarders.Height);
                var g = Graphics.FromImage(newBitmap);
                var destinationRectangle = new Rectangle(new Point(0, 0), new Size(requiredBoarders.Width, requiredBoarders.Height));
                g.DrawImage((Image)resizableImage, destinationRectangle, requiredBoarders, GraphicsUnit.Pixel);
                return newBitmap;
            }
            catch (Exception excpt) {
                // On any failure the caller gets the input back uncropped, so the input must
                // itself be a Bitmap for this fallback cast to succeed.
                Log(excpt);
                return (Bitmap)resizableImage;
            }
        }

        /// <summary>
        ///     Sets image in a picture box and resizes it depending on image ratio;
        /// </summary>
        /// <param name="thumbnail">PictureBox in which the image is supposed to be placed.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ScaleImageIntoPictureBox(ref PictureBox thumbnail) {
            // imageWidth and imageHeight are the picture box's client size, which becomes the
            // canvas. imgWidth and imgHeight are the size of the picture being fitted. The box
            // must already hold an image, or reading its size throws.
            var imageWidth = thumbnail.Width;
            var imageHeight = thumbnail.Height;
            var image = thumbnail.Image;
            var imgWidth = image.Width;
            var imgHeight = image.Height;

            var left = 0;
            var top = 0;

            // Each ratio is the scale that would make that side fill the box; the smaller one is
            // used so the whole picture fits.
            var ratioWidth = (float)imageWidth / imgWidth;
            var ratioHeight = (float)imageHeight / imgHeight;
            float ratio;

            // The unconstrained axis gets the leftover space split evenly. For example, a 400x100
            // image in a 200x100 box gives ratioWidth 0.5 and ratioHeight 1.0, so ratio is 0.5 and
            // top = (100 - 50) / 2 = 25: the picture is drawn 200x50 at (0, 25).
            if (ratioHeight < ratioWidth) {
                ratio = ratioHeight;
                left = Convert.ToInt32((imageWidth - imgWidth * ratio) / 2f);
            }
            else {
                ratio = ratioWidth;
                top = Convert.ToInt32((imageHeight - imgHeight * ratio) / 2f);
            }

            // Sizes are truncated while offsets are rounded, so the drawn area can be one pixel
            // short of the box edge.
            var width = (int)(imgWidth * ratio);
            var height = (int)(imgHeight * ratio);

            // The canvas is 24-bit RGB with no alpha, so transparent parts of the source end up on
            // the background color cleared below.
            var bmpResize = new Bitmap(imageWidth, imageHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            bmpResize.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (var graph = Graphics.FromImage(bmpResize)) {
                // Clearing first gives the letterbox margins the application's background color
                // rather than black.
                graph.Clear(GetBackgroundColor());
                graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graph.DrawImage(image, new Rectangle(left, top, width, height), new Rectangle(0, 0, imgWidth, imgHeight),
                                GraphicsUnit.Pixel);
            }

            // The box's image is replaced by the new canvas; the ref parameter only lets this
            // property change reach the caller's box.
            thumbnail.Image = bmpResize;
        }

        /// <summary>
        ///     Resize image with width and heigt in specified values.
        /// </summary>
        /// <param name="sourceImage">Image to resize.</param>
        /// <param name="newWidth">Resulting image width.</param>
        /// <param name="newHeight">Resulting image height.</param>
        /// <returns>New resized image.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Image ResizeImage(object sourceImage, int newWidth, int newHeight) {
            // sourceImage must be an Image, otherwise this cast throws an InvalidCastException
            // that is not caught here.
            var image = (Image)sourceImage;
            //Размеры заменяемого изображения
            var imgWidth = image.Width;
            var imgHeight = image.Height;

            //Определяем отношения сторон старого и нового изображения
            var ratioWidth = (float)newWidth / imgWidth;
            var ratioHeight = (float)newHeight / imgHeight;
            float ratio;

            //Определяем координаты картинки относительно холста
            var left = 0;
            var top = 0;
            // Works like the picture-box version but with an explicit target size. For example,
            // 300x300 into 200x100 gives ratioHeight 0.333 < ratioWidth 0.667, so ratio is 0.333
            // and left = (200 - 100) / 2 = 50; the image is drawn 100x100 at (50, 0).
            if (ratioHeight < ratioWidth) {
                ratio = ratioHeight;
                left = Convert.ToInt32((newWidth - imgWidth * ratio) / 2f);
            }
            else {
                ratio = ratioWidth;
                top = Convert.ToInt32((newHeight - imgHeight * ratio) / 2f);
            }

            //Определяем размер новой картинки
            var widthN = (int)(imgWidth * ratio);
            var heightN = (int)(imgHeight * ratio);

            //Создаем новое изображение по заданным размерам
            var bmpResize = new Bitmap(newWidth, newHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            bmpResize.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            //Получаем контекст рисования нового изображения
            using (var graph = Graphics.FromImage(bmpResize)) {
                graph.Clear(GetBackgroundColor());
                //графическим методом масштабируем изображение
                graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graph.DrawImage(image, new Rectangle(left, top, widthN, heightN), new Rectangle(0, 0, imgWidth, imgHeight),
                                GraphicsUnit.Pixel);
            }

            // The result is always exactly newWidth by newHeight, whatever the source proportions.
            return bmpResize;
        }

        /// <summary>
        ///     Gets filter description.
        /// </summary>
        /// <returns>String that shows current filter settings.</returns>
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFilterInfoText() {
            // Feeds the class's stored filter state into BuildFilterDescription. When mWS_Params
            // is not enabled, it returns the all-issues text directly, the same result
            // BuildFilterDescription gives in that case.
            return mWS_Params.IsEnabled ? BuildFilterDescription(bShowActive, bShowResolved, bShowClosed, bShowToApprove, bHideInvisibleForAll, GetDataModel(mDataModel), iFilterTypeIndex, iFilterCustom1Index, iFilterCustom2Index, iFilterPriorityIdx, sFilterAssignedToEmail, iFilterMilestoneIndex, iFilterAreaIndex, sFilterCreatedByEmail, iFilterLabelIndex, iFilterDeadline) : (string)Translate(TEXT_FILTERINFO_ALL_ISSUES);
        }
        /// <summary>
        ///     Adds a separator and a value to a filter string.
        /// </summary>
        /// <param name="sBuilder">Filter string.</param>
        /// <param name="sAdd">Value that has to be appended to the filter string.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AppendFilterSeparator(ref string sBuilder, object sAdd) {
            // append new text
            if (!string.IsNullOrEmpty(sBuilder)) {
                // The separator is added only when text already exists, so the first entry has no
                // leading comma. "" plus "Active" gives "Active", then adding "Resolved" gives
                // "Active, Resolved". A null sAdd appends nothing.
                sBuilder += ", ";
            }

            sBuilder += sAdd;
        }

        /// <summary>
        ///     Adds criteria to a filter.
        /// </summary>
        /// <param name="filterString">String which describes the filter.</param>
        /// <param name="name">Criteria name, for example "priority".</param>
        /// <param name="value">Criteria value - "high".</param>
        /// <param name="quote">Quote placed around the value.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AppendLabeledValue(ref string filterString, object name, object value, object quote) {
            AppendFilterSeparator(ref filterString, name);
            // Produces name, then localized text 12302, then the value wrapped in quote. For
            // example, name "Priority", value "High" and quote q append "Priority", text 12302 and
            // "qHighq" after the separator.
            filterString = string.Concat(filterString, GetLocalizedText(12302), quote, value, quote);
        }

        /// <summary>
        ///     Gets a string that describes issue manager filters.
        ///     Can be used to update a Filter Box.
        /// </summary>
        /// <param name="showActive">Are active issues visible?</param>
        /// <param name="showResolved">Are resolved issues visible?</param>
        /// <param name="showClosed">Are closed issues visible?</param>
        /// <param name="showToApprove">Are issues to approve visible?</param>
        /// <param name="hideInvisibleForAll">Are only issues visible for all users shown?</param>
        /// <param name="dataModel">Data model, whether it is on server or not. For example - "Local data model".</param>
        /// <param name="filterTypeIndex">"Type" filter setting.</param>
        /// <param name="filterCustom1Index">"Custom 1" filter setting.</param>
        /// <param name="filterCustom2Index">"Custom 2" filter setting.</param>
        /// <param name="priorityIdx">"Priority" filter setting.</param>
        /// <param name="filterAssignedTo">"Assigned to" filter setting.</param>
        /// <param name="filterMilestoneIndex">"Milestone" filter setting.</param>
        /// <param name="filterAreaIndex">"Area" filter setting.</param>
        /// <param name="filterCreatedBy">"Created by" filter setting.</param>
        /// <param name="filterLabelIndex">"Label" filter setting.</param>
        /// <param name="deadline">"Deadline" filter setting.</param>
        /// <returns>A string that describes given filters.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string BuildFilterDescription(bool showActive, bool showResolved, bool showClosed, bool showToApprove, bool hideInvisibleForAll, object dataModel,
                                        int filterTypeIndex, int filterCustom1Index, int filterCustom2Index, int priorityIdx, object filterAssignedTo,
                                        int filterMilestoneIndex, int filterAreaIndex, object filterCreatedBy, int filterLabelIndex, int deadline) {
            // The same enabled check as GetFilterInfoText, so direct callers get the all-issues
            // text too.
            if (!mWS_Params.IsEnabled) {
                return (string)Translate(TEXT_FILTERINFO_ALL_ISSUES);
            }

            var filterString = "";
            var quote = (string)Translate(TEXT_QUOTE);

            // Having none of the three statuses selected is treated as all selected, which makes
            // the status list below be skipped.
            if (!showActive && !showResolved && !showClosed) {
                showActive = true;
                showResolved = true;
                showClosed = true;
            }

            // Favorites filter
            if (iFilterFavoriteIdx == 0) {
                return (string)Translate(GUI_FILTER_RED_FAVORITES);
            }

            if (iFilterFavoriteIdx == 1) {
                return (string)Translate(GUI_FILTER_YELLOW_FAVORITES);
            }

            if (iFilterFavoriteIdx == 2) {
                return (string)Translate(GUI_FILTER_GREEN_FAVORITES);
            }

            // Statuses are listed only when at least one is off; when all three are on, nothing is
            // written for status.
            if (!(showActive && showResolved && showClosed)) {
                if (showActive) {
                    AppendFilterSeparator(ref filterString, Translate(STATUS_ACTIVE));
                }

                if (showResolved) {
                    AppendFilterSeparator(ref filterString, Translate(STATUS_RESOLVED));
                }

                if (showClosed) {
                    AppendFilterSeparator(ref filterString, Translate(STATUS_CLOSED));
                }
            }

            // One of the two visibility texts is appended in every case that reaches here.
            if (hideInvisibleForAll) {
                AppendFilterSeparator(ref filterString, Translate(TEXT_VISIBLE_FOR_ALL));
            }
            else {
                AppendFilterSeparator(ref filterString, Translate(TEXT_VISIBLE_FOR_YOU));
            }

            if (showToApprove) {
                AppendFilterSeparator(ref filterString, Translate(TEXT_LIST_MESSAGE_TO_APPROVE));
            }

            // Type filter
            if (filterTypeIndex > -1) {
                try {
                    AppendLabeledValue(ref filterString, Translate(GUI_LBL_ISSUE_TYPE), GetIssueTypeById(dataModel, (uint)filterTypeIndex), quote);
                }
                catch (Exception exc) {
                    Log(exc);
                }
            }

            // Priority filter
            if (priorityIdx > -1) {
                try {
                    AppendLabeledValue(ref filterString, Translate(GUI_LBL_ISSUE_PRIORITY), GetIssuePriorityById(dataModel, (uint)priorityIdx), quote);
                }
                catch (Exception exc) {
                    Log(exc);
                }
            }

            // Assigned to filter
            if (!string.IsNullOrEmpty((string)filterAssignedTo)) {
                var assignedToName = string.Empty;

                try {
                    // The UNASSIGNED value is shown as itself instead of being looked up in the
                    // data model.
                    if (Equals(filterAssignedTo, UNASSIGNED)) {
                        assignedToName = UNASSIGNED;
                    }
                    else {
                        assignedToName = FindMatchingText(dataModel, filterAssignedTo, false);
                    }
                }
                catch (Exception exc) {
                    Log(exc);
                }

                // If the lookup threw or found nothing, the name stays empty and the criterion is
                // left out of the text.
                if (!string.IsNullOrEmpty(assignedToName)) {
                    AppendLabeledValue(ref filterString, Translate(GUI_LBL_ISSUE_ASSIGNED), assignedToName, quote);
                }
            }

            // Milestone filter
            if (filterMilestoneIndex > -1) {
                try {
                    AppendLabeledValue(ref filterString, Translate(GUI_LBL_ISSUE_MILESTONE), GetIssueMilestoneById(dataModel, (uint)filterMilestoneIndex), quote);
                }
                catch (Exception exc) {
                    Log(exc);
                }
            }

            // Area filter
            if (filterAreaIndex > -1) {
                try {
                    AppendLabeledValue(ref filterString, Translate(GUI_LBL_ISSUE_AREA), GetIssueAreaById(dataModel, (uint)filterAreaIndex), quote);
                }
                catch (Exception exc) {
                    Log(exc);
                }
            }

            // Created by filter
            if (!string.IsNullOrEmpty((string)filterCreatedBy)) {
                var createdByName = string.Empty;

                try {
                    // Same name lookup as for the assignee, but without the unassigned case.
                    createdByName = FindMatchingText(dataModel, filterCreatedBy, false);
                }
                catch (Exception exc) {
                    Log(exc);
                }

                if (!string.IsNullOrEmpty(createdByName)) {
                    AppendLabeledValue(ref filterString, Translate(GUI_LBL_ISSUE_CREATOR), createdByName, quote);
                }
            }

            // Label filter
            if (filterLabelIndex > -1) {
                try {
                    AppendLabeledValue(ref filterString, Translate(GUI_LBL_ISSUE_LABEL), GetIssueLabelById(dataModel, (uint)filterLabelIndex), quote);
                }
                catch (Exception exc) {
                    Log(exc);
                }
            }

            // Deadline filter
            if (deadline > 0) {
                try {
                    // deadline counts days from 1970-01-01, turned into seconds with
                    // iSecondsInADay. For example, a deadline of 2 yields the date 2 *
                    // iSecondsInADay seconds after that origin, formatted as a short date in the
                    // current culture.
                    var zeroDate = new DateTime(1970, 1, 1);
                    var time = zeroDate.AddSeconds(deadline * iSecondsInADay);
                    var deadlineString = string.Format("{0:d}", time);

                    AppendLabeledValue(ref filterString, Translate(GUI_LBL_ISSUE_DEADLINE), deadlineString, quote);
                }
                catch (Exception exc) {
                    Log(exc);
                }
            }

            // Custom 1 filter
            if (filterCustom1Index > -1) {
                try {
                    // Custom criteria take their label from the field definition instead of a
                    // translated constant. The index picks an option of that field, and a failed
                    // cast or lookup is logged and skipped.
                    var field = (CustomField)GetCustomField(dataModel, FieldDefinitions.CustomFieldIds.fieldIdCustomSelect1);
                    AppendLabeledValue(ref filterString, GetFieldLabel(field), GetOptionLabel(GetFieldOption(field, (uint)filterCustom1Index)), quote);
                }
                catch (Exception exc) {
                    Log(exc);
                }
            }

            // Custom 2 filter
            if (filterCustom2Index > -1) {
                try {
                    var field = (CustomField)GetCustomField(dataModel, FieldDefinitions.CustomFieldIds.fieldIdCustomSelect2);
                    AppendLabeledValue(ref filterString, GetFieldLabel(field), GetOptionLabel(GetFieldOption(field, (uint)filterCustom2Index)), quote);
                }
                catch (Exception exc) {
                    Log(exc);
                }
            }

            // Criteria always appear in this order: statuses, visibility, to-approve, type,
            // priority, assignee, milestone, area, creator, label, deadline, custom 1, custom 2.
            return filterString;
        }

        /// <summary>
        /// Scans the issue's attributes in index order and returns the value of the first one whose
        /// field id equals the normalized id of field. Only the target id goes through
        /// NormalizeKey. An error on one attribute is ignored and the scan continues, and an error
        /// reading the count ends it. With no match the result is an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FindMatchingString(object issue, object field) {
            var result = "";

            try {
                var attributesCount = GetAttributeCount(issue);
                for (uint i = 0; i < attributesCount; i++) {
                    try {
                        if (Equals(GetFieldId(GetAttributeField(GetAttribute(issue, i))), NormalizeKey(GetFieldId(field)))) {
                            result = (string)GetAttributeValue(GetAttribute(issue, i));
                            break;
                        }
                    }
                    catch (Exception) {
                        // ignored
                    }
                }
            }
            catch (Exception) {
                // ignored
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetApprovalMessage(object issue) {
            // Status 0, 1 and 2 map to Active, Resolved and Closed. Any other value keeps the
            // Active text set as the default.
            var status = GetIssueStatus(issue);
            var op = (string)Translate(STATUS_ACTIVE);

            switch (status) {
                case 0:
                    op = (string)Translate(STATUS_ACTIVE);
                    break;
                case 1:
                    op = (string)Translate(STATUS_RESOLVED);
                    break;
                case 2:
                    op = (string)Translate(STATUS_CLOSED);
                    break;
            }

            // Only resolved issues on which the approve or disapprove action is allowed get
            // approval wording. For example, status 1 with approve allowed and an approved state
            // yields the approved text. An approval status outside the three listed cases keeps
            // the Resolved text.
            if (status == 1
                && (IsActionAllowed(issue, OperationKinds.IssueAction.operationIssueActionApprove)
                    || IsActionAllowed(issue, OperationKinds.IssueAction.operationIssueActionDisapprove))) {
                switch (GetIssueApprovalStatus(issue)) {
                    case ApprovalStatus.approvalStatusUnchanged:
                        op = (string)Translate(TEXT_LIST_MESSAGE_TO_APPROVE);
                        break;
                    case ApprovalStatus.approvalStatusApproved:
                        op = (string)Translate(TEXT_LIST_MESSAGE_APPROVED);
                        break;
                    case ApprovalStatus.approvalStatusDisapproved:
                        op = (string)Translate(TEXT_LIST_MESSAGE_DISAPPROVED);
                        break;
                }
            }

            return op;
        }
    }
}
