using System.IO;


namespace ServerManager.Lib.Logs.Evt
{
    /// <summary>
    /// Fixed trailer of ten uint fields, 10 × 4 = 40 bytes, written little-endian by BinaryWriter.
    /// </summary>
    public class EventLogFooter
    {
        /// <summary>
        /// Must equal RecordSizeBeginning and RecordSizeEnd, which repeat the trailer length at
        /// both ends.
        /// </summary>
        public const int SIZE = 40;

        /// <summary>
        /// Length of the Total Header Section.
        /// </summary>
        public uint RecordSizeBeginning = 40;

        /// <summary>
        /// Constant.
        /// </summary>
        public uint One = 0x11111111;

        /// <summary>
        /// Constant.
        /// </summary>
        public uint Two = 0x22222222;

        /// <summary>
        /// Constant.
        /// </summary>
        public uint Three = 0x33333333;

        /// <summary>
        /// Constant.
        /// </summary>
        public uint Four = 0x44444444;

        /// <summary>
        /// Byte offset to BeginRecord.
        /// </summary>
        public uint BeginRecord = 48;

        /// <summary>
        /// Byte offset to EndRecord.
        /// </summary>
        public uint EndRecord;

        /// <summary>
        /// Current Record Number [?]
        /// </summary>
        public uint CurrentRecordNumber;

        /// <summary>
        /// Oldest Record Number [?]
        /// </summary>
        public uint OldestRecordNumber;

        /// <summary>
        /// Length of the Total Header Section (copy of Offset 0x00).
        /// </summary>
        public uint RecordSizeEnd = 40;



        /// <summary>
        /// Writes exactly SIZE bytes. The write order is the on-disk layout, so reordering these
        /// calls breaks the file.
        /// </summary>
        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.RecordSizeBeginning);
            bw.Write(this.One);
            bw.Write(this.Two);
            bw.Write(this.Three);
            bw.Write(this.Four);

            bw.Write(this.BeginRecord);
            bw.Write(this.EndRecord);

            bw.Write(this.CurrentRecordNumber);
            bw.Write(this.OldestRecordNumber);

            bw.Write(this.RecordSizeEnd);
        }
    }
}
