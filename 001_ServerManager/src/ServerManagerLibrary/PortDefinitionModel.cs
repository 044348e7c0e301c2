/*
 * Holds one port entry (an enabled flag, a host, a value and a description) with change tracking
 * and a versioned binary form. Each property setter sets the inherited isDirty flag only when the
 * new value differs from the stored one. Copy, SerializeOut and SerializeIn each run the base
 * class's version first and then handle these four fields, so the base data always comes before
 * them in the stream. The writer always emits version 1, and the reader also accepts version 0
 * streams, which carry no host.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class PortDefinitionModel : BaseModel
    {
        /// <summary>
        /// Stream format versions: version 0 has no host string, and version 1 adds it right after
        /// the enabled flag.
        /// </summary>
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private bool enabled;
        private string host;
        private string value;
        private string description;

        #region Constructors

        /// <summary>
        /// Only the parameterless constructor applies defaults; the reader and copy constructors
        /// take every value from their source.
        /// </summary>
        public PortDefinitionModel()
        {
            SetDefaultValues();
        }

        public PortDefinitionModel(BinaryReader br)
            : base(br)
        {
        }

        public PortDefinitionModel(PortDefinitionModel model)
        {
            Copy(model);
        }

        #endregion Constructors

        #region Copy

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // The type test lets Copy accept any BaseModel. For another subtype only the base
            // fields are copied, and these four fields keep their current values.
            var model = baseModel as PortDefinitionModel;
            if (model != null)
            {
                enabled = model.enabled;
                host = model.host;
                value = model.value;
                description = model.description;
            }
        }

        private void SetDefaultValues()
        {
            enabled = true;
        }

        #endregion Copy

        #region Properties

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    isDirty = true;
                }
            }
        }
        public string Host
        {
            get { return host; }
            set
            {
                if (host != value)
                {
                    host = value;
                    isDirty = true;
                }
            }
        }        
        public string Value
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    isDirty = true;
                }
            }
        }
        public string Description
        {
            get { return description; }
            set
            {
                if (description != value)
                {
                    description = value;
                    isDirty = true;
                }
            }
        }
        #endregion Properties

        #region Serializable

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_1)
                throw new VersionException(this, version);

            enabled = br.ReadBoolean();
            // A version 0 stream goes straight from the enabled flag to value. For example, a
            // stream of 0, true, value, description leaves host untouched at whatever it held
            // before.
            if (version > VERSION_0)
                host = br.ReadString();
            value = br.ReadString();
            description = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always writes version 1, so output from here includes host and needs a reader that
            // understands version 1.
            bw.Write(VERSION_1);
            bw.Write(enabled);
            bw.WriteString(host);
            bw.WriteString(value);
            bw.WriteString(description);
        }

        public override bool Equals(object obj)
        {
            // Same reference returns true at once; otherwise the four fields are compared, and
            // string == compares by content.
            if (this == obj)
                return true;

            var objAsModel = obj as PortDefinitionModel;

            return
                objAsModel != null &&
                enabled == objAsModel.enabled &&
                host == objAsModel.host &&
                value == objAsModel.value &&
                description == objAsModel.description;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Serializable
    }
}
