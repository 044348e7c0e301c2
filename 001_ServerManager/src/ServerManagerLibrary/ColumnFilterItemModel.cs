/*
 * Holds one selectable entry of a column filter: a key, an on/off flag, an image style and display
 * text, stored in the BaseModel binary stream. The property setters set the inherited isDirty flag
 * only when the value actually changes. Copy and SerializeIn write the fields directly and leave
 * that flag to the base class. SerializeOut and SerializeIn must keep the same field order, after
 * a single version byte.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class ColumnFilterItemModel : BaseModel
    {
        /// <summary>
        /// Only format 0 exists, and SerializeIn rejects any other version byte with a
        /// VersionException.
        /// </summary>
        private const byte VERSION_0 = 0;

        #region public properties
        private string key;
        public string Key
        {
            get => key;

            set
            {
                // The value is compared before it is assigned, so setting the same key again does
                // not mark the model dirty; the other setters follow the same rule.
                if (key != value)
                {
                    key = value;
                    isDirty = true;
                }
            }
        }

        private bool enabled;
        public bool Enabled
        {
            get => enabled;

            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    isDirty = true;
                }
            }
        }

        private string imageStyle;
        public string ImageStyle
        {
            get => imageStyle;

            set
            {
                if (imageStyle != value)
                {
                    imageStyle = value;
                    isDirty = true;
                }
            }
        }

        private string text;
        public string Text
        {
            get => text;

            set
            {
                if (text != value)
                {
                    text = value;
                    isDirty = true;
                }
            }
        }
        #endregion public properties

        #region construction and initialization
        public ColumnFilterItemModel() : base()
        {
        }

        public ColumnFilterItemModel(BinaryReader br) :base(br)
        {
        }
        #endregion construction and initialization

        #region BaseModel overrides
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // Fields are assigned directly instead of through the setters, so copying does not set
            // isDirty by itself. A source of another type copies only the base part.
            if (baseModel is ColumnFilterItemModel model)
            {
                this.key = model.key;
                this.enabled = model.enabled;
                this.imageStyle = model.imageStyle;
                this.text = model.text;
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if ((version < VERSION_0) || (version > VERSION_0))
            {
                throw new VersionException(this, version);
            }

            // The read order must match SerializeOut: key, enabled, image style, text.
            key = br.ReadString();
            enabled = br.ReadBoolean();
            imageStyle = br.ReadString();
            text = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.WriteString(key);
            bw.Write(enabled);
            bw.WriteString(imageStyle);
            bw.WriteString(text);
        }
        #endregion BaseModel overrides

        #region object overrides
        public override string ToString()
        {
            return $"{key}, {text}, {enabled}";
        }
        #endregion object overrides
    }
}
