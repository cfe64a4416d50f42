namespace JaltaTra.Line {
	[System.CodeDom.Compiler.GeneratedCode("SWIG", "3.0.2")]
	internal class NativeLineModule {
	  protected static NativeLineModule.ExceptionHelper swigExceptionHelper;

	  protected static NativeLineModule.StringHelper swigStringHelper;

	  [System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="CSharp_new_BC_Line", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	  public static extern System.IntPtr NewBCLine(System.Runtime.InteropServices.HandleRef p0, System.Runtime.InteropServices.HandleRef p1);

	  [System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="CSharp_BC_Line_GetStartPoint", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	  public static extern System.IntPtr BCLineGetStartPoint(System.Runtime.InteropServices.HandleRef p0);

	  [System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="CSharp_BC_Line_GetEndPoint", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	  public static extern System.IntPtr BCLineGetEndPoint(System.Runtime.InteropServices.HandleRef p0);

	  [System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="CSharp_delete_BC_Line", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	  public static extern void DeleteBCLine(System.Runtime.InteropServices.HandleRef p0);

	  [System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="CSharp_BC_Line_SWIGUpcast", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	  public static extern System.IntPtr BCLineSWIGUpcast(System.IntPtr p0);

	  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	  static NativeLineModule() {
	    EnsureTypeInitialized();
	    swigExceptionHelper = new NativeLineModule.ExceptionHelper();
	    swigStringHelper = new NativeLineModule.StringHelper();
	  }

	  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	  public NativeLineModule()
	  {
	    EnsureTypeInitialized();
	  }

	  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	  internal static void EnsureTypeInitialized()
	  {
	    Bootstrap.Gy2l162zCEIvD();
	  }

	  protected class ExceptionHelper {
	    private static NativeLineModule.ExceptionHelper.ExceptionCallback applicationDelegate;

	    private static NativeLineModule.ExceptionHelper.ExceptionCallback arithmeticDelegate;

	    private static NativeLineModule.ExceptionHelper.ExceptionCallback divideByZeroDelegate;

	    private static NativeLineModule.ExceptionHelper.ExceptionCallback indexOutOfRangeDelegate;

	    private static NativeLineModule.ExceptionHelper.ExceptionCallback invalidCastDelegate;

	    private static NativeLineModule.ExceptionHelper.ExceptionCallback invalidOperationDelegate;

	    private static NativeLineModule.ExceptionHelper.ExceptionCallback ioDelegate;

	    private static NativeLineModule.ExceptionHelper.ExceptionCallback nullReferenceDelegate;

	    private static NativeLineModule.ExceptionHelper.ExceptionCallback outOfMemoryDelegate;

	    private static NativeLineModule.ExceptionHelper.ExceptionCallback overflowDelegate;

	    private static NativeLineModule.ExceptionHelper.ExceptionCallback systemDelegate;

	    private static NativeLineModule.ExceptionHelper.ArgumentExceptionCallback argumentDelegate;

	    private static NativeLineModule.ExceptionHelper.ArgumentExceptionCallback argumentNullDelegate;

	    private static NativeLineModule.ExceptionHelper.ArgumentExceptionCallback argumentOutOfRangeDelegate;

	    [System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionCallbacks_JaltaTra_Line", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	    public static extern void RegisterExceptionCallbacks(NativeLineModule.ExceptionHelper.ExceptionCallback p0, NativeLineModule.ExceptionHelper.ExceptionCallback p1, NativeLineModule.ExceptionHelper.ExceptionCallback p2, NativeLineModule.ExceptionHelper.ExceptionCallback p3, NativeLineModule.ExceptionHelper.ExceptionCallback p4, NativeLineModule.ExceptionHelper.ExceptionCallback p5, NativeLineModule.ExceptionHelper.ExceptionCallback p6, NativeLineModule.ExceptionHelper.ExceptionCallback p7, NativeLineModule.ExceptionHelper.ExceptionCallback p8, NativeLineModule.ExceptionHelper.ExceptionCallback p9, NativeLineModule.ExceptionHelper.ExceptionCallback p10);

	    [System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_JaltaTra_Line", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	    public static extern void RegisterExceptionArgumentCallbacks(NativeLineModule.ExceptionHelper.ArgumentExceptionCallback p0, NativeLineModule.ExceptionHelper.ArgumentExceptionCallback p1, NativeLineModule.ExceptionHelper.ArgumentExceptionCallback p2);

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingApplicationException(string message)
	    {
	      ReportException(new System.ApplicationException(message, (System.Exception)RetrievePendingException()));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingArithmeticException(string message)
	    {
	      ReportException(new System.ArithmeticException(message, (System.Exception)RetrievePendingException()));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingDivideByZeroException(string message)
	    {
	      ReportException(new System.DivideByZeroException(message, (System.Exception)RetrievePendingException()));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingIndexOutOfRangeException(string message)
	    {
	      ReportException(new System.IndexOutOfRangeException(message, (System.Exception)RetrievePendingException()));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingInvalidCastException(string message)
	    {
	      ReportException(new System.InvalidCastException(message, (System.Exception)RetrievePendingException()));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingInvalidOperationException(string message)
	    {
	      ReportException(new System.InvalidOperationException(message, (System.Exception)RetrievePendingException()));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingIOException(string message)
	    {
	      ReportException(new System.IO.IOException(message, (System.Exception)RetrievePendingException()));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingNullReferenceException(string message)
	    {
	      ReportException(new System.NullReferenceException(message, (System.Exception)RetrievePendingException()));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingOutOfMemoryException(string message)
	    {
	      ReportException(new System.OutOfMemoryException(message, (System.Exception)RetrievePendingException()));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingOverflowException(string message)
	    {
	      ReportException(new System.OverflowException(message, (System.Exception)RetrievePendingException()));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingSystemException(string message)
	    {
	      ReportException(new System.SystemException(message, (System.Exception)RetrievePendingException()));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingArgumentException(string message, string paramName)
	    {
	      ReportException(new System.ArgumentException(message, paramName, (System.Exception)RetrievePendingException()));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingArgumentNullException(string message, string paramName)
	    {
	      System.Exception exception = (System.Exception)RetrievePendingException();
	      if (exception != null)
	      {
	        message = (string)ConcatMessages(message, GetResourceString(66872), GetExceptionMessage(exception));
	      }
	      ReportException(new System.ArgumentNullException(paramName, message));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static void SetPendingArgumentOutOfRangeException(string message, string paramName)
	    {
	      System.Exception exception = (System.Exception)RetrievePendingException();
	      if (exception != null)
	      {
	        message = (string)ConcatMessages(message, GetResourceString(66872), GetExceptionMessage(exception));
	      }
	      ReportException(new System.ArgumentOutOfRangeException(paramName, message));
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    static ExceptionHelper()
	    {
	      EnsureInitialized();
	      applicationDelegate = new NativeLineModule.ExceptionHelper.ExceptionCallback(SetPendingApplicationException);
	      arithmeticDelegate = new NativeLineModule.ExceptionHelper.ExceptionCallback(SetPendingArithmeticException);
	      divideByZeroDelegate = new NativeLineModule.ExceptionHelper.ExceptionCallback(SetPendingDivideByZeroException);
	      indexOutOfRangeDelegate = new NativeLineModule.ExceptionHelper.ExceptionCallback(SetPendingIndexOutOfRangeException);
	      invalidCastDelegate = new NativeLineModule.ExceptionHelper.ExceptionCallback(SetPendingInvalidCastException);
	      invalidOperationDelegate = new NativeLineModule.ExceptionHelper.ExceptionCallback(SetPendingInvalidOperationException);
	      ioDelegate = new NativeLineModule.ExceptionHelper.ExceptionCallback(SetPendingIOException);
	      nullReferenceDelegate = new NativeLineModule.ExceptionHelper.ExceptionCallback(SetPendingNullReferenceException);
	      outOfMemoryDelegate = new NativeLineModule.ExceptionHelper.ExceptionCallback(SetPendingOutOfMemoryException);
	      overflowDelegate = new NativeLineModule.ExceptionHelper.ExceptionCallback(SetPendingOverflowException);
	      systemDelegate = new NativeLineModule.ExceptionHelper.ExceptionCallback(SetPendingSystemException);
	      argumentDelegate = new NativeLineModule.ExceptionHelper.ArgumentExceptionCallback(SetPendingArgumentException);
	      argumentNullDelegate = new NativeLineModule.ExceptionHelper.ArgumentExceptionCallback(SetPendingArgumentNullException);
	      argumentOutOfRangeDelegate = new NativeLineModule.ExceptionHelper.ArgumentExceptionCallback(SetPendingArgumentOutOfRangeException);
	      RegisterExceptionCallbacks(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate, invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate, outOfMemoryDelegate, overflowDelegate, systemDelegate);
	      RegisterExceptionArgumentCallbacks(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    public ExceptionHelper()
	    {
	      EnsureInitialized();
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    internal static object RetrievePendingException()
	    {
	      return NativeLineModule.PendingExceptions.Retrieve();
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    internal static void ReportException(object exception)
	    {
	      NativeLineModule.PendingExceptions.SetPendingException(exception);
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    internal static object GetResourceString(int id)
	    {
	      return ResourceLookup.HxfKNndgIj(id);
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    internal static object GetExceptionMessage(object exception)
	    {
	      return ((System.Exception)exception).Message;
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    internal static object ConcatMessages(object first, object second, object third)
	    {
	      return string.Concat((string)first, (string)second, (string)third);
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    internal static void EnsureInitialized()
	    {
	      Bootstrap.Gy2l162zCEIvD();
	    }

	    public delegate void ExceptionCallback(string message);

	    public delegate void ArgumentExceptionCallback(string message, string paramName);
	  }

	  public class PendingExceptions {
	    [System.ThreadStatic]
	    private static System.Exception pendingException;

	    private static int numExceptionsPending;

	    public static bool Pending {
	      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	      get {
	        bool result = false;
	        if (numExceptionsPending > 0 && pendingException != null)
	        {
	          result = true;
	        }
	        return result;
	      }
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    public static void SetPendingException(object exception)
	    {
	      if (pendingException != null)
	      {
	        throw new System.ApplicationException((string)ConcatPendingMessages(GetResourceString(66912), pendingException.ToString(), GetResourceString(67092)), (System.Exception)exception);
	      }
	      pendingException = (System.Exception)exception;
	      System.Type type = GetTypeFromHandle(GetTypeHandle(33554683));
	      bool lockTaken = false;
	      try
	      {
	        System.Threading.Monitor.Enter(type, ref lockTaken);
	        numExceptionsPending++;
	      }
	      finally
	      {
	        if (lockTaken)
	          ExitMonitor(type);
	      }
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    public static System.Exception Retrieve()
	    {
	      System.Exception exception = null;
	      if (numExceptionsPending <= 0)
	      {
	        return exception;
	      }
	      if (pendingException == null)
	      {
	        return exception;
	      }
	      exception = pendingException;
	      pendingException = null;
	      System.Type type = GetTypeFromHandle(GetTypeHandle(33554683));
	      bool lockTaken = false;
	      try
	      {
	        System.Threading.Monitor.Enter(type, ref lockTaken);
	        numExceptionsPending--;
	      }
	      finally
	      {
	        if (lockTaken)
	          ExitMonitor(type);
	      }
	      return exception;
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    public PendingExceptions()
	    {
	      EnsureInitialized();
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    internal static object GetResourceString(int id)
	    {
	      return ResourceLookup.HxfKNndgIj(id);
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    internal static object ConcatPendingMessages(object first, object second, object third)
	    {
	      return string.Concat((string)first, (string)second, (string)third);
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    internal static System.RuntimeTypeHandle GetTypeHandle(int token)
	    {
	      return TypeHandleLookup.UAPl16JrvNIGd(token);
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    internal static System.Type GetTypeFromHandle(System.RuntimeTypeHandle handle)
	    {
	      return System.Type.GetTypeFromHandle(handle);
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    internal static void ExitMonitor(object lockObject)
	    {
	      System.Threading.Monitor.Exit(lockObject);
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    internal static void EnsureInitialized()
	    {
	      Bootstrap.Gy2l162zCEIvD();
	    }
	  }

	  protected class StringHelper {
	    private static NativeLineModule.StringHelper.StringCallback stringDelegate;

	    [System.Runtime.InteropServices.DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterStringCallback_JaltaTra_Line", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
	    public static extern void RegisterStringCallback(NativeLineModule.StringHelper.StringCallback p0);

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private static string CreateString(string message)
	    {
	      return message;
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    static StringHelper()
	    {
	      EnsureInitialized();
	      stringDelegate = new NativeLineModule.StringHelper.StringCallback(CreateString);
	      RegisterStringCallback(stringDelegate);
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    public StringHelper()
	    {
	      EnsureInitialized();
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    internal static void EnsureInitialized()
	    {
	      Bootstrap.Gy2l162zCEIvD();
	    }

	    public delegate string StringCallback(string message);
	  }
	}

}
