using System;
using System.Runtime.InteropServices;

namespace JaltaTra.Enumerations {

 [System.CodeDom.Compiler.GeneratedCodeAttribute("SWIG", "3.0.2")]
 internal class NativeBindings {
   protected static ExceptionHelper swigExceptionHelper ;

   protected static StringHelper swigStringHelper ;

   static NativeBindings() {
     swigExceptionHelper = new ExceptionHelper();
     swigStringHelper = new StringHelper();
   }

  protected class ExceptionHelper {

      public delegate void ExceptionCallback(string message);

      public delegate void ArgumentExceptionCallback(string message, string paramName);

    private static ExceptionCallback applicationDelegate ;

    private static ExceptionCallback arithmeticDelegate ;

    private static ExceptionCallback divideByZeroDelegate ;

    private static ExceptionCallback indexOutOfRangeDelegate ;

    private static ExceptionCallback invalidCastDelegate ;

    private static ExceptionCallback invalidOperationDelegate ;

    private static ExceptionCallback ioDelegate ;

    private static ExceptionCallback nullReferenceDelegate ;

    private static ExceptionCallback outOfMemoryDelegate ;

    private static ExceptionCallback overflowDelegate ;

    private static ExceptionCallback systemDelegate ;

    private static ArgumentExceptionCallback argumentDelegate ;

    private static ArgumentExceptionCallback argumentNullDelegate ;

    private static ArgumentExceptionCallback argumentOutOfRangeDelegate ;

    [DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionCallbacks_JaltaTra_Enumerations", CharSet=CharSet.Unicode)]
    public static extern void SWIGRegisterExceptionCallbacks_JaltaTra_Enumerations(ExceptionCallback p0, ExceptionCallback p1, ExceptionCallback p2, ExceptionCallback p3, ExceptionCallback p4, ExceptionCallback p5, ExceptionCallback p6, ExceptionCallback p7, ExceptionCallback p8, ExceptionCallback p9, ExceptionCallback p10);

    [DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_JaltaTra_Enumerations", CharSet=CharSet.Unicode)]
    public static extern void SWIGRegisterExceptionArgumentCallbacks_JaltaTra_Enumerations(ArgumentExceptionCallback p0, ArgumentExceptionCallback p1, ArgumentExceptionCallback p2);

    private static void SetPendingApplicationException(string message) {
      PendingExceptions.SetPendingException(new ApplicationException(message, PendingExceptions.TakePendingException()));
    }

    private static void SetPendingArithmeticException(string message) {
      PendingExceptions.SetPendingException(new ArithmeticException(message, PendingExceptions.TakePendingException()));
    }

    private static void SetPendingDivideByZeroException(string message) {
      PendingExceptions.SetPendingException(new DivideByZeroException(message, PendingExceptions.TakePendingException()));
    }

    private static void SetPendingIndexOutOfRangeException(string message) {
      PendingExceptions.SetPendingException(new IndexOutOfRangeException(message, PendingExceptions.TakePendingException()));
    }

    private static void SetPendingInvalidCastException(string message) {
      PendingExceptions.SetPendingException(new InvalidCastException(message, PendingExceptions.TakePendingException()));
    }

    private static void SetPendingInvalidOperationException(string message) {
      PendingExceptions.SetPendingException(new InvalidOperationException(message, PendingExceptions.TakePendingException()));
    }

    private static void SetPendingIOException(string message) {
      PendingExceptions.SetPendingException(new System.IO.IOException(message, PendingExceptions.TakePendingException()));
    }

    private static void SetPendingNullReferenceException(string message) {
      PendingExceptions.SetPendingException(new NullReferenceException(message, PendingExceptions.TakePendingException()));
    }

    private static void SetPendingOutOfMemoryException(string message) {
      PendingExceptions.SetPendingException(new OutOfMemoryException(message, PendingExceptions.TakePendingException()));
    }

    private static void SetPendingOverflowException(string message) {
      PendingExceptions.SetPendingException(new OverflowException(message, PendingExceptions.TakePendingException()));
    }

    private static void SetPendingSystemException(string message) {
      PendingExceptions.SetPendingException(new System.SystemException(message, PendingExceptions.TakePendingException()));
    }

    private static void SetPendingArgumentException(string message, string paramName) {
      PendingExceptions.SetPendingException(new ArgumentException(message, paramName, PendingExceptions.TakePendingException()));
    }

    private static void SetPendingArgumentNullException(string message, string paramName) {
      System.Exception inner = PendingExceptions.TakePendingException();
      if (inner != null) {
        message = message + GetResourceString(75622) + inner.Message;
      }
      PendingExceptions.SetPendingException(new ArgumentNullException(paramName, message));
    }

    private static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      System.Exception inner = PendingExceptions.TakePendingException();
      if (inner != null) {
        message = message + GetResourceString(75622) + inner.Message;
      }
      PendingExceptions.SetPendingException(new ArgumentOutOfRangeException(paramName, message));
    }

    static ExceptionHelper() {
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

    private static string GetResourceString(int id) {
      return (string) MessageTextResources.MessageTextProvider.zciRU4OoIhu(id);
    }

  }

  public class PendingExceptions {
    [ThreadStatic]
    private static System.Exception pendingException ;

    private static int numExceptionsPending ;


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

    public static void SetPendingException(object exception) {
      if (pendingException != null) {
        throw new System.ApplicationException(GetResourceString(75662) + pendingException.ToString() + GetResourceString(75842), (System.Exception) exception);
      }

      pendingException = (System.Exception) exception;
      lock (typeof(NativeBindings)) {
        numExceptionsPending++;
      }
    }

    public static System.Exception TakePendingException() {
      System.Exception c = null;
      if (numExceptionsPending > 0) {
        if (pendingException != null) {
          c = pendingException;
          pendingException = null;
          lock (typeof(NativeBindings)) {
            numExceptionsPending--;
          }
        }
      }
      return c;
    }

    private static string GetResourceString(int id) {
      return (string) MessageTextResources.MessageTextProvider.zciRU4OoIhu(id);
    }

  }

  protected class StringHelper {

      public delegate string StringCallback(string message);

    private static StringCallback stringDelegate ;

    [DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterStringCallback_JaltaTra_Enumerations", CharSet=CharSet.Unicode)]
    public static extern void SWIGRegisterStringCallback_JaltaTra_Enumerations(StringCallback p0);

    private static string CreateString(string message) {
      return message;
    }

    static StringHelper() {
      stringDelegate = new StringCallback(CreateString);
      SWIGRegisterStringCallback_JaltaTra_Enumerations(stringDelegate);
    }

  }
 }
}
