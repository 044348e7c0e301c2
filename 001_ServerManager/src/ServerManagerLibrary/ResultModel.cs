/*
 * Holds the outcome of one run, with its state, start and end times, messages, an optional
 * exception, key/value metadata and an optional data table, and turns that into display strings,
 * text-table rows and a versioned binary form. Writing always uses the newest format tag, while
 * reading accepts tags 11 to 16 and skips or defaults the fields each older tag did or did not
 * carry. Assigning a non-null Exception moves the result to Warning or Error and stamps EndTime,
 * while Clear and ClearState reset it. Copy, the copy constructor and CreateCopy share one
 * field-by-field copy, and Equals compares the same fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;
using XPlatformShared.Formatting;

namespace ServerManagerLibrary
{
    public partial class ResultModel : BaseModel
    {
        /// <summary>
        /// Format tags written after the base data; SerializeIn rejects any byte below VERSION_0 or
        /// above VERSION_5, and SerializeCommon always writes VERSION_5.
        /// </summary>
        private const byte VERSION_0 = 11;
        private const byte VERSION_1 = 12;
        private const byte VERSION_2 = 13;
        private const byte VERSION_3 = 14;
        private const byte VERSION_4 = 15;
        private const byte VERSION_5 = 16;

        public int Id;
        public ResultState State { get; set; }
        public DateTime StartTime;
        public DateTime EndTime;
        protected string message;
        private string triggerMessage;
        public Dictionary<string, object> MetaData;
        public DataTableEx DataTable;
        protected Exception exception;

        /// <summary>
        /// Subclasses override this to tell result kinds apart; Equals treats results of different
        /// kinds as unequal even when every field matches.
        /// </summary>
        public virtual ResultTypes ResultType { get { return ResultTypes.Base; } }

        public ResultModel()
        {
            State = ResultState.Initialized;
            StartTime = DateTime.Now;
        }

        public ResultModel(DateTime startTime)
        {
            State = ResultState.Initialized;
            StartTime = startTime;
        }

        /// <summary>
        /// A null startedAt falls back to the current time; EndTime stays at its default of zero
        /// ticks, which Duration and DisplayDuration read as not finished.
        /// </summary>
        public ResultModel(ResultState state, string message, DateTime? startedAt = null)
        {
            StartTime = startedAt ?? DateTime.Now;
            this.message = message;
            State = state;
        }

        public ResultModel(BinaryReader br)
            : base(br)
        {
        }

        public ResultModel(ResultModel model) 
        {
            Copy(model);
        }

        public virtual ResultModel CreateCopy()
        {
            return new ResultModel(this);
        }
        
        /// <summary>
        /// Input that is not a ResultModel is ignored without error. MetaData gets a new
        /// dictionary, but its values are the same object references as the source's. When the
        /// source's MetaData or DataTable is null, this instance keeps whatever it already held.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            ResultModel rm = baseModel as ResultModel;
            if (rm != null)
            {
                Id = rm.Id;
                Key = rm.Key;
                FileName = rm.FileName;
                StartTime = rm.StartTime;
                EndTime = rm.EndTime;
                State = rm.State;
                message = rm.message;
                this.triggerMessage = rm.TriggerMessage;
                exception = rm.exception;
                if (rm.MetaData != null)
                {
                    MetaData = new Dictionary<string, object>();
                    foreach (var kvp in rm.MetaData)
                    {
                        MetaData.Add(kvp.Key, kvp.Value);
                    }
                }
                if (rm.DataTable != null)
                {
                    DataTable = new DataTableEx(rm.DataTable);
                }
            }
        }

        /// <summary>
        /// Setting Exception to null only clears the field and does not touch State, so the OK
        /// state assigned below is the one that remains. EndTime equal to StartTime makes
        /// DisplayDuration return null.
        /// </summary>
        public virtual void Clear(string message)
        {
            Exception = null;
            triggerMessage = null;
            this.message = message;
            StartTime = DateTime.Now;
            EndTime = StartTime;
            State = ResultState.OK;
            MetaData = null;
            DataTable = null;
        }

        public string Message
        {
            get { return message; }
        }

        public string TriggerMessage
        {
            get { return triggerMessage; }
        }

        /// <summary>
        /// Virtual so subclasses can build a combined text; the base returns the single trigger
        /// message.
        /// </summary>
        public virtual string TriggerMessages
        {
            get { return triggerMessage; }
        }

        /// <summary>
        /// Field order must mirror SerializeCommon and the two Write calls in SerializeOut.
        /// Example: tag 13 reads the times, skips one nullable date, reads state and both messages,
        /// skips one more nullable date and a string, then loads MetaData through
        /// MetaData.SerializeIn and leaves DataTable untouched.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_5)
            {
                throw new VersionException(this, version);
            }
            StartTime = new DateTime(br.ReadInt64());
            EndTime = new DateTime(br.ReadInt64());
            // Tags up to 15 carried an extra nullable date here; it is read only to keep the
            // stream aligned and then discarded.
            if (version <= 15)
            {
                br.ReadNullableDateTime();
            }
            State = (ResultState)br.ReadByte();
            message = br.ReadString();
            triggerMessage = br.ReadString();
            // Tags 13 to 15 carried another date and string at this point; both are consumed and
            // dropped.
            if (version > VERSION_1 && version <= 15)
            {
                br.ReadNullableDateTime();
                br.ReadString();
            }

            // Tags 14 to 16 store a nullable metadata block, tags 12 and 13 a plain one read into
            // a fresh dictionary, and tag 11 none, so MetaData keeps its prior value.
            if (version > VERSION_2)
            {
                MetaData = br.ReadNullableMetaData();
            }
            else if (version > VERSION_0)
            {
                MetaData = new Dictionary<string, object>();
                MetaData.SerializeIn(br);
            }
            // Only tags 15 and 16 carry a data table.
            if (version > VERSION_3)
            {
                DataTable = br.ReadNullableDataTable();
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            SerializeCommon(bw);
            bw.WriteNullableMetaData(MetaData);
            bw.WriteNullableDataTable(DataTable);
        }

        /// <summary>
        /// Uses the same layout as SerializeOut but writes null for metadata and data table, so
        /// SerializeIn reads it back with both null.
        /// </summary>
        public virtual void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            SerializeCommon(bw);
            bw.WriteNullableMetaData(null);
            bw.WriteNullableDataTable(null);
        }

        private void SerializeCommon(BinaryWriter bw)
        {
            bw.Write(VERSION_5);
            bw.Write(StartTime.Ticks);
            bw.Write(EndTime.Ticks);
            bw.Write((byte)State);
            bw.WriteString(message);
            bw.WriteString(triggerMessage);
        }

        /// <summary>
        /// Only OK, Warning and Error count as a finished result with usable data; Initialized,
        /// Cancelled, Disabled, Idle and Critical do not.
        /// </summary>
        public virtual bool IsDataValid
        {
            get
            {
                switch (State)
                {
                    case ResultState.OK:
                    case ResultState.Warning:
                    case ResultState.Error:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Exposes the enum's numeric value so lists can sort by state.
        /// </summary>
        public int SortedState
        {
            get { return (int)State; }
        }

        /// <summary>
        /// Maps each state to a row style name; any state not listed falls back to the info style.
        /// </summary>
        public string ImageStyle
        {
            get
            {
                switch (State)
                {
                    case ResultState.Disabled:
                        return "RowLevelDebugStyle";
                    case ResultState.Initialized:
                    case ResultState.OK:
                    case ResultState.Cancelled:
                        return "RowLevelInfoStyle";
                    case ResultState.Warning:
                        return "RowLevelNoticeStyle";
                    case ResultState.Critical:
                    case ResultState.Idle:
                        return "RowLevelCriticalStyle";
                    case ResultState.Error:
                        return "RowLevelErrorStyle";
                    default:
                        return "RowLevelInfoStyle";
                }
            }
        }

        public DateTime Time
        {
            get { return StartTime; }
        }

        public string DisplayTime
        {
            get { return StartTime.ToShortDisplayString(); }
        }

        /// <summary>
        /// Returns null while the result is still Initialized, so a run that has not happened shows
        /// no time.
        /// </summary>
        public string StartTimeString
        {
            get
            {
                if (State == ResultState.Initialized)
                    return null;
                return StartTime.ToString();
            }
        }

        public string EndTimeString
        {
            get
            {
                if (State == ResultState.Initialized)
                    return null;
                return EndTime.ToString();
            }
        }

        /// <summary>
        /// Zero end ticks mean no end time yet and give a zero span. Example: start at 1,000 ticks
        /// and end at 6,000 ticks give 5,000 ticks, or 0.5 ms.
        /// </summary>
        public TimeSpan Duration
        {
            get
            { 
                if (EndTime.Ticks == 0)
                    return new TimeSpan();
                return new TimeSpan(EndTime.Ticks - StartTime.Ticks);
            }
        }

        /// <summary>
        /// Returns null both when no end time is set and when the end equals the start, as Clear
        /// and ClearState leave it.
        /// </summary>
        public string DisplayDuration
        {
            get
            {
                if (EndTime.Ticks == 0)
                    return null;
                if (EndTime.Ticks == StartTime.Ticks)
                    return null;
                return Duration.ToDetailString(false);
            }
        }

        public virtual string ItemMessage
        {
            get { return message; }
        }

        /// <summary>
        /// Stores the exception without changing State, TriggerMessage or EndTime, unlike the
        /// Exception setter.
        /// </summary>
        public void SetException(Exception ex)
        {
            exception = ex;
        }

        public Exception Exception
        {
            get { return exception; }
            // A non-null value marks the result finished: the inner exception's message is
            // preferred, one trailing CRLF is removed, cancellation becomes a Warning and anything
            // else an Error.
            set
            {
                exception = value;
                if (value != null)
                {
                    string message = exception.InnerException != null ? exception.InnerException.Message : exception.Message;
                    if (message.EndsWith("\r\n"))
                    {
                        message = message.Remove(message.Length - 2);
                    }
                    if (value is OperationCanceledException)
                    {
                        State = ResultState.Warning;
                    }
                    else
                    {
                        State = ResultState.Error;
                    }
                    triggerMessage = message;
                    EndTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Marks the result Cancelled and sets EndTime equal to StartTime, so no duration is shown.
        /// The exception is kept.
        /// </summary>
        public void ClearState(string message)
        {
            this.message = message;
            State = ResultState.Cancelled;
            triggerMessage = null;
            EndTime = StartTime;
        }

        public virtual string Key { get; set; }
        public virtual string FileName { get; set; }

        /// <summary>
        /// Reads the field once into a local, so the null check and the lookup use the same
        /// dictionary even if MetaData is reassigned in between. A missing key and a stored null
        /// both return null.
        /// </summary>
        public object GetMetaDataValue(string key)
        {
            var metadata = MetaData;
            if (metadata == null)
                return null;
            if (metadata.ContainsKey(key))
            {
                return metadata[key];
            }
            return null;
        }

        /// <summary>
        /// Adds one row of state, host display name, message and start time; the start time cell is
        /// null for an Initialized result.
        /// </summary>
        public virtual void ToTxt(HostModel hostModel, AsciiTable tbl)
        {
            tbl.AddRow(new[] { State.ToString(), hostModel.LongDisplay, DisplayMessage, StartTimeString });
        }

        public virtual void ToTxt(TemplateModel templateModel, AsciiTable tbl)
        {
            tbl.AddRow(new[] { State.ToString(), templateModel.Name, DisplayMessage, StartTimeString });
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}, {3}", State, StartTimeString, DisplayDuration, DisplayMessage);
        }

        public virtual string Caption
        {
            get { return Key; }
        }

        /// <summary>
        /// The exception is compared by reference and DataTable is left out of the comparison.
        /// MetaData values are typed as object, so != compares references, and two separately boxed
        /// equal numbers count as different.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == this)
                return true;
            ResultModel comp = obj as ResultModel;
            if (comp != null)
            {
                if (ResultType != comp.ResultType)
                    return false;
                if (Id != comp.Id)
                    return false;
                if (State != comp.State)
                    return false;
                if (StartTime != comp.StartTime)
                    return false;
                if (EndTime != comp.EndTime)
                    return false;
                if (Key != comp.Key)
                    return false;
                if (FileName != comp.FileName)
                    return false;
                if (message != comp.message)
                    return false;
                if (triggerMessage != comp.triggerMessage)
                    return false;
                if (exception != comp.exception)
                    return false;
                if (MetaData == null && comp.MetaData != null)
                    return false;
                if (MetaData != null && comp.MetaData == null)
                    return false;
                if (MetaData != null && comp.MetaData != null)
                {
                    if (MetaData.Count != comp.MetaData.Count)
                        return false;
                    foreach (var key in MetaData.Keys)
                    {
                        if (!comp.MetaData.ContainsKey(key))
                            return false;
                        if (MetaData[key] != comp.MetaData[key])
                            return false;
                    }
                }
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
