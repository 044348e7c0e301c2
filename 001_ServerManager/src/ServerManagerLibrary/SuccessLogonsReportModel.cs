/*
 * Report settings for successful logon reports built on BaseSecurityEventLogReportModel: six flags
 * for the count column, the summary and the 4624, 4634, 4647 and 4768 entries, plus a
 * LogonTypesModel and one column set per entry type beside the inherited summary ColumnsModel. A
 * new report turns on the count, 4624, 4768 and the summary, and builds each column set from its
 * view model's CreateColumnsModel. After the base data the stream holds a version byte, the six
 * flags, the logon types and the four column sets. Version 0 lacks the column sets, so defaults
 * are built, and before version 2 a summary forces 4624 and 4768 on.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class SuccessLogonsReportModel : BaseSecurityEventLogReportModel
    {
        /// <summary>
        /// Reading accepts versions 0 through 2, including version 1, which has no constant of its
        /// own.
        /// </summary>
        const byte VERSION_0 = 0;
        const byte VERSION_2 = 2;

        public override ReportTypes Type { get { return ReportTypes.SuccessLogons; } }
        public override string DefaultName { get { return Resources.REPORT_NAME_EVT_SUCCESS_LOGONS; } }
        public override string Description { get { return Resources.REPORT_NAME_EVT_SUCCESS_LOGONS_DESC; } }
        public override string HelpTopic { get { return "Report Success Logons"; } }

        /// <summary>
        /// Report flags; each public setter marks the model dirty only when the value changes, and
        /// SerializeIn and SerializeOut keep them in this order.
        /// </summary>
        private bool showCount;
        private bool logon4624;
        private bool logon4634;
        private bool logon4647;
        private bool logon4768;
        private bool summary;

        /// <summary>
        /// Per-entry column sets kept beside the inherited ColumnsModel, which holds the summary
        /// columns.
        /// </summary>
        public LogonTypesModel LogonTypesModel { get; private set; }
        public ColumnsModel ColumnsModel4624 { get; private set; }
        public ColumnsModel ColumnsModel4634 { get; private set; }
        public ColumnsModel ColumnsModel4647 { get; private set; }
        public ColumnsModel ColumnsModel4768 { get; private set; }


        public SuccessLogonsReportModel()
        {
        }   // special signature only used by list models

        /// <summary>
        /// New report defaults: count, 4624, 4768 and summary on, 4634 and 4647 off.
        /// </summary>
        public SuccessLogonsReportModel(ReportModel reportModel)
            : base(reportModel)
        {
            // these MUST be in SerializeIn as well
            showCount = true;
            logon4624 = true;
            logon4634 = false;
            logon4647 = false;
            logon4768 = true;
            summary = true;

            LogonTypesModel = new LogonTypesModel();

            // The inherited ColumnsModel becomes the summary layout, and each entry type gets its
            // own set.
            ColumnsModel = SuccessLogonSummaryEntryViewModel.CreateColumnsModel();
            ColumnsModel4624 = SecurityEntry4624ViewModel.CreateColumnsModel();
            ColumnsModel4634 = SecurityEntry4634ViewModel.CreateColumnsModel();
            ColumnsModel4647 = SecurityEntry4647ViewModel.CreateColumnsModel();
            ColumnsModel4768 = SecurityEntry4768ViewModel.CreateColumnsModel();
        }

        public SuccessLogonsReportModel(ReportModel reportModel, BinaryReader br)
            : base(reportModel, br)
        {
        }   // this is for deserialization when editing a report template

        public SuccessLogonsReportModel(ReportModel reportModel, SuccessLogonsReportModel model)
            : base(reportModel, model)
        {
        }

        /// <summary>
        /// Any non-null source must be a SuccessLogonsReportModel: the explicit cast throws
        /// InvalidCastException for other BaseSecurityEventLogReportModel types, while a source
        /// outside that hierarchy is ignored.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            BaseSecurityEventLogReportModel model = baseModel as BaseSecurityEventLogReportModel;
            if (null != model)
            {
                SuccessLogonsReportModel successLogonsReportModel = (SuccessLogonsReportModel)model;

                showCount = successLogonsReportModel.showCount;
                logon4624 = successLogonsReportModel.logon4624;
                logon4634 = successLogonsReportModel.logon4634;
                logon4647 = successLogonsReportModel.logon4647;
                logon4768 = successLogonsReportModel.logon4768;
                summary = successLogonsReportModel.summary;

                // Each child is replaced by a new object built from the source's child through its
                // copy constructor.
                LogonTypesModel = new LogonTypesModel(successLogonsReportModel.LogonTypesModel);

                ColumnsModel4624 = new ColumnsModel(successLogonsReportModel.ColumnsModel4624);
                ColumnsModel4634 = new ColumnsModel(successLogonsReportModel.ColumnsModel4634);
                ColumnsModel4647 = new ColumnsModel(successLogonsReportModel.ColumnsModel4647);
                ColumnsModel4768 = new ColumnsModel(successLogonsReportModel.ColumnsModel4768);
            }
        }

        public override string DisplayType { get { return DefaultName; } }

        /// <summary>
        /// Dirty when the base or any child model reports changes. Setting true goes only to the
        /// base; clearing also clears LogonTypesModel and the per-event column sets.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }

                if (LogonTypesModel.IsDirty)
                {
                    return true;
                }

                if (ColumnsModel4624.IsDirty)
                {
                    return true;
                }


                if (ColumnsModel4634.IsDirty)
                {
                    return true;
                }


                if (ColumnsModel4647.IsDirty)
                {
                    return true;
                }

                if (ColumnsModel4768.IsDirty)
                {
                    return true;
                }

                return false;
            }
            set
            {
                base.IsDirty = value;

                if (!value)
                {
                    LogonTypesModel.IsDirty = value;
                    ColumnsModel4624.IsDirty = value;
                    ColumnsModel4634.IsDirty = value;
                    ColumnsModel4647.IsDirty = value;
                    ColumnsModel4768.IsDirty = value;
                }
            }
        }

        /// <summary>
        /// Changing ShowCount does not touch any column set here; only a version-0 read passes it
        /// to SetCountColumnEnabled.
        /// </summary>
        public bool ShowCount
        {
            get
            {
                return showCount;
            }
            set
            {
                if (showCount != value)
                {
                    showCount = value;
                    isDirty = true;
                }
            }
        }

        public bool Logon4624
        {
            get
            {
                return logon4624;
            }
            set
            {
                if (logon4624 != value)
                {
                    logon4624 = value;
                    isDirty = true;
                }
            }
        }

        public bool Logon4634
        {
            get
            {
                return logon4634;
            }
            set
            {
                if (logon4634 != value)
                {
                    logon4634 = value;
                    isDirty = true;
                }
            }
        }

        public bool Logon4647
        {
            get
            {
                return logon4647;
            }
            set
            {
                if (logon4647 != value)
                {
                    logon4647 = value;
                    isDirty = true;
                }
            }
        }

        public bool Logon4768
        {
            get
            {
                return logon4768;
            }
            set
            {
                if (logon4768 != value)
                {
                    logon4768 = value;
                    isDirty = true;
                }
            }
        }

        public bool Summary
        {
            get
            {
                return summary;
            }
            set
            {
                if (summary != value)
                {
                    summary = value;
                    isDirty = true;
                }
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte follows the base data; values above VERSION_2 raise
            // VersionException.
            byte version = br.ReadByte();
            if ((version < VERSION_0) || (version > VERSION_2))
            {
                throw new VersionException(this, version);
            }

            // Six flags in the fixed order SerializeOut writes; reordering either side breaks
            // reading of saved reports.
            showCount = br.ReadBoolean();
            logon4624 = br.ReadBoolean();
            logon4634 = br.ReadBoolean();
            logon4647 = br.ReadBoolean();
            logon4768 = br.ReadBoolean();
            summary = br.ReadBoolean();

            // NOTE: version 2 is sing LogonTypesModel instead of BoolListModel
            LogonTypesModel = new LogonTypesModel(br);

            // Versions 1 and 2 store the four per-entry column sets right after the logon types.
            if (version > VERSION_0)
            {
                // NOTE: version 0 ColumnsModel has already been read up in BaseStandardLogReport
                ColumnsModel4624 = new ColumnsModel(br);
                ColumnsModel4634 = new ColumnsModel(br);
                ColumnsModel4647 = new ColumnsModel(br);
                ColumnsModel4768 = new ColumnsModel(br);
            }
            else
            {
                // Version 0 stores no per-entry columns, so all five sets, the summary one
                // included, are rebuilt from defaults and each is passed the loaded showCount
                // through SetCountColumnEnabled.
                ColumnsModel = SuccessLogonSummaryEntryViewModel.CreateColumnsModel();
                ColumnsModel4624 = SecurityEntry4624ViewModel.CreateColumnsModel();
                ColumnsModel4634 = SecurityEntry4634ViewModel.CreateColumnsModel();
                ColumnsModel4647 = SecurityEntry4647ViewModel.CreateColumnsModel();
                ColumnsModel4768 = SecurityEntry4768ViewModel.CreateColumnsModel();

                SetCountColumnEnabled(showCount, ColumnsModel);
                SetCountColumnEnabled(showCount, ColumnsModel4624);
                SetCountColumnEnabled(showCount, ColumnsModel4634);
                SetCountColumnEnabled(showCount, ColumnsModel4647);
                SetCountColumnEnabled(showCount, ColumnsModel4768);
            }

            // Example: a version-1 report saved with summary on, logon4624 off and logon4768 on
            // loads with both 4624 and 4768 on; version 2 streams keep their stored flags.
            if (version < VERSION_2)
            {
                // 2019/11/13 - due to a bug, it's possible we have a summary without any Logons enabled
                if (Summary && (!logon4624))
                {
                    logon4624 = true;
                }
                if (Summary && (!logon4768))
                {
                    logon4768 = true;
                }
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always writes version 2 with all column sets, so older layouts are upgraded on the
            // next save.
            bw.Write(VERSION_2);

            bw.Write(showCount);
            bw.Write(logon4624);
            bw.Write(logon4634);
            bw.Write(logon4647);
            bw.Write(logon4768);
            bw.Write(summary);

            // NOTE:  version 2 uses LogonTypesModel instead of BoolListModel
            LogonTypesModel.SerializeOut(bw);

            // The four column sets go out in 4624, 4634, 4647, 4768 order, matching SerializeIn.
            ColumnsModel4624.SerializeOut(bw);
            ColumnsModel4634.SerializeOut(bw);
            ColumnsModel4647.SerializeOut(bw);
            ColumnsModel4768.SerializeOut(bw);
        }

        public override bool Equals(object obj)
        {
            bool result = false;

            SuccessLogonsReportModel model = obj as SuccessLogonsReportModel;
            if (null != model)
            {
                // Equality compares every flag, all four per-entry column sets and the logon types
                // along with the base data.
                result = true
                    && base.Equals(obj)
                    && (showCount == model.showCount)
                    && (logon4624 == model.logon4624)
                    && (logon4634 == model.logon4634)
                    && (logon4647 == model.logon4647)
                    && (logon4768 == model.logon4768)
                    && (summary == model.summary)
                    && (ColumnsModel4624.Equals(model.ColumnsModel4624))
                    && (ColumnsModel4634.Equals(model.ColumnsModel4634))
                    && (ColumnsModel4647.Equals(model.ColumnsModel4647))
                    && (ColumnsModel4768.Equals(model.ColumnsModel4768))
                    && (LogonTypesModel.Equals(model.LogonTypesModel));
            }

            return result;
        }

        public override int GetHashCode()
        {
            // Hashes base state only, which every pair that Equals accepts also shares through
            // base.Equals.
            return base.GetHashCode();
        }
    }
}
