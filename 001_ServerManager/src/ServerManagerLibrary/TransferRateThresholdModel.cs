/*
 * Describes one alarm condition on a transfer rate: an operand, a whole-number value, a unit and
 * an enabled flag. IsTriggered converts the value to kbit/s and compares a measured rate against
 * it. Setters mark isDirty only on a real change. Copy, Equals and the serializers all cover the
 * same four fields, and the stream starts with a version byte.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class TransferRateThresholdModel : BaseModel
    {
        private const byte VERSION_0 = 0;

        #region Members
        private OperandTypes operandType;
        private UInt64 value;
        private TransferRateUnitTypes units;
        /// <summary>
        /// The initializer makes even a parameterless instance start out enabled.
        /// </summary>
        private bool enabled = true;
        #endregion //Members

        public TransferRateThresholdModel()
        {
        }

        /// <summary>
        /// A new warning threshold triggers below 20 Mbit/s and a critical one below 10 Mbit/s. Any
        /// other level leaves the value at 0, with the same operand and unit.
        /// </summary>
        public TransferRateThresholdModel(TriggerLevelTypes level)
        {
            this.enabled = true;

            this.operandType = OperandTypes.LessThan;

            switch (level)
            {
                case TriggerLevelTypes.warning:
                    this.value = 20;
                    break;

                case TriggerLevelTypes.critical:
                    this.value = 10;
                    break;
            }

            this.units = TransferRateUnitTypes.Mbps;
        }

        public TransferRateThresholdModel(BinaryReader br)
            : base(br)
        {
        }

        public TransferRateThresholdModel(TransferRateThresholdModel model)
        {
            this.Copy(model);
        }

        #region Methods
        /// <summary>
        /// The base part is copied first. All four fields are then copied only when the source is a
        /// TransferRateThresholdModel.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            TransferRateThresholdModel model = baseModel as TransferRateThresholdModel;
            if (model != null)
            {
                this.enabled = model.enabled;
                this.operandType = model.operandType;
                this.value = model.value;
                this.units = model.units;
            }
        }
        #endregion //Methods

        #region Properties
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }

            set
            {
                // Assigning the current value leaves isDirty untouched. The other three setters
                // follow the same rule.
                if (this.enabled != value)
                {
                    this.enabled = value;
                    this.isDirty = true;
                }
            }
        }

        public OperandTypes OperandType
        {
            get
            {
                return this.operandType;
            }

            set
            {
                if (this.operandType != value)
                {
                    this.operandType = value;
                    this.isDirty = true;
                }
            }
        }

        public UInt64 Value
        {
            get
            {
                return this.value;
            }

            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    this.isDirty = true;
                }
            }
        }

        public TransferRateUnitTypes Units
        {
            get
            {
                return this.units;
            }

            set
            {
                if (this.units != value)
                {
                    this.units = value;
                    this.isDirty = true;
                }
            }
        }

        public string Threshold
        {
            // Builds the readable condition from the label, the operand's description, the value
            // and the unit's description, for example the label, the less-than description, then
            // "20 Mbit/s".
            get
            {
                return String.Format("{0} {1} {2} {3}",
                                     Resources.TEMPLATE_TR_MONITOR_TRANSFER_RATE,
                                     OperandHelper.GetDescription(this.operandType),
                                     this.value,
                                     TransferRateUnitsHelper.GetDescription(this.units));
            }
        }
        #endregion //Properties

        #region Persistence
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // Only version 0 is accepted. Any other byte throws before the four fields are read.
            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            this.enabled = br.ReadBoolean();
            // The operand and unit are stored as single bytes. Their enum values must fit in a
            // byte to survive the round trip.
            this.operandType = (OperandTypes)br.ReadByte();
            this.value = br.ReadUInt64();
            this.units = (TransferRateUnitTypes)br.ReadByte();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            bw.Write(this.enabled);
            bw.Write((byte)this.operandType);
            bw.Write(this.value);
            bw.Write((byte)this.units);
        }

        public override bool Equals(object obj)
        {
            // Equal means the same enabled flag, operand, value and unit. The base part plays no
            // role in the comparison.
            TransferRateThresholdModel model = obj as TransferRateThresholdModel;
            if (model == null)
                return false;

            return (this.enabled == model.enabled &&
                    this.operandType == model.operandType &&
                    this.value == model.value &&
                    this.units == model.units);

        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion //Persistence

        /// <summary>
        /// Returns whether a measured rate, taken as kbit/s, meets the condition. A missing
        /// measurement never triggers. Enabled is not checked here.
        /// </summary>
        public bool IsTriggered(Nullable<double> v)
        {
            if (!v.HasValue)
            {
                return false;
            }

            // For example, a value of 20 in Mbps becomes 20000 kbit/s. With the LessThan operand,
            // a measured 15000 triggers and a measured 25000 does not.
            double x = TransferRateUnitsHelper.ConvertToKbps(this.value, this.units);

            switch (this.OperandType)
            {
                case OperandTypes.GreaterThan:
                    if (v > x)
                        return true;
                    break;

                case OperandTypes.GreaterThanOrEqual:
                    if (v >= x)
                        return true;
                    break;

                case OperandTypes.LessThan:
                    if (v < x)
                        return true;
                    break;

                case OperandTypes.LessThanOrEqual:
                    if (v <= x)
                        return true;
                    break;

                case OperandTypes.Equal:
                    if (v == x)
                        return true;
                    break;

                case OperandTypes.NotEqual:
                    if (v != x)
                        return true;
                    break;

            }

            // An operand not covered by the switch, or a comparison that fails, gives false.
            return false;
        }

        private const int DEFAULT_WARNING_THRESHOLD = 20;
        private const int DEFAULT_CRITICAL_THRESHOLD = 10;
    }
}
