/*
 * Holds two proxies over native objects, each keeping a HandleRef and an ownership flag that are
 * set by its constructor and cleared by a locked Dispose. NativeTextHandle forwards reads and
 * writes of title, label, description and the enabled flag to NativeTextApi. After each string
 * setter it checks a static pending-error flag and throws the stored exception, so a native
 * failure surfaces in the caller. NativeStateHandle reads a null test, a state kind and a count
 * from NativeStateApi.
 */
namespace NativeTextProxies
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Threading;

	internal partial class NativeTextHandle : IDisposable
	{
		/// <summary>
		/// Wraps a native text object with title, label, description and enabled flag;
		/// cMemoryOwn says whether this instance frees the native memory.
		/// </summary>
		internal NativeTextHandle(IntPtr cPtr, bool cMemoryOwn)
		{
			// The same runtime setup call opens every proxy constructor here and in the report
			// proxy, and it runs before the pointer is stored.
			NativeTextHandle.InitializeRuntime();
			NativeTextHandle.InitializeInstance(this);
			this.swigCMemOwn = cMemoryOwn;
			this.swigCPtr = new HandleRef(this, cPtr);
		}

		/// <summary>
		/// NoInlining keeps this call as its own method frame instead of folding it into each
		/// constructor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime()
		{
			RuntimeSupport.Bootstrapper.QaeZsT5zU8tha();
		}

		internal static HandleRef GetHandle(object obj)
		{
			if (obj != null)
			{
				return ((NativeTextHandle)obj).swigCPtr;
			}
			return new HandleRef(null, IntPtr.Zero);
		}

		public virtual void Dispose()
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.swigCPtr.Handle != IntPtr.Zero)
				{
					bool swigCMemOwn = this.swigCMemOwn;
					if (swigCMemOwn)
					{
						// Ownership is dropped before NativeTextApi.mKrbBGu74o runs, and the
						// handle is zeroed afterwards, so a repeated Dispose makes no second
						// native call.
						this.swigCMemOwn = false;
						NativeTextApi.mKrbBGu74o(this.swigCPtr);
					}
					this.swigCPtr = new HandleRef(null, IntPtr.Zero);
				}
				// This is called whether or not a handle was still present.
				GC.SuppressFinalize(this);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(this);
				}
			}
		}

		public string GetTitle()
		{
			return NativeTextApi.MJrbwEg28s(this.swigCPtr);
		}

		public void SetTitle(string title)
		{
			NativeTextApi.bpKbkGaOEs(this.swigCPtr, title);
			// A failing native setter leaves an error pending in a static slot, and this check
			// raises it as a managed exception before SetTitle returns.
			bool flag = NativeTextHandle.HasPendingError();
			if (flag)
			{
				throw (Exception)NativeTextHandle.TakePendingError();
			}
		}

		public string GetLabel()
		{
			return NativeTextApi.iJUbFOaCWU(this.swigCPtr);
		}

		public void SetLabel(string label)
		{
			NativeTextApi.uYCbbanYkI(this.swigCPtr, label);
			bool flag = NativeTextHandle.HasPendingError();
			if (flag)
			{
				throw (Exception)NativeTextHandle.TakePendingError();
			}
		}

		public string GetDescription()
		{
			return NativeTextApi.vQlb2FU2yN(this.swigCPtr);
		}

		public void SetDescription(string description)
		{
			NativeTextApi.nZNbKfVAJS(this.swigCPtr, description);
			bool flag = NativeTextHandle.HasPendingError();
			if (flag)
			{
				throw (Exception)NativeTextHandle.TakePendingError();
			}
		}

		public bool IsEnabled()
		{
			return NativeTextApi.jDRbp2ppHO(this.swigCPtr);
		}

		public void SetEnabled(bool enabled)
		{
			// Unlike the three string setters, this call is not followed by a pending-error check.
			NativeTextApi.C8KbsPcbUk(this.swigCPtr, enabled);
		}

		internal static bool HasPendingError()
		{
			// This reads a static member, so the pending state is shared by every NativeTextHandle
			// rather than tied to one instance.
			return NativeTextApi.NativePendingError.Pending;
		}

		internal static object TakePendingError()
		{
			// The error comes back typed as object, and each setter casts it to Exception before
			// throwing.
			return NativeTextApi.NativePendingError.B6S8Eur6R0();
		}

		private HandleRef swigCPtr;

		protected bool swigCMemOwn;
	}
}

namespace NativeStateProxies
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Threading;

	internal partial class NativeStateHandle : IDisposable
	{
		/// <summary>
		/// Wraps a native state object; cMemoryOwn says whether this instance frees the native
		/// memory.
		/// </summary>
		internal NativeStateHandle(IntPtr cPtr, bool cMemoryOwn)
		{
			NativeStateHandle.InitializeRuntime();
			NativeStateHandle.InitializeInstance(this);
			this.swigCMemOwn = cMemoryOwn;
			this.swigCPtr = new HandleRef(this, cPtr);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime()
		{
			RuntimeSupport.Bootstrapper.QaeZsT5zU8tha();
		}

		internal static HandleRef GetHandle(object obj)
		{
			if (obj != null)
			{
				return ((NativeStateHandle)obj).swigCPtr;
			}
			return new HandleRef(null, IntPtr.Zero);
		}

		public virtual void Dispose()
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.swigCPtr.Handle != IntPtr.Zero)
				{
					bool swigCMemOwn = this.swigCMemOwn;
					if (swigCMemOwn)
					{
						this.swigCMemOwn = false;
						NativeStateApi.IZqFzsTHsc(this.swigCPtr);
					}
					this.swigCPtr = new HandleRef(null, IntPtr.Zero);
				}
				GC.SuppressFinalize(this);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(this);
				}
			}
		}

		public bool IsNull()
		{
			return NativeStateApi.THEFqbePvK(this.swigCPtr);
		}

		public NativeStateTypes.NativeStateKind GetState()
		{
			// The native integer is cast straight to NativeStateKind with no range check, so a
			// value with no named member still becomes an enum value.
			return (NativeStateTypes.NativeStateKind)NativeStateApi.oBHFXdAGlK(this.swigCPtr);
		}

		public int GetCount()
		{
			return NativeStateApi.uwcFDQoT0w(this.swigCPtr);
		}

		private HandleRef swigCPtr;

		protected bool swigCMemOwn;
	}
}
