/*
 * Holds the FTP settings of a server monitor template (port, anonymous flag, user name, password,
 * initial directory) on top of the base template settings. An instance can be built with defaults,
 * copied from another instance, read from a binary stream, or filled from an FtpCfg object along
 * with schedule data and action mappings. Setters mark the instance dirty only when a value
 * changes. SerializeOut writes fields in the same order the stream constructor reads them, then
 * clears the new and dirty flags. The class also creates the editor control and the FtpMonitor,
 * and requires credentials unless login is anonymous.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SM.ISM.Lib.Monitors9;
using SM.ISM.Lib.Monitors9.Ftp;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Ftp;
using ServerManager.Lib.Templates.ServerMonitors;

namespace ServerManager.Lib.Templates.ServerMonitors.Ftp
{
    [Serializable]
    public class FtpTemplateCfg : BaseServerMonitorTemplateCfg
    {
        /// <summary>
        /// The only stream format version this class writes and accepts.
        /// </summary>
        private const byte VERSION_1 = 1;
        /// <summary>
        /// Standard FTP control port, applied by SetDefaultValues.
        /// </summary>
        private const ushort DEFAULT_PORT = 21;
        private ushort port;
        private bool anonymous;
        private string userName;
        private string password;
        private string initialDirectory;

        /// <summary>
        /// initialize a new instance
        /// </summary>
        /// <param name="templateCfg">reference to the wrapper (TemplateCfg) instance</param>
        public FtpTemplateCfg(TemplateCfg templateCfg) :
            base(templateCfg)
        {
            // SetDefaultValues assigns through the properties, which may already set isDirty; the
            // flags are then set unconditionally so a new template always counts as unsaved.
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }
        
        /// <summary>
        /// initialize a new instance
        /// </summary>
        /// <param name="templateCfg">reference to the wrapper (TemplateCfg) instance</param>
        public FtpTemplateCfg(TemplateCfg templateCfg, FtpTemplateCfg cfg) :
            base(templateCfg, cfg)
        {
            // Copies the FTP settings from the source through its public properties.
            port = cfg.Port;
            anonymous = cfg.Anonymous;
            userName = cfg.UserName;
            password = cfg.Password;
            initialDirectory = cfg.InitialDirectory;
        }

        /// <summary>
        /// initialize a new instance
        /// </summary>
        /// <param name="templateCfg">reference to the wrapper (TemplateCfg) instance</param>
        /// <param name="br">stream reader</param>
        public FtpTemplateCfg(TemplateCfg templateCfg, BinaryReader br) :
            base(templateCfg, br)
        {
            // The base constructor has already consumed the base fields, so the stream is now at
            // this class's version byte.
            byte version = br.ReadByte();

            // Only version 1 passes; a byte of 0, or 2, throws, so data in another format is
            // refused rather than misread.
            if (version > VERSION_1 || version == 0)
                throw new Exception("FtpCfg: Invalid version");

            port = br.ReadUInt16();
            anonymous = br.ReadBoolean();
            // User name and password are stored encrypted and decrypted here, matching the Encrypt
            // calls in SerializeOut; the initial directory is stored as plain text.
            userName = CryptographyHelper.Decrypt(br.ReadString());
            password = CryptographyHelper.Decrypt(br.ReadString());
            initialDirectory = br.ReadString();
        }

        /// <summary>
        /// initialize a new instance
        /// </summary>
        /// <param name="templateCfg">reference to the wrapper (TemplateCfg) instance</param>
        public FtpTemplateCfg(TemplateCfg templateCfg, FtpCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat,
            ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, 
            Dictionary<uint, ActionCfg> recoveryActionMappings)
            : base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, 
            recoveryActionMappings)
        {
            // Copies the FTP settings from the FtpCfg object; the base constructor takes care of
            // schedules and trigger and recovery action mappings.
            port = legacyCfg.Port;
            anonymous = legacyCfg.Anonymous;
            userName = legacyCfg.UserName;
            password = legacyCfg.Password;
            initialDirectory = legacyCfg.InitialDirectory;
        }

        /// <summary>
        /// Base defaults come first, then the FTP fields: port 21, non-anonymous login, and empty
        /// user name, password and directory.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            Port = DEFAULT_PORT;
            Anonymous = false;
            UserName = string.Empty;
            Password = string.Empty;
            InitialDirectory = string.Empty;
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Ftp; }
        }

        public override ITemplateDefinition Definition
        {
            // Returns a new definition object on each call; it carries only constant values.
            get { return new FtpDefinition(); }
        }

        public ushort Port
        {
            get { return port; }

            set
            {
                // Comparing before assigning keeps isDirty unchanged when the same value is set
                // again, e.g. writing 21 over 21.
                if (port != value)
                {
                    port = value;
                    isDirty = true;
                }
            }
        }

        public bool Anonymous
        {
            get { return anonymous; }

            set
            {
                if (anonymous != value)
                {
                    anonymous = value;
                    isDirty = true;
                }
            }
        }

        public string UserName
        {
            get { return userName; }

            set
            {
                // String != compares contents, so assigning an equal but distinct string does not
                // mark the instance dirty.
                if (userName != value)
                {
                    userName = value;
                    isDirty = true;
                }
            }
        }

        public string Password
        {
            get { return password; }

            set
            {
                if (password != value)
                {
                    password = value;
                    isDirty = true;
                }
            }
        }

        public string InitialDirectory
        {
            get { return initialDirectory; }

            set
            {
                if (initialDirectory != value)
                {
                    initialDirectory = value;
                    isDirty = true;
                }
            }
        }

        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new FtpTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime,
            IMonitorObserver observer)
        {
            // Passes the wrapper TemplateCfg held by the base class, not this instance, to the new
            // monitor.
            return new FtpMonitor(hostCfg, templateCfg, startDateTime, observer);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            // Base fields go first. This class's fields follow in the exact order the stream
            // constructor reads them: version byte, port as UInt16, anonymous flag, encrypted user
            // name, encrypted password, plain initial directory. Changing this order or any field
            // type breaks reading of saved data.
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(port);
            bw.Write(anonymous);
            bw.Write(CryptographyHelper.Encrypt(userName));
            bw.Write(CryptographyHelper.Encrypt(password));
            bw.Write(initialDirectory);

            // After a write the instance counts as saved, so both flags are cleared.
            isNew = false;
            isDirty = false;
        }

        public override void ValidateMonitor()
        {
            // With anonymous login no credentials are required. Otherwise a null or empty user
            // name fails first, then a null or empty password, each with a message meant for
            // display.
            if (!anonymous)
            {
                if (string.IsNullOrEmpty(userName))
                    throw new Exception("Please specify a username.");

                if (string.IsNullOrEmpty(password))
                    throw new Exception("Please specify a password.");
            }
        }

        public override bool Equals(object obj)
        {
            // Base settings are compared first; then the object must be an FtpTemplateCfg and all
            // five FTP fields must match.
            if (!base.Equals(obj))
                return false;

            FtpTemplateCfg cfg = obj as FtpTemplateCfg;
            if (cfg == null)
                return false;

            if (this.port != cfg.port)
                return false;

            if (this.anonymous != cfg.anonymous)
                return false;

            if (this.userName != cfg.userName)
                return false;

            if (this.password != cfg.password)
                return false;

            if (this.initialDirectory != cfg.initialDirectory)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Only the base hash is used, so configs that differ only in their FTP fields share a
            // hash code.
            return base.GetHashCode();
        }
    }
}
