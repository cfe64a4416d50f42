/*
 * A WinForms user control offering quick actions for a selection of issues: status-change buttons
 * on the left and an owner drop-down on the right. Assigning Issues runs UpdateIssueUI, which
 * rebuilds both parts with drawing suspended so the change appears in one repaint. Button clicks
 * and owner selections do not modify issues themselves; they raise ChangeIssueStatus or
 * ChangeIssueOwner through the control's Events list for a host to handle. Each button's Tag
 * records whether the current selection wants it shown, so HideOverlappingStatusButtons can hide
 * buttons that collide with the drop-down and bring them back after a resize. The constructor runs
 * InitializeComponent before Initialize, because Initialize reads the designer's sizes and
 * positions.
 */
namespace BCF_Manager {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;

	public sealed class UcQuickEditIssues : UserControl {
		/// <summary>
		/// Identity keys into base.Events; each event stores its handlers under its own key object.
		/// </summary>
		private static readonly object EVENT_CHANGE_ISSUE_STATUS = new object();
		private static readonly object EVENT_CHANGE_ISSUE_OWNER = new object();
		/// <summary>
		/// Shared by every owner-drawn combo entry: single line, text aligned to the bottom of the
		/// item bounds, and an ellipsis when the name is too wide.
		/// </summary>
		private static readonly StringFormat UserSelectStringFormat = new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Far, Trimming = StringTrimming.EllipsisCharacter};

		/// <summary>
		/// A combo entry for one project user, where UserIndex is the index passed to
		/// GetUserByIndex. As a comparer it matches two entries only by UserIndex, and a null on
		/// either side never matches. ToString returns DisplayName.
		/// </summary>
		private class AssignableUser : IEqualityComparer<AssignableUser> {
			public uint UserIndex	{ get; protected set; }
			public string DisplayName { get; protected set; }
			public string Guid {
				get;
				protected set;
			}
			/// <summary>
			/// Holds CanBecomeOwner for the user; the current common owner can be listed with
			/// false, and choosing that entry raises no event.
			/// </summary>
			public bool IsAssignable { get; protected set; }

			public AssignableUser(uint userIndex, string displayName, string guid, bool isAssignable) {
				this.UserIndex = userIndex;
				this.DisplayName = displayName;
				this.Guid = guid;
				this.IsAssignable = isAssignable;
			}

			public bool Equals(AssignableUser x, AssignableUser y) {
				return x != null && y != null && x.UserIndex == y.UserIndex;
			}
			public int GetHashCode(AssignableUser obj) {
				return obj.UserIndex.GetHashCode();
			}
			public override string ToString() {
				return this.DisplayName;
			}
		}

		/// <summary>
		/// Sentinel entry placed first in the drop-down. Its Index also stands for "no owner" when
		/// owners are compared, and real user indices cannot reach it because the loop keeps i
		/// strictly below a uint count.
		/// </summary>
		private class UnassignedUser : AssignableUser {
			public const uint Index = uint.MaxValue;

			public UnassignedUser() : base(Index, PRIVIVEX.Localization.GetText(Globals.GUI_UNASSIGNED), System.Guid.Empty.ToString("D"), true) {

			}
		}

		#region Fields

		/// <summary>
		/// Gap in pixels at the default 96 DPI, used between buttons and as horizontal padding
		/// inside each button.
		/// </summary>
		private const int BUTTON_DIST_DEFAULT_PX = 6;
		private const int iButtonAlignment = 1;

		/// <summary>
		/// Static, so every instance shares it, and each instance's Initialize overwrites it with
		/// its own scaled value.
		/// </summary>
		private static int iButtonDist = BUTTON_DIST_DEFAULT_PX;

		/// <summary>
		/// True only while the constructor runs; OnResize skips layout work during that time.
		/// </summary>
		private bool mIsInitializing;
		/// <summary>
		/// Starts true so selection changes fired before the first list rebuild are ignored;
		/// UpdateAssignableUserSelect sets it again for every rebuild.
		/// </summary>
		private bool mIsAssignableUserSelectInitializing = true;

		/// <summary>
		/// Width of the drop-down, and its distance from the client area's right edge; both are
		/// taken from the designer layout and then used by UpdateAssignableUserGeometry.
		/// </summary>
		private int mAssignableUserWidth;
		private int mAssignableUserRight;

		/// <summary>
		/// The five status buttons, iterated for sizing, visibility tags and overlap checks.
		/// </summary>
		private readonly ICollection<Button> mStateButtons = new List<Button>();
		#endregion Fields

