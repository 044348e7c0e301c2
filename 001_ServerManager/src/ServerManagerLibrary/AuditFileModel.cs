/*
 * Holds a titled bundle of metadata values and data tables and moves it through a binary stream.
 * SerializeIn appends to the existing lists rather than replacing them, so it suits a fresh
 * instance such as the one the BinaryReader constructor builds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class AuditFileModel : BaseModel
    {
        const byte VERSION_0 = 0;

        public string Title;
        public List<DataColumnValue> MetaData = new List<DataColumnValue>();
        public List<DataTableEx> DataTables = new List<DataTableEx>();

        public AuditFileModel()
        {
        }

        public AuditFileModel(BinaryReader br)
        {
            SerializeIn(br);
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_0)
                throw new VersionException(this, version);

            Title = br.ReadString();

            // Each list is prefixed by its Int32 count, as SerializeOut writes it; each metadata
            // entry also receives its index i.
            var count = br.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                MetaData.Add(new DataColumnValue(i, br));
            }

            count = br.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                DataTables.Add(new DataTableEx(br));
            }
        }

        /// <summary>
        /// The order must match SerializeIn exactly: base data, version, title, then the metadata
        /// count and items, then the table count and items.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            bw.WriteString(Title);

            bw.Write(MetaData.Count);
            foreach (var x in MetaData)
            {
                x.SerializeOut(bw);
            }

            bw.Write(DataTables.Count);
            foreach (var x in DataTables)
            {
                x.SerializeOut(bw);
            }
        }
    }
}
