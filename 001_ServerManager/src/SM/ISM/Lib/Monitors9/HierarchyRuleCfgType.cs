/*
 * Byte rule kinds numbered implicitly 0 to 3, from NORMAL to PARENT_PARENT_FAIL, so reordering the
 * members would change the stored numbers.
 */
namespace SM.ISM.Lib.Monitors9
{
  public enum HierarchyRuleCfgType : byte
  {
    NORMAL,
    FAIL,
    PARENT_FAIL,
    PARENT_PARENT_FAIL
  }
}
