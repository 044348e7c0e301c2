/*
 * Serializable process operations, numbered implicitly: Start 0, Stop 1, Restart 2.
 */
using System;
using System.Windows.Forms;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Actions.ManageProcess
{
  [Serializable]
  public enum ProcessFunction
  {
    Start,
    Stop,
    Restart
  }
}
