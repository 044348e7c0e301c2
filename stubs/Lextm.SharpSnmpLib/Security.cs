// Stand-in for Lextm.SharpSnmpLib.Security, which no package registry serves here: the SNMPv3
// user-based security model of RFC 3414 (MD5/SHA1 keys and HMAC-96, DES-CBC privacy) and AES-CFB
// privacy of RFC 3826, written
// from the callers' needs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Lextm.SharpSnmpLib.Security
{
    /// <summary>The msgFlags bits of an SNMPv3 message.</summary>
    [Flags]
    public enum Levels
    {
        None = 0,
        Authentication = 1,
        Privacy = 2,
        Reportable = 4
    }

    public interface IAuthenticationProvider
    {
        /// <summary>The key localized to an engine (RFC 3414 2.6).</summary>
        byte[] PasswordToKey(byte[] password, byte[] engineId);

        /// <summary>The 12-byte authentication parameters of a whole message, or none.</summary>
        byte[] ComputeHash(byte[] message, byte[] engineId);

        bool Authenticates { get; }
    }

    /// <summary>No authentication.</summary>
    public sealed class DefaultAuthenticationProvider : IAuthenticationProvider
    {
        public static readonly DefaultAuthenticationProvider Instance = new DefaultAuthenticationProvider();

        private DefaultAuthenticationProvider()
        {
        }

        public bool Authenticates { get { return false; } }
        public byte[] PasswordToKey(byte[] password, byte[] engineId) { return new byte[0]; }
        public byte[] ComputeHash(byte[] message, byte[] engineId) { return new byte[0]; }
    }

    /// <summary>HMAC-96 authentication with a hash algorithm (RFC 3414 6 and 7).</summary>
    public abstract class HashAuthenticationProvider : IAuthenticationProvider
    {
        private readonly byte[] phrase;
        private readonly Dictionary<string, byte[]> keys = new Dictionary<string, byte[]>();

        protected HashAuthenticationProvider(OctetString phrase)
        {
            this.phrase = phrase.GetRaw();
        }

        protected abstract HashAlgorithm CreateHash();
        protected abstract HMAC CreateHmac(byte[] key);

        public bool Authenticates { get { return true; } }

        public byte[] PasswordToKey(byte[] password, byte[] engineId)
        {
            if (password.Length == 0)
                throw new ArgumentException("An empty pass phrase cannot give a key");
            byte[] ku;
            using (HashAlgorithm h = CreateHash())
            {
                byte[] block = new byte[64];
                int index = 0;
                for (int count = 0; count < 1048576; count += 64)
                {
                    for (int i = 0; i < 64; i++)
                        block[i] = password[index++ % password.Length];
                    h.TransformBlock(block, 0, 64, null, 0);
                }
                h.TransformFinalBlock(new byte[0], 0, 0);
                ku = h.Hash;
            }
            using (HashAlgorithm h = CreateHash())
                return h.ComputeHash(ku.Concat(engineId).Concat(ku).ToArray());
        }

        public byte[] ComputeHash(byte[] message, byte[] engineId)
        {
            string id = Convert.ToBase64String(engineId);
            byte[] key;
            lock (keys)
            {
                if (!keys.TryGetValue(id, out key))
                    keys[id] = key = PasswordToKey(phrase, engineId);
            }
            using (HMAC hmac = CreateHmac(key))
                return hmac.ComputeHash(message).Take(12).ToArray();
        }
    }

    public sealed class MD5AuthenticationProvider : HashAuthenticationProvider
    {
        public MD5AuthenticationProvider(OctetString phrase) : base(phrase) { }
        protected override HashAlgorithm CreateHash() { return MD5.Create(); }
        protected override HMAC CreateHmac(byte[] key) { return new HMACMD5(key); }
    }

    public sealed class SHA1AuthenticationProvider : HashAuthenticationProvider
    {
        public SHA1AuthenticationProvider(OctetString phrase) : base(phrase) { }
        protected override HashAlgorithm CreateHash() { return SHA1.Create(); }
        protected override HMAC CreateHmac(byte[] key) { return new HMACSHA1(key); }
    }

    public interface IPrivacyProvider
    {
        IAuthenticationProvider AuthenticationProvider { get; }

        bool Encrypts { get; }

        /// <summary>Encrypts the scoped PDU; privacyParameters gets the salt to send.</summary>
        byte[] Encrypt(byte[] scopedPdu, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters);

        byte[] Decrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters);
    }

    /// <summary>No privacy: the scoped PDU goes in clear text.</summary>
    public sealed class DefaultPrivacyProvider : IPrivacyProvider
    {
        /// <summary>Neither authentication nor privacy.</summary>
        public static readonly IPrivacyProvider DefaultPair = new DefaultPrivacyProvider(DefaultAuthenticationProvider.Instance);

        public DefaultPrivacyProvider(IAuthenticationProvider auth)
        {
            AuthenticationProvider = auth;
        }

        public IAuthenticationProvider AuthenticationProvider { get; private set; }
        public bool Encrypts { get { return false; } }

        public byte[] Encrypt(byte[] scopedPdu, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters)
        {
            privacyParameters = new byte[0];
            return scopedPdu;
        }

        public byte[] Decrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters) { return data; }
    }

    /// <summary>CBC-DES privacy (RFC 3414 8).</summary>
    public sealed class DESPrivacyProvider : IPrivacyProvider
    {
        private static int salt = new Random().Next();
        private readonly byte[] phrase;

        public DESPrivacyProvider(OctetString phrase, IAuthenticationProvider auth)
        {
            this.phrase = phrase.GetRaw();
            AuthenticationProvider = auth;
        }

        public IAuthenticationProvider AuthenticationProvider { get; private set; }
        public bool Encrypts { get { return true; } }

        private DES Create(byte[] engineId, byte[] saltBytes)
        {
            byte[] key = AuthenticationProvider.PasswordToKey(phrase, engineId);
            DES des = DES.Create();
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.None;
            des.Key = key.Take(8).ToArray();
            des.IV = key.Skip(8).Take(8).Select((b, i) => (byte)(b ^ saltBytes[i])).ToArray();
            return des;
        }

        public byte[] Encrypt(byte[] scopedPdu, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters)
        {
            int n = System.Threading.Interlocked.Increment(ref salt);
            privacyParameters = new[] { (byte)(engineBoots >> 24), (byte)(engineBoots >> 16), (byte)(engineBoots >> 8), (byte)engineBoots,
                (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n };
            byte[] padded = new byte[(scopedPdu.Length + 7) / 8 * 8];
            Buffer.BlockCopy(scopedPdu, 0, padded, 0, scopedPdu.Length);
            using (DES des = Create(engineId, privacyParameters))
            using (ICryptoTransform t = des.CreateEncryptor())
                return t.TransformFinalBlock(padded, 0, padded.Length);
        }

        public byte[] Decrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters)
        {
            if (privacyParameters.Length != 8 || data.Length % 8 != 0)
                throw new SnmpException("Bad DES privacy parameters");
            using (DES des = Create(engineId, privacyParameters))
            using (ICryptoTransform t = des.CreateDecryptor())
                return t.TransformFinalBlock(data, 0, data.Length);
        }
    }

    /// <summary>CFB-AES-128 privacy (RFC 3826): the key is the first 16 bytes of the localized key,
    /// the IV is engineBoots, engineTime and the 8-byte salt.</summary>
    public sealed class AESPrivacyProvider : IPrivacyProvider
    {
        private static long salt = new Random().Next();
        private readonly byte[] phrase;

        public AESPrivacyProvider(OctetString phrase, IAuthenticationProvider auth)
        {
            this.phrase = phrase.GetRaw();
            AuthenticationProvider = auth;
        }

        public IAuthenticationProvider AuthenticationProvider { get; private set; }
        public bool Encrypts { get { return true; } }

        private byte[] Cfb(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] saltBytes, bool encrypt)
        {
            byte[] iv = BitConverter.GetBytes(engineBoots).Reverse().Concat(BitConverter.GetBytes(engineTime).Reverse()).Concat(saltBytes).ToArray();
            byte[] result = new byte[data.Length];
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = AuthenticationProvider.PasswordToKey(phrase, engineId).Take(16).ToArray();
                using (ICryptoTransform t = aes.CreateEncryptor())
                    for (int i = 0; i < data.Length; i += 16)
                    {
                        byte[] stream = t.TransformFinalBlock(iv, 0, 16);
                        for (int j = i; j < Math.Min(i + 16, data.Length); j++)
                            result[j] = (byte)(data[j] ^ stream[j - i]);
                        Buffer.BlockCopy(encrypt ? result : data, i, iv, 0, Math.Min(16, data.Length - i));
                    }
            }
            return result;
        }

        public byte[] Encrypt(byte[] scopedPdu, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters)
        {
            privacyParameters = BitConverter.GetBytes(System.Threading.Interlocked.Increment(ref salt)).Reverse().ToArray();
            return Cfb(scopedPdu, engineId, engineBoots, engineTime, privacyParameters, true);
        }

        public byte[] Decrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters)
        {
            if (privacyParameters.Length != 8)
                throw new SnmpException("Bad AES privacy parameters");
            return Cfb(data, engineId, engineBoots, engineTime, privacyParameters, false);
        }
    }

    /// <summary>The SNMPv3 users an engine knows, by user name.</summary>
    public sealed class UserRegistry
    {
        private readonly Dictionary<OctetString, IPrivacyProvider> users = new Dictionary<OctetString, IPrivacyProvider>();

        public void Add(OctetString userName, IPrivacyProvider privacy)
        {
            lock (users)
                users[userName] = privacy;
        }

        public IPrivacyProvider Find(OctetString userName)
        {
            IPrivacyProvider p;
            lock (users)
                return users.TryGetValue(userName, out p) ? p : null;
        }
    }
}
