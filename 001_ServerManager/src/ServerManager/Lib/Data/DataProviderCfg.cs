/*
 * Holds one named data provider entry: its role plus a type-specific BaseDataProviderCfg that
 * DataProviderFactory builds for the chosen type. Constructors cover a new entry, a copy, a binary
 * stream and a conversion from the SM.Data format. SerializeOut writes base fields, version, type,
 * role and then the type-specific part, and the stream constructor reads them back in that order.
 * Initialize and Test run through a modal FunctionObserverForm2 that asks the IPC client for the
 * command, and dirty state combines this object's flag with the type-specific one.
 */
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using System.IO;

namespace ServerManager.Lib.Data
{
    [System.Serializable()]
    public class DataProviderCfg : BaseNameCfg
    {
        #region Fields

        /// <summary>
        /// Role of this entry; ConvertTables and BaseCfg.DefaultName both depend on it.
        /// </summary>
        DataProviderRoles role;
        BaseDataProviderCfg baseCfg;
        #endregion

        #region Constants

        private const byte VERSION_1 = 1;
        #endregion

        #region Construction

        /// <summary>
        /// A new entry defaults to the file system, named from "New Data Provider" through
        /// GetNextAvailableName.
        /// </summary>
        public DataProviderCfg(Dats dats) : this(dats, DataProviderTypes.FileSystem)
        {
            this.name = dats.DataProvidersDat.GetNextAvailableName("New Data Provider");
        }
        
        public DataProviderCfg(Dats dats, DataProviderTypes type) : base(dats)
        {
            // baseCfg is still null here, so SetDefaultValues creates a file system config. The
            // next line replaces it with one for the requested type.
            SetDefaultValues();
            this.baseCfg = DataProviderFactory.CreateCfg(this, type);
            isNew = true;
            isDirty = true;
        }

        public DataProviderCfg(Dats dats, DataProviderCfg cfg) : this(dats, cfg, false)
        {
        }

        /// <summary>
        /// When a copy's name already exists in DataProvidersDat, a fresh name is derived from it;
        /// the role is carried over and the factory builds a matching type-specific config.
        /// </summary>
        public DataProviderCfg(Dats dats, DataProviderCfg cfg, bool copy) : base(dats, cfg, copy)
        {
            if(copy && dats.DataProvidersDat.Contains(this.name))
            {
                name = dats.DataProvidersDat.GetNextAvailableName(this.name);
            }
            role = cfg.Role;
            baseCfg = DataProviderFactory.CreateCfg(this, cfg, copy);
        }

        public DataProviderCfg(Dats dats, BinaryReader br) : base(dats, br)
        {
            byte v = br.ReadByte();
            if(v > VERSION_1 || v == 0)	//This is version 1
            {
                throw new System.Exception("DataProviderCfg: Invalid version");
            }

            // Type is read before role because the factory needs it to create and read the
            // type-specific part that follows in the stream.
            DataProviderTypes type = (DataProviderTypes)br.ReadByte();
            role = (DataProviderRoles)br.ReadByte();
            baseCfg = DataProviderFactory.CreateCfg(this, type, br);
        }

