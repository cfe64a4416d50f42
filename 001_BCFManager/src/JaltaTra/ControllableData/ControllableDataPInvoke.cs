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

    static void SetPendingApplication(string message) {
      PendingExceptionState.StorePendingException(new System.ApplicationException(message, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingArithmetic(string message) {
      PendingExceptionState.StorePendingException(new System.ArithmeticException(message, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingDivideByZero(string message) {
      PendingExceptionState.StorePendingException(new System.DivideByZeroException(message, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingIndexOutOfRange(string message) {
      PendingExceptionState.StorePendingException(new System.IndexOutOfRangeException(message, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingInvalidCast(string message) {
      PendingExceptionState.StorePendingException(new System.InvalidCastException(message, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingInvalidOperation(string message) {
      PendingExceptionState.StorePendingException(new System.InvalidOperationException(message, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingIO(string message) {
      PendingExceptionState.StorePendingException(new System.IO.IOException(message, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingNullReference(string message) {
      PendingExceptionState.StorePendingException(new System.NullReferenceException(message, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingOutOfMemory(string message) {
      PendingExceptionState.StorePendingException(new System.OutOfMemoryException(message, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingOverflow(string message) {
      PendingExceptionState.StorePendingException(new System.OverflowException(message, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingSystem(string message) {
      PendingExceptionState.StorePendingException(new System.SystemException(message, PendingExceptionState.RetrievePendingException()));
    }

    static void SetPendingArgument(string message, string paramName) {
      PendingExceptionState.StorePendingException(new System.ArgumentException(message, paramName, PendingExceptionState.RetrievePendingException()));
    }
    static void SetPendingArgumentNull(string message, string paramName) {
      System.Exception inner = PendingExceptionState.RetrievePendingException();
      if (inner != null) message += " Inner Exception: " + inner.Message;
      PendingExceptionState.StorePendingException(new System.ArgumentNullException(paramName, message));
    }

    static void SetPendingArgumentOutOfRange(string message, string paramName) {
      System.Exception inner = PendingExceptionState.RetrievePendingException();
      if (inner != null) message += " Inner Exception: " + inner.Message;
      PendingExceptionState.StorePendingException(new System.ArgumentOutOfRangeException(paramName, message));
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

    static string CreateString(string message) {
      return message;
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
