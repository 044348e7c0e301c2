using System.IO;

namespace ServerManager.Lib.Logs.Evt
{
    /// <summary>
    /// Fixed part of one record: twelve uint and four ushort fields, 48 + 8 = 56 bytes, matching
    /// SIZE.
    /// </summary>
    public class EventLogRecord
    {
        public const int SIZE = 56;

        /// <summary>
        /// Length of this record above (include this field)
        /// </summary>
        public uint Length;

        /// <summary>
        /// Event Logging Service ('LfLe')
        /// </summary>
        public uint Reserved = 0x654C664C;

        /// <summary>
        /// Sequential Record Number
        /// </summary>
        public uint RecordNumber;

        /// <summary>
        /// Time Generated at (seconds since 1970)
        /// </summary>
        public uint TimeGenerated;

        /// <summary>
        /// Time Written by the service (seconds since 1970)
        /// </summary>
        public uint TimeWritten;

        /// <summary>
        /// Original Event ID
        /// </summary>
        public uint EventID;

        /// <summary>
        /// Event Type (0x00 = SUCCESS, 0x01 = ERROR, 0x02 = WARNING, 0x04 = INFORMATION, 0x08 = AUDIT_SUCCESS, 0x10 = AUDIT_FAILURE)
        /// </summary>
        public ushort EventType;

        /// <summary>
        /// Number of strings present in data
        /// </summary>
        public ushort NumStrings;

        /// <summary>
        /// Event Category.
        /// </summary>
        public ushort EventCategory;

        /// <summary>
        /// Reserved Flags. New with Windows 2003 (?)
        /// </summary>
        public ushort ReservedFlags;

        /// <summary>
        /// Closing Record Number
        /// </summary>
        public uint ClosingRecordNumber;

        /// <summary>
        /// Offset of Strings (backwards from the LogRecordEnd)
        /// </summary>
        public uint StringOffset;

        /// <summary>
        /// Length of SID Data (usually 0), offset is computed by subtracting from StringOffset
        /// </summary>
        public uint UserSidLength;

        /// <summary>
        /// User SID Offset
        /// </summary>
        public uint UserSidOffset;

        /// <summary>
        /// Length of binary data associated with entry
        /// </summary>
        public uint DataLength;

        /// <summary>
        /// Offset of binary data in log file
        /// </summary>
        public uint DataOffset;



        /// <summary>
        /// Writes only the fixed SIZE bytes, in declaration order. The four ushort fields take 2
        /// bytes each, so changing a field's type shifts every offset after it.
        /// </summary>
        public EventLogRecord()
        {
        }

        /// <summary>
        /// Reads the fixed part of a record in the order SerializeOut writes it.
        /// </summary>
        public EventLogRecord(BinaryReader br)
        {
            this.Length = br.ReadUInt32();
            this.Reserved = br.ReadUInt32();
            this.RecordNumber = br.ReadUInt32();
            this.TimeGenerated = br.ReadUInt32();
            this.TimeWritten = br.ReadUInt32();
            this.EventID = br.ReadUInt32();
            this.EventType = br.ReadUInt16();
            this.NumStrings = br.ReadUInt16();
            this.EventCategory = br.ReadUInt16();
            this.ReservedFlags = br.ReadUInt16();
            this.ClosingRecordNumber = br.ReadUInt32();
            this.StringOffset = br.ReadUInt32();
            this.UserSidLength = br.ReadUInt32();
            this.UserSidOffset = br.ReadUInt32();
            this.DataLength = br.ReadUInt32();
            this.DataOffset = br.ReadUInt32();
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.Length);
            bw.Write(this.Reserved);
            bw.Write(this.RecordNumber);
            bw.Write(this.TimeGenerated);
            bw.Write(this.TimeWritten);
            bw.Write(this.EventID);
            bw.Write(this.EventType);
            bw.Write(this.NumStrings);
            bw.Write(this.EventCategory);
            bw.Write(this.ReservedFlags);
            bw.Write(this.ClosingRecordNumber);
            bw.Write(this.StringOffset);
            bw.Write(this.UserSidLength);
            bw.Write(this.UserSidOffset);
            bw.Write(this.DataLength);
            bw.Write(this.DataOffset);
        }
    }
}
