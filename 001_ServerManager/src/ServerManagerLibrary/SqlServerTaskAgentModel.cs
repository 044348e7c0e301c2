/*
 * Extends the SQL Server task model with a data provider model that is written after the base task
 * data and a version byte, and read back in the same order.
 */
namespace ServerManagerLibrary
{
    using System;
    using System.IO;

    [Serializable]
    public class SqlServerTaskAgentModel : SqlServerTaskModel
    {
        private const byte VERSION_0 = 0;

        /// <summary>
        /// Neither constructor here sets this, so it must be assigned before SerializeOut, which
        /// calls DataProviderModel.SerializeOut and throws on null.
        /// </summary>
        public DataProviderModel DataProviderModel { get; set; }

        public SqlServerTaskAgentModel()
        {
        }

        public SqlServerTaskAgentModel(TemplateModel parent)
            : base(parent)
        {
        }

        public SqlServerTaskAgentModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            // ReadByte returns 0 to 255, so only version 0 gets through this check.
            if ((version < 0) || (version > VERSION_0))
            {
                throw new VersionException(this, version);
            }

            // A new data provider model is always built from the stream, replacing any existing
            // one.
            DataProviderModel = new DataProviderModel(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            DataProviderModel.SerializeOut(bw);
        }
    }
}
