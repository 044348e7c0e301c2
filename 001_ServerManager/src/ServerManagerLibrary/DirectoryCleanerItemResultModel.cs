/*
 * Holds the outcome of one directory-cleaning item: five unsigned 64-bit counters on top of the
 * base result's mask, directory and state. The counters are the directory's size, its file and
 * subdirectory counts, and how many files and bytes were deleted. DisplayMessage turns these
 * counters into text through the per-field string properties, which all return null when
 * IsDataValid is false. The counters travel in a versioned binary block that follows the base
 * class's data. That block is written identically for live and history output, and SerializeIn
 * reads it back in the same order.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class DirectoryCleanerItemResultModel : BaseFileResultModel
    {
        /// <summary>
        /// Format version of this class's serialized block; SerializeOutCommon writes it and
        /// SerializeIn accepts no other value.
        /// </summary>
        const byte VERSION_0 = 0;
        public ulong DirectorySize;
        public ulong FileCount;
        public ulong DirectoryCount;
        public ulong NumberOfFilesDeleted;
        public ulong SizeOfFilesDeleted;

        public override ResultTypes ResultType
        {
            get { return ResultTypes.DirectoryCleanerItem; }
        }

        #region Constructors

        public DirectoryCleanerItemResultModel() : base()
        {
        }

        public DirectoryCleanerItemResultModel(String mask) : base(mask) { }
        public DirectoryCleanerItemResultModel(String mask, Exception ex) : base(mask, ex) { }
        public DirectoryCleanerItemResultModel(String mask, ResultState monitorState, String message) : base(mask, monitorState, message) { }

        public DirectoryCleanerItemResultModel(String mask, String directory) : base(mask, directory) { }
        public DirectoryCleanerItemResultModel(String mask, String directory, Exception ex) : base(mask, directory, ex) { }
        public DirectoryCleanerItemResultModel(String mask, String directory, ResultState monitorState, String message) : base(mask, directory, monitorState, message) { }

        public DirectoryCleanerItemResultModel(BinaryReader br) : base(br)
        {
        }

        public DirectoryCleanerItemResultModel(DirectoryCleanerItemResultModel model) : base(model)
        {
        }

        #endregion
        #region CreateCopy/Copy

        public override ResultModel CreateCopy()
        {
            return new DirectoryCleanerItemResultModel(this);
        }
        /// <summary>
        /// Copies base state first, then the five counters only when the source is a
        /// DirectoryCleanerItemResultModel; for any other BaseModel those counters keep their
        /// current values.
        /// </summary>
        public override void Copy(BaseModel model)
        {
            base.Copy(model);
            var cModel = model as DirectoryCleanerItemResultModel;
            if (cModel != null)
            {
                DirectorySize = cModel.DirectorySize;
                FileCount = cModel.FileCount;
                DirectoryCount = cModel.DirectoryCount;
                NumberOfFilesDeleted = cModel.NumberOfFilesDeleted;
                SizeOfFilesDeleted = cModel.SizeOfFilesDeleted;
            }
        }

        #endregion
        #region DisplayMessage

        public override String DisplayMessage
        {
            get
            {
                // An explicit Message takes priority over any counter summary.
                if (!String.IsNullOrEmpty(Message))
                    return Message;

                if (IsDataValid)
                {
                    // With zero deletions the single none-deleted resource text replaces the full
                    // table, so a scan of 40 files that removed nothing shows only that text.
                    if (NumberOfFilesDeleted == 0)
                        return Resources.FILES_DELETED_NONE;

                    // Labels map to formatted values in insertion order; sizes go through
                    // ToFileSystemString and counts through ToIntegerString via the properties
                    // below.
                    return new Dictionary<String, Object>
                    {
                        { Resources.FILES_DELETED, NumberOfFilesDeletedString },
                        { Resources.FILES_DELETED_SIZE, SizeOfFilesDeletedString },
                        { Resources.DIRECTORY_SIZE, DirectorySizeString },
                        { Resources.FILE_COUNT, FileCountString },
                        { Resources.DIRECTORY_COUNT, DirectoryCountString }
                    }.ToMultiLine();
                }

                // Invalid data with no Message falls back to the base class text.
                return base.DisplayMessage;
            }
        }
        public String NumberOfFilesDeletedString
        {
            get
            {
                if (!IsDataValid)
                    return null;

                return NumberOfFilesDeleted.ToString();
            }
        }
        public String SizeOfFilesDeletedString
        {
            get
            {
                if (!IsDataValid)
                    return null;

                return SizeOfFilesDeleted.ToFileSystemString();
            }
        }
        public String DirectorySizeString
        {
            get
            {
                if (!IsDataValid)
                    return null;

                return DirectorySize.ToFileSystemString();
            }
        }
        public String FileCountString
        {
            get
            {
                if (!IsDataValid)
                    return null;

                return FileCount.ToIntegerString();
            }

        }
        public String DirectoryCountString
        {
            get
            {
                if (!IsDataValid)
                    return null;

                return DirectoryCount.ToIntegerString();
            }
        }

        #endregion
        #region Serialization

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte is widened to int, and any value other than VERSION_0 throws
            // VersionException before the counters are read.
            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_0)
                throw new VersionException(this, version);

            // Read order must match SerializeOutCommon exactly: five 8-byte values, 40 bytes in
            // total after the version byte.
            DirectorySize = br.ReadUInt64();
            FileCount = br.ReadUInt64();
            DirectoryCount = br.ReadUInt64();
            NumberOfFilesDeleted = br.ReadUInt64();
            SizeOfFilesDeleted = br.ReadUInt64();
        }
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            SerializeOutCommon(bw);
        }

        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);

            SerializeOutCommon(bw);
        }

        /// <summary>
        /// Shared tail for both SerializeOut and SerializeOutToHistory, so live and history streams
        /// carry the same 41-byte block of 1 version byte plus five UInt64 values.
        /// </summary>
        void SerializeOutCommon(BinaryWriter bw)
        {
            bw.Write(VERSION_0);

            bw.Write(DirectorySize);
            bw.Write(FileCount);
            bw.Write(DirectoryCount);
            bw.Write(NumberOfFilesDeleted);
            bw.Write(SizeOfFilesDeleted);
        }

        #endregion
    }
}
