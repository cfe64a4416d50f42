/*
 * Wraps a pointer to a native object and exposes its label, description, address and enabled flag
 * through calls to NativeLibrary.Methods. The constructor runs the host startup initializer first,
 * then records the pointer and whether this wrapper owns the native memory. After a label,
 * description or address setter returns, the code checks for an error left by the native side and
 * throws it in managed code. Dispose deletes the native object only when this wrapper owns it,
 * then clears the handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Interop.Core
{
  internal partial class NativeObject : IDisposable 
  {
    /// <summary>
    /// The HandleRef keeps this wrapper alive while its pointer is in use by a native call; Dispose
    /// sets it to a zero handle.
    /// </summary>
    private HandleRef swigCPtr;
    /// <summary>
    /// When true, Dispose deletes the native object; when false, the native memory belongs to
    /// someone else and is left alone.
    /// </summary>
    protected bool swigCMemOwn;
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal NativeObject(IntPtr cPtr, bool cMemoryOwn) {
      // Startup initialization runs before the native library is first used by this instance.
      Touch();
      InitializeInstance(this);
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static HandleRef GetHandle(System.Object obj) {
      // A null object maps to a zero handle, so the native call gets a null pointer; any other
      // object is cast, and a non-NativeObject throws InvalidCastException.
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : ((NativeObject)obj).swigCPtr;
    }
   
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void Dispose() {
      // Locking makes concurrent Dispose calls run one at a time, so the delete below happens at
      // most once.
      lock(this) {
        if (swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            // Ownership is cleared before deleting, so a later Dispose cannot delete the same
            // native object again.
            swigCMemOwn = false;
            NativeLibrary.Methods.DeleteObject(swigCPtr);
          }
          // The handle is zeroed whether or not it was owned, so later calls pass a null pointer.
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetLabel() {
      return NativeLibrary.Methods.GetObjectLabel(swigCPtr);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetLabel(string value) {
      NativeLibrary.Methods.SetObjectLabel(swigCPtr, value);
      // The native call records an error instead of throwing; this check takes that error and
      // rethrows it here.
      if (HasPendingException()) throw (Exception)TakePendingException();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetDescription() {
      return NativeLibrary.Methods.GetObjectDescription(swigCPtr);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetDescription(string value) {
      NativeLibrary.Methods.SetObjectDescription(swigCPtr, value);
      if (HasPendingException()) throw (Exception)TakePendingException();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetAddress() {
      return NativeLibrary.Methods.GetObjectAddress(swigCPtr);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetAddress(string value) {
      NativeLibrary.Methods.SetObjectAddress(swigCPtr, value);
      if (HasPendingException()) throw (Exception)TakePendingException();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsEnabled() {
      return NativeLibrary.Methods.GetObjectEnabled(swigCPtr);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetEnabled(bool value) {
      NativeLibrary.Methods.SetObjectEnabled(swigCPtr, value);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void Touch() {
      Host.StartupInitializer.Initialize();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool HasPendingException() {
      return NativeLibrary.Methods.PendingException.Pending;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object TakePendingException() {
      return NativeLibrary.Methods.PendingException.Retrieve();
    }
  }
}
