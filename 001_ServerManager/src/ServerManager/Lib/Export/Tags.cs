/*
 * Section kinds and their tag strings: the ITEM and ENTRY strings match their member names, HOST,
 * LOG and USER map by name to the GROUP_BY_ strings, and ROOT has no string.
 */
namespace ServerManager.Lib.Export
{
  public enum SectionTagType
  {
    ROOT,

    ITEM,
    ENTRY_ODD,
    ENTRY_EVEN,

    HOST,
    LOG,
    USER
  }

  public static class SectionTags
  {
    public const string SECTION_ITEM = @"ITEM";
    public const string SECTION_ENTRY_ODD = @"ENTRY_ODD";
    public const string SECTION_ENTRY_EVEN = @"ENTRY_EVEN";

    public const string SECTION_GROUP_BY_HOST = @"GROUP_BY_HOST";
    public const string SECTION_GROUP_BY_LOG = @"GROUP_BY_LOG";
    public const string SECTION_GROUP_BY_USER = @"GROUP_BY_USER";
  }
}
