/*
 * Configures the file-permission report: whether to include files and detail subdirectories, the
 * owner and built-in-account options, user filters and a set of access-mask options. The
 * PERMISSIONS, ACCESS_TYPE and FLAGS columns from GetDefaultColumns drive AccessMaskEnabled,
 * AccessType and AccessFlags, which AccessPermissionsReportItemModel reads as cfg to decide which
 * cells each row gets. AccessMaskFilter folds the enabled mask options into one AccessMask and
 * caches it until Copy or clearing IsDirty resets the cache. SerializeIn reads streams of versions
 * 0 to 3, converting older layouts and column keys on the way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary {
    public partial class PermissionFilesReportModel : BaseDirectorySystemReportModel<DirectoryItemModel> {
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;
        private const byte VERSION_3 = 3;

        private bool includeFiles = false;
        private bool detailSubDirsAndFiles = false;

        private bool includeOwner = false;
        private bool hideBuiltInAccounts = false;
        /// <summary>
        /// Cache for AccessMaskFilter; null means it must be rebuilt from AceMaskOptions.
        /// </summary>
        private AccessMask? accessMaskFilter = null;

        public override ReportTypes Type {
            get { return ReportTypes.PermissionFiles; }
        }

        public override string DefaultName {
            get { return Resources.REPORT_NAME_PERMISSION_FILES; }
        }

        public override string Description {
            get { return Resources.REPORT_NAME_PERMISSION_FILES_DESC; }
        }

        public override string HelpTopic {
            get { return "Report Permission Files"; }
        }

        public ColumnOptionsModel AceMaskOptions { get; private set; }
        public UserFiltersModel UserFiltersModel { get; private set; }

        /// <summary>
        /// These keys are the ones AccessPermissionsReportItemModel.ToRow matches when filling a
        /// row.
        /// </summary>
        public static ColumnModel[] GetDefaultColumns() {
            return new ColumnModel[] {
                new ColumnModel("HOST", DataTableDataTypes.STRING, true),
                new ColumnModel("PATH", DataTableDataTypes.STRING, true),
                new ColumnModel("USER", DataTableDataTypes.STRING, true),
                new ColumnModel("PERMISSIONS", DataTableDataTypes.DYNAMIC_ENUM, true),
                new ColumnModel("ACCESS_TYPE", DataTableDataTypes.XENUM, true),
                new ColumnModel("FLAGS", DataTableDataTypes.XENUM, true)
            };
        }

        public PermissionFilesReportModel() : base() {
            SetDefaultValues();
        }

        public PermissionFilesReportModel(ReportModel reportModel) : base(reportModel) {
            SetDefaultValues();
        }

        /// <summary>
        /// Unlike the other constructors this one does not call SetDefaultValues; its state comes
        /// from base(parent, br).
        /// </summary>
        public PermissionFilesReportModel(ReportModel parent, BinaryReader br) : base(parent, br) {}

        public PermissionFilesReportModel(ReportModel parent, PermissionFilesReportModel model) : base(parent) {
            this.Copy(model);
        }

        /// <summary>
        /// AceMaskOptions and UserFiltersModel are copied into new instances rather than shared,
        /// and the mask-filter cache is reset so it is rebuilt from the copied options.
        /// </summary>
        public override void Copy(BaseModel baseModel) {
            base.Copy(baseModel);
            PermissionFilesReportModel model = baseModel as PermissionFilesReportModel;
            if (model != null) {
                includeFiles = model.includeFiles;
                detailSubDirsAndFiles = model.detailSubDirsAndFiles;
                AceMaskOptions = new ColumnOptionsModel(model.AceMaskOptions);
                includeOwner = model.includeOwner;
                hideBuiltInAccounts = model.hideBuiltInAccounts;
                UserFiltersModel = new UserFiltersModel(model.UserFiltersModel);
                accessMaskFilter = null;
            }
        }

        public override string DisplayType {
            get { return this.DefaultName; }
        }

        public bool IncludeFiles {
            get { return includeFiles; }
            set {
                if (this.includeFiles != value) {
                    this.includeFiles = value;
                    isDirty = true;
                }
            }
        }

        public bool DetailSubDirsAndFiles {
            get { return detailSubDirsAndFiles; }
            set {
                if (this.detailSubDirsAndFiles != value) {
                    this.detailSubDirsAndFiles = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// A missing PERMISSIONS column counts as enabled; AccessType and AccessFlags below follow
        /// the same rule for their own keys.
        /// </summary>
        public bool AccessMaskEnabled {
            get {
                ColumnModel clm = ColumnsModel.GetFromKey("PERMISSIONS");
                return clm == null ? true : clm.Enabled;
            }
        }

        public bool AccessType {
            get {
                ColumnModel clm = ColumnsModel.GetFromKey("ACCESS_TYPE");
                return clm == null ? true : clm.Enabled;
            }
        }

        public bool AccessFlags {
            get {
                ColumnModel clm = ColumnsModel.GetFromKey("FLAGS");
                return clm == null ? true : clm.Enabled;
            }
        }

        public bool IncludeOwner {
            get { return includeOwner; }
            set {
                if (this.includeOwner != value) {
                    this.includeOwner = value;
                    isDirty = true;
                }
            }
        }

        public bool HideBuiltInAccounts {
            get { return hideBuiltInAccounts; }
            set {
                if (this.hideBuiltInAccounts != value) {
                    this.hideBuiltInAccounts = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// The getter ignores the base isDirty field of this class and checks only base.IsDirty and
        /// the two child models.
        /// </summary>
        public override bool IsDirty {
            get {
                if (base.IsDirty) {
                    return true;
                }
                if (AceMaskOptions.IsDirty) {
                    return true;
                }
                if (UserFiltersModel.IsDirty) {
                    return true;
                }
                return false;
            }
            // Only clearing is handled: false clears the base flag and both child models and drops
            // the cached mask filter, while true is ignored.
            set {
                if (!value) {
                    base.IsDirty = false;
                    AceMaskOptions.IsDirty = false;
                    UserFiltersModel.IsDirty = false;
                    accessMaskFilter = null;
                }
            }
        }

        /// <summary>
        /// Built on first read by OR-ing every option whose value is true and then cached; with no
        /// option enabled the result is AccessMask.None.
        /// </summary>
        public AccessMask AccessMaskFilter {
            get {
                if (accessMaskFilter != null) {
                    return (AccessMask)accessMaskFilter;
                }
                accessMaskFilter = AccessMask.None;
                foreach (KeyValuePair<string, bool> kvp in AceMaskOptions.Models) {
                    if (kvp.Value) {
                        // An option key with spaces is matched to an enum member by removing them,
                        // so "X Y" parses as "XY"; a key that is no member name makes Enum.Parse
                        // throw ArgumentException.
                        string name = kvp.Key.Replace(" ", "");
                        accessMaskFilter = accessMaskFilter | (AccessMask)Enum.Parse(typeof(AccessMask), name);
                    }
                }
                return (AccessMask)accessMaskFilter;
            }
        }

        /// <summary>
        /// Accepts versions 0 to 3; the field order here must match SerializeOut for version 3.
        /// </summary>
        public override void SerializeIn(BinaryReader br) {
            base.SerializeIn(br);
            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_3) {
                throw new VersionException(this, version);
            }

            includeFiles = br.ReadBoolean();
            detailSubDirsAndFiles = br.ReadBoolean();
            // Versions 0 and 1 carry three extra booleans here that are read and discarded.
            if (version < VERSION_2) {
                br.ReadBoolean();
                br.ReadBoolean();
                br.ReadBoolean();
            }
            AceMaskOptions = new ColumnOptionsModel(br);
            includeOwner = br.ReadBoolean();
            if (version > VERSION_0) {
                hideBuiltInAccounts = br.ReadBoolean();
                UserFiltersModel = new UserFiltersModel(br);
            }
            else {
                UserFiltersModel = new UserFiltersModel();
                UserFiltersModel.ExcludeUsers.Clear();
                UserFiltersModel.ValidateADUsers = br.ReadBoolean();
                hideBuiltInAccounts = br.ReadBoolean();
                StringListModel includeUsers = new StringListModel(br);
                StringListModel excludeUsers = new StringListModel(br);
                foreach (string item in includeUsers.Items) {
                    UserFiltersModel.IncludeUsers.Add(item, true);
                }
                foreach (string item in excludeUsers.Items) {
                    UserFiltersModel.ExcludeUsers.Add(item, true);
                }
            }
            // Streams before version 3 used longer column keys; they are renamed to the keys
            // GetDefaultColumns and the column getters look up, with names reset from resources.
            if (version < VERSION_3) {
                ColumnModel clm = ColumnsModel.GetFromKey("PERMISSIONS_FILES_COLUMN_PERMISSIONS");
                if (clm != null) {
                    clm.Key = "PERMISSIONS";
                    clm.Name = Resources.PERMISSIONS;
                }
                clm = ColumnsModel.GetFromKey("PERMISSIONS_FILES_COLUMN_ACCESS_TYPE");
                if (clm != null) {
                    clm.Key = "ACCESS_TYPE";
                    clm.Name = Resources.ACCESS_TYPE;
                }
                clm = ColumnsModel.GetFromKey("PERMISSIONS_FILES_COLUMN_FLAGS");
                if (clm != null) {
                    clm.Key = "FLAGS";
                    clm.Name = Resources.FLAGS;
                }
            }
        }

        /// <summary>
        /// Writes only the version 3 layout; the cached mask filter is not stored and is rebuilt
        /// after reading.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw) {
            base.SerializeOut(bw);
            bw.Write(VERSION_3);
            bw.Write(includeFiles);
            bw.Write(detailSubDirsAndFiles);
            AceMaskOptions.SerializeOut(bw);
            bw.Write(includeOwner);
            bw.Write(hideBuiltInAccounts);
            UserFiltersModel.SerializeOut(bw);
        }

        public override bool Equals(object obj) {
            PermissionFilesReportModel model = obj as PermissionFilesReportModel;
            if (model == null) {
                return false;
            }
            if (!base.Equals(obj)) {
                return false;
            }
            if (includeFiles != model.includeFiles) {
                return false;
            }
            if (detailSubDirsAndFiles != model.detailSubDirsAndFiles) {
                return false;
            }
            if (!AceMaskOptions.Equals(model.AceMaskOptions)) {
                return false;
            }
            if (includeOwner != model.includeOwner) {
                return false;
            }
            if (hideBuiltInAccounts != model.hideBuiltInAccounts) {
                return false;
            }
            if (!UserFiltersModel.Equals(model.UserFiltersModel)) {
                return false;
            }
            return accessMaskFilter == model.accessMaskFilter;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
