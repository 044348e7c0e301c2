/*
 * Holds the options for an access-permissions report and persists them as a versioned binary
 * record. Each property setter marks the object dirty only when its value really changes, and
 * SerializeOut clears the dirty and new flags after writing, so isDirty tracks unsaved edits. The
 * reading constructor and SerializeOut must handle the same fields in the same order: one version
 * byte, seven booleans, a four-byte mask and five more booleans, 17 bytes in all.
 */
using System;
using System.IO;

using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.Reports.DiskMonitors.AccessPermissions
{
    [Serializable()]
    public class AccessPermissionsOptionsCfg : BaseCfg
    {
        private bool hideRoot;
        private bool includeSubDirs;
        private bool includeFiles;
        private bool detailSubDirsAndFiles;

        private bool accessFlags;
        private bool accessMask;
        private bool accessType;
        /// <summary>
        /// Bit flags selecting which access rights to report; stored as a raw UInt32, so the enum's
        /// numeric values must stay the same between writing and reading.
        /// </summary>
        private AccessMask aceMaskFilter;
        private bool includeOwner;
        
        private bool validateADUser;
        private bool hideSystemAccount;
        private bool hideInstallerServiceAccount;
        private bool hideBuiltInAccounts;

        /// <summary>
        /// Written first in every record and checked on read, so changing the field layout without
        /// changing this byte would let old records be misread.
        /// </summary>
        private const byte VERSION_1 = 1;

        /// <summary>
        /// Defaults go through the property setters, then the object is flagged new and dirty
        /// whichever fields changed, so a fresh config always counts as unsaved.
        /// </summary>
        public AccessPermissionsOptionsCfg()
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Reads a record written by SerializeOut; a wrong version byte throws before any field is
        /// read. Fields are read in the write order, so any change here must be mirrored in
        /// SerializeOut. isNew and isDirty are not set here.
        /// </summary>
        public AccessPermissionsOptionsCfg(BinaryReader br)
        {
            if (br.ReadByte() != VERSION_1) { throw new Exception(string.Format("AccessPermissionsOptionsCfg: Invalid version")); }
            this.hideRoot = br.ReadBoolean();
            this.includeSubDirs = br.ReadBoolean();
            this.includeFiles = br.ReadBoolean();
            this.detailSubDirsAndFiles = br.ReadBoolean();
            this.accessFlags = br.ReadBoolean();
            this.accessMask = br.ReadBoolean();
            this.accessType = br.ReadBoolean();
            // The mask occupies bytes 8 to 11 of the record, after the version byte at 0 and the
            // seven booleans at 1 to 7.
            this.aceMaskFilter = (AccessMask)br.ReadUInt32();
            this.includeOwner = br.ReadBoolean();
            this.validateADUser = br.ReadBoolean();
            this.hideSystemAccount = br.ReadBoolean();
            this.hideInstallerServiceAccount = br.ReadBoolean();
            this.hideBuiltInAccounts = br.ReadBoolean();
        }

        /// <summary>
        /// Copies every option from another instance, and passes it to the base copy constructor
        /// for the shared state.
        /// </summary>
        public AccessPermissionsOptionsCfg(AccessPermissionsOptionsCfg cfg)
            : base(cfg)
        {
            this.hideRoot = cfg.HideRoot;
            this.includeSubDirs = cfg.IncludeSubDirs;
            this.includeFiles = cfg.IncludeFiles;
            this.detailSubDirsAndFiles = cfg.DetailSubDirsAndFiles;
            this.accessFlags = cfg.AccessFlags;
            this.accessMask = cfg.AccessMask;
            this.accessType = cfg.AccessType;
            this.aceMaskFilter = cfg.AceMaskFilter;
            this.includeOwner = cfg.IncludeOwner;
            this.validateADUser = cfg.ValidateADUser;
            this.hideSystemAccount = cfg.HideSystemAccount;
            this.hideInstallerServiceAccount = cfg.HideInstallerServiceAccount;
            this.hideBuiltInAccounts = cfg.HideBuiltInAccounts;
        }

        public bool HideRoot
        {
            get { return this.hideRoot; }
            // Comparing first means assigning the current value leaves isDirty unchanged.
            set { if (this.hideRoot != value) { this.hideRoot = value; isDirty = true; } }
        }

        public bool IncludeSubDirs
        {
            get { return this.includeSubDirs; }
            set { if (this.includeSubDirs != value) { this.includeSubDirs = value; isDirty = true; } }
        }

        public bool IncludeFiles
        {
            get { return this.includeFiles; }
            set { if (this.includeFiles != value) { this.includeFiles = value; isDirty = true; } }
        }

        public bool DetailSubDirsAndFiles
        {
            get { return this.detailSubDirsAndFiles; }
            set { if (this.detailSubDirsAndFiles != value) { this.detailSubDirsAndFiles = value; isDirty = true; } }
        }

        public bool AccessFlags
        {
            get { return this.accessFlags; }
            set { if (this.accessFlags != value) { this.accessFlags = value; isDirty = true; } }
        }

        public bool AccessMask
        {
            get { return this.accessMask; }
            set { if (this.accessMask != value) { this.accessMask = value; isDirty = true; } }
        }

        public bool AccessType
        {
            get { return this.accessType; }
            set { if (this.accessType != value) { this.accessType = value; isDirty = true; } }
        }

        public AccessMask AceMaskFilter
        {
            get { return this.aceMaskFilter; }
            set { if (this.aceMaskFilter != value) { this.aceMaskFilter = value; isDirty = true; } }
        }

        public bool IncludeOwner
        {
            get { return this.includeOwner; }
            set { if (this.includeOwner != value) { this.includeOwner = value; isDirty = true; } }
        }

        public bool ValidateADUser
        {
            get { return this.validateADUser; }
            set { if (this.validateADUser != value) { this.validateADUser = value; isDirty = true; } }
        }

        public bool HideSystemAccount
        {
            get { return this.hideSystemAccount; }
            set { if (this.hideSystemAccount != value) { this.hideSystemAccount = value; isDirty = true; } }
        }

        public bool HideInstallerServiceAccount
        {
            get { return this.hideInstallerServiceAccount; }
            set { if (this.hideInstallerServiceAccount != value) { this.hideInstallerServiceAccount = value; isDirty = true; } }
        }

        public bool HideBuiltInAccounts
        {
            get { return this.hideBuiltInAccounts; }
            set { if (this.hideBuiltInAccounts != value) { this.hideBuiltInAccounts = value; isDirty = true; } }
        }

        /// <summary>
        /// Writes the version byte and then the options in the order the reading constructor
        /// expects, then marks the object saved.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(this.HideRoot);
            bw.Write(this.IncludeSubDirs);
            bw.Write(this.IncludeFiles);
            bw.Write(this.DetailSubDirsAndFiles);
            bw.Write(this.AccessFlags);
            bw.Write(this.AccessMask);
            bw.Write(this.AccessType);
            bw.Write((UInt32)this.AceMaskFilter);
            bw.Write(this.IncludeOwner);
            bw.Write(this.ValidateADUser);
            bw.Write(this.HideSystemAccount);
            bw.Write(this.HideInstallerServiceAccount);
            bw.Write(this.HideBuiltInAccounts);
            
            isNew = false;
            isDirty = false;
        }

        /// <summary>
        /// On a new object whose fields start false, the false assignments change nothing, and the
        /// true ones set isDirty.
        /// </summary>
        public void SetDefaultValues()
        {
            this.HideRoot = false;
            this.IncludeSubDirs = false;
            this.IncludeFiles = false;
            this.DetailSubDirsAndFiles = false;

            this.AccessFlags = false;
            this.AccessMask = true;
            this.AccessType = true;
            // The full namespace path names the flags enum rather than this class's bool
            // AccessMask property. The default covers read, write, execute and delete rights.
            this.AceMaskFilter = DiskMonitors.AccessPermissions.AccessMask.Read |
                              DiskMonitors.AccessPermissions.AccessMask.Write |
                              DiskMonitors.AccessPermissions.AccessMask.Execute | 
                              DiskMonitors.AccessPermissions.AccessMask.Delete;
            this.IncludeOwner = true;

            this.ValidateADUser = false;
            this.HideSystemAccount = true;
            this.HideInstallerServiceAccount = true;
            this.HideBuiltInAccounts = false;
        }
    }
}
