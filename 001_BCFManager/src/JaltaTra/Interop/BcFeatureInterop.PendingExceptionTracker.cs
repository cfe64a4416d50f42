/*
 * Keeps one pending exception per thread, so native error callbacks can record it and the managed
 * caller can take it later. A counter shared by all threads, changed only under a lock, lets
 * Pending and TakePendingException skip the thread-static check when nothing is pending anywhere.
 * Message texts come from a resource loader by id.
 */
using System;

namespace JaltaTra.Interop {
  internal partial class BcFeatureInterop {

public partial class PendingExceptionTracker {
  [ThreadStatic]
  private static System.Exception pendingException = null;
  /// <summary>
  /// Counts pending exceptions across all threads, whereas pendingException is per thread.
  /// </summary>
  private static int numExceptionsPending = 0;
  static public bool Pending {
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get {
      bool r = false;
      // Both checks are needed: if thread A has one pending, the count is 1, but thread B still
      // sees null and gets false.
      if (numExceptionsPending > 0)
        if (pendingException != null)
          r = true;
      return r;
    }
  }

  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  public static void RecordException(object exception) {
    // A second record before a take throws rather than overwriting, so the first exception stays
    // pending and the count is unchanged.
    if (pendingException != null)
      throw new System.ApplicationException(ConcatMessages(GetMessageText(79076), pendingException.ToString(), GetMessageText(79256)), (System.Exception)exception);
    pendingException = (System.Exception)exception;
    // The lock object is resolved from the same token as in TakePendingException, so increments
    // and decrements share one lock.
    System.Type lockType = ToType(GetTypeHandle(33554687));
    lock (lockType) {
      ++numExceptionsPending;
    }
  }

  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  public static System.Exception TakePendingException() {
    System.Exception pendingException__ = null;
    if (numExceptionsPending > 0) {
      if (pendingException != null) {
        pendingException__ = pendingException;
        // Clearing the field first lets a later RecordException on this thread succeed; with
        // nothing pending, null is returned.
        pendingException = null;
        System.Type lockType = ToType(GetTypeHandle(33554687));
        lock (lockType) {
          --numExceptionsPending;
        }
      }
    }
    return pendingException__;
  }

  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   public PendingExceptionTracker() {
EnsureInitialized();
  OnCreated(this);  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static string GetMessageText(int id) {
return ResourceAccess.ResourceLoader.GetString(id);  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static string ConcatMessages(string first, string second, string third) {
return first + second + third;  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static global::System.RuntimeTypeHandle GetTypeHandle(int token) {
// Turns a metadata token into a runtime type handle.
return TypeHandleResolver.TokenResolver.ResolveTypeHandle(token);  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static global::System.Type ToType(global::System.RuntimeTypeHandle handle) {
return global::System.Type.GetTypeFromHandle(handle);  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static void EnsureInitialized() {
Initialization.StaticInitializer.EnsureLoaded();  }
}

  }
}
