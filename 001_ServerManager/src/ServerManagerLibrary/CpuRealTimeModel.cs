using System.IO;

namespace ServerManagerLibrary
{
    /// <summary>
    /// A class that represents a CPU load percent realtime model.
    /// </summary>
    public class CpuRealTimeModel : BaseModel
    {
        #region Properties

        /// <summary>
        /// This is the version byte written after the base data; SerializeIn rejects any other
        /// value.
        /// </summary>
        private const byte VERSION_0 = 0;

        /// <summary>
        /// The device id.
        /// </summary>
        public string deviceId;

        /// <summary>
        /// The name.
        /// </summary>
        public string name;

        /// <summary>
        /// The load percentage.
        /// </summary>
        public ushort loadPercentage;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuRealTimeModel" /> class.
        /// </summary>
        public CpuRealTimeModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuRealTimeModel" /> class.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="name">The name.</param>
        /// <param name="loadPercentage">The load percentage.</param>
        public CpuRealTimeModel(string deviceId, string name, ushort loadPercentage)
        {
            // The fields are assigned as given; no range check limits loadPercentage to 0 to 100.
            this.deviceId = deviceId;
            this.name = name;
            this.loadPercentage = loadPercentage;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuRealTimeModel" /> class.
        /// </summary>
        /// <param name="br">The binary reader.</param>
        public CpuRealTimeModel(BinaryReader br)
            : base(br)
        {
        }

        #endregion

        #region ISerializeable methods

        /// <inheritdoc />
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // version check
            var version = br.ReadByte();

            // A version mismatch throws before any field is read, so the fields keep their earlier
            // values.
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // Fields are read in the same order SerializeOut writes them: device id, name, then a
            // 16-bit load.
            deviceId = br.ReadString();
            name = br.ReadString();
            loadPercentage = br.ReadUInt16();
        }

        /// <inheritdoc />
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);

            bw.WriteString(deviceId);
            bw.WriteString(name);
            bw.Write(loadPercentage);
        }

        #endregion
    }
}
