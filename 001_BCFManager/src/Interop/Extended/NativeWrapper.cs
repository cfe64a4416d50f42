/*
 * Wraps a pointer to a native wrapper object and reads its item code, name, title and ready flag
 * through NativeBindings.Methods, following the same construction and disposal pattern as the core
 * object class. The constructor runs the host startup initializer, then stores the pointer and the
 * ownership flag. Dispose deletes the native object only when owned and always clears the handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Interop.Extended
{
  internal partial class NativeWrapper : IDisposable 
  {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal NativeWrapper(IntPtr cPtr, bool cMemoryOwn) {
      Touch();
      InitializeInstance(this);
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static HandleRef GetHandle(System.Object obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : ((NativeWrapper)obj).swigCPtr;
    }
   
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void Dispose() {
      // The lock serializes Dispose calls, and ownership is cleared before the native delete, so
      // the object is deleted at most once.
      lock(this) {
        if (swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            NativeBindings.Methods.DeleteWrapper(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public MessageCode GetItem() {
      // The raw native value is cast to MessageCode without checking that it is a defined member.
      return (MessageCode)NativeBindings.Methods.GetWrapperItem(swigCPtr);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetName() {
      return NativeBindings.Methods.GetWrapperName(swigCPtr);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetTitle() {
      return NativeBindings.Methods.GetWrapperTitle(swigCPtr);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsReady() {
      return NativeBindings.Methods.GetWrapperReady(swigCPtr);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void Touch() {
      Host.StartupInitializer.Initialize();
    }
  }
}
