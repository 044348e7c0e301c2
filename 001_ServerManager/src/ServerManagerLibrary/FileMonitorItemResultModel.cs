/*
 * Records one monitored file's result as two snapshots: a baseline (time taken, last-modified
 * time, contents hash, size) and the current reading, plus optional size thresholds. Clear
 * promotes the current reading to become the new baseline. IsFileInActive compares the two
 * snapshots, and the idle-time members measure the time elapsed since BaselineAt. SerializeOut
 * writes a version byte and every field in a fixed order that SerializeIn reads back.
 * SerializeOutToHistory keeps that same layout but writes nulls for the timestamps and hashes, so
 * only sizes and thresholds survive. GaugePercent, ToRow and DisplayMessage turn these values into
 * figures for display.
 */
using XPlatformShared;
using XPlatformShared.Data;
using System;
using System.IO;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class FileMonitorItemResultModel : BaseFileResultModel
    {
        /// <summary>
        /// The single accepted format version; it is written after the base data and checked on
        /// read.
        /// </summary>
        const byte VERSION_0 = 0;

        #region Public Properties

        /// <summary>
        /// The baseline snapshot. Clear fills it by copying from the current-reading fields.
        /// </summary>
        public DateTime? BaselineAt;
        public DateTime? BaselineLastModified;
        public byte[] BaselineContentsHash;
        public UInt64? BaselineSize;
        /// <summary>
        /// The current reading, compared against the baseline by IsFileInActive.
        /// </summary>
        public DateTime? CurrentAt;
        public DateTime? LastModified;
        public byte[] ContentsHash;
        public UInt64? Size;
        /// <summary>
        /// Optional size limits. GaugePercent measures Size against the critical limit when one is
        /// set, otherwise against the warning limit.
        /// </summary>
        public UInt64? FileSizeWarningThreshold = null;
        public UInt64? FileSizeCriticalThreshold = null;
        public string Threshold = null;
        /// <summary>
        /// ItemModel is not assigned by Copy and is not serialized, so copies and deserialized
        /// results hold null here.
        /// </summary>
        public FileMonitorItemModel ItemModel = null;

        #endregion Public Properties

        #region Inheritance

        public override ResultTypes ResultType
        {
            get
            {
                return ResultTypes.FileItem;
            }
        }

        #endregion Inheritance

        #region Constructors

        public FileMonitorItemResultModel()
            : base()
        {

        }

        public FileMonitorItemResultModel(string mask)
            : base(mask)
        {

        }

        public FileMonitorItemResultModel(string mask, Exception ex)
            : base(mask, ex)
        {

        }

        public FileMonitorItemResultModel(string mask, ResultState monitorState, string message)
            : base(mask, monitorState, message)
        {

        }

        public FileMonitorItemResultModel(string mask, string fileName)
            : base(mask, fileName)
        {

        }

        public FileMonitorItemResultModel(string mask, string fileName, Exception ex)
            : base(mask, fileName, ex)
        {

        }

        public FileMonitorItemResultModel(string mask, string fileName, ResultState monitorState, string message)
            : base(mask, fileName, monitorState, message)
        {

        }

        public FileMonitorItemResultModel(BinaryReader br)
            : base(br)
        {

        }

        public FileMonitorItemResultModel(FileMonitorItemResultModel model)
            : base(model)
        {

        }

        public override ResultModel CreateCopy()
        {
            // Duplicates this result through the copy constructor.
            return new FileMonitorItemResultModel(this);
        }

        #endregion Constructors

        #region Methods

        // Inheritance

        public override void Copy(BaseModel baseModel)
        {
            // Base fields are copied first, then the file-specific ones; a non-matching type
            // copies only the base fields.
            base.Copy(baseModel);

            var instance = baseModel as FileMonitorItemResultModel;
            if (instance != null)
            {
                this.BaselineAt = instance.BaselineAt;
                this.BaselineLastModified = instance.BaselineLastModified;
                // The hash arrays are assigned by reference, so the copy and the source share the
                // same byte arrays.
                this.BaselineContentsHash = instance.BaselineContentsHash;
                this.BaselineSize = instance.BaselineSize;
                this.CurrentAt = instance.CurrentAt;
                this.LastModified = instance.LastModified;
                this.ContentsHash = instance.ContentsHash;
                this.Size = instance.Size;
                this.FileSizeWarningThreshold = instance.FileSizeWarningThreshold;
                this.FileSizeCriticalThreshold = instance.FileSizeCriticalThreshold;
                this.Threshold = instance.Threshold;
            }
        }

        public FileMonitorItemResultModel GetBaseLineResultModel()
        {
            // Builds a fresh result that carries only the key, the file name and the four baseline
            // values. The current reading and the thresholds are left null.
            return new FileMonitorItemResultModel(this.Key, this.FileName)
                {
                    BaselineAt = this.BaselineAt,
                    BaselineLastModified = this.BaselineLastModified,
                    BaselineContentsHash = this.BaselineContentsHash,
                    BaselineSize = this.BaselineSize,
                };
        }

        public override bool IsDataValid
        {
            get
            {
                // Valid only in the OK, Warning or Critical states, and only when at least one
                // baseline value or a current Size exists. For example, OK with only Size set
                // gives true, while any other state gives false.
                if (State == ResultState.OK || State == ResultState.Warning || State == ResultState.Critical)
                {
                    if (BaselineLastModified.HasValue || BaselineContentsHash != null || BaselineSize.HasValue || Size.HasValue)
                        return true;
                }

                return false;
            }
        }

        public bool IsFileInActive
        {
            get
            {
                // Each pair must be fully present; any missing value gives false, so a file with
                // no baseline yet is never reported as inactive.
                if (!BaselineSize.HasValue || !Size.HasValue)
                    return false;

                if (!BaselineLastModified.HasValue || !LastModified.HasValue)
                    return false;

                if (BaselineContentsHash == null || ContentsHash == null)
                    return false;

                // Inactive means the size, the last-modified time and the hash bytes all match
                // between the baseline and the current reading.
                return (BaselineSize == Size &&
                    BaselineLastModified == LastModified &&
                    BaselineContentsHash.IsEquivalent(ContentsHash));
            }
        }

        public override void Clear(string message)
        {
            // After base.Clear, the current reading becomes the new baseline, and the thresholds
            // are reset to null. The current-reading fields themselves stay as they were.
            base.Clear(message);

            this.BaselineAt = this.CurrentAt;
            this.BaselineLastModified = this.LastModified;
            this.BaselineContentsHash = this.ContentsHash;
            this.BaselineSize = this.Size;
            FileSizeWarningThreshold = null;
            FileSizeCriticalThreshold = null;
            Threshold = null;
        }

        public string SizeString
        {
            // The null-conditional operator gives null when no size has been read.
            get { return Size?.ToFileSystemString(); }
        }

        public string LastModifiedString
        {
            get { return LastModified?.ToDisplayString(); }
        }

        public string ContentsHashString
        {
            get { return ContentsHash?.ToHexString(false); }
        }

        /// <summary>
        /// Time that has passed since the baseline was taken
        /// </summary>
        public TimeSpan? GetIdleTimeSpan()
        {
            // Returns null without a baseline. Otherwise it measures up to the local current time,
            // so the value grows on every call, unlike IdleTimeSpan, which stops at EndTime.
            if (!BaselineAt.HasValue)
                return null;

            return DateTime.Now - BaselineAt.Value;
        }


        /// <summary>
        /// Time between the baseline and the end of this result, if at least one second
        /// </summary>
        public TimeSpan? IdleTimeSpan
        {
            get
            {
                if (!BaselineAt.HasValue)
                    return null;

                // Measured up to this result's EndTime. For example, a baseline at 10:00:00 and an
                // EndTime of 10:00:00.4 gives 0.4 seconds, which falls below one second and so
                // returns null.
                var idleTimeSpan = EndTime - BaselineAt.Value;

                if (idleTimeSpan.TotalSeconds >= 1)
                    return idleTimeSpan;

                return null;
            }
        }

        public string IdleTimeSpanString
        {
            get
            {
                // IdleTimeSpan already returns null under one second, so any non-null value
                // formats as a duration.
                if (IdleTimeSpan.HasValue && IdleTimeSpan.Value >= TimeSpan.FromSeconds(1))
                    return IdleTimeSpan.Value.ToDurationString();

                return null;
            }
        }

        // Serialization
        
        /// <summary>
        /// Replaces this models data with data read from the BinaryReader.
        /// </summary>
        /// <param name="br">BinaryReader used for serialization</param>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            // Only version 0 is accepted; any other byte throws before the fields are read.
            if (version < VERSION_0 || version > VERSION_0)
                throw new VersionException(this, version);

            // The fields are read in exactly the order SerializeOut writes them: the baseline
            // four, then the current four, then the two thresholds and Threshold.
            this.BaselineAt = br.ReadNullableDateTime();
            this.BaselineLastModified = br.ReadNullableDateTime();
            this.BaselineContentsHash = br.ReadNullableByteArray();
            this.BaselineSize = br.ReadNullableUInt64();
            this.CurrentAt = br.ReadNullableDateTime();
            this.LastModified = br.ReadNullableDateTime();
            this.ContentsHash = br.ReadNullableByteArray();
            this.Size = br.ReadNullableUInt64();
            this.FileSizeWarningThreshold = br.ReadNullableUInt64();
            this.FileSizeCriticalThreshold = br.ReadNullableUInt64();
            this.Threshold = br.ReadString();
        }

        /// <summary>
        /// Writes all properties to the BinaryWriter in binary format.
        /// </summary>
        /// <param name="bw">Used to serialize the properties for persistance</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // The version byte follows the base data, matching the ReadByte in SerializeIn.
            bw.Write(VERSION_0);

            // Each nullable value goes through the matching nullable writer, so that SerializeIn's
            // ReadNullable calls can reconstruct the null values.
            bw.Write(BaselineAt);
            bw.Write(BaselineLastModified);
            bw.WriteNullableByteArray(BaselineContentsHash);
            bw.Write(BaselineSize);
            bw.Write(CurrentAt);
            bw.Write(LastModified);
            bw.WriteNullableByteArray(ContentsHash);
            bw.Write(Size);
            bw.Write(FileSizeWarningThreshold);
            bw.Write(FileSizeCriticalThreshold);
            bw.WriteString(Threshold);
        }

        /// <summary>
        /// Writes a subset of optiona data for this model to the BinaryWriter for History file
        /// </summary>
        /// <param name="bw">Used to serialize the properties for persistance</param>
        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);

            // This uses the same version byte and field order as SerializeOut, so SerializeIn
            // reads history records unchanged. BaselineAt, both last-modified times, CurrentAt and
            // both hashes come back as null, while the sizes, thresholds and Threshold are kept.
            bw.Write(VERSION_0);

            bw.WriteNullableDateTime(null);
            bw.WriteNullableDateTime(null);
            bw.WriteNullableByteArray(null);
            bw.Write(BaselineSize);
            
            bw.WriteNullableDateTime(null);
            bw.WriteNullableDateTime(null);
            bw.WriteNullableByteArray(null);
            bw.Write(Size);
            
            bw.Write(FileSizeWarningThreshold);
            bw.Write(FileSizeCriticalThreshold);
            bw.WriteString(Threshold);
        }

        #endregion Methods


        // UI

        public object[] ToRow()
        {
            // Nine cells in a fixed order for a UI grid row; Size and LastModified are raw values,
            // while the hash is already a hex string.
            var row = new List<object>
            {
                State.ToLevel(),
                State.ToString(),
                Caption,
                Size,
                IdleTimeSpan,
                LastModified,
                ContentsHashString,
                GaugePercent,
                TriggerMessage
            };


            return row.ToArray();
        }

        public override string DisplayMessage
        {
            get
            {
                // A non-empty Message always takes precedence over the generated summary.
                if (!String.IsNullOrEmpty(Message))
                    return Message;

                if (this.State == ResultState.OK)
                {
                    // In the OK state, a label-value entry is added only for each value that is
                    // present; these are then joined into one line by ToLine. Other states fall
                    // back to the base message.
                    var dict = new Dictionary<string, object>();
                    if (Size.HasValue)
                        dict.Add(Resources.SIZE, Size.Value.ToFileSystemString());
                    if (this.IdleTimeSpan.HasValue)
                        dict.Add(Resources.IDLE_TIME_SPAN, this.IdleTimeSpanString);
                    if (LastModified.HasValue)
                        dict.Add(Resources.LAST_MODIFIED, LastModified.Value);
                    if (ContentsHash != null)
                        dict.Add(Resources.CONTENTS_HASH, ContentsHash.ToHexString(false));
                    return dict.ToLine();
                }
                else
                    return base.DisplayMessage;
            }
        }
        public int GaugePercent
        {
            get
            {
                // The critical threshold takes priority over the warning one. With neither set,
                // numerator stays null and the gauge reads 0, as it also does when Size is null.
                UInt64 denominator = 0;
                UInt64? numerator = null;

                if (FileSizeCriticalThreshold.HasValue)
                {
                    denominator = FileSizeCriticalThreshold.Value;
                    numerator = Size;
                }
                else if (FileSizeWarningThreshold.HasValue)
                {
                    denominator = FileSizeWarningThreshold.Value;
                    numerator = Size;
                }
                
                if (!numerator.HasValue)
                    return 0;

                return this.GetPercentOf(numerator.Value, denominator);
            }
        }
        private int GetPercentOf(UInt64 numerator, UInt64 denominator)
        {
            // A threshold of zero gives 0 here, which avoids a division by zero.
            if (denominator <= 0)
                return 0;

            // Decimal division followed by truncation. For example, 999 over a threshold of 1000
            // gives 99.9, which becomes 99, and a Size of 2500 over 1000 gives 250, so the percent
            // can exceed 100.
            return (int)(100 * ((decimal)numerator / denominator));
        }

    }
}
