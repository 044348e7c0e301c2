/*
 * Monitor result that adds a memory load percentage byte to the base result and carries it through
 * each way of building one: from a database row, from a binary stream, or by copying another
 * result. SerializeOut writes the byte after the base fields and the BinaryReader constructor
 * reads it after base(br), so the two must change together. When the state is OK, Message is built
 * from Load and SaveMessage is null; in any other state both return the stored message.
 */
using System;
using System.Data;
using System.IO;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Monitors.ServerMonitors.Memory
{
    public class MemoryResult : MonitorResult
    {
        public byte Load;

        public MemoryResult() : base()
        {
        }

        public MemoryResult(DateTime startTime)
            : base(startTime)
        {
        }

        public MemoryResult(DataRow dr)
            : base(dr)
        {
            Load = DBBase.GetByte(dr, (int)Columns.Memory);
        }

        public MemoryResult(BinaryReader br)
            : base(br)
        {
            Load = br.ReadByte();
        }

        /// <summary>
        /// Load is copied only when the source is itself a MemoryResult; otherwise it keeps the
        /// byte default of 0.
        /// </summary>
        public MemoryResult(BaseResult result)
            : base(result)
        {
            MemoryResult memResult = result as MemoryResult;

            if (memResult != null)
            {
                Load = memResult.Load;
            }
        }

        public override MonitorResult CreateCopy()
        {
            return new MemoryResult(this);
        }

        public override ResultTypes Type
        {
            get
            {
                return ResultTypes.Memory;
            }
        }

        /// <summary>
        /// Load goes after the base fields, the order the BinaryReader constructor expects.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(Load);
        }

        public override String Message
        {
            get
            {
                if (MonitorState == MonitorStates.OK)
                {
                    // Example: an OK result with Load 42 shows "Load: 42%".
                    return String.Format("Load: {0}%", this.Load);
                }

                return this.message;
            }
        }

        public override String SaveMessage
        {
            get
            {
                if (MonitorState == MonitorStates.OK)
                {
                    return null;
                }

                return this.message;
            }
        }

        public string LoadString
        {
            get
            {
                // Returns an empty string rather than "0%" when the data isn't valid.
                if (!IsDataValid)
                {
                    return String.Empty;
                }

                return this.Load.ToString() + "%";

            }
        }
    }
}
