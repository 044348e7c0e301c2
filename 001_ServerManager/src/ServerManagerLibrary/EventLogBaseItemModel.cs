/*
 * Holds one log entry, identified by a name and a flag for whether it is an application log, and
 * lets it be copied, written to and read from a binary stream, and compared. SerializeIn and
 * SerializeOut each handle the base class data first, then a version byte, the name and the flag,
 * so the two must keep the same field order.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class EventLogBaseItemModel
        : BaseModel, INameItemModel
    {
        /// <summary>
        /// Only format version 0 exists; SerializeOut writes it and SerializeIn rejects any other
        /// byte.
        /// </summary>
        private const byte VERSION_0 = 0;

        #region Properties

        public string Name { get; private set; }

        public bool IsApplicationLog { get; private set; }

        #endregion Properties

        #region Constructors

        public EventLogBaseItemModel()
            : base()
        { }

        public EventLogBaseItemModel(string name, bool isApplicationLog)
            : base()
        {
            Name = name;
            IsApplicationLog = isApplicationLog;
        }

        public EventLogBaseItemModel(EventLogBaseItemModel model)
            : base()
        {
            // Copy is virtual, so a subclass override runs here too and copies that subclass's own
            // fields.
            Copy(model);
        }

        public EventLogBaseItemModel(BinaryReader br)
            : base(br)
        { }

        #endregion Constructors

        #region Copy Methods

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // When the source is another type, only the base class data is copied and Name and
            // IsApplicationLog keep their values.
            if (baseModel is EventLogBaseItemModel model)
            {
                Name = model.Name;
                IsApplicationLog = model.IsApplicationLog;
            }
        }

        #endregion Copy Methods

        #region Serialization Methods

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            // The two bounds are the same value, so only 0 passes; any other byte throws before
            // Name is read.
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            Name = br.ReadString();
            IsApplicationLog = br.ReadBoolean();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            bw.WriteString(Name);
            bw.Write(IsApplicationLog);
        }

        #endregion Serialization Methods

        #region Override Methods

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            EventLogBaseItemModel model = obj as EventLogBaseItemModel;
            if (model == null)
                return false;

            // Names are compared with case, so "System" and "system" count as different entries
            // here.
            if (Name != model.Name)
                return false;

            if (IsApplicationLog != model.IsApplicationLog)
                return false;

            return true;
        }

        /// <summary>
        /// The hash comes from Name and IsApplicationLog, the same fields Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ IsApplicationLog.GetHashCode();
            }
        }

        #endregion Override Methods
    }
}
