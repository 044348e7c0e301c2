/*
 * Holds four string lists that grant read and admin access by role and by user, tracks whether
 * they changed, and reads and writes them in a versioned binary format. Copy gives each list a new
 * StringListModel built from the source's matching list. IsDirty combines the base flag with the
 * flag of every list. After the base data, SerializeIn and SerializeOut handle a version byte and
 * then the lists in a fixed order. Version 0 streams hold only the two read lists, so the admin
 * lists start empty when loading them, while writing always emits version 1 with all four lists.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class AppSettingsModel : BaseModel
    {
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;

        public StringListModel ReadRoles { get; private set; }

        public StringListModel ReadUsers { get; private set; }

        public StringListModel AdminRoles { get; private set; }

        public StringListModel AdminUsers { get; private set; }

        #region Constructor

        public AppSettingsModel()
        {
            ReadRoles = new StringListModel();
            ReadUsers = new StringListModel();
            AdminRoles = new StringListModel();
            AdminUsers = new StringListModel();
        }

        /// <summary>
        /// Passes the stream to the base constructor and does not create the lists here.
        /// </summary>
        public AppSettingsModel(BinaryReader br)
        : base(br)
        {
        }

        #endregion

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // Only an AppSettingsModel source supplies lists; any other type gets just the base
            // copy.
            if (baseModel is AppSettingsModel appSettingsModel)
            {
                ReadRoles = new StringListModel(appSettingsModel.ReadRoles);
                ReadUsers = new StringListModel(appSettingsModel.ReadUsers);
                AdminRoles = new StringListModel(appSettingsModel.AdminRoles);
                AdminUsers = new StringListModel(appSettingsModel.AdminUsers);
            }
        }

        #region IDirty Interface

        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty) return true;
                if (ReadRoles.IsDirty) return true;
                if (ReadUsers.IsDirty) return true;
                if (AdminRoles.IsDirty) return true;
                if (AdminUsers.IsDirty) return true;
                return false;
            }
            // Setting true does nothing; only false clears the base flag and the flags of all four
            // lists.
            set
            {
                // clear is the only leagal value
                if (value == false)
                {
                    base.IsDirty = false;
                    ReadRoles.IsDirty = false;
                    ReadUsers.IsDirty = false;
                    AdminRoles.IsDirty = false;
                    AdminUsers.IsDirty = false;
                }
            }
        }
        #endregion

        #region Serialization

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();

            // Accepts 0 and 1; a higher byte throws VersionException before any list is read.
            if (version < VERSION_0 || version > VERSION_1)
            {
                throw new VersionException(this, version);
            }

            // Order must match SerializeOut: read roles, read users, then, from version 1 on,
            // admin roles and admin users.
            ReadRoles = new StringListModel(br);
            ReadUsers = new StringListModel(br);

            if (version > VERSION_0)
            {
                AdminRoles = new StringListModel(br);
                AdminUsers = new StringListModel(br);
            }
            else
            {
                AdminRoles = new StringListModel();
                AdminUsers = new StringListModel();
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);

            ReadRoles.SerializeOut(bw);
            ReadUsers.SerializeOut(bw);
            AdminRoles.SerializeOut(bw);
            AdminUsers.SerializeOut(bw);
        }


        #endregion Serialization

    }
}
