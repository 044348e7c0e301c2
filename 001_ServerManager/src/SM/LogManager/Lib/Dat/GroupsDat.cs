/*
 * Loads group configurations from "groups.dat" into a static sorted list keyed by lowercased group
 * name, and finds the group a host belongs to. Initialize creates the shared instance that
 * Instance and IsNew read. Synchronize reloads the list under synchObject. Items and GetHostGroup
 * take the same lock, so neither sees the list half rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SM.LogManager.Lib.Groups;
using SM.IO;

namespace SM.LogManager.Lib.Dat
{
    public class GroupsDat : SM.Dat.BaseDat
    {
        protected static object synchObject = new object();
        protected static GroupsDat instance = null;

        /// <summary>
        /// Keys are lowercased group names, so enumeration follows the sorted order of those keys.
        /// </summary>
        private static SortedList<string, GroupCfg> items = new SortedList<string, GroupCfg>();
        
        private static string FILE_TYPE = "E223DF50D7264287BF16D0DAE96B7D98";
        private static byte VERSION = 1;

        public static void Initialize(LegacyApplication legacyApplication)
        {
            lock (synchObject)
            {
                instance = new GroupsDat(legacyApplication);
            }
        }

        private GroupsDat(LegacyApplication legacyApplication)
            : base("groups.dat", legacyApplication)
        {

        }

        public static GroupsDat Instance
        {
            get
            {
                return GroupsDat.instance;
            }
        }

        protected override byte Version
        {
            get
            {
                return GroupsDat.VERSION;
            }
        }

        protected override string FileType
        {
            get
            {
                return FILE_TYPE;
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

        public static List<GroupCfg> Items
        {
            get
            {
                lock (synchObject)
                {
                    // Values come out in key order, which is sorted by lowercased name, as a new
                    // list.
                    return items.Values.ToList<GroupCfg>();
                }
            }
        }

        public static GroupCfg GetHostGroup(string host)
        {
            lock (synchObject)
            {
                // Keeps the first group in key order whose ContainsItem accepts the host. If
                // groups "alpha" and "beta" both hold the host, "alpha" is returned. Returns null
                // when no group matches.
                var filteredItems = from i in items
                                    where i.Value.ContainsItem(host)
                                    select i.Value;

                if (filteredItems.Count() > 0)
                    return filteredItems.First<GroupCfg>();
                return null;
            }
        }

        protected override void SerializeIn()
        {
            try
            {
                BeginReadTransaction();

                // Only version 1 is accepted.
                if (version != VERSION)
                    throw new Exception("GroupsDat: Invalid version.");
                if (fileType != FILE_TYPE)
                    throw new Exception("GroupsDat: Invalid file type.");

                Int32 count;
                GroupCfg item;

                items.Clear();

                count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    item = new GroupCfg(br);
                    // Names that differ only in case map to the same key, so Add throws on the
                    // second one.
                    items.Add(item.Name.ToLower(), item);
                }
            }
            finally
            {
                ReleaseReadTransaction();
            }
        }
    }
}
