/*
 * Holds the saved state and display text for one monitored text log file: the read range (From and
 * LastKnownLength), a partly read line, the last parsed entry, entry counts, size, idle time,
 * trigger flags and the newer size-delta, threshold and modification-time fields. Copy and the
 * copy constructor carry this state between instances. ToRow and DownloadMessage turn it into grid
 * and message text. SerializeIn reads a versioned binary layout placed after the base data, and
 * the two SerializeOut methods write it in the same order. The history form leaves out LastEntry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Formatting;

namespace ServerManagerLibrary
{
	public class TextLogMonitorItemResultModel : BaseFileResultModel
	{
        /// <summary>
        /// Version of this class's own block, written after the base data. Writers always emit
        /// VERSION_2, and readers accept 0 to 2.
        /// </summary>
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

        public long From;
		public long LastKnownLength;
		public string PendingSingleLineData;
		public TextLogEntry LastEntry;
        public uint NumberOfEntriesDownloaded;
        public uint NumberOfEntriesFiltered;
        public UInt64 Size;
        public TimeSpan IdleTS;
        public TextLogMonitorTriggerTypes TriggerTypes;
        /// <summary>
        /// Fields marked v2 are only read from a stored block of version 2. Older data leaves them
        /// at their defaults.
        /// </summary>
        public UInt64 LastKnownSize; // v2
        public int DeltaPercent; // v2
        public Int64 DeltaSize; // v2
        public string Threshold; // v2
        public DateTime LastModifiedDT; // v2
        public DateTime FirstModifiedDT; // v2

        public override ResultTypes ResultType { get { return ResultTypes.TextLogMonitorItem; } }

        #region Constructors

        /// <remarks>
        /// Needed to serialize the object
        /// </remarks>
        public TextLogMonitorItemResultModel()
		{
        }

        public TextLogMonitorItemResultModel(string mask)
            : base(mask)
        {
        }

        public TextLogMonitorItemResultModel(string mask, Exception ex)
            : base(mask, ex)
        {
        }

        public TextLogMonitorItemResultModel(string mask, ResultState monitorState, string message)
            : base(mask, monitorState, message)
        {
        }

        public TextLogMonitorItemResultModel(string mask, string fileName)
            : base(mask, fileName)
        {
        }

        public TextLogMonitorItemResultModel(string mask, string fileName, Exception ex)
            : base(mask, fileName, ex)
        {
        }

        public TextLogMonitorItemResultModel(string mask, string fileName, ResultState monitorState, string message)
            : base(mask, fileName, monitorState, message)
        {
        }

        public TextLogMonitorItemResultModel(BinaryReader br)
             : base(br)
        {
        }

        public TextLogMonitorItemResultModel(TextLogMonitorItemResultModel model)
            : base(model)
        {
        }

        #endregion

        #region Base model overrides

        public override ResultModel CreateCopy()
        {
            return new TextLogMonitorItemResultModel(this);
        }

        /// <summary>
        /// Base fields are copied first. The fields of this class are copied only when the source
        /// is also a TextLogMonitorItemResultModel; for any other model they keep their current
        /// values.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            TextLogMonitorItemResultModel model = baseModel as TextLogMonitorItemResultModel;
            if (model != null)
            {
                From = model.From;
                LastKnownLength = model.LastKnownLength;
                PendingSingleLineData = model.PendingSingleLineData;
                LastEntry = model.LastEntry;
                NumberOfEntriesDownloaded = model.NumberOfEntriesDownloaded;
                NumberOfEntriesFiltered = model.NumberOfEntriesFiltered;
                Size = model.Size;
                IdleTS = model.IdleTS;
                TriggerTypes = model.TriggerTypes;
                LastKnownSize = model.LastKnownSize;
                DeltaPercent = model.DeltaPercent;
                DeltaSize = model.DeltaSize;
                Threshold = model.Threshold;
                FirstModifiedDT = model.FirstModifiedDT;
                LastModifiedDT = model.LastModifiedDT;
            }
        }

        #endregion

        /// <summary>
        /// Column order must match the header comment: level, state, caption, formatted size,
        /// display message.
        /// </summary>
        public object[] ToRow()
        {
            //Level,State,LogFile,Size,Download
            return new List<object>
            {
                MonitorStatesHelper.MapToLevel(State),
                State.ToString(),
                Caption,
                SizeString,
                DisplayMessage
            }.ToArray();
        }

        /// <summary>
        /// Builds a key/value line of counts and the From/To range unless the range shows nothing
        /// new.
        /// </summary>
        public virtual string DownloadMessage
        {
            get
            {
                // For example, From = LastKnownLength = 5000 gives the no-new-entries text. When
                // LastKnownLength is 0 this branch is skipped, so a fresh model shows Downloaded
                // 0, From 0 and To 0.
                if (LastKnownLength > 0 && From == LastKnownLength)
                {
                    return Resources.TEXT_LOG_MONITOR_NO_NEW_ENTRIES;
                }

                Dictionary<string, object> dict = new Dictionary<string, object>
                {
                    {Resources.DOWNLOADED, NumberOfEntriesDownloadedString}
                };

                // The Filtered pair appears only when at least one entry was filtered, so the line
                // stays short otherwise.
                if (NumberOfEntriesFiltered > 0)
                {
                    dict.Add(Resources.FILTERED, NumberOfEntriesFilteredString);
                }

                dict.Add(Resources.FROM, FromString);
                dict.Add(Resources.TO, LastKnownLengthString);

                return dict.ToLine();
            }
        }

        /// <summary>
        /// "{0:n0}" uses thousands separators and no decimals in the current culture, e.g. 1234567
        /// becomes "1,234,567" under en-US.
        /// </summary>
        public string NumberOfEntriesDownloadedString { get { return String.Format("{0:n0}", NumberOfEntriesDownloaded); } }

        public string NumberOfEntriesFilteredString { get { return String.Format("{0:n0}", NumberOfEntriesFiltered); } }

        public string FromString { get { return String.Format("{0:n0}", From); } }

        public string LastKnownLengthString { get { return String.Format("{0:n0}", LastKnownLength); } }
        public string SizeString { get { return BinarySize.Format(Size); } }

        #region Serialize

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // Serialize Sets the baseVersion
            if (baseVersion > VERSION_0) 
            {
                int version = br.ReadByte();
                // Any other byte means a layout this class cannot parse, so reading stops instead
                // of misaligning the rest of the stream.
                if (version < VERSION_0 || version > VERSION_2)
                {
                    throw new VersionException(this, version);
                }

                Size = br.ReadUInt64();
                IdleTS = br.ReadTimeSpan();

                // Version 1 added the trigger flags byte, stored as a single byte and cast back to
                // the enum.
                if (version > VERSION_0)
                {
                    TriggerTypes = (TextLogMonitorTriggerTypes)br.ReadByte();
                }

                if (version > VERSION_1) 
                {
                    LastKnownSize = br.ReadUInt64();
                    DeltaPercent = br.ReadInt32();
                    DeltaSize = br.ReadInt64();
                    Threshold = br.ReadString();
                    LastModifiedDT = br.ReadDateTime();
                    FirstModifiedDT = br.ReadDateTime();
                  }
            }

            // This tail is read for every base and block version, so its order must stay fixed.
            NumberOfEntriesDownloaded = br.ReadUInt32();
            NumberOfEntriesFiltered = br.ReadUInt32();
            From = br.ReadInt64();
            LastKnownLength = br.ReadInt64();
            PendingSingleLineData = br.ReadString();
            bool hasLastEntry = br.ReadBoolean();
            if (hasLastEntry)
            {
                // The entry is rebuilt against a HostLog with empty strings. The stream does not
                // restore its owning host log.
                HostLog hostLog = new HostLog(string.Empty, string.Empty);
                LastEntry = new TextLogEntry(hostLog, br);
            }
        }

        /// <summary>
        /// Write order must mirror SerializeIn: base data, common block, then a presence flag and
        /// LastEntry only when the flag is true.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            
            SerializedOutCommon(bw);
            
            if (LastEntry != null)
            {
                bw.Write(true);
                LastEntry.SerializeOut(bw);
            }
            else
            {
                bw.Write(false);
            }
        }

        /// <summary>
        /// Writing false means a history record read back through SerializeIn never sets LastEntry.
        /// </summary>
        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);

            SerializedOutCommon(bw);
            
            //Do not write LastEntry while saving history. Since, that will consume huge space.
            bw.Write(false);
        }

        /// <summary>
        /// Always writes the full version 2 block followed by the counter tail. Reordering any
        /// write here breaks reading, because SerializeIn expects exactly this sequence.
        /// </summary>
        private void SerializedOutCommon(BinaryWriter bw)
        {
            bw.Write(VERSION_2);

            bw.Write(Size);
            bw.Write(IdleTS);
            bw.Write((byte)TriggerTypes);
            bw.Write(LastKnownSize);
            bw.Write(DeltaPercent);
            bw.Write(DeltaSize);
            bw.WriteString(Threshold);
            bw.Write(LastModifiedDT);
            bw.Write(FirstModifiedDT);

            bw.Write(NumberOfEntriesDownloaded);
            bw.Write(NumberOfEntriesFiltered);
            bw.Write(From);
            bw.Write(LastKnownLength);
            bw.WriteString(PendingSingleLineData);
        }

        #endregion
    }
}
