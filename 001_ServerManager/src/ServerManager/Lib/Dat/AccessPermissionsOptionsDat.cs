/*
 * Keeps one set of access permission options in a static field and stores it through BaseDat as a
 * single record. CreateInstance builds the only instance, with no Dats collection. The Options
 * setter marks that instance dirty and saves at once. SerializeIn and SerializeOut let the base
 * class load and write the options under its synchObject lock.
 */
using System;
using System.IO;
using ServerManager.Lib.Reports.DiskMonitors.AccessPermissions;
using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.Dat
{
    public class AccessPermissionsOptionsDat : BaseDat
    {
        #region Private Constants

        private const byte VERSION_1 = 1;

        #endregion

        #region Attributes

        protected static AccessPermissionsOptionsDat instance;

        /// <summary>
        /// This must run before the Options setter is used, because the setter goes through
        /// Instance and would otherwise dereference null. Calling it again replaces the instance.
        /// </summary>
        public static void CreateInstance()
        {
            instance = new AccessPermissionsOptionsDat(null);
        }

        private AccessPermissionsOptionsDat(Dats dats)
            : base(dats, "accesspermissionsoptions.dat", false)
        {
        }

        #endregion

        /// <summary>
        /// Returns an instance of the AccessPermissionsOptionsDat class.
        /// </summary>
        public static AccessPermissionsOptionsDat Instance
        {
            get
            {
                return instance;
            }
        }

        #region Overridden methods

        #region Version

        protected override byte Version
        {
            get
            {
                return VERSION_1;
            }
        }

        #endregion

        #region FileName

        public override DatFileTypes FileType
        {
            get
            {
                return DatFileTypes.AccessPermissionsOptionsDat;
            }
        }

        #endregion

        #region Options
        /// <summary>
        /// The field starts as a default-constructed config, so Options can be read before any file
        /// is loaded.
        /// </summary>
        static AccessPermissionsOptionsCfg options = new AccessPermissionsOptionsCfg();

        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        public static AccessPermissionsOptionsCfg Options
        {
            get
            {
                return AccessPermissionsOptionsDat.options;
            }

            set
            {
                // A value that compares equal to the current one is ignored, so assigning it again
                // causes no write.
                if (AccessPermissionsOptionsDat.options != value)
                {
                    AccessPermissionsOptionsDat.options = value;
                    AccessPermissionsOptionsDat.Instance.isDirty = true;
                    AccessPermissionsOptionsDat.Instance.Save();
                }
            }
        }

        #endregion

        #region SerializeIn

        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                // The whole options object is replaced rather than updated, so callers still
                // holding a reference from Options keep the old values.
                options = new AccessPermissionsOptionsCfg(br);
            }
        }

        #endregion

        #region SerializeOut

        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                options.SerializeOut(bw);
            }
        }

        #endregion

        #endregion
    }
}
