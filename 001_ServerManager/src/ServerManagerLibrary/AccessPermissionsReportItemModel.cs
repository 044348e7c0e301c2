/*
 * Holds one row of a file-permission report, one path and one user's access rights, as formatted
 * text cells that can be merged, serialized, compared and turned into table rows. The constructors
 * fill a cell list and keep an index for each of the mask, access-type and flag cells, adding a
 * cell only when the matching column is enabled in the PermissionFilesReportModel passed as cfg.
 * Update merges further entries for the same path and user into those cells. Columns, ToRow and
 * the property getters read cells only through the stored indices, never by position. SerializeIn
 * and SerializeOut write the raw fields and cells in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary {
    public class AccessPermissionsReportItemModel : BaseModel, IComparable {
        private const byte VERSION_0 = 0;

        private const string OWNER = "Owner";

        private HostModel hostModel;
        private string path;
        private string user;
        /// <summary>
        /// Column settings are read only by the constructors and Update, and this field is not
        /// written by SerializeOut.
        /// </summary>
        private readonly PermissionFilesReportModel cfg;

        private AccessMask accessMask;
        private AccessFlags accessFlags;
        /// <summary>
        /// Collects each access type once, in the order it arrived, so Update can rebuild the
        /// joined access-type cell.
        /// </summary>
        private List<AccessType> accessTypes = new List<AccessType>();
        /// <summary>
        /// Cell text in storage order; each clm field below is an index into this list, and -1
        /// means that column was disabled when the item was built.
        /// </summary>
        public List<String> columns = new List<String>();
        private int clmAceFlagsIndex = -1;
        private int clmAccessTypeIndex = -1;
        private int clmPermissions = -1;
        private bool isOwner = false;

        /// <summary>
        /// Adds the cells in flags, type, mask order, each only if enabled; with all three enabled
        /// the indices are flags 0, type 1, mask 2, while with only the mask enabled clmPermissions
        /// is 0 and the other two stay -1.
        /// </summary>
        public AccessPermissionsReportItemModel(HostModel hostModel, string path, string user, PermissionFilesReportModel cfg, AccessMask accessMask, AccessFlags accessFlags, AccessType accessType) {
            this.hostModel = hostModel;
            this.user = user;
            this.path = path;
            this.cfg = cfg;
            this.accessMask = accessMask;
            this.accessFlags = accessFlags;
            accessTypes.Add(accessType);

            if (cfg.AccessFlags) {
                clmAceFlagsIndex = columns.Count;
                columns.Add(Enum.Format(typeof(AccessFlags), accessFlags, "g"));
            }
            if (cfg.AccessType) {
                clmAccessTypeIndex = columns.Count;
                columns.Add(accessType.ToString());
            }
            if (cfg.AccessMaskEnabled) {
                clmPermissions = columns.Count;
                columns.Add(Enum.Format(typeof(AccessMask), accessMask, "g"));
            }
        }

        /// <summary>
        /// Reads its state through base(br); hostModel and cfg are not set by this constructor.
        /// </summary>
        public AccessPermissionsReportItemModel(BinaryReader br) : base(br) {
        }

        /// <summary>
        /// Builds an owner row: the mask cell holds the literal "Owner" and the type and flag cells
        /// are empty; cells are stored in mask, type, flags order, which readers tolerate because
        /// they go through the indices.
        /// </summary>
        public AccessPermissionsReportItemModel(HostModel hostModel, string path, string user, PermissionFilesReportModel cfg) {
            this.hostModel = hostModel;
            this.path = path;
            this.user = user;
            this.cfg = cfg;

            isOwner = true;
            if (cfg.AccessMaskEnabled) {
                clmPermissions = columns.Count;
                columns.Add(OWNER);
            }
            if (cfg.AccessType) {
                clmAccessTypeIndex = columns.Count;
                columns.Add(string.Empty);
            }
            if (cfg.AccessFlags) {
                clmAceFlagsIndex = columns.Count;
                columns.Add(string.Empty);
            }
        }

        /// <summary>
        /// Always returns path and user first, then mask, type and flags in that fixed order,
        /// skipping disabled ones; for a row stored as [flags, type, mask] the result is [path,
        /// user, mask, type, flags].
        /// </summary>
        public string[] Columns {
            get {
                List<string> values = new List<string> { path, user };
                if (clmPermissions > -1) {
                    values.Add(columns[clmPermissions]);
                }
                if (clmAccessTypeIndex > -1) {
                    values.Add(columns[clmAccessTypeIndex]);
                }
                if (clmAceFlagsIndex > -1) {
                    values.Add(columns[clmAceFlagsIndex]);
                }
                return values.ToArray();
            }
        }

        public string User {
            get { return user; }
        }

        public string Path {
            get { return path; }
        }

        /// <summary>
        /// Adds or removes the literal "Owner" cell without changing the clm* indices; an "Owner"
        /// cell at the mask index is replaced with the mask text instead of being removed.
        /// </summary>
        public bool IsOwner {
            get { return isOwner; }
            set {
                isOwner = value;

                if (isOwner) {
                    // The Contains check keeps a single "Owner" cell when the flag is set
                    // repeatedly; an appended cell has no clm index, so Columns, AceFlags and
                    // AceType never return it and AccessMask reports the owner through isOwner
                    // instead.
                    if (!columns.Contains(OWNER)) {
                        columns.Add(OWNER);
                    }
                }
                else {
                    int ownerIndex = columns.IndexOf(OWNER);
                    if (ownerIndex > -1 && ownerIndex == clmPermissions) {
                        columns[ownerIndex] = Enum.Format(typeof(AccessMask), accessMask, "g");
                    }
                    else if (ownerIndex > -1) {
                        columns.RemoveAt(ownerIndex);
                    }
                }
            }
        }

        public string AceFlags {
            get {
                if (clmAceFlagsIndex > -1) {
                    return columns[clmAceFlagsIndex];
                }
                else {
                    return string.Empty;
                }
            }
        }

        public string AceType {
            get {
                if (clmAccessTypeIndex > -1) {
                    return columns[clmAccessTypeIndex];
                }
                else {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// When the mask column is enabled the owner flag wins over the stored mask text; when it
        /// is disabled the result is empty even for an owner.
        /// </summary>
        public string AccessMask {
            get {
                if (clmPermissions > -1) {
                    if (isOwner) {
                        return OWNER;
                    }
                    else {
                        return columns[clmPermissions];
                    }
                }
                else {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Merges another entry for the same path and user into this row: mask and flags are
        /// combined with bitwise OR, so a stored value 1 merged with 4 becomes 5 and is
        /// re-formatted with "g", and a new access type is appended; it uses the current cfg flags
        /// to choose which cells to touch, so they must match those in force when the indices were
        /// set.
        /// </summary>
        public void Update(AccessFlags aceFlags, AccessType aceType, AccessMask accessMask) {
            if (cfg.AccessMaskEnabled) {
                this.accessMask |= accessMask;

                string newAccessMaskString = Enum.Format(typeof(AccessMask), this.accessMask, "g");
                if (columns[clmPermissions] != newAccessMaskString) {
                    columns[clmPermissions] = newAccessMaskString;
                }
            }

            // A type already collected skips the rebuild; otherwise all collected types are joined
            // with ", " in arrival order, so types A then B give "A, B".
            if (cfg.AccessType && !accessTypes.Contains(aceType)) {
                accessTypes.Add(aceType);

                string newAccessTypeString = null;
                foreach (AccessType type in accessTypes) {
                    if (newAccessTypeString == null) {
                        newAccessTypeString = type.ToString();
                    }
                    else {
                        newAccessTypeString += ", " + type.ToString();
                    }
                }

                if (columns[clmAccessTypeIndex] != newAccessTypeString) {
                    columns[clmAccessTypeIndex] = newAccessTypeString;
                }
            }

            if (cfg.AccessFlags) {
                accessFlags |= aceFlags;

                string newFlagsString = Enum.Format(typeof(AccessFlags), accessFlags, "g");
                if (columns[clmAceFlagsIndex] != newFlagsString) {
                    columns[clmAceFlagsIndex] = newFlagsString;
                }
            }
        }

        /// <summary>
        /// Reads fields in exactly the order SerializeOut writes them, and a version byte above 0
        /// throws VersionException; indices, owner flag and cell texts are restored as stored
        /// rather than rebuilt from the enums.
        /// </summary>
        public override void SerializeIn(BinaryReader br) {
            base.SerializeIn(br);
            byte version = br.ReadByte();
            if (version > VERSION_0) {
                throw new VersionException(this, version);
            }

            path = br.ReadString();
            user = br.ReadString();
            clmAceFlagsIndex = br.ReadInt32();
            clmAccessTypeIndex = br.ReadInt32();
            clmPermissions = br.ReadInt32();
            isOwner = br.ReadBoolean();

            columns = new List<string>();
            int columnCount = br.ReadInt32();
            for (int i = 0; i < columnCount; i++) {
                columns.Add(br.ReadString());
            }

            // Mask and flags are stored as 32-bit unsigned values, and each access type as one
            // byte, after its count.
            accessMask = (AccessMask)br.ReadUInt32();
            accessFlags = (AccessFlags)br.ReadUInt32();
            accessTypes = new List<AccessType>();
            columnCount = br.ReadInt32();
            for (int i = 0; i < columnCount; i++) {
                accessTypes.Add((AccessType)br.ReadByte());
            }
        }

        /// <summary>
        /// hostModel and cfg are not written, so an item read back has no host and ToRow gives null
        /// for the HOST column.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw) {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);

            bw.WriteString(path);
            bw.WriteString(user);
            bw.Write(clmAceFlagsIndex);
            bw.Write(clmAccessTypeIndex);
            bw.Write(clmPermissions);
            bw.Write(isOwner);
            bw.Write(columns.Count);
            foreach (string col in columns) {
                bw.WriteString(col);
            }
            bw.Write((uint)accessMask);
            bw.Write((uint)accessFlags);
            bw.Write(accessTypes.Count);
            foreach (AccessType accessType in accessTypes) {
                bw.Write((byte)accessType);
            }
        }

        /// <summary>
        /// Orders by path, then user, flag text, type text and mask text using string.Compare, and
        /// the first difference decides; an owner row compares with "Owner" as its mask text, and
        /// an argument that is not an item compares as 0.
        /// </summary>
        public int CompareTo(object obj) {
            AccessPermissionsReportItemModel model = obj as AccessPermissionsReportItemModel;
            if (model != null) {
                if (this == model) {
                    return 0;
                }
                if (model == null) {
                    return -1;
                }

                int val = string.Compare(this.Path, model.Path);
                if (val != 0) {
                    return val;
                }

                val = string.Compare(this.User, model.User);
                if (val != 0) {
                    return val;
                }

                val = string.Compare(this.AceFlags, model.AceFlags);
                if (val != 0) {
                    return val;
                }

                val = string.Compare(this.AceType, model.AceType);
                if (val != 0) {
                    return val;
                }

                val = string.Compare(this.AccessMask, model.AccessMask);
                if (val != 0) {
                    return val;
                }
            }
            return 0;
        }

        /// <summary>
        /// Compares raw fields, the three indices, the cells element by element and the access
        /// types in order; hostModel and cfg take no part, so matching rows from different hosts
        /// are equal.
        /// </summary>
        public override bool Equals(object obj) {
            AccessPermissionsReportItemModel model = obj as AccessPermissionsReportItemModel;
            if (model != null) {
                if (path != model.path) {
                    return false;
                }
                if (user != model.user) {
                    return false;
                }
                if (clmAceFlagsIndex != model.clmAceFlagsIndex) {
                    return false;
                }
                if (clmAccessTypeIndex != model.clmAccessTypeIndex) {
                    return false;
                }
                if (clmPermissions != model.clmPermissions) {
                    return false;
                }
                if (isOwner != model.isOwner) {
                    return false;
                }

                if (accessMask != model.accessMask) {
                    return false;
                }
                if (accessFlags != model.accessFlags) {
                    return false;
                }

                if (columns != null && model.columns == null) {
                    return false;
                }
                if (columns == null && model.columns != null) {
                    return false;
                }
                if (columns != null && model.columns != null) {
                    if (columns.Count != model.columns.Count) {
                        return false;
                    }
                    for (int i = 0; i < columns.Count; i++) {
                        if (columns[i] != model.columns[i]) {
                            return false;
                        }
                    }
                }

                if (accessTypes != null && model.accessTypes == null) {
                    return false;
                }
                if (accessTypes == null && model.accessTypes != null) {
                    return false;
                }
                if (accessTypes != null && model.accessTypes != null) {
                    if (accessTypes.Count != model.accessTypes.Count) {
                        return false;
                    }
                    for (int i = 0; i < accessTypes.Count; i++) {
                        if (accessTypes[i] != model.accessTypes[i]) {
                            return false;
                        }
                    }
                }

                return true;
            }
            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Emits one value per table column, matched by key, and null for any key it does not know,
        /// so the row length and positions always line up with dt.Columns.
        /// </summary>
        public object[] ToRow(DataTableEx dt) {
            List<object> items = new List<object>();

            foreach (DataColumnEx dcx in dt.Columns) {
                if (dcx.Key == "HOST") {
                    items.Add(hostModel == null ? null : hostModel.ToString());
                }
                else if (dcx.Key == "PATH") {
                    items.Add(this.Path);
                }
                else if (dcx.Key == "USER") {
                    items.Add(this.User);
                }
                else if (dcx.Key == "PERMISSIONS") {
                    items.Add(this.AccessMask);
                }
                else if (dcx.Key == "ACCESS_TYPE") {
                    items.Add(this.AceType);
                }
                else if (dcx.Key == "FLAGS") {
                    items.Add(this.AceFlags);
                }
                else {
                    items.Add(null);
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// Cells for a grid that shows user, mask, type and flags, without host or path.
        /// </summary>
        public object[] ToCells() {
            return new object[] { this.User, this.AccessMask, this.AceType, this.AceFlags };
        }

        /// <summary>
        /// A null hostModel is formatted by string.Format as an empty string.
        /// </summary>
        public override string ToString() {
            return string.Format("{0}, {1}, {2}, {3}, {4}, {5}", hostModel, this.Path, this.User, this.AccessMask, this.AceType, this.AceFlags);
        }
    }
}
