/*
 * Int constants chained by +1 from NONE 0 to SERVER_SQL 7, so inserting one shifts every value
 * after it.
 */
namespace ServerManager.Lib.DirectoryServices
{
  public static class Images
  {
    public const int NONE = 0;
    public const int DIRECTORY_SERVICE = NONE + 1;
    public const int FOLDER = DIRECTORY_SERVICE + 1;
    public const int DOMAIN = FOLDER + 1;
    public const int COMPUTER = DOMAIN + 1;
    public const int SERVER = COMPUTER + 1;
    public const int SERVER_DC = SERVER + 1;
    public const int SERVER_SQL = SERVER_DC + 1;
  }
}
