/*
 * Defines the account lockout report over the security event log: a
 * BaseSecurityEventLogReportModel that adds one option, ShowAll, plus its own column layout and
 * identity strings. The option travels with the model through copying, equality and binary
 * serialization. In the stream it is written as a separate versioned block after the security-log
 * block. The stream therefore holds the parent data, version byte 5, the evtx list, then byte 0
 * and the ShowAll flag.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class EventLogAccountLockoutReportModel : BaseSecurityEventLogReportModel
    {
        #region Report parameters
        /// <summary>
        /// This is the report option exposed through ShowAll. It defaults to false and takes part
        /// in Copy, Equals and serialization.
        /// </summary>
        private bool showAll;
        #endregion

        #region Previous object versions
        /// <summary>
        /// This is the only format version of this class's block, and SerializeIn rejects any other
        /// value.
        /// </summary>
        private const byte VERSION_0 = 0;
        #endregion

        public override ReportTypes Type => ReportTypes.EvtAccountLockout;

        public override string DefaultName => Resources.REPORT_NAME_EVT_ACCOUNT_LOCKOUT;

        public override string Description => Resources.REPORT_NAME_EVT_ACCOUNT_LOCKOUT_DESC;

        public override string HelpTopic => "Report Event Log Account Lockout";


        #region constructor(s)
        public EventLogAccountLockoutReportModel()
            : base()
        {
        }
        public EventLogAccountLockoutReportModel(ReportModel reportModel) : base(reportModel)
        {
        }
        /// <summary>
        /// No extra column check is made here, unlike the account management report. The base
        /// constructor supplies defaults only when the stored column list is empty.
        /// </summary>
        public EventLogAccountLockoutReportModel(ReportModel reportModel, BinaryReader br)
            : base(reportModel, br)
        {
        }
        public EventLogAccountLockoutReportModel(ReportModel reportModel, EventLogAccountLockoutReportModel model)
            : base(reportModel, model)
        {
        }
        #endregion constructor(s)

        protected override void InitializeColumnsModel()
        {
            // Runs from the base constructor, before this constructor's body. Lock and unlock
            // counts are typed INT, and their times are typed DATETIME.
            ColumnsModel.Columns = new ListModel<ColumnModel>(new ColumnModel[]
            {
                new ColumnModel("LEVEL_IMAGE", null, XPlatformShared.Data.DataTableDataTypes.IMAGE),
                new ColumnModel("LEVEL", XPlatformShared.Data.DataTableDataTypes.STRING),
                new ColumnModel("DATE", "TIME", XPlatformShared.Data.DataTableDataTypes.DATETIME),
                new ColumnModel("HOST", XPlatformShared.Data.DataTableDataTypes.STRING),
                new ColumnModel("EVENT",XPlatformShared.Data.DataTableDataTypes.HYPERLINK),
                new ColumnModel("LOCKED", XPlatformShared.Data.DataTableDataTypes.BOOL),
                new ColumnModel("ACCOUNT", XPlatformShared.Data.DataTableDataTypes.STRING),
                new ColumnModel("TIME_LOCKED", XPlatformShared.Data.DataTableDataTypes.DATETIME),
                new ColumnModel("EVT_CALLER_COMPUTER_NAME"),
                new ColumnModel("LAST_TIME_UNLOCKED", XPlatformShared.Data.DataTableDataTypes.DATETIME),
                new ColumnModel("LOCKOUT_LAST_UNLOCKED_BY"),
                new ColumnModel("TIMES_LOCKED", XPlatformShared.Data.DataTableDataTypes.INT),
                new ColumnModel("TIMES_UNLOCKED", XPlatformShared.Data.DataTableDataTypes.INT),
            });
            ColumnsModel.SortByColumn = "DATE";
            ColumnsModel.SortDirection = ListSortDirection.Descending;
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            BaseSecurityEventLogReportModel model = baseModel as BaseSecurityEventLogReportModel;
            if (model != null)
            {
                EventLogAccountLockoutReportModel localModel = (EventLogAccountLockoutReportModel)model;
                // Only the ShowAll option is added on top of what the base copy brings over.
                showAll = localModel.showAll;
            }
        }

        public override string DisplayType => DefaultName;


        public bool ShowAll
        {
            get
            {
                return showAll;
            }
            set
            {
                // The inherited dirty field is raised only on a real change, so assigning the
                // current value keeps the model clean.
                if (showAll != value)
                {
                    showAll = value;
                    isDirty = true;
                }
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            int version = br.ReadByte();
            // This check runs after the security-log block has been read, so that block must be
            // complete in the stream before this class's version byte.
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            showAll = br.ReadBoolean();
        }


        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            // Written after the version byte, in the same order that SerializeIn reads it back.
            bw.Write(showAll);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            EventLogAccountLockoutReportModel value = obj as EventLogAccountLockoutReportModel;
            if (value != null)
            {
                if (base.Equals(obj))
                {
                    // ShowAll is the only field compared beyond the base checks.
                    if (showAll != value.showAll)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // ShowAll is left out of the hash, so models that differ only in it share a hash code.
            return base.GetHashCode();
        }
    }
}
