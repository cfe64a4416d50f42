/*
 * Connects a native library to .NET exception and string handling. On first use, the static
 * constructor builds two helpers whose own static constructors hand managed delegates to the
 * native side. When native code reports an error, it calls one of those delegates. The delegate
 * wraps any exception already waiting on the current thread as the inner exception and stores the
 * new one in PendingExceptions. Calling code can then check Pending and call TakePending to pick
 * it up, which clears the slot so the next error can be stored.
 */
namespace Native.Bindings {
using System;
using System.Runtime.InteropServices;

[global::System.CodeDom.Compiler.GeneratedCode("SWIG", "3.0.2")]
internal class NativeModule {
  /// <summary>
  /// Kept in a static field so that the helper's static constructor, which registers the native
  /// callbacks, runs as soon as this class is first used.
  /// </summary>
  protected static ExceptionCallbacks swigExceptionHelper;

  protected static StringCallbacks swigStringHelper;

  /// <summary>
  /// The bootstrap call comes before the helpers are created, so it runs before any callback
  /// registration.
  /// </summary>
  static NativeModule() {
    Initialize();
    swigExceptionHelper = new ExceptionCallbacks();
    swigStringHelper = new StringCallbacks();
  }

  public NativeModule() {
    Initialize();
  }

  internal static void Initialize() {
    global::RuntimeSupport.Bootstrapper.QaeZsT5zU8tha();
  }

