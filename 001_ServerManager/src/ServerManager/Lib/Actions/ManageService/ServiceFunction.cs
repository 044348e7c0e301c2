/*
 * The same three operations and numbers as the process operations, here for services.
 */
using System;
using System.Windows.Forms;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Actions.ManageService
{
  [Serializable]
  public enum ServiceFunction
  {
    Start,
    Stop,
    Restart
  }
}
