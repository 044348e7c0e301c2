/*
 * Expansion choices with explicit numbers: None 0, All 1, TopBranch 2.
 */
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
  public enum ExpandStyles
  {
    None = 0,
    All = 1,
    TopBranch = 2
  }
}
