using System;
using System.IO;

namespace ServerManager.Lib.Logs.TextLogs.Filters
{
    /// <summary>
    /// One named column of a delimited text log: its position in the line and how it is compared.
    /// The binary form is a version byte, the name, the index and the data type.
    /// </summary>
    [Serializable]
    public class ColumnFilterCfg
    {
        private const byte VERSION_1 = 1;

        private string name;
        private byte index;
        private TableColumnDataTypes dataType;

        public ColumnFilterCfg(string name, byte index, TableColumnDataTypes dataType)
        {
            this.name = name;
            this.index = index;
            this.dataType = dataType;
        }

        public ColumnFilterCfg(ColumnFilterCfg src)
            : this(src.name, src.index, src.dataType)
        {
        }

        public ColumnFilterCfg(BinaryReader br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("ColumnFilterCfg: Invalid version");
            }

            this.name = br.ReadString();
            this.index = br.ReadByte();
            this.dataType = (TableColumnDataTypes)br.ReadByte();
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public byte Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        public TableColumnDataTypes DataType
        {
            get { return this.dataType; }
            set { this.dataType = value; }
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(this.name ?? string.Empty);
            bw.Write(this.index);
            bw.Write((byte)this.dataType);
        }

        public override bool Equals(object obj)
        {
            ColumnFilterCfg rhs = obj as ColumnFilterCfg;
            return rhs != null && this.name == rhs.name && this.index == rhs.index && this.dataType == rhs.dataType;
        }

        public override int GetHashCode()
        {
            return this.index.GetHashCode() ^ (this.name == null ? 0 : this.name.GetHashCode());
        }

        public override string ToString()
        {
            return this.name;
        }
    }
}
