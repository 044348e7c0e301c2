/*
 * Report settings for a hash check report: a ten-column default layout plus two flags,
 * HideInfoResults and HideErrorResults. A new report hides info results and builds the default
 * columns, while the stream and copy constructors rely on the base. After the base data the stream
 * holds a version byte and the two flags; version 0 streams also carry a column options block,
 * after which the defaults replace the columns. Copy and Equals include both flags.
 */
using System;
using System.ComponentModel;
using System.IO;
using static XPlatformShared.Data.DataTableDataTypes;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class HashCheckReportModel : BaseStandardLogReportModel
    {
        /// <summary>
        /// Version byte written after the base data; version 0 streams also store a
        /// ColumnOptionsModel after the flags.
        /// </summary>
        const byte VERSION_0 = 0;
        const byte VERSION_1 = 1;

        public override ReportTypes Type { get { return ReportTypes.HashCheck; } }
        public override string DefaultName { get { return Resources.REPORT_NAME_HASHCHECK; } }
        public override string Description { get { return Resources.REPORT_NAME_HASHCHECK; } }
        public override string HelpTopic { get { return "Report Hash Check"; } }

        #region Constructors

        public HashCheckReportModel()
        {
        }   // special signature only used by list models

        public HashCheckReportModel(ReportModel reportModel)
            : base(reportModel)
        {
            // must match SerializeIn
            hideInfoResults = true;

            InitializeColumnsModel();
        }

        public HashCheckReportModel(ReportModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        public HashCheckReportModel(ReportModel parent, BaseLogReportModel model) 
            : base(parent, model)
        {
        }

        #endregion

        /// <summary>
        /// Flags are copied only from another HashCheckReportModel; any other source leaves them
        /// unchanged.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            HashCheckReportModel model = baseModel as HashCheckReportModel;
            if (model != null)
            {
                hideInfoResults = model.hideInfoResults;
                hideErrorResults = model.hideErrorResults;
            }
        }

        /// <summary>
        /// Ten columns with no grouping, sorted by DATE descending so the newest results list
        /// first; LEVEL_IMAGE takes Resources.LEVEL as its second argument, whereas the event log
        /// layouts pass null there.
        /// </summary>
        private void InitializeColumnsModel()
        {
            ColumnsModel.Columns = new ListModel<ColumnModel>
            {
                new ColumnModel("LEVEL_IMAGE", Resources.LEVEL, Image, true),
                new ColumnModel("STATUS", String, true),
                new ColumnModel("DATE", "TIME", EventTimeDay, true),
                new ColumnModel("HOST", String, true),
                new ColumnModel("LOG", String, true),
                new ColumnModel("LOG_TYPE", String, true),
                new ColumnModel("DATABASE", String, true),
                new ColumnModel("TABLE", String, true),
                new ColumnModel("RECORD_ID", Long, true),
                new ColumnModel("MESSAGE", String, true)
            };

            ColumnsModel.SortByColumn = "DATE";
            ColumnsModel.SortDirection = ListSortDirection.Descending;
        }

        public override string DisplayType { get { return DefaultName; } }
        /// <summary>
        /// Reading Logs always throws NotSupportedException for this report type.
        /// </summary>
        public override string Logs { get { throw new NotSupportedException(); } }

        private bool hideInfoResults;

        /// <summary>
        /// A different value marks the model dirty; assigning the current value leaves the dirty
        /// flag alone.
        /// </summary>
        public bool HideInfoResults
        {
            get
            {
                return hideInfoResults;
            }
            set
            {
                if (hideInfoResults != value)
                {
                    hideInfoResults = value;
                    isDirty = true;
                }
            }
        }

        private bool hideErrorResults;

        /// <summary>
        /// Same change-only dirty marking as HideInfoResults.
        /// </summary>
        public bool HideErrorResults
        {
            get
            {
                return hideErrorResults;
            }
            set
            {
                if (hideErrorResults != value)
                {
                    hideErrorResults = value;
                    isDirty = true;
                }
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte follows the base data; anything above VERSION_1 throws
            // VersionException.
            int version = br.ReadByte();
            if ((version < VERSION_0) || (version > VERSION_1))
            {
                throw new VersionException(this, version);
            }

            // Both flags are read in the order SerializeOut writes them, info before error.
            hideInfoResults = br.ReadBoolean();
            hideErrorResults = br.ReadBoolean();


            if (version == VERSION_0)
            {
                // The block is read so that the reader ends up past it; the column list then comes
                // from the defaults.
                var columnOptionsModel = new ColumnOptionsModel(br);
                // column options never really changed so the version of what we are currently using
                // should be wholly compatible with the version 0
                InitializeColumnsModel();
            }

        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always writes version 1, so no column options block follows the flags.
            bw.Write(VERSION_1);

            bw.Write(hideInfoResults);
            bw.Write(hideErrorResults);
        }

        public override bool Equals(object obj)
        {
            bool result = false;

            HashCheckReportModel model = obj as HashCheckReportModel;
            if(null != model)
            {
                // Equal only when the object is a HashCheckReportModel and the base data and both
                // flags match.
                result = base.Equals(obj)
                    && (hideInfoResults == model.hideInfoResults)
                    && (hideErrorResults == model.hideErrorResults);
            }

            return result;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
