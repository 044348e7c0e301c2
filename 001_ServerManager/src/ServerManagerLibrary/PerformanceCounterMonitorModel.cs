/*
 * Describes a monitor template that watches one performance counter, named by category, instance
 * and counter, and holds separate warning and critical FloatThresholdModel objects. The thresholds
 * are owned per instance: Copy and SerializeIn replace them with new objects, and IsDirty folds
 * their dirty flags into the template's own. The WPF indexer and the validity helpers require all
 * three names to be non-empty, and GenerateNameFromValues uses the names only once they pass. For
 * summary reports the template contributes a single VALUE column, filled by GetCells from
 * PerformanceCounterMonitorResultModel results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    [Serializable]
    public class PerformanceCounterMonitorModel : BaseTemplateTypeModel
    {
        #region SerializeIn/SerializeOut
        const byte VERSION_0 = 0;
        #endregion

        /// <summary>
        /// Leaves both threshold properties null; the parent-taking constructor is the one that
        /// creates them.
        /// </summary>
        public PerformanceCounterMonitorModel() { }

        public PerformanceCounterMonitorModel(TemplateModel parent) : base(parent)
        {
            // Fresh thresholds start enabled with GreaterThan and a value of 0.
            WarningThresholdModel = new FloatThresholdModel();
            CriticalThresholdModel = new FloatThresholdModel();
        }

        public PerformanceCounterMonitorModel(TemplateModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public PerformanceCounterMonitorModel(TemplateModel parent, PerformanceCounterMonitorModel model) : base(parent, model)
        {
            Copy(model);
        }

        #region Copy
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            PerformanceCounterMonitorModel model = baseModel as PerformanceCounterMonitorModel;
            if (model != null)
            {
                // Fields are assigned directly, so copying does not mark this model dirty.
                category = model.category;
                instance = model.instance;
                counter = model.counter;
                // New threshold objects are built from the source's, so later edits to either
                // model's thresholds do not reach the other.
                WarningThresholdModel = new FloatThresholdModel(model.WarningThresholdModel);
                CriticalThresholdModel = new FloatThresholdModel(model.CriticalThresholdModel);
            }
        }
        #endregion              // Copy

        #region Serialized Properties
        private string category;
        private string instance;
        private string counter;
        /// <summary>
        /// Each setter marks the model dirty only on a real change; strings are compared by value.
        /// </summary>
        public string Category
        {
            get { return category; }
            set
            {
                if (category != value)
                {
                    category = value;
                    isDirty = true;
                }
            }
        }
        public string Instance
        {
            get { return instance; }
            set
            {
                if (instance != value)
                {
                    instance = value;
                    isDirty = true;
                }
            }
        }
        public string Counter
        {
            get { return counter; }
            set
            {
                if (counter != value)
                {
                    counter = value;
                    isDirty = true;
                }
            }
        }
        #endregion              // Serialized Properties

        #region Non-Serialized Properties

        /// <summary>
        /// True when the template itself or either threshold has unsaved changes. Setting true
        /// marks only the base flag; setting false clears all three, so resetting IsDirty after a
        /// save also resets the thresholds.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }

                if(WarningThresholdModel.IsDirty)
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
                    WarningThresholdModel.IsDirty = false;
                    CriticalThresholdModel.IsDirty = false;
                }
            }
        }

        #region data

        /// <summary>
        /// Type, SubType and ResultType all report the performance counter monitor kind, matching
        /// the result type that PerformanceCounterMonitorResultModel reports.
        /// </summary>
        public override TemplateTypes Type
        {
            get { return TemplateTypes.PerformanceCounterMonitor; }
        }

        public override TemplateSubTypes SubType
        {
            get { return TemplateSubTypes.PerformanceCounterMonitor; }
        }

        public override ResultTypes ResultType
        {
            get { return ResultTypes.PerformanceCounterMonitor; }
        }

        /// <summary>
        /// There is no separate parent label; the template's own display name is reused.
        /// </summary>
        public override string DisplayParentType
        {
            get { return DisplayType; }
        }

        public override string DisplayType
        {
            get { return Resources.TEMPLATE_PERFORMANCE_COUNTER_MONITOR; }
        }

        public override string Description
        {
            get { return Resources.TEMPLATE_PERFORMANCE_COUNTER_MONITOR_DESC; }
        }

        public override bool SupportsScan
        {
            get { return true; }
        }

        public override bool SupportsRealTime
        {
            get { return false; } // Don't currently need this and will be hard to do enough work to support it
        }

        public override bool SupportsReportExecution
        {
            get { return true; }
        }

        public override bool SupportsErrorRate
        {
            get { return true; }
        }

        public override bool SupportsWarningTrigger
        {
            get { return true; }
        }

        public override bool SupportsCriticalTrigger
        {
            get { return true; }
        }

        public override bool SupportsTest
        {
            get { return true; }
        }

        public override bool AutoSelectLocalHost
        {
            get { return false; }
        }
        #endregion              // data

        #region SRValueModel

        /// <summary>
        /// Offers exactly one summary column, keyed "VALUE" and typed as a string.
        /// </summary>
        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            yield return new ColumnModel("VALUE", DataTableDataTypes.String, true);
        }

        /// <summary>
        /// Yields nothing when the table has no VALUE column; otherwise yields exactly one cell:
        /// the result's nullable Value when the data is valid and the result is a
        /// PerformanceCounterMonitorResultModel, and null in every other case.
        /// </summary>
        public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
        {
            PerformanceCounterMonitorResultModel model = rm as PerformanceCounterMonitorResultModel;

            if (dt.GetColumnFromKey("VALUE") != null)
            {
                if (rm.IsDataValid && model != null)
                {
                    yield return model.Value;
                }
                else
                {
                    yield return null;
                }
            }
        }

        #endregion          // SRValueModel

        public FloatThresholdModel WarningThresholdModel { get; private set; }

        public FloatThresholdModel CriticalThresholdModel { get; private set; }
        #endregion              // Non-Serialized Properties

        #region SerializeIn/SerializeOut
        /// <summary>
        /// Reads in the order SerializeOut writes: base data, version byte, the three names, then
        /// the warning and critical thresholds, each of which reads its own base data, version and
        /// fields. Any reordering must be made in both methods or stored data no longer lines up.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int ver = br.ReadByte();
            if (ver < 0 || ver > VERSION_0)
            {
                throw new VersionException(this, ver);
            }

            category = br.ReadString();
            instance = br.ReadString();
            counter = br.ReadString();
            // Replaces the existing threshold objects with new ones read from the stream.
            WarningThresholdModel = new FloatThresholdModel(br);
            CriticalThresholdModel = new FloatThresholdModel(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.WriteString(category);
            bw.WriteString(instance);
            bw.WriteString(counter);
            WarningThresholdModel.SerializeOut(bw);
            CriticalThresholdModel.SerializeOut(bw);
        }
        #endregion              // SerializeIn/SerializeOut

        #region Validation
        // This is how WPF validation works

        /// <summary>
        /// WPF Validation.  Some properties are not validated until the Validate method is called on the model
        /// during validation of the dialog.
        /// </summary>
        public override string this[string columnName]
        {
            // Follows the IDataErrorInfo pattern WPF uses: returns the error text for Category,
            // Instance or Counter when that value is null or empty, and null, meaning no error,
            // for valid values and for any other property name.
            get
            {
                if (columnName == "Category")
                {
                    return ValidateCategory();
                }
                if (columnName == "Instance")
                {
                    return ValidateIntance();
                }
                if (columnName == "Counter")
                {
                    return ValidateCounter();
                }
                return null;
            }
        }

        /// <summary>
        /// Only null and the empty string fail; a whitespace-only name counts as valid.
        /// </summary>
        public bool IsCategoryValid()
        {
            return !String.IsNullOrEmpty(category);
        }

        private string ValidateCategory()
        {
            if (IsCategoryValid())
                return null;
            return Resources.TEMPLATE_PERFORMANCE_COUNTER_CATEGORY_VALIDATION_ERROR;
        }

        public bool IsIntanceValid()
        {
            return !String.IsNullOrEmpty(instance);
        }

        private string ValidateIntance()
        {
            if (IsIntanceValid())
                return null;
            return Resources.TEMPLATE_PERFORMANCE_COUNTER_INSTANCE_VALIDATION_ERROR;
        }

        public bool IsCounterValid()
        {
            return !String.IsNullOrEmpty(counter);
        }

        private string ValidateCounter()
        {
            if (IsCounterValid())
                return null;
            return Resources.TEMPLATE_PERFORMANCE_COUNTER_COUNTER_VALIDATION_ERROR;
        }
        #endregion              // Validation

        #region Create Result
        /// <summary>
        /// Returns a plain SResultModel tagged with the performance counter result type, not a
        /// PerformanceCounterMonitorResultModel.
        /// </summary>
        public override SResultModel CreateResult()
        {
            return new SResultModel(ResultTypes.PerformanceCounterMonitor);
        }
        #endregion

        #region Equals/GetHashCode
        /// <summary>
        /// Compares the three names with ordinal string equality and both thresholds through
        /// FloatThresholdModel.Equals; base-class state is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            PerformanceCounterMonitorModel model = obj as PerformanceCounterMonitorModel;
            return model != null
                && category == model.category
                && instance == model.instance
                && counter == model.counter
                && WarningThresholdModel.Equals(model.WarningThresholdModel)
                && CriticalThresholdModel.Equals(model.CriticalThresholdModel);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion              // Equals

        /// <summary>
        /// Appends the names only when all three pass validation, so category "Processor", instance
        /// "_Total" and counter "% Processor Time" give DefaultName followed by "
        /// (Processor/_Total/% Processor Time)"; if any name is empty the base class decides the
        /// name.
        /// </summary>
        public override string GenerateNameFromValues()
        {
            if (IsCategoryValid() && IsIntanceValid() && IsCounterValid())
            {
                return DefaultName + " (" + Category + "/" + Instance + "/" + Counter + ")";
            }

            return base.GenerateNameFromValues();
        }
    }
}
