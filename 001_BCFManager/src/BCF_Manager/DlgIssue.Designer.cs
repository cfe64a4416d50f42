using System;
using System.Windows.Forms;
using PRIVIVEX;
using BCF_Manager;
using System.Drawing;
using Autodesk.Revit.UI;

namespace BCF_Manager
{
    partial class DlgIssue 
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel grpTopActions;
        private System.Windows.Forms.Button btnApplyValues;
        private System.Windows.Forms.Label lblApplyValuesInfo;
        private System.Windows.Forms.PictureBox pbTopActionIcon;
        private System.Windows.Forms.Label lblTopAction;
        private System.Windows.Forms.PictureBox pictPreview;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TextBox txtSubjectTopic;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox cmbType;
        private System.Windows.Forms.Panel grpIssueTop;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox cmbAssignedTo;
        private System.Windows.Forms.Label lblAssignedTo;
        private System.Windows.Forms.ComboBox cmbLinkObjects;
        private System.Windows.Forms.Label lblLinkObjects;
        private System.Windows.Forms.Label lblLabels;
        private System.Windows.Forms.Label lblMilestone;
        private System.Windows.Forms.ComboBox cmbMilestone;
        private System.Windows.Forms.ComboBox cmbArea;
        private System.Windows.Forms.Label lblArea;
        private System.Windows.Forms.Label lblPriority;
        private System.Windows.Forms.ComboBox cmbPriority;
        private System.Windows.Forms.Label lblIssueStatus;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Panel grpCommentSnapshot;
        private System.Windows.Forms.CheckBox chckSaveSelection;
        private System.Windows.Forms.ComboBox cmbVisibility;
        private System.Windows.Forms.Label lblVisibility;
        private System.Windows.Forms.Button btnResolveAndClose;
        private System.Windows.Forms.DateTimePicker dtpDeadline;
        private System.Windows.Forms.Label lblDeadline;
        private System.Windows.Forms.Button btnSetResolved;
        private System.Windows.Forms.Button btnSetActive;
        private System.Windows.Forms.Button btnSetClosed;
        private System.Windows.Forms.Button btnSetReopen;
        private System.Windows.Forms.Label lblDeadlineValue;
        private System.Windows.Forms.TextBox txtNotification;
        private System.Windows.Forms.Label lblApprovers;
        private System.Windows.Forms.TextBox txtApprovers;
        private System.Windows.Forms.Button btnSetApproved;
        private System.Windows.Forms.Button btnSetDisapproved;
        private System.Windows.Forms.Label lblNotification;
        private System.Windows.Forms.CheckBox chckSaveColored;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.Button btnHelp;
        private ImagedComboBox cmbLabels;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.PictureBox pbFavorites;
        private System.Windows.Forms.Label customField1Label;
        private System.Windows.Forms.Label customField2Label;
        private System.Windows.Forms.ComboBox customField1ComboBox;
        private System.Windows.Forms.Label customField3Label;

        private System.Windows.Forms.ComboBox customField2ComboBox;
        private System.Windows.Forms.TextBox customField4TextBox;
        private System.Windows.Forms.Label customField4Label;
        private System.Windows.Forms.TextBox customField3TextBox;


        private CustomComboBox cmbApprovers;
        private ToolButton btnClearDeadline;
        private CustomComboBox cmbNotification;
        // Snapshot/Viewpoint-Buttons
        private ToolButton btnTakeSnapshot;
        private ToolButton btnChangeSnapshot;
        private ToolButton btnPasteSnapshot;
        private ToolButton btnEditSnapshot;
        private ToolButton btnDeleteSnapshot;





        private System.Windows.Forms.Label lblTitleStar;
        
        private System.Windows.Forms.Label customField4Star;
        
        private System.Windows.Forms.Label customField3Star;
        
        private System.Windows.Forms.Label customField2Star;
        
        private System.Windows.Forms.Label customField1Star;
        
        private System.Windows.Forms.Label lblDeadlineStar;
        
        private System.Windows.Forms.Label lblAssignedToStar;
        
        private System.Windows.Forms.Label lblPriorityStar;
        
        private System.Windows.Forms.Label lblLabelsStar;
        
        private System.Windows.Forms.Label lblMilestoneStar;
        
        private System.Windows.Forms.Label lblAreaStar;
        
        private System.Windows.Forms.Label lblTypeStar;

        private Label lblMandatoryFields;
        private Label lblMandatoryFieldsStar;
        private RichTextBox richTextLabels;
        private System.Windows.Forms.Panel pnlLabels;
        private System.Windows.Forms.Panel grpIssueBottom;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
                currentImage?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the actual single-line size of a TopActions label without relying
        /// on the designer's AutoSize / MaximumSize settings.
        /// </summary>
        private static Size MeasureSingleLineLabel(Label label)
        {
            if (label == null)
            {
                return Size.Empty;
            }

            bool originalAutoSize = label.AutoSize;
            Size originalMaximumSize = label.MaximumSize;

            try
            {
                label.AutoSize = true;
                label.MaximumSize = Size.Empty;
                return label.GetPreferredSize(new Size(int.MaxValue, int.MaxValue));
            }
            finally
            {
                label.AutoSize = originalAutoSize;
                label.MaximumSize = originalMaximumSize;
            }
        }

