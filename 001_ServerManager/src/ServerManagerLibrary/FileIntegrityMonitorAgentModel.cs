namespace ServerManagerLibrary
{
    using System;
    using System.IO;

    /// <summary>
    /// The FileIntegrityMonitor filter model passed to the many filter athe agent.
    /// Contains the result of the monitor.
    /// </summary>
    [Serializable]
    public class FileIntegrityMonitorAgentModel : FileIntegrityMonitorModel
    {
        #region Constants

        /// <summary>
        /// Version 0
        /// </summary>
        private const byte VERSION_0 = 0;

        #endregion

        #region Fields

        /// <summary>
        /// The last result model the agent monitor created.
        /// </summary>
        public SResultModel LastResultModel { get; set; }

        #endregion

        #region Constructors

        /// <summary />
        public FileIntegrityMonitorAgentModel()
            : base() { }

        /// <summary />
        public FileIntegrityMonitorAgentModel(TemplateModel parent)
            : base(parent) { }


        /// <summary />
        public FileIntegrityMonitorAgentModel(TemplateModel parent, BinaryReader br)
            : base(parent, br) { }

        /// <summary />
        public FileIntegrityMonitorAgentModel(TemplateModel parent, FileIntegrityMonitorModel model)
            : base(parent, model) { }

        #endregion

        #region Serialize

        /// <see cref="ResultModel.SerializeIn(BinaryReader)" />
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // Version
            int version = br.ReadByte();
            // Only version 0 is accepted, and any other byte throws. A new version must raise this
            // bound and keep reading version 0.
            if (version < VERSION_0 || version > VERSION_0)
                throw new VersionException(this, version);

            // A result model is always read, so every stream must carry one after the version
            // byte.
            LastResultModel = new SResultModel(br);
        }

        /// <see cref="ResultModel.SerializeOut(BinaryWriter)" />
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Version
            bw.Write(VERSION_0);

            // LastResultModel must be set before writing, because a null here throws. The reader
            // always expects a result model at this point.
            LastResultModel.SerializeOut(bw);
        }

        #endregion
    }
}
