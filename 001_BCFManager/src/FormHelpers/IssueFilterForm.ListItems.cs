/*
 * Sets properties on a form or control passed in as a plain object by casting it to Form or
 * Control first, so a bad argument fails with an InvalidCastException. Two small list entry types
 * pair a display Name with a hidden int or string Tag.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace FormHelpers
{
	internal partial class IssueFilterForm : Form
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMinimizeBox(object form, bool value)
		{
			((Form)form).MinimizeBox = value;
		}

		/// <summary>
		/// A null name passes the string cast; any other non-string object throws
		/// InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlName(object control, object name)
		{
			((Control)control).Name = (string)name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStartPosition(object form, FormStartPosition position)
		{
			((Form)form).StartPosition = position;
		}

		/// <summary>
		/// Passing true runs layout that was held back while layout was suspended.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeControlLayout(object control, bool performLayout)
		{
			((Control)control).ResumeLayout(performLayout);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResumeControlLayoutCopy(object control, bool performLayout)
		{
			((Control)control).ResumeLayout(performLayout);
		}

		internal class FilterItem
		{
			public string Name;

			public int Tag;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public FilterItem(string name, int tag)
			{
				Name = name;
				Tag = tag;
			}

			/// <summary>
			/// Lists without a DisplayMember show this text, so users see Name while Tag stays
			/// hidden.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override string ToString()
			{
				return Name;
			}
		}

		internal class BlankListItem
		{
			public string Name;

			public string Tag;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public BlankListItem(string name, string tag)
			{
				Name = name;
				Tag = tag;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override string ToString()
			{
				return Name;
			}
		}
	}
}
