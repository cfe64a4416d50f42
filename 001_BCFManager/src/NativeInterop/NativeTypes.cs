/*
 * Declares managed layouts for native interop: a point, a rectangle and a tracking struct, plus
 * three COM interfaces bound to fixed interface IDs. Every interface method is marked PreserveSig,
 * so it returns the raw status code instead of throwing, and callers have to check that code
 * themselves. IComLinkHandler's only method takes an IComWindowHost, which ties those two
 * interfaces together. IServiceLocator returns a requested service as an IDispatch object.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NativeInterop
{
	internal static class NativeTypes
	{
		/// <summary>
		/// This is a class with sequential layout, so an instance marshals as a pointer to X
		/// followed by Y. That is how ShowContextMenu receives its point, and reordering the fields
		/// would change what native code reads.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal class PointCoordinates
		{
			public int X;
			public int Y;
		}

		/// <summary>
		/// C# structs default to sequential layout, so native code sees left, top, right, bottom in
		/// this order. SetBounds receives a copy by value.
		/// </summary>
		internal struct RectBounds
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		/// <summary>
		/// The Guid must equal the native interface ID. Under InterfaceIsIUnknown the methods map
		/// to vtable slots after IUnknown's in declaration order, so adding or reordering methods
		/// sends calls to the wrong slot.
		/// </summary>
		[ComImport]
		[Guid( "6D5140C1-7436-11CE-8034-00AA006009FA" )]
		[InterfaceType( ComInterfaceType.InterfaceIsIUnknown )]
		internal interface IServiceLocator
		{
			/// <summary>
			/// Under the COM convention 0 means success; read as uint, failure HRESULTs are
			/// 0x80000000 or above.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint QueryService([In] ref Guid serviceId,[In] ref Guid interfaceId,[MarshalAs(UnmanagedType.IDispatch)] out object service);
		}

		[ComImport]
		[InterfaceType( ComInterfaceType.InterfaceIsIUnknown )]
		[Guid( "3050F3F0-98B5-11CF-BB82-00AA00BDCE0B" )]
		internal interface IComLinkHandler
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			int ProcessComEvent(NativeTypes.IComWindowHost host);
		}

		/// <summary>
		/// Three ints followed by two IntPtr fields make the size depend on bitness. That is 12 + 8
		/// = 20 bytes in a 32-bit process and 12 + 4 padding + 16 = 32 bytes in a 64-bit one.
		/// </summary>
		internal struct TrackingEventInfo
		{
			public int cbSize;
			public int dwFlags;
			public int dwDoubleClick;
			public IntPtr dwReserved1;
			public IntPtr dwReserved2;
		}

		[ComImport]
		[InterfaceType( ComInterfaceType.InterfaceIsIUnknown )]
		[Guid( "BD3F23C0-D43E-11CF-893B-00AA00BDCE1A" )]
		internal interface IComWindowHost
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint ShowContextMenu(int menuId,NativeTypes.PointCoordinates point,[MarshalAs(UnmanagedType.Interface)] object commandTarget,[MarshalAs(UnmanagedType.Interface)] object dispatch);

			/// <summary>
			/// The struct is passed by ref, so native code gets a pointer and can write fields back
			/// into the caller's copy.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint TrackMouseEvent(ref NativeTypes.TrackingEventInfo info);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint ExecuteCommand(int commandId,[MarshalAs(UnmanagedType.Interface)] object activeObject,[MarshalAs(UnmanagedType.Interface)] object commandTarget,[MarshalAs(UnmanagedType.Interface)] object frame,[MarshalAs(UnmanagedType.Interface)] object document);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint Activate();

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint Deactivate();

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint SetVisible(bool visible);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint SetEnabled(bool enabled);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint SetFocusable(bool focusable);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint SetBounds(NativeTypes.RectBounds bounds,[MarshalAs(UnmanagedType.Interface)] object window,bool isFrameWindow);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint FilterMessage(ref Message message,ref Guid commandGroup,int commandId);

			/// <summary>
			/// The caller allocates the array and the marshaler copies the strings back on return.
			/// No length parameter travels with it, so both sides must agree on its size.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint GetNames([Out,MarshalAs(UnmanagedType.LPArray)] string[] names,int reserved);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint ResolveObject([In][MarshalAs(UnmanagedType.Interface)] object source,[MarshalAs(UnmanagedType.Interface)] out object resolved);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint GetParentObject([MarshalAs(UnmanagedType.IDispatch)] out object parent);

			/// <summary>
			/// The marshaler copies the returned native string into a managed string and frees the
			/// native buffer with CoTaskMemFree.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint QueryStringValue(int flags,[MarshalAs(UnmanagedType.LPWStr)] string input,[MarshalAs(UnmanagedType.LPWStr)] out string output);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			uint CopyDataObject(System.Runtime.InteropServices.ComTypes.IDataObject source,out System.Runtime.InteropServices.ComTypes.IDataObject copy);
		}
	}
}
