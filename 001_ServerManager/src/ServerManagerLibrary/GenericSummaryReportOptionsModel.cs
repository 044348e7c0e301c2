using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    /// <summary>
    /// A generic report model
    /// </summary>
    [Serializable]
    public class GenericSummaryReportOptionsModel : SummaryReportGroupOptionsModel
    {
        #region Member Variables

        #region Legacy
        private const byte VERSION_0 = 0;

        /// <summary>
        /// The entry count is written as a single byte, so the dictionary can hold at most 255
        /// options.
        /// </summary>
        public Dictionary<string, bool> Options { get; private set; }

        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a generic summary report options model
        /// </summary>
        /// <param name="templateType">The template type</param>
        public GenericSummaryReportOptionsModel(TemplateTypes templateType)
            : base(templateType)
        {
            Options = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Constructs a generic summary report options model
        /// </summary>
        /// <param name="templateType">The template type</param>
        /// <param name="br">The byte buffer</param>
        public GenericSummaryReportOptionsModel(TemplateTypes templateType, BinaryReader br)
            : base(templateType, br)
        {
        }

        /// <summary>
        /// Constructs a generic summary report options model
        /// </summary>
        /// <param name="model">The group options model</param>
        public GenericSummaryReportOptionsModel(SummaryReportGroupOptionsModel model)
            : base(model)
        {
            if (Options == null)
            {
                Options = new Dictionary<string, bool>();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copy another model
        /// </summary>
        /// <param name="baseModel">The model to copy from</param>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            GenericSummaryReportOptionsModel tempModel = baseModel as GenericSummaryReportOptionsModel;
            if(tempModel != null)
            {
                // A new dictionary is built so the copy and the source never share entries.
                Options = new Dictionary<string, bool>();
                foreach (KeyValuePair<string, bool> kv in tempModel.Options)
                {
                    Options.Add(kv.Key, kv.Value);
                }
            }
        }

        /// <summary>
        /// Is this option set?
        /// </summary>
        /// <param name="key">The option key</param>
        /// <returns>True if it is set, otherwise false</returns>
        public bool IsValueSet(string key)
        {
            // A key that is not present counts as false.
            return Options.ContainsKey(key) && Options[key];
        }

        /// <summary>
        /// Set an option
        /// </summary>
        /// <param name="key">The option key</param>
        /// <param name="value">The option value</param>
        public void SetValue(string key, bool value)
        {
            if (Options.ContainsKey(key))
            {
                if (Options[key] != value)
                {
                    Options[key] = value;
                    isDirty = true;
                }
            }
            else
            {
                // The 255 cap keeps the count within the byte written by SerializeOut. Updating an
                // existing key never reaches this check.
                if(Options.Count == byte.MaxValue)
                {
                    throw new Exception(Resources.ERROR_MAX_NUMBER);
                }
                Options.Add(key, value);
                isDirty = true;
            }
        }

        /// <summary>
        /// Serialize the byte buffer into a class.
        /// </summary>
        /// <param name="br">The byte buffer to read the class from.</param>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // A duplicate key in the stream makes Options.Add throw.
            int optionCount = br.ReadByte();

            Options = new Dictionary<string, bool>();
            for (int i = 0; i < optionCount; i++)
            {
                Options.Add(br.ReadString(),
                            br.ReadBoolean());
            }
        }

        /// <summary>
        /// Write this class into a byte buffer
        /// </summary>
        /// <param name="bw">The byte buffer to write into</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            // The count fits in one byte because SetValue stops adding at 255 entries.
            bw.Write((byte)Options.Count);
            foreach (KeyValuePair<string, bool> kv in Options)
            {
                bw.WriteString(kv.Key);
                bw.Write(kv.Value);
            }
        }
        #endregion
    }
}