  /// <summary>
  /// Turns native error reports into pending .NET exceptions, one delegate per exception type.
  /// </summary>
  protected class ExceptionCallbacks {
    /// <summary>
    /// The delegates are built before the two registration calls because native code must receive
    /// live function pointers.
    /// </summary>
    static ExceptionCallbacks() {
      InitializeCallbacks();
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

      // The eleven delegates are passed by position, so their order here must match the order the
      // native entry point expects.
      RegisterExceptionCallbacks(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate, invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate, outOfMemoryDelegate, overflowDelegate, systemDelegate);

      RegisterArgumentExceptionCallbacks(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }

    public ExceptionCallbacks() {
      InitializeCallbacks();
    }

    /// <summary>
    /// These fields keep every registered delegate reachable, because the garbage collector cannot
    /// see references held by native code and could otherwise collect a delegate while native code
    /// still holds its pointer.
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

    /// <summary>
    /// Each parameter is a slot that native code fills with one callback, and the entry point name
    /// ties it to the native library's registration routine.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionCallbacks_JaltaTra_Enumerations", CharSet=global::System.Runtime.InteropServices.CharSet.Unicode)]
    public static extern void RegisterExceptionCallbacks(ExceptionCallback p0, ExceptionCallback p1, ExceptionCallback p2, ExceptionCallback p3, ExceptionCallback p4, ExceptionCallback p5, ExceptionCallback p6, ExceptionCallback p7, ExceptionCallback p8, ExceptionCallback p9, ExceptionCallback p10);

    [global::System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_JaltaTra_Enumerations", CharSet=global::System.Runtime.InteropServices.CharSet.Unicode)]
    public static extern void RegisterArgumentExceptionCallbacks(ArgumentExceptionCallback p0, ArgumentExceptionCallback p1, ArgumentExceptionCallback p2);

    /// <summary>
    /// Taking the earlier exception first also clears the slot, so SetPendingException does not
    /// throw. For example, if an IO error is reported and then an arithmetic error, the second call
    /// gets back the IOException, drops the count from 1 to 0, and stores an ArithmeticException
    /// with the IOException as its inner exception, which raises the count back to 1.
    /// </summary>
    private static void SetPendingApplicationException(string message) {
      SetPendingException(new System.ApplicationException(message, (Exception)GetPendingException()));
    }

    private static void SetPendingArithmeticException(string message) {
      SetPendingException(new System.ArithmeticException(message, (Exception)GetPendingException()));
    }

    private static void SetPendingDivideByZeroException(string message) {
      SetPendingException(new System.DivideByZeroException(message, (Exception)GetPendingException()));
    }

    private static void SetPendingIndexOutOfRangeException(string message) {
      SetPendingException(new System.IndexOutOfRangeException(message, (Exception)GetPendingException()));
    }

    private static void SetPendingInvalidCastException(string message) {
      SetPendingException(new System.InvalidCastException(message, (Exception)GetPendingException()));
    }

    private static void SetPendingInvalidOperationException(string message) {
      SetPendingException(new System.InvalidOperationException(message, (Exception)GetPendingException()));
    }

    private static void SetPendingIOException(string message) {
      SetPendingException(new System.IO.IOException(message, (Exception)GetPendingException()));
    }

    private static void SetPendingNullReferenceException(string message) {
      SetPendingException(new System.NullReferenceException(message, (Exception)GetPendingException()));
    }

    private static void SetPendingOutOfMemoryException(string message) {
      SetPendingException(new System.OutOfMemoryException(message, (Exception)GetPendingException()));
    }

    private static void SetPendingOverflowException(string message) {
      SetPendingException(new System.OverflowException(message, (Exception)GetPendingException()));
    }

    private static void SetPendingSystemException(string message) {
      SetPendingException(new System.SystemException(message, (Exception)GetPendingException()));
    }

    /// <summary>
    /// ArgumentException has a constructor that takes message, parameter name and inner exception,
    /// so the earlier exception is chained as its inner exception.
    /// </summary>
    private static void SetPendingArgumentException(string message, string paramName) {
      SetPendingException(new System.ArgumentException(message, paramName, (Exception)GetPendingException()));
    }

    /// <summary>
    /// The constructor used here takes only a parameter name and a message, with no inner
    /// exception. So any earlier exception is folded into the message instead: the message, then a
    /// resource string, then the earlier exception's message.
    /// </summary>
    private static void SetPendingArgumentNullException(string message, string paramName) {
      Exception pending = (Exception)GetPendingException();
      if (pending != null) {
        message = (string)ConcatMessage(message, GetResourceString(75622), GetExceptionMessage(pending));
      }
      SetPendingException(new System.ArgumentNullException(paramName, message));
    }

    /// <summary>
    /// Same pattern as the argument-null case. The earlier exception survives only as text appended
    /// to the message.
    /// </summary>
    private static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      Exception pending = (Exception)GetPendingException();
      if (pending != null) {
        message = (string)ConcatMessage(message, GetResourceString(75622), GetExceptionMessage(pending));
      }
      SetPendingException(new System.ArgumentOutOfRangeException(paramName, message));
    }

    /// <summary>
    /// Removes the exception as it reads it, so a second call returns null unless another error was
    /// stored in between.
    /// </summary>
    internal static object GetPendingException() {
      return PendingExceptions.TakePending();
    }

    internal static void SetPendingException(object exception) {
      PendingExceptions.SetPending(exception);
    }

    internal static object GetResourceString(int id) {
      return global::Resources.ResourceLookup.Lr2TS2hto6n(id);
    }

    /// <summary>
    /// Expects an Exception; any other object makes the cast throw InvalidCastException.
    /// </summary>
    internal static object GetExceptionMessage(object exception) {
      return ((Exception)exception).Message;
    }

    internal static object ConcatMessage(object first, object second, object third) {
      return string.Concat((string)first, (string)second, (string)third);
    }

    internal static void InitializeCallbacks() {
      global::RuntimeSupport.Bootstrapper.QaeZsT5zU8tha();
    }

    public delegate void ArgumentExceptionCallback(string message, string paramName);

    public delegate void ExceptionCallback(string message);
  }

  /// <summary>
  /// Holds at most one pending exception per thread, plus a counter shared by all threads.
  /// </summary>
  public class PendingExceptions {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an error reported on one thread is seen only
    /// on that thread.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException;

    /// <summary>
    /// Not thread-static, so it counts the exceptions pending across all threads together.
    /// </summary>
    private static int numExceptionsPending;

