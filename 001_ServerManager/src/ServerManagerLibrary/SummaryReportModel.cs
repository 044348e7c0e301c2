/*
 * Describes a summary report's settings: the template groups and templates it covers, how results
 * are grouped, which result kinds are hidden, a set of column flags and a list of
 * per-template-type group options. Edits go through properties whose setters raise the dirty flag;
 * IsDirty also polls the id lists and every options entry. SerializeOut always writes the version
 * 6 layout, while SerializeIn reads versions 0 through 6 and fills in defaults for fields that
 * older layouts lack. GetHostOptionsModel turns the column flags into a column set, and
 * GetTemplateOptionsModel finds or creates the options for one template type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XPlatformShared.API.Common;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Summary Report Type Options
    /// </summary>
    [Serializable]
    public class SummaryReportModel : BaseReportTypeModel
    {
        #region Constants

        /// <summary>
        /// SerializeIn accepts these version byte values, and the value it reads decides which
        /// fields are present in the stream.
        /// </summary>
        public const byte VERSION_0 = 0;        // None
        public const byte VERSION_1 = 1;        // Add MonitorImage, status, host, template, duration, time, next time, message, trigger message 
        public const byte VERSION_2 = 2;
        public const byte VERSION_3 = 3;        // add windows event and ping equipmentModels
        public const byte VERSION_4 = 4;        // Completely remove TemplateModel's
        public const byte VERSION_5 = 5;        // Change WMINamespace -> RemoteManagement
        public const byte VERSION_6 = 6;

        #endregion

        #region Properties

        private bool execute = false;
        /// <summary>
        /// These are foreign key id lists for the template groups and templates the report covers.
        /// They are set by the ReportModel constructor, Copy and SerializeIn; the parameterless
        /// constructor leaves them null.
        /// </summary>
        private FkIdsModel templateGroupsModel;
        private FkIdsModel templatesModel;
        /// <summary>
        /// This is the grouping mode that SummaryReportResultModel.ToRow switches on to pick the
        /// middle cells of each row.
        /// </summary>
        protected SummaryReportGroupByTypes groupBy = SummaryReportGroupByTypes.Host;
        private bool hideInfoResults = false;
        private bool hideErrorResults = false;
        /// <summary>
        /// The column flags run from statusImage to triggerMessage. SerializeOut writes each one as
        /// a single boolean in this declaration order, and Equals compares all of them.
        /// </summary>
        private bool statusImage = false;
        private bool status = false;
        private bool host = false;
        private bool template = false;
        /// <summary>
        /// Has no initializer, so it stays false until a constructor, Copy, its property or a
        /// stream of version 5 or later sets it.
        /// </summary>
        private bool isRunning;
        private bool duration;
        private bool lastTime = false;
        private bool nextTime = false;
        public bool message = false;
        private bool triggerMessage = false;

        #endregion

        public override ReportTypes Type
        {
            get
            {
                return ReportTypes.Summary;
            }
        }

        public override string DefaultName
        {
            get
            {
                return Resources.REPORT_NAME_SUMMARY;
            }
        }

        public override string Description
        {
            get
            {
                return Resources.REPORT_NAME_SUMMARY_DESC;
            }
        }

        public override string HelpTopic
        {
            get
            {
                return "Report Summary";
            }
        }

        /// <summary>
        /// Holds the options for each template type. Copy rebuilds this list through ReportFactory,
        /// and SerializeIn appends to it, leaving out entries of type None.
        /// </summary>
        public List<SummaryReportGroupOptionsModel> TemplateOptionsModels { get; private set; } = new List<SummaryReportGroupOptionsModel>();

        #region Constructor

        public SummaryReportModel() 
        {
        }

        /// <summary>
        /// Turns on every column flag except message and starts with empty id lists.
        /// </summary>
        public SummaryReportModel(ReportModel reportModel)
            : base(reportModel)
        {
            this.statusImage = true;
            this.status = true;
            this.host = true;
            this.template = true;
            this.isRunning = true;
            this.duration = true;
            this.lastTime = true;
            this.nextTime = true;
            this.message = false;
            this.triggerMessage = true;

            this.templatesModel = new FkIdsModel();
            this.templateGroupsModel = new FkIdsModel();
        }

        public SummaryReportModel(ReportModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        public SummaryReportModel(ReportModel parent, SummaryReportModel model)
            : base(parent)
        {
            // Runs after the base constructor so that the fields of model are copied onto this
            // instance.
            this.Copy(model);
        }

        #endregion

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            SummaryReportModel model = baseModel as SummaryReportModel;
            if (model == null)
                return;

            // The copy gets its own FkIdsModel objects, built from the source's lists, rather than
            // sharing the source's instances.
            this.templateGroupsModel = new FkIdsModel(model.templateGroupsModel);
            this.templatesModel = new FkIdsModel(model.templatesModel);

            this.execute = model.execute;
            this.groupBy = model.groupBy;
            this.hideInfoResults = model.hideInfoResults;
            this.hideErrorResults = model.hideErrorResults;

            this.statusImage = model.statusImage;
            this.status = model.status;
            this.host = model.host;
            this.template = model.template;
            this.isRunning = model.isRunning;
            this.duration = model.duration;
            this.lastTime = model.lastTime;
            this.nextTime = model.nextTime;
            this.message = model.message;
            this.triggerMessage = model.triggerMessage;

            // Rebuilds the options list: each source entry goes through ReportFactory with its own
            // type, and any entry the factory returns as null is left out.
            this.TemplateOptionsModels.Clear();
            foreach (SummaryReportGroupOptionsModel groupOptionsModel in model.TemplateOptionsModels)
            {
                SummaryReportGroupOptionsModel summaryReportTemplateOptionsModel = 
                    ReportFactory.CreateSummaryReportTemplateOptionsModel(groupOptionsModel.Type, groupOptionsModel);
                if (summaryReportTemplateOptionsModel != null)
                {
                    this.TemplateOptionsModels.Add(summaryReportTemplateOptionsModel);
                }
            }
        }

        #region Overidden Properties

        public override string DisplayType
        {
            get
            {
                return this.DefaultName;
            }
        }

        #endregion

        #region Summary Properties

        public FkIdsModel TemplateGroupsModel
        {
            get
            {
                return this.templateGroupsModel;
            }
            set
            {
                // Assigning either id list marks the report dirty without comparing, even when the
                // same instance is assigned again.
                this.templateGroupsModel = value;
                this.isDirty = true;
            }
        }

        public FkIdsModel TemplatesModel
        {
            get
            {
                return this.templatesModel;
            }
            set
            {
                this.templatesModel = value;
                this.isDirty = true;
            }
        }

        public bool Execute
        {
            get
            {
                return this.execute;
            }
            set
            {
                // The setters from Execute through TriggerMessage compare first and raise the
                // dirty flag only when the value actually changes.
                if (this.execute != value)
                {
                    this.execute = value;
                    this.isDirty = true;
                }
            }
        }

        public SummaryReportGroupByTypes GroupBy
        {
            get
            {
                return this.groupBy;
            }
            set
            {
                if (this.groupBy != value)
                {
                    this.groupBy = value;
                    this.isDirty = true;
                }
            }
        }

        public bool HideInfoResults
        {
            get
            {
                return this.hideInfoResults;
            }
            set
            {
                if (this.hideInfoResults != value)
                {
                    this.hideInfoResults = value;
                    this.isDirty = true;
                }
            }
        }

        public bool HideErrorResults
        {
            get
            {
                return this.hideErrorResults;
            }
            set
            {
                if (this.hideErrorResults != value)
                {
                    this.hideErrorResults = value;
                    this.isDirty = true;
                }
            }
        }

        public bool StatusImage
        {
            get
            {
                return this.statusImage;
            }
            set
            {
                if (this.statusImage != value)
                {
                    this.statusImage = value;
                    this.isDirty = true;
                }
            }
        }

        public bool Status
        {
            get
            {
                return this.status;
            }
            set
            {
                if (this.status != value)
                {
                    this.status = value;
                    this.isDirty = true;
                }
            }
        }

        public bool Host
        {
            get
            {
                return this.host;
            }
            set
            {
                if (this.host != value)
                {
                    this.host = value;
                    this.isDirty = true;
                }
            }
        }

        public bool Template
        {
            get
            {
                return this.template;
            }
            set
            {
                if (this.template != value)
                {
                    this.template = value;
                    this.isDirty = true;
                }
            }
        }

        public bool IsRunning
        {
            get
            {
                return isRunning;
            }
            set
            {
                if (isRunning != value)
                {
                    isRunning = value;
                    this.isDirty = true;
                }
            }
        }

        public bool Duration
        {
            get
            {
                return duration;
            }
            set
            {
                if (duration != value)
                {
                    duration = value;
                    this.isDirty = true;
                }
            }
        }

        public bool LastTime
        {
            get
            {
                return this.lastTime;
            }
            set
            {
                if (this.lastTime != value)
                {
                    this.lastTime = value;
                    this.isDirty = true;
                }
            }
        }

        public bool NextTime
        {
            get
            {
                return this.nextTime;
            }
            set
            {
                if (this.nextTime != value)
                {
                    this.nextTime = value;
                    this.isDirty = true;
                }
            }
        }

        public bool Message
        {
            get
            {
                return this.message;
            }
            set
            {
                if (this.message != value)
                {
                    this.message = value;
                    this.isDirty = true;
                }
            }
        }

        public bool TriggerMessage
        {
            get
            {
                return this.triggerMessage;
            }
            set
            {
                if (this.triggerMessage != value)
                {
                    this.triggerMessage = value;
                    this.isDirty = true;
                }
            }
        }

        #endregion

        #region ICopy

        public override bool IsDirty
        {
            get
            {
                // Reports dirty if any of these is set: the base flag, either id list, any options
                // entry or this class's own isDirty field. The checks stop at the first one found.
                if (base.IsDirty)
                    return true;
                if (this.templateGroupsModel.IsDirty)
                    return true;
                if (this.templatesModel.IsDirty)
                    return true;
                foreach (SummaryReportGroupOptionsModel model in this.TemplateOptionsModels)
                {
                    if (model.IsDirty)
                        return true;
                }
                return this.isDirty;
            }
            set
            {
                // Only false is acted on: it clears the id lists, every options entry and then the
                // base flag. Assigning true does nothing here.
                if (value == false)
                {
                    this.templateGroupsModel.IsDirty = false;
                    this.templatesModel.IsDirty = false;
                    foreach (SummaryReportGroupOptionsModel model in this.TemplateOptionsModels)
                    {
                        model.IsDirty = false;
                    }
                    base.IsDirty = value;
                }
            }
        }

        #endregion

        #region Summary Methods

        public bool References(TemplateModel model)
        {
            // Scans the template ids one by one for the given template's Id; the template group
            // list is not checked.
            foreach (uint templateId in this.templatesModel.Ids)
            {
                if (templateId == model.Id)
                    return true;
            }
            return false;
        }

        public void RemoveReferences(TemplateModel model)
        {
            // Loops over a snapshot array so RemoveId can change the id list during the loop;
            // every matching id is removed, including duplicates.
            foreach (uint templateId in this.templatesModel.Ids.ToArray())
            {
                if (templateId == model.Id)
                    this.templatesModel.RemoveId(templateId);
            }
        }

        #endregion

        #region Serialization

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // After the base data, the layout is: version byte, two id lists, execute, groupBy as
            // a byte, the two hide flags, the column flags, then a ushort count of options
            // entries, each preceded by a ushort template type.
            byte version = br.ReadByte();
            if ((version < VERSION_0) || (version > VERSION_6))
                throw new VersionException(this, version);

            this.templateGroupsModel = new FkIdsModel(br);
            this.templatesModel = new FkIdsModel(br);

            this.execute = br.ReadBoolean();
            this.groupBy = (SummaryReportGroupByTypes)br.ReadByte();
            this.hideInfoResults = br.ReadBoolean();
            this.hideErrorResults = br.ReadBoolean();

            // Column flags exist only from version 1 on.
            if (version > VERSION_0)
            {
                this.statusImage = br.ReadBoolean();
                this.status = br.ReadBoolean();
                this.host = br.ReadBoolean();
                this.template = br.ReadBoolean();
                // isRunning and duration were added in version 5; for versions 1 to 4 they keep
                // whatever value the instance already held.
                if (version > VERSION_4)
                {
                    this.isRunning = br.ReadBoolean();
                    this.duration = br.ReadBoolean();
                }
                this.lastTime = br.ReadBoolean();
                this.nextTime = br.ReadBoolean();
                this.message = br.ReadBoolean();
                // Before version 3 only one message flag was stored, and it is moved to
                // triggerMessage. For example, a version 2 stream with message true yields
                // triggerMessage true and message false.
                if (version > VERSION_2)
                {
                    this.triggerMessage = br.ReadBoolean();
                }
                else
                {
                    this.triggerMessage = this.message;
                    this.message = false;
                }
            }
            else
            {
                // Version 0 had no column flags, so the same defaults as the ReportModel
                // constructor are applied.
                this.statusImage = true;
                this.status = true;
                this.host = true;
                this.template = true;
                this.isRunning = true;
                this.duration = true;
                this.lastTime = true;
                this.nextTime = true;
                this.message = false;
                this.triggerMessage = true;
            }

            ushort cGroupOptionsModels = br.ReadUInt16();
            for (ushort i = 0; i < cGroupOptionsModels; ++i)
            {
                // Each entry is prefixed by its template type, and the report's version is passed
                // to the factory together with the reader.
                TemplateTypes templateType = (TemplateTypes)br.ReadUInt16();
                SummaryReportGroupOptionsModel summaryReportTemplateOptions =
                    ReportFactory.CreateSummaryReportTemplateOptionsModel(version, templateType, br);
                // A null result or an entry of type None is not kept.
                if ((summaryReportTemplateOptions == null) || (summaryReportTemplateOptions.Type == TemplateTypes.None))
                    continue;

                this.TemplateOptionsModels.Add(summaryReportTemplateOptions);
            }

            if (version < VERSION_4)
            {
                // Loops over a snapshot so entries can be removed during the loop; WindowsEvent
                // and Ping options read from versions before 4 are dropped.
                foreach (SummaryReportGroupOptionsModel model in this.TemplateOptionsModels.ToArray())
                {
                    TemplateTypes type = model.Type;
                    if ((type == TemplateTypes.WindowsEvent) || (type == TemplateTypes.Ping))
                    {
                        this.TemplateOptionsModels.Remove(model);
                    }
                }
            }

            if(version < VERSION_6)
            {
                // For any version before 6 the loop above still runs, so the entries are read from
                // the stream and then discarded.
                this.TemplateOptionsModels.Clear();
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always writes version 6 with every field, so a saved report reads back with no
            // defaults filled in.
            bw.Write(VERSION_6);
            this.templateGroupsModel.SerializeOut(bw);
            this.templatesModel.SerializeOut(bw);

            bw.Write(this.execute);
            bw.Write((byte)this.groupBy);
            bw.Write(this.hideInfoResults);
            bw.Write(this.hideErrorResults);

            bw.Write(this.statusImage);
            bw.Write(this.status);
            bw.Write(this.host);
            bw.Write(this.template);
            bw.Write(this.isRunning);
            bw.Write(this.duration);
            bw.Write(this.lastTime);
            bw.Write(this.nextTime);
            bw.Write(this.message);
            bw.Write(this.triggerMessage);

            // The count is written as a ushort to match ReadUInt16 on the read side. Each entry
            // writes its type first because SummaryReportGroupOptionsModel does not write its own
            // type.
            bw.Write((ushort)this.TemplateOptionsModels.Count);
            foreach (SummaryReportGroupOptionsModel templateOptionsModel in this.TemplateOptionsModels)
            {
                bw.Write((ushort)templateOptionsModel.Type);
                templateOptionsModel.SerializeOut(bw);
            }
        }

        #endregion

        public SummaryReportGroupOptionsModel GetTemplateOptionsModel(TemplateTypes type)
        {
            // Returns the first stored entry of the type. Otherwise it returns a new one from
            // ReportFactory, which is not added to TemplateOptionsModels.
            foreach(SummaryReportGroupOptionsModel model in this.TemplateOptionsModels)
            {
                if (model.Type == type)
                    return model;
            }
            return ReportFactory.CreateSummaryReportTemplateOptionsModel(type);
        }

        public SummaryReportGroupOptionsModel GetHostOptionsModel()
        {
            // Builds a new options model that the report does not store. Its eight columns take
            // their third argument from the matching column flags; host and isRunning have no
            // column here.
            SummaryReportGroupOptionsModel model = new SummaryReportGroupOptionsModel();
            ColumnModel[] columns = new ColumnModel[] 
            {
                new ColumnModel("LEVEL_IMAGE", DataTableDataTypes.IMAGE, statusImage),
                new ColumnModel("STATUS", DataTableDataTypes.STRING, status),
                new ColumnModel("TEMPLATE", DataTableDataTypes.STRING, template),
                new ColumnModel("DURATION", DataTableDataTypes.TIMESPAN, duration),
                new ColumnModel("TIME", DataTableDataTypes.DATETIME, lastTime),
                new ColumnModel("NEXT_TIME_TITLE", DataTableDataTypes.DATETIME, nextTime),
                new ColumnModel("MESSAGE", DataTableDataTypes.STRING, message),
                new ColumnModel("TRIGGER_MESSAGE", DataTableDataTypes.STRING, triggerMessage)
            };
            model.ColumnsModel.Columns = new ListModel<ColumnModel>(columns);
            return model;
        }

        /// <summary>
        /// Equals override that does not check the IsDirty members
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            SummaryReportModel model = obj as SummaryReportModel;
            if (model == null)
                return false;

            // Compares every stored setting; the dirty state plays no part.
            if (this.execute != model.execute)
                return false;
            if (this.groupBy != model.groupBy)
                return false;
            if (this.hideInfoResults != model.hideInfoResults)
                return false;
            if (this.hideErrorResults != model.hideErrorResults)
                return false;
            if (this.statusImage != model.statusImage)
                return false;
            if (this.status != model.status)
                return false;
            if (this.host != model.host)
                return false;
            if (this.template != model.template)
                return false;
            if (this.isRunning != model.isRunning)
                return false;
            if (this.duration != model.duration)
                return false;
            if (this.lastTime != model.lastTime)
                return false;
            if (this.nextTime != model.nextTime)
                return false;
            if (this.message != model.message)
                return false;
            if (this.triggerMessage != model.triggerMessage)
                return false;

            if (!this.templateGroupsModel.Equals(model.templateGroupsModel))
                return false;
    
            if (!this.templatesModel.Equals(model.templatesModel))
                return false;

            // The options lists must match entry by entry in the same order, so the same entries
            // in a different order compare unequal.
            if (this.TemplateOptionsModels.Count != model.TemplateOptionsModels.Count)
                return false;
            for (int i = 0; i < this.TemplateOptionsModels.Count; ++i)
            {
                if (!this.TemplateOptionsModels[i].Equals(model.TemplateOptionsModels[i]))
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
