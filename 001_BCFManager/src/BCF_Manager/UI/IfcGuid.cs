using System;
using System.Text;

namespace BCF_Manager
{
    /// <summary>
    /// The 22-character compressed GUID of IFC files: the GUID's 128 bits, most significant first,
    /// written in base 64 with the IFC alphabet; the first character holds the top 2 bits.
    /// </summary>
    internal static class IfcGuid
    {
        private const string Base64Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";

        public static string ToIfcGuid(Guid guid)
        {
            // "N" gives the 32 hex digits in the written order of the GUID, most significant first.
            string hex = guid.ToString("N");
            var bytes = new int[16];
            for (int i = 0; i < 16; i++)
                bytes[i] = Convert.ToInt32(hex.Substring(2 * i, 2), 16);

            // The first byte gives 2 characters, then each 3 bytes (24 bits) give 4 characters.
            var result = new StringBuilder(22);
            Append(result, bytes[0], 2);
            for (int i = 1; i < 16; i += 3)
                Append(result, (bytes[i] << 16) | (bytes[i + 1] << 8) | bytes[i + 2], 4);
            return result.ToString();
        }

        private static void Append(StringBuilder result, int value, int digits)
        {
            for (int d = digits - 1; d >= 0; d--)
                result.Append(Base64Chars[(value >> (6 * d)) & 63]);
        }
    }
}