        /// <summary>
        /// Converts a config from the SM.Data format. Chaining to this(dats) first builds a default
        /// file system config with a generated name; the name, role and baseCfg are then replaced.
        /// </summary>
        public DataProviderCfg(Dats dats, SM.Data.BaseDataProviderCfg legacyCfg, DataProviderRoles role) : this(dats)
        {
            this.name = legacyCfg.Name;
            this.role = role;
            this.baseCfg = DataProviderFactory.CreateCfg(this, legacyCfg);
            isNew = true;
            isDirty = true;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Role is set first because DefaultName reads it through the owning config; the name and
        /// description are then replaced by that role's defaults, e.g. History gives the name
        /// "History". The Role setter marks this config dirty.
        /// </summary>
        public void SetRole(DataProviderRoles role)
        {
            this.Role = role;
            this.Name = this.BaseCfg.DefaultName;
            this.Description = DataProviderRoleDescription.ToString(role);
            this.baseCfg.OnRoleUpdated();
        }
        #endregion

        #region Properties

        /// <summary>
        /// True when this object or its type-specific config has changed, so an edit made only in
        /// baseCfg still counts; SerializeOut clears only this object's flag.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if(isDirty)
                {
                    return isDirty;
                }

                if(baseCfg != null && baseCfg.IsDirty)
                {
                    return true;
                }

                return isDirty;
            }
        }
        /// <summary>
        /// Read through baseCfg, so it fails while baseCfg is null.
        /// </summary>
        public DataProviderTypes Type
        {
            get => baseCfg.Type;
        }
        public DataProviderRoles Role
        {
            get => role; set
            {
                this.role = value;
                isDirty = true;
            }
        }
        public BaseDataProviderCfg BaseCfg
        {
            get => baseCfg; set
            {
                this.baseCfg = value;
                isDirty = true;
            }
        }

