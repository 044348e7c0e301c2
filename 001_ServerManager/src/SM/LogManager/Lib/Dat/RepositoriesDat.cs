/*
 * Loads from "repositories.dat" which data providers act as primary, archive and auxiliary
 * repositories, plus an event-export flag. Only provider ids are kept here. The ...DataProviderCfg
 * properties resolve them through DataProvidersDat.GetItem on every call, so they reflect that
 * class's current contents. Initialize creates the instance IsNew reads. Synchronize reloads under
 * synchObject, which AuxiliaryDataProviderCfgs also takes. The id and flag properties read their
 * fields without that lock.
 */
using System;
using System.Collections.Generic;
using SM.LogManager.Lib.Reports;
using SM.IO;

namespace SM.LogManager.Lib.Dat
{
    public class RepositoriesDat : SM.Dat.BaseDat
    {
        protected static object synchObject = new object();
        protected static RepositoriesDat instance = null;

        /// <summary>
        /// Auxiliary provider ids in file order. The list is guarded by synchObject.
        /// </summary>
        private static List<uint> auxiliaryDataSources = new List<uint>();

        private static string FILE_TYPE = "7969E62D178B408FBE7F2B5B0682A0D9";
        private static byte VERSION = 1;

        private static uint primaryId;
        private static uint archiveId;
        private static bool evtExportEnabled;


        public static void Initialize(LegacyApplication legacyApplication)
        {
            lock (synchObject)
            {
                instance = new RepositoriesDat(legacyApplication);
            }
        }

        private RepositoriesDat(LegacyApplication legacyApplication)
            : base("repositories.dat", legacyApplication)
        {

        }

        public static RepositoriesDat Instance
        {
            get
            {
                return RepositoriesDat.instance;
            }
        }

        protected override byte Version
        {
            get
            {
                return RepositoriesDat.VERSION;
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

        public static uint PrimaryId
        {
            get
            {
                return primaryId;
            }
        }

        public static SM.Data.BaseDataProviderCfg PrimaryDataProviderCfg
        {
            get
            {
                // Resolved at each access. The result is whatever DataProvidersDat.GetItem returns
                // for the stored id.
                return SM.Dat.DataProvidersDat.GetItem(primaryId);
            }
        }

        public static SM.Data.BaseDataProviderCfg ArchiveDataProviderCfg
        {
            get
            {
                return SM.Dat.DataProvidersDat.GetItem(archiveId);
            }
        }

        public static uint ArchiveId
        {
            get
            {
                return archiveId;
            }
        }

        public static List<SM.Data.BaseDataProviderCfg> AuxiliaryDataProviderCfgs
        {
            get
            {
                lock (synchObject)
                {
                    // Builds a fresh list in file order and drops ids that DataProvidersDat does
                    // not resolve. With ids 4, 9 and 12, where 9 is unknown, the result holds the
                    // configs for 4 and 12.
                    List<SM.Data.BaseDataProviderCfg> providers = new List<SM.Data.BaseDataProviderCfg>();
                    SM.Data.BaseDataProviderCfg item;
                    foreach (uint id in auxiliaryDataSources)
                    {
                        item = SM.Dat.DataProvidersDat.GetItem(id);
                        if (item != null)
                            providers.Add(item);
                    }
                    return providers;
                }
            }

        }

        public static bool EvtExportEnabled
        {
            get
            {
                return RepositoriesDat.evtExportEnabled;
            }
        }

        protected override void SerializeIn()
        {
            try
            {
                BeginReadTransaction();

                // Only version 1 is accepted.
                if (version != VERSION)
                    throw new Exception("Invalid version.");
                if (fileType != FILE_TYPE)
                    throw new Exception("Invalid file type.");

                Int32 count;

                // Cleared first so a reload replaces the auxiliary ids rather than adding to them.
                auxiliaryDataSources.Clear();

                // Fixed layout: primary id, archive id, an Int32 count and that many auxiliary
                // ids, then an optional flag.
                primaryId = br.ReadUInt32();
                archiveId = br.ReadUInt32();

                count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                    auxiliaryDataSources.Add(br.ReadUInt32());

                // The flag is read only if bytes remain, so files that end after the auxiliary ids
                // still load. In that case evtExportEnabled keeps its previous value, which is
                // false on the first load.
                if (br.BaseStream.Position < br.BaseStream.Length)
                    evtExportEnabled = br.ReadBoolean();
            }
            finally
            {
                ReleaseReadTransaction();
            }
        }
    }
}
