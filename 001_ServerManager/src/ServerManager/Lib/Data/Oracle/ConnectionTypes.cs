
/*
 * Int Oracle connection styles: EZCONNECT 0 or TNS 1.
 */
namespace ServerManager.Lib.Data.Oracle
{
  public enum ConnectionTypes
  {
    EZCONNECT = 0,
    TNS = 1
  }
}
