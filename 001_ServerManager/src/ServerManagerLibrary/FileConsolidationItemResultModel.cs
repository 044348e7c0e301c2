/*
 * Holds the counts and total sizes of files copied, source files deleted and target files deleted
 * for one item of a file consolidation, plus an optional output path. It copies those fields from
 * another instance, builds a multi-line display text, and reads and writes them as a versioned
 * binary record that follows the base class's data. Reading accepts record versions 0 to 2 and
 * skips or leaves unset the fields a version lacks. Writing always produces version 2, and the
 * history form writes null where the output path would go.
 */
namespace ServerManagerLibrary
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Results from a single item in out File Handling Filter
    /// </summary>
    public class FileConsolidationItemResultModel : BaseFileResultModel
    {
        #region Constants

        /// <summary>
        /// Version 0 - Original - FileHandlingFilter5
        /// Version 1 - Added NumberOfTargetFilesDeleted, SizeOfTargetFilesDeleted - FileHandlingFilter6 (4th Release)
        /// Version 2 - Added OutputFileNameOrPath - FileHandlingFilter9 (5th Release)
        /// </summary>
        private const byte VERSION_0 = 0;
        /// <summary>
        /// Each later version appends fields to the end of the record, and SerializeIn compares the
        /// version byte against these to decide which trailing fields are present.
        /// </summary>
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

        #endregion

        #region Fields

        /// <summary>
        /// Number of files copied
        /// </summary>
        public ulong NumberOfFilesCopied;

        /// <summary>
        /// Total size of the files copied
        /// </summary>
        public ulong SizeOfFilesCopied;

        /// <summary>
        /// Number of source files deleted
        /// </summary>
        public ulong NumberOfSourceFilesDeleted;

        /// <summary>
        /// Total size of the source files deleted
        /// </summary>
        public ulong SizeOfSourceFilesDeleted;

        /// <summary>
        /// Number of target files deleted
        /// </summary>
        public ulong NumberOfTargetFilesDeleted;

        /// <summary>
        /// Total size of the target files deleted
        /// </summary>
        public ulong SizeOfTargetFilesDeleted;

        /// <summary>
        /// On the outputfilecopy command, this is the output path combined with the file name copied
        /// </summary>
        public string OutputFileNameOrPath;

        #endregion

        #region Properties

        /// <see cref="ResultModel.ResultType"/>
        public override ResultTypes ResultType
        {
            get { return ResultTypes.FileConsolidationItem; }
        }

        #endregion

        #region Constructors

        /// <summary />
        public FileConsolidationItemResultModel() { }


        /// <summary />
        public FileConsolidationItemResultModel(string mask)
            : base(mask) { }

        /// <summary />
        public FileConsolidationItemResultModel(string mask, Exception ex)
            : base(mask, ex) { }

        /// <summary />
        public FileConsolidationItemResultModel(string mask, ResultState monitorState, string message)
            : base(mask, monitorState, message) { }


        /// <summary />
        public FileConsolidationItemResultModel(string mask, string directory)
            : base(mask, directory) { }

        /// <summary />
        public FileConsolidationItemResultModel(string mask, string directory, Exception ex)
            : base(mask, directory, ex) { }

        /// <summary />
        public FileConsolidationItemResultModel(string mask, string directory, ResultState monitorState, string message)
            : base(mask, directory, monitorState, message) { }


        /// <summary />
        public FileConsolidationItemResultModel(BinaryReader br)
            : base(br) { }

        /// <summary />
        public FileConsolidationItemResultModel(FileConsolidationItemResultModel model)
            : base(model) { }

        #endregion

        #region Copy

        /// <summary>
        /// <see cref="ResultModel.CreateCopy"/>
        /// </summary>
        public override ResultModel CreateCopy()
        {
            // Goes through the copy constructor so the new object is of this derived type rather
            // than a base type.
            return new FileConsolidationItemResultModel(this);
        }

        /// <summary>
        /// <see cref="ResultModel.Copy(BaseModel)"/>
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            // Base fields are copied first; the fields below are copied only when the source is
            // also this type, so copying from another result type leaves the counters and path
            // unchanged.
            base.Copy(baseModel);

            FileConsolidationItemResultModel m = baseModel as FileConsolidationItemResultModel;
            if (m != null)
            {
                this.NumberOfFilesCopied = m.NumberOfFilesCopied;
                this.SizeOfFilesCopied = m.SizeOfFilesCopied;
                this.NumberOfSourceFilesDeleted = m.NumberOfSourceFilesDeleted;
                this.SizeOfSourceFilesDeleted = m.SizeOfSourceFilesDeleted;
                this.NumberOfTargetFilesDeleted = m.NumberOfTargetFilesDeleted;
                this.SizeOfTargetFilesDeleted = m.SizeOfTargetFilesDeleted;
                this.OutputFileNameOrPath = m.OutputFileNameOrPath;
            }
        }

        #endregion

        #region Display

        /// <summary>
        /// <see cref="ResultModel.DisplayMessage"/>
        /// </summary>
        public override String DisplayMessage
        {
            get
            {
                // A non-empty Message wins over everything else, even when the data is invalid.
                if (!String.IsNullOrEmpty(Message))
                    return Message;

                // Invalid data never shows the counters; the base class's text is used instead.
                if (!IsDataValid)
                    return base.DisplayMessage;

                // The counters are unsigned, so this holds only when all three counts are exactly
                // zero; sizes are not checked, so zero counts with a nonzero size still report no
                // results.
                if (NumberOfFilesCopied <= 0 && NumberOfSourceFilesDeleted <= 0 && NumberOfTargetFilesDeleted <= 0)
                    return Resources.ERROR_NO_RESULTS;

                // The keys are resource strings and must all differ, since a duplicate key in a
                // dictionary initializer throws. OutputFileNameOrPath is not set when a version 0
                // or 1 record is read.
                return new Dictionary<string, object>()
                    {
                        { Resources.FILES_COPIED, this.NumberOfFilesCopiedString },
                        { Resources.FILES_COPIED_SIZE, this.SizeOfFilesCopiedString },
                        { Resources.FILES_DELETED_SOURCE, this.NumberOfSourceFilesDeletedString },
                        { Resources.FILES_DELETED_SOURCE_SIZE, this.SizeOfSourceFilesDeletedString },
                        { Resources.FILES_DELETED_TARGET, this.NumberOfTargetFilesDeletedString },
                        { Resources.FILES_DELETED_TARGET_SIZE, this.SizeOfTargetFilesDeletedString },
                        { Resources.OUTPUT_PATH, this.OutputFileNameOrPath }
                    }.ToMultiLine();
            }
        }

        /// <summary />
        public String NumberOfFilesCopiedString { get { return IsDataValid ? NumberOfFilesCopied.ToIntegerString() : null; } }

        /// <summary />
        public String SizeOfFilesCopiedString { get { return IsDataValid ? SizeOfFilesCopied.ToFileSystemString() : null; } }

        /// <summary />
        public String NumberOfSourceFilesDeletedString { get { return IsDataValid ? NumberOfSourceFilesDeleted.ToIntegerString() : null; } }

        /// <summary />
        public String SizeOfSourceFilesDeletedString { get { return IsDataValid ? SizeOfSourceFilesDeleted.ToFileSystemString() : null; } }

        /// <summary />
        public String NumberOfTargetFilesDeletedString { get { return IsDataValid ? NumberOfTargetFilesDeleted.ToIntegerString() : null; } }

        /// <summary />
        public String SizeOfTargetFilesDeletedString { get { return IsDataValid ? SizeOfTargetFilesDeleted.ToFileSystemString() : null; } }

        #endregion

        #region Serialize

        /// <see cref="ResultModel.SerializeIn(BinaryReader)"/>
        public override void SerializeIn(BinaryReader br)
        {
            // The stream holds the base data first, then this class's version byte and fields, in
            // the order SerializeOutCommon writes them.
            base.SerializeIn(br);

            // Version
            int version = br.ReadByte();
            // Only 0, 1 and 2 are accepted; a byte of 3 or more throws VersionException before any
            // field is read.
            if (version < VERSION_0 || version > VERSION_2)
                throw new VersionException(this, version);

            // These four fields are present in every version.
            NumberOfFilesCopied = br.ReadUInt64();
            SizeOfFilesCopied = br.ReadUInt64();
            NumberOfSourceFilesDeleted = br.ReadUInt64();
            SizeOfSourceFilesDeleted = br.ReadUInt64();

            // Version 0 stored one more count after the source sizes, so it is read and discarded
            // to keep the reader aligned with whatever follows in the stream.
            if (version == VERSION_0)
                br.ReadUInt64(); // NumberFilesFailed

            // The target-deleted fields exist from version 1 on; for a version 0 record they keep
            // whatever values the object already had.
            if (version > VERSION_0)
            {
                NumberOfTargetFilesDeleted = br.ReadUInt64();
                SizeOfTargetFilesDeleted = br.ReadUInt64();
            }

            // Only version 2 carries the output path.
            if (version > VERSION_1)
                OutputFileNameOrPath = br.ReadString();
        }

        /// <summary>
        /// <see cref="ResultModel.SerializeOut(BinaryWriter)"/>
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            // Produces base data, the version 2 tag and counters, then the output path, which is
            // exactly the layout SerializeIn reads back for version 2.
            base.SerializeOut(bw);
            SerializeOutCommon(bw);
            bw.WriteString(OutputFileNameOrPath);
        }

        /// <summary>
        /// <see cref="ResultModel.SerializeOutToHistory(BinaryWriter)"/>
        /// </summary>
        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            // History keeps the same version 2 layout but writes null instead of the output path,
            // so a reader still finds a string at the end of the record.
            base.SerializeOutToHistory(bw);
            SerializeOutCommon(bw);
            bw.WriteString(null);
        }

        /// <summary />
        private void SerializeOutCommon(BinaryWriter bw)
        {
            // The record is always tagged version 2, so both callers must append the string field
            // after this call, or a reader would misread the following data.
            bw.Write(VERSION_2);

            // The order must match SerializeIn: copied count and size, source-deleted count and
            // size, then target-deleted count and size.
            bw.Write(NumberOfFilesCopied);
            bw.Write(SizeOfFilesCopied);
            bw.Write(NumberOfSourceFilesDeleted);
            bw.Write(SizeOfSourceFilesDeleted);
            bw.Write(NumberOfTargetFilesDeleted);
            bw.Write(SizeOfTargetFilesDeleted);
        }

        #endregion
    }
}
