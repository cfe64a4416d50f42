namespace JaltaTra.Interop {

using System;
using System.Runtime.InteropServices;

[System.CodeDom.Compiler.GeneratedCodeAttribute("SWIG", "3.0.2")]
internal class Point2DInterop {

  [System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="CSharp_new_BC_2DPoint", CharSet=CharSet.Unicode)]
  public static extern IntPtr CSharp_new_BC_2DPoint(double p0, double p1);

  [System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="CSharp_BC_2DPoint_GetX", CharSet=CharSet.Unicode)]
  public static extern double CSharp_BC_2DPoint_GetX(HandleRef p0);

  [System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="CSharp_BC_2DPoint_GetY", CharSet=CharSet.Unicode)]
  public static extern double CSharp_BC_2DPoint_GetY(HandleRef p0);

  [System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="CSharp_delete_BC_2DPoint", CharSet=CharSet.Unicode)]
  public static extern void CSharp_delete_BC_2DPoint(HandleRef p0);

  [System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="CSharp_BC_2DPoint_SWIGUpcast", CharSet=CharSet.Unicode)]
  public static extern IntPtr CSharp_BC_2DPoint_SWIGUpcast(IntPtr p0);

  public class PendingExceptionState {
    public static bool Pending {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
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

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void SetPending(object exception) {
      if (pendingException != null) {
        throw new System.ApplicationException((string)ConcatMessages(GetResourceString(75662), pendingException.ToString(), GetResourceString(75842)), (Exception)exception);
      }
      pendingException = (Exception)exception;
      lock (ResolveType(GetTypeHandle(33554596))) {
        numExceptionsPending++;
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static Exception TakePendingException() {
      Exception exception = null;
      if (numExceptionsPending > 0) {
        if (pendingException != null) {
          exception = pendingException;
          pendingException = null;
          lock (ResolveType(GetTypeHandle(33554596))) {
            numExceptionsPending--;
          }
        }
      }
      return exception;
    }

    [System.ThreadStatic]
    private static Exception pendingException;

    private static int numExceptionsPending;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetResourceString(int id) {
      return Resources.ResourceLookup.Lr2TS2hto6n(id);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ConcatMessages(object first, object second, object third) {
      return string.Concat((string)first, (string)(second), (string)(third));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static RuntimeTypeHandle GetTypeHandle(int token) {
      return TypeLookup.TypeResolver.VZPZsTiXoa7rf(token);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static Type ResolveType(RuntimeTypeHandle handle) {
      return System.Type.GetTypeFromHandle(handle);
    }
  }

  protected class ExceptionHelper {
    public delegate void MessageExceptionCallback(string message);

    public delegate void ArgumentExceptionCallback(string message, string paramName);

    private static MessageExceptionCallback applicationDelegate = new MessageExceptionCallback(SetPendingApplicationException);

    private static MessageExceptionCallback arithmeticDelegate = new MessageExceptionCallback(SetPendingArithmeticException);

    private static MessageExceptionCallback divideByZeroDelegate = new MessageExceptionCallback(SetPendingDivideByZeroException);

    private static MessageExceptionCallback indexOutOfRangeDelegate = new MessageExceptionCallback(SetPendingIndexOutOfRangeException);

    private static MessageExceptionCallback invalidCastDelegate = new MessageExceptionCallback(SetPendingInvalidCastException);

    private static MessageExceptionCallback invalidOperationDelegate = new MessageExceptionCallback(SetPendingInvalidOperationException);

    private static MessageExceptionCallback ioDelegate = new MessageExceptionCallback(SetPendingIOException);

    private static MessageExceptionCallback nullReferenceDelegate = new MessageExceptionCallback(SetPendingNullReferenceException);

    private static MessageExceptionCallback outOfMemoryDelegate = new MessageExceptionCallback(SetPendingOutOfMemoryException);

    private static MessageExceptionCallback overflowDelegate = new MessageExceptionCallback(SetPendingOverflowException);

    private static MessageExceptionCallback systemDelegate = new MessageExceptionCallback(SetPendingSystemException);

    private static ArgumentExceptionCallback argumentDelegate = new ArgumentExceptionCallback(SetPendingArgumentException);

    private static ArgumentExceptionCallback argumentNullDelegate = new ArgumentExceptionCallback(SetPendingArgumentNullException);

    private static ArgumentExceptionCallback argumentOutOfRangeDelegate = new ArgumentExceptionCallback(SetPendingArgumentOutOfRangeException);

    [System.Runtime.InteropServices.DllImport("JaltaTra_csx",
    EntryPoint="SWIGRegisterExceptionCallbacks_JaltaTra_2DPoint",
    CharSet=CharSet.Unicode)]
    public static extern void SWIGRegisterExceptionCallbacks_JaltaTra_2DPoint(MessageExceptionCallback p0,
    MessageExceptionCallback p1,
    MessageExceptionCallback p2,
    MessageExceptionCallback p3,
    MessageExceptionCallback p4,
    MessageExceptionCallback p5,
    MessageExceptionCallback p6,
    MessageExceptionCallback p7,
    MessageExceptionCallback p8,
    MessageExceptionCallback p9,
    MessageExceptionCallback p10);

    [System.Runtime.InteropServices.DllImport("JaltaTra_csx",
    EntryPoint="SWIGRegisterExceptionArgumentCallbacks_JaltaTra_2DPoint",
    CharSet=CharSet.Unicode)]
    public static extern void SWIGRegisterExceptionArgumentCallbacks_JaltaTra_2DPoint(ArgumentExceptionCallback p0,
    ArgumentExceptionCallback p1,
    ArgumentExceptionCallback p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingApplicationException(string message) {
      SetPendingException(
      new
      ApplicationException
      (message, (System.Exception)GetPendingException()));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArithmeticException(string message) {
      SetPendingException(
      new
      System.ArithmeticException(message, (System.Exception)GetPendingException()));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingDivideByZeroException(string message) {
      SetPendingException(
      new
      System.DivideByZeroException(message, (System.Exception)GetPendingException()));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingIndexOutOfRangeException(string message) {
      SetPendingException(
      new
      System.IndexOutOfRangeException(message, (System.Exception)GetPendingException()));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingInvalidCastException(string message) {
      SetPendingException(
      new
      System.InvalidCastException(message, (System.Exception)GetPendingException()));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingInvalidOperationException(string message) {
      SetPendingException(
      new
      System.InvalidOperationException(message, (System.Exception)GetPendingException()));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingIOException(string message) {
      SetPendingException(
      new
      System.IO.IOException(message, (System.Exception)GetPendingException()));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingNullReferenceException(string message) {
      SetPendingException(
      new
      System.NullReferenceException(message, (System.Exception)GetPendingException()));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingOutOfMemoryException(string message) {
      SetPendingException(
      new
      System.OutOfMemoryException(message, (System.Exception)GetPendingException()));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingOverflowException(string message) {
      SetPendingException(
      new
      System.OverflowException(message, (System.Exception)GetPendingException()));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingSystemException(string message) {
      SetPendingException(
      new
      System.SystemException(message, (System.Exception)GetPendingException()));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArgumentException(string message, string paramName) {
      SetPendingException(new System.ArgumentException(message, paramName, (System.Exception)GetPendingException()));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArgumentNullException(string message, string paramName) {
      System.Exception inner = (System.Exception)GetPendingException();
      if (inner != null) {
        message = (string)ConcatMessages(message, GetResourceString(75622), GetExceptionMessage(inner));
      }
      SetPendingException(new System.ArgumentNullException(paramName, message));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      System.Exception inner = (System.Exception)GetPendingException();
      if (inner != null) {
        message = (string)ConcatMessages(message, GetResourceString(75622), GetExceptionMessage(inner));
      }
      SetPendingException(new System.ArgumentOutOfRangeException(paramName, message));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static ExceptionHelper() {
      SWIGRegisterExceptionCallbacks_JaltaTra_2DPoint(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate, invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate, outOfMemoryDelegate, overflowDelegate, systemDelegate);
      SWIGRegisterExceptionArgumentCallbacks_JaltaTra_2DPoint(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetPendingException() {
      return Point2DInterop.PendingExceptionState.TakePendingException();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetPendingException(object exception) {
      Point2DInterop.PendingExceptionState.SetPending(exception);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetResourceString(int id) {
      return Resources.ResourceLookup.Lr2TS2hto6n(id);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetExceptionMessage(object exception) {
      return (((System.Exception)(exception))).Message;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ConcatMessages(object first, object second, object third) {
      return string.Concat((string)first, (string)(second), (string)(third));
    }
  }
  protected static ExceptionHelper swigExceptionHelper;

  protected class StringHelper {
    public delegate string StringCallback(string message);

    private static StringCallback stringDelegate = new StringCallback(CreateString);

    [System.Runtime.InteropServices.DllImport("JaltaTra_csx",
    EntryPoint="SWIGRegisterStringCallback_JaltaTra_2DPoint",
    CharSet=CharSet.Unicode)]
    public static extern void SWIGRegisterStringCallback_JaltaTra_2DPoint(StringCallback p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static string CreateString(string text) {
      return text;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static StringHelper() {
      SWIGRegisterStringCallback_JaltaTra_2DPoint(stringDelegate);
    }
  }

  protected static StringHelper swigStringHelper;

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  static Point2DInterop() {
    swigExceptionHelper = new ExceptionHelper();
    swigStringHelper = new StringHelper();
  }
}
}
