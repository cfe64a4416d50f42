/*
 * Checks that Encrypt hides the text and Decrypt restores it, that flipping the low bit of the
 * first stored character makes Decrypt return an empty string, and that the hex form round-trips
 * non-ASCII text.
 */
using BCF_Manager;
using Xunit;

namespace BCFManager.Tests
{
    // The proxy password is kept in the settings through Encryption_Simple (Globals.ReadSettings, SaveSettings).
    public class EncryptionTests
    {
        [Fact]
        public void ProxyPasswordSurvivesTheRoundTripAndATamperedOneIsRefused()
        {
            string stored = Encryption_Simple.Encrypt("p@ss word");
            Assert.NotEqual("p@ss word", stored);
            Assert.Equal("p@ss word", Encryption_Simple.Decrypt(stored));

            char[] chars = stored.ToCharArray();
            chars[0] = (char)(chars[0] ^ 0x01);
            Assert.Equal("", Encryption_Simple.Decrypt(new string(chars)));
        }

        [Fact]
        public void HexFormRoundTripsUnicodeText()
        {
            string stored = Encryption_Simple.EncryptHex("Grüße");
            Assert.Equal("Grüße", Encryption_Simple.DecryptHex(stored));
        }
    }
}
