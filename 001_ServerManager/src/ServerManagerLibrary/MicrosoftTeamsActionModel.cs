/*
 * Holds the URL and message text of an action model, and sets isDirty when either property
 * actually changes. Instances are built empty, from a parent with a placeholder message, from a
 * binary stream, or as a copy of another model. SerializeOut writes the base data, then a version
 * byte, then the url and the message; SerializeIn reads them back in that same order and throws on
 * a newer version. The string indexer sends per-property validation to ValidateUrl or
 * ValidateMessage.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class MicrosoftTeamsActionModel : BaseActionModel
    {
        private string url = null;
        private string message = null;

        /// <summary>
        /// Format version written after the base data; SerializeIn throws VersionException for any
        /// higher byte, so a stream in a newer format fails rather than being misread.
        /// </summary>
        private const byte VERSION_0 = 0x00;

        public MicrosoftTeamsActionModel() : base()
        {
        }

        public MicrosoftTeamsActionModel(ActionModel parent) : base(parent)
        {
            // Models created from a parent start with this placeholder, so IsMessageValid passes
            // before the message is edited.
            this.message = "{MESSAGE}";
        }

        public MicrosoftTeamsActionModel(ActionModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public MicrosoftTeamsActionModel(ActionModel parent, MicrosoftTeamsActionModel model) : base(parent, model)
        {
            this.url = model.Url;
            this.message = model.message;
        }

        public override void Copy(BaseModel model)
        {
            base.Copy(model);
            // as yields null for any other model type, and then only the base fields are copied.
            var webModel = model as MicrosoftTeamsActionModel;

            if (webModel != null)
            {
                this.url = webModel.url;
                this.message = webModel.message;
            }
        }

        public string Url
        {
            get => this.url;
            set
            {
                // Only a real change sets isDirty, so assigning the current value leaves the model
                // clean.
                if (this.url != value)
                {
                    this.url = value;
                    this.isDirty = true;
                }
            }
        }

        public string Message
        {
            get => this.message;
            set
            {
                if (this.message != value)
                {
                    this.message = value;
                    this.isDirty = true;
                }
            }
        }

        public override string GenerateNameFromValues()
        {
            string name = Resources.ACTION_TYPE_MICROSOFT_TEAMS;
            return name;
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // Read right after the base data because SerializeOut writes the version byte in that
            // position.
            int version = br.ReadByte();
            if (version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            this.url = br.ReadString();
            this.message = br.ReadString();

            // A null or empty message read from the stream is replaced by a placeholder, so the
            // loaded model passes IsMessageValid.
            if (string.IsNullOrEmpty(this.message))
            {
                this.message = "{TEXT_MESSAGE}";
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.WriteString(this.url);
            bw.WriteString(this.message);
        }

        /// <summary>
        /// Returns an error text for the named property, or null when it is valid or when the name
        /// is neither Url nor Message.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(Url):
                        return ValidateUrl();

                    case nameof(Message):
                        return ValidateMessage();

                    default:
                        break;
                }
                return null;
            }
        }

        public string ValidateUrl()
        {
            string text = null;
            if (!IsUrlValid())
            {
                text = Resources.VALIDATION_ERROR_URL;
            }
            return text;
        }

        public bool IsUrlValid()
        {
            // Only a null or empty value is invalid; the URL format itself is not checked.
            return !string.IsNullOrEmpty(this.url);
        }

        public string ValidateMessage()
        {
            string text = null;
            if (!IsMessageValid())
            {
                text = Resources.VALIDATION_ERROR_URL;
            }
            return text;
        }

        public bool IsMessageValid()
        {
            return !string.IsNullOrEmpty(this.message);
        }

        #region Equals/GetHashCode
        public override bool Equals(object obj)
        {
            if (obj is MicrosoftTeamsActionModel model)
            {
                // Only url and message are compared; base-class fields do not affect equality.
                return this.url == model.url && this.message == model.message;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion Equals/GetHashCode
    }
}
