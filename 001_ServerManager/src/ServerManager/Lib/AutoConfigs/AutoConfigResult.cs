using System;
using System.Data;
using System.IO;
using System.Text;

namespace ServerManager.Lib.AutoConfigs
{
    /// <summary>
    /// Result of one auto-configurator run: the base result fields with the state read as
    /// AutoConfigStates, plus the run's status and error lines (not stored).
    /// </summary>
    public class AutoConfigResult : BaseResult
    {
        public StringBuilder sts = new StringBuilder();
        public StringBuilder err = new StringBuilder();

        public AutoConfigResult()
        {
            AutoConfigState = AutoConfigStates.Initialized;
        }

        public AutoConfigResult(DateTime startTime)
            : base(startTime)
        {
            AutoConfigState = AutoConfigStates.Initialized;
        }

        public AutoConfigResult(AutoConfigResult result)
            : base(result)
        {
        }

        public AutoConfigResult(DataRow dr)
            : base(dr)
        {
        }

        public AutoConfigResult(BinaryReader br)
            : base(br)
        {
        }

        /// <summary>
        /// A result of the given state and message that starts and ends now.
        /// </summary>
        public AutoConfigResult(AutoConfigStates state, string message)
        {
            EndTime = StartTime = DateTime.Now;
            AutoConfigState = state;
            this.message = message;
        }

        public override ResultTypes Type
        {
            get { return ResultTypes.AutoConfig; }
        }

        public AutoConfigStates AutoConfigState
        {
            get { return (AutoConfigStates)State; }
            set { State = (byte)value; }
        }
    }
}
