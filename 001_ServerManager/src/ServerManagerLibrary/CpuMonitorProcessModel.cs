using System.IO;

namespace ServerManagerLibrary
{
    /// <summary>
    /// A class that models a CPU load percentage statistic for processes.
    /// </summary>
    public class CpuMonitorProcessModel : BaseProcessModel
    {
        private const byte VERSION_0 = 0;

        /// <summary>
        /// Gets the value of the statistic.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuMonitorProcessModel" /> class.
        /// </summary>
        public CpuMonitorProcessModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuMonitorProcessModel" /> class.
        /// </summary>
        /// <param name="br">The binary reader containing the serialized data.</param>
        public CpuMonitorProcessModel(BinaryReader br)
            : base(br)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuMonitorProcessModel" /> class.
        /// </summary>
        /// <param name="model">The model to copy from.</param>
        public CpuMonitorProcessModel(CpuMonitorProcessModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuMonitorProcessModel" /> class.
        /// </summary>
        /// <param name="model">The model to copy from.</param>
        /// <param name="value">The CPU value.</param>
        public CpuMonitorProcessModel(CpuMonitorProcessModel model, int value)
        {
            // This overload does not call the base copy constructor, so only ProcessId and Name
            // are taken from the model and Value comes from the argument instead.
            ProcessId = model.ProcessId;
            Name = model.Name;
            Value = value;
        }

        /// <inheritdoc />
        public override void Copy(BaseModel model)
        {
            // The base fields are copied first; Value is copied only when the source is also a
            // CpuMonitorProcessModel, and otherwise keeps its current value.
            base.Copy(model);

            if (model is CpuMonitorProcessModel cpuModel)
            {
                Value = cpuModel.Value;
            }
        }

        /// <inheritdoc />
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // version check
            byte version = br.ReadByte();

            // Only version 0 is accepted; any other byte means a layout this reader cannot parse,
            // so it fails rather than misreading the fields that follow.
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // Value is read after the base fields and the version byte, which is the same order
            // SerializeOut writes them in.
            Value = br.ReadInt32();
        }

        /// <inheritdoc />
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);
            bw.Write(Value);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // For example, with Value 42 this appends " | 42%" to the base text.
            return $"{base.ToString()} | {Value}%";
        }
    }
}
