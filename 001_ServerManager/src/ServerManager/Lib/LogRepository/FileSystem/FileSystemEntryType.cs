/*
 * Entry kinds as distinct bits, 0x01 through 0x10, so values can be ORed together.
 */
namespace ServerManager.Lib.LogRepository.FileSystem
{
    public enum FileSystemEntryType
    {
        Information = 0x0001,
        Warning     = 0x0002,
        Error       = 0x0004,
        FailureAudit= 0x0008,
        SuccessAudit= 0x0010
    }
}
