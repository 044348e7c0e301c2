/*
 * A flat, serializable tree node for explorer objects. The constructors take a group, host,
 * template, report or schedule, copy its text and Id, and set a NodeTypes value; Key, FileName,
 * Message, IsRunning and State are set separately. ToString returns Text. SerializeIn and
 * SerializeOut use version 0 and store the type and the state as one byte each.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class NodeModel : BaseModel
    {
        private const byte VERSION_0 = 0;

        public uint Id { get; set; }
        public string Key { get; set; }
        public string FileName { get; set; }
        public string Text { get; set; }
        public string Message { get; set; }
        public bool IsRunning { get; set; }
        public ResultState State { get; set; } = ResultState.OK;
        /// <summary>
        /// Type is a public field, not a property.
        /// </summary>
        public NodeTypes Type;

        public NodeModel()
        {}

        public NodeModel(GroupModel group)
        {
            this.Text = group.ToString();

            // The group's type decides the kind of group node; group types without a case throw
            // NotImplementedException before Id is assigned.
            switch (group.Type)
            {
                case ExplorerObjectTypes.hosts: Type = NodeTypes.hostGroup; break;
                case ExplorerObjectTypes.templates: Type = NodeTypes.templateGroup; break;
                case ExplorerObjectTypes.reports: Type = NodeTypes.reportGroup; break;
                case ExplorerObjectTypes.schedules: Type = NodeTypes.scheduleGroup; break;
                case ExplorerObjectTypes.filters: Type = NodeTypes.filterGroup; break;
                case ExplorerObjectTypes.actions: Type = NodeTypes.actionGroup; break;
                default: throw new NotImplementedException();
            }

            this.Id = group.Id;
        }

        public NodeModel(HostModel host)
        {
            this.Text = host.ToString();
            this.Type = NodeTypes.host;
            this.Id = host.Id;
        }

        public NodeModel(TemplateModel template)
        {
            this.Text = template.ToString();
            this.Type = NodeTypes.template;
            this.Id = template.Id;
        }

        public NodeModel(ReportModel report)
        {
            this.Text = report.ToString();
            this.Type = NodeTypes.report;
            this.Id = report.Id;
        }

        public NodeModel(ScheduleModel model)
        {
            this.Text = model.ToString();
            this.Type = NodeTypes.schedule;
            this.Id = model.Id;
        }

        public NodeModel(BinaryReader br)
        : base(br)
        {
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();

            // The version is read from a single byte, so 0 is the only value that passes.
            if (version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // Field order must match SerializeOut exactly; the enum casts assume every value fits
            // in one byte.
            this.Type = (NodeTypes)br.ReadByte();
            this.Id = br.ReadUInt32();
            this.Key = br.ReadString();
            this.FileName = br.ReadString();
            this.Text = br.ReadString();
            this.State = (ResultState)br.ReadByte();
            this.Message = br.ReadString();
            this.IsRunning = br.ReadBoolean();
        }

        public override void SerializeOut( BinaryWriter bw )
        {
            base.SerializeOut( bw );

            bw.Write( VERSION_0 );
            bw.Write( (byte)this.Type );
            bw.Write( this.Id );
            bw.WriteString( this.Key );
            bw.WriteString( FileName );
            bw.WriteString( this.Text );
            // The state is narrowed to a byte here and widened back in SerializeIn.
            bw.Write( (byte)this.State );
            bw.WriteString( this.Message );
            bw.Write( this.IsRunning );
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
