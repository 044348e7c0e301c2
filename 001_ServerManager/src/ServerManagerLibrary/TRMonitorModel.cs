/*
 * Defines a transfer-rate monitor template: upload and download settings, a warning and a critical
 * TransferRateThresholdModel, and the report columns its results fill. Setters mark the shared
 * isDirty flag only when a value really changes, and IsDirty combines that flag with the dirty
 * state of both thresholds. Copy and the serializers handle the fields in the same order: the
 * upload group, then the download group, then the warning and critical thresholds. SerializeIn
 * must read exactly what SerializeOut wrote after the base part, and it checks a version byte
 * first. GetCells turns a TRMonitorResultModel into formatted speed cells for the columns that
 * SummaryReportOptions declares.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    [Serializable]
    public class TRMonitorModel : BaseTemplateTypeModel
    {
        /// <summary>
        /// This is the only layout version SerializeIn accepts, and SerializeOut always writes it.
        /// </summary>
        private const byte VERSION_0 = 0; 

        #region Template Members
        /// <summary>
        /// Upload settings: whether to upload, the source and destination paths, and whether to
        /// delete the uploaded file. The four download fields below mirror them.
        /// </summary>
        private bool isUpload;
        private string uploadSourceFilePath;
        private string destinationUploadPath;
        private bool isDeleteUploadedFile;

        private bool isDownload;
        private string downloadSourceFilePath;
        private string destinationDownloadPath;
        private bool isDeleteDownloadedFile;

        /// <summary>
        /// These are public fields rather than properties, yet IsDirty, Copy, Equals and both
        /// serializers all read them. Code that replaces or edits them is still seen by dirty
        /// tracking through their own IsDirty.
        /// </summary>
        public TransferRateThresholdModel WarningThresholdModel;
        public TransferRateThresholdModel CriticalThresholdModel;

        #endregion //Template Members

        #region Template Overrides
        public override TemplateTypes Type
        {
            get
            {
                return TemplateTypes.TRMonitor;
            }
        }

        public override TemplateSubTypes SubType
        {
            get
            {
                return TemplateSubTypes.TRMonitor;
            }
        }

        public override ResultTypes ResultType
        {
            get
            {
                return ResultTypes.TRMonitor;
            }
        }

        /// <summary>
        /// The parent label is the same text as DisplayType, so this template shows one name at
        /// both levels.
        /// </summary>
        public override string DisplayParentType
        {
            get
            {
                return this.DisplayType;
            }
        }

        public override string DisplayType
        {
            get
            {
                return Resources.TEMPLATE_TR_MONITOR;
            }
        }

        public override string Description
        {
            get
            {
                return Resources.TEMPLATE_TR_MONITOR_DESC;
            }
        }

        /// <summary>
        /// Capability flags. This template supports scans, report execution, error rate, warning
        /// and critical triggers and tests, but not real-time monitoring or automatic local-host
        /// selection.
        /// </summary>
        public override bool SupportsScan
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsRealTime
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsReportExecution
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsErrorRate
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsWarningTrigger
        {
            get
            {
                return true;
            }
        }
        public override bool SupportsCriticalTrigger
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsTest
        {
            get
            {
                return true;
            }
        }

        public override bool AutoSelectLocalHost
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// These two keys are the ones GetCells looks up. Renaming one here without renaming it
        /// there leaves that column empty.
        /// </summary>
        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            yield return new ColumnModel("SPEED_DOWNLOAD", XPlatformShared.Data.DataTableDataTypes.String, isDefault: true);
            yield return new ColumnModel("SPEED_UPLOAD", XPlatformShared.Data.DataTableDataTypes.String, isDefault: true);

        }

        /// <summary>
        /// Yields one cell for each of the two columns the table actually contains, download first
        /// and then upload. This order must match the order of the table's columns.
        /// </summary>
        public override IEnumerable<object> GetCells(XPlatformShared.Data.DataTableEx dt, ResultModel rm)
        {
            var trm = rm as TRMonitorResultModel;

            if (dt.GetColumnFromKey("SPEED_DOWNLOAD") != null)
            {
                // When the result is invalid or is not a TRMonitorResultModel, a null placeholder
                // is still yielded. This keeps the cells lined up with the columns.
                if (rm.IsDataValid && trm != null)
                {
                    yield return trm.DownloadSpeedString;
                }
                else
                {
                    yield return null;
                }
            }

            if (dt.GetColumnFromKey("SPEED_UPLOAD") != null)
            {
                if (rm.IsDataValid && trm != null)
                {
                    yield return trm.UploadSpeedString;
                }
                else
                {
                    yield return null;
                }
            }
        }
        #endregion //Template Overrides

        #region Template Methods
        public TRMonitorModel()
        {
        }

        /// <summary>
        /// Sets defaults for a new template: both directions on, empty paths, both delete flags
        /// false, a warning threshold of less than 20 Mbps and a critical threshold of less than 10
        /// Mbps.
        /// </summary>
        public TRMonitorModel(TemplateModel parent)
            : base(parent)
        {
            this.isUpload = this.isDownload = true;

            this.uploadSourceFilePath = String.Empty;
            this.destinationUploadPath = String.Empty;

            this.downloadSourceFilePath = String.Empty;
            this.destinationDownloadPath = String.Empty;

            this.WarningThresholdModel = new TransferRateThresholdModel(TriggerLevelTypes.warning);
            this.CriticalThresholdModel = new TransferRateThresholdModel(TriggerLevelTypes.critical);
        }

        public TRMonitorModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        public TRMonitorModel(TemplateModel parent, TRMonitorModel model)
            : base(parent, model)
        {
            // Copies the transfer fields and makes fresh copies of the thresholds, so the new
            // template shares no threshold objects with the source.
            this.Copy(model);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            TRMonitorModel model = baseModel as TRMonitorModel;
            if (model != null)
            {
                this.isUpload = model.isUpload;
                this.uploadSourceFilePath = model.uploadSourceFilePath;
                this.destinationUploadPath = model.destinationUploadPath;
                this.isDeleteUploadedFile = model.isDeleteUploadedFile;

                this.isDownload = model.isDownload;
                this.downloadSourceFilePath = model.downloadSourceFilePath;
                this.destinationDownloadPath = model.destinationDownloadPath;
                this.isDeleteDownloadedFile = model.isDeleteDownloadedFile;

                // The copy constructor is used instead of assigning the reference. Later edits to
                // this model's thresholds therefore do not reach the source model.
                this.WarningThresholdModel = new TransferRateThresholdModel(model.WarningThresholdModel);
                this.CriticalThresholdModel = new TransferRateThresholdModel(model.CriticalThresholdModel);
            }
        }

        #region Members
        #region GENERAL
        public bool IsUpload
        {
            get
            {
                return this.isUpload;
            }

            set
            {
                // The comparison stops a set to the same value from making the model dirty. The
                // same pattern is used in every setter below.
                if (this.isUpload != value)
                {
                    this.isUpload = value;
                    this.isDirty = true;
                }
            }
        }

        public string UploadSourceFilePath
        {
            get
            {
                return this.uploadSourceFilePath;
            }

            set
            {
                if (this.uploadSourceFilePath != value)
                {
                    this.uploadSourceFilePath = value;
                    this.isDirty = true;
                }
            }
        }

        public string DestinationUploadPath
        {
            get
            {
                return this.destinationUploadPath;
            }

            set
            {
                if (this.destinationUploadPath != value)
                {
                    this.destinationUploadPath = value;
                    this.isDirty = true;
                }
            }
        }

        public bool IsDeleteUploadedFile
        {
            get
            {
                return this.isDeleteUploadedFile;
            }

            set
            {
                if (this.isDeleteUploadedFile != value)
                {
                    this.isDeleteUploadedFile = value;
                    this.isDirty = true;
                }
            }
        }

        public bool IsDownload
        {
            get
            {
                return this.isDownload;
            }

            set
            {
                if (this.isDownload != value)
                {
                    this.isDownload = value;
                    this.isDirty = true;
                }
            }
        }

        public string DownloadSourceFilePath
        {
            get
            {
                return this.downloadSourceFilePath;
            }

            set
            {
                if (this.downloadSourceFilePath != value)
                {
                    this.downloadSourceFilePath = value;
                    this.isDirty = true;
                }
            }
        }

        public string DestinationDownloadPath
        {
            get
            {
                return this.destinationDownloadPath;
            }

            set
            {
                if (this.destinationDownloadPath != value)
                {
                    this.destinationDownloadPath = value;
                    this.isDirty = true;
                }
            }
        }

        public bool IsDeleteDownloadedFile
        {
            get
            {
                return this.isDeleteDownloadedFile;
            }

            set
            {
                if (this.isDeleteDownloadedFile != value)
                {
                    this.isDeleteDownloadedFile = value;
                    this.isDirty = true;
                }
            }
        }
        #endregion //GENERAL

        public override bool IsDirty
        {
            // The model is dirty if its own fields changed or if either threshold changed. Both
            // thresholds must be non-null here.
            get
            {
                if (base.IsDirty == true)
                    return true;

                if (this.WarningThresholdModel.IsDirty == true)
                    return true;

                if (this.CriticalThresholdModel.IsDirty == true)
                    return true;

                return false;
            }

            set
            {
                base.IsDirty = value;

                // Clearing also resets both thresholds, so a saved model reads clean. Setting true
                // marks only the base flag, but the getter already returns true in that case.
                if (value == false)
                {
                    this.WarningThresholdModel.IsDirty = false;
                    this.CriticalThresholdModel.IsDirty = false;
                }
            }
        }
        #endregion //Members

        #region Persistence
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            // Any byte other than 0 throws before any field is read, which leaves the model partly
            // filled with only its base part.
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // Read order must mirror SerializeOut: four upload fields, four download fields, then
            // the two thresholds. Each threshold reads its own version byte and fields from the
            // same reader.
            this.isUpload = br.ReadBoolean();
            this.uploadSourceFilePath = br.ReadString();
            this.destinationUploadPath = br.ReadString();
            this.isDeleteUploadedFile = br.ReadBoolean();

            this.isDownload = br.ReadBoolean();
            this.downloadSourceFilePath = br.ReadString();
            this.destinationDownloadPath = br.ReadString();
            this.isDeleteDownloadedFile = br.ReadBoolean();

            this.WarningThresholdModel = new TransferRateThresholdModel(br);
            this.CriticalThresholdModel = new TransferRateThresholdModel(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            bw.Write(this.isUpload);
            bw.WriteString(this.uploadSourceFilePath);
            bw.WriteString(this.destinationUploadPath);
            bw.Write(this.isDeleteUploadedFile);

            bw.Write(this.isDownload);
            bw.WriteString(this.downloadSourceFilePath);
            bw.WriteString(this.destinationDownloadPath);
            bw.Write(this.isDeleteDownloadedFile);
                       
            // The warning threshold is written before the critical one, which matches the order in
            // which SerializeIn builds them.
            this.WarningThresholdModel.SerializeOut(bw);
            this.CriticalThresholdModel.SerializeOut(bw);
        }
        #endregion //Persistence

        public override String this[string columnName]
        {
            get
            {
                // A non-empty message from the base is passed through. An empty string is turned
                // into null, so callers see only null or a real message.
                var baseResult = base[columnName];

                if (!String.IsNullOrEmpty(baseResult))
                {
                    return baseResult;
                }

                return null;
            }
        }

        public override bool Equals(object obj)
        {
            // The reference check returns early for the same instance. After that, the fields are
            // compared one by one.
            if (obj == this)
                return true;

            TRMonitorModel model = obj as TRMonitorModel;
            if (model == null)
                return false;

            // Two models are equal when all eight transfer settings match and both thresholds
            // compare equal by value through TransferRateThresholdModel.Equals.
            return (this.isUpload == model.isUpload &&
                    this.uploadSourceFilePath == model.uploadSourceFilePath &&
                    this.destinationUploadPath == model.destinationUploadPath &&
                    this.isDeleteUploadedFile == model.isDeleteUploadedFile &&

                    this.isDownload == model.isDownload &&
                    this.downloadSourceFilePath == model.downloadSourceFilePath &&
                    this.destinationDownloadPath == model.destinationDownloadPath &&
                    this.isDeleteDownloadedFile == model.isDeleteDownloadedFile &&

                    this.WarningThresholdModel.Equals(model.WarningThresholdModel) &&
                    this.CriticalThresholdModel.Equals(model.CriticalThresholdModel));

        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion //Template Methods 
    }
}
