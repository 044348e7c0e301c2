/*
 * Holds the settings of the account-lockout report and the shape of its result rows.
 * AccountLockoutReportModel keeps the scan options, the chosen directory service id, the user
 * filters and a fixed column layout. It tracks dirty state through its setters and reads and
 * writes itself in a versioned binary format, upgrading older versions on load.
 * AccountLockoutReportItem carries one result: either a found lockout or an error for a domain or
 * host. ToRow turns an item into an array whose slots follow the column order built in
 * InitializeColumnsModel.
 */
using XPlatformShared;
using XPlatformShared.Data;
using System;

namespace ServerManagerLibrary
{
    public partial class AccountLockoutReportItem
    {
        /// <summary>
        /// Each constructor sets only some of these properties. The rest stay null, and those nulls
        /// go into the row unchanged.
        /// </summary>
        public string Domain { get; set; }
        public string HostName { get; set; }
        public string UserName { get; set; } 
        public DateTime? LockoutTime { get; set; }
        public Exception Exception { get; set; }

        /// <summary>
        /// Error result: a non-null Exception makes ToRow mark the row as Level.Error.
        /// </summary>
        public AccountLockoutReportItem(string domain, string hostName, Exception ex)
        {
            this.Domain = domain;
            this.HostName = hostName;
            this.Exception = ex;
        }

        /// <summary>
        /// Found result with a host and user but no domain or lockout time.
        /// </summary>
        public AccountLockoutReportItem(string hostName, string userName)
        {
            this.HostName = hostName;
            this.UserName = userName;
        }

        public AccountLockoutReportItem(string domain, string hostName, string userName)
        {
            this.Domain = domain;
            this.HostName = hostName;
            this.UserName = userName;
        }

        /// <summary>
        /// Lockout found in the directory: HostName stays null and LockoutTime is set.
        /// </summary>
        public AccountLockoutReportItem(string domain, string userName, DateTime lockoutTime)
        {
            this.Domain = domain;
            this.UserName = userName;
            this.LockoutTime = lockoutTime;
        }

        /// <summary>
        /// The seven slots line up with LEVEL_IMAGE, LEVEL, DOMAIN, HOST, USER, LOCKOUT_TIME and
        /// ERROR, so a change to either list must be mirrored in the other. Both the image column
        /// and the text column come from the same level value.
        /// </summary>
        public object[] ToRow(DataTableEx dt)
        {
            // For example, an item built from (domain, host, ex) gives Error, and one built from
            // (domain, user, time) gives Info.
            Level level = (this.Exception != null) ? Level.Error : Level.Info;

            object[] row = new object[] {
                level,
                level.ToLocalizedString(),
                this.Domain,
                this.HostName,
                this.UserName,
                this.LockoutTime,
                this.ErrorMessage,
            };
            return row;
        }


    }

    [Serializable()]
    public class AccountLockoutReportModel : BaseReportTypeModel, IColumnsModel
    {
        /// <summary>
        /// SerializeOut always writes VERSION_2. SerializeIn accepts 0 to 2 and upgrades older data
        /// as it reads.
        /// </summary>
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

        public override ReportTypes Type 
        {
            get { return ReportTypes.ADAccountLockout; }
        }

        public override string DefaultName 
        {
            get { return Resources.REPORT_NAME_ACCOUNT_LOCKOUT_AD_WMI; } 
        }

         public override string Description
        {
            get { return Resources.REPORT_NAME_ACCOUNT_LOCKOUT_AD_WMI_DESC; }
        }

        public override string HelpTopic { get { return "Report Account Lockout"; } }

        private bool scanHosts;
        private bool scanActiveDirectory;
        /// <summary>
        /// Id of the directory service to query. 0 means none is chosen, which
        /// IsDirectoryServiceIdValid treats as invalid.
        /// </summary>
        private uint directoryServiceId;
        private bool hideErrors;
        public UserFiltersModel UserFiltersModel { get; private set; }
        public ColumnsModel ColumnsModel { get; private set; }

        /// <summary>
        /// Leaves UserFiltersModel and ColumnsModel null; they are filled only when Copy or
        /// SerializeIn runs.
        /// </summary>
        public AccountLockoutReportModel()
        { 

        }

