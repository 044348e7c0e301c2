/*
 * Byte version tags for several log file formats, plus entry-type values; in every version enum
 * Version_1 is 0.
 */
namespace ServerManagerLibrary.LogRepository.FileSystem
{
    public enum ELFVersion : byte
    {
        /// <summary>
        /// Version_1 through Version_6 take 0–5, and Version_7 is pinned at 7, leaving 6 unused.
        /// </summary>
        Version_1,
        Version_2,
        Version_3,
        Version_4,
        Version_5,
        Version_6,
        Version_7 = 7,
    }

    public enum FileSystemEntryType
    {
        Information = 1,
        Warning = 2,
        Error = 4,
        FailureAudit = 8,
        SuccessAudit = 0x10
    }

    public enum GLFVersion : byte
    {
        Version_1,
        Version_7 = 7,
    }

    public enum SLFVersion : byte
    {
        Version_1,
        Version_7 = 7,
    }

    public enum SNMPTrapFVersion : byte
    {
        Version_1,
    }

    public enum TLFVersion : byte
    {
        Version_1,
        Version_7 = 7
    }
}
