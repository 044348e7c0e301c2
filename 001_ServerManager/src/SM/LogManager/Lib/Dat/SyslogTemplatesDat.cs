/*
 * Loads syslog message templates from "syslogtemplates.dat" into a static dictionary keyed by
 * template name. Each record's name is read here, and LogTemplateCfg parses the rest using the
 * file version, so one reader handles all eight formats. Initialize creates the instance IsNew
 * reads. Synchronize reloads under synchObject, the lock Get and Items also take.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SM.LogManager.Lib.Logs.Syslogs.Templates;
using SM.IO;

namespace SM.LogManager.Lib.Dat
{
    public class SyslogTemplatesDat : SM.Dat.BaseDat
    {
        protected static object synchObject = new object();
        protected static SyslogTemplatesDat instance = null;

        /// <summary>
        /// Keys use the default string comparer, so lookups are case-sensitive.
        /// </summary>
        private static Dictionary<string, LogTemplateCfg> items = new Dictionary<string, LogTemplateCfg>();
     
        private static string FILE_TYPE = "AD504CCE14A24E3298BF0E74EE521C4E";

        public static byte VERSION_1 = 1;
        public static byte VERSION_2 = 2;
        public static byte VERSION_3 = 3;
        public static byte VERSION_4 = 4;
        public static byte VERSION_5 = 5;
        public static byte VERSION_6 = 6;
        public static byte VERSION_7 = 7;
        public static byte VERSION_8 = 8;

        public static void Initialize(LegacyApplication legacyApplication)
        {
            lock (synchObject)
            {
                instance = new SyslogTemplatesDat(legacyApplication);
            }
        }

        private SyslogTemplatesDat(LegacyApplication legacyApplication)
            : base("syslogtemplates.dat", legacyApplication)
        {

        }

        public static SyslogTemplatesDat Instance
        {
            get
            {
                return SyslogTemplatesDat.instance;
            }
        }

        protected override byte Version
        {
            get
            {
                // The version reported to the base class as current. Reads accept 1 through 8.
                return VERSION_8;
            }
        }

        protected override string FileType
        {
            get
            {
                return SyslogTemplatesDat.FILE_TYPE;
            }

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
            get
            {
                return instance._IsNew;
            }
        }

        public static LogTemplateCfg Get(string name)
        {
            lock (synchObject)
            {
                // Needs the exact, case-sensitive template name. Returns null when it is absent.
                if (items.ContainsKey(name))
                    return items[name];
                return null;
            }
        }

        public static List<LogTemplateCfg> Items
        {
            get
            {
                lock (synchObject)
                {
                    // Returns a new list sorted by template name, separate from the shared
                    // dictionary.
                    return (from i in items orderby i.Value.Name select i.Value).ToList<LogTemplateCfg>();
                }
            }
        }

        protected override void SerializeIn()
        {
            try
            {
                BeginReadTransaction();

                // Rejects 0 and anything above 8 before any record is read.
                if ((version > VERSION_8) || (version == 0))
                    throw new Exception("SyslogTemplatesDat: Invalid version");
                if (fileType != FILE_TYPE)
                    throw new Exception("SyslogTemplatesDat: Invalid file type");

                Int32 count;
                string name;
                LogTemplateCfg item;

                // Cleared first so a reload replaces the old templates.
                items.Clear();

                count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    name = br.ReadString();
                    // LogTemplateCfg gets the file version and the reader. It must consume exactly
                    // its record's bytes, or the next name is read from the wrong position.
                    item = new LogTemplateCfg(version, name, br);
                    // A repeated name makes Add throw, and the templates read so far stay in
                    // items.
                    items.Add(name, item);
                }
            }
            finally
            {
                ReleaseReadTransaction();
            }
        }
    }
}
