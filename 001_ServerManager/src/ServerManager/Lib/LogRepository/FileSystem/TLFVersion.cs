/*
 * TLF format version in a byte; its only member, Version_1, is stored as 0.
 */
namespace ServerManager.Lib.LogRepository.FileSystem
{
    public enum TLFVersion : byte
    {
        Version_1 = 0
    }
}
