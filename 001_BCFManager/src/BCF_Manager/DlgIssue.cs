/*
 * Holds the state of the issue dialog and builds it: the fields track the current comment,
 * snapshot and viewpoint flags, the selected approvers and notifications, and the values an issue
 * starts with. The constructor sets the font and creates the designer controls. It then loads the
 * top-action icon, adds the custom controls, translates the captions and wires up DPI-aware button
 * icons. The CreateParams override makes the window composited.
 */
using System.Windows.Forms;
using PRIVIVEX;
using BCF_Manager;
using System.Drawing;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;
using Microsoft.Win32;
using System.Drawing.Imaging;
using Autodesk.Revit.DB.Events;

namespace BCF_Manager
{
    internal partial class DlgIssue : System.Windows.Forms.Form
    {
        CreateSnapshot mCreateSnapshot;
        OkToSetView mOkToSetView;
        SetView mSetView;
        bool tookSnapshot;
        bool completeViewpointWhenDone;
        bool twoD;
        bool bResolveAndClose;
        bool[] currentSelectedNotifications;
        BC_AddOnApprover[] currentSelectedApprovers;
        List<bool> originalSelectedApprovers;
        bool bEditViewpointAllowed;
        BC_Comment pComm;
        bool bEditComment;
        bool bLabelDeadlineShown;
        int iHideIssueHeight;
        bool bViewpointDeleted;
        bool bSnapshotReplaced;
        bool bSnapshotPresent;
        bool bViewpointPresent;
        bool bViewpointChanged;
        bool bSnapshotChanged;
        bool bAddingNewComment;
        uint uiOrgVisibility;
        int iOrgType;
        int iOrgArea;
        int iOrgCustomField1;
        int iOrgCustomField2;
        uint uiOrgMilestone;
        uint uiOrgPriority;
        uint uiOrgUserIndex;
        uint uiOrgDeadline;
        bool bOrgSnapshotReplaced;
        bool bOrgViewpointDeleted;
        uint newStatus;
        List<BC_Issue> copyIssuesList;
        Globals.IssueCreationStatus copyToDoStatus;
        System.Drawing.Image currentImage;
        BC_SnapShot currentSnapshot;
        bool deadlineValueChanged;
        IssueLastUsedValues lastUsedValues;
        bool lastUsedValuesApplied;
        bool topActionsLayoutInitialized;
        System.Drawing.Point baseGrpIssueTopLocation;
        System.Drawing.Point baseGrpCommentSnapshotLocation;
        System.Drawing.Point baseGrpIssueBottomLocation;
        System.Drawing.Point basePbFavoritesLocation;
        System.Drawing.Point baseLblIssueStatusLocation;

        string mPicturePath = "";
        string sEnumError = "";
        LabelItems labelItems = new LabelItems();
        string sCurrentDeadline = "";
        bool bLoadingIssue = true;

        /// <summary>
        /// The text copies of the issue's fields all start empty, except the deadline, which starts
        /// at Globals.NO_DEADLINE.
        /// </summary>
        string sOrgTitle = "";
        string sOrgDescription = "";
        string sOrgCustomField3 = "";
        string sOrgCustomField4 = "";
        string sOrgMilestone = "";
        string sOrgUser = "";
        string sOrgDeadline = Globals.NO_DEADLINE;
        string sOrgComment = "";
        string sOrgLabels = "";
        string sOrgNotifiedUsers = "";
        string sOrgApprovers = "";

        string sViewpointGuid = "";
        string sOrgViewpointGuid = "";




        string newApprovalStatus = "";

        /// <summary>
        /// A light grey, with RGB 220, 220, 220.
        /// </summary>
        System.Drawing.Color borderColor = System.Drawing.Color.FromArgb(220, 220, 220);

        public DlgIssue()
        {
            // This is set before InitializeComponent so that the controls it creates, which
            // inherit the form font unless they set their own, are laid out with the system
            // default font.
            this.Font = SystemFonts.DefaultFont;
            InitializeComponent();
            // The `as` cast yields null if the resource is missing or is not a Bitmap, which
            // leaves the icon box empty rather than throwing.
            pbTopActionIcon.Image = BcfManagerResources.Resources.ResourceManager.GetObject("NewIssue_Update_20") as System.Drawing.Bitmap;
            InitializeCustomControls();
            // This must follow InitializeComponent and InitializeCustomControls. It clears and
            // refills cmbLinkObjects, and it finishes by measuring the translated top-action
            // labels and growing the panels and client area to fit.
            TranslateCaptions();
            Shown += DlgIssue_Shown;
            // Each tool button is paired with an icon resource name, and btnClearDeadline and
            // btnDeleteSnapshot share Icon_Delete.
            IconHelper.SetupDpiIcons(new IconButton[]
            {
                new IconButton(btnClearDeadline, "Icon_Delete"),
                new IconButton(btnEditSnapshot, "Icon_Edit"),
                new IconButton(btnChangeSnapshot, "Icon_OpenImage"),
                new IconButton(btnPasteSnapshot, "Icon_Paste"),
                new IconButton(btnTakeSnapshot, "Icon_Camera"),
                new IconButton(btnDeleteSnapshot, "Icon_Delete")
            });
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // WS_EX_COMPOSITED makes Windows paint the form and its descendants bottom to top
                // with double buffering, which cuts flicker when controls move or resize.
                CreateParams createParams = base.CreateParams;
                // WS_EX_COMPOSITED
                createParams.ExStyle |= 0x02000000;
                return createParams;
            }
        }
    }
}
