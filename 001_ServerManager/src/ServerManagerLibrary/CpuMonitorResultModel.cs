using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    /// <summary>
    /// A class that models a CPU load result.
    /// </summary>
    public class CpuMonitorResultModel : BaseKeyResultModel
    {
        #region Properties

        /// <inheritdoc />
        public override ResultTypes ResultType
        {
            get
            {
                return ResultTypes.CpuMonitor2;
            }
        }

        private const byte VERSION_0 = 0;

        /// <summary>
        /// The architecture of the CPU as a whole.
        /// </summary>
        public string Architecture;

        /// <summary>
        /// The name of the CPU as a whole.
        /// </summary>
        public string Name;

        /// <summary>
        /// The maximum clock speed.
        /// </summary>
        public uint MaxClockSpeed;

        /// <summary>
        /// The number of cores.
        /// </summary>
        public uint NumberOfCores;

        /// <summary>
        /// The value.
        /// </summary>
        public byte Value;

        /// <summary>
        /// The top CPU-using processes.
        /// </summary>
        public List<CpuMonitorProcessModel> Processes;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuMonitorResultModel" /> class.
        /// </summary>
        public CpuMonitorResultModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuMonitorResultModel" /> class.
        /// </summary>
        /// <param name="key">The key.</param>
        public CpuMonitorResultModel(string key)
            : base(key)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuMonitorResultModel" /> class.
        /// </summary>
        /// <param name="br">The binary reader containing the serialized data.</param>
        public CpuMonitorResultModel(BinaryReader br)
            : base(br)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuMonitorResultModel" /> class.
        /// </summary>
        /// <param name="model">The model to copy from.</param>
        public CpuMonitorResultModel(CpuMonitorResultModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuMonitorResultModel" /> class.
        /// </summary>
        /// <param name="model">The model to copy from.</param>
        public CpuMonitorResultModel(CpuMonitorSingleResultModel model)
            : base(string.Empty)
        {
            // Copy fills the shared base fields, and the CPU fields are then set by hand, since
            // CopyDetail only runs when the source is a CpuMonitorResultModel.
            Copy(model);

            Architecture = model.Architecture;
            Name = model.Name;
            MaxClockSpeed = model.MaxClockSpeed;
            NumberOfCores = model.NumberOfCores;
            // AverageLoad becomes Value, so MaxLoad and the per-core loads are not carried over.
            Value = model.AverageLoad;
            // The list is shared with the source model rather than copied, so changes to either
            // list show up in both.
            Processes = model.Processes;
        }

        #endregion

        #region Convenience methods

        /// <inheritdoc />
        public override ResultModel CreateCopy()
        {
            return new CpuMonitorResultModel(this);
        }

        #endregion

        #region ICopyable methods

        /// <inheritdoc />
        public override void Copy(BaseModel model)
        {
            base.Copy(model);

            if (model is CpuMonitorResultModel cpuModel)
            {
                CopyDetail(cpuModel);
            }
        }

        /// <summary>
        /// Copies all the properties from the specified model.
        /// </summary>
        /// <param name="typeModel">The model to copy from.</param>
        public void CopyDetail(CpuMonitorResultModel typeModel)
        {
            Architecture = typeModel.Architecture;
            Name = typeModel.Name;
            MaxClockSpeed = typeModel.MaxClockSpeed;
            NumberOfCores = typeModel.NumberOfCores;
            Value = typeModel.Value;

            // A null Processes in the source leaves this model's list untouched, so any list it
            // already held is kept.
            if (typeModel.Processes != null)
            {
                Processes = new List<CpuMonitorProcessModel>();
                foreach (var process in typeModel.Processes)
                {
                    Processes.Add(new CpuMonitorProcessModel(process));
                }
            }
        }

        #endregion

        #region Convenience methods

        /// <summary>
        /// Gets the free value.
        /// </summary>
        public byte Free { get { return (byte)(100 - Value); } }

        /// <summary>
        /// Gets the max clock speed converted to a readable string and of equal length to all other speeds.
        /// </summary>
        public string MaxClockSpeedString
        {
            get
            {
                // The zero check stands in for IsDataValid here, so speed and core count are shown
                // even when the result data is not valid.
                if (MaxClockSpeed <= 0)
                {
                    return string.Empty;
                }

                return string.Format("{0:0.00} GHz", Math.Round((decimal)MaxClockSpeed / 1000, 1));
            }
        }

        /// <summary>
        /// Gets the number of cores converted to a readable string.
        /// </summary>
        public string NumberOfCoresString
        {
            get
            {
                if (NumberOfCores <= 0)
                {
                    return string.Empty;
                }

                return NumberOfCores.ToString();
            }
        }

        /// <summary>
        /// Gets the value converted to a readable string.
        /// </summary>
        public string ValueString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }

                return Value.ToString() + "%";
            }
        }

        /// <summary>
        /// Gets the free value converted to a readable string.
        /// </summary>
        public string FreeString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }

                return (100 - Value).ToString() + "%";
            }
        }

        /// <summary>
        /// Gets the display message.
        /// </summary>
        public override string DisplayMessage
        {
            get
            {
                // An explicit Message takes priority over both the trigger message and the load
                // text.
                if (!string.IsNullOrEmpty(Message))
                {
                    return Message;
                }

                if (IsDataValid)
                {
                    if (!string.IsNullOrEmpty(TriggerMessage))
                    {
                        return TriggerMessage;
                    }

                    return Resources.LOAD + ": " + ValueString;
                }

                return base.DisplayMessage;
            }
        }

        #endregion

        #region ISerializeable methods

        /// <inheritdoc />
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // version check
            var version = br.ReadByte();

            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            Architecture = br.ReadString();
            Name = br.ReadString();
            MaxClockSpeed = br.ReadUInt32();
            NumberOfCores = br.ReadUInt32();
            Value = br.ReadByte();

            int numberOfProcessModels = br.ReadInt32();

            // When the count is zero, Processes stays null instead of becoming an empty list;
            // SerializeOut writes a null list as a count of zero.
            if (numberOfProcessModels > 0)
            {
                Processes = new List<CpuMonitorProcessModel>();
                for (int i = 0; i < numberOfProcessModels; i++)
                {
                    Processes.Add(new CpuMonitorProcessModel(br));
                }
            }
        }

        /// <inheritdoc />
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);

            bw.WriteString(Architecture);
            bw.WriteString(Name);
            bw.Write(MaxClockSpeed);
            bw.Write(NumberOfCores);
            bw.Write(Value);

            // A null list is written as a count of zero, so the layout is the same as for an empty
            // list.
            if (Processes == null)
            {
                bw.Write(0);
            }
            else
            {
                bw.Write(Processes.Count);
                foreach (var process in Processes)
                {
                    process.SerializeOut(bw);
                }
            }
        }

        /// <inheritdoc />
        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);
            bw.Write(VERSION_0);

            // The history form keeps the same layout and version as SerializeOut so SerializeIn
            // can read it back, but it drops the name, the architecture and the process list.
            bw.WriteString(default(string));
            bw.WriteString(default(string));
            bw.Write(MaxClockSpeed);
            bw.Write(NumberOfCores);
            bw.Write(Value);
            // A process count of zero takes the place of the process list, so no process entries
            // follow.
            bw.Write(0);
        }

        #endregion
    }
}
