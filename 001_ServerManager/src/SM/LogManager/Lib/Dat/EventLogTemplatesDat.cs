using System;
using System.Collections.Generic;
using System.Linq;
using SM.LogManager.Lib.Logs.EventLogs.Templates;
using SM.IO;

namespace SM.LogManager.Lib.Dat
{
    /// <summary>
    /// Holds the event log templates from eventlogtemplates.dat, keyed by name: a 32-bit count, then each name and its logs.
    /// </summary>
    public class EventLogTemplatesDat : SM.Dat.BaseDat
    {
        protected static object synchObject = new object();
        protected static EventLogTemplatesDat instance = null;

        private static Dictionary<string, ComputerTemplateCfg> items = new Dictionary<string, ComputerTemplateCfg>();

        private static string FILE_TYPE = "0C20F4412A7547DE8E244B3FEF158A78";

        public static byte VERSION_1 = 1;

        public static void Initialize(LegacyApplication legacyApplication)
        {
            lock (synchObject)
            {
                instance = new EventLogTemplatesDat(legacyApplication);
            }
        }

        private EventLogTemplatesDat(LegacyApplication legacyApplication)
            : base("eventlogtemplates.dat", legacyApplication)
        {
        }

        public static EventLogTemplatesDat Instance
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
        public static ComputerTemplateCfg Get(string key)
        {
            lock (synchObject)
            {
                ComputerTemplateCfg item;
                return items.TryGetValue(key, out item) ? item : null;
            }
        }

        public static List<ComputerTemplateCfg> Items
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
                    throw new Exception("EventLogTemplatesDat: Invalid version");
                if (fileType != FILE_TYPE)
                    throw new Exception("EventLogTemplatesDat: Invalid file type");

                items.Clear();
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // The key comes before the item's body; a repeated key throws and ends the read.
                    string key = br.ReadString();
                    items.Add(key, new ComputerTemplateCfg(version, key, br));
                }
            }
            finally
            {
                ReleaseReadTransaction();
            }
        }
    }
}
