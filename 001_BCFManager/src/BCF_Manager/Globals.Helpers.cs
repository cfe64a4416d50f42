/*
 * Shared static helpers for the manager's forms. They cover cropping and letterboxing images for
 * picture boxes, a host-dependent text width factor, and a readable summary of the active issue
 * filters. They also cover issue status and favorites lookups, language file checks before texts
 * are loaded, word wrapping, keeping forms on screen, proxy setup and an install lookup through
 * RegistryController. Most methods read or write the partial class's global settings (runningApp,
 * sLanguage, the filter fields, mDataModel) instead of taking them as arguments. Filter text flows
 * from GetGlobalFilterInfo into GenerateFilterDescription, which joins the parts through
 * AddFilterInfo. Language loading runs GetLanguageFilesStatus, then CheckLanguagesAreOk, then the
 * file load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PRIVIVEX;


namespace BCF_Manager {
    
    internal partial class Globals {
        
        internal class WS_Params {
            public bool IsEnabled = false;
            public string WS_URL = "";
            public string RefreshToken = "";
            public string User_email = "";
            public string User_email_OFFLINE = "";
        };

        // Create a cropped Image
        public static void CropImageToFillPicturebox(ref PictureBox pb) {
            // Finds the largest centred region of the image that has the client area's aspect
            // ratio, and replaces pb.Image with it at source resolution; scaling to the box is
            // left to the PictureBox. Example: a 400x200 image in a 100x100 client area gives div
            // 0.5, so resized = 200 / 100 = 2 and the section is 200x200 at offset (100, 0). On an
            // exception, HandleException reports it and pb.Image keeps its old value.
            try {
                var widthResize = pb.ClientSize.Width / (double)pb.ClientSize.Height;
                var widthImage = pb.Image.Width / (double)pb.Image.Height;
                var div = widthResize / widthImage;
                Rectangle section;
                double resized = 0;
                // div above 1 means the box is relatively wider than the image, so the full image
                // width is kept and the height is trimmed; otherwise the full height is kept and
                // the width is trimmed.
                if (div > 1) {
                    resized = pb.Image.Width / (double)pb.ClientSize.Width;
                }
                else {
                    resized = pb.Image.Height / (double)pb.ClientSize.Height;
                }

                // resized converts client pixels to image pixels, so these two values are the
                // section size within the source image.
                var newWidth = resized * pb.ClientSize.Width;
                var newHeight = resized * pb.ClientSize.Height;

                // Halving the leftover centres the section; one of the two offsets always comes
                // out as zero.
                var offsetX = (pb.Image.Width - newWidth) / 2;
                var offsetY = (pb.Image.Height - newHeight) / 2;


                // The casts to int truncate fractions, so the section can be up to a pixel smaller
                // than computed.
                section = new Rectangle( new Point( (int)offsetX, (int)offsetY ), new Size( (int)newWidth, (int)newHeight ) );


                pb.Image = CropImage( (Bitmap)pb.Image, section );
            }
            catch ( Exception ex ) {
                HandleException( ex );
            }//catch
        }

        /// <summary>
        /// Same aspect-ratio crop as CropImageToFillPicturebox, but for a given target size. The
        /// result keeps source resolution and is not scaled to size: a 400x200 image and size
        /// 100x100 yield a 200x200 bitmap. Returns null when an exception is reported here; if
        /// CropImage itself fails, the source image comes back instead.
        /// </summary>
        public static Image CropImageToSize(Image image, Size size )
        {
            try
            {
                var widthResize = size.Width / (double)size.Height;
                var widthImage = image.Width / (double)image.Height;
                var div = widthResize / widthImage;
                double resized = 0;
                if (div > 1)
                {
                    resized = image.Width / (double)size.Width;
                }
                else
                {
                    resized = image.Height / (double)size.Height;
                }

                var newWidth = resized * size.Width;
                var newHeight = resized * size.Height;

                var offsetX = (image.Width - newWidth) / 2;
                var offsetY = (image.Height - newHeight) / 2;

                Rectangle section = new Rectangle(new Point((int)offsetX, (int)offsetY), new Size((int)newWidth, (int)newHeight));
                return CropImage((Bitmap)image, section);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }//catch

            return null;
        }

        /// <summary>
        /// Copies the given pixel section of source onto a new bitmap of the section's size, drawn
        /// at origin (0, 0). On failure it reports the exception and returns the unchanged source,
        /// so callers get an image back either way.
        /// </summary>
        public static Bitmap CropImage(Bitmap source, Rectangle section) {
            try {
                // An empty bitmap which will hold the cropped image
                Bitmap bmp = new Bitmap( section.Width, section.Height );

                Graphics g = Graphics.FromImage( bmp );

                Rectangle sectionTarget = new Rectangle( new Point( 0, 0 ), new Size( section.Width, section.Height ) );
                g.DrawImage( source, sectionTarget, section, GraphicsUnit.Pixel );
                return bmp;
            }
            catch ( Exception ex ) {
                HandleException( ex );
                return source;
            }//catch
        }

        /// <summary>
        /// Letterboxes the image into a bitmap the size of the picture box (Width and Height, not
        /// ClientSize). It scales by the smaller of the two ratios so the whole image fits, centres
        /// it on the other axis and fills the margins white. Example: a 200x100 box and a 400x400
        /// image give a = 0.5 and b = 0.25, so sc = 0.25 and a 100x100 drawing lands at x2 = 50, y2
        /// = 0.
        /// </summary>
        public static void ResizeImage(ref PictureBox pb ) {
            int Width1 = pb.Width;
            int Height1 = pb.Height;
            Image img = pb.Image;
            int Width2 = img.Width;
            int Height2 = img.Height;
            int x1 = 0;
            int y1 = 0;
            int x2 = 0;
            int y2 = 0;
            float sc = 0;
            float a = ( float)Width1 / ( float)Width2;
            float b = ( float)Height1 / ( float)Height2;
            // b < a means the height is the tighter fit, so only the horizontal margin x2 is
            // computed; otherwise the width limits and only the vertical margin y2 is set.
            if ( b < a ) {
                sc = b;
                x2 = Convert.ToInt16( ( Width1 - ( Width2 * sc ) ) / 2F );
            }
            else {
                sc = a;
                y2 = Convert.ToInt16( ( Height1 - ( Height2 * sc ) ) / 2F );
            }
            int Width3 = ( int) ( Width2 * sc );
            int Height3 = ( int) ( Height2 * sc );
            Bitmap bmp = new Bitmap( Width1, Height1, System.Drawing.Imaging.PixelFormat.Format32bppArgb );
            // Copies the source DPI so the new bitmap reports the same resolution as the image it
            // replaces.
            bmp.SetResolution( img.HorizontalResolution, img.VerticalResolution );
            Graphics g = Graphics.FromImage( bmp );
            // Clearing to white paints the margin strips that the following DrawImage leaves
            // uncovered.
            g.Clear( Color.White );
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage( img, new Rectangle( x2, y2, Width3, Height3 ), new Rectangle( x1, y1, Width2, Height2 ), GraphicsUnit.Pixel );
            g.Dispose();
            pb.Image = bmp;
        }

        /// <summary>
        /// Same letterbox as the PictureBox overload, but drawn into a new width x height bitmap
        /// that is returned rather than assigned; the source image is not changed.
        /// </summary>
        public static Image ResizeImage(Image image, int width, int height)
        {
            int Width1 = width;
            int Height1 = height;
            int Width2 = image.Width;
            int Height2 = image.Height;
            int x1 = 0;
            int y1 = 0;
            int x2 = 0;
            int y2 = 0;
            float sc = 0;
            float a = (float)Width1 / (float)Width2;
            float b = (float)Height1 / (float)Height2;
            if (b < a)
            {
                sc = b;
                x2 = Convert.ToInt16((Width1 - (Width2 * sc)) / 2F);
            }
            else
            {
                sc = a;
                y2 = Convert.ToInt16((Height1 - (Height2 * sc)) / 2F);
            }
            int Width3 = (int)(Width2 * sc);
            int Height3 = (int)(Height2 * sc);
            Bitmap bmp = new Bitmap(Width1, Height1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            bmp.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(Color.White);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(image, new Rectangle(x2, y2, Width3, Height3), new Rectangle(x1, y1, Width2, Height2), GraphicsUnit.Pixel);
            g.Dispose();
            return bmp;
        }

        // Sometimes some AutoCAD GUI texts are cutted off, we fix it by multiplying the text lengths by this factor.
        public static float GetHostAppTextCorrectionFactor() {
            // Compares runningApp exactly and case-sensitively: the first two host names give 1.2,
            // the next two give 1.1, and any other value, including null, gives 1.
            if ( runningApp == "AutoCAD" || runningApp == "MagiCAD" ) {
                return 1.2f;
            }
            else if ( runningApp == "Navisworks" || runningApp == "Revit" ) {
                return 1.1f;
            }
            return 1f;
        }

        /// <summary>
        /// Each field holds how many of that unit make one meter, so a length in meters times the
        /// field converts it. For example, 2 m * FEET (3.280839895) is about 6.56 ft; METER is 1.
        /// </summary>
        internal class UnitsInMeters {
            public static double MILES = 0.00062137;
            public static double KILOMETERS = 0.001;
            public static double YARDS = 1.0936;
            public static double FEET = 3.280839895;
            public static double INCHES = 39.37;
            public static double CENTIMETERS = 100;
            public static double MILLIMETERS = 1000;
            public static double MILS = 39370.1;
            public static double MICROMETERS = 1000000;
            public static double MICROINCHES = 39370100;
            public static double METER = 1;
        }

        /**
        *  Helper function to detect AutoCAD host app is AutoCAD or MagiCAD
        */
        public static bool HostAppIsAutoCAD() {
            // Checks the same two runningApp values that receive the 1.2 text factor above.
            return runningApp == "AutoCAD" || runningApp == "MagiCAD";
        }

        /**
        * Get Global filter info
        * @return: global filter info string
        */
        public static string GetGlobalFilterInfo() {
            string globalFilterInfo = "";

            // Feeds the current global filter fields and the data model's active project into
            // GenerateFilterDescription, which makes the same enabled check itself.
            if (!mWS_Params.IsEnabled ) {
                globalFilterInfo = Localization.GetText(TEXT_FILTERINFO_ALL_ISSUES);
            } else {
                globalFilterInfo = GenerateFilterDescription(bShowActive, bShowResolved, bShowClosed, bShowToApprove, bHideInvisibleForAll,
                                                            mDataModel.GetActiveProject(), iFilterTypeIndex, iFilterCustom1Index, iFilterCustom2Index,
                                                            iFilterPriorityIdx, filterPriorityOperator, sFilterAssignedToEmail, iFilterMilestoneIndex, iFilterAreaIndex,
                                                            sFilterCreatedByEmail, sFilterApprovalEmail, iFilterLabelIndex, iFilterDeadline, filterDeadlineOperator);
            }
            return globalFilterInfo;
        }


        /// <summary>
        /// Appends sInfo after a ", " separator unless sFilter is still null or empty, so the first
        /// part gets no leading separator.
        /// </summary>
        private static void AddFilterInfo(ref string sFilter, string sInfo) {
            if (!string.IsNullOrEmpty(sFilter)) {
                sFilter = sFilter + ", ";
            }
            sFilter = sFilter + sInfo;
        }

        /// <summary>
        /// Appends "label: " and then the content wrapped in sQuote; callers pass an empty quote
        /// when the content already carries its own quotes, as for priority and deadline.
        /// </summary>
        private static void AddFilterInfo(ref string sFilter, string sInfo, string sContent, string sQuote) {
            AddFilterInfo(ref sFilter, sInfo);
            sFilter = sFilter + ": " + sQuote + sContent + sQuote;
        }

        /**
        * Get filter description string
        * @return: filter description string
        */
        public static string GenerateFilterDescription(bool showActive, bool showResolved, bool showClosed, bool bShowToApprove, bool hideNotVisibleForAll, BC_Project project, int typeIndex, int custom1Index, int custom2Index,
                                                        int priorityIndex, OperatorType priorityOperator, string filterAssignedTo, int milestoneIndex, int areaIndex, string filterCreatedBy, string filterApproval,
                                                        int labelIndex, int filterDeadline, OperatorType filterDeadlineOperator ) {
            // Builds a comma-separated summary from localized texts: statuses, visibility,
            // to-approve, type, priority, assignee, milestone, area, creator, approval, label,
            // deadline and the two custom fields, in that order. A favorites filter (the global
            // iFilterFavoriteIdx of 0, 1 or 2, not a parameter) replaces the whole summary with
            // that colour's text. Index arguments use -1 for "not set", and blank email strings
            // and a deadline of 0 or less are skipped.
            if ( !mWS_Params.IsEnabled ) {
                return Localization.GetText( TEXT_FILTERINFO_ALL_ISSUES );
            }
            string globalFilterInfo = "";
            string sQuote = Localization.GetText( TEXT_QUOTE );

            // No status chosen is treated as all three, so the test in the default branch then
            // always passes and no status names get listed.
            if ( !showActive && !showResolved && !showClosed ) {
                showActive = true;
                showResolved = true;
                showClosed = true;
            }

            switch ( iFilterFavoriteIdx ) {
                case 0:
                    globalFilterInfo = Localization.GetText( GUI_FILTER_RED_FAVORITES );
                    break;
                case 1:
                    globalFilterInfo = Localization.GetText( GUI_FILTER_YELLOW_FAVORITES );
                    break;
                case 2:
                    globalFilterInfo = Localization.GetText( GUI_FILTER_GREEN_FAVORITES );
                    break;
                default:
                    if ( showActive || showResolved || showClosed ) {
                        // Statuses are named only when some are filtered out; with all three
                        // shown, nothing is added for them.
                        if ( !showActive || !showResolved || !showClosed ) {
                            if ( showActive ) {
                                AddFilterInfo( ref globalFilterInfo, Localization.GetText( STATUS_ACTIVE ) );
                            }

                            if ( showResolved ) {
                                AddFilterInfo( ref globalFilterInfo, Localization.GetText( STATUS_RESOLVED ) );
                            }

                            if ( showClosed ) {
                                AddFilterInfo( ref globalFilterInfo, Localization.GetText( STATUS_CLOSED ) );
                            }
                        }

                        // One of the two visibility texts is always added, so a non-favorites
                        // summary is never empty.
                        if ( hideNotVisibleForAll ) {
                            AddFilterInfo( ref globalFilterInfo, Localization.GetText( TEXT_VISIBLE_FOR_ALL ) );
                        }
                        else {
                            AddFilterInfo( ref globalFilterInfo, Localization.GetText( TEXT_VISIBLE_FOR_YOU ) );
                        }

                        if (bShowToApprove) {
                            AddFilterInfo(ref globalFilterInfo, Localization.GetText(TEXT_LIST_MESSAGE_TO_APPROVE));
                        }

                        if ( typeIndex > -1 ) {
                            // Each lookup has its own try, so a failing label lookup is reported
                            // and only that one part is left out of the summary.
                            try {
                                AddFilterInfo( ref globalFilterInfo, Localization.GetText( GUI_LBL_ISSUE_TYPE ), project.GetIssueTypeLabelByIndex( (uint)typeIndex ), sQuote );
                            }
                            catch ( Exception ex ) {
                                HandleException( ex );
                            }
                        }
                        if ( priorityIndex > -1 ) {
                            try {
                                string sPriority = project.GetIssuePriorityLabelByIndex( (uint)priorityIndex );
                                // Produces the quoted label followed by an optional operator
                                // phrase. For example, label P with LessThanOrEquals becomes the
                                // quoted P, a space and the equal-and-lower text; other operators
                                // add nothing.
                                string sFormatPriority = sQuote + "{0}" + sQuote + "{1}";
                                var equalPriority = string.Empty;

                                switch ( priorityOperator ) {
                                    case OperatorType.LessThanOrEquals:
                                        equalPriority = " " + Localization.GetText( GUI_LBL_ISSUE_PRIORITY_EQUAL_AND_LOWER );
                                        break;

                                    case OperatorType.GreaterThanOrEquals:
                                        equalPriority = " " + Localization.GetText( GUI_LBL_ISSUE_PRIORITY_EQUAL_AND_HIGHER );
                                        break;
                                }

                                // Passed with an empty quote because sFormatPriority has already
                                // wrapped the label in quotes.
                                AddFilterInfo( ref globalFilterInfo, Localization.GetText( GUI_LBL_ISSUE_PRIORITY ), string.Format( sFormatPriority, sPriority, equalPriority ), string.Empty );
                            }
                            catch ( Exception ex ) {
                                HandleException( ex );
                            }
                        }

                        if ( !IsNullOrWhiteSpace( filterAssignedTo ) ) {
                            string sUser = string.Empty;
                            try {
                                // The UNASSIGNED marker skips the user lookup and is shown as the
                                // localized unassigned text; any other email is resolved to a user
                                // name.
                                sUser = filterAssignedTo == UNASSIGNED ? UNASSIGNED : GetUserName( project, filterAssignedTo, false );
                                if ( sUser == UNASSIGNED ) {
                                    sUser = Localization.GetText( GUI_UNASSIGNED );
                                }
                            }
                            catch ( Exception ex ) {
                                HandleException( ex );
                            }
                            // A blank name, from an empty or failed lookup, leaves the assignee
                            // part out.
                            if ( !IsNullOrWhiteSpace( sUser ) ) {
                                AddFilterInfo( ref globalFilterInfo, Localization.GetText( GUI_LBL_ISSUE_ASSIGNED ), sUser, sQuote );
                            }
                        }
                        if ( milestoneIndex > -1 ) {
                            try {
                                AddFilterInfo( ref globalFilterInfo, Localization.GetText( GUI_LBL_ISSUE_MILESTONE ), project.GetMilestoneLabelByIndex( (uint)milestoneIndex ), sQuote );
                            }
                            catch ( Exception ex ) {
                                HandleException( ex );
                            }
                        }
                        if ( areaIndex > -1 ) {
                            try {
                                AddFilterInfo( ref globalFilterInfo, Localization.GetText( GUI_LBL_ISSUE_AREA ), project.GetAreaLabelByIndex( (uint)areaIndex ), sQuote );
                            }
                            catch ( Exception ex ) {
                                HandleException( ex );
                            }
                        }
                        if ( !IsNullOrWhiteSpace( filterCreatedBy ) ) {
                            string sUser = string.Empty;
                            try {
                                sUser = GetUserName( project, filterCreatedBy, false );
                            }
                            catch ( Exception ex ) {
                                HandleException( ex );
                            }
                            if ( !IsNullOrWhiteSpace( sUser ) ) {
                                AddFilterInfo( ref globalFilterInfo, Localization.GetText( GUI_LBL_ISSUE_CREATOR ), sUser, sQuote );
                            }
                        }
                        if ( !IsNullOrWhiteSpace( filterApproval ) ) {
                            string sUser = string.Empty;
                            try {
                                sUser = GetUserName( project, filterApproval, false );
                            }
                            catch ( Exception ex ) {
                                HandleException( ex );
                            }
                            if ( !IsNullOrWhiteSpace( sUser ) ) {
                                AddFilterInfo( ref globalFilterInfo, Localization.GetText( GUI_LBL_ISSUE_APPROVAL ), sUser, sQuote );
                            }
                        }
                        if ( labelIndex > -1 ) {
                            try {
                                AddFilterInfo( ref globalFilterInfo, Localization.GetText( GUI_LBL_ISSUE_LABEL ), project.GetIssueLabelLabelByIndex( (uint)labelIndex ), sQuote );
                            }
                            catch ( Exception ex ) {
                                HandleException( ex );
                            }
                        }
                        if ( filterDeadline > 0 ) {

                            try {

                                // filterDeadline counts days from Epoch. It is multiplied by
                                // iSecondsInADay and added as seconds, so 3 means Epoch plus 3 *
                                // iSecondsInADay seconds, then formatted as day-month-year.
                                var date = Epoch.AddSeconds( filterDeadline * iSecondsInADay );
                                var dateStr = date.ToString( "dd-MM-yyyy" );
                                var sFormatDeadline = sQuote + "{0}" + sQuote + "{1}";
                                var equalDeadline = string.Empty;

                                switch ( filterDeadlineOperator ) {
                                    case OperatorType.LessThanOrEquals:
                                        equalDeadline = " " + Localization.GetText( GUI_LBL_ISSUE_DEADLINE_ON_AND_BEFORE );
                                        break;

                                    case OperatorType.GreaterThanOrEquals:
                                        equalDeadline = " " + Localization.GetText( GUI_LBL_ISSUE_DEADLINE_ON_AND_AFTER );
                                        break;
                                }

                                AddFilterInfo( ref globalFilterInfo, Localization.GetText( GUI_LBL_ISSUE_DEADLINE_ON ), string.Format( sFormatDeadline, dateStr, equalDeadline ), string.Empty );
                            }
                            catch ( Exception ex ) {
                                HandleException( ex );
                            }
                        }
                        if ( custom1Index > -1 ) {
                            try {
                                // Custom select fields take their label from the project field
                                // itself rather than from the localized texts, and the option is
                                // picked by index.
                                BC_Field field = project.GetFieldById( BC_FieldId.fieldIdCustomSelect1 );
                                AddFilterInfo( ref globalFilterInfo, field.GetLabel(), field.GetOptionByIndex( (uint)custom1Index ).GetLabel(), sQuote );
                            }
                            catch ( Exception ex ) {
                                HandleException( ex );
                            }
                        }
                        if ( custom2Index > -1 ) {
                            try {
                                BC_Field field = project.GetFieldById( BC_FieldId.fieldIdCustomSelect2 );
                                AddFilterInfo( ref globalFilterInfo, field.GetLabel(), field.GetOptionByIndex( (uint)custom2Index ).GetLabel(), sQuote );
                            }
                            catch ( Exception ex ) {
                                HandleException( ex );
                            }
                        }
                    }
                    break;
            }
            return globalFilterInfo;
        }

        /**
        * Get user guid of project user specified by login name
        * @param project: is project to get user from
        * @param sLoginName: login name of user
        * @return: user guid string
        */
        public static string GetMyUserGuid( BC_Project project, string sLoginName ) {
            // Scans the project's users in index order and returns the GUID of the first one whose
            // email equals the login name. Both are lower-cased, and only the login is trimmed. A
            // failure on one user only skips that user. An empty string comes back when nothing
            // matches or an outer exception ends the scan.
            string sMyUserGuid = "";
            try {
                uint iUserCount = project.GetNumberOfUsers();

                for ( uint i = 0; i < iUserCount; i++ ) {
                    try {
                        if ( project.GetUserByIndex( i ).GetEmail().ToLower() == sLoginName.ToLower().Trim() ) {
                            sMyUserGuid = project.GetUserByIndex( i ).GetGuid();
                            break;
                        }
                    }
                    catch ( Exception ) { //ignore
                    }
                }//for
            }
            catch ( Exception ) { //ignore
            }
            return sMyUserGuid;
        }

        /**
        * Get issue status string
        * @param issue: is specified issue
        * @return: status string
        */
        public static string GetStatusString(BC_Issue issue ) {
            uint status = issue.GetStatus();
            // Status values other than the three handled below keep this Active text.
            string issueStatus = Localization.GetText( STATUS_ACTIVE );
            switch ( status ) {
                case BC_IssueStatus.IssueStatusActive:
                    issueStatus = Localization.GetText( STATUS_ACTIVE );
                    break;
                case BC_IssueStatus.IssueStatusResolved:
                    issueStatus = Localization.GetText( STATUS_RESOLVED );
                    break;
                case BC_IssueStatus.IssueStatusClosed:
                    issueStatus = Localization.GetText( STATUS_CLOSED );
                    break;
            }

            // For a resolved issue that the user may approve or disapprove, the approval state
            // replaces the Resolved text: unchanged shows to-approve, otherwise approved or
            // disapproved; other approval values keep Resolved.
            if (status == BC_IssueStatus.IssueStatusResolved) {
                    if (issue.IsOperationAllowed(BC_Operation.operationIssueActionApprove) || issue.IsOperationAllowed(BC_Operation.operationIssueActionDisapprove)) {
                        switch (issue.GetApprovalStatus()) {
                        case BC_ApprovalStatus.approvalStatusUnchanged:
                                issueStatus = Localization.GetText(TEXT_LIST_MESSAGE_TO_APPROVE);
                                break;
                        case BC_ApprovalStatus.approvalStatusApproved:
                                issueStatus = Localization.GetText(TEXT_LIST_MESSAGE_APPROVED);
                                break;
                        case BC_ApprovalStatus.approvalStatusDisapproved:
                                issueStatus = Localization.GetText(TEXT_LIST_MESSAGE_DISAPPROVED);
                                break;
                        default:
                                break;
                        }
                    }
            }

            return issueStatus;
        }

        /// <summary>
        /// Bundles one project's connection data with a copy of its filter settings, matching
        /// GenerateFilterDescription's inputs plus the favorites index it reads globally. As a
        /// struct, each assignment copies all of these fields.
        /// </summary>
        internal struct ProjectInfo {
            public string sService;
            public string sUsername;
            public string sRefreshToken;
            public string sProjectName;
            public string sProjectGuid;
            public bool bShowActive;
            public bool bShowResolved;
            public bool bShowClosed;
            public bool bShowToApprove;
            public bool bHideInvisibleForAll;
            public int iAreaFilterIndex;
            public int iMilestoneFilterIndex;
            public int iLabelFilterIndex;
            public int iTypeFilterIndex;
            public int iCustom1FilterIndex;
            public int iCustom2FilterIndex;
            public string sAssignedToFilterEmail;
            public string sCreatedByFilterEmail;
            public string sApprovalFilterEmail;
            public int iPriorityFilterIdx;
            public OperatorType priorityFilterOperator;
            public int iFilterFavoriteIdx;
            public int iDeadlineFilter;
            public OperatorType deadlineFilterOperator;

            public string sSessionId;
            public bool bIsBcfApiService;
        }

        internal struct ZoomMessage {
            public string sMessage;
            public int iOrder;
        }

        public enum ConnectingType {
            Manual = 0,
            File = 1,
            Mru = 2
        }

        internal enum IssueCreationStatus {
            EditComment = 1,
            AddComment = 2,
            EditIssue = 3,
            AddIssue = 4
        }

        internal struct MRU_Connect {
            public string sService;
        }

        /// <summary>
        /// Returns DefaultLanguageNotFound when the default folder lists no "en" code or its en.txt
        /// is missing, whatever the selection. Otherwise it returns OK if the selected file exists,
        /// else SelectedLanguageNotFound, which also covers a code that IsValidLanguageCode
        /// rejects.
        /// </summary>
        public static languageStatus GetLanguageFilesStatus() {

            var defaultLangPath = SettingsLanguage.DEFAULT_LANGUAGE_PATH;
            var defaultLangFileExists = false;
            var selectedLangFileExists = false;
            foreach (var langCode in Localization.GetLanguageCodeList(defaultLangPath, ".txt"))
            {
                if (langCode.Equals("en"))
                {
                    defaultLangFileExists = System.IO.File.Exists(SettingsLanguage.DEFAULT_LANGUAGE_PATH + "en.txt");
                }
            }

            if (SettingsLanguage.IsValidLanguageCode(sLanguage))
            {
                var customLangPath = SettingsLanguage.CUSTOM_LANGUAGE_PATH;
                // The code "custom" is looked up as custom.txt in the custom folder; every other
                // code is looked up in the default folder.
                var langPath = sLanguage.Equals("custom") ? customLangPath : defaultLangPath;
                var langFile = langPath + sLanguage + ".txt";
                selectedLangFileExists = System.IO.File.Exists(langFile);
            }

            if (defaultLangFileExists)
            {
                return selectedLangFileExists ? languageStatus.OK : languageStatus.SelectedLanguageNotFound;
            }
            
            return languageStatus.DefaultLanguageNotFound;
        }

        /// <summary>
        /// A missing selected language is recoverable: the user is warned, the setting falls back
        /// to "en" and is saved, and the check passes. A missing default language shows a message
        /// and fails, and so does any exception.
        /// </summary>
        public static bool CheckLanguagesAreOk() {

            var ok = false;
            try
            {
                var status = GetLanguageFilesStatus();

                switch (status)
                {
                    case languageStatus.OK:
                        ok = true;
                        break;
                    case languageStatus.SelectedLanguageNotFound:
                        // For "custom" the literal "Browse..." is shown instead of a looked-up
                        // language name.
                        var langName = sLanguage.Equals("custom") ? "Browse..." : Localization.GetLanguageName(sLanguage);
                        MessageBox.Show(TEXT_SELECTED_LANGUAGE_NOT_INSTALLED1 + langName + TEXT_SELECTED_LANGUAGE_NOT_INSTALLED2, GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        sLanguage = "en";
                        SaveSettings();
                        ok = true;
                        break;
                    case languageStatus.DefaultLanguageNotFound:
                        App_Interface.ShowMessage(TEXT_LANGUAGES_NOT_INSTALLED, GUI_JALTATRA_BCF_MANAGER, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                }
            }
            catch (Exception ) {
                //ignore
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Loads the language file of the setting, when the language files pass the check; an empty
        /// setting becomes "en". False when they fail it: the texts stay as they are.
        /// </summary>
        public static bool LoadLanguage()
        {
            if (!CheckLanguagesAreOk())
            {
                return false;
            }
            if (string.IsNullOrEmpty(sLanguage))
            {
                // An empty setting becomes "en". The help URL uses this value too.
                sLanguage = "en";
            }
            try
            {
                string languageDefaultPath = SettingsLanguage.DEFAULT_LANGUAGE_PATH;
                bool useCustomLanguage = (sLanguage.Equals("custom")) ? true : false;
                // Reads from the custom folder for "custom" and otherwise from the default folder;
                // the default folder is passed as the last argument in both cases.
                PRIVIVEX.Localization.LoadLanguageTextFile(
                    (useCustomLanguage) ? SettingsLanguage.CUSTOM_LANGUAGE_PATH : languageDefaultPath,
                    sLanguage, languageDefaultPath);
            }
            catch (Exception ex)
            {
                // A load failure is only reported; the check still counts as passed.
                HandleException(ex);
            }
            return true;
        }

        /// <summary>
        /// Only a character check: it is true when the text has an '@' and contains neither an
        /// apostrophe nor a semicolon, so "a@b" passes; a null argument throws.
        /// </summary>
        public static bool UserNameIsValidEmail(string sEmail)
        {
            bool valid = false;

            //email can't contain '
            if (sEmail.Contains("@") && !sEmail.Contains("'") && !sEmail.Contains(";"))
            {
                valid = true;
            }

            return valid;
        }

        public static uint GetFavoritesIndex(BC_Issue issue) {
            // Encodes membership as bits summed together: red 1, yellow 2, green 4. An issue in
            // the red and green sets gives 5, and one in no set gives 0; GetFavoritesIcon maps
            // these sums to icon names.
            uint roodIndex = 0;

            if (IssueIsInFavoritesSet(issue, (uint)BC_FavoriteSet.FavoritesSetRed)) {
                roodIndex++;
            }

            if (IssueIsInFavoritesSet(issue, (uint)BC_FavoriteSet.FavoritesSetYellow)) {
                roodIndex += 2;
            }

            if (IssueIsInFavoritesSet(issue, (uint)BC_FavoriteSet.FavoritesSetGreen)) {
                roodIndex += 4;
            }

            return roodIndex;
        }


        /**
        * Gets the favorites icon.
        * @param issue: Is issue to find favorites icon of
        * @return: Nullptr if the issue is not in any favorite set, otherwise the favorites icon
        */
        public static Image GetFavoritesIcon(BC_Issue issue, bool bTileviewVersion = false ) {
            string sfavoriteName = "";
            // Each sum from 1 to 7 picks the icon for that colour combination, using the _GW name
            // for the tile view. A sum of 0 leaves the name empty, so null is returned.
            switch ( GetFavoritesIndex( issue ) ) {
                case 1:
                    sfavoriteName = bTileviewVersion ? "Favorites_R_GW" : "Favorites_R";
                    break;
                case 2:
                    sfavoriteName = bTileviewVersion ? "Favorites_Y_GW" : "Favorites_Y";
                    break;
                case 3:
                    sfavoriteName = bTileviewVersion ? "Favorites_RY_GW" : "Favorites_RY";
                    break;
                case 4:
                    sfavoriteName = bTileviewVersion ? "Favorites_G_GW" : "Favorites_G";
                    break;
                case 5:
                    sfavoriteName = bTileviewVersion ? "Favorites_RG_GW" : "Favorites_RG";
                    break;
                case 6:
                    sfavoriteName = bTileviewVersion ? "Favorites_YG_GW" : "Favorites_YG";
                    break;
                case 7:
                    sfavoriteName = bTileviewVersion ? "Favorites_RYG_GW" : "Favorites_RYG";
                    break;
            }

            if ( !string.IsNullOrEmpty( sfavoriteName ) ) {
                return IconHelper.GetIconWithSuffix( sfavoriteName );
            }
            else {
                return null;
            }

        }


        /**
        * Check if issue is in favorite set or not
        * @param issue: Is issue to check
        * @param favoritesSet: Is favorite set (0: red, 1: yellow, 2: green)
        * @return: true: in  set, false: not in the set
        */
        public static bool IssueIsInFavoritesSet(BC_Issue issue, uint favoritesSet) {
            bool isInSet = false;
            // Linear scan of the issue's sets that stops at the first index holding the requested
            // set.
            for ( uint i = 0; i < issue.GetNumberOfFavoritesSets(); i++ ) {
                if ( issue.GetFavoritesSetByIndex( i ) == favoritesSet ) {
                    isInSet = true;
                    break;
                }
            }
            return isInSet;
        }

        /** Check if issue is in any favorite set or not
        * @param issue: Is issue to check
        * @return: true: in set, false: not in any set
        */
        public static bool IssueIsInAnyFavoritesSet(BC_Issue issue) {
            // Membership in a set of any colour counts.
            return issue.GetNumberOfFavoritesSets() != 0;
        }


        /**
        * Check if a string is null or whitespace
        * @param value: Is the string to check
        * @return: true if a string is null or whitespace
        */
        public static bool IsNullOrWhiteSpace(string value) {
            return string.IsNullOrWhiteSpace(value);
        }
        
        public static bool HasFlag(Keys modifierKeys , Keys testValue)
        {
            // True only when every bit of testValue is set. Control|Shift tested for Control gives
            // true, Control tested for Control|Shift gives false, and a zero testValue always
            // gives true.
            return (modifierKeys & testValue) == testValue;
        }
        
		/**
        * Break long string to many lines
        * @param str: Is a long string
        * @param width: Number of characters per line
        */
		public static string WordWrap(string str, int width) {
            // Breaks after spaces, tabs and hyphens: Explode keeps each hyphen on its word and
            // each space or tab as its own part. A part that would run past width starts a new
            // line. Example with width 10: "a well-known fact" splits into a, space, well-, known,
            // space, fact; known would bring the line to 12, so the result is "a well-" then
            // "known fact".
            var ignoreChars = new char[] { ' ', '-', '\t' };

            var words = Explode(str, ignoreChars);

            var curLineLength = 0;
            var strBuilder = new System.Text.StringBuilder();

            for (var i = 0; i < words.Length; i += 1) {
                var word = words[i];

                // Only a part that overflows causes a break; one that lands exactly on width stays
                // on the current line.
                if ( curLineLength + word.Length > width ) {

                    if ( curLineLength > 0 ) {
                        strBuilder.Append( Environment.NewLine );
                        curLineLength = 0;
                    }

                    // A word longer than a whole line is cut into width - 1 characters plus a
                    // hyphen per line, so width 4 turns abcdefgh into abc-, def- and gh.
                    while ( word.Length > width ) {
                        strBuilder.Append( word.Substring( 0, width - 1 ) + "-" );
                        word = word.Substring( width - 1 );
                        strBuilder.Append( Environment.NewLine );
                    }
                    // A space part that caused the break becomes empty here, so a new line never
                    // starts with a blank.
                    word = word.TrimStart();
                }

                strBuilder.Append(word);
                curLineLength += word.Length;
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// Splits at any of splitChars: whitespace separators become parts of their own, and other
        /// separators stay on the end of the preceding word. The text after the last separator is
        /// always added, so "a-" gives "a-" and an empty part, and an empty string gives one empty
        /// part.
        /// </summary>
        private static string[] Explode(string str, char[] splitChars) {
            var parts = new List<string>();
            var startIndex = 0;
            while (true) {
                var index = str.IndexOfAny(splitChars, startIndex);

                if (index == -1) {
                    parts.Add(str.Substring(startIndex));
                    return parts.ToArray();
                }

                var word = str.Substring(startIndex, index - startIndex);
                var nextChar = str.Substring(index, 1)[0];
                if (char.IsWhiteSpace(nextChar)) {
                    parts.Add(word);
                    parts.Add(nextChar.ToString());
                }
                else {
                    parts.Add(word + nextChar);
                }

                startIndex = index + 1;
            }
        }

        /* Moves form into visible area */
        public static void SetFormLocation( Form form ) {
            // A form not wholly inside one screen's working area is moved to screen point (0, 0);
            // a fully visible form keeps its place.
            if ( !IsCompletelyOnScreen( form ) ) {
                form.Location = new System.Drawing.Point( 0, 0 );
            }
        }

        private static bool IsCompletelyOnScreen( Form form ) {
            // Go through all screens to make sure the window is at least on (and single screen setups can have negative X values)
            foreach ( Screen screen in Screen.AllScreens ) {

                // The whole form must fit inside a single screen, so a form straddling two
                // monitors counts as not on screen.
                Rectangle formRectangle = new Rectangle( form.Left, form.Top, form.Width, form.Height );

                if ( screen.WorkingArea.Contains( formRectangle ) ) {
                    return true;
                }
            }
            return false;
        }

        public static void ApplyProxySettings()
        {
            // Clearing first means a disabled setting removes any proxy forced earlier; when it is
            // enabled, the server, port, name and password from the settings are forced.
            mDataModel.ClearProxy();
            if (bProxyEnabled)
            {
                mDataModel.ForceProxy(sProxyServer, (uint)iProxyPort, sProxyName, sProxyPass);
            }
        }

        /// <summary>
        /// Reports whether RegistryController finds an uninstall entry whose display name starts
        /// with installerName. installLocation receives the search result, which may be empty or
        /// null when nothing is found.
        /// </summary>
        public static bool GetJaltaTraInstallerLocation( string installerName, ref string installLocation ) {
            var regController = new RegistryController();
            var installed = regController.IsInstalled( installerName, ref installLocation );

            return installed;
        }
    }
}
