/*
 * Holds the SFTP connection settings of a host (enabled flag, port, user, password) and stores
 * them in a versioned binary format. Property setters raise isDirty only on a real change, and
 * SerializeOut clears isNew and isDirty, so an object that was just loaded or saved reads as
 * unchanged. The reader accepts format 1 or 2, but the writer always emits format 2, so an entry
 * read in format 1 is written back with its password encrypted. ValidateConfiguration checks the
 * fields only while the entry is enabled.
 */
using System;
using System.IO;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Cryptography;

namespace ServerManager.Lib.Sftp
{
    [Serializable()]
    public class SftpClientCfg : BaseCfg
    {
        public const ushort DEFAULT_PORT = 22;

        private bool enabled;
        private ushort port;
        private string user;
        private string pswd;

        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2; // password encrypted

        #region Constructors

        public SftpClientCfg()
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public SftpClientCfg(SftpClientCfg cfg)
            : base(cfg)
        {
            // Copies the fields directly and bypasses the setters, so this constructor does not
            // touch isDirty itself.
            enabled = cfg.enabled;
            port = cfg.port;
            user = cfg.user;
            pswd = cfg.pswd;
        }

        /// <summary>
        /// Format versions 1 and 2 are accepted; version 1 holds the password as plain text, version 2
        /// encrypted. Port, user and password are present only when the entry is enabled; a disabled
        /// entry takes the defaults and stays not dirty.
        /// </summary>
        public SftpClientCfg(BinaryReader br)
        {
            byte version = br.ReadByte();
            if ((version == 0) || (version > VERSION_2)) { throw new Exception("SftpClientCfg: Invalid version"); }

            enabled = br.ReadBoolean();
            if (enabled)
            {
                port = br.ReadUInt16();
                user = br.ReadString();
                pswd = version > VERSION_1 ? CryptographyHelper.Decrypt(br.ReadString()) : br.ReadString();
            }
            else
            {
                SetDefaultValues();
                // SetDefaultValues goes through the setters, and Port changing from 0 to 22 is
                // enough to set isDirty, so the flag is cleared again to leave a freshly read
                // disabled entry unchanged.
                isDirty = false;
            }
        }

        private void SetDefaultValues()
        {
            Enabled = false;
            Port = DEFAULT_PORT;
            User = string.Empty;
            Pswd = string.Empty;
        }

        #endregion

        #region Public Properties

        public bool Enabled { get { return enabled; } set { if (enabled != value) { enabled = value; isDirty = true; } } }
        public ushort Port { get { return port; } set { if (port != value) { port = value; isDirty = true; } } }
        public string User { get { return user; } set { if (user != value) { user = value; isDirty = true; } } }
        public string Pswd { get { return pswd; } set { if (pswd != value) { pswd = value; isDirty = true; } } }

        #endregion

        #region SerializeOut Method - Serialize object

        public override void SerializeOut(BinaryWriter bw)
        {
            // Always writes format 2, so the password below is stored encrypted. The reader's
            // field order must match this one: enabled first, then port, user and password only
            // when enabled.
            bw.Write(VERSION_2);

            bw.Write(enabled);
            if (enabled)
            {
                bw.Write(port);
                bw.WriteString(user);
                bw.Write(CryptographyHelper.Encrypt(pswd));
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
                // Port 0 is rejected and every other ushort value passes.
                if (port == 0) { throw new Exception(Properties.Resources.STR_USHORT_1_FF_ERROR); }
                if (string.IsNullOrEmpty(user)) { throw new Exception(Properties.Resources.STR_NO_SFTP_USERNAME); }
                if (string.IsNullOrEmpty(pswd)) { throw new Exception(Properties.Resources.STR_NO_SFTP_PASSWORD); }
            }
        }

        #endregion
    }
}