        /// <summary>
        /// Defaults for a new report: both scans on, errors shown, no directory service chosen (id
        /// 0), empty user filters and the standard columns.
        /// </summary>
        public AccountLockoutReportModel(ReportModel reportModel) : base(reportModel)
        {
            this.scanHosts = true;
            this.scanActiveDirectory = true;
            this.UserFiltersModel = new UserFiltersModel();
            InitializeColumnsModel();
        }

        public AccountLockoutReportModel(ReportModel reportModel, System.IO.BinaryReader br) : base(reportModel, br)
        {
            ;
        }

        /// <summary>
        /// Takes the settings of an existing report for a new owning report model.
        /// </summary>
        public AccountLockoutReportModel(ReportModel reportModel, AccountLockoutReportModel model) : base(reportModel)
        {
            this.Copy(model);
        }

        public override void Copy(BaseModel baseModel)
        {
            // A model of another type leaves this one unchanged.
            AccountLockoutReportModel model = (baseModel as AccountLockoutReportModel);
            if (null != model)
            {
                this.scanHosts = model.scanHosts;
                this.scanActiveDirectory = model.scanActiveDirectory;
                this.directoryServiceId = model.directoryServiceId;
                this.hideErrors = model.hideErrors;
                // New filter and column objects are built from the source's, rather than reusing
                // the source's instances.
                this.UserFiltersModel = new UserFiltersModel(model.UserFiltersModel);
                this.ColumnsModel = new ColumnsModel(model.ColumnsModel);
            }
        }

        /// <summary>
        /// The column layout is fixed in code and is not saved, so SerializeIn rebuilds it on every
        /// load. The order here must match the slot order in AccountLockoutReportItem.ToRow.
        /// </summary>
        private void InitializeColumnsModel()
        {
            ColumnsModel model = new ColumnsModel();
            model.Columns = new ListModel<ColumnModel>(new ColumnModel[] {
				new ColumnModel("LEVEL_IMAGE", null, XPlatformShared.Data.DataTableDataTypes.StateImage, true),
				new ColumnModel("LEVEL", XPlatformShared.Data.DataTableDataTypes.String, true),
				new ColumnModel("DOMAIN", XPlatformShared.Data.DataTableDataTypes.String, true),
				new ColumnModel("HOST", XPlatformShared.Data.DataTableDataTypes.String, true),
				new ColumnModel("USER", XPlatformShared.Data.DataTableDataTypes.UrlString, true),
				new ColumnModel("LOCKOUT_TIME", XPlatformShared.Data.DataTableDataTypes.DateTime, true),
				new ColumnModel("ERROR", XPlatformShared.Data.DataTableDataTypes.String, true)
			});

            this.ColumnsModel = model;
        }

        public override string DisplayType
        {
            get { return DefaultName; }
        }

        /// <summary>
        /// Each setter marks the model dirty only when the value actually changes, so writing back
        /// the same value keeps the flag as it was.
        /// </summary>
        public bool ScanHosts
        {
            get { return this.scanHosts; }
            set
            {
                if (this.scanHosts != value)
                {
                    this.scanHosts = value; this.isDirty = true;
                }
            }
        }

        public bool ScanActiveDirectory
        {
            get { return this.scanActiveDirectory; }
            set
            {
                if (this.scanActiveDirectory != value)
                {
                    this.scanActiveDirectory = value; this.isDirty = true;
                }
            }
        }

        public bool HideErrors
        {
            get { return this.hideErrors; }
            set
            {
                if (this.hideErrors != value)
                {
                    this.hideErrors = value; this.isDirty = true;
                }
            }
        }

