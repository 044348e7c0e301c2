/*
 * Holds the outcome of one ping: the round-trip time in whole milliseconds on top of the common
 * result data. A zero time, or a result not marked valid, is treated as having no time, so both
 * derived properties return null then. The time is written as a raw four-byte unsigned value right
 * after the base data, with no version byte, by both output paths.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class PingMonitorResultModel : ResultModel
    {        
        #region Serialized Properties

        /// <summary>
        /// Round Trip time in milliseconds
        /// </summary>
        public uint RoundTripTime;
        public const int MAX_PROCESSES = 10;
        #endregion              // Serialized Properties

        #region data
        public override ResultTypes ResultType { get { return ResultTypes.PingMonitor; } }
        #endregion              // data

        #region Create
        public PingMonitorResultModel() { }

        public PingMonitorResultModel(DateTime startTime)
            : base(startTime)
        {
        }

        public PingMonitorResultModel(BinaryReader br)
            : base(br)
        {
        }

        public PingMonitorResultModel(PingMonitorResultModel model) : base(model)
        {
        }

        /// <summary>
        /// Returns a new instance through the copy constructor, so the copy keeps the concrete
        /// result type.
        /// </summary>
        public override ResultModel CreateCopy()
        {
            return new PingMonitorResultModel(this);
        }
        #endregion          // Create

        #region Copy

        public override void Copy(BaseModel model)
        {
            base.Copy(model);

            PingMonitorResultModel rmodel = model as PingMonitorResultModel;
            if (rmodel != null)
            {
                RoundTripTime = rmodel.RoundTripTime;                
            }
        }
        #endregion              // Copy

        #region Non-Serialized Properties
        public TimeSpan? RoundTripTimeSpan
        {
            get
            {
                // Milliseconds become ticks at 10,000 ticks each, so 25 ms gives 250,000 ticks, a
                // 25 ms TimeSpan.
                if (IsDataValid && RoundTripTime > 0)
                    return new TimeSpan((long)(RoundTripTime * 10000u));
                return null;
            }
        }

        public string RoundTripTimeSpanString
        {
            get
            {
                // Same conversion as RoundTripTimeSpan, then formatted with the
                // ToMilliSecondsString extension.
                if (IsDataValid && RoundTripTime > 0)
                    return new TimeSpan((long)(RoundTripTime * 10000u)).ToMilliSecondsString();
                return null;
            }
        }

        /// <summary>
        /// Resets the time to 0 after the base clear, which also makes both derived properties
        /// return null.
        /// </summary>
        public override void Clear(string message)
        {
            base.Clear(message);
            RoundTripTime = default(uint);
        }
        #endregion              // Non-Serialized Properties

        #region SerializeIn/SerializeOut
        /// <summary>
        /// Reads exactly the four bytes SerializeOutCommon writes, with no version check.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            RoundTripTime = br.ReadUInt32();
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
        /// Shared by the normal and history output paths so both store the same payload after their
        /// base data.
        /// </summary>
        private void SerializeOutCommon(BinaryWriter bw)
        {
            bw.Write(RoundTripTime);            
        }
        #endregion              // SerializeIn/SerializeOut
    }
}
