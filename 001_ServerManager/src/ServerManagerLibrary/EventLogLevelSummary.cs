/*
 * Holds per-severity event counts. One instance can be filled from a query result where each row
 * pairs a level code with a count, and several summaries can be summed with Add. SerializeOut
 * writes a versioned binary form after the base model's data, and SerializeIn reads it back.
 */
using System.Data;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class EventLogLevelSummary : BaseModel
    {
        /// <summary>
        /// Format version written after the base data; SerializeIn rejects any other value.
        /// </summary>
        const byte VERSION_0 = 0;

        public int Info;
        public int Warning;
        public int Error;
        public int SuccessAudit;
        public int FailureAudit;

        public EventLogLevelSummary()
        {
        }

        public EventLogLevelSummary(BinaryReader br)
        {

        }

        /// <summary>
        /// Reads column 0 as the level and column 1 as its count. Rows with other level values are
        /// ignored, and a repeated level overwrites rather than adds: rows (Information, 5) then
        /// (Information, 3) leave Info at 3.
        /// </summary>
        public EventLogLevelSummary(DataTable dt)
        {
            foreach (DataRow dr in dt.Rows)
            {
                EvriVio.EventLogEntryType levelType = (EvriVio.EventLogEntryType)DBBase.GetByte(dr, 0);

                switch (levelType)
                {
                    case EvriVio.EventLogEntryType.Information:
                        Info = DBBase.GetInt(dr, 1);
                        break;
                    case EvriVio.EventLogEntryType.Warning:
                        Warning = DBBase.GetInt(dr, 1);
                        break;
                    case EvriVio.EventLogEntryType.Error:
                        Error = DBBase.GetInt(dr, 1);
                        break;
                    case EvriVio.EventLogEntryType.SuccessAudit:
                        SuccessAudit = DBBase.GetInt(dr, 1);
                        break;
                    case EvriVio.EventLogEntryType.FailureAudit:
                        FailureAudit = DBBase.GetInt(dr, 1);
                        break;
                    default:
                        break;
                }
            }
        }

        public int Total => Info + Warning + Error + SuccessAudit + FailureAudit;

        /// <summary>
        /// Adds field by field, so several summaries can be folded into one running total.
        /// </summary>
        public void Add(EventLogLevelSummary x)
        {
            Info += x.Info;
            Warning += x.Warning;
            Error += x.Error;
            SuccessAudit += x.SuccessAudit;
            FailureAudit += x.FailureAudit;
        }

        /// <summary>
        /// Reads the base data, then the version byte, then the five counts in the order
        /// SerializeOut writes them; any change to that order on one side breaks round-tripping.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            byte ver = br.ReadByte();
            if (ver != VERSION_0) throw new VersionException(this, ver);
            Info = br.ReadInt32();
            Warning = br.ReadInt32();
            Error = br.ReadInt32();
            SuccessAudit = br.ReadInt32();
            FailureAudit = br.ReadInt32();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);
            bw.Write(Info);
            bw.Write(Warning);
            bw.Write(Error);
            bw.Write(SuccessAudit);
            bw.Write(FailureAudit);
        }
    }
}
