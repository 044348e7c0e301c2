/*
 * Defines the abstract type-specific settings object that a DataProviderCfg holds as its BaseCfg,
 * linked back to that owning config. Subclasses supply the connection string, type, timeout,
 * attributes, status checks and test, and may override the empty Initialize, table conversion,
 * default-value and role hooks. Serialization here is a single version byte; the BinaryReader
 * constructor reads and checks that byte before a subclass reads its own fields, so both sides
 * must keep that order. DefaultName reads the role through the owning config, so its result
 * follows that config's current role.
 */
using System.IO;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Data
{
    [System.Serializable()]
    public abstract class BaseDataProviderCfg : BaseCfg
    {
        /// <summary>
        /// Owning config; DefaultName reads Role through it, so it must be set before DefaultName
        /// is used.
        /// </summary>
        protected DataProviderCfg dataProviderCfg;
        protected bool unicode = false;
        /// <summary>
        /// Raised together with isDirty whenever Unicode actually changes; nothing in this class
        /// clears it.
        /// </summary>
        protected bool unicodeIsDirty = false;
        #region Constants

        /// <summary>
        /// Format version byte written by SerializeOut and checked by the BinaryReader constructor.
        /// </summary>
        private const byte VERSION_1 = 1;

        public const string DEFAULT_PRIMARY_LOG_REPOSITORY_DATABASE_NAME = "seltania";
        public const string DEFAULT_ARCHIVE_DATABASE_NAME = "seltania_archive";
        public const string DEFAULT_AUXILIARY_DATABASE_NAME = "seltania_auxiliary";
        public const string DEFAULT_HISTORY_DATABASE_NAME = "seltania_history";
        public const string DEFAULT_UNDEFINED_DATABASE_NAME = "seltania_undefined";
        public const string DEFAULT_ACTION_OUTPUT_DATABASE_NAME = "seltania_actions";

        public const string DEFAULT_PRIMARY_LOG_REPOSITORY_NAME = "Primary Log Repository";
        public const string DEFAULT_ARCHIVE_LOG_REPOSITORY_NAME = "Archive Log Repository";
        public const string DEFAULT_AUXILIARY_LOG_REPOSITORY_NAME = "Auxiliary Log Repository";
        public const string DEFAULT_HISTORY_REPOSITORY_NAME = "History";
        public const string DEFAULT_ACTION_OUTPUT_REPOSITORY_NAME = "Action Output";
        #endregion

        #region Properties

        public abstract string ConnectionString { get; }
        public abstract DataProviderTypes Type { get; }
        public abstract int CommandTimeout { get; set; }
        #endregion

        #region Construction

        protected BaseDataProviderCfg(DataProviderCfg dataProviderCfg)
        {
            this.dataProviderCfg = dataProviderCfg;
        }

        /// <summary>
        /// Reads exactly one version byte; 0 or any value above VERSION_1 throws, so a stream in an
        /// unknown format stops here before a subclass reads further.
        /// </summary>
        protected BaseDataProviderCfg(DataProviderCfg dataProviderCfg, BinaryReader br) : this(dataProviderCfg)
        {
            byte v = br.ReadByte();
            if (v > VERSION_1 || v == 0) //This is version 1
            {
                throw new System.Exception("BaseDataProviderCfg: Invalid version");
            }
        }

        protected BaseDataProviderCfg(DataProviderCfg dataProviderCfg, BaseDataProviderCfg cfg)
            : base(cfg)
        {
            this.dataProviderCfg = dataProviderCfg;
        }

        /// <summary>
        /// Does the same work as the two-argument copy constructor; the copy flag is not read here.
        /// </summary>
        protected BaseDataProviderCfg(DataProviderCfg dataProviderCfg, BaseDataProviderCfg cfg, bool copy)
            : base(cfg)
        {
            this.dataProviderCfg = dataProviderCfg;
        }
        #endregion
        #region Methods
        public abstract System.Collections.Generic.Dictionary<string, string> GetAttributes();
        public abstract bool GetStatus(out string message);
        public abstract bool IsAlive();
        #endregion
        #region Properties

        public DataProviderCfg DataProviderCfg
        {
            get => dataProviderCfg; set => dataProviderCfg = value;
        }
        public bool Unicode
        {
            get => unicode;
            // Assigning the current value changes nothing and raises no flag; going from false to
            // true sets unicode, unicodeIsDirty and isDirty.
            set
            {
                if (value != unicode)
                {
                    unicode = value;
                    unicodeIsDirty = true;
                    isDirty = true;
                }

            }
        }

        public bool UnicodeIsDirty { get => unicodeIsDirty; }
        #endregion
        #region Methods

        /// <summary>
        /// Empty hook; DataProviderCfg.Initialize calls it with the owning role before deciding
        /// whether tables need converting.
        /// </summary>
        public virtual void Initialize(DataProviderRoles role, System.UInt16 commandId, IClientObserver observer)
        {

        }

        /// <summary>
        /// Called by DataProviderCfg.ConvertTables for the History role; it does nothing unless a
        /// subclass overrides it.
        /// </summary>
        public virtual void ConvertHistoryRoleTables(System.UInt16 commandId, IClientObserver observer)
        {

        }

        /// <summary>
        /// Called by DataProviderCfg.ConvertTables for the primary, archive and auxiliary log
        /// repository roles; it does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void ConvertLogRepositoryRoleTables(System.UInt16 commandId, IClientObserver observer)
        {

        }

        public virtual void SetDefaultValues()
        {
        }

        /// <summary>
        /// Writes only the version byte that the BinaryReader constructor expects to read first.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
        }

        public abstract void Test(System.UInt16 commandId, IClientObserver observer);

        public virtual void OnRoleUpdated()
        {
        }

        /// <summary>
        /// Maps the owning config's role to a display name; Undefined and any unlisted role give
        /// "Undefined". SetRole and the role combo handler use it to name entries.
        /// </summary>
        public string DefaultName
        {
            get
            {
                switch(dataProviderCfg.Role)
                {
                    case DataProviderRoles.ActionOutput:
                        return DEFAULT_ACTION_OUTPUT_REPOSITORY_NAME;
                    case DataProviderRoles.ArchiveLogRepository:
                        return DEFAULT_ARCHIVE_LOG_REPOSITORY_NAME;
                    case DataProviderRoles.AuxilaryLogRepository:
                        return DEFAULT_AUXILIARY_LOG_REPOSITORY_NAME;
                    case DataProviderRoles.History:
                        return DEFAULT_HISTORY_REPOSITORY_NAME;
                    case DataProviderRoles.LogRepository:
                        return DEFAULT_PRIMARY_LOG_REPOSITORY_NAME;
                    default:
                        return "Undefined";
                }
            }
        }
        public abstract bool IsTargetEquivelent(BaseDataProviderCfg testCfg);
        #endregion
    }
}
