/*
 * Extends the directory size monitor's settings with the most recent SResultModel, storing it in a
 * versioned block after the base class's serialized data.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class DirectorySizeMonitorAgentModel : DirectorySizeMonitorModel
    {
        const byte VERSION_0 = 0;

        public SResultModel LastResultModel { get; set; }

        public DirectorySizeMonitorAgentModel() : base()
        {
        }
        public DirectorySizeMonitorAgentModel(TemplateModel parent) : base(parent)
        {
        }
        public DirectorySizeMonitorAgentModel(TemplateModel parent, BinaryReader br) : base(parent, br)
        {
        }
        public DirectorySizeMonitorAgentModel(TemplateModel parent, DirectorySizeMonitorModel model) : base(parent, model)
        {
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_0)
                throw new VersionException(this, version);

            // A fresh SResultModel is built from the stream, replacing any previous one.
            LastResultModel = new SResultModel(br);
        }
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            // LastResultModel is dereferenced here, so it must be assigned before SerializeOut is
            // called.
            LastResultModel.SerializeOut(bw);
        }
    }
}
