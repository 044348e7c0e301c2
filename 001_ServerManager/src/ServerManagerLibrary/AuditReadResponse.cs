/*
 * Carries one page of audit items, or an error, back from a log reader request; paging state lives
 * in BaseReadResponse. After the base data the stream holds an exception flag. When that flag is
 * true only the message follows; otherwise a rows flag follows and, if it is set, a count and the
 * serialized items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class AuditReadResponse : BaseReadResponse
    {
        public List<AuditItemModel> Rows;

        public AuditReadResponse() : base()
        {
        }

        /// <summary>
        /// Date-bounded paging form; every value is passed to the base.
        /// </summary>
        public AuditReadResponse(
            LogReaderStates state,
            DateTime pageLatestDT,
            DateTime pageOldestDT,
            int currentPage,
            int totalPages,
            bool clear,
            bool autoAdvance,
            int totalEntryCount,
            int filteredCount)
            : base(state, pageLatestDT, pageOldestDT, currentPage, totalPages, clear, autoAdvance, totalEntryCount, filteredCount)
        {
        }

        /// <summary>
        /// Position-bounded paging form, also passed straight to the base.
        /// </summary>
        public AuditReadResponse(
            LogReaderStates state,
            int latestPosition,
            int oldestPosition,
            bool clear,
            bool autoAdvance,
            int totalEntryCount,
            int filteredCount)
            : base(state, latestPosition, oldestPosition, clear, autoAdvance, totalEntryCount, filteredCount)
        {
        }

        public AuditReadResponse(Exception ex) : base(ex)
        {
        }

        public AuditReadResponse(BinaryReader br) : base(br)
        {
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            if (br.ReadBoolean()) // Exception == true
            {
                // Only the message crosses the stream, so the rebuilt error is a plain Exception
                // without the original type or stack trace.
                Exception = new Exception(br.ReadString());
            }
            else if (br.ReadBoolean()) // Rows == true
            {
                int count = br.ReadInt32();
                Rows = new List<AuditItemModel>();
                for (int i = 0; i < count; ++i)
                {
                    Rows.Add(new AuditItemModel(br));
                }
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Exception takes precedence: when it is set, Rows is not written even if it holds
            // items.
            if (Exception == null)
            {
                bw.Write(false);
                if (Rows == null)
                {
                    bw.Write(false);
                }
                else
                {
                    bw.Write(true);
                    bw.Write(Rows.Count);
                    foreach (var row in Rows)
                    {
                        row.SerializeOut(bw);
                    }
                }
            }
            else
            {
                bw.Write(true); // Exception != null so write Exception.Message
                bw.Write(Exception.Message);
            }
        }
    }
}
