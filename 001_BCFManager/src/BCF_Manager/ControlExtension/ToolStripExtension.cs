/*
 * Gives split-button drop-down items radio-group or independent check behaviour, drawn with a
 * shared image list instead of the built-in check mark. The handlers set Checked back to false and
 * keep the real state in ImageIndex (off, radio dot, check sign), which is why IsMenuItemChecked
 * reads ImageIndex. A context menu can be cloned from a split button; each original and clone
 * point at each other through Tag, so state changes are mirrored. Handlers registered per item in
 * a shared EventHandlerList run after a change unless CheckMenuItem asks to skip them. All state
 * is static and shared by every menu.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace BCF_Manager.ControlExtension
{
	public static class ToolStripExtension
	{
		/// <summary>
		/// These indexes match the order in which the static constructor adds images to
		/// sMenuItemImages.
		/// </summary>
		const int MARK_OFF_INDEX = 0;
		const int RADIO_ON_INDEX = 1;
		const int CHECK_ON_INDEX = 2;

		private static readonly ImageList sMenuItemImages;
		/// <summary>
		/// Maps a group key to its items; keys are compared case-insensitively in the current
		/// culture.
		/// </summary>
		private static Dictionary<string, ICollection<ToolStripMenuItem>> sRadioGroupsMap;
		/// <summary>
		/// Maps each radio item to its group key; an item not found here is treated as an
		/// independent check item.
		/// </summary>
		private static Dictionary<ToolStripMenuItem, string>              sRadioGroupsMapReverse;
		private static EventHandlerList                                   sEventHandlerList = new EventHandlerList();
		/// <summary>
		/// Reentrancy guard: assigning Checked inside the handler raises CheckedChanged again.
		/// </summary>
		private static bool bToolStripMenuItem_CheckedChangedInProgress    = false;
		/// <summary>
		/// Set by CheckMenuItem for the length of its call, so the handler it triggers does not run
		/// registered handlers.
		/// </summary>
		private static bool bToolStripMenuItem_CheckedChangedSkipHandlers = false;

		static ToolStripExtension()
		{
			sMenuItemImages = new ImageList();
			sRadioGroupsMap = new Dictionary<string, ICollection<ToolStripMenuItem>>(StringComparer.CurrentCultureIgnoreCase);
			sRadioGroupsMapReverse = new Dictionary<ToolStripMenuItem, string>();

			int smallIconSize = IconHelper.GetSmallIconSize();
			sMenuItemImages.ImageSize = new System.Drawing.Size(smallIconSize, smallIconSize);

			// A transparent placeholder at index 0 keeps the text of unmarked items aligned with
			// marked ones.
			Bitmap noImageForAlignmentIndex = new Bitmap(smallIconSize, smallIconSize);
			using (Graphics noImageGraph = Graphics.FromImage(noImageForAlignmentIndex))
			{
				noImageGraph.FillRectangle(Brushes.Transparent, 0, 0, smallIconSize, smallIconSize);
			}
			sMenuItemImages.Images.Add(noImageForAlignmentIndex);
			sMenuItemImages.Images.Add(IconHelper.GetIconWithSuffix("Radio_Dot"));
			sMenuItemImages.Images.Add(BcfManagerResources.Resources.Icon_Check_Sign);
		}

		/// <summary>
		/// Every initialized drop-down and cloned menu shares this list, so call this only once
		/// none of them is displayed any more.
		/// </summary>
		public static void Destroy()
		{
			sMenuItemImages.Dispose();
		}

		public static void InitializeRadioGroup(this ToolStripSplitButton parent,
			string key, params ToolStripMenuItem[] menuItems)
		{
			if (menuItems == null || menuItems.Length == 0)
			{
				return;
			}

			Initialize(parent);

			// A repeated key replaces the earlier item list for that group.
			sRadioGroupsMap[key] = menuItems;
			foreach (var item in menuItems)
			{
				item.CheckOnClick = true;
				item.Checked = false;
				item.ImageIndex = MARK_OFF_INDEX;
				item.CheckedChanged += ToolStripMenuItem_CheckedChanged;
				sRadioGroupsMapReverse[item] = key;
			}
		}

		public static void InitializeCheckItems(this ToolStripSplitButton parent,
			params ToolStripMenuItem[] menuItems)
		{
			if (menuItems == null || menuItems.Length == 0)
			{
				return;
			}

			Initialize(parent);

			foreach (var item in menuItems)
			{
				item.CheckOnClick = true;
				item.Checked = false;
				item.ImageIndex = MARK_OFF_INDEX;
				item.CheckedChanged += ToolStripMenuItem_CheckedChanged;
			}
		}

		private static void Initialize(this ToolStripSplitButton parent)
		{
			// The scaling size matches the list's image size so the marks are drawn unscaled.
			parent.DropDown.ImageScalingSize = sMenuItemImages.ImageSize;
			parent.DropDown.ImageList = sMenuItemImages;
		}

		public static void InitializeCloneMenu(this ContextMenuStrip menuStrip, ToolStripSplitButton source)
		{
			// A menu that already has items is left untouched, so cloning happens only on the
			// first call.
			if (menuStrip.Items.Count > 0)
				return;

			// The clone shares the source's image list, so copied ImageIndex values show the same
			// marks.
			menuStrip.ImageList = source.DropDown.ImageList;

			foreach (ToolStripItem item in source.DropDownItems)
			{
				ToolStripSeparator separator = item as ToolStripSeparator;
				if (separator != null)
				{
					ToolStripSeparator newSeparator = new ToolStripSeparator();
					newSeparator.Available = separator.Available;
					menuStrip.Items.Add(newSeparator);

					continue;
				}

				ToolStripMenuItem menuItem = item as ToolStripMenuItem;
				if (menuItem != null)
				{
					ToolStripMenuItem newMenuItem = new ToolStripMenuItem();

					newMenuItem.Available = menuItem.Available;
					newMenuItem.CheckOnClick = menuItem.CheckOnClick;
					newMenuItem.ImageIndex = menuItem.ImageIndex;
					newMenuItem.Name = menuItem.Name + "_clone";
					newMenuItem.Size = menuItem.Size;
					newMenuItem.Text = menuItem.Text;
					newMenuItem.ToolTipText = menuItem.ToolTipText;
					newMenuItem.CheckedChanged += ToolStripMenuItem_CheckedChanged;
					// The Tag links run both ways; the source item's existing Tag is overwritten.
					newMenuItem.Tag = menuItem;

					menuItem.Tag = newMenuItem;

					menuStrip.Items.Add(newMenuItem);
				}
			}
		}

		public static void CheckMenuItem(this ToolStripMenuItem menuItem, bool check = true, bool skipHandlers = true)
		{
			// CheckedChanged fires synchronously while Checked is assigned below, so the handler
			// sees this flag.
			bToolStripMenuItem_CheckedChangedSkipHandlers = skipHandlers;
			string group;
			// For a radio item only check=true has an effect. Setting Checked to true raises
			// CheckedChanged, whose handler clears the group and sets the radio dot. check=false
			// leaves the item unchanged.
			if (sRadioGroupsMapReverse.TryGetValue(menuItem, out group))
			{
				if (check)
				{
					menuItem.Checked = true;
				}
			}
			else
			{
				// For an independent item the state is written straight into ImageIndex, and into
				// its clone's, without going through the handler.
				menuItem.Checked = false;
				menuItem.ImageIndex = ((check == true) ? CHECK_ON_INDEX : MARK_OFF_INDEX);

				ToolStripMenuItem itemTag = menuItem.Tag as ToolStripMenuItem;
				if (itemTag != null)
				{
					itemTag.Checked = false;
					itemTag.ImageIndex = menuItem.ImageIndex;
				}

				if (skipHandlers == false)
				{
					// Looks up the handler on the item first, then on its Tag partner, in the same
					// order as the CheckedChanged handler.
					var handler = sEventHandlerList[menuItem] as ToolStripItemClickedEventHandler;
					if (handler != null)
					{
						handler(menuItem, new ToolStripItemClickedEventArgs(menuItem));
					}
					else if (itemTag != null)
					{
						handler = sEventHandlerList[itemTag] as ToolStripItemClickedEventHandler;
						if (handler != null)
						{
							handler(itemTag, new ToolStripItemClickedEventArgs(itemTag));
						}
					}
				}
			}
			// Cleared so that later user clicks run the registered handlers again.
			bToolStripMenuItem_CheckedChangedSkipHandlers = false;
		}

		public static bool IsMenuItemChecked(this ToolStripMenuItem menuItem)
		{
			// Any non-zero index counts as checked, whether it is the radio dot or the check sign.
			return (menuItem.ImageIndex != MARK_OFF_INDEX);
		}

		public static void AddItemCheckedChangedEventHandler(
			this ToolStripMenuItem key, ToolStripItemClickedEventHandler handler)
		{
			// The item itself is the key; several handlers added for the same item are combined
			// into one delegate.
			sEventHandlerList.AddHandler(key, handler);
		}

		private static void ToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			// Prevent recursive invocation.
			if (bToolStripMenuItem_CheckedChangedInProgress == true)
			{
				return;
			}
			bToolStripMenuItem_CheckedChangedInProgress = true;

			var menuItem = sender as ToolStripMenuItem;
			if (menuItem != null)
			{
				// Look first into our immediate caller, otherwise look into the Tag (caller's other instance, which is
				// the item added into the source split button).
				string group = string.Empty;
				// Clones are not in the reverse map, so their group is found through the original
				// item in Tag.
				if (sRadioGroupsMapReverse.TryGetValue(menuItem, out group) == false)
				{
					ToolStripMenuItem other = menuItem.Tag as ToolStripMenuItem;
					if (other != null)
					{
						sRadioGroupsMapReverse.TryGetValue(other, out group);
					}
				}

				if (string.IsNullOrWhiteSpace(group) == false)
				{
					// Every member of the group and its clone are cleared, then only the sender
					// gets the dot. Example: A, B, C with B on; clicking C turns A and B off and C
					// on. Clicking an item that is already on keeps it on.
					foreach (var item in sRadioGroupsMap[group])
					{
						item.Checked = false;
						item.ImageIndex = MARK_OFF_INDEX;

						ToolStripMenuItem other = item.Tag as ToolStripMenuItem;
						if (other != null)
						{
							other.Checked = item.Checked;
							other.ImageIndex = item.ImageIndex;
						}
					}

					// Checked goes back to false so that the next click, through CheckOnClick,
					// raises CheckedChanged again.
					menuItem.Checked = false;
					menuItem.ImageIndex = RADIO_ON_INDEX;

					ToolStripMenuItem itemTag = menuItem.Tag as ToolStripMenuItem;
					if (itemTag != null)
					{
						itemTag.Checked = menuItem.Checked;
						itemTag.ImageIndex = menuItem.ImageIndex;
					}
				}
				else
				{
					menuItem.Checked = false;
					// Toggles the mark: off becomes the check sign, and any mark becomes off.
					menuItem.ImageIndex = ((menuItem.ImageIndex != MARK_OFF_INDEX) ? MARK_OFF_INDEX : CHECK_ON_INDEX);

					ToolStripMenuItem itemTag = menuItem.Tag as ToolStripMenuItem;
					if (itemTag != null)
					{
						itemTag.Checked = menuItem.Checked;
						itemTag.ImageIndex = menuItem.ImageIndex;
					}
				}

				if (bToolStripMenuItem_CheckedChangedSkipHandlers == false)
				{
					var handler = sEventHandlerList[menuItem] as ToolStripItemClickedEventHandler;
					if (handler != null)
					{
						handler(menuItem, new ToolStripItemClickedEventArgs(menuItem));
					}
					else
					{
						ToolStripMenuItem item = menuItem.Tag as ToolStripMenuItem;
						if (item != null)
						{
							handler = sEventHandlerList[item] as ToolStripItemClickedEventHandler;
							if (handler != null)
							{
								handler(item, new ToolStripItemClickedEventArgs(item));
							}
						}
					}
				}
			}

			// The guard is released only here, after every handler has run.
			bToolStripMenuItem_CheckedChangedInProgress = false;
		}
	}
}
