using System;
using System.IO;
using ServerManager.Lib.Cryptography;
using Xunit;

namespace ServerManager.Tests.Client
{
    /// <summary>
    /// Job 47: a file encrypted with a key (backup, consolidation, save-as) is extracted by the
    /// client with the same key; the client opens it by its .cbx extension.
    /// </summary>
    public class EncryptedFileTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sm-cbx-" + Guid.NewGuid().ToString("N"));

        public EncryptedFileTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "out"));
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Decrypt_WithTheKey_RestoresTheFileUnderItsOwnName_OtherKeyFails()
        {
            string source = Path.Combine(dir, "app.log");
            File.WriteAllText(source, "line 1\r\nline 2\r\n");

            string encrypted = CryptographyHelper.Encrypt(source, "s3cret");
            Assert.EndsWith(".cbx", encrypted);

            string extracted = CryptographyHelper.Decrypt(encrypted, "s3cret", Path.Combine(dir, "out"));
            Assert.Equal(Path.Combine(dir, "out", "app.log"), extracted);
            Assert.Equal("line 1\r\nline 2\r\n", File.ReadAllText(extracted));

            // Another key never yields the contents (almost always the padding check throws).
            try
            {
                string other = CryptographyHelper.Decrypt(encrypted, "wrong", Path.Combine(dir, "out"));
                Assert.NotEqual("line 1\r\nline 2\r\n", File.ReadAllText(other));
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
            }
        }
    }
}
