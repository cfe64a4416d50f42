using System;
using System.Xml;

namespace Xml
{
    /// <summary>
    ///     Exception resource definitions
    /// </summary>
    internal static class XmlErrorMessages
    {
        public static readonly string EX_WRONG_NODE_TYPE =
            (string)ResourceAccess.ResourceLoader.mg2jjLshqFt(77502);

        public static readonly string EX_WRONG_ELEMENT_NAME =
            (string)ResourceAccess.ResourceLoader.mg2jjLshqFt(77566);

        public static readonly string EX_HAS_NO_ATTRIBUTES =
            (string)ResourceAccess.ResourceLoader.mg2jjLshqFt(77630);

        public static readonly string EX_READ_ERROR = (string)ResourceAccess.ResourceLoader.mg2jjLshqFt(77710);

        public static readonly string EX_VALUE_CONVERSION_ERROR =
            (string)ResourceAccess.ResourceLoader.mg2jjLshqFt(77766);

		/// <summary>
		/// Leaves the reader on the first node that is not whitespace, so callers can check node
		/// type and name directly.
		/// </summary>
		public static void SkipWhitespaceNodes(this object reader)
		{
			while (((System.Xml.XmlReader)reader).NodeType == XmlNodeType.Whitespace)
			{
				((System.Xml.XmlReader)reader).Skip();
			}
			// A reader that has not started reports None; this moves it onto its first node.
			if (((System.Xml.XmlReader)reader).NodeType == XmlNodeType.None)
			{
				((System.Xml.XmlReader)reader).Skip();
			}
		}
	}
}
