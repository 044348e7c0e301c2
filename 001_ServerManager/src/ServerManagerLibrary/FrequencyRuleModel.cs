/*
 * Holds one frequency rule: an on/off flag, a nonzero count, a nonzero period with its unit, and a
 * collapse order, all editable, validated and persisted. Property setters mark the model dirty
 * only on a real change. The string indexer reports validation messages for individual fields.
 * SerializeOut always writes the version-1 layout, while SerializeIn accepts version 0 or 1 and
 * reads the collapse order only from version 1. Equals compares the five rule fields one by one.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class FrequencyRuleModel : BaseModel
    {
        #region Variables

        private bool enabled;
        private uint value;
        private uint period;
        private ThrottlePeriodTypes periodUnits;
        private CollapseOrderTypes collapseOrder;

        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;

        #endregion

        #region Constructors

        /// <summary>
        /// A new rule starts disabled at a count of one per one day with Latest collapse order, so
        /// both validated fields start valid.
        /// </summary>
        public FrequencyRuleModel() : base()
        {
            enabled = false;
            this.value = 1;
            period = 1;
            periodUnits = ThrottlePeriodTypes.Days;
            collapseOrder = CollapseOrderTypes.Latest;
        }

        /// <summary>
        /// All reading is left to the base constructor, and no defaults are assigned here, unlike
        /// the parameterless constructor.
        /// </summary>
        public FrequencyRuleModel(BinaryReader br) : base(br) { }

        /// <summary>
        /// Copies only the five rule fields; base state comes from the implicit base parameterless
        /// constructor, not from the source model.
        /// </summary>
        public FrequencyRuleModel(FrequencyRuleModel model)
        {
            Copy(model);
        }

        private void Copy(FrequencyRuleModel model)
        {
            enabled = model.enabled;
            this.value = model.value;
            period = model.period;
            periodUnits = model.periodUnits;
            collapseOrder = model.collapseOrder;
        }

        #endregion

        #region Properties

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                // Comparing first means assigning the current value leaves isDirty as it was, so
                // only real edits mark the model for saving; the other setters follow the same
                // rule.
                if (enabled != value)
                {
                    enabled = value;
                    isDirty = true;
                }
            }
        }

        public uint Value
        {
            get
            {
                return value;
            }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    isDirty = true;
                }
            }
        }

        public uint Period
        {
            get
            {
                return period;
            }
            set
            {
                if (period != value)
                {
                    period = value;
                    isDirty = true;
                }
            }
        }

        public ThrottlePeriodTypes PeriodUnits
        {
            get
            {
                return periodUnits;
            }
            set
            {
                if (periodUnits != value)
                {
                    periodUnits = value;
                    isDirty = true;
                }
            }
        }

        public CollapseOrderTypes CollapseOrder
        {
            get
            {
                return collapseOrder;
            }
            set
            {
                if (collapseOrder != value)
                {
                    collapseOrder = value;
                    isDirty = true;
                }
            }
        }

        #endregion

        #region Methods

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            // The version byte sits right after the base data, so SerializeOut must write the base
            // data first for the stream positions to line up.
            byte version = br.ReadByte();

            // A byte above 1 throws before any rule field is assigned, so a newer layout is never
            // half-read into this object.
            if (version < VERSION_0 || version > VERSION_1)
            {
                throw new VersionException(this, version);
            }

            enabled = br.ReadBoolean();
            value = br.ReadUInt32();
            period = br.ReadUInt32();
            periodUnits = (ThrottlePeriodTypes)br.ReadByte();

            // Version 0 streams carry no collapse order byte, so collapseOrder keeps whatever
            // value the field held before this call.
            if (version > VERSION_0)
            {
                collapseOrder = (CollapseOrderTypes)br.ReadByte();
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // The version-1 layout is always written, so a rule loaded from version 0 is upgraded
            // on its next save; the write order must match the read order in SerializeIn.
            bw.Write(VERSION_1);
            bw.Write(enabled);
            bw.Write(value);
            bw.Write(period);
            bw.Write((byte)periodUnits);
            bw.Write((byte)collapseOrder);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns an error message for the Value and Period columns and null for every other
        /// column name. For example, this["Value"] with value 0 yields VALIDATION_ERROR_UINT, while
        /// this["Enabled"] is always null.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "Value")
                {
                    return ValidateValue();
                }
                if (columnName == "Period")
                {
                    return ValidatePeriod();
                }

                return null;
            }
        }

        #endregion

        #region Validation

        /// <summary>
        /// Both checks reject only zero, so any uint from 1 to uint.MaxValue passes, and both
        /// report the same message resource.
        /// </summary>
        public string ValidateValue()
        {
            return (IsValueValid() ? null : Resources.VALIDATION_ERROR_UINT);
        }

        public bool IsValueValid()
        {
            return value != 0;
        }

        public string ValidatePeriod()
        {
            return (IsPeriodValid() ? null : Resources.VALIDATION_ERROR_UINT);
        }

        public bool IsPeriodValid()
        {
            return period != 0;
        }

        #endregion

        #region Compare

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            FrequencyRuleModel model = obj as FrequencyRuleModel;
            if (model == null)
            {
                return false;
            }

            // Only the five rule fields are compared and base-class state is not consulted, so two
            // rules with different base data but equal settings count as equal.
            if (enabled != model.enabled)
            {
                return false;
            }
            if (value != model.value)
            {
                return false;
            }
            if (period != model.period)
            {
                return false;
            }
            if (periodUnits != model.periodUnits)
            {
                return false;
            }
            if (collapseOrder != model.collapseOrder)
            {
                return false;
            }

            return true;
        }

        /// <returns>hash code for the Object</returns>
        /// <remarks>Since we Overload the Equal() we also have to override the GetHashCode()</remarks>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
