/*
 * Holds two public static strings, sDisplayVersion and sDisplayCopyRight, which the static
 * constructor fills once by looking each one up by a fixed numeric id through ReadString. Both
 * constructors call PrepareRuntime first, so that setup step runs before any lookup or instance
 * work.
 */
using System.Runtime.CompilerServices;
using xwAe6qenqag3OfdWkJC;
namespace AppInfo
{
    internal partial class AppInfoProvider
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AppInfoProvider()
        {
            AppInfoProvider.PrepareRuntime();
            // Receives the new instance only after PrepareRuntime has run.
            AppInfoProvider.Qc0HreYlpeqCSup8EMNV(this);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AppInfoProvider()
        {
            AppInfoProvider.PrepareRuntime();
            AppInfoProvider.sDisplayVersion = (string)AppInfoProvider.ReadString(65390);
            AppInfoProvider.sDisplayCopyRight = (string)AppInfoProvider.ReadString(65400);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void PrepareRuntime()
        {
            pf30gueuskPG3bNiNam.Bootstrap.Gy2l162zCEIvD();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadString(int id)
        {
            return xwAe6qenqag3OfdWkJC.ResourceLookup.HxfKNndgIj(id);
        }

        /// <summary>
        /// Public and writable, so any code can replace the value set by the static constructor.
        /// </summary>
        public static string sDisplayVersion;

        public static string sDisplayCopyRight;
    }
}
