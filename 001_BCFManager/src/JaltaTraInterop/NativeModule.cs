/*
 * Carries errors and strings from the native JaltaTra_csx library into managed code. When
 * NativeModule is first used, its static constructor creates an ExceptionHelper and a
 * StringHelper, and their static constructors pass managed callback delegates to the native
 * library. Native code reports a failure by calling one of those callbacks. The callback builds
 * the matching .NET exception and stores it in PendingExceptionManager for the current thread,
 * where it stays until RetrievePendingException takes it. A counter shared by all threads, changed
 * under a lock, is checked before the per-thread slot is read.
 */
namespace JaltaTraInterop {

using System;
using System.Runtime.InteropServices;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("SWIG", "3.0.2")]
internal partial class NativeModule {

  /// <summary>
  /// Assigned in the static constructor, so ExceptionHelper's static constructor, which registers
  /// the exception callbacks, has already run by the time this holds a value.
  /// </summary>
  protected static ExceptionHelper swigExceptionHelper;

  /// <summary>
  /// Same role for StringHelper, whose static constructor registers the string callback.
  /// </summary>
  protected static StringHelper swigStringHelper;

  /// <summary>
  /// Runs once, before NativeModule is first used. TouchModule is called before either helper is
  /// constructed, so it runs ahead of both native registrations.
  /// </summary>
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]  static NativeModule() {
TouchModule();
    // Constructing each helper here runs its static constructor, and with it the native callback
    // registration, at this point in startup.
    swigExceptionHelper = new ExceptionHelper();
    swigStringHelper = new StringHelper();
  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

  public NativeModule() {
TouchModule();
mJH7BdjPZ5LwKHcKn9A(this);
  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

  internal static void TouchModule() {
Host.StartupInitializer.ilnA7e5zcHW18();
  }

  protected partial class ExceptionHelper {

    /// <summary>
    /// Wraps each SetPending method in a delegate, keeps the delegates in static fields and passes
    /// them to the native library in two calls: eleven single-message callbacks, then three that
    /// also take a parameter name. A delegate's position in each call is all that identifies its
    /// exception kind, so reordering the arguments changes which .NET type a native error becomes.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static ExceptionHelper() {
TouchLibrary();
    // The SetPending methods take object while the delegate takes string; reference-type parameter
    // contravariance allows the conversion, and each method casts the argument back to string.
    applicationDelegate = new ExceptionCallback(SetPendingApplicationException);
    arithmeticDelegate = new ExceptionCallback(SetPendingArithmeticException);
    divideByZeroDelegate = new ExceptionCallback(SetPendingDivideByZeroException);
    indexOutOfRangeDelegate = new ExceptionCallback(SetPendingIndexOutOfRangeException);
    invalidCastDelegate = new ExceptionCallback(SetPendingInvalidCastException);
    invalidOperationDelegate = new ExceptionCallback(SetPendingInvalidOperationException);
    ioDelegate = new ExceptionCallback(SetPendingIOException);
    nullReferenceDelegate = new ExceptionCallback(SetPendingNullReferenceException);
    outOfMemoryDelegate = new ExceptionCallback(SetPendingOutOfMemoryException);
    overflowDelegate = new ExceptionCallback(SetPendingOverflowException);
    systemDelegate = new ExceptionCallback(SetPendingSystemException);
    argumentDelegate = new ArgumentExceptionCallback(SetPendingArgumentException);
    argumentNullDelegate = new ArgumentExceptionCallback(SetPendingArgumentNullException);
    argumentOutOfRangeDelegate = new ArgumentExceptionCallback(SetPendingArgumentOutOfRangeException);
    SWIGRegisterExceptionCallbacks_JaltaTra_Enumerations(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate, invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate, outOfMemoryDelegate, overflowDelegate, systemDelegate);
    SWIGRegisterExceptionArgumentCallbacks_JaltaTra_Enumerations(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

    public ExceptionHelper() {
TouchLibrary();
KaTE4LSaDd3mE6XPhOT(this);
    }
    /// <summary>
    /// Native entry point that receives the eleven single-message callbacks as p0 through p10, in
    /// the order built in the static constructor.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionCallbacks_JaltaTra_Enumerations", CharSet=global::System.Runtime.InteropServices.CharSet.Unicode)]

    public static extern void SWIGRegisterExceptionCallbacks_JaltaTra_Enumerations(ExceptionCallback p0, ExceptionCallback p1, ExceptionCallback p2, ExceptionCallback p3, ExceptionCallback p4, ExceptionCallback p5, ExceptionCallback p6, ExceptionCallback p7, ExceptionCallback p8, ExceptionCallback p9, ExceptionCallback p10);
    [global::System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_JaltaTra_Enumerations", CharSet=global::System.Runtime.InteropServices.CharSet.Unicode)]

    public static extern void SWIGRegisterExceptionArgumentCallbacks_JaltaTra_Enumerations(ArgumentExceptionCallback p0, ArgumentExceptionCallback p1, ArgumentExceptionCallback p2);
    /// <summary>
    /// Takes and clears the current thread's pending exception, or returns null when none is
    /// stored.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

    internal static object GetPendingException() {
return PendingExceptionManager.RetrievePendingException();
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

    internal static void SetPendingException(object exception) {
PendingExceptionManager.StorePendingException(exception);
    }
    /// <summary>
    /// Every single-message callback follows this pattern. Retrieving first clears the thread's
    /// pending slot, so the store that follows does not hit the already-pending check in
    /// StorePendingException, and any earlier error becomes the inner exception of the new one.
    /// Example: a pending IOException followed by this callback yields an ApplicationException
    /// whose InnerException is that IOException.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingApplicationException(object message) {
SetPendingException(new global::System.ApplicationException((string)message, (global::System.Exception)GetPendingException()));
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArithmeticException(object message) {
SetPendingException(new global::System.ArithmeticException((string)message, (global::System.Exception)GetPendingException()));
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingDivideByZeroException(object message) {
SetPendingException(new global::System.DivideByZeroException((string)message, (global::System.Exception)GetPendingException()));
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingIndexOutOfRangeException(object message) {
SetPendingException(new global::System.IndexOutOfRangeException((string)message, (global::System.Exception)GetPendingException()));
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingInvalidCastException(object message) {
SetPendingException(new global::System.InvalidCastException((string)message, (global::System.Exception)GetPendingException()));
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingInvalidOperationException(object message) {
SetPendingException(new global::System.InvalidOperationException((string)message, (global::System.Exception)GetPendingException()));
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingIOException(object message) {
SetPendingException(new global::System.IO.IOException((string)message, (global::System.Exception)GetPendingException()));
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingNullReferenceException(object message) {
SetPendingException(new global::System.NullReferenceException((string)message, (global::System.Exception)GetPendingException()));
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingOutOfMemoryException(object message) {
SetPendingException(new global::System.OutOfMemoryException((string)message, (global::System.Exception)GetPendingException()));
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingOverflowException(object message) {
SetPendingException(new global::System.OverflowException((string)message, (global::System.Exception)GetPendingException()));
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingSystemException(object message) {
SetPendingException(new global::System.SystemException((string)message, (global::System.Exception)GetPendingException()));
    }
    /// <summary>
    /// Same chaining as the single-message callbacks, with the native parameter name passed to the
    /// ArgumentException constructor.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArgumentException(object message, object paramName) {
SetPendingException(new global::System.ArgumentException((string)message, (string)paramName, (global::System.Exception)GetPendingException()));
    }
    /// <summary>
    /// The constructor used here takes paramName and message but no inner exception. An earlier
    /// pending error is therefore folded into the message text: the message, then a separator from
    /// the resource table, then the earlier error's Message. With nothing pending, the message
    /// passes through unchanged.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArgumentNullException(object message, object paramName) {
global::System.Exception innerException = (global::System.Exception)GetPendingException();
if (innerException != null) {
message = ConcatStrings(message, GetResourceString(55208), GetExceptionMessage(innerException));
}
// Argument order is paramName first, then message, matching the ArgumentNullException constructor.
SetPendingException(new global::System.ArgumentNullException((string)paramName, (string)message));
    }
    /// <summary>
    /// Same message folding as the null-argument case, for out-of-range argument errors.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArgumentOutOfRangeException(object message, object paramName) {
global::System.Exception innerException = (global::System.Exception)GetPendingException();
if (innerException != null) {
message = ConcatStrings(message, GetResourceString(55208), GetExceptionMessage(innerException));
}
SetPendingException(new global::System.ArgumentOutOfRangeException((string)paramName, (string)message));
    }

    /// <summary>
    /// Looks up text in the product resource table by numeric id; here it supplies the separator
    /// between messages.
    /// </summary>
    internal static object GetResourceString(int id) {
return ResourceStrings.ProductCaptions.d2ylsKKR7s(id);
    }

    /// <summary>
    /// The argument must be an Exception or the cast throws; callers pass it only after a null
    /// check.
    /// </summary>
    internal static object GetExceptionMessage(object exception) {
return ((global::System.Exception)exception).Message;
    }

    /// <summary>
    /// String.Concat treats null parts as empty, so a null message from native code still
    /// concatenates.
    /// </summary>
    internal static object ConcatStrings(object first, object second, object third) {
return String.Concat((string)first, (string)second, (string)third);
    }

    internal static void TouchLibrary() {
Host.StartupInitializer.ilnA7e5zcHW18();
    }

    /// <summary>
    /// Delegate shapes the native side invokes: one message, or a message plus a parameter name.
    /// </summary>
    public delegate void ExceptionCallback(string message);
    public delegate void ArgumentExceptionCallback(string message, string paramName);

    /// <summary>
    /// Static fields keep the delegates reachable for as long as the class is loaded. Native code
    /// holds only function pointers, which do not keep a delegate alive.
    /// </summary>
    private static ExceptionCallback applicationDelegate;
    private static ExceptionCallback arithmeticDelegate;
    private static ExceptionCallback divideByZeroDelegate;
    private static ExceptionCallback indexOutOfRangeDelegate;
    private static ExceptionCallback invalidCastDelegate;
    private static ExceptionCallback invalidOperationDelegate;
    private static ExceptionCallback ioDelegate;
    private static ExceptionCallback nullReferenceDelegate;
    private static ExceptionCallback outOfMemoryDelegate;
    private static ExceptionCallback overflowDelegate;
    private static ExceptionCallback systemDelegate;

    private static ArgumentExceptionCallback argumentDelegate;
    private static ArgumentExceptionCallback argumentNullDelegate;
    private static ArgumentExceptionCallback argumentOutOfRangeDelegate;
  }

  public partial class PendingExceptionManager {
    /// <summary>
    /// True only when the shared counter is positive and this thread's own slot holds an exception.
    /// If another thread raised the count but this thread has nothing stored, the result is still
    /// false.
    /// </summary>
    public static bool Pending {
      [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
bool pending = false;
if (numExceptionsPending > 0) {
if (pendingException != null) {
pending = true;
}
}
return pending;
      }
    }
    /// <summary>
    /// Allows one pending exception per thread. If one is already stored, it throws an
    /// ApplicationException whose message embeds the stored exception's text and whose inner
    /// exception is the new one, and the stored one stays in place. Otherwise it stores the
    /// exception and increments the shared counter.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

    public static void StorePendingException(object exception) {
if (pendingException != null) {
throw new global::System.ApplicationException((string)ConcatPendingMessage(GetPendingResourceString(55248), pendingException.ToString(), GetPendingResourceString(55428)), (global::System.Exception)exception);
}
pendingException = (global::System.Exception)exception;
// The lock object is a Type resolved from a metadata token. One Type instance exists per runtime
// type, so every thread locks on the same object.
Type lockType = GetTypeFromHandle(GetTypeHandleFromToken(33554560));
// Passing lockTaken by ref to Monitor.Enter means Exit runs only if the lock was actually
// acquired, even if Enter is interrupted.
bool lockTaken = false;
try {
global::System.Threading.Monitor.Enter(lockType, ref lockTaken);
// The counter is shared by all threads, unlike the thread-static slot, so only the counter update
// is done under the lock.
numExceptionsPending++;
}
finally {
if (lockTaken) {
ExitMonitor(lockType);
}
}
      }
    /// <summary>
    /// Returns null when the counter is zero or this thread's slot is empty. Otherwise it clears
    /// the slot before decrementing, so a later store from the same thread succeeds.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static global::System.Exception RetrievePendingException() {
global::System.Exception exception = null;
if (numExceptionsPending > 0) {
if (pendingException != null) {
exception = pendingException;
pendingException = null;
Type lockType = GetTypeFromHandle(GetTypeHandleFromToken(33554560));
bool lockTaken = false;
try {
global::System.Threading.Monitor.Enter(lockType, ref lockTaken);
numExceptionsPending--;
}
finally {
if (lockTaken) {
ExitMonitor(lockType);
}
}
}
}
return exception;
      }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

    public PendingExceptionManager() {
TouchPendingLibrary();
ix7QyuSyRLBPEUXP7a1(this);
    }

    internal static object GetPendingResourceString(int id) {
return ResourceStrings.ProductCaptions.d2ylsKKR7s(id);
    }

    internal static object ConcatPendingMessage(object first, object second, object third) {
return String.Concat((string)first, (string)second, (string)third);
    }

    /// <summary>
    /// Resolves a metadata token to a runtime type handle through MetadataResolver; used only to
    /// obtain the lock object.
    /// </summary>
    internal static RuntimeTypeHandle GetTypeHandleFromToken(int token) {
return MetadataResolver.m0WSlu46G8wYkxwLtQ9.EFtA7emZnWern(token);
    }

    internal static Type GetTypeFromHandle(RuntimeTypeHandle handle) {
return Type.GetTypeFromHandle(handle);
    }

    internal static void ExitMonitor(object lockObject) {
    System.Threading.Monitor.Exit(lockObject);
    }

    internal static void TouchPendingLibrary() {
Host.StartupInitializer.ilnA7e5zcHW18();
    }

    /// <summary>
    /// One slot per thread, so exceptions raised by native calls on different threads do not
    /// overwrite each other.
    /// </summary>
    [global::System.ThreadStatic]
    private static global::System.Exception pendingException;

    /// <summary>
    /// Counts stored exceptions across all threads; it changes only while the lock is held.
    /// </summary>
    private static int numExceptionsPending;
  }

  protected partial class StringHelper {

    /// <summary>
    /// Registers CreateString with the native library and keeps the delegate in a static field, so
    /// the function pointer held by native code stays valid.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static StringHelper() {
TouchStringLibrary();
    stringDelegate = new StringCallback(CreateString);
    SWIGRegisterStringCallback_JaltaTra_Enumerations(stringDelegate);
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

    public StringHelper() {
TouchStringLibrary();
QorpSBSmdmj3L5GXq7g(this);
    }
    [global::System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterStringCallback_JaltaTra_Enumerations", CharSet=global::System.Runtime.InteropServices.CharSet.Unicode)]

    public static extern void SWIGRegisterStringCallback_JaltaTra_Enumerations(StringCallback p0);
    /// <summary>
    /// Native code calls this to turn its text into a managed string. The marshaler has already
    /// built the string, so the method only casts it and returns it.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static string CreateString(object text) {
return (string)text;
    }

    internal static void TouchStringLibrary() {
Host.StartupInitializer.ilnA7e5zcHW18();
    }

    /// <summary>
    /// Callback shape for string creation: native text in, managed string out.
    /// </summary>
    public delegate string StringCallback(string message);
    private static StringCallback stringDelegate;
  }
}

}
