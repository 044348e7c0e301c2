
/*
 * Text alignment: LEFT 0 or RIGHT 1.
 */
namespace ServerManager.Lib.Formatting
{
  public enum Alignment
  {
    LEFT,
    RIGHT
  }
}
