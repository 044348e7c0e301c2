/*
 * Wraps an AutoAdvanceOptions value so a list control can show it as text. Any value other than
 * Advance or DoNotAdvance reads "Ask before advancing".
 */
using System;

namespace ServerManager.Lib.Views
{
  public class AutoAdvaceOptionItem
  {
    public AutoAdvanceOptions AutoAdvanceOption;

    public AutoAdvaceOptionItem( AutoAdvanceOptions autoAdvanceOption )
    {
      AutoAdvanceOption = autoAdvanceOption;
    }

    public override String ToString()
    {
      switch ( AutoAdvanceOption ) 
      {
        case AutoAdvanceOptions.Advance: {
            return "Advance";
          }
        case AutoAdvanceOptions.DoNotAdvance: {
            return "Do not advance";
          }
        default: {
            return "Ask before advancing";
          }
      }
    }
  }
}
