/*
 * Groups the filter entries offered for one data column, with its key and label taken from the
 * column's Key and ColumnName. The item list and its storage come from ListModel; this class adds
 * a version byte plus Key and Text after the base list data. Key and Text are plain
 * auto-properties, so changing them does not mark the model dirty.
 */
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class ColumnFilterModel : ListModel<ColumnFilterItemModel>
    {
        private const byte VERSION_0 = 0;

        #region public properties
        public string Key { get; set; }
        public string Text { get; set; }
        #endregion public properties

        #region construction and initialization
        public ColumnFilterModel() : base()
        {

        }

        public ColumnFilterModel(BinaryReader br) :base(br)
        {

        }

        /// <summary>
        /// No base constructor arguments are passed, so the list starts in whatever state the
        /// parameterless ListModel constructor leaves it.
        /// </summary>
        public ColumnFilterModel(DataColumnEx model)
        {
            Key = model.Key;
            Text = model.ColumnName;
        }
        #endregion construction and initialization

        #region BaseModel overrides
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is ColumnFilterModel model)
            {
                Key = model.Key;
                Text = model.Text;
            }
        }

        /// <summary>
        /// Returns true as soon as one item is enabled. An empty list, or a list where every item
        /// is disabled, gives false.
        /// </summary>
        public bool IsEnabled()
        {
            foreach (var item in Items)
            {
                if (item.Enabled)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion BaseModel overrides

        #region abstract override implementation
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if ((version < VERSION_0) || (version > VERSION_0))
            {
                throw new VersionException(this, version);
            }

            // These are read after the base list data, in the order SerializeOut writes them.
            Key = br.ReadString();
            Text = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.WriteString(Key);
            bw.WriteString(Text);
        }
        #endregion abstract override implementation

        #region object overrides
        public override string ToString()
        {
            return Key + ", " + Text;
        }
        #endregion object overrides
    }
}
