/*
 * Byte criteria node kinds, GROUP or CRITERIA, and byte value types from Boolean 0 to String 3.
 */
using System;

namespace ServerManager.Lib.Filters.Complex
{
  public enum CriteriaTypes : byte
  {
    GROUP,
    CRITERIA
  }

  public enum DataTypes : byte
  {
    Boolean,
    DateTime,
    Integer,
    String
  }
}
