/*
 * Loads filter configurations from "filters.dat" into a process-wide dictionary keyed by filter
 * id, and answers lookups from it. Initialize must run before Instance or IsNew are used, because
 * both read the static instance it creates. Synchronize reloads the file while holding
 * synchObject. GetItem and Items take the same lock, so they see either the old contents or the
 * fully reloaded ones. SerializeIn reads only each record's header and hands the rest of the
 * record to FilterFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SM.LogManager.Lib.Filters;
using SM.IO;

namespace SM.LogManager.Lib.Dat
{
    public class FiltersDat : SM.Dat.BaseDat
    {
        protected static object synchObject = new object();
        protected static FiltersDat instance = null;

        private static Dictionary<uint, BaseFilterCfg> items = new Dictionary<uint, BaseFilterCfg>();

        private static string FILE_TYPE = "92C97271B77943269ACC05AC62BDB81E";

        private static byte VERSION_1 = 1;
        private static byte VERSION_2 = 2;

        public static void Initialize(LegacyApplication legacyApplication)
        {
            lock (synchObject)
            {
                instance = new FiltersDat(legacyApplication);
            }
        }

        private FiltersDat(LegacyApplication legacyApplication)
            : base("filters.dat", legacyApplication)
        {

        }

        public static FiltersDat Instance
        {
            get
            {
                return FiltersDat.instance;
            }
        }

        /// <summary>
        /// The version reported to the base class as current. Reading still accepts version 1
        /// files.
        /// </summary>
        protected override byte Version
        {
            get
            {
                return FiltersDat.VERSION_2;
            }
        }

        protected override string FileType
        {
            get
            {
                return FiltersDat.FILE_TYPE;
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

        public static BaseFilterCfg GetItem(uint filterId)
        {
            lock (synchObject)
            {
                // Returns null for an unknown id instead of throwing.
                if (items.ContainsKey(filterId))
                    return items[filterId];
                else
                    return null;
            }
        }

        public static List<BaseFilterCfg> Items
        {
            get
            {
                lock (synchObject)
                {
                    // Builds a new list sorted by filter name. Callers can keep or change it
                    // without touching the shared dictionary.
                    return (from i in items orderby i.Value.Name select i.Value).ToList<BaseFilterCfg>();
                }
            }
        }

        protected override void SerializeIn()
        {
            try
            {
                BeginReadTransaction();

                // Only versions 1 and 2 are accepted. Any other value stops the load before items
                // is cleared.
                if ((version != VERSION_1) && (version != VERSION_2))
                    throw new Exception("Invalid version.");
                if (fileType != FILE_TYPE)
                    throw new Exception("Invalid file type.");

                Int32 count;
                uint filterId;
                FilterType filterType;
                BaseFilterCfg item;
                byte filterSubType;

                // Cleared before reading, so a reload replaces the previous filters rather than
                // adding to them.
                items.Clear();

                count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    filterId = br.ReadUInt32();
                    filterType = (FilterType)br.ReadByte();
                    // Only version 2 records carry a subtype byte after the type byte. A version 1
                    // record with id 7 and type byte 3 reaches the factory as (7, type 3, subtype
                    // 0).
                    if (version > VERSION_1)
                        filterSubType = br.ReadByte();
                    else
                        filterSubType = 0;
                    item = FilterFactory.CreateCfgInstance(filterId, filterType, filterSubType, br);
                    // A repeated filter id makes Add throw. The finally block still releases the
                    // transaction, and items keeps the records read before that point.
                    items.Add(filterId, item);
                }
            }
            finally
            {
                ReleaseReadTransaction();
            }
        }
    }
}
