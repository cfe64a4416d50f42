/*
 * Lets the native JaltaTra_csx library turn strings into managed strings through a registered
 * callback. The callback, CreateString, just returns its argument cast to string. The static
 * constructor registers it once, before the class is first used.
 */
using System.Runtime.InteropServices;

namespace JaltaTra.Interop {
  internal partial class BcFeatureInterop {

    protected partial class NativeStringHelper {
  public delegate string StringCallback(string message);

  [DllImport("JaltaTra_csx", EntryPoint="SWIGRegisterStringCallback_JaltaTra_Feature",
  CharSet=CharSet.Unicode)]
    public static extern void RegisterStringCallback(StringCallback p0);

  /// <summary>
  /// Kept in a static field so the delegate handed to native code stays reachable and is not
  /// garbage-collected while the native side may still call it.
  /// </summary>
  private static StringCallback stringDelegate;

  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private static string CreateString(object value) {
    return (string)value;
  }

  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  static NativeStringHelper() {
    // Shared loading runs before registration, so the native entry point is available when
    // RegisterStringCallback is called.
    EnsureInitialized();
    stringDelegate = new StringCallback(CreateString);
    RegisterStringCallback(stringDelegate);
  }

  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   public NativeStringHelper() {
EnsureInitialized();
  OnCreated(this);  }
  [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static void EnsureInitialized() {
Initialization.StaticInitializer.EnsureLoaded();  }
    }
  }
}
