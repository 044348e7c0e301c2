/*
 * Loads report configurations from "reports.dat" into a static dictionary keyed by report id. Each
 * record's id and type are read here, and ReportFactory builds the configuration from the rest.
 * Initialize creates the instance that Instance and IsNew read. Synchronize reloads under
 * synchObject, the lock GetItem and Items also take. Version 3 files carry a version byte per
 * record; older files apply their file version to every record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SM.LogManager.Lib.Reports;
using SM.IO;

namespace SM.LogManager.Lib.Dat
{
    public class ReportsDat : SM.Dat.BaseDat
    {
        protected static object synchObject = new object();
        protected static ReportsDat instance = null;

        private static Dictionary<uint, BaseReportCfg> items = new Dictionary<uint, BaseReportCfg>();

        private static string FILE_TYPE = "50EA8906CBE4478487AF381385837C1D";

        public static byte VERSION_1 = 1;
        public static byte VERSION_2 = 2;
        public static byte VERSION_3 = 3;

        public static void Initialize(LegacyApplication legacyApplication)
        {
            lock (synchObject)
            {
                instance = new ReportsDat(legacyApplication);
            }
        }

        private ReportsDat(LegacyApplication legacyApplication)
            : base("reports.dat", legacyApplication)
        {

        }

        public static ReportsDat Instance
        {
            get
            {
                return ReportsDat.instance;
            }
        }

        protected override byte Version
        {
            get
            {
                // The version reported to the base class as current. Reads accept 1 through 3.
                return ReportsDat.VERSION_3;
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

        public static BaseReportCfg GetItem(uint id)
        {
            lock (synchObject)
            {
                if (items.ContainsKey(id))
                    return items[id];
                return null;
            }
        }

        public static List<BaseReportCfg> Items
        {
            get
            {
                lock (synchObject)
                {
                    // Returns a new list sorted by report name, separate from the shared
                    // dictionary.
                    return (from i in items orderby i.Value.Name select i.Value).ToList<BaseReportCfg>();
                }
            }
        }

        protected override void SerializeIn()
        {
            try
            {
                BeginReadTransaction();

                // Rejects 0 and anything above 3 before any record is read.
                if ((version > VERSION_3) || (version == 0))
                    throw new Exception("Invalid version.");

                if (fileType != FILE_TYPE)
                    throw new Exception("Invalid file type.");

                Int32 count;
                uint reportId;
                ReportType reportType;
                BaseReportCfg item;

                // Cleared first so a reload replaces the old reports.
                items.Clear();

                count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    reportId = br.ReadUInt32();
                    reportType = (ReportType)br.ReadByte();
                    // In version 3 files a per-record version byte follows the type byte. C#
                    // evaluates arguments left to right, so that byte is read before the factory
                    // consumes the rest of the record. With a file of version 2 the factory gets
                    // 2; with a version 3 file whose record byte is 1 it gets 1.
                    item = ReportFactory.CreateCfgInstance(version > VERSION_2  ? br.ReadByte() : version, reportId, reportType, br);
                    // A null from the factory is not stored, so count can exceed the number of
                    // reports kept. A repeated id makes Add throw.
                    if (item != null) items.Add(reportId, item);
                }
            }
            finally
            {
                ReleaseReadTransaction();
            }
        }
    }
}
