/*
 * Monitor result that adds a single float counter reading to the base result. It can be built
 * empty, from a start time, from database column 5, from a binary stream, or by copying another
 * result. SerializeOut writes the base fields and then Value, the same order the BinaryReader
 * constructor reads them.
 */
using System;
using System.Data;
using System.IO;
using ServerManager.Lib.Data;

namespace ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter
{
    public class PerformanceCounterResult : MonitorResult
    {
        public float Value;

        #region Constructors

        public PerformanceCounterResult() : base() { }

        public PerformanceCounterResult(DateTime startTime) : base(startTime) { }

        public PerformanceCounterResult(DataRow dr) : base(dr)
        {
            // The reading is taken from column index 5 of the row, after whatever the base
            // constructor reads.
            Value = DBBase.GetFloat(dr, 5);
        }

        public PerformanceCounterResult(BinaryReader br) : base(br)
        {
            Value = br.ReadSingle();
        }

        /// <summary>
        /// Copies from any BaseResult. Value is copied only when the source is also a
        /// PerformanceCounterResult; otherwise it stays 0.
        /// </summary>
        public PerformanceCounterResult(BaseResult result) : base(result)
        {
            PerformanceCounterResult rslt = result as PerformanceCounterResult;
            if (rslt != null)
            {
                Value = rslt.Value;
            }
        }

        #endregion

        #region Overridden Methods

        public override MonitorResult CreateCopy()
        {
            return new PerformanceCounterResult(this);
        }

        public override ResultTypes Type { 
            get { return ResultTypes.PerformanceCounter; } 
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(Value);
        }

        public override string Message { 
            get 
            {
                // An explicit message wins; otherwise the reading is shown, e.g. "Value: 42.5".
                if (!string.IsNullOrEmpty(message))
                    return message;
                return string.Format("Value: {0}", Value);
            } 
        }

        public override string SaveMessage
        {
            get
            {
                // OK results return null here, so no message is saved for them; other states save
                // the raw message, which may itself be null.
                if (MonitorState == MonitorStates.OK)
                    return null;
                return message;
            }
        }

        #endregion
     }
}
