/*
 * Int codes ISM 0, DM 1 and LM 2, with Unknown set apart at 255.
 */
namespace SM.IO
{
  public enum LegacyApplication
  {
    ISM = 0,
    DM = 1,
    LM = 2,
    Unknown = 255
  }
}
