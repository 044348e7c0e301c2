/*
 * ELF format versions in a byte, each stored as one less than its number: Version_6 is 5.
 */
namespace ServerManager.Lib.LogRepository.FileSystem
{
    public enum ELFVersion : byte
    {
        Version_1 = 0,
        Version_2 = 1,
        Version_3 = 2,
        Version_4 = 3,
        Version_5 = 4,
        Version_6 = 5,
    }
}
