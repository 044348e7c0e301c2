/*
 * Byte column data kinds: Int 0, String 1, DateTime 2.
 */
using System;
using SM;

namespace ServerManager.Lib.Data
{
  public enum DataTableDataTypes : byte
  {
    Int,
    String,
    DateTime,
  }
}
