using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// Per-user record of the client's own upkeep, kept in "maintenance.dat": when the check for a
    /// newer version last ran and is due next, and for each licence key when its upgrade reminder
    /// was last shown. Every member is static and reads one shared store, created on first use.
    /// </summary>
    public class MaintenanceDat : BaseDat
    {
        private const byte VERSION_1 = 1;

        private static readonly object instanceLock = new object();
        private static MaintenanceDat instance;

        private long lastTimeExecuted;
        private long nextTimeToExecute;
        private readonly Dictionary<string, long> upgradeNagScreenDisplayed = new Dictionary<string, long>();

        private MaintenanceDat() : base(null, "maintenance.dat", false) { }

        private static MaintenanceDat Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                        instance = new MaintenanceDat();
                    return instance;
                }
            }
        }

        protected override byte Version
        {
            get { return VERSION_1; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.MaintenanceDat; }
        }

        /// <summary>Ticks of the next time the update check is due; 0 (due now) before the first check.</summary>
        public static long NextTimeToExecute
        {
            get { return Instance.nextTimeToExecute; }
        }

        /// <summary>The time the update check last ran; DateTime.MinValue before the first check.</summary>
        public static DateTime LastTimeExecutedDT
        {
            get { return new DateTime(Instance.lastTimeExecuted); }
        }

        /// <summary>Records a check that ran at lastTicks and the time the next one is due, and saves.</summary>
        public static void SetTimeExecuted(long lastTicks, long nextTicks)
        {
            MaintenanceDat dat = Instance;
            lock (dat.synchObject)
            {
                dat.lastTimeExecuted = lastTicks;
                dat.nextTimeToExecute = nextTicks;
                dat.isDirty = true;
            }
            dat.Save();
        }

        /// <summary>When the upgrade reminder for the licence key was last shown, or null if never.</summary>
        public static DateTime? GetLastTimeUpgradeNagScreenDisplayed(string key)
        {
            MaintenanceDat dat = Instance;
            lock (dat.synchObject)
            {
                long ticks;
                if (key != null && dat.upgradeNagScreenDisplayed.TryGetValue(key, out ticks))
                    return new DateTime(ticks);
                return null;
            }
        }

        /// <summary>Records that the upgrade reminder for the licence key was shown now, and saves.</summary>
        public static void SetLastTimeUpgradeNagScreenDisplayed(string key)
        {
            if (key == null)
                return;
            MaintenanceDat dat = Instance;
            lock (dat.synchObject)
            {
                dat.upgradeNagScreenDisplayed[key] = DateTime.Now.Ticks;
                dat.isDirty = true;
            }
            dat.Save();
        }

        /// <summary>Forgets what is recorded for a licence key that has been removed, and saves.</summary>
        public static void RemoveLicense(string key)
        {
            if (key == null)
                return;
            MaintenanceDat dat = Instance;
            bool removed;
            lock (dat.synchObject)
            {
                removed = dat.upgradeNagScreenDisplayed.Remove(key);
                if (removed)
                    dat.isDirty = true;
            }
            if (removed)
                dat.Save();
        }

        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                lastTimeExecuted = br.ReadInt64();
                nextTimeToExecute = br.ReadInt64();
                upgradeNagScreenDisplayed.Clear();
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string key = br.ReadString();
                    upgradeNagScreenDisplayed[key] = br.ReadInt64();
                }
            }
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                bw.Write(lastTimeExecuted);
                bw.Write(nextTimeToExecute);
                bw.Write(upgradeNagScreenDisplayed.Count);
                foreach (KeyValuePair<string, long> pair in upgradeNagScreenDisplayed)
                {
                    bw.Write(pair.Key);
                    bw.Write(pair.Value);
                }
            }
        }
    }
}
