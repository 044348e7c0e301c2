using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ServerManager.Lib.Cryptography
{
    /// <summary>
    /// Encrypts the user names and passwords kept in settings files (AES, Base64 text) and encrypts
    /// output files with a key the user gives (AES, key derived from the text with a random salt
    /// and IV stored at the start of the file).
    /// </summary>
    public static class CryptographyHelper
    {
        private const string ENCRYPTED_EXTENSION = ".cbx";
        private const int SALT_SIZE = 16;
        private const int ITERATIONS = 1000;
        private static readonly byte[] SettingsSalt = Encoding.ASCII.GetBytes("ServerManager.Lib.Cfgs");

        private static SymmetricAlgorithm CreateAlgorithm(string key, byte[] salt)
        {
            Rijndael alg = new RijndaelManaged();
            using (Rfc2898DeriveBytes db = new Rfc2898DeriveBytes(key, salt, ITERATIONS))
            {
                alg.Key = db.GetBytes(32);
                alg.IV = db.GetBytes(16);
            }
            return alg;
        }

        /// <summary>
        /// Null and empty text stay empty, so unset settings read back as empty.
        /// </summary>
        public static string Encrypt(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return String.Empty;
            }
            using (SymmetricAlgorithm alg = CreateAlgorithm(typeof(CryptographyHelper).FullName, SettingsSalt))
            using (ICryptoTransform t = alg.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(t.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string Decrypt(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return String.Empty;
            }
            using (SymmetricAlgorithm alg = CreateAlgorithm(typeof(CryptographyHelper).FullName, SettingsSalt))
            using (ICryptoTransform t = alg.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(t.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string GetEncryptedFileName(string fileName)
        {
            return fileName + ENCRYPTED_EXTENSION;
        }

        /// <summary>
        /// Writes the encrypted copy of fileName beside it and returns its name. The source file is
        /// left in place.
        /// </summary>
        public static string Encrypt(string fileName, string key)
        {
            string encryptedFileName = GetEncryptedFileName(fileName);
            byte[] salt = new byte[SALT_SIZE];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }
            using (SymmetricAlgorithm alg = CreateAlgorithm(key, salt))
            using (FileStream input = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (FileStream output = new FileStream(encryptedFileName, FileMode.Create, FileAccess.Write))
            {
                output.Write(salt, 0, salt.Length);
                using (CryptoStream cs = new CryptoStream(output, alg.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    input.CopyTo(cs);
                }
            }
            return encryptedFileName;
        }
    
        /// <summary>
        /// Writes the decrypted contents of a file made by Encrypt(fileName, key) into
        /// outputDirectory, under its name without the encrypted extension, and returns that name.
        /// A wrong key fails with the decryptor's error.
        /// </summary>
        public static string Decrypt(string encryptedFileName, string key, string outputDirectory)
        {
            string name = Path.GetFileName(encryptedFileName);
            if (name.EndsWith(ENCRYPTED_EXTENSION, StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(0, name.Length - ENCRYPTED_EXTENSION.Length);
            }
            string outputFileName = Path.Combine(outputDirectory, name);
            using (FileStream input = new FileStream(encryptedFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                byte[] salt = new byte[SALT_SIZE];
                if (input.Read(salt, 0, SALT_SIZE) != SALT_SIZE)
                {
                    throw new Exception(string.Format("'{0}' is not an encrypted file.", encryptedFileName));
                }
                using (SymmetricAlgorithm alg = CreateAlgorithm(key, salt))
                using (CryptoStream cs = new CryptoStream(input, alg.CreateDecryptor(), CryptoStreamMode.Read))
                using (FileStream output = new FileStream(outputFileName, FileMode.Create, FileAccess.Write))
                {
                    cs.CopyTo(output);
                }
            }
            return outputFileName;
        }
    }
}
