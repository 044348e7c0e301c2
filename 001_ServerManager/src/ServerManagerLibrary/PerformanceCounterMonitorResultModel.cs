/*
 * Carries the outcome of one performance counter check: an optional float reading on top of the
 * common result data. The reading is written after the base data with a version byte by both
 * SerializeOut and SerializeOutToHistory, and read back by SerializeIn. ValueString and
 * DisplayMessage turn it into text only when the result is marked valid.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class PerformanceCounterMonitorResultModel : ResultModel
    {
        #region SerializeIn/SerializeOut
        const byte VERSION_0 = 0;
        #endregion              // SerializeIn/SerializeOut

        #region Serialized Properties
        /// <summary>
        /// Null when no reading is held.
        /// </summary>
        public float? Value;
        #endregion              // Serialized Properties

        #region data
        public override ResultTypes ResultType
        {
            get { return ResultTypes.PerformanceCounterMonitor; }
        }
        #endregion              // data

        #region Create
        public PerformanceCounterMonitorResultModel() { }

        public PerformanceCounterMonitorResultModel(DateTime startTime)
            : base(startTime)
        {
        }

        public PerformanceCounterMonitorResultModel(BinaryReader br)
            : base(br)
        {
        }

        public PerformanceCounterMonitorResultModel(PerformanceCounterMonitorResultModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Returns a new instance through the copy constructor, so the copy keeps the concrete
        /// result type.
        /// </summary>
        public override ResultModel CreateCopy()
        {
            return new PerformanceCounterMonitorResultModel(this);
        }
        #endregion          // Create

        #region Copy

        /// <summary>
        /// Copies base state, then the reading when the source is the same result type.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            PerformanceCounterMonitorResultModel model = baseModel as PerformanceCounterMonitorResultModel;
            if (model != null)
            {
                Value = model.Value;
            }
        }
        #endregion              // Copy

        #region Non-Serialized Properties
        /// <summary>
        /// Returns null both for invalid data and for a missing reading, so callers cannot tell
        /// those two cases apart from this value alone.
        /// </summary>
        public string ValueString
        {
            get
            {
                if (!IsDataValid)
                    return null;

                if (!Value.HasValue)
                    return null;

                return Value.Value.ToString();
            }
        }

        /// <summary>
        /// An explicit Message wins; otherwise valid data shows the value text, and since
        /// ValueString may be null the text then simply ends after " = ".
        /// </summary>
        public override string DisplayMessage
        {
            get
            {
                if (!String.IsNullOrEmpty(Message))
                {
                    return Message;
                }

                if (IsDataValid)
                {
                    return Resources.VALUE + " = " + ValueString; // I know it's bad to use this string, but we are working on limited time
                }

                return base.DisplayMessage;
            }
        }
        #endregion              // Non-Serialized Properties

        #region SerializeIn/SerializeOut
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int ver = br.ReadByte();
            // Only version 0 is accepted; any other byte throws before the value is read.
            if (ver != VERSION_0)
            {
                throw new VersionException(this, ver);
            }

            Value = br.ReadNullableFloat();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            SerializeOutCommon(bw);
        }

        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);

            SerializeOutCommon(bw);
        }

        /// <summary>
        /// Shared payload for both output paths: the version byte, then the nullable reading that
        /// SerializeIn reads back with ReadNullableFloat, so the two must stay in step.
        /// </summary>
        private void SerializeOutCommon(BinaryWriter bw)
        {
            bw.Write(VERSION_0);
            bw.Write(Value);
        }
        #endregion              // SerializeIn/SerializeOut
    }
}
