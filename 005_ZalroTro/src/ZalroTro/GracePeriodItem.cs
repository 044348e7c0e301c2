/*
 * Immutable record of one grace period (id, start, end, active flag). It is loaded from a database
 * row by column position or from the binary license stream, and written back in the same order:
 * Int32, two Int64 tick counts, Boolean.
 */
using ZalroTro.Data;
using System;
using System.Data;
using System.IO;

namespace ZalroTro
{
    public class GracePeriodItem
    {
        private int id;
        private DateTime start;
        private DateTime end;
        private bool isActive;

        public GracePeriodItem(DataRow dr)
        {
            int i = 0;
            // Columns 0 to 3 must hold id, start, end and active flag in that order.
            id = DBBase.GetInt(dr, i++);
            start = DBBase.GetDateTime(dr, i++);
            end = DBBase.GetDateTime(dr, i++);
            isActive = DBBase.GetBool(dr, i++);
        }

        public GracePeriodItem(int id, DateTime start, DateTime end, bool isActive)
        {
            this.id = id;
            this.start = start;
            this.end = end;
            this.isActive = isActive;
        }

        public GracePeriodItem(BinaryReader br)
        {
            id = br.ReadInt32();
            // Only Ticks is stored, so DateTimeKind is not kept; dates come back as Unspecified.
            start = new DateTime(br.ReadInt64());
            end = new DateTime(br.ReadInt64());
            isActive = br.ReadBoolean();
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(id);
            bw.Write(start.Ticks);
            bw.Write(end.Ticks);
            bw.Write(isActive);
        }

        public int Id { get => id; }
        public DateTime Start { get => start; }
        public DateTime End { get => end; }
        public bool IsActive { get => isActive; }
    }
}
