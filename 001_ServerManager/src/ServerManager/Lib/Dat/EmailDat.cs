/*
 * Persists email settings in email.dat: a primary client configuration, an optional backup
 * configuration, an admin address, and a map from key to the last time an upgrade nag was emailed.
 * Writing always produces the version 4 layout. Reading skips any field whose version is newer
 * than the data being read. Serialization and the dirty check hold synchObject, and the two
 * nag-map mutators save straight away instead of waiting for a later Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Email;
using ServerManager.Lib.Ipc.Client;

namespace ServerManager.Lib.Dat
{
    public class EmailDat : BaseDat
    {
        #region Fields

        /// <summary>
        /// Starts as a new config so Cfg is non-null before any load; SerializeIn replaces it.
        /// </summary>
        private EmailClientCfg cfg = new EmailClientCfg();
        /// <summary>
        /// Null means there is no backup; the presence flag written before it in the stream mirrors
        /// this.
        /// </summary>
        private EmailClientCfg backupCfg;
        private String adminEmail = null;
        /// <summary>
        /// Maps a key to the local time of its last nag; stored as ticks only, so loaded values
        /// come back with DateTimeKind.Unspecified.
        /// </summary>
        private Dictionary<string, DateTime> lastUpgradeNags = new Dictionary<string, DateTime>();

        #endregion

        #region Versions

        public const byte VERSION_1 = 0x01;
        public const byte VERSION_2 = 0x02;
        public const byte VERSION_3 = 0x03;
        public const byte VERSION_4 = 0x04;

        #endregion

        #region Constructors

		public EmailDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats)
		{
		}
		
		public EmailDat(Dats dats) : base(dats, "email.dat")
		{
		}

        /// <summary>
        /// Builds new EmailClientCfg objects from the source's and copies the nag entries into this
        /// instance's own dictionary, so adding or removing keys on one dat leaves the other's map
        /// unchanged.
        /// </summary>
        public EmailDat(EmailDat dat) : base (dat.ipcClient, dat.dats)
        {
            this.cfg = new EmailClientCfg(dat.Cfg);
            if (dat.BackupCfg != null) this.backupCfg = new EmailClientCfg(dat.BackupCfg);
            this.adminEmail = dat.AdminEmail;
            foreach (KeyValuePair<string, DateTime> pair in dat.LastUpgradeNags)
            {
                this.lastUpgradeNags.Add(pair.Key, pair.Value);
            }
        }

		#endregion

		#region Properties

        protected override byte Version
        {
            get { return VERSION_4; }
        }

		public override DatFileTypes FileType
		{
			get { return DatFileTypes.EmailDat; }
		}

        /// <summary>
        /// Dirty if the dat's own flag or either configuration reports dirty; a null backup counts
        /// as clean.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                lock (synchObject)
                {
                    if (isDirty) return true;
                    
                    if (cfg.IsDirty) return true;
                    
                    if (backupCfg != null) return backupCfg.IsDirty;
                    
                    return false;
                }
            }
        }

        public EmailClientCfg Cfg
        {
            get { return cfg; }
            // Any assignment marks dirty, even the same instance again.
            set
            {
                cfg = value;
                isDirty = true;
            }
        }

        public EmailClientCfg BackupCfg
        {
            get { return backupCfg; }
            set
            {
                backupCfg = value;
                isDirty = true;
            }
        }

        public String AdminEmail
        {
            get { return adminEmail; }
            // String.Compare treats two nulls as equal, so setting null over null leaves the flag
            // alone; the comparison is case-sensitive, so a case-only change does mark dirty.
            set
            {
                if (String.Compare(adminEmail, value) != 0)
                {
                    adminEmail = value;
                    isDirty = true;
                }
            }
        }


        /// <summary>
        /// Returns the live dictionary; edits made through it do not set the dirty flag.
        /// </summary>
        public Dictionary<string, DateTime> LastUpgradeNags
        {
            get
            {
                return lastUpgradeNags;
            }
        }

        #endregion

        /// <summary>
        /// Overwrites any earlier time for the key with DateTime.Now and saves at once.
        /// </summary>
        public void SetLastTimeUpgradeNagEmailed(string key)
        {
            if (lastUpgradeNags.ContainsKey(key))
            {
                lastUpgradeNags[key] = DateTime.Now;
            }
            else
            {
                lastUpgradeNags.Add(key, DateTime.Now);
            }

            isDirty = true;
            Save();
        }

        /// <summary>
        /// An unknown key is a no-op and triggers no save.
        /// </summary>
        public void RemoveLicense(string key)
        {
            if (lastUpgradeNags.ContainsKey(key))
            {
                lastUpgradeNags.Remove(key);

                isDirty = true;
                Save();
            }
        }

        public DateTime? GetLastTimeUpgradeNagEmailed(string key)
        {
            if (lastUpgradeNags.ContainsKey(key))
            {
                return lastUpgradeNags[key];
            }

            return null;
        }

        #region Serialization

        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                cfg = new EmailClientCfg(version, br);
                // A boolean precedes the optional backup; false leaves backupCfg null.
                if (br.ReadBoolean())
                    backupCfg = new EmailClientCfg(version, br);
                else
                    backupCfg = null;
                // The admin email is read only for version 3 and up, the nag table only for
                // version 4; for older data these fields keep their current values.
                if (version > VERSION_2)
                {
                    adminEmail = br.ReadString();
                }
                if (version > VERSION_3)
                {
                    int count = br.ReadInt32();
                    for (int i = 0; i < count; ++i)
                    {
                        String key = br.ReadString();
                        // Each entry is a key string followed by Int64 ticks.
                        DateTime time = new DateTime(br.ReadInt64());
                        lastUpgradeNags.Add(key, time);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the version 4 layout in exactly the order SerializeIn reads it: cfg, backup flag,
        /// optional backup, admin email, count, then key/ticks pairs.
        /// </summary>
        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                cfg.SerializeOut(bw);
                bw.Write((backupCfg != null));
                if (backupCfg != null) backupCfg.SerializeOut(bw);
                bw.WriteString(adminEmail);
                bw.Write(lastUpgradeNags.Count);
                foreach (KeyValuePair<string, DateTime> pair in lastUpgradeNags)
                {
                    bw.WriteString(pair.Key);
                    bw.Write(pair.Value.Ticks);
                }
            }
        }

        #endregion
    }
}
