/*
 * Reads a set of yes/no choices for a log consolidation summary report from a binary stream, after
 * the base key summary options, and exposes them through read-only properties.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class LegacyLogConsolidationSummaryReportOptionsModel : BaseKeySummaryReportOptionsModel
    {
        /**************************************************************/
        #region Private Members
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;

        /// <summary>
        /// These flags are set only by SerializeIn, and the properties have no setters, so the
        /// values stay as they were read.
        /// </summary>
        private bool dateRange;
        private bool numberOfDays;
        private bool numberOfEntries;
        private bool dailyAverage;
        private bool countYesterday;
        #endregion

        /**************************************************************/
        #region Constructors
        public LegacyLogConsolidationSummaryReportOptionsModel(TemplateTypes templateType, BinaryReader br)
            : base(templateType, br) { }
        #endregion

        /**************************************************************/
        #region Public Properties
        public bool DateRange => dateRange;

        public bool NumberOfDays => numberOfDays;

        public bool NumberOfEntries => numberOfEntries;

        public bool DailyAverage => dailyAverage;

        public bool CountYesterday => countYesterday;
        #endregion

        /**************************************************************/
        #region ISerialization Methods
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte follows the base data; only 0 and 1 are accepted, and any other
            // value throws VersionException.
            byte version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_1)
                throw new VersionException(this, version);

            dateRange = br.ReadBoolean();
            numberOfDays = br.ReadBoolean();
            numberOfEntries = br.ReadBoolean();
            dailyAverage = br.ReadBoolean();

            // Version 0 streams end after four flags, so CountYesterday keeps its default of
            // false; version 1 streams add one more boolean.
            if (version > VERSION_0)
                countYesterday = br.ReadBoolean();
        }
        #endregion
    }
}
