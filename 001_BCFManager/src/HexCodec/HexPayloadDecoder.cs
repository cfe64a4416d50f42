/*
 * Appends a checksum and a random seed character to a string, scrambles it with a key stream
 * derived from that seed, and reverses this to return the original only when the checksum still
 * matches. DecodePayload and ExtractVerifiedText are one pair: they scramble the low byte of each
 * UTF-16 character and return a string. EncodeToHex and DecodeHexText are a second pair: they
 * scramble UTF-8 bytes and return hex text. Each writer leaves the seed unscrambled in the last
 * position so the reader can rebuild the same key stream. Every checksum is taken by calling
 * Ub98aZnyyw, then G378maGHWx or Cfp813aMye, then cwO8N3QMJm on a new Hash64.
 */
using System;
using System.Text;

namespace HexCodec
{
    // кодирование строк с контрольной суммой
    internal partial class HexPayloadDecoder
    {
        public HexPayloadDecoder()
        {
            InitializeBootstrap();
            OXqgVMY1VjiX3CQ4atCY(this);
        }

        // кодирование строки с контрольной суммой в виде строки UTF-16
        public static string DecodePayload(object value)
        {
            string text = (string)value;
            // Next excludes its upper bound, so the seed is 32 to 126: a printable ASCII value
            // that fits in one byte.
            int seed = new Random().Next(32, 127);
            long key = seed;

            // Only the text before the suffix is hashed, which matches ExtractVerifiedText hashing
            // what is left after it strips the last seven characters.
            Hash64 hash = new Hash64();
            hash.Ub98aZnyyw();
            hash.G378maGHWx(GetUtf16Bytes(text), text.Length);
            ulong checksum = hash.cwO8N3QMJm();

            text = text + string.Format(GetResourceString(35222), checksum);
            text = text + GetResourceString(14014);

            byte[] source = GetUtf16Bytes(text);
            byte[] result = GetUtf16Bytes(text);
            // The seed overwrites the low byte of the last character, which comes from the second
            // appended resource string. The loop stops before that character, so the seed stays
            // readable.
            result[text.Length * 2 - 2] = (byte)seed;

            // Each step sets key = (key * 13 + 31) & 255, and only its low five bits are XORed in.
            // For seed 65, 65*13+31 = 876, & 255 = 108, & 31 = 12, so the first low byte is XORed
            // with 12. High bytes stay as in source.
            for (int i = 0; i < text.Length - 1; i++)
            {
                key *= 13L;
                key += 31L;
                key &= 255L;
                int current = source[i * 2];
                current ^= (int)(key & 31L);
                result[i * 2] = (byte)current;
            }

            return DecodeUtf16(result);
        }

        // раскодирование строки с проверкой контрольной суммы
        public static string ExtractVerifiedText(object value)
        {
            string text = (string)value;
            string result = "";
            bool verified = false;
            long key = 0L;

            try
            {
                byte[] bytes = GetUtf16Bytes(text);
                // An empty input indexes -2 here and throws, so the catch makes the method return
                // an empty string.
                key = bytes[text.Length * 2 - 2];

                // XOR is its own inverse, so running the same key stream from the stored seed
                // restores each low byte.
                for (int i = 0; i < text.Length - 1; i++)
                {
                    key *= 13L;
                    key += 31L;
                    key &= 255L;
                    int current = bytes[i * 2];
                    current ^= (int)(key & 31L);
                    bytes[i * 2] = (byte)current;
                }

                result = DecodeUtf16(bytes);
                // The tail is six hex checksum digits followed by the seed character. A short or
                // non-hex tail throws and is caught.
                ulong checksum = Convert.ToUInt32(result.Substring(result.Length - 7, 6), 16);
                result = result.Substring(0, result.Length - 7);

                Hash64 hash = new Hash64();
                hash.Ub98aZnyyw();
                hash.G378maGHWx(GetUtf16Bytes(result), result.Length);
                if (hash.cwO8N3QMJm() == checksum)
                {
                    verified = true;
                }
            }
            catch (Exception)
            {
                verified = false;
            }

            // A checksum mismatch and any exception both give an empty string, the same value an
            // empty original decodes to.
            return verified ? result : "";
        }

