/*
 * Holds a single float threshold with a comparison operator and an enabled flag, and decides
 * whether a measured value trips it. Property setters raise the inherited isDirty flag only when a
 * value really changes, while Copy and SerializeIn write the fields directly and leave the flag
 * alone. Serialization appends a version byte and the three fields after whatever the base class
 * writes, and SerializeIn reads them back in the same order. IsTriggered is the runtime check, and
 * Threshold gives a readable summary of the same settings.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class FloatThresholdModel : BaseModel
    {
        #region SerializeIn/SerializeOut
        /// <summary>
        /// Highest stream version SerializeIn accepts, and the version SerializeOut always writes.
        /// </summary>
        const byte VERSION_0 = 0;

        /// <summary>
        /// A new threshold starts enabled, compares with GreaterThan and keeps the default value of
        /// 0, so it trips for any reading above zero.
        /// </summary>
        public FloatThresholdModel() 
        {
            enabled = true;
            operandType = OperandTypes.GreaterThan;
        }

        /// <summary>
        /// Nothing is read in this constructor's own body; any field values come from what the base
        /// constructor does with the reader.
        /// </summary>
        public FloatThresholdModel(BinaryReader br):base(br)
        {
        }
        #endregion          // SerializeIn/SerializeOut

        public FloatThresholdModel(FloatThresholdModel model)
        {
            Copy(model);
        }

        #region Copy
        /// <summary>
        /// Base state is copied first; the threshold fields are copied only when the argument is a
        /// FloatThresholdModel, otherwise only the base part changes.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            FloatThresholdModel model = baseModel as FloatThresholdModel;
            if (model != null)
            {
                // Fields are assigned directly rather than through the properties, so copying does
                // not mark this model dirty.
                enabled = model.enabled;
                value = model.value;
                operandType = model.operandType;
            }
        }
        #endregion              // Copy

        #region Serialized Properties
        private float value;
        private OperandTypes operandType;
        private bool enabled = true;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    isDirty = true;
                }
            }
        }

        public float Value
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    isDirty = true;
                }
            }
        }

        public OperandTypes OperandType
        {
            get { return operandType; }
            set
            {
                if (operandType != value)
                {
                    operandType = value;
                    isDirty = true;
                }
            }
        }
        #endregion              // Serialized Properties

        #region Non-Serialized Properties
        public string Threshold
        {
            // Joins the resource text, the operator's description and the number with single
            // spaces, so if the description for GreaterThan were ">" and the value 80, the result
            // would be the resource text followed by "> 80".
            get { return String.Format("{0} {1} {2}",
                Resources.VALUE,
                OperandHelper.GetDescription(operandType),
                value); 
            }
        }
        #endregion              // Non-Serialized Properties

        #region SerializeIn/SerializeOut
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte follows the base data, so the reader must already be past it;
            // anything above VERSION_0 raises a VersionException before any field is read.
            int ver = br.ReadByte();
            if (ver < 0 || ver > VERSION_0)
            {
                throw new VersionException(this, ver);
            }

            enabled = br.ReadBoolean();
            operandType = (OperandTypes)br.ReadByte();
            // Value travels on the stream as a decimal and is narrowed back to float here,
            // mirroring the cast in SerializeOut.
            value = (float)br.ReadDecimal();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.Write(enabled);
            bw.Write((byte)operandType);
            bw.Write((decimal)value);
        }
        #endregion              // SerializeIn/SerializeOut

        /// <summary>
        /// Only the enabled flag, value and operator are compared; base-class state plays no part.
        /// Returns true at once when obj is this instance, and false for null or another type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            FloatThresholdModel model = obj as FloatThresholdModel;
            if (model == null)
            {
                return false;
            }

            if (enabled != model.enabled)
                return false;

            if (value != model.value)
                return false;

            if (operandType != model.operandType)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Compares the reading on the left with the stored value on the right: with GreaterThan
        /// and value 80, a reading of 85 returns true and exactly 80 returns false, while
        /// GreaterThanOrEqual would return true for 80. An operator outside the six handled cases
        /// falls to default and yields false. The enabled flag is not consulted here, so the caller
        /// decides whether a disabled threshold is checked at all.
        /// </summary>
        public bool IsTriggered(float actualValue)
        {
            switch (operandType)
            {
                default:
                    {
                        break;
                    }
                case OperandTypes.GreaterThan:
                    {
                        if (actualValue > value)
                            return true;
                        break;
                    }
                case OperandTypes.GreaterThanOrEqual:
                    {
                        if (actualValue >= value)
                            return true;
                        break;
                    }
                case OperandTypes.LessThan:
                    {
                        if (actualValue < value)
                            return true;
                        break;
                    }
                case OperandTypes.LessThanOrEqual:
                    {
                        if (actualValue <= value)
                            return true;
                        break;
                    }
                case OperandTypes.Equal:
                    {
                        if (actualValue == value)
                            return true;
                        break;
                    }
                case OperandTypes.NotEqual:
                    {
                        if (actualValue != value)
                            return true;
                        break;
                    }
            }

            return false;
        }
    }
}
