/*
 * Known file formats; UNKNOWN is 0, so it is the default value.
 */
namespace ServerManager.Lib.IO
{
    public enum FileTypes
    {
        UNKNOWN,
        CSV,
        HTML,
        TXT,
        XML,
        ELF,
        SLF,
        PDF
    }
}
