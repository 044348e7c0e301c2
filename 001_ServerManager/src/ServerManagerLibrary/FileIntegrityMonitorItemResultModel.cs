/*
 * Holds one file's integrity result as two parallel sets of attributes: a baseline snapshot and
 * the current reading. Clear turns the current reading into the new baseline. IsValid gates every
 * Is...Triggered property, and each of those reports whether one attribute differs from its
 * baseline. SerializeOut writes a version byte, then the baseline fields, then the current fields,
 * in the fixed order SerializeIn reads back. SerializeOutToHistory keeps that layout but blanks
 * timestamps, permissions, content bytes and hashes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Formatting;

namespace ServerManagerLibrary
{
    public class FileIntegrityMonitorItemResultModel : BaseFileResultModel
    {
        /// <summary>
        /// Version 0 streams lack BaselineAt and CurrentAt. Version 1 adds them, and both writers
        /// always emit VERSION_1.
        /// </summary>
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;

        public DateTime? BaselineAt;
        public DateTime? BaselineCreated;
        public DateTime? BaselineModified;
        public DateTime? BaselineAccessed;
        public bool? BaselineReadOnly;
        public bool? BaselineHidden;
        public List<AccessPermissionsReportItemModel> BaselineAccessPermissions;
        public byte[] BaselineContents;
        public byte[] BaselineContentsHash;
        public ulong? BaselineSize;

        public DateTime? CurrentAt;
        public DateTime? Created;
        public DateTime? Modified;
        public DateTime? Accessed;
        public bool? ReadOnly;
        public bool? Hidden;
        public List<AccessPermissionsReportItemModel> AccessPermissions;
        /// <summary>
        /// Unlike BaselineContents this is only a flag. IsContentsTriggered fires on an explicit
        /// false, and null does not fire.
        /// </summary>
        public bool? Contents;
        public byte[] ContentsHash;
        public ulong? Size;

        public override ResultTypes ResultType
        {
            get { return ResultTypes.FileIntegrityMonitorItem; }
        }

        #region Constructors, Copy

        public FileIntegrityMonitorItemResultModel()
        {
        }

        public FileIntegrityMonitorItemResultModel(string mask)
            : base(mask)
        {
        }

        public FileIntegrityMonitorItemResultModel(string mask, Exception ex)
            : base(mask, ex)
        {
        }

        public FileIntegrityMonitorItemResultModel(string mask, ResultState monitorState, string message)
            : base(mask, monitorState, message)
        {
        }

        public FileIntegrityMonitorItemResultModel(string mask, string fileName)
            : base(mask, fileName)
        {
        }

        public FileIntegrityMonitorItemResultModel(string mask, string fileName, Exception ex)
            : base(mask, fileName, ex)
        {
        }

        public FileIntegrityMonitorItemResultModel(string mask, string fileName, ResultState monitorState, string message)
            : base(mask, fileName, monitorState, message)
        {
        }

        public FileIntegrityMonitorItemResultModel(BinaryReader br)
            : base(br)
        {
        }

        public FileIntegrityMonitorItemResultModel(FileIntegrityMonitorItemResultModel model)
            : base(model)
        {
        }

        public override ResultModel CreateCopy()
        {
            return new FileIntegrityMonitorItemResultModel(this);
        }

        /// <summary>
        /// Only the base fields and the baseline fields are copied; the current reading is left as
        /// it was. Lists and arrays are assigned by reference, so both objects share them
        /// afterwards.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // If baseModel is another model type, only base.Copy has any effect.
            FileIntegrityMonitorItemResultModel model = baseModel as FileIntegrityMonitorItemResultModel;
            if (model != null)
            {
                BaselineAt = model.BaselineAt;

                BaselineCreated = model.BaselineCreated;
                BaselineModified = model.BaselineModified;
                BaselineAccessed = model.BaselineAccessed;
                BaselineReadOnly = model.BaselineReadOnly;
                BaselineHidden = model.BaselineHidden;
                BaselineAccessPermissions = model.BaselineAccessPermissions;
                BaselineContents = model.BaselineContents;
                BaselineContentsHash = model.BaselineContentsHash;
                BaselineSize = model.BaselineSize;

            }
        }

        #endregion

        #region FileIntegrityMonitorResult

        /// <summary>
        /// The result is keyed by this Key as mask and by FileName, and carries only the baseline
        /// fields. Its current fields and state keep their constructor defaults.
        /// </summary>
        public FileIntegrityMonitorItemResultModel GetBaseLineResultModel()
        {
            return new FileIntegrityMonitorItemResultModel(Key, FileName)
            {
                BaselineAt = BaselineAt,

                BaselineCreated = BaselineCreated,
                BaselineModified = BaselineModified,
                BaselineAccessed = BaselineAccessed,
                BaselineReadOnly = BaselineReadOnly,
                BaselineHidden = BaselineHidden,
                BaselineAccessPermissions = BaselineAccessPermissions,
                BaselineContents = BaselineContents,
                BaselineContentsHash = BaselineContentsHash,
                BaselineSize = BaselineSize,
            };
        }

        #endregion

        #region Properties

        /// <summary>
        /// True only when State is OK, Warning or Critical and at least one baseline field other
        /// than BaselineAt is set. For example, an OK result whose baseline was never filled
        /// returns false, so no trigger fires.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (State == ResultState.OK || State == ResultState.Warning || State == ResultState.Critical)
                    if (BaselineCreated != null ||
                        BaselineModified != null ||
                        BaselineAccessed != null ||
                        BaselineReadOnly != null ||
                        BaselineHidden != null ||
                        BaselineAccessPermissions != null ||
                        BaselineContents != null ||
                        BaselineContentsHash != null ||
                        BaselineSize != null
                        )
                        return true;

                return false;
            }
        }

        /// <summary>
        /// An explicit Message takes priority, then the OK resource when IsDataValid, and only then
        /// the base text.
        /// </summary>
        public override string DisplayMessage
        {
            get
            {
                if (!string.IsNullOrEmpty(Message))
                    return Message;

                if (IsDataValid)
                    return Resources.OK;

                return base.DisplayMessage;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// After the base clear, the current values become the baseline, so later triggers compare
        /// against this moment. BaselineContents is nulled because the current side holds only the
        /// Contents flag, with no bytes to carry over.
        /// </summary>
        public override void Clear(string message)
        {
            base.Clear(message);

            BaselineAt = CurrentAt;
            BaselineCreated = Created;
            BaselineModified = Modified;
            BaselineAccessed = Accessed;
            BaselineReadOnly = ReadOnly;
            BaselineHidden = Hidden;
            BaselineAccessPermissions = AccessPermissions;
            BaselineContents = null;
            BaselineContentsHash = ContentsHash;
            BaselineSize = Size;
        }

        #endregion

        #region Serialization


        /// <summary>
        /// The field order must mirror SerializeOut and SerializeOutToHistory exactly. A version
        /// byte outside 0..1 throws VersionException.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_1)
                throw new VersionException(this, version);

            // For a version 0 stream, BaselineAt is not read and keeps whatever value the object
            // already had.
            if (version > VERSION_0)
                BaselineAt = br.ReadNullableDateTime();

            BaselineCreated = br.ReadNullableDateTime();
            BaselineModified = br.ReadNullableDateTime();
            BaselineAccessed = br.ReadNullableDateTime();
            BaselineReadOnly = br.ReadNullableBoolean();
            BaselineHidden = br.ReadNullableBoolean();

            // A count of zero or less leaves BaselineAccessPermissions as it was, so a null list
            // and an empty list written out both read back unchanged.
            int count = br.ReadInt32();
            if (count > 0)
            {
                BaselineAccessPermissions = new List<AccessPermissionsReportItemModel>();
                for (int i = 0; i < count; i++)
                    BaselineAccessPermissions.Add(new AccessPermissionsReportItemModel(br));
            }

            BaselineContents = br.ReadNullableByteArray();
            BaselineContentsHash = br.ReadNullableByteArray();
            BaselineSize = br.ReadNullableUInt64();

            // As with BaselineAt, CurrentAt is read only from version 1 streams.
            if (version > VERSION_0)
                CurrentAt = br.ReadNullableDateTime();

            Created = br.ReadNullableDateTime();
            Modified = br.ReadNullableDateTime();
            Accessed = br.ReadNullableDateTime();
            ReadOnly = br.ReadNullableBoolean();
            Hidden = br.ReadNullableBoolean();

            // The same rule as the baseline list applies: a count of zero or less leaves
            // AccessPermissions untouched.
            count = br.ReadInt32();
            if (count > 0)
            {
                AccessPermissions = new List<AccessPermissionsReportItemModel>();
                for (int i = 0; i < count; i++)
                    AccessPermissions.Add(new AccessPermissionsReportItemModel(br));
            }
            // The current side stores a nullable boolean where the baseline side stores a byte
            // array.
            Contents = br.ReadNullableBoolean();
            ContentsHash = br.ReadNullableByteArray();
            Size = br.ReadNullableUInt64();
        }


        /// <summary>
        /// A null permission list is written as count 0, the same as an empty list.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);

            bw.Write(BaselineAt);

            bw.Write(BaselineCreated);
            bw.Write(BaselineModified);
            bw.Write(BaselineAccessed);
            bw.Write(BaselineReadOnly);
            bw.Write(BaselineHidden);

            if (BaselineAccessPermissions == null)
                bw.Write(0);
            else
            {
                bw.Write(BaselineAccessPermissions.Count);
                foreach (AccessPermissionsReportItemModel accessPermissions in BaselineAccessPermissions)
                    accessPermissions.SerializeOut(bw);
            }

            bw.WriteNullableByteArray(BaselineContents);
            bw.WriteNullableByteArray(BaselineContentsHash);
            bw.Write(BaselineSize);

            bw.Write(CurrentAt);

            bw.Write(Created);
            bw.Write(Modified);
            bw.Write(Accessed);
            bw.Write(ReadOnly);
            bw.Write(Hidden);

            if (AccessPermissions == null)
                bw.Write(0);
            else
            {
                bw.Write(AccessPermissions.Count);
                foreach (AccessPermissionsReportItemModel accessPermissions in AccessPermissions)
                    accessPermissions.SerializeOut(bw);
            }

            bw.Write(Contents);
            bw.WriteNullableByteArray(ContentsHash);
            bw.Write(Size);
        }


        /// <summary>
        /// Uses the same layout, so SerializeIn can read it back, but writes nulls for all eight
        /// timestamps and for both hashes and the baseline bytes, plus zero counts for both
        /// permission lists. Only the read-only and hidden flags, both sizes and the Contents flag
        /// are kept.
        /// </summary>
        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);

            bw.Write(VERSION_1);

            // The first null takes the BaselineAt slot that version 1 adds. The next three replace
            // BaselineCreated, BaselineModified and BaselineAccessed.
            bw.WriteNullableDateTime(null);
            bw.WriteNullableDateTime(null);
            bw.WriteNullableDateTime(null);
            bw.WriteNullableDateTime(null);
            bw.Write(BaselineReadOnly);
            bw.Write(BaselineHidden);

            // Count 0 makes SerializeIn skip the baseline permission list.
            bw.Write(0);

            bw.WriteNullableByteArray(null);
            bw.WriteNullableByteArray(null);
            bw.Write(BaselineSize);

            // These are the CurrentAt slot followed by Created, Modified and Accessed.
            bw.WriteNullableDateTime(null);
            bw.WriteNullableDateTime(null);
            bw.WriteNullableDateTime(null);
            bw.WriteNullableDateTime(null);
            bw.Write(ReadOnly);
            bw.Write(Hidden);

            bw.Write(0);

            bw.Write(Contents);
            bw.WriteNullableByteArray(null);
            bw.Write(Size);
        }

        #endregion


        #region Comparisons

        /// <summary>
        /// Nullable comparison counts null against a value as a change. For example,
        /// BaselineCreated null with Created set gives true once IsValid holds.
        /// </summary>
        public bool IsCreatedTriggered
        {
            get
            {
                if (IsValid)
                    return BaselineCreated != Created;
                else
                    return false;
            }
        }

        public bool IsModifiedTriggered
        {
            get
            {
                if (IsValid)
                    return BaselineModified != Modified;
                else
                    return false;
            }
        }

        public bool IsAccessedTriggered
        {
            get
            {
                if (IsValid)
                    return BaselineAccessed != Accessed;
                else
                    return false;
            }
        }

        public bool IsReadOnlyTriggered
        {
            get
            {
                if (IsValid)
                    return BaselineReadOnly != ReadOnly;
                else
                    return false;
            }
        }

        public bool IsHiddenTriggered
        {
            get
            {
                if (IsValid)
                    return BaselineHidden != Hidden;
                else
                    return false;
            }
        }

        public bool IsAccessPermissionsTriggered
        {
            get { return IsPermissionsTriggered; }
        }

        /// <summary>
        /// Only Contents == false fires; true or null do not.
        /// </summary>
        public bool IsContentsTriggered
        {
            get
            {
                if (IsValid)
                    return Contents == false;
                else
                    return false;
            }
        }

        /// <summary>
        /// Without a baseline hash this never fires, whatever ContentsHash holds.
        /// </summary>
        public bool IsContentsHashTriggered
        {
            get
            {
                if (IsValid)
                {
                    if (BaselineContentsHash == null)
                        return false;

                    return !BaselineContentsHash.IsEquivalent(ContentsHash);

                }

                return false;
            }
        }

        public bool IsSizeTriggered
        {
            get
            {
                if (IsValid)
                    return BaselineSize != Size;
                else
                    return false;
            }
        }

        #endregion

        #region Permissions Comparison

        /// <summary>
        /// Both lists are compared as rendered text, so entry order matters: the same entries in a
        /// different order count as a change. A null list and an empty list render the same way and
        /// do not trigger.
        /// </summary>
        public bool IsPermissionsTriggered
        {
            get
            {
                if (IsValid)
                    return BaseLinePermissionsAsciiTable() != CurrentPermissionsAsciiTable();
                else
                    return false;
            }
        }

        public string BaseLinePermissionsAsciiTable()
        {
            return PermissionsAsciiTable(BaselineAccessPermissions);
        }

        public string CurrentPermissionsAsciiTable()
        {
            return PermissionsAsciiTable(AccessPermissions);
        }

        /// <summary>
        /// Header and borders are turned off, so only the row content decides whether two tables
        /// are equal.
        /// </summary>
        private static string PermissionsAsciiTable(List<AccessPermissionsReportItemModel> accessPermissions)
        {
            AsciiTable asciiTable = new AsciiTable();
            asciiTable.AddColumn(Resources.USER, Alignment.LEFT);
            asciiTable.AddColumn(Resources.REPORT_ACCESS_PERMISSIONS_FLAGS, Alignment.LEFT);
            asciiTable.AddColumn(Resources.REPORT_ACCESS_PERMISSIONS_ACCESS, Alignment.LEFT);
            asciiTable.AddColumn(Resources.REPORT_ACCESS_PERMISSIONS_PERMISSIONS, Alignment.LEFT);

            asciiTable.ShowHeader = false;
            asciiTable.ShowBoarders = false;

            //Add the model data
            if (accessPermissions != null)
                foreach (AccessPermissionsReportItemModel item in accessPermissions)
                    asciiTable.AddRow(item.User, item.AceFlags, item.AceType, item.AccessMask);

            return asciiTable.Generate();
        }

        #endregion

    }
}
