/*
 * Proxies a native report object through a HandleRef: the constructor stores the pointer and an
 * ownership flag, the two integer properties read and write through NativeReportApi calls, and
 * Dispose releases owned memory once and zeroes the handle.
 */
namespace NativeHandleProxies
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Threading;

	internal partial class NativeReportHandle : IDisposable
	{
		/// <summary>
		/// Wraps a native report object; when cMemoryOwn is true this instance owns the native
		/// memory and frees it in Dispose.
		/// </summary>
		internal NativeReportHandle(IntPtr cPtr, bool cMemoryOwn)
		{
			NativeReportHandle.InitializeRuntime();
			NativeReportHandle.InitializeInstance(this);
			this.swigCMemOwn = cMemoryOwn;
			// Naming this instance in the HandleRef keeps it reachable while a native call that
			// uses the handle is running.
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
				// A non-null argument of another type throws InvalidCastException; null yields a
				// zero handle.
				return ((NativeReportHandle)obj).swigCPtr;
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
						// Ownership is cleared under the lock before the native release call, so a
						// second Dispose cannot pass the pointer to it again.
						this.swigCMemOwn = false;
						NativeReportApi.nmT2TK1TZn(this.swigCPtr);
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

		public int m_nrReported
		{
			get
			{
				return NativeReportApi.ww9bDnJ7Ob(this.swigCPtr);
			}
			set
			{
				NativeReportApi.aYPbXIOc1K(this.swigCPtr, value);
			}
		}

		public int m_nrResolved
		{
			get
			{
				return NativeReportApi.AKSbzuwaRv(this.swigCPtr);
			}
			set
			{
				NativeReportApi.qEpbV7iDJy(this.swigCPtr, value);
			}
		}

		private HandleRef swigCPtr;

		protected bool swigCMemOwn;
	}
}
