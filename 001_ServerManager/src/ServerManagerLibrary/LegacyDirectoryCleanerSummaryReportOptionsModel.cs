/*
 * Five flags choosing which directory cleaner columns a summary report shows, with read-only
 * getters. One constructor runs SerializeInLegacy and then turns all five flags on. The other
 * hands the reader to the base. SerializeIn reads the base data, a version byte that must be 0,
 * then the five booleans in a fixed order.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class LegacyDirectoryCleanerSummaryReportOptionsModel : BasePathSummaryReportOptionsModel
    {
        private const Byte VERSION_0 = 0;
        
        private Boolean numberOfFilesDeleted;
        private Boolean sizeOfFilesDeleted;
        private Boolean directorySize;
        private Boolean fileCount;
        private Boolean directoryCount;

        public LegacyDirectoryCleanerSummaryReportOptionsModel(
            Int32 version,
            TemplateTypes templateType,
            BinaryReader br)
            :base(templateType)
        {
            // SetDefaultValues runs after the legacy read, so all five flags end up true whatever
            // that read produced.
            this.SerializeInLegacy(br);
            this.SetDefaultValues();
        }

        public LegacyDirectoryCleanerSummaryReportOptionsModel(
            TemplateTypes templateType,
            BinaryReader br)
            :base(templateType, br)
        {
        }

        private void SetDefaultValues()
        {
            this.numberOfFilesDeleted =
                this.sizeOfFilesDeleted =
                this.directorySize =
                this.fileCount =
                this.directoryCount = true;
        }

        public Boolean NumberOfFilesDeleted { get { return this.numberOfFilesDeleted; } }
        public Boolean SizeOfFilesDeleted { get { return this.sizeOfFilesDeleted; } }
        public Boolean DirectorySize { get { return this.directorySize; } }
        public Boolean FileCount { get { return this.fileCount; } }
        public Boolean DirectoryCount { get { return this.directoryCount; } }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            Byte version = br.ReadByte();
            // Any version but 0 throws VersionException.
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // The five flags are read in a fixed order: files deleted, size deleted, directory
            // size, file count, directory count.
            this.numberOfFilesDeleted = br.ReadBoolean();
            this.sizeOfFilesDeleted = br.ReadBoolean();
            this.directorySize = br.ReadBoolean();
            this.fileCount = br.ReadBoolean();
            this.directoryCount = br.ReadBoolean();
        }

    }
}
