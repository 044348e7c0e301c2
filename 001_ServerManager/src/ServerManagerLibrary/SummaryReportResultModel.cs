/*
 * Holds one row of a summary report: the host and template ids, the template subtype and the
 * monitor status for that pair. It also carries the report settings and a MonitorModel built from
 * the host and template. Only the ids, subtype and status are serialized, so an instance read from
 * a stream has no TypeModel or MonitorModel until they are assigned. ToRow turns an instance into
 * a list of cell values whose middle part depends on the report's GroupBy setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.API.Common;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class SummaryReportResultModel : BaseModel
    {
        private const byte VERSION_0 = 0;

        #region Properties

        public uint HostId { get; set; }

        public uint TemplateId { get; set; }
        public TemplateSubTypes TemplateSubType { get; set; }

        public MonitorStatusModel MonitorStatus { get; set; }
        public ResultModel ResultModel
        {
            get
            {
                // The null-conditional operator short-circuits the whole chain, so this returns
                // null when no status is set.
                return this.MonitorStatus?.SResultModel.ResultModel;
            }
        }

        public SummaryReportModel TypeModel { get; set; }
        public MonitorModel MonitorModel { get; set; }

        public Func<SummaryReportResultModel, int, DirectoryInfo, string> GetImage;

        #endregion

        #region Constructors

        public SummaryReportResultModel()
        {
        }

        public SummaryReportResultModel(BinaryReader br)
            : base(br)
        {
        }

        public SummaryReportResultModel(SummaryReportModel typeModel, HostModel hostModel, TemplateModel templateModel)
        {
            this.TypeModel = typeModel;
            // Host and Template are read back through this MonitorModel rather than stored as
            // separate fields.
            this.MonitorModel = new MonitorModel(hostModel, templateModel);
            this.HostId = hostModel.Id;
            this.TemplateId = templateModel.Id;
            this.TemplateSubType = templateModel.TypeModel.SubType;
        }

        public SummaryReportResultModel(SummaryReportModel typeModel, HostModel hostModel, TemplateModel templateModel, MonitorStatusModel status)
            : this(typeModel, hostModel, templateModel)
        {
            // The status instance is assigned as given, so the copy constructor leaves both
            // objects referring to the same MonitorStatusModel.
            this.MonitorStatus = status;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="summaryReportResult">original</param>
        public SummaryReportResultModel(SummaryReportResultModel summaryReportResult)
            : this(summaryReportResult.TypeModel, summaryReportResult.Host, summaryReportResult.Template, summaryReportResult.MonitorStatus)
        {
        }
        #endregion
 
        public HostModel Host
        {
            get
            {
                return this.MonitorModel?.Host ?? null;
            }
        }

        public TemplateModel Template
        {
            get
            {
                return this.MonitorModel?.Template ?? null;
            }
        }

        public ulong HashCode
        {
            get
            {
                // Zero when no MonitorModel is set.
                return this.MonitorModel?.HashCode ?? 0;
            }
        }

        #region Serialization

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            if (version != VERSION_0)
                throw new VersionException(this, version);

            // After the version byte, the layout is: host id, template id, subtype as a ushort,
            // then the monitor status.
            this.HostId = br.ReadUInt32();
            this.TemplateId = br.ReadUInt32();
            this.TemplateSubType = (TemplateSubTypes)br.ReadUInt16();
            this.MonitorStatus = new MonitorStatusModel(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.Write(this.HostId);
            bw.Write(this.TemplateId);
            bw.Write((ushort)this.TemplateSubType);
            this.MonitorStatus.SerializeOut(bw);
        }
        #endregion

        #region Public Methods

        public List<object> ToRow(DataTableEx dt)
        {
            List<object> row = new List<object>();

            // Returns an empty row when the settings, host or template are missing, which is the
            // case straight after deserialization.
            if ((this.TypeModel == null) || (this.Host == null) || (this.Template == null))
                return row;

            // The row starts with fixed cells: state level, running flag and state text. The
            // grouping cells follow, then time, duration, next time, message and trigger messages.
            // For example, Template grouping puts the host text and then the template type's cells
            // in the middle.
            row.Add(this.ResultModel.State.ToLevel());
            row.Add(this.MonitorStatus.IsRunning);
            row.Add(this.ResultModel.State.ToString());

            switch (this.TypeModel.GroupBy)
            {
                case SummaryReportGroupByTypes.Host:
                    // The host text is added only when the table has a HOST column; the template
                    // name follows either way.
                    if (dt.GetColumnFromKey("HOST") != null)
                    {
                        row.Add(this.Host.ToString());
                    }
                    this.AddHostColumns(row);
                    break;
                case SummaryReportGroupByTypes.Template:
                    this.AddTemplateColumns(dt, row);
                    break;
                case SummaryReportGroupByTypes.TemplateType:
                    this.AddTemplateTypeColumns(dt, row);
                    break;
            }
            // A GroupBy value with no case above adds no middle cells, so the row goes straight
            // from state text to time.
            row.Add(this.ResultModel.Time);
            row.Add(this.ResultModel.Duration);
            row.Add(this.MonitorStatus.NextTime);
            row.Add(this.ResultModel.Message);
            row.Add(this.ResultModel.TriggerMessages);
            return row;
        }

        #endregion

        #region Private Methods

        private void AddHostColumns(List<object> row)
        {
            row.Add(this.Template.Name);
        }

        private void AddTemplateColumns(DataTableEx dt, List<object> row)
        {
            row.Add(this.Host.ToString());
            this.AddTemplateColumnsEx(dt, row);
        }
        private void AddTemplateTypeColumns(DataTableEx dt, List<object> row)
        {
            row.Add(this.Host.ToString());
            row.Add(this.Template.Name);
            this.AddTemplateColumnsEx(dt, row);
        }

        private void AddTemplateColumnsEx(DataTableEx dt, List<object> row)
        {
            // The cells come from the template's type model, which is given the table and this
            // row's result.
            foreach (object cell in this.Template.TypeModel.GetCells(dt, this.ResultModel))
            {
                row.Add(cell);
            }
        }
        #endregion
    }
}
