/*
 * Holds the settings of an event log report: the column layout inherited from
 * BaseStandardLogReportModel, an EventLogItemsReportModel that answers Logs and the column
 * indexer, and a list of EVTX file strings. New reports get a fixed default column set from
 * Initialize. Reports read from a stream are checked after the base has loaded them, and the
 * defaults replace the stored columns when those are empty, lack FLAG or hold an EVENT column of
 * another type. Persistence writes the base data, a version byte, the item model and then the EVTX
 * list. Dirty state, copying and equality take both child models into account.
 */
using System;
using System.ComponentModel;
using System.IO;
using static XPlatformShared.Data.DataTableDataTypes;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class EventLogReportModel : BaseStandardLogReportModel
    {
        /// <summary>
        /// Version byte written after the base data; version 0 streams have no EVTX file list.
        /// </summary>
        const byte VERSION_0 = 0;
        const byte VERSION_1 = 1;

        public override ReportTypes Type { get { return ReportTypes.EventLog; } }
        public override string DefaultName { get { return Resources.REPORT_NAME_EVENT_LOG; } }
        public override string Description { get { return Resources.REPORT_NAME_EVENT_LOG_DESC; } }
        public override string HelpTopic { get { return "Report Event Log"; } }

        public EventLogItemsReportModel EventLogItemsReportModel { get; private set; }
        public StringListModel EvtxFilesModel { get; private set; }

        #region Constructors

        /// <summary>
        /// Creates both child models but leaves the column list as the base sets it up, since
        /// Initialize is not called here.
        /// </summary>
        public EventLogReportModel()
        {
            EventLogItemsReportModel = new EventLogItemsReportModel();
            EvtxFilesModel = new StringListModel();
        }
                
        /// <summary>
        /// Constructor for a new report: starts from the default column layout with empty item and
        /// EVTX models.
        /// </summary>
        public EventLogReportModel(ReportModel reportModel) 
            : base(reportModel)
        {
            Initialize();
            EventLogItemsReportModel = new EventLogItemsReportModel();
            EvtxFilesModel = new StringListModel();
        }

        public EventLogReportModel(ReportModel parent, BinaryReader br)
            : base(parent, br)
        {
            // A stored layout with no columns is replaced by the defaults, and the later checks
            // are skipped because Initialize already builds all twelve columns.
            if(ColumnsModel.Columns.Count == 0)
            {
                Initialize();
                return;
            }

            // The defaults create LEVEL_IMAGE with a null string resource, so a stored resource
            // equal to the key itself is cleared to match.
            ColumnModel levelImageColumn = ColumnsModel.GetFromKey("LEVEL_IMAGE");
            if((null != levelImageColumn) && (levelImageColumn.StringResource == "LEVEL_IMAGE"))
            {
                // 2019/12/2 - don't think this should ever happen, but it did and was crashing SELTANIA. So fixing it
                levelImageColumn.StringResource = null;
            }

            ColumnModel eventColumn = ColumnsModel.GetFromKey("EVENT");
            // An EVENT column stored with any type other than Uinteger makes the whole stored
            // layout fall back to the defaults, which discards the user's column choices.
            if ((null != eventColumn) && (Uinteger != eventColumn.DataType))
            {
                Initialize();
                return;
            }

            // Layouts saved without a FLAG column are also rebuilt from the defaults.
            if (null == ColumnsModel.GetFromKey("FLAG"))
            {
                Initialize();
            }
        }

        public EventLogReportModel(ReportModel parent, BaseLogReportModel model)
            : base(parent, model)
        {
            // Either child still null after the base constructor is created empty, so that
            // IsDirty, SerializeOut and Equals can dereference both.
            if (EventLogItemsReportModel == null)
            {
                EventLogItemsReportModel = new EventLogItemsReportModel();
            }
            if (EvtxFilesModel == null)
            {
                EvtxFilesModel = new StringListModel();
            }
        }

        #endregion

        /// <summary>
        /// Base state is copied first; the two child models are then replaced with new objects
        /// built from the source's children, but only when the source is also an
        /// EventLogReportModel, otherwise the current children stay.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            EventLogReportModel model = baseModel as EventLogReportModel;
            if (model != null)
            {
                EventLogItemsReportModel = new EventLogItemsReportModel(model.EventLogItemsReportModel);
                EvtxFilesModel = new StringListModel(model.EvtxFilesModel);
            }
        }

        /// <summary>
        /// Replaces the whole column list with the twelve defaults, groups rows by HOST and sorts
        /// by DATE descending so the newest events come first.
        /// </summary>
        private void Initialize()
        {
            ColumnsModel.Columns = new ListModel<ColumnModel>
            {
                new ColumnModel("COUNT", Integer, false),
                new ColumnModel("LEVEL_IMAGE", (string)null, Image, true),
                new ColumnModel("LEVEL", String, true),
                new ColumnModel("DATE", "TIME", EventTimeDay, true),
                new ColumnModel("HOST", String, true),
                new ColumnModel("LOG", String, true),
                new ColumnModel("SOURCE", String, true), 
                new ColumnModel("EVENT", Uinteger, true), 
                new ColumnModel("CATEGORY", String, true), 
                new ColumnModel("USER", String, true), 
                new ColumnModel("FLAG", Flag, true), 
                new ColumnModel("MESSAGE", String, true)
            };
            ColumnsModel.GroupByColumn = "HOST";
            ColumnsModel.SortByColumn = "DATE";
            ColumnsModel.SortDirection = ListSortDirection.Descending;
        }

        public override string DisplayType { get { return DefaultName; } }
        /// <summary>
        /// The log selection text comes from the item model.
        /// </summary>
        public override string Logs { get { return EventLogItemsReportModel.Logs; } }

        /// <summary>
        /// Dirty when the base, the item model or the EVTX list reports a change; otherwise the
        /// local isDirty field decides.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }

                if (EventLogItemsReportModel.IsDirty)
                {
                    return true;
                }

                if (EvtxFilesModel.IsDirty)
                {
                    return true;
                }

                return isDirty;
            }
            set
            {
                // Only false is acted on: it clears the base flag and both child models' flags
                // together.
                if (!value)
                {
                    base.IsDirty = value;
                    EventLogItemsReportModel.IsDirty = false;
                    EvtxFilesModel.IsDirty = false;
                }
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte follows the base data; any value above VERSION_1 raises
            // VersionException.
            int version = br.ReadByte();
            if ((version < VERSION_0) || (version > VERSION_1))
            {
                throw new VersionException(this, version);
            }

            EventLogItemsReportModel = new EventLogItemsReportModel(br);
            // Version 0 streams end before the EVTX list, so an empty list is created instead of
            // reading one.
            if (version > VERSION_0)
            {
                EvtxFilesModel = new StringListModel(br);
            }
            else
            {
                EvtxFilesModel = new StringListModel();
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always writes version 1, so the EVTX list always follows the item model in the
            // stream.
            bw.Write(VERSION_1);

            EventLogItemsReportModel.SerializeOut(bw);

            EvtxFilesModel.SerializeOut(bw);
        }

        public override string this[string columnName]
        {
            get
            {
                // Column values are answered by the item model.
                return EventLogItemsReportModel[columnName];
            }
        }

        public override bool Equals(object obj)
        {
            bool result = false;

            // Equal only when the other object is an EventLogReportModel and the base data, the
            // item model and the EVTX list all match.
            EventLogReportModel model = obj as EventLogReportModel;
            if(null != model)
            {
                result = true
                    && base.Equals(obj)
                    && EventLogItemsReportModel.Equals(model.EventLogItemsReportModel)
                    && EvtxFilesModel.Equals(model.EvtxFilesModel);
            }
            
            return result;
        }

        public override int GetHashCode()
        {
            // Hashes base state only; models that are equal here also pass base.Equals, so they
            // share a hash whenever the base keeps its Equals and GetHashCode paired.
            return base.GetHashCode();
        }
    }
}
