/*
 * Network resource scope, type and usage values; type and usage are marked with [Flags].
 */
using System;

namespace ServerManager.Lib
{
  public enum WNetRscScope
  {
    Connected = 1,
    GlobalNet = 2,
    Remembered = 3,
    Recent = 4,
    Context = 5
  }

  [Flags]
  public enum WNetRscType
  {
    Any = 0,
    Disk = 1,
    Print = 2,
    Reserved = 8,
    /// <summary>
    /// -1 sets every bit, so when combined it overlaps every flag.
    /// </summary>
    Unknown = -1
  }

  [Flags]
  public enum WNetRscUsage
  {
    Any = 0,
    Connectable = 1,
    Container = 2,
    NoLocalDevice = 4,
    Sibling = 8,
    Attached = 16,
    /// <summary>
    /// 1 | 2 | 16 gives 19, and Reserved is the sign bit, int.MinValue.
    /// </summary>
    All = Connectable | Container | Attached,
    Reserved = int.MinValue
  }
}
