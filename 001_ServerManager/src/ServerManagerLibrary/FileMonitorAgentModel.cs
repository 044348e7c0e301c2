/*
 * Extends a file monitor model with the last result it produced. That result is serialized after
 * the base data behind its own version byte.
 */
using System.IO;

namespace ServerManagerLibrary
{
    [System.Serializable()]
    public class FileMonitorAgentModel : FileMonitorModel
    {
        private const byte VERSION_0 = 0;

        public SResultModel LastResultModel { get; set; }

        public FileMonitorAgentModel()
            : base()
        { }

        public FileMonitorAgentModel(TemplateModel parent)
            : base(parent)
        { }

        public FileMonitorAgentModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        { }

        public FileMonitorAgentModel(TemplateModel parent, FileMonitorModel model)
            : base(parent, model)
        { }


        /// <summary>
        /// Only version 0 is accepted. LastResultModel is always rebuilt from the stream.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_0)
                throw new VersionException(this, version);

            LastResultModel = new SResultModel(br);
        }
        /// <summary>
        /// LastResultModel must be set before this call, because it is serialized without a null
        /// check.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            LastResultModel.SerializeOut(bw);
        }
    }
}
