using System;
using System.Runtime.InteropServices;

namespace JaltaTra.Interop {
  [System.CodeDom.Compiler.GeneratedCode("SWIG", "3.0.2")]
  internal partial class BcFeatureInterop {

  protected static NativeExceptionHelper swigExceptionHelper;
  protected static NativeStringHelper swigStringHelper;

  [DllImport("JaltaTra_csx", EntryPoint="CSharp_BC_Feature_IsActive",
  CharSet=CharSet.Unicode)]
  public static extern bool IsActive(HandleRef jarg1);

  [DllImport("JaltaTra_csx", EntryPoint="CSharp_BC_Feature_GetLimitType",
  CharSet=CharSet.Unicode)]
  public static extern int GetLimitType(HandleRef jarg1);

  [DllImport("JaltaTra_csx", EntryPoint="CSharp_BC_Feature_GetLimit",
  CharSet=CharSet.Unicode)]
  public static extern int GetLimit(HandleRef jarg1);

  [DllImport("JaltaTra_csx", EntryPoint="CSharp_new_BC_Feature",
  CharSet=CharSet.Unicode)]
    public static extern IntPtr CreateFeature();

  [DllImport("JaltaTra_csx", EntryPoint="CSharp_delete_BC_Feature",
  CharSet=CharSet.Unicode)]
    public static extern void DeleteFeature(HandleRef jarg1);
  
protected partial class NativeExceptionHelper {
    public delegate void ExceptionCallback(string message);
    public delegate void ArgumentExceptionCallback(string message, string paramName);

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

  [DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionCallbacks_JaltaTra_Feature",
  CharSet=CharSet.Unicode)]
    public static extern void RegisterExceptionCallbacks(ExceptionCallback p0, ExceptionCallback p1, ExceptionCallback p2, ExceptionCallback p3, ExceptionCallback p4, ExceptionCallback p5, ExceptionCallback p6, ExceptionCallback p7, ExceptionCallback p8, ExceptionCallback p9, ExceptionCallback p10);

  [DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_JaltaTra_Feature",
  CharSet=CharSet.Unicode)]
    public static extern void RegisterArgumentExceptionCallbacks(ArgumentExceptionCallback p0, ArgumentExceptionCallback p1, ArgumentExceptionCallback p2);

  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  static NativeExceptionHelper() {
    EnsureInitialized();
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

    RegisterExceptionCallbacks(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate, invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate, outOfMemoryDelegate, overflowDelegate, systemDelegate);
    RegisterArgumentExceptionCallbacks(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
  }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingApplicationException(string message) {
      SetPendingException(new System.ApplicationException(message, RetrievePendingException()));
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArithmeticException(string message) {
      SetPendingException(new System.ArithmeticException(message, RetrievePendingException()));
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingDivideByZeroException(string message) {
      SetPendingException(new System.DivideByZeroException(message, RetrievePendingException()));
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingIndexOutOfRangeException(string message) {
      SetPendingException(new System.IndexOutOfRangeException(message, RetrievePendingException()));
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingInvalidCastException(string message) {
      SetPendingException(new System.InvalidCastException(message, RetrievePendingException()));
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingInvalidOperationException(string message) {
      SetPendingException(new System.InvalidOperationException(message, RetrievePendingException()));
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingIOException(string message) {
      SetPendingException(new System.IO.IOException(message, RetrievePendingException()));
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingNullReferenceException(string message) {
      SetPendingException(new System.NullReferenceException(message, RetrievePendingException()));
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingOutOfMemoryException(string message) {
      SetPendingException(new System.OutOfMemoryException(message, RetrievePendingException()));
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingOverflowException(string message) {
      SetPendingException(new System.OverflowException(message, RetrievePendingException()));
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingSystemException(string message) {
      SetPendingException(new System.SystemException(message, RetrievePendingException()));
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArgumentException(string message, string paramName) {
      SetPendingException(new System.ArgumentException(message, paramName, RetrievePendingException()));
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArgumentNullException(string message, string paramName) {
      global::System.Exception innerException = RetrievePendingException();
      if (innerException != null) {
        message = ConcatMessages(message, GetMessageText(79036), GetExceptionMessage(innerException));
      }
      SetPendingException(new System.ArgumentNullException(paramName, message));
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      global::System.Exception innerException = RetrievePendingException();
      if (innerException != null) {
        message = ConcatMessages(message, GetMessageText(79036), GetExceptionMessage(innerException));
      }
      SetPendingException(new System.ArgumentOutOfRangeException(paramName, message));
    }

  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  public NativeExceptionHelper() {
EnsureInitialized();
  OnCreated(this);  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static System.Exception RetrievePendingException() {
return BcFeatureInterop.PendingExceptionTracker.TakePendingException();  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static void SetPendingException(object exception) {
BcFeatureInterop.PendingExceptionTracker.RecordException(exception);  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static string GetMessageText(int id) {
return ResourceAccess.ResourceLoader.GetString(id);  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static string GetExceptionMessage(System.Exception exception) {
return exception.Message;  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static string ConcatMessages(string first, string second, string third) {
return first + second + third;  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static void EnsureInitialized() {
Initialization.StaticInitializer.EnsureLoaded();  }
  }

  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  static BcFeatureInterop() {
    EnsureInitialized();
    swigExceptionHelper = new NativeExceptionHelper();
    swigStringHelper = new NativeStringHelper();
  }

  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  public BcFeatureInterop() {
EnsureInitialized();
  OnCreated(this);  }

  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static void EnsureInitialized() {
Initialization.StaticInitializer.EnsureLoaded();  }
  }
}
