/*
 * Loads per-host syslog configurations from "syslogs.dat" into a static dictionary keyed by host
 * string. Initialize creates the instance IsNew reads. Synchronize reloads under synchObject,
 * which Items also takes. Each record begins with its host; LogCfg parses the rest using the file
 * version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SM.LogManager.Lib.Logs.Syslogs;
using SM.IO;

namespace SM.LogManager.Lib.Dat
{
    public class SyslogsDat : SM.Dat.BaseDat
    {
        protected static object synchObject = new object();
        protected static SyslogsDat instance = null;

        private static Dictionary<string, LogCfg> items = new Dictionary<string, LogCfg>();
     
        private static string FILE_TYPE = "C4CC0D0BB29E44278B91870B22D7CFD0";

        /// <summary>
        /// Versions 3 and 7 have no constants, but the range check in SerializeIn still accepts
        /// them.
        /// </summary>
        public static byte VERSION_1 = 1;
        public static byte VERSION_2 = 2;
        public static byte VERSION_4 = 4;
        public static byte VERSION_5 = 5;
        public static byte VERSION_6 = 6;
        public static byte VERSION_8 = 8;

        public static void Initialize(LegacyApplication legacyApplication)
        {
            lock (synchObject)
            {
                instance = new SyslogsDat(legacyApplication);
            }
        }

        private SyslogsDat(LegacyApplication legacyApplication)
            : base("syslogs.dat", legacyApplication)
        {

        }

        public static SyslogsDat Instance
        {
            get
            {
                return SyslogsDat.instance;
            }
        }

        protected override byte Version
        {
            get
            {
                // The version reported to the base class as current. Reads accept 1 through 8.
                return SyslogsDat.VERSION_8;
            }
        }

        protected override string FileType
        {
            get
            {
                return SyslogsDat.FILE_TYPE;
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

        public static List<LogCfg> Items
        {
            get
            {
                lock (synchObject)
                {
                    // Returns a new list sorted by host, separate from the shared dictionary.
                    return (from i in items orderby i.Value.Host select i.Value).ToList<LogCfg>();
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
                    throw new Exception("SyslogsDat: Invalid version");
                if (fileType != FILE_TYPE)
                    throw new Exception("SyslogsDat: Invalid file type");

                Int32 count;
                String host;
                LogCfg item;

                // Cleared first so a reload replaces the old entries.
                items.Clear();

                count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    host = br.ReadString();
                    // LogCfg must consume exactly its record's bytes so that the next host string
                    // is read from the right position.
                    item = new LogCfg(version, host, br);
                    // Hosts are compared case-sensitively, and a repeated host makes Add throw.
                    items.Add(host, item);
                }
            }
            finally
            {
                ReleaseReadTransaction();
            }
        }
    }
}
