/*
 * Checks that StringCipher round-trips both a non-empty and an empty string with the same
 * passphrase. It also checks that a different passphrase never gives back the plain text.
 */
using System.Security.Cryptography;
using DataTransfer;
using Xunit;

namespace FileToOracle.Tests
{
    public class StringCipherTests
    {
        [Theory]
        [InlineData("scott")]
        [InlineData("")]
        public void DecryptWithTheSamePassphraseGivesTheTextBack(string plainText)
        {
            string cipherText = StringCipher.Encrypt(plainText, "<session-passphrase>");
            // Even the empty string must encrypt to text different from itself.
            Assert.NotEqual(plainText, cipherText);
            Assert.Equal(plainText, StringCipher.Decrypt(cipherText, "<session-passphrase>"));
        }

        [Fact]
        public void DecryptWithAnotherPassphraseDoesNot()
        {
            string cipherText = StringCipher.Encrypt("tiger", "<session-passphrase>");
            string decrypted;
            // A wrong passphrase may make Decrypt throw CryptographicException or return other
            // text; the test accepts either.
            try
            {
                decrypted = StringCipher.Decrypt(cipherText, "another passphrase");
            }
            catch (CryptographicException)
            {
                decrypted = null;
            }
            Assert.NotEqual("tiger", decrypted);
        }
    }
}
