/*
 * Holds the Win32 WM_MOUSEACTIVATE message number and its reply codes; the private constructor
 * stops instances being created.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace NativeInterop
{
	internal sealed class NativeMouseActivation
	{
		internal const uint WM_MOUSEACTIVATE = 33u;

		internal const uint MA_ACTIVATE = 1u;

		internal const uint MA_ACTIVATEANDEAT = 2u;

		internal const uint MA_NOACTIVATE = 3u;

		internal const uint MA_NOACTIVATEANDEAT = 4u;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private NativeMouseActivation()
		{
		}
	}
}
