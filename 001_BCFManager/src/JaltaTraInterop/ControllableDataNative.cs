using System;
using System.Runtime.InteropServices;

namespace JaltaTraInterop
{
[System.CodeDom.Compiler.GeneratedCodeAttribute("SWIG", "3.0.2")]
internal class ControllableDataNative {

  protected static ControllableDataNative.ExceptionHelper swigExceptionHelper = new ControllableDataNative.ExceptionHelper();
  protected static ControllableDataNative.StringHelper swigStringHelper = new ControllableDataNative.StringHelper();

  [global::System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="CSharp_new_BC_ControllableData", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  public static extern IntPtr NewControllableData();

  [global::System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="CSharp_delete_BC_ControllableData", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
  public static extern void DeleteControllableData(HandleRef jarg1);

  protected class ExceptionHelper {
  
    [DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionCallbacks_JaltaTra_ControllableData", CharSet=CharSet.Unicode)]
    public static extern void RegisterExceptionCallbacks(ControllableDataNative.ExceptionHelper.ExceptionCallback p0,ControllableDataNative.ExceptionHelper.ExceptionCallback p1,ControllableDataNative.ExceptionHelper.ExceptionCallback p2,ControllableDataNative.ExceptionHelper.ExceptionCallback p3,ControllableDataNative.ExceptionHelper.ExceptionCallback p4,ControllableDataNative.ExceptionHelper.ExceptionCallback p5,ControllableDataNative.ExceptionHelper.ExceptionCallback p6,ControllableDataNative.ExceptionHelper.ExceptionCallback p7,ControllableDataNative.ExceptionHelper.ExceptionCallback p8,ControllableDataNative.ExceptionHelper.ExceptionCallback p9,ControllableDataNative.ExceptionHelper.ExceptionCallback p10) ;

    [DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_JaltaTra_ControllableData", CharSet=CharSet.Unicode)]
    public static extern void RegisterArgumentExceptionCallbacks(ControllableDataNative.ExceptionHelper.ArgumentExceptionCallback p0,ControllableDataNative.ExceptionHelper.ArgumentExceptionCallback p1,ControllableDataNative.ExceptionHelper.ArgumentExceptionCallback p2) ;

    public delegate void ExceptionCallback (string message) ;

    public delegate void ArgumentExceptionCallback (string message , string paramName) ;

    private static ExceptionHelper.ExceptionCallback applicationDelegate = 
      new ExceptionHelper.ExceptionCallback(SetPendingApplicationException) ;
    private static ExceptionHelper.ExceptionCallback arithmeticDelegate = 
      new ExceptionHelper.ExceptionCallback(SetPendingArithmeticException) ;
    private static ExceptionHelper.ExceptionCallback divideByZeroDelegate = 
      new ExceptionHelper.ExceptionCallback(SetPendingDivideByZeroException) ;
    private static ExceptionHelper.ExceptionCallback indexOutOfRangeDelegate = 
      new ExceptionHelper.ExceptionCallback(SetPendingIndexOutOfRangeException) ;
    private static ExceptionHelper.ExceptionCallback invalidCastDelegate = 
      new ExceptionHelper.ExceptionCallback(SetPendingInvalidCastException) ;
    private static ExceptionHelper.ExceptionCallback invalidOperationDelegate = 
      new ExceptionHelper.ExceptionCallback(SetPendingInvalidOperationException) ;
    private static ExceptionHelper.ExceptionCallback ioDelegate = 
      new ExceptionHelper.ExceptionCallback(SetPendingIOException) ;
    private static ExceptionHelper.ExceptionCallback nullReferenceDelegate = 
      new ExceptionHelper.ExceptionCallback(SetPendingNullReferenceException) ;
    private static ExceptionHelper.ExceptionCallback outOfMemoryDelegate = 
      new ExceptionHelper.ExceptionCallback(SetPendingOutOfMemoryException) ;
    private static ExceptionHelper.ExceptionCallback overflowDelegate = 
      new ExceptionHelper.ExceptionCallback(SetPendingOverflowException) ;
    private static ExceptionHelper.ExceptionCallback systemDelegate = 
      new ExceptionHelper.ExceptionCallback(SetPendingSystemException) ;
    private static ExceptionHelper.ArgumentExceptionCallback argumentDelegate = 
      new ExceptionHelper.ArgumentExceptionCallback(SetPendingArgumentException) ;
    private static ExceptionHelper.ArgumentExceptionCallback argumentNullDelegate = 
      new ExceptionHelper.ArgumentExceptionCallback(SetPendingArgumentNullException) ;
    private static ExceptionHelper.ArgumentExceptionCallback argumentOutOfRangeDelegate = 
      new ExceptionHelper.ArgumentExceptionCallback(SetPendingArgumentOutOfRangeException) ;
    
    static ExceptionHelper() {
      RegisterExceptionCallbacks(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate, invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate, outOfMemoryDelegate, overflowDelegate, systemDelegate);
      RegisterArgumentExceptionCallbacks(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
    

    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingApplicationException (object message) {
      PendingExceptionState.SetPending(new System.ApplicationException((string)message, (System.Exception)PendingExceptionState.TakePendingException()));
    }

    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArithmeticException (object message) {
      PendingExceptionState.SetPending(new System.ArithmeticException((string)message, (System.Exception)PendingExceptionState.TakePendingException()));
    }
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingDivideByZeroException (object message) {
      PendingExceptionState.SetPending(new System.DivideByZeroException((string)message, (System.Exception)PendingExceptionState.TakePendingException()));
    }
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingIndexOutOfRangeException (object message) {
      PendingExceptionState.SetPending(new System.IndexOutOfRangeException((string)message, (System.Exception)PendingExceptionState.TakePendingException()));
    }
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingInvalidCastException (object message) {
      PendingExceptionState.SetPending(new System.InvalidCastException((string)message, (System.Exception)PendingExceptionState.TakePendingException()));
    }
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingInvalidOperationException (object message) {
      PendingExceptionState.SetPending(new System.InvalidOperationException((string)message, (System.Exception)PendingExceptionState.TakePendingException()));
    }
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingIOException (object message) {
      PendingExceptionState.SetPending(new System.IO.IOException((string)message, (System.Exception)PendingExceptionState.TakePendingException()));
    }
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingNullReferenceException (object message) {
      PendingExceptionState.SetPending(new System.NullReferenceException((string)message, (System.Exception)PendingExceptionState.TakePendingException()));
    }
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingOutOfMemoryException (object message) {
      PendingExceptionState.SetPending(new System.OutOfMemoryException((string)message, (System.Exception)PendingExceptionState.TakePendingException()));
    }
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingOverflowException (object message) {
      PendingExceptionState.SetPending(new System.OverflowException((string)message, (System.Exception)PendingExceptionState.TakePendingException()));
    }
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingSystemException (object message) {
      PendingExceptionState.SetPending(new System.SystemException((string)message, (System.Exception)PendingExceptionState.TakePendingException()));
    }
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArgumentException (object message, object paramName) {
      PendingExceptionState.SetPending(new System.ArgumentException((string)message, (string)paramName, (System.Exception)PendingExceptionState.TakePendingException()));
    }
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArgumentNullException (object message, object paramName) {
      System.Exception inner = PendingExceptionState.TakePendingException();
      if (inner != null)
        message += " Inner Exception: " + inner.Message;
      PendingExceptionState.SetPending(new System.ArgumentNullException((string)paramName, (string)message));
    }
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void SetPendingArgumentOutOfRangeException (object message, object paramName) {
      System.Exception inner = PendingExceptionState.TakePendingException();
      if (inner != null)
        message += " Inner Exception: " + inner.Message;
      PendingExceptionState.SetPending(new System.ArgumentOutOfRangeException((string)paramName, (string)message));
    }
  }
  
  public class PendingExceptionState {
    [global::System.ThreadStatic]
    private static System.Exception pendingException = null;
    private static int numExceptionsPending = 0;

    public static bool Pending {
      [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
        bool r = false;
        if (ControllableDataNative.PendingExceptionState.numExceptionsPending > 0)
          if (ControllableDataNative.PendingExceptionState.pendingException != null)
            r = true;
        return r;
      } 
    }

    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static public void SetPending(object exception) {
      if (pendingException != null)
        throw new System.ApplicationException("Plugin Controller" + ": Pending" + "\n" + pendingException.ToString() + "\n" + "Cannot throw exception", (System.Exception)exception);
      pendingException = (System.Exception)exception;
      lock (typeof(ControllableDataNative.PendingExceptionState)) {
        numExceptionsPending++;
      }
    }

    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static public System.Exception TakePendingException() {
      System.Exception r = null;
      if (numExceptionsPending > 0) {
        if (ControllableDataNative.PendingExceptionState.pendingException != null) {
          r = ControllableDataNative.PendingExceptionState.pendingException;
          ControllableDataNative.PendingExceptionState.pendingException = null;
          lock (typeof(ControllableDataNative.PendingExceptionState)) {
            numExceptionsPending--;
          }
        }
      }
      return r;
    }
  }

  protected class StringHelper {
    public delegate string StringCallback (string message) ;

    [DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterStringCallback_JaltaTra_ControllableData", CharSet=CharSet.Unicode)]
    public static extern void RegisterStringCallback(ControllableDataNative.StringHelper.StringCallback p0) ;

    private static ControllableDataNative.StringHelper.StringCallback stringDelegate = 
      new ControllableDataNative.StringHelper.StringCallback(CreateString);
    
    [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static string CreateString(object message) {
      return (string)message;
    }
    
    static StringHelper() {
      RegisterStringCallback(stringDelegate);
    }
  }
}
}
