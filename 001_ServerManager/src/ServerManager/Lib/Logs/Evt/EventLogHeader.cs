using System.IO;


namespace ServerManager.Lib.Logs.Evt
{
    /// <summary>
    /// Fixed header of twelve uint fields: 12 × 4 = 48 bytes. This agrees with SIZE, HeaderSize,
    /// EndHeaderSize and StartOffset, so the first record starts right after it.
    /// </summary>
    public class EventLogHeader 
    {
        public const int SIZE = 48;

        /// <summary>
        /// Length of the Total Header Section.
        /// </summary>
        public uint HeaderSize = 48;

        /// <summary>
        /// The four bytes that uniquely identify the file as an Event Log File ("LfLe").
        /// </summary>
        public uint Signature = 0x654C664C;

        /// <summary>
        ///  The major version of this file ("1").
        /// </summary>
        public uint MajorVersion = 1;

        /// <summary>
        /// The minor version of this file ("1").
        /// </summary>
        public uint MinorVersion = 1;

        /// <summary>
        /// Byte Offset to the first Event Log Record.
        /// </summary>
        public uint StartOffset = 48;

        /// <summary>
        /// Byte Offset to first free byte in the file.
        /// </summary>
        public uint EndOffset;

        /// <summary>
        /// Number of the next record to be written (last record + 1).
        /// </summary>
        public uint CurrentRecordNumber;

        /// <summary>
        /// Oldest record in the file (will be 1 until the file has been filled up and
        /// the oldest records are being overwritten with newest).
        /// </summary>
        public uint OldestRecordNumber;

        /// <summary>
        /// Maximum size to which the file can grow.
        /// </summary>
        public uint MaxSize;

        /// <summary>
        /// Dirty (0x0001) / Wrapped (0x0002) Flags.
        /// </summary>
        public uint Flags;

        /// <summary>
        /// Number of seconds an entry should be kept before it is overwritten when the log fills up and is set to overwrite entries as needed.  
        /// If the value is 0xffffffff then the file should be overwritten as needed.  
        /// If the value is 0 then entries should be overwritten as needed (or never if autobackup is disabled).  Otherwise,
        /// the number of days to retain logs is value/86400.
        /// </summary>
        public uint Retention;

        /// <summary>
        /// Copy of the header size at the beginning of the file.  
        /// This and the preceding three fields help ensure that the header does not become corrupted.
        /// </summary>
        public uint EndHeaderSize = 48;



        /// <summary>
        /// Writes exactly SIZE bytes, each uint little-endian. The order of these calls is the file
        /// layout and must match the field list.
        /// </summary>
        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.HeaderSize);
            bw.Write(this.Signature);

            bw.Write(this.MajorVersion);
            bw.Write(this.MinorVersion);

            bw.Write(this.StartOffset);
            // EndOffset, CurrentRecordNumber, OldestRecordNumber, MaxSize, Flags and Retention
            // have no defaults; anything not set before writing goes out as 0.
            bw.Write(this.EndOffset);

            bw.Write(this.CurrentRecordNumber);
            bw.Write(this.OldestRecordNumber);

            bw.Write(this.MaxSize);
            bw.Write(this.Flags);
            // By the rule above, a Retention of 604800 seconds is 604800 / 86400 = 7 days.
            bw.Write(this.Retention);

            bw.Write(this.EndHeaderSize);
        }
    }
}