        public uint DirectoryServiceId
        {
            get { return this.directoryServiceId; }
            set
            {
                if (this.directoryServiceId != value)
                {
                    this.directoryServiceId = value; this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Dirty when the base flag or the user filters are dirty; changes to the column layout are
        /// not counted.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }
                if (this.UserFiltersModel.IsDirty)
                {
                    return true;
                }
                return false;
            }
            set
            {
                // Setting true is ignored. Only false has an effect, and it clears both the base
                // flag and the user filters' flag.
                if (false == value)
                {
                    base.IsDirty = false;
                    this.UserFiltersModel.IsDirty = false;
                }
            }
        }

        /// <summary>
        /// True when this report points at the given directory service.
        /// </summary>
        public override bool References(DirectoryServiceModel model)
        {
            return (this.directoryServiceId == model.Id);
        }

        /// <summary>
        /// Resets the id to 0 without checking which service was passed. Because this goes through
        /// the setter, the model becomes dirty if an id was set, and validation then reports
        /// VALIDATION_DS_PATH.
        /// </summary>
        public override void RemoveReferences(DirectoryServiceModel model)
        {
            this.DirectoryServiceId = 0;
        }

        public override void SerializeIn(System.IO.BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte follows the base class data.
            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_2)
            {
                throw new VersionException(this, version);
            }

            // These four values are read in the same order for every version, and SerializeOut
            // writes them in that order.
            this.scanHosts = br.ReadBoolean();
            this.scanActiveDirectory = br.ReadBoolean();
            this.directoryServiceId = br.ReadUInt32();
            this.hideErrors = br.ReadBoolean();
            // Version 2 stores the whole user filter model.
            if (version > 1)
            {
                this.UserFiltersModel = new UserFiltersModel(br);
            }
            else
            {
                // Versions 0 and 1 start from a new filter model with its exclude list emptied, so
                // only users read from the stream end up excluded.
                this.UserFiltersModel = new UserFiltersModel();
                this.UserFiltersModel.ExcludeUsers.Clear();
                // Version 1 stored the AD validation flag and separate include and exclude name
                // lists, which are copied into the new model. Version 0 has no user data, so it
                // ends with the empty lists.
                if (version > 0)
                {
                    this.UserFiltersModel.ValidateADUsers = br.ReadBoolean();
                    StringListModel includeUsers = new StringListModel(br);
                    StringListModel excludeUsers = new StringListModel(br);

                    foreach(var includeUser in includeUsers.Items)
                    {
                        this.UserFiltersModel.IncludeUsers.Add(includeUser, true);
                    }
                    foreach (var excludeUser in excludeUsers.Items)
                    {
                        this.UserFiltersModel.ExcludeUsers.Add(excludeUser, true);
                    }
                }
            }

            // Columns are not in the stream, so they are rebuilt after every load.
            this.InitializeColumnsModel();
        }

        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Only the newest layout is written: the flags, the id, then the full user filter
            // model that the version 2 branch reads back.
            bw.Write(VERSION_2);
            bw.Write(this.scanHosts);
            bw.Write(this.scanActiveDirectory);
            bw.Write(this.directoryServiceId);
            bw.Write(this.hideErrors);
            this.UserFiltersModel.SerializeOut(bw);
        }

        /// <summary>
        /// Per-column validation: returns a message for DirectoryServiceId when its value is 0, and
        /// null for any other column name or for a valid id.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if ("DirectoryServiceId" == columnName)
                {
                    return this.ValidateDirectoryServiceModelId();
                }

                return null;
            }
        }

        public string ValidateDirectoryServiceModelId()
        {
            if (false == this.IsDirectoryServiceIdValid())
            {
                return Resources.VALIDATION_DS_PATH;
            }

            return null;
        }

        public bool IsDirectoryServiceIdValid()
        {
            return (0 != this.directoryServiceId);
        }

        /// <summary>
        /// Compares the four settings and the user filters; the column layout is not part of the
        /// comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            var model = obj as AccountLockoutReportModel;
            if (null == model)
            {
                return false;
            }

            if (this.scanHosts != model.scanHosts)
            {
                return false;
            }

            if (this.scanActiveDirectory != model.scanActiveDirectory)
            {
                return false;
            }

            if (this.directoryServiceId != model.directoryServiceId)
            {
                return false;
            }

            if (this.hideErrors != model.hideErrors)
            {
                return false;
            }

            if (false == this.UserFiltersModel.Equals(model.UserFiltersModel))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The hash comes from the base class.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
