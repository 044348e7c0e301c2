/*
 * Pairs two TimeSpan thresholds, one for connection time and one for command time, as a single
 * model. The level constructor seeds defaults in seconds, and Copy gives this model its own child
 * objects. IsDirty combines this model's flag with both children's. Serialization writes the base
 * data, a version byte, then the connection child and the command child in that order.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class DatabaseThresholdModel : BaseModel
    {
        private const Byte VERSION_0 = 0;

        private const Int32 DEFAULT_CONNECTION_WARNING_VALUE = 1;
        private const Int32 DEFAULT_CONNECTION_CRITICAL_VALUE = 10;

        private const Int32 DEFAULT_COMMAND_WARNING_VALUE = 10;
        private const Int32 DEFAULT_COMMAND_CRITICAL_VALUE = 100;

        /// <summary>
        /// Private setters: the children are replaced by Copy and SerializeIn rather than assigned
        /// from outside.
        /// </summary>
        public TimeSpanThresholdModel ConnectionThresholdModel { get; private set; }

        public TimeSpanThresholdModel CommandThresholdModel { get; private set; }

        /// <summary>
        /// Leaves both children null; IsDirty and SerializeOut dereference them, so Copy or
        /// SerializeIn must fill them first.
        /// </summary>
        public DatabaseThresholdModel() { }

        /// <summary>
        /// Warning triggers above 1 s for connection and 10 s for command; critical triggers above
        /// 10 s and 100 s. Any other level leaves both children null.
        /// </summary>
        public DatabaseThresholdModel(TriggerLevelTypes level, TemplateTypes type)
        {
            switch (level)
            {
                case TriggerLevelTypes.warning:
                    {
                        this.ConnectionThresholdModel = new TimeSpanThresholdModel() { OperandType = OperandTypes.GreaterThan, Value = DEFAULT_CONNECTION_WARNING_VALUE, Units = TimeSpanUnitTypes.Seconds };
                        this.CommandThresholdModel = new TimeSpanThresholdModel() { OperandType = OperandTypes.GreaterThan, Value = DEFAULT_COMMAND_WARNING_VALUE, Units = TimeSpanUnitTypes.Seconds };
                        break;
                    }
                case TriggerLevelTypes.critical:
                    {
                        this.ConnectionThresholdModel = new TimeSpanThresholdModel() { OperandType = OperandTypes.GreaterThan, Value = DEFAULT_CONNECTION_CRITICAL_VALUE, Units = TimeSpanUnitTypes.Seconds };
                        this.CommandThresholdModel = new TimeSpanThresholdModel() { OperandType = OperandTypes.GreaterThan, Value = DEFAULT_COMMAND_CRITICAL_VALUE, Units = TimeSpanUnitTypes.Seconds };
                        break;
                    }

            }
        }

        public DatabaseThresholdModel(BinaryReader br)
            : base(br)
        {
        }

        public DatabaseThresholdModel(DatabaseThresholdModel model)
        {
            this.Copy(model);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            DatabaseThresholdModel dtm = baseModel as DatabaseThresholdModel;
            if (dtm != null)
            {
                // Builds new child objects through their copy constructors instead of sharing the
                // source's.
                this.ConnectionThresholdModel = new TimeSpanThresholdModel(dtm.ConnectionThresholdModel);
                this.CommandThresholdModel = new TimeSpanThresholdModel(dtm.CommandThresholdModel);
            }
        }

        public override Boolean IsDirty
        {
            get
            {
                // The model is dirty if its own flag or either child is dirty.
                if(base.IsDirty)
                {
                    return true;
                }

                if(this.ConnectionThresholdModel.IsDirty)
                {
                    return true;
                }

                if(this.CommandThresholdModel.IsDirty)
                {
                    return true;
                }

                return false;
            }
            set
            {
                // Setting true marks only the base; setting false also clears both children, so
                // one reset cleans the whole model.
                base.IsDirty = value;

                if(value == false)
                {
                    this.ConnectionThresholdModel.IsDirty = false;
                    this.CommandThresholdModel.IsDirty = false;
                }
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            Int32 version = br.ReadByte();
            // Only version 0 is accepted.
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // Connection comes before command, matching SerializeOut; swapping the order would
            // cross the two thresholds.
            this.ConnectionThresholdModel = new TimeSpanThresholdModel(br);
            this.CommandThresholdModel = new TimeSpanThresholdModel(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            this.ConnectionThresholdModel.SerializeOut(bw);
            this.CommandThresholdModel.SerializeOut(bw);
        }

    }
}
