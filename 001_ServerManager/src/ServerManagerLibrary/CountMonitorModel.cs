/*
 * Holds a count threshold for a monitor: an enabled flag, a comparison operand and a count. Each
 * setter raises the inherited dirty flag only when the value actually changes. The binary form is
 * the base data, then a version byte, then the three fields. Theshold turns the operand and count
 * into display text.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace ServerManagerLibrary
{
    [Serializable]
    public class CountMonitorModel : BaseModel
    {
        private const Byte VERSION_0 = 0;

        private const Int32 DEFAULT_WARNING_COUNT = 1000;
        private const Int32 DEFAULT_CRITICAL_COUNT = 10000;

        private Boolean enabled;

        private OperandTypes operandType;

        private UInt64 count;

        public CountMonitorModel()
        {
        }

        /// <summary>
        /// A warning level seeds a count of 1000 and critical seeds 10000; any other level leaves
        /// the count at 0. The operand is always GreaterThan and enabled stays false.
        /// </summary>
        public CountMonitorModel(TriggerLevelTypes level, TemplateTypes type)
        {
            switch(level)
            {
                case TriggerLevelTypes.warning:
                    this.count = DEFAULT_WARNING_COUNT;
                    break;
                case TriggerLevelTypes.critical:
                    this.count = DEFAULT_CRITICAL_COUNT;
                    break;
            }

            this.operandType = OperandTypes.GreaterThan;
        }

        public CountMonitorModel(CountMonitorModel model)
        {
            this.Copy(model);
        }

        public CountMonitorModel(BinaryReader br)
            : base(br)
        {
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // `as` gives null for any other model type, so only the base part is copied in that
            // case.
            CountMonitorModel model = baseModel as CountMonitorModel;
            if (model != null)
            {
                this.enabled = model.enabled;
                this.operandType = model.operandType;
                this.count = model.count;
            }
        }

        public Boolean Enabled 
        {
            get { return this.enabled; } 
            set
            {
                // Assigning the value already held leaves the model clean, so only real edits mark
                // it dirty.
                if(this.enabled != value)
                {
                    this.enabled = value;
                    this.isDirty = true;
                }
            }
        }

        public OperandTypes  OperandType
        {
            get { return this.operandType; } 
            set
            {
                if(this.operandType != value)
                {
                    this.operandType = value;
                    this.isDirty = true;
                }
            }
        }

        public UInt64 Count 
        {
            get { return this.count; }
            set
            {
                if(this.count != value)
                {
                    this.count = value;
                    this.isDirty = true;
                }
            }
        }

    

        /// <summary>
        /// Joins the operand's description, a space and the count formatted by ToIntegerString, so
        /// GreaterThan with 1000 gives that description followed by " " and the formatted 1000.
        /// </summary>
        public String Theshold
        {
            get 
            { 
                return OperandHelper.GetDescription(operandType) + " " + this.count.ToIntegerString(); 
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte comes after the base data; any value but 0 throws VersionException
            // before any field is read.
            Int32 version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // The read order must mirror SerializeOut: enabled, then the operand as one byte, then
            // the count as UInt64.
            this.enabled = br.ReadBoolean();
            this.operandType = (OperandTypes)br.ReadByte();
            this.count = br.ReadUInt64();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.Write(this.enabled);
            // The operand is written as a single byte, so an operand value must fit in 0–255 to
            // survive a round trip.
            bw.Write((Byte)this.operandType);
            bw.Write(this.count);
        }

        public override Boolean Equals(Object obj)
        {
            CountMonitorModel cmm = obj as CountMonitorModel;
            if (cmm != null)
            {
                // Only the three own fields are compared; base state plays no part.
                return (this.enabled == cmm.enabled &&
                        this.operandType == cmm.operandType &&
                        this.count == cmm.count);
            }

            return false;
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
