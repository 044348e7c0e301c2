/*
 * Stores the paths of two HTML template files, and the property setters mark the model dirty when
 * a value changes. SetDefaultValues builds both paths from the application path returned by
 * Commands.GetApplicationPath, the HtmlTemplates folder and the default file names. After the base
 * data, both strings are serialized under version byte 0.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class HtmlTemplatesModel : BaseModel
    {
        #region Constructor

        public HtmlTemplatesModel()
        { }

        public HtmlTemplatesModel(BinaryReader br)
        : base(br)
        {
        }

        #endregion

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // Copying goes through the setters, so values that differ mark this instance dirty.
            if (baseModel is HtmlTemplatesModel model)
            {
                MetaDataTemplate = model.metaDataTemplate;
                DataTableTemplate = model.dataTableTemplate;
            }
        }

        #region Properties

        private string metaDataTemplate;
        public string MetaDataTemplate
        {
            get { return metaDataTemplate; }
            set
            {
                if (metaDataTemplate != value)
                {
                    this.metaDataTemplate = value;
                    isDirty = true;
                }
            }
        }

        private string dataTableTemplate;
        public string DataTableTemplate
        {
            get { return dataTableTemplate; }
            set
            {
                if (dataTableTemplate != value)
                {
                    this.dataTableTemplate = value;
                    isDirty = true;
                }
            }
        }

        #endregion

        #region Helper Methods

        public static string DEFAULT_META_DATA_TEMPLATE = "notification-template.html";
        public static string DEFAULT_DATA_TABLE_TEMPLATE = "data-template.html";

        public void SetDefaultValues()
        {
            // For example, an application path of C:\App gives
            // C:\App\HtmlTemplates\notification-template.html.
            MetaDataTemplate = Commands.GetApplicationPath.Invoke() + @"\HtmlTemplates\" + HtmlTemplatesModel.DEFAULT_META_DATA_TEMPLATE;
            DataTableTemplate = Commands.GetApplicationPath.Invoke() + @"\HtmlTemplates\" + HtmlTemplatesModel.DEFAULT_DATA_TABLE_TEMPLATE;
        }
        #endregion

        #region Serialization

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();

            // Only version 0 is accepted; any other byte throws.
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // Assigns the fields directly, bypassing the setters, so loading does not set isDirty.
            this.metaDataTemplate = br.ReadString();
            this.dataTableTemplate = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            // Write order must match SerializeIn: the meta-data template first, then the
            // data-table template.
            bw.WriteString(this.metaDataTemplate);
            bw.WriteString(this.dataTableTemplate);
        }
        private const byte VERSION_0 = 0;
        #endregion
    }
}