		public UcQuickEditIssues() {
			this.mIsInitializing = true;
			this.InitializeComponent();
			this.Initialize();
			this.mIsInitializing = false;
		}

		private void Initialize() {
			Debug.Assert(this.DeviceDpi > 0);
			// Scales by window DPI, clamped so it never falls below the default; e.g. 144 DPI
			// gives 144/96 = 1.5, and later the gap becomes ceil(1.5 * 6) = 9. Reading Handle
			// creates the window handle if it does not exist yet.
			float zoomFactor = Math.Max(WindowsNative.USER_DEFAULT_SCREEN_DPI, WindowsNative.GetDpiForWindow(this.Handle)) / (float)WindowsNative.USER_DEFAULT_SCREEN_DPI;

			this.mStateButtons.Add(this.btnActionReactivate);
			this.mStateButtons.Add(this.btnActionReopen);
			this.mStateButtons.Add(this.btnActionResolve);
			this.mStateButtons.Add(this.btnActionResolveAndClose);
			this.mStateButtons.Add(this.btnActionClose);

			// required translations
			this.Localize();

			iButtonDist = (int)Math.Ceiling(zoomFactor * BUTTON_DIST_DEFAULT_PX);

			// Records the designer geometry before any resize can change it.
			this.mAssignableUserWidth = this.cbbAssignableUsers.Width;
			this.mAssignableUserRight = this.ClientSize.Width - this.cbbAssignableUsers.Right;

			foreach (var state in this.mStateButtons) {
				state.Tag = state.Visible; // for easier round-trip logic on show / hide wo/ breaking the fixed layout
				// Lines the buttons up with the drop-down: one pixel higher and two pixels taller.
				state.Top = this.cbbAssignableUsers.Top - 1;
				state.Height = this.cbbAssignableUsers.Height + 2;
			}
			// Starts in the empty state: every button hidden, and label and drop-down disabled.
			this.UpdateIssueUI(null);
		}
		/// <summary>
		/// Write-only; each assignment rebuilds the whole UI for the given list, and null is
		/// treated like an empty list.
		/// </summary>
		internal IList<BC_Issue> Issues {
			set {
				this.UpdateIssueUI(value);
			}
		}

		/// <summary>
		/// Non-positive or unchanged values are ignored; any other value repositions the drop-down
		/// and its label.
		/// </summary>
		public int AssignableUserWidth {
			get {
				return this.mAssignableUserWidth;
			}
			set {
				if (value > 0 && value != this.mAssignableUserWidth) {
					this.mAssignableUserWidth = value;
					this.UpdateAssignableUserGeometry();
				}
			}
		}
		/// <summary>
		/// Zero is allowed, which puts the drop-down flush against the right edge.
		/// </summary>
		public int AssignableUserRight {
			get {
				return this.mAssignableUserRight;
			}
			set {
				if (value >= 0 && value != this.mAssignableUserRight) {
					this.mAssignableUserRight = value;
					this.UpdateAssignableUserGeometry();
				}
			}
		}

		/// <summary>
		/// Custom accessors keep handlers in the component's EventHandlerList instead of a delegate
		/// field.
		/// </summary>
		public event ChangeIssueStatusEventHandler ChangeIssueStatus {
			add {
				base.Events.AddHandler(UcQuickEditIssues.EVENT_CHANGE_ISSUE_STATUS, value);
			}
			remove {
				base.Events.RemoveHandler(UcQuickEditIssues.EVENT_CHANGE_ISSUE_STATUS, value);
			}
		}

		public event ChangeIssueOwnerEventHandler ChangeIssueOwner {
			add {
				base.Events.AddHandler(UcQuickEditIssues.EVENT_CHANGE_ISSUE_OWNER, value);
			}
			remove {
				base.Events.RemoveHandler(UcQuickEditIssues.EVENT_CHANGE_ISSUE_OWNER, value);
			}
		}

		/// <summary>
		/// Sets the translated texts, then fits each button to its text plus padding on both sides,
		/// e.g. text 50 px wide with a gap of 6 gives a width of 62.
		/// </summary>
		public void Localize() {
			this.lblAssignTo.Text = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_ISSUE_ASSIGN);

			this.btnActionClose.Text = PRIVIVEX.Localization.GetText(Globals.GUI_CLOSE);
			this.btnActionReopen.Text = PRIVIVEX.Localization.GetText(Globals.GUI_REOPEN);
			this.btnActionReactivate.Text = PRIVIVEX.Localization.GetText(Globals.GUI_REACTIVATE);
			this.btnActionResolveAndClose.Text = PRIVIVEX.Localization.GetText(Globals.GUI_RESOLVE_CLOSE);
			this.btnActionResolve.Text = PRIVIVEX.Localization.GetText(Globals.GUI_RESOLVE);

