/*
 * Byte email body forms: HTML 0, Text 1, Attachment 2.
 */
using SM;

namespace ServerManager.Lib.Actions.Email
{
  public enum EmailTypes : byte
  {
    HTML,
    Text,
    Attachment
  }

}
