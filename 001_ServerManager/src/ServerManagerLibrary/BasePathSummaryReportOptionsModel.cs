using System.IO;
using System.Linq;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Base Path Options
    /// </summary>
    public class BasePathSummaryReportOptionsModel : BaseKeySummaryReportOptionsModel
    { 
        // Legacy
        private const byte VERSION_0 = 0;

        private bool path;

        /// <summary>
        /// Constructs a base path options
        /// </summary>
        /// <param name="templateType">The template type</param>
        public BasePathSummaryReportOptionsModel(TemplateTypes templateType)
            : base(templateType)
        {
            // Path reports show the path column instead of the key column by default, overriding
            // the base constructor's key = true.
            key = false;
            path = true;
        }

        /// <summary>
        /// Constructs a base path options
        /// </summary>
        /// <param name="version">The version of the group model</param>
        /// <param name="templateType">The template type</param>
        /// <param name="br">The byte buffer</param>
        public BasePathSummaryReportOptionsModel(int version, TemplateTypes templateType, BinaryReader br)
            : base(templateType)
        {
            this.SerializeInLegacy(br);
            // Legacy streams carry neither flag, so both are set here after the legacy read. This
            // also undoes the base constructor's key = true.
            key = false;
            path = true;
        }


        /// <summary>
        /// Constructs a base path options
        /// </summary>
        /// <param name="templateType">The template type</param>
        /// <param name="br">The byte buffer</param>
        public BasePathSummaryReportOptionsModel(TemplateTypes templateType, BinaryReader br)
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
            BasePathSummaryReportOptionsModel model = baseModel as BasePathSummaryReportOptionsModel;
            if (model != null)
            {
                path = model.path;
            }
        }

        #region Properties
        /// <summary>
        /// Should the path column be used
        /// </summary>
        public bool Path
        {
            get
            {
                return path;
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

            // This version byte comes after the key section, because base.SerializeIn reads the
            // key version and flag first.
            byte version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            path = br.ReadBoolean();
        }
    }
}