			foreach (var b in this.mStateButtons) {
				Size size = TextRenderer.MeasureText(b.Text, b.Font, System.Drawing.Size.Empty, TextFormatFlags.SingleLine);
				b.Width = size.Width + 2 * UcQuickEditIssues.iButtonDist;
			}
		}

		#region Event Wiring
		/// <summary>
		/// Reactivate and Reopen both request Active, and Resolve-and-close and Close both request
		/// Closed; only the analytics text tells the two buttons in each pair apart.
		/// </summary>
		private void UcIssueQuickEdit_StateActionButtonClick(Object sender, EventArgs evt) {
			if (sender == this.btnActionReactivate || sender == this.btnActionReopen) {
				string analyticsEvent = sender == this.btnActionReactivate ? "Quick reactivate issue" : "Quick reopen issue";
				this.OnChangeIssueStatus(BC_IssueStatus.IssueStatusActive, analyticsEvent);
			} else if (sender == this.btnActionResolveAndClose || sender == this.btnActionClose) {
				string analyticsEvent = sender == this.btnActionResolveAndClose ? "Quick resolve and close issue" : "Quick close issue";
				this.OnChangeIssueStatus(BC_IssueStatus.IssueStatusClosed, analyticsEvent);
			} else if (sender == this.btnActionResolve) {
				this.OnChangeIssueStatus(BC_IssueStatus.IssueStatusResolved, "Quick resolve issue");
			} else {
				Debug.WriteLine("Unhandled status button={0}", sender);
			}
		}

		private void cbbAssignableUsers_SelectedIndexChanged(Object sender, EventArgs e) {
			if (this.mIsAssignableUserSelectInitializing) // catch pre event
				return;
			if (this.cbbAssignableUsers.SelectedIndex < 0) // catch post event
				return;
			// The list only ever holds AssignableUser entries added by UpdateAssignableUserSelect.
			// The sentinel requests "unassigned", and an entry that is not assignable raises
			// nothing.
			UcQuickEditIssues.AssignableUser selectedUser = ((UcQuickEditIssues.AssignableUser)this.cbbAssignableUsers.SelectedItem);
			if (selectedUser.UserIndex == UcQuickEditIssues.UnassignedUser.Index) {
				this.OnChangeIssueOwnerToUnassigned();
			} else if (selectedUser.IsAssignable) {
				this.OnChangeIssueOwner(selectedUser.UserIndex);
			}
		}

		/// <summary>
		/// Two cases: the edit area of the closed drop-down, and entries in the open list. With
		/// nothing selected but items present, the edit area shows the "various users" text, which
		/// is what appears when the selected issues have different owners.
		/// </summary>
		private void cbbAssignableUsers_DrawItem(Object sender, DrawItemEventArgs e) {
			if ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit) {
				string displayText = string.Empty;
				if (this.cbbAssignableUsers.Items.Count > 0)
					displayText = PRIVIVEX.Localization.GetText(Globals.GUI_LBL_VARIOUS_USERS_TO_NOTIFY);
				if (e.Index > -1)
					displayText = ((AssignableUser)this.cbbAssignableUsers.Items[e.Index]).DisplayName;

				// Only the Disabled flag is checked; a disabled drop-down draws its text in the
				// system gray.
				bool isDisabledAndSelected = e.State.HasFlag(DrawItemState.Disabled);
				Color backColor = e.BackColor;
				Color foreColor = e.ForeColor;
				if (isDisabledAndSelected)
					foreColor = SystemColors.GrayText;

				e.Graphics.FillRectangle(new SolidBrush(backColor), e.Bounds);
				e.Graphics.DrawString(displayText, e.Font, new SolidBrush(foreColor), e.Bounds, UserSelectStringFormat);
			} else if (e.Index >= 0) {
				e.Graphics.FillRectangle(new SolidBrush(e.BackColor), e.Bounds);
				string display = ((AssignableUser)this.cbbAssignableUsers.Items[e.Index]).DisplayName;
				e.Graphics.DrawString(display, e.Font, new SolidBrush(e.ForeColor), e.Bounds, UserSelectStringFormat);
			}
		}

		#endregion Event Wiring

		#region UI Update
		/// <summary>
		/// Both updates run between suspend and resume so intermediate moves and visibility changes
		/// are not painted.
		/// </summary>
		internal void UpdateIssueUI(IList<BC_Issue> issues) {
			WindowsNative.SuspendControlDrawing(this);

			this.UpdateStatusButtons(issues);
			this.UpdateAssignableUserSelect(issues);

			WindowsNative.ResumeControlDrawing(this);
		}

		/// <summary>
		/// Chooses buttons from the statuses of all issues. An empty or null list hides every
		/// button, tags them false and shows the plain disabled "Status" caption.
		/// </summary>
		private void UpdateStatusButtons(IList<BC_Issue> issues) {
			if (issues == null || issues.Count == 0) {
				this.btnActionClose.Visible = false;
				this.btnActionReactivate.Visible = false;
				this.btnActionReopen.Visible = false;
				this.btnActionResolve.Visible = false;
				this.btnActionResolveAndClose.Visible = false;

				foreach (var b in mStateButtons) { // for easier round-trip logic on show / hide wo/ breaking the fixed layout
					b.Tag = b.Visible;
				}
				this.lblIssueStatus.Text = PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_STATUS);
				this.lblIssueStatus.Enabled = false;
			} else {
				this.lblIssueStatus.Enabled = true;
				uint firstStatus = issues[0].GetStatus();
				if (issues.All(i => { return i.GetStatus() == firstStatus; })) { // homogeneous status
					// True only if every issue allows approve or disapprove; in that case
					// Reactivate stays disabled for resolved issues.
					bool hasApproveRoles = issues.All(i => { return i.IsOperationAllowed(BC_Operation.operationIssueActionApprove) || i.IsOperationAllowed(BC_Operation.operationIssueActionDisapprove); });
					// Any status other than Active or Resolved is shown with the Closed text.
					string uniqueStatusDisplay =
						firstStatus == BC_IssueStatus.IssueStatusActive ? PRIVIVEX.Localization.GetText(Globals.STATUS_ACTIVE)
						: firstStatus == BC_IssueStatus.IssueStatusResolved ? PRIVIVEX.Localization.GetText(Globals.STATUS_RESOLVED)
						: PRIVIVEX.Localization.GetText(Globals.STATUS_CLOSED);
					this.lblIssueStatus.Text = string.Format("{0}: {1}", PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_STATUS), uniqueStatusDisplay);

					// Each flag is true only when every selected issue allows moving to that
					// status.
					bool allowMarkActive = issues.All(i => { return i.IsOperationAllowed(BC_Operation.operationIssueChangeStatus, BC_IssueStatus.IssueStatusActive); });
					bool allowMarkResolved = issues.All(i => { return i.IsOperationAllowed(BC_Operation.operationIssueChangeStatus, BC_IssueStatus.IssueStatusResolved); });
					bool allowMarkClosed = issues.All(i => { return i.IsOperationAllowed(BC_Operation.operationIssueChangeStatus, BC_IssueStatus.IssueStatusClosed); }); switch (firstStatus) {
						// Buttons are laid out left to right from the status label; e.g. label at
						// 8 puts Resolve at 9, and with a width of 62 its right edge is 71, so
						// Resolve-and-close starts at 71 + 6 = 77.
						case BC_IssueStatus.IssueStatusActive:
							this.btnActionClose.Visible = false;
							this.btnActionReactivate.Visible = false;
							this.btnActionReopen.Visible = false;

							this.btnActionResolve.Left = this.lblIssueStatus.Left + 1;
							this.btnActionResolveAndClose.Left = this.btnActionResolve.Right + UcQuickEditIssues.iButtonDist;

							this.btnActionResolve.Visible = true;
							this.btnActionResolve.Enabled = allowMarkResolved;
							this.btnActionResolveAndClose.Visible = true;
							this.btnActionResolveAndClose.Enabled = allowMarkClosed;
							break;
						case BC_IssueStatus.IssueStatusResolved:
							this.btnActionReopen.Visible = false;
							this.btnActionResolve.Visible = false;
							this.btnActionResolveAndClose.Visible = false;

							this.btnActionReactivate.Left = this.lblIssueStatus.Left + 1;
							this.btnActionClose.Left = this.btnActionReactivate.Right + UcQuickEditIssues.iButtonDist;

							this.btnActionClose.Visible = true;
							this.btnActionClose.Enabled = allowMarkClosed;
							this.btnActionReactivate.Visible = true;
							this.btnActionReactivate.Enabled = allowMarkActive && !hasApproveRoles;
							break;
						// A status value outside these three cases matches no case, and the
						// buttons keep their earlier visibility.
						case BC_IssueStatus.IssueStatusClosed:

							this.btnActionClose.Visible = false;
							this.btnActionReactivate.Visible = false;
							this.btnActionResolve.Visible = false;
							this.btnActionResolveAndClose.Visible = false;

							this.btnActionReopen.Left = this.lblIssueStatus.Left + 1;
							this.btnActionReopen.Visible = true;
							this.btnActionReopen.Enabled = allowMarkActive;
							break;
					}
				} else { // heterogenous status
					// Reached when at least two different statuses are present.
					bool hasActive = issues.Any(i => { return i.GetStatus() == BC_IssueStatus.IssueStatusActive; });
					bool hasResolved = issues.Any(i => { return i.GetStatus() == BC_IssueStatus.IssueStatusResolved; });
					bool hasClosed = issues.Any(i => { return i.GetStatus() == BC_IssueStatus.IssueStatusClosed; });
					// Covers every mix that contains a closed issue: active+closed,
					// resolved+closed and all three. Active+resolved is tested first, before this
					// flag is used.
					bool show_2_step_workflow = (hasActive && !hasResolved && hasClosed) || (!hasActive && hasResolved && hasClosed) || (hasActive && hasResolved && hasClosed);

					this.lblIssueStatus.Text = string.Format("{0}: {1}", PRIVIVEX.Localization.GetText(Globals.GUI_COLUMN_STATUS), PRIVIVEX.Localization.GetText(Globals.GUI_FIELD_VALUE_VARIES));

					// Active+resolved shows Reactivate, Resolve and Close in that order. Enabled
					// is left as it was.
					if (hasActive && hasResolved && !hasClosed) {
						// hide resolve and close
						btnActionResolveAndClose.Visible = false;
						// hide reopen
						btnActionReopen.Visible = false;
						btnActionReactivate.Left = this.lblIssueStatus.Left + 1;
						btnActionResolve.Left = this.btnActionReactivate.Right + UcQuickEditIssues.iButtonDist;
						btnActionClose.Left = this.btnActionResolve.Right + UcQuickEditIssues.iButtonDist;
						// show close, resolve, reactivate
						this.btnActionClose.Visible = true;
						this.btnActionResolve.Visible = true;
						this.btnActionReactivate.Visible = true;
					} else if (show_2_step_workflow) {
						this.btnActionResolveAndClose.Visible = false;
						this.btnActionReactivate.Visible = false;
						this.btnActionResolve.Visible = false;

						this.btnActionReopen.Left = this.lblIssueStatus.Left + 1;
						this.btnActionClose.Left = this.btnActionReopen.Right + UcQuickEditIssues.iButtonDist;

						this.btnActionReopen.Visible = true;
						this.btnActionClose.Visible = true;
					}
				}

				foreach (var b in mStateButtons) { // for easier round-trip logic on show / hide wo/ breaking the fixed layout
					b.Tag = b.Visible;
				}
				// Must run after the tags are refreshed, because it only considers buttons tagged
				// as wanted.
				this.HideOverlappingStatusButtons();
			}
		}

		/// <summary>
		/// Rebuilds the owner list. The flag stops Clear and the SelectedIndex assignment from
		/// raising owner events, and it is reset only after EndUpdate.
		/// </summary>
		private void UpdateAssignableUserSelect(IList<BC_Issue> issues) {
			this.mIsAssignableUserSelectInitializing = true;
			this.cbbAssignableUsers.BeginUpdate();
			{
				this.cbbAssignableUsers.Items.Clear();
				this.cbbAssignableUsers.Tag = null;
				if (issues != null && issues.Any()) {
					uint ownerIndex = UnassignedUser.Index;
					bool hasOwnerDifferences = false;

					// Maps each issue to its owner index, or to the sentinel when it has no owner;
					// e.g. {3, 3} gives the common owner 3, while {3, none} marks owners as
					// differing and ownerIndex stays the sentinel.
					IEnumerable<uint> ownerIndices = issues.Select(i => { return i.HasOwner() ? i.GetOwnerIndex() : UnassignedUser.Index; });
					if (ownerIndices.Distinct().Count() == 1) { // common owner
						ownerIndex = ownerIndices.First();
					} else { // owner varies
						hasOwnerDifferences = true;
					}
					// Users are read only from the first issue's project.
					BC_Project project = issues[0].GetProject();
					IList<AssignableUser> assignableUsers = new List<AssignableUser>();
					for (uint i = 0; i < project.GetNumberOfUsers(); i++) {
						BC_User user = project.GetUserByIndex(i);
						// Lists users who can become owner, plus the current common owner even if
						// that user no longer can.
						if (i == ownerIndex || user.CanBecomeOwner()) {
							string displayName = Globals.GetUserName(project, i, true);
							assignableUsers.Add(new AssignableUser(i, displayName, user.GetGuid(), user.CanBecomeOwner()));
						}
					}
					// Sorted by name using the current culture, ignoring case; the sentinel is
					// inserted after sorting so it stays at the top.
					List<AssignableUser> usersAndSentinel = assignableUsers.OrderBy(u => { return u.DisplayName; }, StringComparer.CurrentCultureIgnoreCase).ToList();
					usersAndSentinel.Insert(0, new UnassignedUser());
					// A missing owner gives -1, which is clamped to 0, the sentinel; mixed owners
					// also land on 0 because ownerIndex is the sentinel value.
					var preSelectIndex = Math.Max(0, usersAndSentinel.FindIndex((u) => { return u.UserIndex == ownerIndex; }));
					this.cbbAssignableUsers.Items.AddRange(usersAndSentinel.Cast<object>().ToArray());
					// Tag holds the common owner's entry, or null when owners differ.
					this.cbbAssignableUsers.Tag = hasOwnerDifferences ? null : this.cbbAssignableUsers.Items[preSelectIndex];
					this.lblAssignTo.Enabled = true;
					this.cbbAssignableUsers.Enabled = true;
					// -1 for mixed owners leaves nothing selected, so DrawItem shows the "various
					// users" text.
					this.cbbAssignableUsers.SelectedIndex = hasOwnerDifferences ? -1 : preSelectIndex;
				} else {
					this.lblAssignTo.Enabled = false;
					this.cbbAssignableUsers.Enabled = false;
				}
			}
			cbbAssignableUsers.EndUpdate();
			this.mIsAssignableUserSelectInitializing = false;
		}
		#endregion UI Update

		/// <summary>
		/// Anchors the drop-down by its right margin: Left = client width - right margin - width,
		/// e.g. 670 - 10 - 176 = 484. The label is aligned with the drop-down's left edge.
		/// </summary>
		private void UpdateAssignableUserGeometry() {
			WindowsNative.SuspendControlDrawing(this);
			{
				this.cbbAssignableUsers.Width = this.mAssignableUserWidth;
				this.cbbAssignableUsers.Left = this.ClientSize.Width - this.mAssignableUserRight - this.cbbAssignableUsers.Width;
				this.lblAssignTo.Left = this.cbbAssignableUsers.Left;
			}
			WindowsNative.ResumeControlDrawing(this);
		}

		/// <summary>
		/// Buttons tagged as wanted are shown only if their right edge plus the gap still fits left
		/// of the drop-down, so widening the control brings them back. The status label is hidden
		/// when it would run into the "assign to" label.
		/// </summary>
		private void HideOverlappingStatusButtons() {
			foreach (Button b in this.mStateButtons.Where(b => { return (bool)b.Tag; })) {
				b.Visible = b.Right + UcQuickEditIssues.iButtonDist <= this.cbbAssignableUsers.Left;
			}
			this.lblIssueStatus.Visible = this.lblIssueStatus.Right <= this.lblAssignTo.Left;
		}

		/// <summary>
		/// The drop-down is repositioned first, because the overlap check uses its new Left.
		/// </summary>
		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			if (this.mIsInitializing)
				return;
			this.UpdateAssignableUserGeometry();
			this.HideOverlappingStatusButtons();
		}

		/// <summary>
		/// Does nothing when no handler is subscribed.
		/// </summary>
		private void OnChangeIssueStatus(uint status, string analyticsEvent) {
			if (base.Events[EVENT_CHANGE_ISSUE_STATUS] is ChangeIssueStatusEventHandler eventHandler) {
				eventHandler(this, new ChangeIssueStatusEventArgs(status, analyticsEvent));
			}
		}
		private void OnChangeIssueOwner(uint ownerIndex) {
			if (base.Events[EVENT_CHANGE_ISSUE_OWNER] is ChangeIssueOwnerEventHandler eventHandler) {
				eventHandler(this, new ChangeIssueOwnerEventArgs(ownerIndex));
			}
		}
		/// <summary>
		/// Uses the parameterless event args to request an unassigned owner.
		/// </summary>
		private void OnChangeIssueOwnerToUnassigned() {
			if (base.Events[EVENT_CHANGE_ISSUE_OWNER] is ChangeIssueOwnerEventHandler eventHandler) {
				eventHandler(this, new ChangeIssueOwnerEventArgs());
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.pnlRoot = new System.Windows.Forms.Panel();
			this.pnlIssueStatusActions = new System.Windows.Forms.Panel();
			this.btnActionClose = new System.Windows.Forms.Button();
			this.cbbAssignableUsers = new System.Windows.Forms.ComboBox();
			this.btnActionResolve = new System.Windows.Forms.Button();
			this.btnActionReopen = new System.Windows.Forms.Button();
			this.btnActionResolveAndClose = new System.Windows.Forms.Button();
			this.btnActionReactivate = new System.Windows.Forms.Button();
			this.lblAssignTo = new System.Windows.Forms.Label();
			this.lblIssueStatus = new System.Windows.Forms.Label();
			this.pnlBottomLine = new System.Windows.Forms.Panel();
			this.toolTipController = new System.Windows.Forms.ToolTip(this.components);
			this.pnlRoot.SuspendLayout();
			this.pnlIssueStatusActions.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlRoot
			// 
			this.pnlRoot.BackColor = System.Drawing.Color.Transparent;
			this.pnlRoot.Controls.Add(this.pnlIssueStatusActions);
			this.pnlRoot.Controls.Add(this.pnlBottomLine);
			this.pnlRoot.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlRoot.Location = new System.Drawing.Point(0, 0);
			this.pnlRoot.Name = "pnlRoot";
			this.pnlRoot.Size = new System.Drawing.Size(670, 56);
			this.pnlRoot.TabIndex = 0;
			// 
			// pnlIssueStatusActions
			// 
			this.pnlIssueStatusActions.BackColor = System.Drawing.Color.Transparent;
			this.pnlIssueStatusActions.Controls.Add(this.btnActionClose);
			this.pnlIssueStatusActions.Controls.Add(this.cbbAssignableUsers);
			this.pnlIssueStatusActions.Controls.Add(this.btnActionResolve);
			this.pnlIssueStatusActions.Controls.Add(this.btnActionReopen);
			this.pnlIssueStatusActions.Controls.Add(this.btnActionResolveAndClose);
			this.pnlIssueStatusActions.Controls.Add(this.btnActionReactivate);
			this.pnlIssueStatusActions.Controls.Add(this.lblAssignTo);
			this.pnlIssueStatusActions.Controls.Add(this.lblIssueStatus);
			this.pnlIssueStatusActions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlIssueStatusActions.Location = new System.Drawing.Point(0, 0);
			this.pnlIssueStatusActions.Name = "pnlIssueStatusActions";
			this.pnlIssueStatusActions.Padding = new System.Windows.Forms.Padding(6, 4, 6, 4);
			this.pnlIssueStatusActions.Size = new System.Drawing.Size(670, 55);
			this.pnlIssueStatusActions.TabIndex = 1;
			// 
			// btnActionClose
			// 
			this.btnActionClose.AutoSize = true;
			this.btnActionClose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnActionClose.Location = new System.Drawing.Point(380, 23);
			this.btnActionClose.Name = "btnActionClose";
			this.btnActionClose.TabIndex = 5;
			this.btnActionClose.Text = "Close";
			this.btnActionClose.UseVisualStyleBackColor = true;
			this.btnActionClose.Click += new System.EventHandler(this.UcIssueQuickEdit_StateActionButtonClick);
			// 
			// cbbAssignableUsers
			// 
			this.cbbAssignableUsers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbbAssignableUsers.BackColor = System.Drawing.SystemColors.Window;
			this.cbbAssignableUsers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbbAssignableUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbbAssignableUsers.FormattingEnabled = true;
			this.cbbAssignableUsers.Location = new System.Drawing.Point(484, 25);
			this.cbbAssignableUsers.Name = "cbbAssignableUsers";
			this.cbbAssignableUsers.Size = new System.Drawing.Size(176, 21);
			this.cbbAssignableUsers.TabIndex = 5;
			this.cbbAssignableUsers.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbbAssignableUsers_DrawItem);
			this.cbbAssignableUsers.SelectedIndexChanged += new System.EventHandler(this.cbbAssignableUsers_SelectedIndexChanged);
			// 
			// btnActionResolve
			// 
			this.btnActionResolve.AutoSize = true;
			this.btnActionResolve.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnActionResolve.Location = new System.Drawing.Point(9, 23);
			this.btnActionResolve.Name = "btnActionResolve";
			this.btnActionResolve.TabIndex = 1;
			this.btnActionResolve.Text = "Resolve";
			this.btnActionResolve.UseVisualStyleBackColor = true;
			this.btnActionResolve.Click += new System.EventHandler(this.UcIssueQuickEdit_StateActionButtonClick);
			// 
			// btnActionReopen
			// 
			this.btnActionReopen.AutoSize = true;
			this.btnActionReopen.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnActionReopen.Location = new System.Drawing.Point(295, 23);
			this.btnActionReopen.Name = "btnActionReopen";
			this.btnActionReopen.TabIndex = 4;
			this.btnActionReopen.Text = "Reopen";
			this.btnActionReopen.UseVisualStyleBackColor = true;
			this.btnActionReopen.Click += new System.EventHandler(this.UcIssueQuickEdit_StateActionButtonClick);
			// 
			// btnActionResolveAndClose
			// 
			this.btnActionResolveAndClose.AutoSize = true;
			this.btnActionResolveAndClose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnActionResolveAndClose.Location = new System.Drawing.Point(96, 23);
			this.btnActionResolveAndClose.Name = "btnActionResolveAndClose";
			this.btnActionResolveAndClose.Size = new System.Drawing.Size(108, 23);
			this.btnActionResolveAndClose.TabIndex = 2;
			this.btnActionResolveAndClose.Text = "Resolve and close";
			this.btnActionResolveAndClose.UseVisualStyleBackColor = true;
			this.btnActionResolveAndClose.Click += new System.EventHandler(this.UcIssueQuickEdit_StateActionButtonClick);
			// 
			// btnActionReactivate
			// 
			this.btnActionReactivate.AutoSize = true;
			this.btnActionReactivate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnActionReactivate.Location = new System.Drawing.Point(209, 23);
			this.btnActionReactivate.Name = "btnActionReactivate";
			this.btnActionReactivate.TabIndex = 3;
			this.btnActionReactivate.Text = "Reactivate";
			this.btnActionReactivate.UseVisualStyleBackColor = true;
			this.btnActionReactivate.Click += new System.EventHandler(this.UcIssueQuickEdit_StateActionButtonClick);
			// 
			// lblAssignTo
			// 
			this.lblAssignTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblAssignTo.AutoSize = true;
			this.lblAssignTo.BackColor = System.Drawing.Color.Transparent;
			this.lblAssignTo.Location = new System.Drawing.Point(481, 7);
			this.lblAssignTo.Name = "lblAssignTo";
			this.lblAssignTo.Size = new System.Drawing.Size(50, 13);
			this.lblAssignTo.TabIndex = 4;
			this.lblAssignTo.Text = "Assign to";
			// 
			// lblIssueStatus
			// 
			this.lblIssueStatus.AutoSize = true;
			this.lblIssueStatus.BackColor = System.Drawing.Color.Transparent;
			this.lblIssueStatus.Location = new System.Drawing.Point(8, 7);
			this.lblIssueStatus.Name = "lblIssueStatus";
			this.lblIssueStatus.Size = new System.Drawing.Size(40, 13);
			this.lblIssueStatus.TabIndex = 6;
			this.lblIssueStatus.Text = "Status:";
			// 
			// pnlBottomLine
			// 
			this.pnlBottomLine.BackColor = System.Drawing.SystemColors.ControlLight;
			this.pnlBottomLine.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottomLine.Location = new System.Drawing.Point(0, 55);
			this.pnlBottomLine.Name = "pnlBottomLine";
			this.pnlBottomLine.Size = new System.Drawing.Size(670, 1);
			this.pnlBottomLine.TabIndex = 1;
			this.pnlBottomLine.Visible = false;
			// 
			// UcQuickEditIssues
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.pnlRoot);
			this.Name = "UcQuickEditIssues";
			this.Size = new System.Drawing.Size(670, 56);
			this.pnlRoot.ResumeLayout(false);
			this.pnlIssueStatusActions.ResumeLayout(false);
			this.pnlIssueStatusActions.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlRoot;
		private System.Windows.Forms.Button btnActionClose;
		private System.Windows.Forms.Button btnActionReopen;
		private System.Windows.Forms.Button btnActionReactivate;
		private System.Windows.Forms.Button btnActionResolveAndClose;
		private System.Windows.Forms.Button btnActionResolve;
		/// <summary>
		/// Owner-drawn fixed drop-down list; its entries are AssignableUser objects drawn by
		/// cbbAssignableUsers_DrawItem.
		/// </summary>
		private System.Windows.Forms.ComboBox cbbAssignableUsers;
		private System.Windows.Forms.Label lblAssignTo;
		private System.Windows.Forms.ToolTip toolTipController;
		private System.Windows.Forms.Panel pnlIssueStatusActions;
		private System.Windows.Forms.Panel pnlBottomLine;
		private System.Windows.Forms.Label lblIssueStatus;
	}
}
