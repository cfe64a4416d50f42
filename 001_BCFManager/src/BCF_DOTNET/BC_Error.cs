using System;

namespace BCF_DOTNET
{
    /// <summary>
    /// A core error as thrown to the callers. The message starts "BC_Exception: &lt;code&gt; ",
    /// which Globals.Get_BC_ExceptionCode and Globals.Handle__BC_Exception take apart.
    /// </summary>
    internal class BC_Exception : Exception
    {
        public BC_Exception(BC_MessageCode code, string text, Exception inner = null)
            : base("BC_Exception: " + (int)code + " " + text, inner)
        {
            Code = code;
        }

        public BC_MessageCode Code { get; }

        /// <summary>Thrown by calls that need a server while none is connected.</summary>
        internal static BC_Exception NoServer(string call) =>
            new BC_Exception(BC_MessageCode.messageCodeConnectionError, call + ": no server connection");
    }

    /// <summary>An error kept on a project or issue, read with HasActiveError/GetActiveError.</summary>
    internal class BC_Error
    {
        private readonly BC_MessageCode m_code;
        private readonly string m_text;

        public BC_Error(BC_MessageCode code, string text)
        {
            m_code = code;
            m_text = text;
        }

        public BC_MessageCode GetCode() => m_code;

        public override string ToString() => m_text;
    }
}
