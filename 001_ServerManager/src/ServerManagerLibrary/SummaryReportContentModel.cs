using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    /// <summary>
    /// The report content, this would be the SummaryReportModel object
    /// that is displayed within Console report processing.
    /// </summary>
    public class SummaryReportContentModel : BaseModel
    {
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;

        /// <summary>
        /// This value is stored only from version 1 on. A version 0 stream leaves it at the enum
        /// default.
        /// </summary>
        private SummaryReportGroupByTypes groupBy; // Version 1

        public List<SummaryReportGroupModel> GroupModels { get; private set; }

        /// <summary>
        /// Constructs a SummaryReportContentModel with a invalid group value
        /// </summary>
        public SummaryReportContentModel()
        {
            GroupModels = new List<SummaryReportGroupModel>();
        }

        /// <summary>
        /// Constructs a SummaryReportContentModel
        /// </summary>
        /// <param name="groupBy">The group by of the summary report</param>
        public SummaryReportContentModel(SummaryReportGroupByTypes groupBy)
        {
            this.groupBy = groupBy;
            GroupModels = new List<SummaryReportGroupModel>();
        }

        /// <summary>
        /// Collects all the host groups in the data tables
        /// </summary>
        public HashSet<string> GetHosts()
        {
            HashSet<string> set = new HashSet<string>();
            // When grouped by host, each group title is a host name. Other groupings take the host
            // names from the Host column of every group's table instead.
            if (groupBy == SummaryReportGroupByTypes.Host)
            {
                foreach(SummaryReportGroupModel groupModel in GroupModels)
                {
                    if(!set.Contains(groupModel.GroupByTitle))
                    {
                        set.Add(groupModel.GroupByTitle);
                    }
                }
            }
            else
            {
                foreach(SummaryReportGroupModel groupModel in GroupModels)
                {
                    // Every group table must have a Host column holding strings, or the cast on
                    // the next line throws.
                    DataColumnEx column = groupModel.DataTable.GetColumn(Resources.HOST);
                    foreach (string group in groupModel.DataTable.Rows.Select(i => (string)i[column.Index]).Distinct())
                    {
                        if(!set.Contains(group))
                        {
                            set.Add(group);
                        }
                    }
                }
            }
            return set;
        }

        /// <summary>
        /// Returns true when there are no groups or when every group's table has zero rows.
        /// </summary>
        public bool IsEmpty()
        {
            foreach (SummaryReportGroupModel groupModel in GroupModels)
            {
                if (groupModel.DataTable.Rows.Count > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Serialize the byte buffer into a class.
        /// </summary>
        /// <param name="br">The byte buffer to read the class from.</param>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            // Versions 0 and 1 are both accepted.
            if (version > VERSION_1)
            {
                throw new VersionException(this, version);
            }

            // SerializeOut writes this count as an int and it is read back as a uint. Both take
            // the same four bytes, so the values match for any count of zero or more.
            uint count = br.ReadUInt32();
            for (int i = 0; i < count; i++)
            {
                GroupModels.Add(new SummaryReportGroupModel(br));
            }

            // groupBy was added in version 1 and comes after the groups, so a version 0 stream
            // ends before this byte.
            if (version > VERSION_0)
            {
                groupBy = (SummaryReportGroupByTypes)br.ReadByte();
            }
        }

        /// <summary>
        /// Write this class into a byte buffer
        /// </summary>
        /// <param name="bw">The byte buffer to write into</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);

            bw.Write(GroupModels.Count);
            foreach (SummaryReportGroupModel groupModel in GroupModels)
            {
                groupModel.SerializeOut(bw);
            }

            // groupBy is written as a single byte, so its enum values must stay between 0 and 255.
            bw.Write((byte)groupBy);
        }
    }

    /// <summary>
    /// The report content, this would be the SummaryReportModel object
    /// that is displayed within Console report processing.
    /// </summary>
    public class SummaryReportGroupModel : BaseModel
    {
        private const byte VERSION_1 = 1;

        public string GroupByTitle { get; private set; }
        public uint ObjectId { get; private set; }
        public TemplateTypes TemplateType { get; private set; }

        /// <summary>
        /// Initialized up front so that SerializeIn can fill an existing table.
        /// </summary>
        public DataTableEx DataTable { get; set; } = new DataTableEx();

        /// <summary>
        /// Instantiate a host inventory report content.
        /// </summary>
        /// <param name="groupByTitle">The title of the group by this content is within.</param>
        public SummaryReportGroupModel(uint objectId, string groupByTitle)
        {
            ObjectId = objectId;
            GroupByTitle = groupByTitle;
        }

        /// <summary>
        /// Instantiate a host inventory report content.
        /// </summary>
        /// <param name="groupByTitle">The title of the group by this content is within.</param>
        public SummaryReportGroupModel(TemplateTypes templateType, string groupByTitle)
        {
            this.TemplateType = templateType;
            this.GroupByTitle = groupByTitle;
        }

        /// <summary>
        /// Instantiate a report content model from a byte buffer
        /// </summary>
        /// <param name="br">The binary reader with the buffer</param>
        public SummaryReportGroupModel(BinaryReader br)
            : base(br)
        {

        }


        /// <summary>
        /// Serialize the byte buffer into a class.
        /// </summary>
        /// <param name="br">The byte buffer to read the class from.</param>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            // Only version 1 is accepted. There is no read path for version 0.
            if (version != VERSION_1)
            {
                throw new VersionException(this, version);
            }

            ObjectId = br.ReadUInt32();
            // TemplateType takes two bytes, so its values must fit in a ushort.
            TemplateType = (TemplateTypes)br.ReadUInt16();
            GroupByTitle = br.ReadString();
            DataTable.SerializeIn(br);
        }

        /// <summary>
        /// Write this class into a byte buffer
        /// </summary>
        /// <param name="bw">The byte buffer to write into</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);

            bw.Write(ObjectId);
            bw.Write((ushort)TemplateType);
            bw.Write(GroupByTitle);
            DataTable.SerializeOut(bw);
        }
    }
}
