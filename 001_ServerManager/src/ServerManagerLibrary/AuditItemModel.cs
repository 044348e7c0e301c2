/*
 * Represents one audit entry: the kind of executable that ran (ObjectType, ExecutableId, HostId),
 * ExecutedBy, its result, its timing, and the workflow fields assignee, due date and audit state.
 * It is built from a positional database row or a binary stream, and SerializeOut writes it back
 * in the same field order. For display, CreateDefaultColumnsModel describes the default columns,
 * CreateDataTable turns a ColumnsModel into a DataTableEx, and ToRow fills one row of that table
 * by matching column keys. Only Id, Name, AssignedTo, DateDue and AuditState go through setters
 * that raise isDirty; the other members are plain public fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class AuditItemModel : BaseDatabaseModel
    {
        /// <summary>
        /// The only format version written and accepted here.
        /// </summary>
        const byte VERSION_0 = 0;

        int id;
        public AuditExecutableTypes ObjectType;
        public uint ExecutableId;
        public uint HostId;
        /// <summary>
        /// Null means no result is recorded; ToRow then leaves the LEVEL_IMAGE and RESULT cells
        /// null.
        /// </summary>
        public ResultState? ResultState;

        public AuditItemModel()
        {
        }

        public AuditItemModel(AuditItemModel model)
        {
            Copy(model);
        }

        public AuditItemModel(BinaryReader br)
        {
            SerializeIn(br);
        }

        /// <summary>
        /// Reads seventeen columns strictly by position, so the query's select list must follow
        /// this exact order; ResultState, StartTime, EndTime and DateDue come from nullable
        /// readers, and the enums are cast from bytes.
        /// </summary>
        public AuditItemModel(DataRow dr)
        {
            int i = 0;
            id = DBBase.GetInt(dr, i++);
            ObjectType = (AuditExecutableTypes)DBBase.GetByte(dr, i++);
            ExecutableId = DBBase.GetUInt(dr, i++);
            HostId = DBBase.GetUInt(dr, i++);
            Name = DBBase.GetString(dr, i++);
            ExecutedBy = DBBase.GetString(dr, i++);
            ResultState = (ResultState?)DBBase.GetNullableByte(dr, i++);
            Message = DBBase.GetString(dr, i++);
            StartTime = DBBase.GetNullableDateTime(dr, i++);
            EndTime = DBBase.GetNullableDateTime(dr, i++);
            assignedTo = DBBase.GetString(dr, i++);
            dateDue = DBBase.GetNullableDateTime(dr, i++);
            auditState = (AuditStateTypes)DBBase.GetByte(dr, i++);
            CreatedAt = DBBase.GetDateTime(dr, i++);
            CreatedBy = DBBase.GetString(dr, i++);
            UpdatedAt = DBBase.GetDateTime(dr, i++);
            UpdatedBy = DBBase.GetString(dr, i++);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);


            // Field values are copied only from another AuditItemModel; the workflow values are
            // read from the source's backing fields and written through this object's setters,
            // which raise isDirty whenever a value differs.
            if(baseModel is AuditItemModel model)
            {
                Id = model.Id;
                ObjectType = model.ObjectType;
                ExecutableId = model.ExecutableId;
                HostId = model.HostId;
                Name = model.Name;
                ExecutedBy = model.ExecutedBy;
                ResultState = model.ResultState;
                Message = model.Message;
                StartTime = model.StartTime;
                EndTime = model.EndTime;
                AssignedTo = model.assignedTo;
                DateDue = model.dateDue;
                AuditState = model.auditState;
            }
        }
        public int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    isDirty = true;
                }
            }
        }

        string name;

        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    isDirty = true;
                }
            }
        }

        string assignedTo;
        public string AssignedTo
        {
            get { return assignedTo; }
            set
            {
                if (assignedTo != value)
                {
                    assignedTo = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// dateDue is public as well as being wrapped by DateDue, so writing the field directly
        /// skips the dirty flag.
        /// </summary>
        public DateTime? dateDue;

        public DateTime? DateDue
        {
            get { return dateDue; }
            set
            {
                if (dateDue != value)
                {
                    dateDue = value;
                    isDirty = true;
                }
            }
        }

        AuditStateTypes auditState;

        public AuditStateTypes AuditState
        {
            get { return auditState; }
            set
            {
                if (auditState != value)
                {
                    auditState = value;
                    isDirty = true;
                }
            }
        }

        public DateTime? StartTime;
        public DateTime? EndTime;
        public string ExecutedBy;
        public string Message;

        /// <summary>
        /// After the base data, a single version byte is checked and only 0 is accepted; the fields
        /// then follow in exactly the order SerializeOut writes them.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }
            id = br.ReadInt32();
            ObjectType = (AuditExecutableTypes)br.ReadByte();
            ExecutableId = br.ReadUInt32();
            HostId = br.ReadUInt32();
            Name = br.ReadString();
            ExecutedBy = br.ReadString();
            // The nullable byte is cast straight to ResultState?, so a null on the wire stays
            // null.
            byte? state = br.ReadNullableByte();
            ResultState = (ResultState?)state;
            Message = br.ReadString();
            StartTime = br.ReadNullableDateTime();
            EndTime = br.ReadNullableDateTime();
            assignedTo = br.ReadString();
            dateDue = br.ReadNullableDateTime();
            auditState = (AuditStateTypes)br.ReadByte();
        }

        /// <summary>
        /// Each write must mirror SerializeIn; ResultState, StartTime, EndTime and dateDue use
        /// nullable Write overloads that pair with the ReadNullable calls there.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // VERSION_0 =======================================================
            bw.Write(VERSION_0);
            bw.Write(id);
            bw.Write((byte)ObjectType);
            bw.Write(ExecutableId);
            bw.Write(HostId);
            bw.WriteString(Name);
            bw.WriteString(ExecutedBy);
            bw.Write((byte?)ResultState);
            bw.WriteString(Message);
            bw.Write(StartTime);
            bw.Write(EndTime);

            bw.WriteString(assignedTo);
            bw.Write(dateDue);
            bw.Write((byte)auditState);
        }

        /// <summary>
        /// Builds one row whose values line up by position with dt.Columns, choosing each value by
        /// its column key. A key with no branch adds nothing, so the array would then be shorter
        /// than the column list. Every key from CreateDefaultColumnsModel has a branch.
        /// </summary>
        public object[] ToRow(DataTableEx dt)
        {
            var row = new List<object>();
            foreach (DataColumnEx dc in dt.Columns)
            {
                if (dc.Key == "STATE")
                {
                    // The enum name is used so that the cell matches one of the Items names that
                    // CreateDataTable attaches to the STATE dropdown.
                    row.Add(auditState.ToString());
                }
                else if (dc.Key == "CREATED_AT")
                {
                    row.Add(CreatedAt);
                }
                else if (dc.Key == "NAME")
                {
                    row.Add(Name);
                }
                else if (dc.Key == "TYPE")
                {
                    // Localized label from AuditExecutableTypeExtensions; a type without a label
                    // shows as an empty string.
                    row.Add(AuditExecutableTypeExtensions.ToCurrentCultureString(ObjectType));
                }
                else if (dc.Key == "ASSIGNED_TO")
                {
                    row.Add(assignedTo);
                }
                else if (dc.Key == "DUE_DATE")
                {
                    row.Add(dateDue);
                }
                else if (dc.Key == "UPDATED_AT")
                {
                    row.Add(UpdatedAt);
                }
                else if (dc.Key == "UPDATED_BY")
                {
                    row.Add(UpdatedBy);
                }
                else if (dc.Key == "EXECUTED_BY")
                {
                    row.Add(ExecutedBy);
                }
                else if (dc.Key == "LEVEL_IMAGE")
                {
                    // The null-conditional yields null when no result is recorded, leaving the
                    // level image cell empty.
                    row.Add(ResultState?.ToLevel());
                }
                else if (dc.Key == "RESULT")
                {
                    row.Add(ResultState?.ToCurrentCultureString());
                }
                else if (dc.Key == "MESSAGE")
                {
                    row.Add(Message);
                }
                else if (dc.Key == "DURATION")
                {
                    // Duration needs both times, and the cell is null if either is missing.
                    // Example: a start of 10:00:00 and an end of 10:01:30 give 900,000,000 ticks,
                    // shown as 00:01:30. An end before the start gives a negative span.
                    if(EndTime != null && StartTime != null)
                    {
                        row.Add(new TimeSpan((long)((DateTime)EndTime).Ticks - ((DateTime)StartTime).Ticks));
                    }
                    else
                    {
                        row.Add(null);
                    }
                }
            }
            return row.ToArray();
        }

        /// <summary>
        /// Default layout of thirteen columns, each created with the same two true flags, sorted by
        /// CREATED_AT ascending.
        /// </summary>
        public static ColumnsModel CreateDefaultColumnsModel()
        {
            ColumnsModel m = new ColumnsModel();
            m.Columns.Add(new ColumnModel("STATE", Resources.STATE, DataTableDataTypes.USEDROPDOWN, true, true), true);
            m.Columns.Add(new ColumnModel("ASSIGNED_TO", Resources.ASSIGNED_TO, DataTableDataTypes.USEDROPDOWN, true, true), true);
            m.Columns.Add(new ColumnModel("NAME", Resources.NAME, DataTableDataTypes.STRING, true, true), true);
            m.Columns.Add(new ColumnModel("TYPE", Resources.TYPE, DataTableDataTypes.STRING, true, true), true);
            m.Columns.Add(new ColumnModel("DUE_DATE", Resources.DUE_DATE, DataTableDataTypes.DATETIME, true, true), true);
            // Kept in c1 so that the sort entry below refers to this same column instance.
            var c1 = new ColumnModel("CREATED_AT", Resources.CREATED_AT, DataTableDataTypes.DATETIME, true, true);
            m.Columns.Add(c1, true);
            m.Columns.Add(new ColumnModel("LEVEL_IMAGE", null, DataTableDataTypes.LEVEL_IMAGE, true, true), true); // No column name so only the column image displays
            m.Columns.Add(new ColumnModel("RESULT", Resources.RESULT, DataTableDataTypes.STRING, true, true), true);
            m.Columns.Add(new ColumnModel("MESSAGE", Resources.MESSAGE, DataTableDataTypes.STRING, true, true), true);
            m.Columns.Add(new ColumnModel("DURATION", Resources.DURATION, DataTableDataTypes.TIMESPAN, true, true), true);
            m.Columns.Add(new ColumnModel("UPDATED_AT", Resources.UPDATED_AT, DataTableDataTypes.DATETIME, true, true), true);
            m.Columns.Add(new ColumnModel("UPDATED_BY", Resources.UPDATED_BY, DataTableDataTypes.STRING, true, true), true);
            m.Columns.Add(new ColumnModel("EXECUTED_BY", Resources.EXECUTED_BY, DataTableDataTypes.STRING, true, true), true);
            m.SortBys.Add(new SortByModel(c1, ListSortDirection.Ascending), true);

            return m;
        }

        /// <summary>
        /// Turns a column layout into an empty table. Each ColumnModel becomes a column with the
        /// same key, name, type and enabled flag, and the table is marked as having row details and
        /// properties.
        /// </summary>
        public static DataTableEx CreateDataTable(ColumnsModel m)
        {
            var dt = new DataTableEx(Resources.AUDIT_ITEMS_DOC_DETAIL);
            dt.SetExtendedProperty("HasRowDetails", true);
            dt.SetExtendedProperty("HasProperties", true);

            foreach (ColumnModel cm in m.Columns.Items)
            {
                if (cm.Key == "STATE")
                {
                    var column = new DataColumnEx(cm.Key, cm.Name, cm.DataType, cm.Enabled);
                    // The dropdown choices are the AuditStateTypes member names, the same strings
                    // that ToRow writes for STATE.
                    string[] a = Enum.GetNames(typeof(AuditStateTypes));
                    column.SetExtendedProperty("Items", a);
                    dt.AddColumn(column);
                }
                else if (cm.Key == "NAME")
                {
                    var column = new DataColumnEx(cm.Key, cm.Name, cm.DataType, cm.Enabled);
                    // NAME and ASSIGNED_TO start with an empty Items list, and nothing here fills
                    // it.
                    column.SetExtendedProperty("Items", new string[0]);
                    dt.AddColumn(column);
                }
                else if (cm.Key == "ASSIGNED_TO")
                {
                    var column = new DataColumnEx(cm.Key, cm.Name, cm.DataType, cm.Enabled);
                    column.SetExtendedProperty("Items", new string[0]);
                    dt.AddColumn(column);
                }
                else
                {
                    dt.AddColumn(cm.Key, cm.Name, cm.DataType, cm.Enabled);
                }
            }

            // Sort and group entries are added after every column, so their keys name columns
            // already in the table.
            foreach (SortByModel sm in m.SortBys.Items)
            {
                dt.AddSortByColumnFromKey(sm.Key, sm.SortDirection);
            }
            foreach (SortByModel sm in m.GroupBys.Items)
            {
                dt.AddGroupByColumnFromKey(sm.Key, sm.SortDirection, false);
            }
            return dt;
        }

        public override string ToString()
        {
            // Shows the creation time followed by the name, with the DateTime formatted by the
            // current culture's default.
            return string.Format("{0} {1}", CreatedAt, Name);
        }
    }
}
