using SM;
using System.Windows.Forms;
using XmlAST;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Formatting
{
  /// <summary>
  /// Horizontal alignment for formatted output.
  /// </summary>
  public enum Alignment
  {
    LEFT,
    RIGHT
  }
}
