/*
 * A choice between QuotedPrintable 0 and Base64 1 encoding, and an internal contract for turning
 * an object into a data string.
 */
using System.Net.Sockets;
using ServerManager.Lib.Actions.Email;
using Ionic.Zip;

namespace ServerManager.Lib.Email
{
  public enum EncodingType
  {
    QuotedPrintable,
    Base64
  }

  internal interface IEMailStringable
  {
    // / <summary> Converts to datastring </summary>
    string ToDataString();
  }  
}
