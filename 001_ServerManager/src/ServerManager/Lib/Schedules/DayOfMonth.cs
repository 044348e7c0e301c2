/*
 * Converts between day-of-month labels and numbers: the labels 1st to 28th map to 1 to 28, and
 * "Last" maps to 0 in both directions.
 */
using System;

namespace ServerManager.Lib.Schedules
{
  public class DayOfMonth
  {
    public static string[] Values = { "1st", "2nd", "3rd", "4th", "5th", "6th", "7th", "8th", "9th", "10th", "11th", "12th", "13th", "14th", "15th", "16th", "17th", "18th", "19th", "20th", "21st", "22nd", "23rd", "24th", "25th", "26th", "27th", "28th", "Last" };

    public static int StringToInt(string dayOfMonth)
    {
      // "Last" is checked before the loop, so it yields 0 rather than its position 29 in Values.
      if (dayOfMonth == "Last")
      {
        return 0;
      }

      for (int i = 0; i < Values.Length; ++i)
      {
        if (Values[i] == dayOfMonth)
        {
          return (i + 1);
        }
      }

      throw new Exception("Invalid day of month");
    }

    public static string IntToString(int dayOfMonth)
    {
      // 0 is the code for "Last", the final entry of Values.
      if (dayOfMonth == 0)
      {
        return Values[Values.Length - 1];
      }
      else
      {
        return Values[dayOfMonth - 1];
      }
    }
  }
}
