/*
 * Holds a host's SNMP client settings: the v1/v2c communities and the SNMPv3 user, authentication
 * and privacy choices. It stores them in a versioned binary format. The SNMPv3 block (methods plus
 * encrypted user name and passphrases) is written and read only when the protocol version is V3.
 * Both community strings are stored as plain text whenever the entry is enabled. Setters mark the
 * object dirty only on real changes, and SerializeOut clears the flags. SnmpHelper reads Port,
 * Version, the communities, the passphrases and TimeoutTicks from this object to build its
 * requests.
 */
using System;
using System.IO;
using ServerManager.Lib.Cfgs;
using Lextm.SharpSnmpLib;
using ServerManager.Lib.Cryptography;

namespace ServerManager.Lib.Snmp
{
    [Serializable()]
    public class SnmpClientCfg : BaseCfg
    {
        public const ushort DEFAULT_PORT = 161;
        public const ushort DEFAULT_TIMEOUT = 15;
        public const string DEFAULT_COMMUNITY_GET = "public";
        public const string DEFAULT_COMMUNITY_SET = "private";

        private bool enabled;
        private ushort port;
        /// <summary>
        /// Timeout in seconds; TimeoutTicks scales it by 1000.
        /// </summary>
        private ushort timeout;
        private VersionCode versionCode;
        private AuthenticationMethods authenticationMethod;
        private string userName;
        private string authenticationPassphrase;
        private PrivacyMethods privacyMethod;
        private string privacyPassphrase;
        private string communityGet;
        private string communitySet;

        /// <summary>
        /// Only format 1 exists, so the reader rejects any other version byte.
        /// </summary>
        private const byte VERSION_1 = 1;

        #region Constructors

        public SnmpClientCfg()
        {
            SetDefaultValues();
            isNew = true;
            // Forced on so a brand-new object counts as unsaved even where it matches the
            // defaults.
            isDirty = true;
        }

        public SnmpClientCfg(SnmpClientCfg cfg)
            : base(cfg)
        {
            // Copies the fields directly, so the setters' dirty tracking does not run here.
            enabled = cfg.enabled;
            port = cfg.port;
            timeout = cfg.timeout;
            versionCode = cfg.versionCode;
            authenticationMethod = cfg.authenticationMethod;
            userName = cfg.userName;
            authenticationPassphrase = cfg.authenticationPassphrase;
            privacyMethod = cfg.privacyMethod;
            privacyPassphrase = cfg.privacyPassphrase;
            communityGet = cfg.communityGet;
            communitySet = cfg.communitySet;
        }

        public SnmpClientCfg(BinaryReader br)
        {
            byte version = br.ReadByte();
            if ((version == 0) || (version > VERSION_1)) { throw new Exception("SnmpClientCfg: Invalid version"); }

            enabled = br.ReadBoolean();
            if (enabled)
            {
                port = br.ReadUInt16();
                timeout = br.ReadUInt16();
                // The protocol version byte decides whether the SNMPv3 block follows. That block's
                // order (auth method, user, auth passphrase, privacy method, privacy passphrase)
                // must mirror SerializeOut.
                versionCode = (VersionCode)br.ReadByte();
                if (versionCode == VersionCode.V3)
                {
                    authenticationMethod = (AuthenticationMethods)br.ReadByte();
                    userName = CryptographyHelper.Decrypt(br.ReadString());
                    authenticationPassphrase = CryptographyHelper.Decrypt(br.ReadString());
                    privacyMethod = (PrivacyMethods)br.ReadByte();
                    privacyPassphrase = CryptographyHelper.Decrypt(br.ReadString());
                }
                // For an enabled v1/v2c entry the SNMPv3 fields are not read, so they keep the
                // values the fields start with rather than those from SetDefaultValues.
                communityGet = br.ReadString();
                communitySet = br.ReadString();
            }
            else
            {
                SetDefaultValues();
                // The setter calls above mark the object dirty, for example Port going from 0 to
                // 161, so the flag is cleared to leave a freshly read disabled entry unchanged.
                isDirty = false;
            }
        }

        private void SetDefaultValues()
        {
            Enabled = false;
            Port = DEFAULT_PORT;
            Timeout = DEFAULT_TIMEOUT;
            // New entries default to v2c with no authentication or privacy, so only the
            // communities matter until the version is changed.
            Version = VersionCode.V2;
            AuthenticationMethod = AuthenticationMethods.NONE;
            UserName = string.Empty;
            AuthenticationPassphrase = string.Empty;
            PrivacyMethod = PrivacyMethods.NONE;
            PrivacyPassphrase = string.Empty;
            CommunityGet = DEFAULT_COMMUNITY_GET;
            CommunitySet = DEFAULT_COMMUNITY_SET;
        }

