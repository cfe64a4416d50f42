/*
 * Reversibly scrambles short strings. A hex checksum from Checksum is appended, then each
 * character's low byte is XORed with a keystream derived from a random one-byte seed that travels
 * as the last character. Decrypt and DecryptHex rerun the same keystream, strip the seven trailing
 * characters, and return the text only when the recomputed checksum matches; otherwise they return
 * an empty string. Encrypt and Decrypt work on UTF-16 code units, while the Hex pair works on
 * UTF-8 bytes and uses an uppercase hex string.
 */
using System;
using System.Text;

namespace BCF_Manager
{
    class Encryption_Simple
    {
        public static string Encrypt(string sText)
        {
            long mDecryptKey = 0;

            // Next's upper bound is exclusive, so the seed is 32–126, a printable ASCII value.
            Int32 val = new System.Random().Next(32, 127);
            byte bKey = (byte)val;
            mDecryptKey = val; // Random value
            
            Checksum sum = new Checksum();
            sum.Clear();
            sum.Add(StringToBytes(sText), sText.Length);
            ulong crc = sum.Get();
            // Six hex digits plus the space appended next make the seven trailing characters that
            // Decrypt strips.
            string sCRC = String.Format("{0:X6}", crc);
            sText += sCRC;

            sText += " ";

            byte[] arr1 = StringToBytes(sText);
            byte[] arr2 = StringToBytes(sText);
            // The last character's low byte, the space's slot, is overwritten with the seed; its
            // high byte stays zero.
            arr2[(sText.Length * 2) - 2] = bKey;
            for (int i = 0; i < sText.Length - 1; i++)
            {
                // Keystream step key = (key*13+31) & 0xFF, of which the low five bits are XORed
                // in; for example, seed 65 gives 876 & 0xFF = 108, so the first low byte is XORed
                // with 12.
                mDecryptKey *= 13;
                mDecryptKey += 31;
                mDecryptKey &= 0x000000FF;

                // Only low bytes change; each UTF-16 unit's high byte is carried through unchanged
                // in arr2.
                int iSymb = arr1[(i * 2)];
                int iVal = (int)(mDecryptKey & 0x1F);
                iSymb = iSymb ^ iVal;

                arr2[(i * 2)] = (byte)iSymb;
            }

            return StringFromBytes(arr2);
        }

        public static string Decrypt(string sText)
        {
            bool bResult = false;

            string sCCC = "";

            long mDecryptKey = 0;

            try
            {
                byte[] arr1 = StringToBytes(sText);

                // The seed is read back from the last character, which the loop below leaves
                // untouched.
                mDecryptKey = (Int32)arr1[(sText.Length * 2) - 2];

                // XOR with the same keystream undoes Encrypt, because the sequence depends only on
                // the seed.
                for (int i = 0; i < sText.Length - 1; i++)
                {
                    mDecryptKey *= 13;
                    mDecryptKey += 31;
                    mDecryptKey &= 0x000000FF;

                    int iSymb = arr1[(i * 2)];
                    int iVal = (int)(mDecryptKey & 0x1F);
                    iSymb = iSymb ^ iVal;

                    arr1[(i * 2)] = (byte)iSymb;
                }

                sCCC = BCF_Manager.Encryption_Simple.StringFromBytes(arr1);

                // Six hex digits sit before the seed character; a non-hex digit or a too-short
                // string throws and ends in the empty result.
                ulong r = Convert.ToUInt32(sCCC.Substring(sCCC.Length - 7, 6), 16);
                sCCC = sCCC.Substring(0, sCCC.Length - 7);
                Checksum sum = new Checksum();
                sum.Clear();
                // The checksum is recomputed over the recovered text only, which matches what
                // Encrypt summed.
                sum.Add(BCF_Manager.Encryption_Simple.StringToBytes(sCCC), sCCC.Length);
                if (sum.Get() == r)
                {
                    bResult = true;
                }
            }
            catch (Exception)
            {
                bResult = false;
            }
            if (bResult)
            {
                return sCCC;
            }
            return "";
        }

