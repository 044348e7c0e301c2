/*
 * Holds the settings of a monitor that checks a list of TCP port definitions against a warning and
 * a critical response-time threshold, with an extra flag for reading the response. The parent-only
 * constructor fills in defaults, the copy constructor goes through Copy, and the reader
 * constructor leaves loading to the base class. SerializeOut writes a version byte and then the
 * definitions, both thresholds and the flag. SerializeIn reads them back in that same order, and
 * it also converts the older layout that held one port and one timeout. IsDirty and Equals look at
 * the same three child models plus the flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class TcpPortMonitorModel : BaseTemplateTypeModel, IKeyMonitorModel
    {
        #region Consts

        /// <summary>
        /// SerializeIn accepts only versions 0 and 1, and SerializeOut always writes VERSION_1, so
        /// any file saved again comes out in the multi-port layout.
        /// </summary>
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;   //2.0.0827.0001 Multi Port
        /// <summary>
        /// Both defaults are in milliseconds and use greater-than-or-equal. A 300 ms response
        /// reaches the 100 ms warning but not the 500 ms critical level.
        /// </summary>
        private const uint DEFAULT_WARNING_TIMEOUT = 100;
        public const uint DEFAULT_CRITICAL_TIMEOUT = 500;
        private const Int32 DEFAULT_PORT = 443;

        #endregion

        #region Public/Protected Overrides

        public override TemplateTypes Type { get { return TemplateTypes.TcpPortMonitor; } }

        public override TemplateSubTypes SubType { get { return TemplateSubTypes.TcpPortMonitor; } }

        public override ResultTypes ResultType { get { return ResultTypes.KeyCollection; } }

        public override string DisplayParentType { get { return DisplayType; } }

        public override string DisplayType { get { return Resources.TEMPLATE_TCP_PORT_MONITOR; } }

        public override string Description { get { return Resources.TEMPLATE_TCP_PORT_MONITOR_DESC; } }

        public override bool SupportsScan { get { return true; } }

        public override bool SupportsRealTime { get { return false; } }

        public override bool SupportsReportExecution { get { return true; } }

        public override bool SupportsErrorRate { get { return true; } }

        public override bool SupportsWarningTrigger { get { return true; } }

        public override bool SupportsCriticalTrigger { get { return true; } }

        public override bool SupportsTest { get { return true; } }

        public override bool AutoSelectLocalHost { get { return false; } }

        /// <summary>
        /// Each enabled entry's Value becomes part of the generated name. Validation only counts
        /// entries and does not check whether they are enabled.
        /// </summary>
        public ListModel<PortDefinitionModel> Definitions { get; set; }

        public TimeSpanThresholdModel WarningThresholdModel { get; private set; }

        public TimeSpanThresholdModel CriticalThresholdModel { get; private set; }

        #endregion

        #region Reporting

        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            yield return new ColumnModel("KEY", "PORT", DataTableDataTypes.String, true);
            yield return new ColumnModel("DESCRIPTION", DataTableDataTypes.String, true);
        }

        public override IEnumerable<string> GetVariableTags()
        {
            yield return "{KEY}";
            yield return "{DESCRIPTION}";
        }

        /// <summary>
        /// Base cells come first, then the description cell, so cell order matches the column order
        /// the table was built with. The description is yielded only when the table has a
        /// DESCRIPTION column, and it is null when the result is not a TcpPortMonitorResultModel.
        /// </summary>
        public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
        {
            foreach (var cell in base.GetCells(dt, rm))
            {
                yield return cell;
            }

            var resultModel = rm as TcpPortMonitorResultModel;

            if (dt.GetColumnFromKey("DESCRIPTION") != null)
            {
                yield return resultModel != null ? resultModel.Description : null;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Sets none of this class's properties. Definitions and both thresholds stay null until
        /// Copy or SerializeIn assigns them.
        /// </summary>
        public TcpPortMonitorModel() { }    //Reporting

        public TcpPortMonitorModel(TemplateModel parent)
            : base(parent)
        {
            SetDefaultValues();
        }   //Real-Time

        public TcpPortMonitorModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        { }   //DataLayer

        public TcpPortMonitorModel(TemplateModel parent, TcpPortMonitorModel model)
            : base(parent, model)
        {
            Copy(model);
        }   //Copy

        #endregion

        #region Cloneable

        /// <summary>
        /// Base fields are always copied. The monitor fields are copied only when the source is a
        /// TcpPortMonitorModel. New list and threshold objects are built from the source's objects,
        /// so this instance does not hold the source's object references.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is TcpPortMonitorModel)
            {
                var model = (TcpPortMonitorModel)baseModel;

                Definitions = new ListModel<PortDefinitionModel>(model.Definitions);
                WarningThresholdModel = new TimeSpanThresholdModel(model.WarningThresholdModel);
                CriticalThresholdModel = new TimeSpanThresholdModel(model.CriticalThresholdModel);
                // The backing field is set directly, so copying does not go through the
                // ReadResponse setter or mark the model dirty.
                readResponse = model.readResponse;
            }
        }

        /// <summary>
        /// Starts with one default PortDefinitionModel and enables both thresholds. Because of
        /// that, a new monitor passes IsPortDefinitionsValid straight away.
        /// </summary>
        private void SetDefaultValues()
        {
            Definitions = new ListModel<PortDefinitionModel>();
            Definitions.Items.Add(new PortDefinitionModel());

            WarningThresholdModel = new TimeSpanThresholdModel
            {
                Enabled = true,
                OperandType = OperandTypes.GreaterThanOrEqual,
                Units = TimeSpanUnitTypes.Milliseconds,
                Value = DEFAULT_WARNING_TIMEOUT
            };

            CriticalThresholdModel = new TimeSpanThresholdModel
            {
                Enabled = true,
                OperandType = OperandTypes.GreaterThanOrEqual,
                Units = TimeSpanUnitTypes.Milliseconds,
                Value = DEFAULT_CRITICAL_TIMEOUT
            };
        }

        public string CollectionKey { get { return Resources.PORT; } }

        #endregion

        #region Public Overrides

        /// <summary>
        /// Example: with enabled entries "80" and "443" and a disabled "22", the result is
        /// DisplayType + " (80, 443)". With no enabled entries it ends in " ()".
        /// </summary>
        public override string GenerateNameFromValues()
        {
            var values = new List<string>();

            foreach (var definition in this.Definitions.Items)
            {
                if (definition.Enabled)
                {
                    values.Add(definition.Value);
                }
            }

            return DisplayType + " (" + String.Join(", ", values) + ")";
        }

        #endregion

        #region Public Properties

        bool readResponse;
        /// <summary>
        /// Sets isDirty only when the value actually changes, so assigning the current value again
        /// leaves the dirty state as it was.
        /// </summary>
        public bool ReadResponse
        {
            get { return readResponse; }
            set
            {
                if (readResponse != value)
                {
                    readResponse = value;
                    isDirty = true;
                }
            }
        }

        #endregion

        #region Dirty

        /// <summary>
        /// The getter returns true if the base or any of the three child models is dirty. The
        /// setter passes the value to the base, but it clears the children only when the value is
        /// false. Setting true marks only the base.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }

                if (Definitions.IsDirty)
                {
                    return true;
                }

                if (WarningThresholdModel.IsDirty)
                {
                    return true;
                }

                if (CriticalThresholdModel.IsDirty)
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
                    Definitions.IsDirty = false;
                    WarningThresholdModel.IsDirty = false;
                    CriticalThresholdModel.IsDirty = false;
                }
            }
        }

        #endregion

        #region Serializable

        /// <summary>
        /// The version byte follows the base fields. Version 0 holds a UInt16 port, an Int32
        /// timeout and the flag. Version 1 holds the serialized definition list, two thresholds and
        /// the flag.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_1)
            {
                throw new VersionException(this, version);
            }

            if (version > VERSION_0)
            {
                Definitions = new ListModel<PortDefinitionModel>(br);
            }
            else
            {
                //v1.0.2.0 used a single definition.
                var definition = br.ReadUInt16().ToString();

                Definitions = new ListModel<PortDefinitionModel>();
                Definitions.Add(new PortDefinitionModel { Enabled = true, Value = definition }, true);
            }

            if (version > VERSION_0)
            {
                WarningThresholdModel = new TimeSpanThresholdModel(br);

                CriticalThresholdModel = new TimeSpanThresholdModel(br);
            }
            else
            {
                //Converted.
                var timeout = (uint)br.ReadInt32();

                WarningThresholdModel = new TimeSpanThresholdModel
                {
                    Enabled = false,
                    OperandType = OperandTypes.GreaterThanOrEqual,
                    Units = TimeSpanUnitTypes.Milliseconds,
                    Value = timeout
                };

                CriticalThresholdModel = new TimeSpanThresholdModel
                {
                    Enabled = true,
                    OperandType = OperandTypes.GreaterThanOrEqual,
                    Units = TimeSpanUnitTypes.Milliseconds,
                    Value = timeout
                };
            }
            // The flag is the last field in both layouts, so it is read after whichever branch
            // ran.
            readResponse = br.ReadBoolean();
        }

        /// <summary>
        /// Writes the fields in the order that SerializeIn's version-1 branch reads them.
        /// Reordering either method breaks loading of saved data.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);

            Definitions.SerializeOut(bw);

            WarningThresholdModel.SerializeOut(bw);

            CriticalThresholdModel.SerializeOut(bw);

            bw.Write(readResponse);
        }
        #endregion

        #region Validation

        /// <summary>
        /// Validates only the "Definitions" column. A null return means valid, and every other
        /// column name always returns null.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "Definitions")
                {
                    return ValidatePortDefinitions();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Valid whenever the list has at least one entry, even if every entry is disabled.
        /// </summary>
        public bool IsPortDefinitionsValid()
        {
            var count = Definitions.Count;

            if (count == 0)
            {
                return false;
            }
            else if (count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        string ValidatePortDefinitions()
        {
            return IsPortDefinitionsValid() ? null : Resources.VALIDATION_PROPERTIES;
        }

        /// <summary>
        /// Reference equality returns true at once. Otherwise both objects must be
        /// TcpPortMonitorModel and their definitions, both thresholds and the flag must be equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            var objModel = obj as TcpPortMonitorModel;

            return objModel != null &&
                     Definitions.Equals(objModel.Definitions) &&
                     WarningThresholdModel.Equals(objModel.WarningThresholdModel) &&
                     CriticalThresholdModel.Equals(objModel.CriticalThresholdModel) &&
                     readResponse.Equals(objModel.readResponse);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        #endregion
    }
}
