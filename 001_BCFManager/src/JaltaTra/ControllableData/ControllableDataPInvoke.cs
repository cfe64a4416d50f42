namespace JaltaTra.ControllableData {

using System;
using System.Runtime.InteropServices;

[System.CodeDom.Compiler.GeneratedCode("SWIG", "3.0.2")]
internal class ControllableDataPInvoke {

    [DllImport("JaltaTra_csx", EntryPoint="CSharp_new_BC_ControllableData", CharSet=CharSet.Unicode)]
    public static extern IntPtr NewControllableData();

    [DllImport("JaltaTra_csx", EntryPoint="CSharp_delete_BC_ControllableData", CharSet=CharSet.Unicode)]
    public static extern void DeleteControllableData(HandleRef jarg1);

  protected class ExceptionHelper {
    public delegate void ArgumentExceptionCallback(string message, string paramName);
    public delegate void ExceptionCallback(string message);

    [DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionCallbacks_JaltaTra_ControllableData", CharSet=CharSet.Unicode)]
    public static extern void SWIGRegisterExceptionCallbacks_JaltaTra_ControllableData(ExceptionCallback p0, ExceptionCallback p1, ExceptionCallback p2, ExceptionCallback p3, ExceptionCallback p4, ExceptionCallback p5, ExceptionCallback p6, ExceptionCallback p7, ExceptionCallback p8, ExceptionCallback p9, ExceptionCallback p10);
    [DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_JaltaTra_ControllableData", CharSet=CharSet.Unicode)]
    public static extern void SWIGRegisterExceptionArgumentCallbacks_JaltaTra_ControllableData(ArgumentExceptionCallback p0, ArgumentExceptionCallback p1, ArgumentExceptionCallback p2);

    static ExceptionCallback applicationDelegate = new ExceptionCallback(SetPendingApplication);
    static ExceptionCallback arithmeticDelegate = new ExceptionCallback(SetPendingArithmetic);
    static ExceptionCallback divideByZeroDelegate = new ExceptionCallback(SetPendingDivideByZero);
    static ExceptionCallback indexOutOfRangeDelegate = new ExceptionCallback(SetPendingIndexOutOfRange);
    static ExceptionCallback invalidCastDelegate = new ExceptionCallback(SetPendingInvalidCast);
    static ExceptionCallback invalidOperationDelegate = new ExceptionCallback(SetPendingInvalidOperation);
    static ExceptionCallback ioDelegate = new ExceptionCallback(SetPendingIO);
    static ExceptionCallback nullReferenceDelegate = new ExceptionCallback(SetPendingNullReference);
    static ExceptionCallback outOfMemoryDelegate = new ExceptionCallback(SetPendingOutOfMemory);
    static ExceptionCallback overflowDelegate = new ExceptionCallback(SetPendingOverflow);
    static ExceptionCallback systemDelegate = new ExceptionCallback(SetPendingSystem);
    static ArgumentExceptionCallback argumentDelegate = new ArgumentExceptionCallback(SetPendingArgument);
    static ArgumentExceptionCallback argumentNullDelegate = new ArgumentExceptionCallback(SetPendingArgumentNull);
    static ArgumentExceptionCallback argumentOutOfRangeDelegate = new ArgumentExceptionCallback(SetPendingArgumentOutOfRange);

    static void SetPendingApplication(string c) {
      PendingExceptionState.StorePendingException(new System.ApplicationException(c, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingArithmetic(string c) {
      PendingExceptionState.StorePendingException(new System.ArithmeticException(c, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingDivideByZero(string c) {
      PendingExceptionState.StorePendingException(new System.DivideByZeroException(c, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingIndexOutOfRange(string c) {
      PendingExceptionState.StorePendingException(new System.IndexOutOfRangeException(c, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingInvalidCast(string c) {
      PendingExceptionState.StorePendingException(new System.InvalidCastException(c, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingInvalidOperation(string c) {
      PendingExceptionState.StorePendingException(new System.InvalidOperationException(c, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingIO(string c) {
      PendingExceptionState.StorePendingException(new System.IO.IOException(c, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingNullReference(string c) {
      PendingExceptionState.StorePendingException(new System.NullReferenceException(c, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingOutOfMemory(string c) {
      PendingExceptionState.StorePendingException(new System.OutOfMemoryException(c, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingOverflow(string c) {
      PendingExceptionState.StorePendingException(new System.OverflowException(c, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingSystem(string c) {
      PendingExceptionState.StorePendingException(new System.SystemException(c, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingArgument(string c, string e) {
      PendingExceptionState.StorePendingException(new System.ArgumentException(c, e, PendingExceptionState.RetrievePendingException()));
    }
    static void SetPendingArgumentNull(string c, string e) {
      System.Exception g = PendingExceptionState.RetrievePendingException();
      if (g != null) c += " Inner Exception: " + g.Message;
      PendingExceptionState.StorePendingException(new System.ArgumentNullException(e, c));
    }

    static void SetPendingArgumentOutOfRange(string c, string e) {
      System.Exception g = PendingExceptionState.RetrievePendingException();
      if (g != null) c += " Inner Exception: " + g.Message;
      PendingExceptionState.StorePendingException(new System.ArgumentOutOfRangeException(e, c));
    }

    static ExceptionHelper() {
      SWIGRegisterExceptionCallbacks_JaltaTra_ControllableData(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate, invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate, outOfMemoryDelegate, overflowDelegate, systemDelegate);
      SWIGRegisterExceptionArgumentCallbacks_JaltaTra_ControllableData(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
  }

  protected static ExceptionHelper swigExceptionHelper = new ExceptionHelper();

  public class PendingExceptionState {
    [ThreadStatic]
    private static System.Exception pendingException = null;
    private static int numExceptionsPending = 0;

    public static bool Pending {
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification="Exception is not intended to be user-facing")]
      get {
        bool r = false;
        if (numExceptionsPending > 0)
          if (pendingException != null)
            r = true;
        return r;
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification="Exception is not intended to be user-facing")]
    public static void StorePendingException(object e) {
      if (pendingException != null)
        throw new System.ApplicationException("FATAL: An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", (System.Exception)e);
      pendingException = (System.Exception)e;
      lock(typeof(JaltaTra.ControllableData.ControllableDataPInvoke)) {
        numExceptionsPending++;
      }
    }

    public static System.Exception RetrievePendingException() {
      System.Exception e = null;
      if (numExceptionsPending > 0) {
        if (pendingException != null) {
          e = pendingException;
          pendingException = null;
          lock(typeof(JaltaTra.ControllableData.ControllableDataPInvoke)) {
            numExceptionsPending--;
          }
        }
      }
      return e;
    }

  }

  protected class StringHelper {
    public delegate string StringCallback(string message);

    [DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterStringCallback_JaltaTra_ControllableData", CharSet=CharSet.Unicode)]
    public static extern void SWIGRegisterStringCallback_JaltaTra_ControllableData(StringCallback p0);

    static StringCallback stringDelegate = new StringCallback(CreateString);

    static string CreateString(string c) {
      return c;
    }

    static StringHelper() {
      SWIGRegisterStringCallback_JaltaTra_ControllableData(stringDelegate);
    }
  }

  protected static StringHelper swigStringHelper = new StringHelper();


  static ControllableDataPInvoke() {
  }

  public ControllableDataPInvoke() {
  }
}

}