        public static string EncryptHex(string sText)
        {
            long mDecryptKey = 0;

            Int32 val = new System.Random().Next(32, 127);
            byte bKey = (byte)val;
            mDecryptKey = val; // Random value

            // The checksum is taken over UTF-8 bytes with AddEx, since there is no two-byte layout
            // here.
            byte[] arrToEncrypt = System.Text.Encoding.UTF8.GetBytes(sText);
            Checksum sum = new Checksum();
            sum.Clear();
            sum.AddEx(arrToEncrypt, arrToEncrypt.Length);
            ulong crc = sum.Get();
            string sCRC = String.Format("{0:X6}", crc);
            byte[] crcBytes = System.Text.Encoding.UTF8.GetBytes(sCRC);
            sText += sCRC;

            sText += " ";

            // Seven bytes are appended: the checksum's six ASCII hex digits, then the seed as the
            // final byte.
            Array.Resize(ref arrToEncrypt, arrToEncrypt.Length + 7);

            arrToEncrypt[arrToEncrypt.Length - 7] = crcBytes[0];
            arrToEncrypt[arrToEncrypt.Length - 6] = crcBytes[1];
            arrToEncrypt[arrToEncrypt.Length - 5] = crcBytes[2];
            arrToEncrypt[arrToEncrypt.Length - 4] = crcBytes[3];
            arrToEncrypt[arrToEncrypt.Length - 3] = crcBytes[4];
            arrToEncrypt[arrToEncrypt.Length - 2] = crcBytes[5];
            arrToEncrypt[arrToEncrypt.Length - 1] = bKey;

            // Same keystream as Encrypt, but every byte except the seed is XORed, not only low
            // bytes.
            for (int i = 0; i < arrToEncrypt.Length - 1; i++)
            {
                mDecryptKey *= 13;
                mDecryptKey += 31;
                mDecryptKey &= 0x000000FF;

                int iSymb = arrToEncrypt[(i)];
                int iVal = (int)(mDecryptKey & 0x1F);
                iSymb = iSymb ^ iVal;

                arrToEncrypt[(i)] = (byte)iSymb;
            }

            // Each byte becomes two uppercase hex digits, so the output is twice the array length.
            return ByteArrayToHex(arrToEncrypt);
        }

        public static string DecryptHex(string sText)
        {
            bool bResult = false;

            string sCCC = "";

            long mDecryptKey = 0;

            try
            {
                byte[] arrDecrypt = HexToByteArray(sText);

                // The last byte is the seed; an odd-length or empty hex string throws inside the
                // try and yields the empty result.
                mDecryptKey = (Int32)arrDecrypt[arrDecrypt.Length - 1];

                for (int i = 0; i < arrDecrypt.Length - 1; i++)
                {
                    mDecryptKey *= 13;
                    mDecryptKey += 31;
                    mDecryptKey &= 0x000000FF;

                    int iSymb = arrDecrypt[(i)];
                    int iVal = (int)(mDecryptKey & 0x1F);
                    iSymb = iSymb ^ iVal;

                    arrDecrypt[(i)] = (byte)iSymb;
                }
                
                // The trailing seven bytes are ASCII (hex digits and a seed of 32–126), so they
                // decode to exactly the last seven characters.
                sCCC = System.Text.Encoding.UTF8.GetString(arrDecrypt);

                ulong r = Convert.ToUInt32(sCCC.Substring(sCCC.Length - 7, 6), 16);
                sCCC = sCCC.Substring(0, sCCC.Length - 7);
                Checksum sum = new Checksum();
                sum.Clear();
                // The sum is recomputed over the raw decrypted bytes minus the seven trailer
                // bytes, just as EncryptHex summed them before appending.
                sum.AddEx(arrDecrypt, arrDecrypt.Length - 7);
                if (sum.Get() == r)
                {
                    bResult = true;
                }
            }
            catch (Exception)
            {
                bResult = false;
            }
            if (bResult)
            {
                return sCCC;
            }
            return "";
        }


        /// <summary>
        /// Little-endian UTF-16: 'A' (0x0041) becomes bytes 0x41, 0x00, so the array is twice the
        /// string length.
        /// </summary>
        private static byte[] StringToBytes(string str)
        {
            byte[] arr = new byte[str.Length * 2];

            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                arr[i * 2] = (byte)(ch & 0xFF);
                arr[i * 2 + 1] = (byte)((ch & 0xFF00) >> 8);
            }

            return arr;
        }

        /// <summary>
        /// Inverse of StringToBytes; an odd trailing byte is dropped by the integer division.
        /// </summary>
        private static string StringFromBytes(byte[] arr)
        {
            char[] ch = new char[arr.Length / 2];
            for (int i = 0; i < ch.Length; i++)
            {
                ch[i] = (char)(arr[i * 2] + (arr[i * 2 + 1] << 8));
            }

            return new string(ch);
        }

        private static byte[] HexToByteArray(String hex)
        {
            if (hex.Length % 2 == 1)
                throw new Exception("The binary key cannot have an odd number of digits");

            byte[] arr = new byte[hex.Length >> 1];

            for (int i = 0; i < hex.Length >> 1; ++i)
            {
                // The high nibble comes from the even-index digit and the low nibble from the next
                // one: "4F" gives 4*16+15 = 79.
                arr[i] = (byte)((GetHexVal(hex[i << 1]) << 4) + (GetHexVal(hex[(i << 1) + 1])));
            }

            return arr;
        }

        private static String ByteArrayToHex(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length);
            foreach (byte b in ba)
                hex.AppendFormat("{0:X2}", b);
            return hex.ToString();
        }

        private static int GetHexVal(char hex)
        {
            int val = (int)hex;
            // Digits '0'–'9' (below 58) subtract 48 and letters subtract 55, mapping uppercase
            // 'A'–'F' to 10–15 as ByteArrayToHex writes them.
            return val - (val < 58 ? 48 : 55);
        }
    }
}