    /// <summary>
    /// Reports true only when the shared counter is above zero and this thread's slot holds an
    /// exception.
    /// </summary>
    public static bool Pending {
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

    public PendingExceptions() {
      InitializeModule();
    }

    /// <summary>
    /// Stores the exception in this thread's slot and increments the shared counter.
    /// </summary>
    public static void SetPending(object exception) {
      // A second exception cannot be set before the first is taken. Instead an
      // ApplicationException is thrown whose message includes the one still waiting and whose
      // inner exception is the new one, and the slot keeps the first.
      if (pendingException != null) {
        throw new System.ApplicationException((string)ConcatMessage(GetResourceString(75662), pendingException.ToString(), GetResourceString(75842)), (Exception)exception);
      }
      pendingException = (Exception)exception;
      // The counter changes under a monitor on the type resolved from the token. lockTaken ensures
      // that Exit runs only when Enter succeeded.
      Type type = GetTypeFromHandle(GetTypeHandle(33554668));
      bool lockTaken = false;
      try {
        System.Threading.Monitor.Enter(type, ref lockTaken);
        numExceptionsPending++;
      } finally {
        if (lockTaken) {
          ExitMonitor(type);
        }
      }
    }

    /// <summary>
    /// Returns this thread's pending exception and clears its slot, or returns null. The counter
    /// drops only when something is actually taken, so the count stays matched with SetPending.
    /// </summary>
    public static Exception TakePending() {
      Exception result = null;
      if (numExceptionsPending > 0) {
        if (pendingException != null) {
          result = pendingException;
          pendingException = null;
          Type type = GetTypeFromHandle(GetTypeHandle(33554668));
          bool lockTaken = false;
          try {
            System.Threading.Monitor.Enter(type, ref lockTaken);
            numExceptionsPending--;
          } finally {
            if (lockTaken) {
              ExitMonitor(type);
            }
          }
        }
      }
      return result;
    }

    internal static object GetResourceString(int id) {
      return global::Resources.ResourceLookup.Lr2TS2hto6n(id);
    }

    internal static object ConcatMessage(object first, object second, object third) {
      return string.Concat((string)first, (string)second, (string)third);
    }

    /// <summary>
    /// Resolves a type handle from a metadata token; the token value itself is not interpreted
    /// here.
    /// </summary>
    internal static RuntimeTypeHandle GetTypeHandle(int token) {
      return global::TypeLookup.TypeResolver.VZPZsTiXoa7rf(token);
    }

    internal static Type GetTypeFromHandle(RuntimeTypeHandle handle) {
      return Type.GetTypeFromHandle(handle);
    }

    internal static void ExitMonitor(object lockObject) {
      System.Threading.Monitor.Exit(lockObject);
    }

    internal static void InitializeModule() {
      global::RuntimeSupport.Bootstrapper.QaeZsT5zU8tha();
    }
  }

  /// <summary>
  /// Registers a callback that native code uses to create .NET strings.
  /// </summary>
  protected class StringCallbacks {
    private static StringCallback stringDelegate;

    [global::System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterStringCallback_JaltaTra_Enumerations", CharSet=global::System.Runtime.InteropServices.CharSet.Unicode)]
    public static extern void RegisterStringCallback(StringCallback p0);

    /// <summary>
    /// Returns its argument unchanged. The interop marshaller converts the native text to a managed
    /// string on the way in and back to native memory on the way out.
    /// </summary>
    private static string CreateString(string message) {
      return message;
    }

    /// <summary>
    /// The delegate is stored in a static field before it is registered, so it stays reachable for
    /// as long as native code may call it.
    /// </summary>
    static StringCallbacks() {
      InitializeModule();
      stringDelegate = new StringCallback(CreateString);
      RegisterStringCallback(stringDelegate);
    }

    public StringCallbacks() {
      InitializeModule();
    }

    internal static void InitializeModule() {
      global::RuntimeSupport.Bootstrapper.QaeZsT5zU8tha();
    }

    public delegate string StringCallback(string message);
  }
}
}