        public int CommandTimeout
        {
            get => this.baseCfg.CommandTimeout;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Lets the type-specific config prepare storage for this role, then converts tables when
        /// this entry already has a stored id and the stored copy's Unicode setting differs from
        /// the current one; e.g. stored false and edited true triggers ConvertTables.
        /// </summary>
        public void Initialize(System.UInt16 commandId, IClientObserver observer)
        {
            baseCfg.Initialize(this.role, commandId, observer);
            if (this.id > 0 && dats.DataProvidersDat.GetItem(id).BaseCfg.Unicode != this.baseCfg.Unicode)
            {
                this.ConvertTables(commandId, observer);
            }
        }

        public void Test(System.UInt16 commandId, IClientObserver observer)
        {
            baseCfg.Test(commandId, observer);
        }

        /// <summary>
        /// Picks the converter by role: History uses the history converter and the three log
        /// repository roles use the log converter, while ActionOutput and Undefined do nothing. The
        /// result is always true.
        /// </summary>
        public bool ConvertTables(System.UInt16 commandId, IClientObserver observer)
        {
            switch(this.role)
            {
                case DataProviderRoles.History:
                    baseCfg.ConvertHistoryRoleTables(commandId, observer);
                    break;
                case DataProviderRoles.LogRepository:
                case DataProviderRoles.ArchiveLogRepository:
                case DataProviderRoles.AuxilaryLogRepository:
                    baseCfg.ConvertLogRepositoryRoleTables(commandId, observer);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Validation runs first, so a bad config fails before any dialog opens; the modal form
        /// then calls GetInitializeCommand to send the request and OnInitializedComplete when it
        /// finishes. Errors are shown in a message box, not thrown.
        /// </summary>
        public void Initialize()
        {
            try
            {
                this.ValidateConfiguration();
                FunctionObserverForm2.CommandCallback cmdCallback = new FunctionObserverForm2.CommandCallback(GetInitializeCommand);
                FunctionObserverForm2.CompleteCallback compCallback = new FunctionObserverForm2.CompleteCallback(OnInitializedComplete);

                FunctionObserverForm2 frm = new FunctionObserverForm2(dats, Resources.App, "Initializing...", cmdCallback, compCallback);
                frm.ShowDialog();

            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private Command GetInitializeCommand(IFunctionObserver sender)
        {
            return dats.IpcClient.InitializeDataProvider(this, sender);
        }

        void OnInitializedComplete(IFunctionObserver sender)
        {
        }

        /// <summary>
        /// Same modal flow as Initialize, but without a validation step before the dialog opens.
        /// </summary>
        public void Test()
        {
            try
            {
                FunctionObserverForm2.CommandCallback cmdCallback = new FunctionObserverForm2.CommandCallback(GetTestCommand);
                FunctionObserverForm2.CompleteCallback compCallback = new FunctionObserverForm2.CompleteCallback(OnTestComplete);

                FunctionObserverForm2 frm = new FunctionObserverForm2(dats, Resources.App, "Testing Connection...", cmdCallback, compCallback);
                frm.ShowDialog();

            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private Command GetTestCommand(IFunctionObserver sender)
        {
            return dats.IpcClient.TestDataProvider(this, sender);
        }

        private void OnTestComplete(IFunctionObserver sender)
        {
        }

        /// <summary>
        /// Entries with different roles are never equivalent; otherwise the decision is left to
        /// baseCfg.Equals.
        /// </summary>
        public bool IsEquivelent(DataProviderCfg dataProviderCfg)
        {
            if (this.role != dataProviderCfg.Role) return false;
            return this.baseCfg.Equals(dataProviderCfg.BaseCfg);
        }

        /// <summary>
        /// Role is not compared; the decision rests entirely on the type-specific
        /// IsTargetEquivelent.
        /// </summary>
        public bool IsTargetEquivelent(DataProviderCfg testCfg)
        {
            return this.baseCfg.IsTargetEquivelent(testCfg.BaseCfg);
        }

        /// <summary>
        /// Byte order must match the BinaryReader constructor: version, type, role, then the
        /// type-specific fields. Writing counts as saving, so isNew and isDirty are cleared
        /// afterwards.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            bw.Write((byte)this.baseCfg.Type);
            bw.Write((byte)this.role);
            this.baseCfg.SerializeOut(bw);
            isNew = false;
            isDirty = false;
        }

        /// <summary>
        /// Resets an existing type-specific config in place; when there is none yet, creates a file
        /// system one through the BaseCfg setter, which marks this config dirty.
        /// </summary>
        public override void SetDefaultValues()
        {
            if (this.baseCfg != null)
            {
                this.baseCfg.SetDefaultValues();
            }
            else
            {
                this.BaseCfg = DataProviderFactory.CreateCfg(this, DataProviderTypes.FileSystem);
            }
        }

        /// <summary>
        /// A null baseCfg means no type was chosen; otherwise validation passes on to the
        /// type-specific config after the base checks.
        /// </summary>
        public override void ValidateConfiguration()
        {
            base.ValidateConfiguration();
            if (baseCfg == null)
            {
                throw new System.Exception("Please select the data provider type.");
            }

            baseCfg.ValidateConfiguration();
        }
        #endregion
    }

    /// <summary>
    /// Maps each role to the help text that SetRole and the role combo handler write into
    /// Description.
    /// </summary>
    public static class DataProviderRoleDescription
    {
        public const string Undefined = "This database is not used.";
        public const string History = "Contains monitor, report and Auto Configurator history (e.g. disk space history).";
        public const string LogRepository = "Contains the LATEST consolidated log entries.";
        public const string ArchiveLogRepository  = "Contains ARCHIVED consolidated logs entries previously saved to the Log Repository.";
        public const string AuxilaryLogRepository = "Contains AUXILIARY or BACKUP consolidated logs.  Typically used to view old database backups for auditing purposes.";
        public const string ActionOutput = "Contains log entries written on behalf of 'Database' actions.  Typically used by custom applications that have a need to consume log entries.";
        public static string ToString(DataProviderRoles role)
        {
            switch(role)
            {
                case DataProviderRoles.ActionOutput:
                    return ActionOutput;
                case DataProviderRoles.AuxilaryLogRepository:
            return AuxilaryLogRepository;
                case DataProviderRoles.History:
            return History;
                case DataProviderRoles.LogRepository:
            return LogRepository;
                case DataProviderRoles.ArchiveLogRepository:
            return ArchiveLogRepository;
                case DataProviderRoles.Undefined:
            return Undefined;
            }
            // Reached for any value not covered above, such as a numeric cast outside the enum.
            throw new System.ArgumentOutOfRangeException("role");
        }
    }
}
