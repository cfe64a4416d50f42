/*
 * A WinForms user control that lets the user choose which project users are notified on one or
 * more issues, using an owner-drawn drop-down list whose items toggle when clicked. Setting Issues
 * rebuilds the list from the first issue's project. A user is listed when they can be notified and
 * can access every issue. Users are pre-marked only when all issues share the same notified set.
 * Picking an item flips its mark, clears the combo selection and raises
 * NotifiableUsersSelectionChanged, and NotifiableUserIndices reads the marked users back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using PRIVIVEX;

namespace BCF_Manager
{
	public class UcSelectNotifiedUsers : UserControl
	{
		internal IList<BC_Issue>
			Issues
		{
			get { return mIssues; }
			set
			{
				// A list holding any null issue is stored as null, which leaves the drop-down
				// empty; either way the list is rebuilt at once.
				mIssues = value != null && !value.Any(i => i == null) ? value : null;
				PopulateNotifiableUsers();
			}
		}
		private IList<BC_Issue> mIssues;

		public new bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;

				// Both child controls change state between the suspend and resume calls, so they
				// repaint together.
				WindowsNative.SuspendControlDrawing(this);
				lblNotifyLabel.Enabled = value;
				cbbNotify.Enabled = value;
				WindowsNative.ResumeControlDrawing(this);
			}
		}

		public IEnumerable<uint>
			NotifiableUserIndices
		{
			get
			{
				// ToArray takes a snapshot, so later toggles do not alter a sequence already
				// handed out.
				return cbbNotify.Items.Cast<NotifiableUser>().
					Where(u => u.Selected).
					Select(u => u.UserIndex).
					ToArray();
			}
		}
		/// <summary>
		/// Set when the issues disagree on their notified users. No item is then pre-marked, and
		/// the edit area shows the various message.
		/// </summary>
		private bool mSelectionVarious;

		private static readonly object EVENT_SELECTION_MODIFIED = new object();
		public event EventHandler NotifiableUsersSelectionChanged
		{
			add { this.Events.AddHandler(EVENT_SELECTION_MODIFIED, value); }
			remove { this.Events.RemoveHandler(EVENT_SELECTION_MODIFIED, value); }
		}

		private static readonly string UserNameSeparator = ", ";
		/// <summary>
		/// These are not readonly because Localize replaces them. Being static, they are shared by
		/// every instance.
		/// </summary>
		private static string SelectUsersMessage = "<select users to notify>";
		private static string VariousUsersMessage = "<Various>";
		private static readonly StringFormat UserSelectStringFormat = new StringFormat(StringFormatFlags.NoWrap)
		{
			Alignment = StringAlignment.Near,
			LineAlignment = StringAlignment.Far,
			Trimming = StringTrimming.EllipsisCharacter
		};

		private class NotifiableUser
		{
			public string Name { get; }
			public uint UserIndex { get; }
			public string Guid { get; }
			public bool Selected { get; set; }

			public NotifiableUser(string name, uint userIndex, string guid)
			{
				Name = name;
				UserIndex = userIndex;
				Guid = guid;
			}

			public override string ToString()
			{
				return Name;
			}
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblNotifyLabel;
		private System.Windows.Forms.ComboBox cbbNotify;
		private System.Windows.Forms.ToolTip toolTipMgr;

		public UcSelectNotifiedUsers()
		{
			InitializeComponent();

			Initialize();
		}

		private void Initialize()
		{
			// Localize texts
			Localize();

			return;
		}

		public void Localize()
		{
			SelectUsersMessage = Localization.GetText(Globals.GUI_LBL_SELECT_USERS_TO_NOTIFY);
			VariousUsersMessage = Localization.GetText(Globals.GUI_LBL_VARIOUS_USERS_TO_NOTIFY);

			lblNotifyLabel.Text = Localization.GetText(Globals.GUI_LBL_NOTIFIERS);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			lblNotifyLabel.Left = Padding.Left;
			lblNotifyLabel.Top = Padding.Top;

			cbbNotify.Left = Padding.Left;
			cbbNotify.Width = Width - Padding.Horizontal;
			// The label stays at the top-left and the combo box sits on the bottom edge inside the
			// padding. With Height 40, combo height 21 and zero padding, Top is 19.
			cbbNotify.Top = Height - cbbNotify.Height - Padding.Bottom;
		}

		private void PopulateNotifiableUsers()
		{
			cbbNotify.BeginUpdate();
			cbbNotify.Items.Clear();
			mSelectionVarious = false;

			if (Issues == null || Issues.Count == 0)
			{
				// EndUpdate must still balance the BeginUpdate above, even though the list is left
				// empty.
				cbbNotify.EndUpdate();
				return;
			}

			var project = Issues[0].GetProject();

			ICollection<string> commonNotifiedUserGuids = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
			for (uint u = 0; u < Issues[0].GetNumberOfNotifiedUsers(); u++)
			{
				commonNotifiedUserGuids.Add(Issues[0].GetNotifiedUserByIndex(u).GetGuid());
			}

			if (Issues.Count > 1)
			{
				for (int i = 1; i < Issues.Count; i++)
				{
					// With a first issue of {A,B} and a second of {A,C}, the counts match, but C
					// is missing from the set, so the selection is various.
					if (Issues[i].GetNumberOfNotifiedUsers() != commonNotifiedUserGuids.Count)
					{
						mSelectionVarious = true;
						break;
					}
					for (uint u = 0; u < Issues[i].GetNumberOfNotifiedUsers() && !mSelectionVarious; u++)
					{
						mSelectionVarious = !commonNotifiedUserGuids.Contains(Issues[i].GetNotifiedUserByIndex(u).GetGuid());
					}
				}

				if (mSelectionVarious)
				{
					// An empty set means no listed user starts as selected.
					commonNotifiedUserGuids.Clear();
				}
			}

			IDictionary<string, NotifiableUser>
				itemsNotifiableUsers = new Dictionary<string, NotifiableUser>(StringComparer.CurrentCultureIgnoreCase);
			for (uint u = 0; u < project.GetNumberOfUsers(); u++)
			{
				var user = project.GetUserByIndex(u);
				if (!user.CanBeNotified())
					continue;
				// A user must be allowed both to add and to remove notified users, or toggling
				// them could not be applied.
				if (!user.IsOperationAllowed(BC_Operation.operationIssueCreateNotifiedUser) ||
					!user.IsOperationAllowed(BC_Operation.operationIssueRemoveNotifiedUser) ||
					!Issues.All(issue => issue != null && issue.CanUserAccessThisIssue(user)))
					continue;
				var item = new NotifiableUser(Globals.GetUserName(project, u, true), u, user.GetGuid())
				{
					Selected = commonNotifiedUserGuids.Contains(user.GetGuid())
				};

				// Users are sorted by last name, then name, then email. Keys that match ignoring
				// case are told apart by the user index, so every user keeps its own entry.
				var key = user.GetLastName();
				if (key == string.Empty)
					key = user.GetName();
				if (key == string.Empty)
					key = user.GetEmail();
				itemsNotifiableUsers[key + "\t" + u] = item;
			}

			// Keys are compared as text, so the index only breaks ties, and "Smith\t12" sorts
			// before "Smith\t3".
			var itemsList = itemsNotifiableUsers.Keys.OrderBy(k => k).Select(k => itemsNotifiableUsers[k]).ToArray();
			cbbNotify.Items.AddRange(itemsList);

			cbbNotify.EndUpdate();
		}

		private void cbbNotify_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Setting SelectedIndex to -1 below fires this handler again. This check stops that
			// second call from toggling anything.
			if (cbbNotify.SelectedIndex != -1)
			{
				var user = (NotifiableUser)cbbNotify.Items[cbbNotify.SelectedIndex];
				user.Selected = !user.Selected;

				// Clearing the selection keeps the edit area showing the summary, and lets the
				// same user be picked again to undo.
				cbbNotify.SelectedIndex = -1;
				OnNotifiableUsersSelectionChanged();
			}
		}

		private void cbbNotify_DrawItem(object sender, DrawItemEventArgs e)
		{
			// The ComboBoxEdit state marks drawing of the closed box's text area rather than a
			// drop-down entry.
			if (e.State.HasFlag(DrawItemState.ComboBoxEdit))
			{
				string value = string.Empty;
				var defaultText = true;

				if (mSelectionVarious)
				{// Issues are selected but selection is various then display "Various" text
					value = VariousUsersMessage;
				}
				else
				{// Issues are selected and selection not various then format string for display
					value = string.Join(UserNameSeparator,
						cbbNotify.Items.Cast<NotifiableUser>().
							Where(i => i.Selected).
							Select(i => i.Name));

					if (string.IsNullOrWhiteSpace(value))
					{
						value = SelectUsersMessage;
					}
					else
					{// Update tooltip if required
						// The text's hash is kept in the tooltip's Tag, so the tooltip is only
						// reset when the joined names change.
						var tag = value.GetHashCode();
						if (!tag.Equals(toolTipMgr.Tag))
						{// update
							// The tooltip lists one name per line.
							toolTipMgr.SetToolTip(cbbNotify, value.Replace(UserNameSeparator, "\n"));
							toolTipMgr.Tag = tag;
						}
						defaultText = false;
					}
				}

				if (defaultText)
				{// nothing to display so clear tooltip
					toolTipMgr.SetToolTip(cbbNotify, string.Empty);
					toolTipMgr.Tag = null;
				}

				var isReadOnly = e.State.HasFlag(DrawItemState.Disabled);
				var backgroundColor = e.BackColor;
				var textColor = e.ForeColor;
				if (isReadOnly)
				{
					textColor = SystemColors.GrayText;
				}

				e.Graphics.FillRectangle(new SolidBrush(backgroundColor), e.Bounds);
				e.Graphics.DrawString(value, e.Font, new SolidBrush(textColor), e.Bounds, UserSelectStringFormat);
			}
			else if (e.Index >= 0)
			{// Item has index value
				var user = (NotifiableUser)cbbNotify.Items[e.Index];

				e.Graphics.FillRectangle(new SolidBrush(e.BackColor), e.Bounds);
				string userName = ((NotifiableUser)cbbNotify.Items[e.Index]).Name;
				e.Graphics.DrawString(userName,
					user.Selected ? new Font(e.Font, FontStyle.Bold) : e.Font,
					new SolidBrush(e.ForeColor), e.Bounds, UserSelectStringFormat);
			}
		}

		private void OnNotifiableUsersSelectionChanged()
		{
			((EventHandler)Events[EVENT_SELECTION_MODIFIED])?.Invoke(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			// components owns the tooltip, so disposing it releases the tooltip too.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblNotifyLabel = new System.Windows.Forms.Label();
			this.cbbNotify = new System.Windows.Forms.ComboBox();
			this.toolTipMgr = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// lblNotifyLabel
			// 
			this.lblNotifyLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNotifyLabel.AutoSize = true;
			this.lblNotifyLabel.Location = new System.Drawing.Point(0, 0);
			this.lblNotifyLabel.Name = "lblNotifyLabel";
			this.lblNotifyLabel.Size = new System.Drawing.Size(128, 13);
			this.lblNotifyLabel.TabIndex = 2;
			this.lblNotifyLabel.Text = "Notify";
			// 
			// cbbNotify
			// 
			this.cbbNotify.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbbNotify.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbbNotify.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbNotify.FormattingEnabled = true;
            this.cbbNotify.Location = new System.Drawing.Point(0, 16);
            this.cbbNotify.Name = "cbbNotify";
            this.cbbNotify.Size = new System.Drawing.Size(128, 21);
            this.cbbNotify.TabIndex = 3;
            this.cbbNotify.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbbNotify_DrawItem);
            this.cbbNotify.SelectedIndexChanged += new System.EventHandler(this.cbbNotify_SelectedIndexChanged);
            // 
            // UcSelectNotifiedUsers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.cbbNotify);
            this.Controls.Add(this.lblNotifyLabel);
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Name = "UcSelectNotifiedUsers";
            this.Size = new System.Drawing.Size(128, 40);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
	}
}
