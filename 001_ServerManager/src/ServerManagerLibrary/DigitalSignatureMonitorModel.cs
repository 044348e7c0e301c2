/*
 * Template that checks digital signatures on a configured set of files. It keeps a day count
 * (default 30) and a FilesModel, and FilesModel also serves as its TypeModel. Report rows add
 * certificate details from item results after the shared KEY and PATH cells. Results count as
 * valid only when the result data is valid and it is an item result. The stream holds the base
 * data, a version byte (only 0 accepted), the day count, and then the file set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    [Serializable]
    public class DigitalSignatureMonitorModel : BaseTemplateTypeModel, IKeyMonitorModel, IExpirationDays, IItemModelsTemplate, IFileMonitorModel
    {
        #region Constants

        private const byte VERSION_0 = 0;
        private const ushort DEFAULT_DAYS = 30;

        #endregion Constants

        #region Properties

        public override TemplateTypes Type
        { get { return TemplateTypes.DigitalSignatureMonitor; } }

        public override TemplateSubTypes SubType
        { get { return TemplateSubTypes.DigitalSignatureMonitor; } }

        public override ResultTypes ResultType { get { return ResultTypes.DigitalSignatureMonitor; } }
        public override String DisplayParentType { get { return DisplayType; } }
        public override String DisplayType { get { return Resources.TEMPLATE_DIGITAL_SIGNATURE_MONITOR; } }
        public override String Description { get { return Resources.TEMPLATE_DIGITAL_SIGNATURE_MONITOR_DESC; } }

        public override bool SupportsScan
        { get { return true; } }
        public override bool SupportsRealTime
        { get { return false; } }
        public override bool SupportsReportExecution
        { get { return true; } }
        public override bool SupportsErrorRate
        { get { return true; } }
        public override bool SupportsWarningTrigger
        { get { return true; } }
        public override bool SupportsCriticalTrigger
        { get { return true; } }
        public override bool SupportsTest
        { get { return true; } }

        public override bool AutoSelectLocalHost { get { return false; } }

        /// <summary>
        /// The first two entries reuse the base KEY and PATH keys, so base.GetCells fills them. The
        /// rest are filled here in the same order as this list.
        /// </summary>
        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            yield return new ColumnModel("KEY", "MASK", XPlatformShared.Data.DataTableDataTypes.String, true);
            yield return new ColumnModel("PATH", "FILENAME", XPlatformShared.Data.DataTableDataTypes.String, true);
            yield return new ColumnModel("ISSUED_TO", XPlatformShared.Data.DataTableDataTypes.String, true);
            yield return new ColumnModel("EXPIRES_AT", XPlatformShared.Data.DataTableDataTypes.DateTime, true);
            yield return new ColumnModel("GAUGE", XPlatformShared.Data.DataTableDataTypes.Decimal, true);
            yield return new ColumnModel("ISSUED_BY", XPlatformShared.Data.DataTableDataTypes.String, true);
            yield return new ColumnModel("FRIENDLY_NAME", XPlatformShared.Data.DataTableDataTypes.String, true);
            yield return new ColumnModel("ID", XPlatformShared.Data.DataTableDataTypes.String, true);
        }

        /// <summary>
        /// After the base KEY and PATH cells, each certificate column present in the table gets the
        /// certificate value. It gets null when the data is invalid or the result is not a
        /// DigitalSignatureMonitorItemResultModel, so the row keeps one cell per column.
        /// </summary>
        public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
        {
            foreach (var sc in base.GetCells(dt, rm))
            {
                yield return sc;
            }

            var trm = rm as DigitalSignatureMonitorItemResultModel;

            if (dt.GetColumnFromKey("ISSUED_TO") != null)
            {
                if (rm.IsDataValid && trm != null)
                {
                    yield return trm.Model.Certificate.Subject;
                }
                else
                {
                    yield return null;
                }
            }
            if (dt.GetColumnFromKey("EXPIRES_AT") != null)
            {
                if (rm.IsDataValid && trm != null)
                {
                    yield return trm.Model.Certificate.NotAfter;
                }
                else
                {
                    yield return null;
                }
            }
            if (dt.GetColumnFromKey("GAUGE") != null)
            {
                if (rm.IsDataValid && trm != null)
                {
                    // The gauge column takes the item result's IntPercent, not a certificate
                    // field.
                    yield return trm.IntPercent;
                }
                else
                {
                    yield return null;
                }
            }
            if (dt.GetColumnFromKey("ISSUED_BY") != null)
            {
                if (rm.IsDataValid && trm != null)
                {
                    yield return trm.Model.Certificate.Issuer;
                }
                else
                {
                    yield return null;
                }
            }
            if (dt.GetColumnFromKey("FRIENDLY_NAME") != null)
            {
                if (rm.IsDataValid && trm != null)
                {
                    yield return trm.Model.Certificate.FriendlyName;
                }
                else
                {
                    yield return null;
                }
            }
            if (dt.GetColumnFromKey("ID") != null)
            {
                if (rm.IsDataValid && trm != null)
                {
                    yield return trm.Model.Certificate.Thumbprint;
                }
                else
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Null after the parameterless constructor until SerializeIn or another constructor
        /// assigns it.
        /// </summary>
        public FileSystemBaseModel<NameItemModel> FilesModel { get; private set; }

        public BaseModel TypeModel { get { return FilesModel; } }

        public String CollectionKey => Resources.FILE;

        #region Days

        /// <summary>
        /// Starts at DEFAULT_DAYS, so a new model holds 30 days before any setter runs.
        /// </summary>
        private ushort days = DEFAULT_DAYS;
        /// <summary>
        /// Marks the model dirty only when the value actually changes.
        /// </summary>
        public ushort Days
        {
            get { return days; }

            set
            {
                if (days != value)
                {
                    days = value;
                    isDirty = true;
                }
            }
        }

        #endregion Days

        #region Validate Chain

        public bool ValidateChain
        {
            get { return true; }
        }

        #endregion Validate Chain

        #region DirtyFlag Implementation

        /// <summary>
        /// Dirty if the base flag is set or the file set is dirty. A null FilesModel counts as
        /// dirty.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }

                return FilesModel?.IsDirty ?? true;
            }
            // Only a false assignment has an effect, clearing both this model's flag and the file
            // set's flag.
            set
            {
                if (!value)
                {
                    base.IsDirty = value;
                    if (FilesModel != null) { FilesModel.IsDirty = false; }
                }
            }
        }

        #endregion

        #endregion Properties

        #region Constructors

        public DigitalSignatureMonitorModel()
            : base()
        {
        }

        public DigitalSignatureMonitorModel(TemplateModel parent)
            : base(parent)
        {
            FilesModel = new FileSystemBaseModel<NameItemModel>();
            SetDefaultValues();
        }

        public DigitalSignatureMonitorModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        /// <summary>
        /// Copies the day count directly, without going through the setter, so the copy is not
        /// marked dirty. The file set is rebuilt as a new FileSystemBaseModel from the source's.
        /// </summary>
        public DigitalSignatureMonitorModel(TemplateModel parent, DigitalSignatureMonitorModel model)
            : base(parent, model)
        {
            days = model.days;
            FilesModel = new FileSystemBaseModel<NameItemModel>(model.FilesModel);
        }

        /// <summary>
        /// Goes through the Days setter. The field already starts at 30, so Days = 30 changes
        /// nothing and does not set isDirty.
        /// </summary>
        private void SetDefaultValues()
        {
            Days = DEFAULT_DAYS;
        }

        #endregion Constructors

        #region ISerializable Methods

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte(); // Version
            // Only version 0 is accepted. Any other byte throws VersionException before days or
            // files are read.
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            days = br.ReadUInt16();

            FilesModel = new FileSystemBaseModel<NameItemModel>(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0); // Version
            bw.Write(days);

            // The file set is written last, matching the read order in SerializeIn.
            FilesModel.SerializeOut(bw);
        }

        #endregion ISerializable Methods

        #region Object Overrides

        /// <summary>
        /// Compares only days and the file set. Base fields are not included.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj is DigitalSignatureMonitorModel model) &&
                days == model.days &&
                FilesModel.Equals(model.FilesModel))
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Object Overrides
    }
}