        #endregion

        #region Public Properties

        public bool Enabled { get { return enabled; } set { if (enabled != value) { enabled = value; isDirty = true; } } }
        public ushort Port { get { return port; } set { if (port != value) { port = value; isDirty = true; } } }
        public ushort Timeout { get { return timeout; } set { if (timeout != value) { timeout = value; isDirty = true; } } }
        /// <summary>
        /// This is the timeout multiplied by 1000, and it is the value SnmpHelper passes to
        /// GetResponse. The default 15 gives 15000, and even 65535 gives 65535000, which still fits
        /// in an int.
        /// </summary>
        public int TimeoutTicks { get { return 1000 * timeout; } }
        public VersionCode Version { get { return versionCode; } set { if (versionCode != value) { versionCode = value; isDirty = true; } } }
        public AuthenticationMethods AuthenticationMethod { get { return authenticationMethod; } set { if (authenticationMethod != value) { authenticationMethod = value; isDirty = true; } } }
        public string UserName { get { return userName; } set { if (userName != value) { userName = value; isDirty = true; } } }
        public string AuthenticationPassphrase { get { return authenticationPassphrase; } set { if (authenticationPassphrase != value) { authenticationPassphrase = value; isDirty = true; } } }
        public PrivacyMethods PrivacyMethod { get { return privacyMethod; } set { if (privacyMethod != value) { privacyMethod = value; isDirty = true; } } }
        public string PrivacyPassphrase { get { return privacyPassphrase; } set { if (privacyPassphrase != value) { privacyPassphrase = value; isDirty = true; } } }
        public string CommunityGet { get { return communityGet; } set { if (communityGet != value) { communityGet = value; isDirty = true; } } }
        public string CommunitySet { get { return communitySet; } set { if (communitySet != value) { communitySet = value; isDirty = true; } } }

        #endregion

        #region SerializeOut Method - Serialize object

        public override void SerializeOut(BinaryWriter bw)
        {
            // Must stay in step with the reading constructor, which accepts only format 1.
            bw.Write(VERSION_1);

            bw.Write(enabled);
            if (enabled)
            {
                bw.Write(port);
                bw.Write(timeout);
                bw.Write((byte)versionCode);
                if (versionCode == VersionCode.V3)
                {
                    bw.Write((byte)authenticationMethod);
                    // Only the SNMPv3 user name and passphrases are encrypted; the communities
                    // below are written as plain text.
                    bw.Write(CryptographyHelper.Encrypt(userName));
                    bw.Write(CryptographyHelper.Encrypt(authenticationPassphrase));
                    bw.Write((byte)privacyMethod);
                    bw.Write(CryptographyHelper.Encrypt(privacyPassphrase));
                }
                bw.Write(communityGet);
                bw.Write(communitySet);
            }

            isNew = false;
            isDirty = false;
        }

        #endregion

        #region ValidateConfiguration Method - Validate configuration

        public override void ValidateConfiguration()
        {
            if (enabled)
            {
                // Port 0 is rejected and any other ushort passes.
                if (port == 0) { throw new Exception(Properties.Resources.STR_USHORT_1_FF_ERROR); }
                switch (versionCode)
                {
                    case VersionCode.V3:
                        // Passphrases are required only for MD5 or SHA1 authentication. With NONE,
                        // neither the privacy method nor its passphrase is checked.
                        switch (authenticationMethod)
                        {
                            case AuthenticationMethods.MD5:
                            case AuthenticationMethods.SHA1:
                                if (string.IsNullOrEmpty(authenticationPassphrase))
                                {
                                    throw new Exception("Please specify the authentication password.");
                                }

                                switch (privacyMethod)
                                {
                                    // DES or AES privacy needs its passphrase; any other privacy
                                    // method passes without one.
                                    case PrivacyMethods.DES:
                                    case PrivacyMethods.AES:
                                        if (string.IsNullOrEmpty(privacyPassphrase))
                                        {
                                            throw new Exception("Please specify the privacy password.");
                                        }
                                        break;
                                }
                                break;
                        }
                        break;
                }

                // Both communities are required for every protocol version, including V3, even
                // though the V3 paths in SnmpHelper do not send them.
                if (string.IsNullOrEmpty(communityGet))
                {
                    throw new Exception("Please specify the GET community.");
                }

                if (string.IsNullOrEmpty(communitySet))
                {
                    throw new Exception("Please specify the SET community.");
                }
            }
        }

        #endregion
    }
}
