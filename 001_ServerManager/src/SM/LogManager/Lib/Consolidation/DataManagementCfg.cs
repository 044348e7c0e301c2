/*
 * Reads retention settings for consolidated log data: whether management is on, its schedule, how
 * old data is truncated, and how long the main data and the archived data are kept. Construction
 * checks the version, reads the fields in a fixed order and adjusts the archive period so that it
 * runs longer than the main period.
 */
#region Using directives

using System;
using System.IO;
using System.Net.Mail;

using SM.LogManager.Lib.Dat;
using SM.Cfg;
using SM.Schedule;
using SM.Dat;
using SM.IO;

using LogRepositoryRetentionPolicy = ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy;
#endregion

namespace SM.LogManager.Lib.Consolidation
{
    public class DataManagementCfg : BaseCfg
    {
        private const int DEFAULT_MAX_DAYS = 30;
        private const int DEFAULT_MAX_ARCHIVE_DAYS = 120;
        #region Class Members

       

        public const byte VERSION_1 = 1;
        public const byte VERSION_2 = 2;

        private bool enabled;
        private ScheduleCfg scheduleCfg;

        private LogRepositoryRetentionPolicy.TruncateOptions truncateOption;
        private ushort maxDays;

        private bool truncateArchiveEnabled;
        private ushort maxArchiveDays;
        #endregion

        #region Constructors
        public DataManagementCfg(BinaryReader br) : this(VERSION_1, br)
        {
        }

        public DataManagementCfg(byte version, BinaryReader br)
        {
            // Only versions 1 and 2 are accepted. Zero throws too.
            if ((version > VERSION_2) || (version == 0))
                throw new Exception("DataManagementCfg: Invalid version");

            
            enabled = br.ReadBoolean();
            // Version 2 stores the schedule's own version byte first. Version 1 has none, so
            // ScheduleCfg is built with its single-argument constructor.
            if (version >= VERSION_2)
            {
                scheduleCfg = new ScheduleCfg(br.ReadByte(), br);
            }
            else
            {
                scheduleCfg = new ScheduleCfg(br);    
            }
            
            // The raw byte is cast to the enum without any check, so a byte with no named member
            // is kept as a plain number.
            truncateOption = (LogRepositoryRetentionPolicy.TruncateOptions)br.ReadByte();
            maxDays = br.ReadUInt16();

            truncateArchiveEnabled = br.ReadBoolean();
            maxArchiveDays = br.ReadUInt16();

            // Keeps the archive period after the main period. For example, maxDays 30 and
            // maxArchiveDays 20 becomes 50, and equal values of 30 become 60. The sum is stored
            // back as a ushort. In C#'s default unchecked context, a total over 65535 wraps: 40000
            // + 40000 gives 14464.
            if (maxArchiveDays <= maxDays) maxArchiveDays += maxDays;
        }
        #endregion

        #region Public Methods
        public bool Enabled
        {
            get
            {
                return enabled;
            }
        }

        public ScheduleCfg ScheduleCfg
        {
            get
            {
                return scheduleCfg;
            }
        }

        public LogRepositoryRetentionPolicy.TruncateOptions TruncateOption
        {
            get
            {
                return truncateOption;
            }
        }

        public ushort MaxDays
        {
            get
            {
                return maxDays;
            }
        }

        public bool TruncateArchiveEnabled
        {
            get
            {
                return truncateArchiveEnabled;
            }
        }

        public ushort MaxArchiveDays
        {
            get
            {
                return maxArchiveDays;
            }
        }
        #endregion
    }
}
