using System;
using System.Collections.Generic;
using System.Linq;
using SM.LogManager.Lib.Logs.EventLogs;
using SM.IO;

namespace SM.LogManager.Lib.Dat
{
    /// <summary>
    /// Holds the monitored event logs from eventlogs.dat, one ComputerCfg per host: a 32-bit count, then each host and its logs.
    /// </summary>
    public class EventLogsDat : SM.Dat.BaseDat
    {
        protected static object synchObject = new object();
        protected static EventLogsDat instance = null;

        private static Dictionary<string, ComputerCfg> items = new Dictionary<string, ComputerCfg>();

        private static string FILE_TYPE = "80D1B9433653457BADD5BA421974D51C";

        public static byte VERSION_1 = 1;

        public static void Initialize(LegacyApplication legacyApplication)
        {
            lock (synchObject)
            {
                instance = new EventLogsDat(legacyApplication);
            }
        }

        private EventLogsDat(LegacyApplication legacyApplication)
            : base("eventlogs.dat", legacyApplication)
        {
        }

        public static EventLogsDat Instance
        {
            get { return instance; }
        }

        protected override byte Version
        {
            get { return VERSION_1; }
        }

        protected override string FileType
        {
            get { return FILE_TYPE; }
        }

        protected override void Synchronize()
        {
            lock (synchObject)
            {
                SerializeIn();
            }
        }

        public static bool IsNew
        {
            get { return instance._IsNew; }
        }

        /// <summary>
        /// The item stored under the key (exact match), or null.
        /// </summary>
        public static ComputerCfg Get(string key)
        {
            lock (synchObject)
            {
                ComputerCfg item;
                return items.TryGetValue(key, out item) ? item : null;
            }
        }

        public static List<ComputerCfg> Items
        {
            get
            {
                lock (synchObject)
                    return items.OrderBy(i => i.Key).Select(i => i.Value).ToList();
            }
        }

        protected override void SerializeIn()
        {
            try
            {
                BeginReadTransaction();

                if ((version > VERSION_1) || (version == 0))
                    throw new Exception("EventLogsDat: Invalid version");
                if (fileType != FILE_TYPE)
                    throw new Exception("EventLogsDat: Invalid file type");

                items.Clear();
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // The key comes before the item's body; a repeated key throws and ends the read.
                    string key = br.ReadString();
                    items.Add(key, new ComputerCfg(version, key, br));
                }
            }
            finally
            {
                ReleaseReadTransaction();
            }
        }
    }
}
