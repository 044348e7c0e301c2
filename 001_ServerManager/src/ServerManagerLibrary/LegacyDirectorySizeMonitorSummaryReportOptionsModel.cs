/*
 * Holds a legacy set of summary report column choices for the directory size monitor: the
 * directory size, file count, directory count and gauge flags. These come after the base path
 * options in the stream. The flags are read-only once loaded.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class LegacyDirectorySizeMonitorSummaryReportOptionsModel : BasePathSummaryReportOptionsModel
    {
        private const byte VERSION_0 = 0;

        #region Fields

        private bool directorySize;
        private bool fileCount;
        private bool directoryCount;
        private bool gauge;

        #endregion

        #region Constructor / Serialization

        /// <summary>
        /// The version argument is not read by this constructor. SerializeInLegacy reads from the
        /// stream first, and SetDefaultValues then sets all four flags to true.
        /// </summary>
        public LegacyDirectorySizeMonitorSummaryReportOptionsModel(int version, TemplateTypes templateType, BinaryReader br) : base(templateType)
        {
            SerializeInLegacy(br);
            SetDefaultValues();
        }

        /// <summary>
        /// Loads through the base stream constructor, which covers the versioned SerializeIn path.
        /// </summary>
        public LegacyDirectorySizeMonitorSummaryReportOptionsModel(TemplateTypes templateType, BinaryReader br) : base(templateType, br)
        {
        }

        private void SetDefaultValues()
        {
            directorySize = true;
            fileCount = true;
            directoryCount = true;
            gauge = true;
        }

        #endregion

        #region Public Properties

        public bool DirectorySize => directorySize;
        public bool FileCount => fileCount;
        public bool DirectoryCount => directoryCount;
        public bool Gauge => gauge;

        #endregion

        #region IBaseModel

        /// <summary>
        /// Base options are read first. Version 0 then holds the four flags in the order size, file
        /// count, directory count, gauge.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            int version = br.ReadByte();
            switch (version)
            {
                case VERSION_0:
                    {
                        directorySize = br.ReadBoolean();
                        fileCount = br.ReadBoolean();
                        directoryCount = br.ReadBoolean();
                        gauge = br.ReadBoolean();
                    }
                    break;
                default:
                    throw new VersionException(this, version);
            }
        }

        #endregion
    }
}