        private static string NormalizeSingleLineLabelText(string text)
        {
            return (text ?? string.Empty)
                .Replace("\r\n", " ")
                .Replace('\n', ' ')
                .Replace('\r', ' ')
                .Trim();
        }

        private void PositionStarLabel(System.Windows.Forms.Label starLabel, System.Windows.Forms.Label parentLabel)
        {
            System.Drawing.Point starLocation = parentLabel.Location;
            int textWidth = TextRenderer.MeasureText(parentLabel.Text, parentLabel.Font).Width;
            if (textWidth > parentLabel.Width)
            {
                textWidth = parentLabel.Width;
            }

            int starOffset = 0;
            if (Globals.bMandatoryStarCloserToLabel)
            {
                starOffset = (int)(TextRenderer.MeasureText(starLabel.Text, starLabel.Font).Width * 0.4f);
            }

            if (parentLabel.TextAlign == ContentAlignment.TopRight)
            {
                starLocation.X += parentLabel.Width - starOffset;
            }
            else
            {
                starLocation.X += textWidth - starOffset;
            }

            starLocation.Y -= 3;
            starLabel.Location = starLocation;
        }

        public void TranslateCaptions()
        {

            this.Text = $"JaltaTra BCF Manager - {Localization.GetText(Globals.GUI_ADD_ISSUE)}";


            btnHelp.Text = Localization.GetText(Globals.GUI_HELP);
            btnOk.Text = Localization.GetText(Globals.GUI_SAVE);
            btnCancel.Text = Localization.GetText(Globals.GUI_CANCEL);

            // Labels
            lblMandatoryFields.Text = Localization.GetText(Globals.GUI_LBL_INDICATE_REQUIRED);
            customField1Label.Text = Localization.GetText(Globals.GUI_LBL_CUSTOM_ONE);
            customField2Label.Text = Localization.GetText(Globals.GUI_LBL_CUSTOM_TWO);
            customField3Label.Text = Localization.GetText(Globals.GUI_LBL_CUSTOM_THREE);
            customField4Label.Text = Localization.GetText(Globals.GUI_LBL_CUSTOM_FOUR);


            btnSetApproved.Text = Localization.GetText(Globals.GUI_APPROVE);
            btnSetDisapproved.Text = Localization.GetText(Globals.GUI_REJECT);
            btnSetActive.Text = Localization.GetText(Globals.GUI_REACTIVATE);
            btnSetReopen.Text = Localization.GetText(Globals.GUI_REOPEN);
            btnSetClosed.Text = Localization.GetText(Globals.GUI_CLOSE);
            btnSetResolved.Text = Localization.GetText(Globals.GUI_RESOLVE);
            

            btnResolveAndClose.Text = Localization.GetText(Globals.GUI_RESOLVE_CLOSE);

            lblTitle.Text = Localization.GetText(Globals.GUI_LBL_ISSUE_TITLE);
            lblType.Text = Localization.GetText(Globals.GUI_LBL_ISSUE_TYPE);
            lblArea.Text = Localization.GetText(Globals.GUI_LBL_ISSUE_AREA);
            lblMilestone.Text = Localization.GetText(Globals.GUI_LBL_ISSUE_MILESTONE);

            lblLabels.Text = Localization.GetText(Globals.ISSUE_LBL_LABELS_TITLE);
            lblPriority.Text = Localization.GetText(Globals.GUI_LBL_ISSUE_PRIORITY);
            lblAssignedTo.Text = Localization.GetText(Globals.GUI_LBL_ISSUE_ASSIGNED);
            lblDeadline.Text = Localization.GetText(Globals.GUI_LBL_ISSUE_DEADLINE);
            lblApprovers.Text = Localization.GetText(Globals.GUI_LBL_ISSUE_APPROVAL);
            lblVisibility.Text = Localization.GetText(Globals.GUI_LBL_ISSUE_VISIBILITY);
            lblDescription.Text = Localization.GetText(Globals.GUI_LBL_ISSUE_DESCRIPTION);
            lblComment.Text = Localization.GetText(Globals.GUI_LBL_COMMENT);

            lblNotification.Text = Localization.GetText(Globals.GUI_LBL_NOTIFIERS);
            lblLinkObjects.Text = Localization.GetText(Globals.GUI_LBL_COMPONENT_CHOOSE);
            chckSaveSelection.Text = Localization.GetText(Globals.GUI_LBL_SAVE_SELECTED);
            chckSaveColored.Text = Localization.GetText(Globals.GUI_LBL_SAVE_COLORED);


            cmbLinkObjects.Items.Clear();

            cmbLinkObjects.Items.Add(new ListItem(Localization.GetText(Globals.TEXT_COMPONENT_OPTION_AUTO), Globals.COMPONENT_OPTION_AUTO));
            cmbLinkObjects.Items.Add(new ListItem(Localization.GetText(Globals.TEXT_COMPONENT_OPTION_VISIBLE), Globals.COMPONENT_OPTION_VISIBLE));
            cmbLinkObjects.Items.Add(new ListItem(Localization.GetText(Globals.TEXT_COMPONENT_OPTION_HIDDEN), Globals.COMPONENT_OPTION_HIDDEN));
            cmbLinkObjects.Items.Add(new ListItem(Localization.GetText(Globals.TEXT_COMPONENT_OPTION_SELECTED), Globals.COMPONENT_OPTION_SELECTED));
            cmbLinkObjects.Items.Add(new ListItem(Localization.GetText(Globals.TEXT_COMPONENT_OPTION_NONE), Globals.COMPONENT_OPTION_NONE));

            // Tooltips
            toolTip.SetToolTip(btnTakeSnapshot, Localization.GetText(Globals.GUI_TLTP_TAKE_SCREENSHOT));
            toolTip.SetToolTip(btnChangeSnapshot, Localization.GetText(Globals.GUI_TLTP_OPEN_IMAGE));
            toolTip.SetToolTip(btnPasteSnapshot, Localization.GetText(Globals.GUI_TLTP_PASTE_IMAGE));
            toolTip.SetToolTip(btnEditSnapshot, Localization.GetText(Globals.GUI_TLTP_EDIT_IMAGE));
            toolTip.SetToolTip(btnDeleteSnapshot, Localization.GetText(Globals.GUI_TLTP_DELETE_VIEWPOINT));

            RearrangeTopActionsControls();
        }

