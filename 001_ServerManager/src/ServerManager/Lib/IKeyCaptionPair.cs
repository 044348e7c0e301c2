/*
 * Read-only pair of a key string and a caption string.
 */
namespace ServerManager.Lib
{
  public interface IKeyCaptionPair
  {
    string Key { get; }
    string Caption { get; }
  }
}
