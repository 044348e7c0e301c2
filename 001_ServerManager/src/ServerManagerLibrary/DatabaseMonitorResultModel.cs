/*
 * Records one database monitor run: the host, the database, optional connection and command
 * durations, an optional row count and threshold text. A null measurement means it was not
 * recorded. The string properties then return null, and ToRow and DisplayMessage use those
 * strings. SerializeOut and SerializeOutToHistory share one tail that always writes version 1.
 * SerializeIn also accepts version 0, which lacks the host and database.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    public class DatabaseMonitorResultModel : ResultModel
    {
        private const Byte VERSION_0 = 0;
        private const Byte VERSION_1 = 1;

        public String Host;

        public String Database;

        public TimeSpan? ConnectionTimeSpan;

        public TimeSpan? CommandTimeSpan;

        /// <summary>
        /// Nullable so that "no row count" is kept apart from zero rows, on the wire as well.
        /// </summary>
        public UInt64? NumberOfRowsRecevied;

        /// <summary>
        /// Already-formatted threshold text; DisplayMessage shows it only when it is non-empty.
        /// </summary>
        public String Threshold;

        public override ResultTypes ResultType
        {
            get { return ResultTypes.DatabaseMonitor; }
        }

        public DatabaseMonitorResultModel() { }

        public DatabaseMonitorResultModel(DateTime startTime)
            :base(startTime)
        {
        }

        public DatabaseMonitorResultModel(BinaryReader br)
            :base(br)
        {
        }

        public DatabaseMonitorResultModel(DatabaseMonitorResultModel model)
            :base(model)
        {
        }

        /// <summary>
        /// Builds the copy through the copy constructor, so the copy keeps this derived type.
        /// </summary>
        public override ResultModel CreateCopy()
        {
            return new DatabaseMonitorResultModel(this);
        }

        public override void Copy(BaseModel model)
        {
            base.Copy(model);

            // For any other model type this is null and only the base part is copied.
            DatabaseMonitorResultModel rm = model as DatabaseMonitorResultModel;
            if(rm !=null)
            {
                this.Host = rm.Host;
                this.Database = rm.Database;
                this.ConnectionTimeSpan = rm.ConnectionTimeSpan;
                this.CommandTimeSpan = rm.CommandTimeSpan;
                this.NumberOfRowsRecevied = rm.NumberOfRowsRecevied;
                this.Threshold = rm.Threshold;
            }
        }

        public String ConnectionTimeSpanString
        {
            get 
            { 
                // Returning null rather than formatting lets callers tell a missing measurement
                // from a real one.
                if(this.ConnectionTimeSpan == null)
                {
                    return null;
                }

                return TimeSpanExtensions.ToDetailString(this.ConnectionTimeSpan.Value, true); 
            }
        }

        public String CommandTimeSpanString
        {
            get 
            { 
                if(this.CommandTimeSpan == null)
                {
                    return null;
                }

                return TimeSpanExtensions.ToDetailString(this.CommandTimeSpan.Value, true); 
            }
        }

        public String NumberOfRowsReceivedString
        {
            get 
            { 
                if(this.NumberOfRowsRecevied == null)
                {
                    return null;
                }

                return this.NumberOfRowsRecevied.Value.ToIntegerString(); 
            }
        }

        /// <summary>
        /// Without HTML the row has five cells: state text, connection time, command time, row
        /// count and trigger message. HTML adds the State object at the front and a null before the
        /// trigger message, for seven cells. The order must match the table the row goes into.
        /// </summary>
        public Object[] ToRow(Boolean isHtml)
        {
            List<Object> row = new List<object>();

            if (isHtml)
            {
                row.Add(this.State);
            }

            row.Add(this.State.ToString());
            row.Add(this.ConnectionTimeSpanString);
            row.Add(this.CommandTimeSpanString);
            row.Add(this.NumberOfRowsReceivedString);

            if (isHtml)
            {
                row.Add(null);
            }

            row.Add(this.TriggerMessage);

            return row.ToArray();
        }

        public override String DisplayMessage
        {
            get
            {
                // A non-empty Message always wins over the measurements.
                if(String.IsNullOrEmpty(this.Message) == false)
                {
                    return this.Message;
                }

                if (this.IsDataValid)
                {
                    // Only the values that are present are added. For example, with only
                    // ConnectionTimeSpan set and Threshold empty, the line holds a single pair.
                    Dictionary<String, Object> dict = new Dictionary<String, Object>();

                    if (this.ConnectionTimeSpan != null)
                    {
                        dict.Add(Resources.CONNECTION_TIME, this.ConnectionTimeSpanString);
                    }

                    if (this.CommandTimeSpan != null)
                    {
                        dict.Add(Resources.COMMAND_TIME, this.CommandTimeSpanString);
                    }

                    if (this.NumberOfRowsRecevied != null)
                    {
                        dict.Add(Resources.TEMPLATE_DATABASE_MONITOR_NUMBER_OF_ROWS_RECEIVED, this.NumberOfRowsReceivedString);
                    }

                    if (String.IsNullOrEmpty(this.Threshold) == false)
                    {
                        dict.Add(Resources.THRESHOLD, this.Threshold);
                    }

                    return dict.ToLine();
                }

                // Used when data is not valid and there is no message.
                return base.DisplayMessage;
            }
        }


        public override void Clear(string message)
        {
            base.Clear(message);

            // All own fields go back to null after the base clear, so no measurement from an
            // earlier run remains.
            this.Host = null;
            this.Database = null;
            this.ConnectionTimeSpan = null;
            this.CommandTimeSpan = null;
            this.NumberOfRowsRecevied = null;
            this.Threshold = null;

        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            // Versions 0 and 1 are accepted; anything else throws VersionException.
            if(version<VERSION_0 || version>VERSION_1)
            {
                throw new VersionException(this, version);
            }

            // Host and Database exist only from version 1 on; a version 0 stream leaves both
            // fields as they were.
            if(version>VERSION_0)
            {
                this.Host = br.ReadString();
                this.Database = br.ReadString();
            }
            
            // The remaining fields are in the same order in both versions and must match
            // SerializeOutCommon.
            this.ConnectionTimeSpan = br.ReadNullableTimeSpan();
            this.CommandTimeSpan = br.ReadNullableTimeSpan();
            this.NumberOfRowsRecevied = br.ReadNullableUInt64();
            this.Threshold = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            this.SerializeOutCommon(bw);
        }

        /// <summary>
        /// The history stream differs only in its base part; the tail is the same as in
        /// SerializeOut.
        /// </summary>
        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);

            this.SerializeOutCommon(bw);
        }

        private void SerializeOutCommon(BinaryWriter bw)
        {
            // Always writes version 1, so host and database are always included; the field order
            // must stay in step with SerializeIn.
            bw.Write(VERSION_1);
            bw.WriteString(this.Host);
            bw.WriteString(this.Database);
            bw.Write(this.ConnectionTimeSpan);
            bw.Write(this.CommandTimeSpan);
            bw.Write(this.NumberOfRowsRecevied);
            bw.WriteString(this.Threshold);
        }
    }
}