        private void RearrangeTopActionsControls()
        {
            lblTopAction.Text = NormalizeSingleLineLabelText(lblTopAction.Text);
            lblApplyValuesInfo.Text = NormalizeSingleLineLabelText(lblApplyValuesInfo.Text);

            int topActionWidth = MeasureSingleLineLabel(lblTopAction).Width + 8;
            int applyValuesInfoWidth = MeasureSingleLineLabel(lblApplyValuesInfo).Width + 8;

            lblTopAction.Width = topActionWidth;
            lblApplyValuesInfo.Width = applyValuesInfoWidth;

            EnsureTopActionsSectionHeight();

            btnApplyValues.Left = lblTopAction.Right + 24;
            lblApplyValuesInfo.Left = btnApplyValues.Right + 6;

            grpTopActions.Invalidate();
        }

        private void EnsureTopActionsSectionHeight()
        {
            int topActionHeight = MeasureSingleLineLabel(lblTopAction).Height;
            int applyValuesInfoHeight = MeasureSingleLineLabel(lblApplyValuesInfo).Height;
            int contentHeight = Math.Max(
                Math.Max(btnApplyValues.Height, pbTopActionIcon.Height),
                Math.Max(topActionHeight, applyValuesInfoHeight));
            int desiredPanelHeight = BcfManagerResources.SCALE(8) + contentHeight + BcfManagerResources.SCALE(8);
            int heightDelta = desiredPanelHeight - grpTopActions.Height;

            if (heightDelta > 0)
            {
                grpTopActions.Height += heightDelta;
                grpIssueTop.Top += heightDelta;
                grpIssueBottom.Top += heightDelta;
                grpCommentSnapshot.Top += heightDelta;
                pbFavorites.Top += heightDelta;
                lblIssueStatus.Top += heightDelta;
                ClientSize = new Size(ClientSize.Width, ClientSize.Height + heightDelta);
            }

            int verticalCenterOffset = (contentHeight - btnApplyValues.Height) / 2;
            btnApplyValues.Top = BcfManagerResources.SCALE(8) + verticalCenterOffset;
            pbTopActionIcon.Top = BcfManagerResources.SCALE(8) + ((contentHeight - pbTopActionIcon.Height) / 2);
            lblTopAction.Top = BcfManagerResources.SCALE(8);
            lblTopAction.Height = contentHeight;
            lblApplyValuesInfo.Top = BcfManagerResources.SCALE(8);
            lblApplyValuesInfo.Height = contentHeight;
        }

        private void EnsureCommentSectionHeight()
        {
            int lineHeight = TextRenderer.MeasureText("Ag", txtComment.Font).Height;
            int minimumCommentHeight = 8 * lineHeight + BcfManagerResources.SCALE(14);
            if (txtComment.Height < minimumCommentHeight)
            {
                txtComment.Height = minimumCommentHeight;
            }

            int bottomExtent = 0;
            foreach (Control control in grpCommentSnapshot.Controls)
            {
                if (control.Visible)
                {
                    bottomExtent = Math.Max(bottomExtent, control.Bottom);
                }
            }

            int desiredPanelHeight = bottomExtent + BcfManagerResources.SCALE(8);
            int panelHeightDelta = desiredPanelHeight - grpCommentSnapshot.Height;
            if (panelHeightDelta > 0)
            {
                grpCommentSnapshot.Height += panelHeightDelta;
                ClientSize = new Size(ClientSize.Width, ClientSize.Height + panelHeightDelta);
            }
        }
    }
}