        // кодирование строки с контрольной суммой в шестнадцатеричный вид
        public static string EncodeToHex(object value)
        {
            string text = (string)value;
            int seed = new Random().Next(32, 127);
            long key = seed;

            // Non-ASCII characters take several UTF-8 bytes each, and the hash covers all of them.
            byte[] bytes = Encoding.UTF8.GetBytes(text);

            Hash64 hash = new Hash64();
            hash.Ub98aZnyyw();
            hash.Cfp813aMye(bytes, bytes.Length);
            ulong checksum = hash.cwO8N3QMJm();

            string checksumText = string.Format(GetResourceString(35222), checksum);
            byte[] checksumBytes = Encoding.UTF8.GetBytes(checksumText);

            // Seven bytes are added: checksum bytes at Length-7 to Length-2 and the seed at
            // Length-1.
            Array.Resize(ref bytes, bytes.Length + 7);
            for (int i = 0; i < 6; i++)
            {
                bytes[bytes.Length - 7 + i] = checksumBytes[i];
            }
            bytes[bytes.Length - 1] = (byte)seed;

            // Unlike the UTF-16 pair, every byte except the seed is scrambled.
            for (int i = 0; i < bytes.Length - 1; i++)
            {
                key *= 13L;
                key += 31L;
                key &= 255L;
                int current = bytes[i];
                current ^= (int)(key & 31L);
                bytes[i] = (byte)current;
            }

            return ToHexString(bytes);
        }

        // раскодирование шестнадцатеричной строки с проверкой контрольной суммы
        public static string DecodeHexText(object value)
        {
            string result = "";
            bool verified = false;
            long key = 0L;

            try
            {
                byte[] bytes = ParseHex(value);
                // An empty hex string gives an empty array and throws here, and ParseHex throws on
                // odd length. Both cases end in the catch.
                key = bytes[bytes.Length - 1];

                for (int i = 0; i < bytes.Length - 1; i++)
                {
                    key *= 13L;
                    key += 31L;
                    key &= 255L;
                    int current = bytes[i];
                    current ^= (int)(key & 31L);
                    bytes[i] = (byte)current;
                }

                // Hex digits and the seed are ASCII, so the last seven bytes become exactly seven
                // characters and the Substring calls line up with them.
                result = Encoding.UTF8.GetString(bytes);
                ulong checksum = Convert.ToUInt32(result.Substring(result.Length - 7, 6), 16);
                result = result.Substring(0, result.Length - 7);

                Hash64 hash = new Hash64();
                hash.Ub98aZnyyw();
                // Excluding the seven tail bytes matches EncodeToHex, which hashed the UTF-8 bytes
                // before resizing.
                hash.Cfp813aMye(bytes, bytes.Length - 7);
                if (hash.cwO8N3QMJm() == checksum)
                {
                    verified = true;
                }
            }
            catch (Exception)
            {
                verified = false;
            }

            return verified ? result : "";
        }

        // байты строки в кодировке UTF-16 (младший байт первым)
        internal static byte[] GetUtf16Bytes(object value)
        {
            string text = (string)value;
            // Each char becomes two bytes, low byte first: 'A' (0x0041) gives 0x41, 0x00.
            byte[] bytes = new byte[text.Length * 2];
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                bytes[i * 2] = (byte)(ch & 255);
                bytes[i * 2 + 1] = (byte)((ch & 65280) >> 8);
            }
            return bytes;
        }

        // строка из байтов UTF-16 (младший байт первым)
        internal static string DecodeUtf16(object value)
        {
            byte[] bytes = (byte[])value;
            // Integer division drops an odd trailing byte.
            char[] chars = new char[bytes.Length / 2];
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = (char)(bytes[i * 2] + (bytes[i * 2 + 1] << 8));
            }
            return new string(chars);
        }

        // разбор шестнадцатеричной строки в массив байтов
        internal static byte[] ParseHex(object value)
        {
            string text = (string)value;
            if (text.Length % 2 == 1)
            {
                throw new Exception(GetResourceString(35238));
            }

            byte[] bytes = new byte[text.Length >> 1];
            for (int i = 0; i < text.Length >> 1; i++)
            {
                // For "3F": 3 << 4 = 48, plus 15, gives 63.
                bytes[i] = (byte)((HexValue(text[i << 1]) << 4) + HexValue(text[(i << 1) + 1]));
            }
            return bytes;
        }

        // массив байтов в шестнадцатеричную строку
        internal static string ToHexString(object value)
        {
            byte[] bytes = (byte[])value;
            StringBuilder builder = new StringBuilder(bytes.Length);
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte goes through the resource format string, and ParseHex reads the result
                // back as two characters per byte.
                builder.AppendFormat(GetResourceString(35342), bytes[i]);
            }
            return builder.ToString();
        }

        // значение шестнадцатеричной цифры
        internal static int HexValue(char ch)
        {
            // Characters below ':' are digits and lose 48 ('0'). Others lose 55, so 'A' gives 10
            // and 'F' gives 15.
            return ch - (ch < ':' ? 48 : 55);
        }

        internal static string GetResourceString(int id)
        {
            // The lookup result is cast to string, so a non-string result throws
            // InvalidCastException.
            return (string)ResourceLookup.HxfKNndgIj(id);
        }

        internal static void InitializeBootstrap()
        {
            Bootstrap.Gy2l162zCEIvD();
        }
    }
}
