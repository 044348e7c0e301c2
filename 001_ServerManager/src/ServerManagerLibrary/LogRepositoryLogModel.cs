/*
 * Identifies one log in the repository by data provider, log type, host and log name, and can
 * copy, stream, print and compare that identity. SerializeOut writes the base fields, a version
 * byte and then the four values. SerializeIn reads them back in the same order and rejects any
 * version other than 0. Equals compares the host without regard to case but the log name with
 * case.
 */
namespace ServerManagerLibrary
{
    [System.Serializable]
    public class LogRepositoryLogModel : BaseModel
    {
        const byte VERSION_0 = 0;

        public uint DataProviderId
        {
            get;
            set;
        }

        public LogTypes LogType
        {
            get;
            set;
        }

        public string Host
        {
            get;
            set;
        }

        /// <summary>
        /// Log can be set only through the constructor, Copy or SerializeIn.
        /// </summary>
        public string Log { get; private set; }

        public LogRepositoryLogModel() : base()
        { }

        public LogRepositoryLogModel(System.UInt32 dataProviderId, LogTypes logType, string host, string log) : this()
        {
            this.DataProviderId = dataProviderId;
            this.LogType = logType;
            this.Host = host;
            this.Log = log;
        }

        public LogRepositoryLogModel(System.IO.BinaryReader br) : base(br)
        { }

        public LogRepositoryLogModel(LogRepositoryLogModel model) : this()
        {
            this.Copy(model);
        }

        /// <summary>
        /// The fields are copied only when the source is a LogRepositoryLogModel; any other
        /// BaseModel copies just the base part.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);
            LogRepositoryLogModel baseModelType = baseModel as LogRepositoryLogModel;
            if (baseModelType != null)
            {
                this.DataProviderId = baseModelType.DataProviderId;
                this.LogType = baseModelType.LogType;
                this.Host = baseModelType.Host;
                this.Log = baseModelType.Log;
            }
        }

        public string EscapedLog
        {
            get
            {
                return XPlatformShared.Share.GetCaptionFromUnc(this.Log);
            }
        }

        public override void SerializeIn(System.IO.BinaryReader br)
        {
            base.SerializeIn(br);
            int version = br.ReadByte();
            if (version != 0)
            {
                throw new VersionException(this, version);
            }

            this.DataProviderId = br.ReadUInt32();
            // LogType travels as a single byte, so its values must fit between 0 and 255.
            this.LogType = (LogTypes)br.ReadByte();
            this.Host = br.ReadString();
            this.Log = br.ReadString();
        }

        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write((byte)VERSION_0);

            bw.Write(this.DataProviderId);
            bw.Write((byte)this.LogType);
            bw.WriteString(this.Host);
            bw.WriteString(this.Log);
        }

        /// <summary>
        /// For example, host web1 and log System give "web1 | System".
        /// </summary>
        public override string ToString()
        {
            return $"{this.Host} | {this.Log}";
        }

        /// <summary>
        /// The same reference is equal immediately, while null or another type is not. Host matches
        /// without regard to case, so WEB1 equals web1, but Log must match including case.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (!(obj is LogRepositoryLogModel target))
            {
                return false;
            }

            if (this.DataProviderId != target.DataProviderId)
            {
                return false;
            }
            if (this.LogType != target.LogType)
            {
                return false;
            }
            if (string.Compare(this.Host, target.Host, true) != 0)
            {
                return false;
            }
            if (string.Compare(this.Log, target.Log) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Folds the four fields together using a fixed seed and multiplier. The arithmetic wraps
        /// on overflow in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1681956426;
            hashCode = hashCode * -1521134295 + this.DataProviderId.GetHashCode();
            hashCode = hashCode * -1521134295 + this.LogType.GetHashCode();
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.Host);
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.Log);
            return hashCode;
        }

    }
}
