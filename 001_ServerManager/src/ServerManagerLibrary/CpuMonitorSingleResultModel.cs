using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    /// <summary>
    /// A class that models a CPU load result.
    /// </summary>
    public class CpuMonitorSingleResultModel : ResultModel
    {
        #region Properties

        /// <inheritdoc />
        public override ResultTypes ResultType
        {
            get
            {
                return ResultTypes._CpuMonitor;
            }
        }

        /// <summary>
        /// The architecture of the CPU as a whole.
        /// </summary>
        public string Architecture;

        /// <summary>
        /// The name of the CPU as a whole.
        /// </summary>
        public string Name;

        /// <summary>
        /// The maximum clock speed of the CPU as a whole.
        /// </summary>
        public uint MaxClockSpeed;

        /// <summary>
        /// The number of cores.
        /// </summary>
        public uint NumberOfCores;

        /// <summary>
        /// The average load over all the cores.
        /// </summary>
        public byte AverageLoad;

        /// <summary>
        /// The maximum load over all the cores.
        /// </summary>
        public byte MaxLoad;

        /// <summary>
        /// The individual CPU cores.
        /// </summary>
        public Dictionary<string, byte> Cpus = new Dictionary<string, byte>();

        /// <summary>
        /// The top CPU-using processes.
        /// </summary>
        public List<CpuMonitorProcessModel> Processes = new List<CpuMonitorProcessModel>();

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuMonitorSingleResultModel" /> class.
        /// </summary>
        public CpuMonitorSingleResultModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuMonitorSingleResultModel" /> class.
        /// </summary>
        /// <param name="startTime">The time the task was started.</param>
        public CpuMonitorSingleResultModel(DateTime startTime)
            : base(startTime)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuMonitorSingleResultModel" /> class.
        /// </summary>
        /// <param name="br">The binary reader containing the serialized data.</param>
        public CpuMonitorSingleResultModel(BinaryReader br)
            : base(br)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuMonitorSingleResultModel" /> class.
        /// </summary>
        /// <param name="model">The model to copy from.</param>
        public CpuMonitorSingleResultModel(CpuMonitorSingleResultModel model)
            : base(model)
        {
        }

        /// <inheritdoc />
        public override ResultModel CreateCopy()
        {
            return new CpuMonitorSingleResultModel(this);
        }

        /// <inheritdoc />
        public override void Copy(BaseModel model)
        {
            base.Copy(model);

            if (model is CpuMonitorSingleResultModel cpuModel)
            {
                CopyDetail(cpuModel);
            }
        }

        /// <summary>
        /// Copies all the properties from the specified model.
        /// </summary>
        /// <param name="typeModel">The model to copy from.</param>
        public void CopyDetail(CpuMonitorSingleResultModel typeModel)
        {
            Architecture = typeModel.Architecture;
            Name = typeModel.Name;
            MaxClockSpeed = typeModel.MaxClockSpeed;
            NumberOfCores = typeModel.NumberOfCores;
            AverageLoad = typeModel.AverageLoad;
            MaxLoad = typeModel.MaxLoad;

            foreach (var kvp in typeModel.Cpus)
            {
                // Entries are added to the existing dictionary rather than replacing it, so
                // copying into a model that already holds one of the same core names throws on the
                // duplicate key.
                Cpus.Add(kvp.Key, kvp.Value);
            }

            foreach (var process in typeModel.Processes)
            {
                // Each process is copied into a new model, so later edits to the source list or
                // its items do not reach this copy.
                Processes.Add(new CpuMonitorProcessModel(process));
            }
        }

        #region Calculation methods

        /// <summary>
        /// Calculates the average and maximum values.
        /// </summary>
        /// <returns>Null or the core with the maximum value.</returns>
        public KeyValuePair<string, byte>? CalculateAverageAndMaximum()
        {
            // Both values are reset first, so an empty Cpus dictionary leaves them at 0 and the
            // method returns null.
            MaxLoad = 0;
            AverageLoad = 0;

            var maxCpu = new KeyValuePair<string, byte>?();
            int totalLoad = 0;

            foreach (var kvp in Cpus)
            {
                // This is compared before MaxLoad is raised, so only a strictly higher load
                // replaces maxCpu. On a tie the first core seen is kept, and cores that all read 0
                // return null.
                if (kvp.Value > MaxLoad)
                {
                    maxCpu = kvp;
                }

                MaxLoad = Math.Max(MaxLoad, kvp.Value);
                totalLoad += kvp.Value;
            }

            if (Cpus.Count > 0)
            {
                // Integer division truncates: loads of 50, 51 and 52 total 153, and 153 / 3 gives
                // 51, while 50 and 51 give 50. The result fits in a byte because each load is a
                // byte.
                AverageLoad = (byte)(totalLoad / Cpus.Count);
            }

            return maxCpu;
        }

        #endregion

        #region Convenience methods

        /// <summary>
        /// Gets the free average load.
        /// </summary>
        public byte FreeAverageLoad { get { return (byte)(100 - AverageLoad); } }

        /// <summary>
        /// Gets the max clock speed converted to a readable string and of equal length to all other speeds.
        /// </summary>
        public string MaxClockSpeedString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }

                // Megahertz are turned into gigahertz rounded to one decimal, then shown with two
                // decimals: 3492 becomes 3.5 and is shown as "3.50 GHz".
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
                if (!IsDataValid)
                {
                    return string.Empty;
                }

                return NumberOfCores.ToString();
            }
        }

        /// <summary>
        /// Gets the value converted to a readable string.
        /// </summary>
        public string AverageLoadString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }

                return AverageLoad.ToString() + "%";
            }
        }

        /// <summary>
        /// Gets the free value converted to a readable string.
        /// </summary>
        public string FreeAverageLoadString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }

                return (100 - AverageLoad).ToString() + "%";
            }
        }

        /// <summary>
        /// Gets the maximum value converted to a readable string.
        /// </summary>
        public string MaxLoadString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }

                return MaxLoad.ToString() + "%";
            }
        }

        /// <summary>
        /// Gets the display message.
        /// </summary>
        public override string DisplayMessage
        {
            get
            {
                if (IsDataValid)
                {
                    var value = Resources.CPU_MONITOR_LOAD + ": " + AverageLoadString;
                    if (!string.IsNullOrEmpty(TriggerMessage))
                    {
                        // When a trigger message is present it comes first and the load reading
                        // goes on the next line.
                        return TriggerMessage + "\r\n" + value;
                    }

                    return value;
                }

                return base.DisplayMessage;
            }
        }

        #endregion

        #region Serialization methods

        /// <inheritdoc />
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            Architecture = br.ReadString();
            Name = br.ReadString();
            MaxClockSpeed = br.ReadUInt32();
            NumberOfCores = br.ReadUInt32();
            AverageLoad = br.ReadByte();
            MaxLoad = br.ReadByte();

            // Only the per-core loads are read after the scalar fields; Processes is neither
            // written nor read here, so it stays empty after loading.
            int numberOfCpus = br.ReadInt32();
            for (int i = 0; i < numberOfCpus; i++)
            {
                var name = br.ReadString();
                var value = br.ReadByte();

                Cpus.Add(name, value);
            }
        }

        /// <inheritdoc />
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Write order must match the read order in SerializeIn exactly, because the format has
            // no field tags.
            bw.WriteString(Architecture);
            bw.WriteString(Name);
            bw.Write(MaxClockSpeed);
            bw.Write(NumberOfCores);
            bw.Write(AverageLoad);
            bw.Write(MaxLoad);

            bw.Write(Cpus.Count);
            foreach (var kvp in Cpus)
            {
                bw.Write(kvp.Key);
                bw.Write(kvp.Value);
            }
        }

        #endregion
    }
}
