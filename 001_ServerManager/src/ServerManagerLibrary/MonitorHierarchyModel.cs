/*
 * Links a host to a template as a group-assignment model, identified by a combined 64-bit Key, and
 * stores both ids in a versioned binary form after the base class's fields. SerializeOut and
 * SerializeIn must write and read in the same order: base data, a version byte, HostId, then
 * TemplateId.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class MonitorHierarchyModel : BaseGroupAssignmentModel
    {
        const byte VERSION_0 = 0;

        public uint HostId { get; private set; }
        public uint TemplateId { get; private set; }
        /// <summary>
        /// HostId fills the high 32 bits and TemplateId the low 32, so host 1 with template 2 gives
        /// 4294967298, and distinct pairs never collide.
        /// </summary>
        public ulong Key { get { return ((ulong)HostId << 32) | TemplateId; } }

        public MonitorHierarchyModel() { }

        public MonitorHierarchyModel(MonitorModel monitorModel)
        {
            Name = Guid.NewGuid().ToString();
            HostId = monitorModel.Host.Id;
            TemplateId = monitorModel.Template.Id;
        }

        public MonitorHierarchyModel(uint hostId, uint templateId)
        {
            Name = Guid.NewGuid().ToString();
            HostId = hostId;
            TemplateId = templateId;
        }

        public MonitorHierarchyModel(BinaryReader br) : base(br)
        {
        }

        public MonitorHierarchyModel(MonitorHierarchyModel model) : base((BasePkNameModel)model, false)
        {
        }

        public override void Copy(BaseModel baseModel)
        {
            if (ReferenceEquals(this, baseModel))
                return;
            base.Copy(baseModel);
            // For a baseModel of another type only the base fields are copied, and the ids stay
            // unchanged.
            var model = baseModel as MonitorHierarchyModel;
            if (model != null)
            {
                HostId = model.HostId;
                TemplateId = model.TemplateId;
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            int ver = br.ReadByte();
            // Only version 0 is accepted; a newer byte throws VersionException before any id is
            // read.
            if (ver > VERSION_0)
                throw new VersionException(this, ver);
            HostId = br.ReadUInt32();
            TemplateId = br.ReadUInt32();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);
            bw.Write(HostId);
            bw.Write(TemplateId);
        }

        public override string ToString()
        {
            return Resources.MONITORY_HIERARCHY ?? "";
        }
    }
}
