using System.IO;
using System.Linq;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Base Key Options
    /// </summary>
    public class BaseKeySummaryReportOptionsModel : SummaryReportGroupOptionsModel
    {
        // Legacy
        private const byte VERSION_0 = 0;

        // Member Variables
        /// <summary>
        /// Should the key be displayed.
        /// </summary>
        protected bool key; // Legacy

        /// <summary>
        /// Constructs a base key options
        /// </summary>
        /// <param name="templateType">The template type</param>
        public BaseKeySummaryReportOptionsModel(TemplateTypes templateType)
            : base(templateType)
        {
            // The key column is shown by default.
            key = true;
        }

        /// <summary>
        /// Constructs a base key options
        /// </summary>
        /// <param name="version">The version of the group model</param>
        /// <param name="templateType">The template type</param>
        /// <param name="br">The byte buffer</param>
        public BaseKeySummaryReportOptionsModel(int version, TemplateTypes templateType, BinaryReader br)
            : base(templateType)
        {
            // Legacy data is read through SerializeInLegacy, then key is forced to true because
            // legacy streams carry no key flag.
            this.SerializeInLegacy(br);
            key = true;
        }

        /// <summary>
        /// Constructs a base key options
        /// </summary>
        /// <param name="templateType">The template type</param>
        /// <param name="br">The byte buffer</param>
        public BaseKeySummaryReportOptionsModel(TemplateTypes templateType, BinaryReader br)
            : base(templateType, br)
        {
        }

        /// <summary>
        /// Copy another model
        /// </summary>
        /// <param name="baseModel">The model to copy from</param>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);
            BaseKeySummaryReportOptionsModel model = baseModel as BaseKeySummaryReportOptionsModel;
            if (model != null)
            {
                key = model.key;
            }
        }

        #region Properties
        /// <summary>
        /// Should the key column be used
        /// </summary>
        public bool Key
        {
            // Read-only. The value changes only through Copy or SerializeIn.
            get
            {
                return key;
            }
        }
        #endregion

        /// <summary>
        /// Serialize the buffer into this model
        /// </summary>
        /// <param name="br">The byte buffer to serialize</param>
        public override void SerializeIn(System.IO.BinaryReader br)
        {
            base.SerializeIn(br);

            // This class's own version byte follows the base data. Only version 0 is accepted.
            byte version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            key = br.ReadBoolean();
        }
    }
}
