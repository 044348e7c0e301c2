/*
 * Represents one variable binding of a received SNMP trap as a log entry, with its value held as
 * text in Value and its meaning given by DataType. An entry is built from a live trap variable, a
 * positional database row or reader, a binary stream, or a grid row view model, and it leaves as
 * binary (SerializeOut), a table row (ToRow) or a filled template (ReplaceTags). The typed
 * accessors parse Value back according to DataType, and the trap and variable names resolve
 * through the MIB definitions and then the attached server model. SnmpTrapReaderParams adds an
 * optional filter to the base paging parameters, and SnmpTrapRepositoryReadResponse supplies blank
 * entries to its base response type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using EvriVio;
using Newtonsoft.Json;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class SnmpTrapEntry : BaseEntry, ISnmpTrapEntry, IToRow
    {
        /// <summary>
        /// Backing store for the DateTime override. It is the local clock for live traps and the
        /// stored time otherwise, and SetDateTime can replace it later.
        /// </summary>
        protected DateTime dateTime;

        public string TrapOid { get; set; }
        public string Oid { get; set; }
        public SnmpDataTypes DataType { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Set only by the live-trap and view model constructors, so it stays null for entries
        /// loaded from a database or a binary stream.
        /// </summary>
        public SnmpVariableModel Variable { get; private set; }

        public SnmpTrapServerModel SnmpTrapServerModel { get; set; }

        #region Constructors
        public SnmpTrapEntry() : base()
        {
        }

        /// <summary>
        /// Every model-aware constructor chains through here, so SnmpTrapServerModel is set before
        /// any name lookup can use it.
        /// </summary>
        protected SnmpTrapEntry(SnmpTrapServerModel model) : this()
        {
            SnmpTrapServerModel = model;
        }

        /// <summary>
        /// Stores the payload as text so every data type shares one Value string, e.g. an Int32 of
        /// -5 becomes "-5" and a TimeSpan of 90 seconds becomes "00:01:30". Types not listed in the
        /// switch get an empty string.
        /// </summary>
        public SnmpTrapEntry(string host, string trapOid, SnmpVariableModel variable, SnmpTrapServerModel model) : this(model)
        {
            SnmpTrapServerModel = model;
            this.Host = host;
            dateTime = DateTime.Now;
            TrapOid = trapOid;
            Oid = variable.Oid;
            Variable = variable;
            DataType = variable.DataType;

            switch (DataType)
            {
                case SnmpDataTypes.ObjectIdentifier:
                case SnmpDataTypes.String:
                case SnmpDataTypes.IPAddress:
                    Value = variable.StringValue;
                    break;
                case SnmpDataTypes.Int32:
                    Value = variable.IntValue.ToString();
                    break;
                case SnmpDataTypes.UInt32:
                    Value = variable.UIntValue.ToString();
                    break;
                case SnmpDataTypes.UInt64:
                    Value = variable.ULongValue.ToString();
                    break;
                case SnmpDataTypes.TimeSpan:
                    Value = variable.TimeSpanValue.ToString();
                    break;
                default:
                    Value = string.Empty;
                    break;
            }
        }

        public SnmpTrapEntry(DataRow dr, SnmpTrapServerModel model) : this(model)
        {
            // Columns are read by position, so the query must select them in exactly this order:
            // Id, Host, TrapOid, Oid, DataType byte, Value, time, Flag byte, Notes.
            int index = 0;
            Id = DBBase.GetInt(dr, index++);
            Host = DBBase.GetString(dr, index++);
            TrapOid = DBBase.GetString(dr, index++);
            Oid = DBBase.GetString(dr, index++);
            DataType = (SnmpDataTypes)DBBase.GetByte(dr, index++);
            Value = DBBase.GetString(dr, index++);
            dateTime = DBBase.GetDateTime(dr, index++);
            Flag = (FlagTypes)DBBase.GetByte(dr, index++);
            Notes = DBBase.GetString(dr, index++);
        }

        /// <summary>
        /// Uses the same column order as the DataRow constructor, and the two must be kept in step.
        /// </summary>
        public SnmpTrapEntry(DbDataReader dr, SnmpTrapServerModel model) : this(model)
        {
            int index = 0;
            Id = DBBase.GetInt(dr, index++);
            Host = DBBase.GetString(dr, index++);
            TrapOid = DBBase.GetString(dr, index++);
            Oid = DBBase.GetString(dr, index++);
            DataType = (SnmpDataTypes)DBBase.GetByte(dr, index++);
            Value = DBBase.GetString(dr, index++);
            dateTime = DBBase.GetDateTime(dr, index++);
            Flag = (FlagTypes)DBBase.GetByte(dr, index++);
            Notes = DBBase.GetString(dr, index++);
        }

        public SnmpTrapEntry(string auxiliary, DataRow dr, SnmpTrapServerModel model) : this(dr, model)
        {
            this.auxiliary = auxiliary;
        }

        public SnmpTrapEntry(string auxiliary, DbDataReader dr, SnmpTrapServerModel model) : this(dr, model)
        {
            this.auxiliary = auxiliary;
        }


        /// <summary>
        /// Reads fields in the layout that SerializeOut writes. Id is not part of that layout, so
        /// it keeps its default here.
        /// </summary>
        public SnmpTrapEntry(BinaryReader br, SnmpTrapServerModel model) : this(model)
        {
            SerializeIn(br);
        }

        public SnmpTrapEntry(LogRepository.FileSystem.SNMPTrapFVersion version, BinaryReader br, SnmpTrapServerModel model) : this(model)
        {
            SerializeIn(br);
        }

        public SnmpTrapEntry(string auxiliary, LogRepository.FileSystem.SNMPTrapFVersion version, BinaryReader br, SnmpTrapServerModel model) : this(model)
        {
            this.auxiliary = auxiliary;
            SerializeIn(br);
        }

        /// <summary>
        /// This constructor does not chain to this(model), so SnmpTrapServerModel stays null and
        /// TrapName and VariableName fall back to MIB names or raw OIDs.
        /// </summary>
        public SnmpTrapEntry(DataRowViewModel vm)
        {
            Host = vm.Host;
            // A row without a time falls back to the current local time.
            dateTime = vm.Time?? DateTime.Now;
            Variable = new SnmpVariableModel();
            // DATA_TYPE is located in a first pass so the VALUE branch below knows the type
            // whatever the column order. Enum.Parse throws if the cell text is not an enum member
            // name.
            for (int i = 0; i < vm.Values.Count; i++)
            {
                if (vm.ColumnModels[i].Key == "DATA_TYPE")
                {
                    DataType = (SnmpDataTypes) Enum.Parse(typeof(SnmpDataTypes), (string) vm.Values[i]);
                    Variable.DataType = DataType;
                    break;
                }
            }

            // Second pass copies the remaining cells. The name columns are derived data, so they
            // are skipped.
            for (int i = 0; i < vm.Values.Count; i++)
            {
                DataColumnEx column = vm.ColumnModels[i];
                // These keys were already taken from the view model's Host and Time properties.
                if (column.Key == "HOST" || column.Key == "DATE" || column.Key == "TIME")
                {
                    continue;
                }
                if (column.Key == "SNMP_TRAP_OID")
                {
                    // The "as string" cast yields null when the cell holds a non-string object.
                    TrapOid = vm.Values[i] as string;
                }
                else if (column.Key == "SNMP_TRAP_NAME")
                {
                }
                else if (column.Key == "SNMP_VARIABLE_OID")
                {
                    Oid = vm.Values[i] as string;
                    Variable.Oid = Oid;
                }
                else if (column.Key == "SNMP_VARIABLE_NAME")
                {
                }
                else if (column.Key == "VALUE")
                {
                    // A VALUE cell that is not a string is ignored, so Value stays null.
                    if (vm.Values[i] is string value)
                    {
                        Value = value;
                        switch (DataType)
                        {
                            case SnmpDataTypes.ObjectIdentifier:
                            case SnmpDataTypes.String:
                            case SnmpDataTypes.IPAddress:
                                Variable.StringValue = value;
                                break;
                            case SnmpDataTypes.Int32:
                                // IntValue parses the Value assigned just above, so unparsable
                                // text or a mismatched type yields 0.
                                Variable.IntValue = IntValue;
                                break;
                            case SnmpDataTypes.UInt32:
                                Variable.UIntValue = UIntValue;
                                break;
                            case SnmpDataTypes.UInt64:
                                Variable.ULongValue = ULongValue;
                                break;
                            case SnmpDataTypes.TimeSpan:
                                // TimeSpanValue parses the Value just assigned above, so it yields
                                // TimeSpan.Zero when the text is not a valid TimeSpan. The Value
                                // is then overwritten with the cell's ToString text.
                                Variable.TimeSpanValue = TimeSpanValue;
                                Value = vm.Values[i].ToString();
                                break;
                        }
                    }
                }
            }
        }
        #endregion

        #region BaseEntry Overrides
        public override string Log
        {
            get
            {
                return "SNMP Traps";
            }
        }

        public override string Message
        {
            get
            {
                return Value;
            }
        }

        public override DateTime DateTime
        {
            get
            {
                return dateTime;
            }
        }

        /// <summary>
        /// Lets a caller overwrite the timestamp, including the local time stamped by the live-trap
        /// constructor.
        /// </summary>
        public void SetDateTime(DateTime value)
        {
            dateTime = value;
        }

        /// <summary>
        /// Lookup order is the MIB definition name, then the server model mapping, then the raw
        /// TrapOid. For example, an OID with no MIB name and no model returns the OID text itself.
        /// </summary>
        public string TrapName
        {
            get
            {
                string name = SnmpMibDefinitions.Name(TrapOid);
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }

                return SnmpTrapServerModel?.GetMapping(TrapOid)?? TrapOid;
            }
        }

        /// <summary>
        /// Resolves the variable OID with the same three-step fallback as TrapName.
        /// </summary>
        public string VariableName
        {
            get
            {
                string name = SnmpMibDefinitions.Name(Oid);
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }

                return SnmpTrapServerModel?.GetMapping(Oid)?? Oid;
            }
        }
        #endregion

        /// <summary>
        /// Field order must match SerializeOut exactly. The time is restored from ticks alone, so
        /// the result has DateTimeKind.Unspecified.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            Host = br.ReadString();
            TrapOid = br.ReadString();
            Oid = br.ReadString();
            DataType = (SnmpDataTypes)br.ReadByte();
            dateTime = new DateTime(br.ReadInt64());
            Value = br.ReadString();
            Notes = br.ReadString();
            Flag = (FlagTypes)br.ReadByte();
        }
        /// <summary>
        /// A null Value is written as an empty string, so it reads back as "" rather than null.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(Host);
            bw.WriteString(TrapOid);
            bw.WriteString(Oid);
            bw.Write((byte) DataType);
            bw.Write(dateTime.Ticks);
            bw.Write(Value ?? string.Empty);
            bw.WriteString(Notes);
            bw.Write((byte) Flag);
        }

        /// <summary>
        /// Returns 0 when DataType is not Int32 or the text does not parse. For example,
        /// "4294967295" overflows int and gives 0.
        /// </summary>
        public int IntValue
        {
            get
            {
                if (DataType == SnmpDataTypes.Int32 && int.TryParse(Value, out int value))
                {
                    return value;
                }

                return 0;
            }
        }

        /// <summary>
        /// Same rule as IntValue but for UInt32. A negative text such as "-1" fails to parse and
        /// gives 0.
        /// </summary>
        public uint UIntValue
        {
            get
            {
                if (DataType == SnmpDataTypes.UInt32 && uint.TryParse(Value, out uint value))
                {
                    return value;
                }

                return 0;
            }
        }

        public ulong ULongValue
        {
            get
            {
                if (DataType == SnmpDataTypes.UInt64 && ulong.TryParse(Value, out ulong value))
                {
                    return value;
                }

                return 0;
            }
        }

        /// <summary>
        /// For example, a TimeSpan entry holding "01:02:03" gives 1 hour 2 minutes 3 seconds. Any
        /// other type or text gives TimeSpan.Zero.
        /// </summary>
        public TimeSpan TimeSpanValue
        {
            get
            {
                if (DataType == SnmpDataTypes.TimeSpan && TimeSpan.TryParse(Value, out TimeSpan value))
                {
                    return value;
                }

                return new TimeSpan();
            }
        }

        /// <summary>
        /// Emits one cell per column in the table's own column order, so the array lines up with
        /// dt.Columns. DATE and TIME both receive the full DateTime, and unknown keys go to
        /// AppendCell.
        /// </summary>
        public override object[] ToRow(DataTableEx dt)
        {
            List<object> ret = new List<object>();
            foreach (DataColumnEx column in dt.Columns)
            {
                if (column.Key == "COUNT")
                {
                    ret.Add(DisplayCount);
                }
                else if (column.Key == "DATE" || column.Key == "TIME")
                {
                    ret.Add(DateTime);
                }
                else if (column.Key == "HOST")
                {
                    ret.Add(Host);
                }
                else if (column.Key == "LOG")
                {
                    ret.Add(Log);
                }
                else if (column.Key == "SNMP_TRAP_OID")
                {
                    ret.Add(TrapOid);
                }
                else if (column.Key == "SNMP_TRAP_NAME")
                {
                    ret.Add(TrapName);
                }
                else if (column.Key == "SNMP_VARIABLE_OID")
                {
                    ret.Add(Oid);
                }
                else if (column.Key == "SNMP_VARIABLE_NAME")
                {
                    ret.Add(VariableName);
                }
                else if (column.Key == "VALUE")
                {
                    ret.Add(Value);
                }
                else if (column.Key == "DATA_TYPE")
                {
                    ret.Add(DataType.ToString());
                }
                else if (column.Key == "FLAG")
                {
                    ret.Add(Flag);
                }
                else
                {
                    AppendCell(column, ret);
                }
            }

            return ret.ToArray();
        }

        /// <summary>
        /// {MESSAGE} is substituted before base.ReplaceTags runs, so the base sees the tag already
        /// replaced by Value. Values are HTML-encoded when isHtml is set. A null value passed to
        /// string.Replace removes the tag.
        /// </summary>
        public override string ReplaceTags(string buf, bool isHtml)
        {
            if (buf == null)
            {
                return null;
            }

            if (buf.Contains("{MESSAGE}"))
            {
                buf = buf.Replace("{MESSAGE}", isHtml ? System.Net.WebUtility.HtmlEncode(Value) : Value);
            }

            buf = base.ReplaceTags(buf, isHtml);

            if (buf.Contains("{TRAP_OID}"))
            {
                buf = buf.Replace("{TRAP_OID}", isHtml ? System.Net.WebUtility.HtmlEncode(TrapOid) : TrapOid);
            }

            if (buf.Contains("{TRAP_NAME}"))
            {
                buf = buf.Replace("{TRAP_NAME}", isHtml ? System.Net.WebUtility.HtmlEncode(TrapName) : TrapName);
            }

            if (buf.Contains("{OID}"))
            {
                buf = buf.Replace("{OID}", isHtml ? System.Net.WebUtility.HtmlEncode(Oid) : Oid);
            }

            if (buf.Contains("{OID_NAME}"))
            {
                buf = buf.Replace("{OID_NAME}", isHtml ? System.Net.WebUtility.HtmlEncode(VariableName) : VariableName);
            }

            if (buf.Contains("{VALUE}"))
            {
                buf = buf.Replace("{VALUE}", isHtml ? System.Net.WebUtility.HtmlEncode(Value) : Value);
            }

            if (buf.Contains("{DATA_TYPE}"))
            {
                // Not encoded, because an enum name contains no HTML-significant characters.
                buf = buf.Replace("{DATA_TYPE}", DataType.ToString());
            }

            return buf;
        }

        /// <summary>
        /// Equality compares time, data type, host, both OIDs and Value. Id, Flag and Notes are
        /// ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            if (obj is SnmpTrapEntry item)
            {
                // deal with SQL Server issues of rounding up the hundreds of a millisecond
                if (item.dateTime != dateTime)
                {
                    long extra = item.dateTime.Ticks - dateTime.Ticks;
                    if ((extra < 0) || (extra >= 10000L))
                    {
                        return false;
                    }
                }
                if (item.DataType != DataType)
                {
                    return false;
                }
                if (item.Host != Host)
                {
                    return false;
                }
                if (item.TrapOid != TrapOid)
                {
                    return false;
                }
                if (item.Oid != Oid)
                {
                    return false;
                }

                return item.Value == Value;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Carries the base paging state plus an optional FilterModel.
    /// </summary>
    public class SnmpTrapReaderParams : BaseLogReaderParams
    {
        public FilterModel FilterModel;

        public SnmpTrapReaderParams() : base()
        {
        }

        public SnmpTrapReaderParams(LogReaderStates state, LogViewerPageTypes type, int moveToPage,
            int daysPerPage, bool? autoAdvance, FilterModel filterModel, DateTime? startDate = null) :
            base(state, type, moveToPage, daysPerPage, autoAdvance, startDate)
        {
            FilterModel = filterModel;
        }

        public SnmpTrapReaderParams(BinaryReader br) : base(br)
        {
        }

        /// <summary>
        /// A boolean presence flag precedes the filter data. When the flag is false, FilterModel is
        /// left unchanged.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            if (br.ReadBoolean())
            {
                FilterModel = new FilterModel(br);
            }
        }

        /// <summary>
        /// Writes false alone for a missing filter, which is the counterpart of the presence check
        /// in SerializeIn.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            if (FilterModel == null)
            {
                bw.Write(false);
                return;
            }

            bw.Write(true);
            FilterModel.SerializeOut(bw);
        }
    }

    public class SnmpTrapRepositoryReadResponse : BaseLogRepositoryReadResponse<SnmpTrapEntry>
    {
        public SnmpTrapRepositoryReadResponse() : base()
        {
        }
        public SnmpTrapRepositoryReadResponse(LogReaderStates state, DateTime pageLatestDT, DateTime pageOldestDT,
            int currentPage, int totalPages, bool clear, bool autoAdvance, int totalEntryCount,
            int filteredCount, List<SnmpTrapEntry> items) : base(state, pageLatestDT, pageOldestDT, currentPage,
                totalPages, clear, autoAdvance, totalEntryCount, filteredCount, items)
        {
        }
        public SnmpTrapRepositoryReadResponse(LogReaderStates state, int latestPosition, int oldestPosition, bool clear,
            bool autoAdvance, int totalEntryCount, int filteredCount, List<SnmpTrapEntry> items) : base(state,
                latestPosition, oldestPosition, clear, autoAdvance, totalEntryCount, filteredCount, items)
        {
        }
        public SnmpTrapRepositoryReadResponse(Exception ex) : base(ex)
        {
        }

        /// <summary>
        /// Supplies blank entries with no server model attached, so their names resolve through MIB
        /// definitions or fall back to raw OIDs.
        /// </summary>
        protected override SnmpTrapEntry CreateLogEntry()
        {
            return new SnmpTrapEntry();
        }
    }
}
