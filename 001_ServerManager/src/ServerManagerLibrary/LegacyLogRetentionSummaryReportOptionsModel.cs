/*
 * Reads eight report option flags from a binary stream and exposes them read-only: four for the
 * log itself and four matching archive flags. They get their values only in SerializeIn, after the
 * base class has read its own part, and a version byte guards the layout.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class LegacyLogRetentionSummaryReportOptionsModel : BaseKeySummaryReportOptionsModel
    {
        private const byte VERSION_0 = 0;
        private bool dateRange;
        private bool numberOfDays;
        private bool numberOfEntries;
        private bool dailyAverage;
        private bool archiveDateRange;
        private bool archiveNumberOfDays;
        private bool archiveNumberOfEntries;
        private bool archiveDailyAverage;

        /// <summary>
        /// The template type and reader go to the base class; no flag is set in this constructor.
        /// </summary>
        public LegacyLogRetentionSummaryReportOptionsModel(TemplateTypes templateType, BinaryReader br) : base(templateType, br) { }

        public bool DateRange { get { return dateRange; } }
        public bool NumberOfDays { get { return numberOfDays; } }
        public bool NumberOfEntries { get { return numberOfEntries; } }
        public bool DailyAverage { get { return dailyAverage; } }
        public bool ArchiveDateRange { get { return archiveDateRange; } }
        public bool ArchiveNumberOfDays { get { return archiveNumberOfDays; } }
        public bool ArchiveNumberOfEntries { get { return archiveNumberOfEntries; } }
        public bool ArchiveDailyAverage { get { return archiveDailyAverage; } }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // After the base data comes one version byte, which must be 0; any other value throws
            // VersionException before a flag is touched.
            byte version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            dateRange = br.ReadBoolean();
            numberOfDays = br.ReadBoolean();
            numberOfEntries = br.ReadBoolean();
            dailyAverage = br.ReadBoolean();

            // The archive flags come after the four main ones, so changing either group's order
            // would mix up values read from existing data.
            archiveDateRange = br.ReadBoolean();
            archiveNumberOfDays = br.ReadBoolean();
            archiveNumberOfEntries = br.ReadBoolean();
            archiveDailyAverage = br.ReadBoolean();
        }

    }
}
