/*
 * Builds a Tekla Structures script from resource strings and runs it. The script may hold a line
 * naming the given views and always holds a line set by the enabled flag. RunViewScript assembles
 * the text and passes it to QueueScript. QueueScript calls ExecuteScript on the same thread.
 * ExecuteScript waits for any running macro, connects, runs the script and waits again. Every step
 * is synchronous, so RunViewScript returns only after execution has finished or failed.
 */
using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using GriLBZvkHtO09hPe531;
namespace ViewScripts
{
    internal static class ViewScriptRunner
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool RunViewScript(bool enabled, params string[] viewNames)
        {
            string msg = null;
            try
            {
                // Starts empty, so with no view names the script holds only the enabled line.
                string text = "";
                // A null or empty array skips the view line entirely.
                if (viewNames != null && viewNames.Length != 0)
                {
                    // For names A and B the join gives A, the separator, then B, and the result is
                    // wrapped between two copies of the same delimiter string.
                    msg = (string)ViewScriptRunner.BuildCommand(ViewScriptRunner.GetString(30262), ViewScriptRunner.JoinViewNames(ViewScriptRunner.GetString(65708), viewNames), ViewScriptRunner.GetString(30262));
                    // The wrapped name list becomes the middle of one line, framed by a fixed
                    // prefix and suffix.
                    text = (string)ViewScriptRunner.BuildScriptLine(text, ViewScriptRunner.GetString(65720), msg, ViewScriptRunner.GetString(65994));
                }
                // Always appended. The flag only picks which of two resource strings sits between
                // the prefix and suffix.
                text = (string)ViewScriptRunner.BuildScriptLine(text, ViewScriptRunner.GetString(66112), enabled ? ViewScriptRunner.GetString(29950) : ViewScriptRunner.GetString(13690), ViewScriptRunner.GetString(66468));
                ViewScriptRunner.QueueScript(text);
            }
            catch (Exception ex)
            {
                // Errors thrown while building the text come here and give false. ExecuteScript
                // catches its own errors, so a failed run still returns true.
                ViewScriptRunner.LogException(ex);
                return false;
            }
            return true;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ExecuteScript(object script)
        {
            try
            {
                // Polls every 10 ms until no macro is running, so the script does not start while
                // another macro is active. There is no timeout, so a macro that never ends blocks
                // this thread.
                while (ViewScriptRunner.IsMacroRunning())
                {
                    ViewScriptRunner.Pause(10);
                }
                // The result of Connect is ignored, and the script runs even if it returns false.
                ViewScriptRunner.ConnectTekla();
                ViewScriptRunner.RunTeklaScript(script);
                // Waits again so the caller resumes only once no macro is running.
                while (ViewScriptRunner.IsMacroRunning())
                {
                    ViewScriptRunner.Pause(10);
                }
            }
            catch (Exception e)
            {
                // Logs and swallows the error, so callers never see a failure from execution.
                ViewScriptRunner.LogException(e);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetString(int id)
        {
            // Returns object, and each caller casts the result to string.
            return xwAe6qenqag3OfdWkJC.ResourceLookup.HxfKNndgIj(id);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object JoinViewNames(object separator, object names)
        {
            // The casts throw if the arguments are not a string and a string array, and a null
            // element joins as empty text.
            return string.Join((string)separator, (string[])names);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object BuildCommand(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object BuildScriptLine(object first, object second, object third, object fourth)
        {
            // string.Concat treats any null argument as empty text.
            return string.Concat((string)first, (string)second, (string)third, (string)fourth);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void QueueScript(object script)
        {
            // Runs the script directly on the calling thread, with no scheduling.
            ViewScriptRunner.ExecuteScript(script);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void LogException(object exception)
        {
            global::GriLBZvkHtO09hPe531.f5ytZNvjrM8Tt70NaSQ.mhR8V3NOD5(exception);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Pause(int milliseconds)
        {
            // Blocks the current thread, which here is the caller of RunViewScript.
            Thread.Sleep(milliseconds);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsMacroRunning()
        {
            return global::Tekla.Structures.Model.Operations.Operation.IsMacroRunning();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ConnectTekla()
        {
            return global::Tekla.Structures.TeklaStructures.Connect();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunTeklaScript(object script)
        {
            global::Tekla.Structures.TeklaStructures.ExecuteScript((string)script);
        }
    }
}
