/*
 * Base for filters that restrict by time. Assigning Time to one of the preset strings sets which
 * bounds apply (UseAfter, UseBefore), and UpdateTimes then computes After and Before from the
 * current clock. The dates are fixed at the moment Time is assigned, so UpdateTimes is protected
 * and lets subclasses recompute relative ranges later.
 */
using System;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Views
{
  public abstract class BaseFilter
  {
    private String dateTime;
    public Boolean UseAfter;
    public Boolean UseBefore;
    public DateTime After;
    public DateTime Before;

    public const string TIME_IGNORE = "Ignore time";
    public const string TIME_LAST_7DAYS = "Within the last week";
    public const string TIME_LAST_YEAR = "Within the last year";
    public const string TIME_CUSTOM = "Specify time";
    public const string TIME_TODAY = "Today";
    public const string TIME_YESTERDAY = "Yesterday";
    public const string TIME_THIS_WEEK = "This week";
    public const string TIME_LAST_WEEK = "Last week";
    public const string TIME_LAST_X_HOURS = "Last X hours";

    protected BaseFilter() { }

    public String Time
    {
      get
      {
        return dateTime;
      }
      set
      {
        // Null, empty and TIME_IGNORE all turn both bounds off. Any string not handled below
        // throws before dateTime changes.
        if ( String.IsNullOrEmpty(value) || value == TIME_IGNORE )
        {
          UseAfter = false;
          UseBefore = false;
        }
        else if ( value == TIME_TODAY )
        {
          UseAfter = true;
          UseBefore = false;
        }
        else if ( value == TIME_YESTERDAY )
        {
          UseAfter = true;
          UseBefore = true;
        }
        else if ( value == TIME_THIS_WEEK )
        {
          UseAfter = true;
          UseBefore = false;
        }
        else if ( value == TIME_LAST_WEEK )
        {
          UseAfter = true;
          UseBefore = true;
        }
        else if ( value == TIME_LAST_7DAYS )
        {
          UseAfter = true;
          UseBefore = false;
        }
        else if ( value == TIME_LAST_YEAR )
        {
          UseAfter = true;
          UseBefore = false;
        }
        else if ( value == TIME_CUSTOM ) { }
        else
          throw new Exception( "Invalid time format specified" );

        // Stored only after validation. TIME_CUSTOM reaches here with the flags and dates
        // unchanged, so callers set After, Before and the Use flags themselves.
        dateTime = value;
        UpdateTimes();
      }
    }

    protected void UpdateTimes()
    {
      DateTime now = DateTime.Now;
      // Truncating to midnight makes Yesterday span exactly one calendar day: After is the
      // previous midnight and Before is today's midnight.
      if ( dateTime == TIME_TODAY )
      {
        now = new DateTime( now.Year, now.Month, now.Day );
        After = now;
      }
      else if ( dateTime == TIME_YESTERDAY )
      {
        now = new DateTime( now.Year, now.Month, now.Day );
        After = now.AddDays( -1 );
        Before = now;
      }

      if ( dateTime == TIME_THIS_WEEK ) {
        now = new DateTime( now.Year, now.Month, now.Day );
        // DayOfWeek counts Sunday as 0, so weeks start on Sunday. On a Wednesday diff is 3, and
        // After becomes that Sunday's midnight.
        int diff = ( int )now.DayOfWeek;
        now = now.AddDays( -( diff ) );
        After = now;
      }
      else if ( dateTime == TIME_LAST_WEEK ) {
        now = new DateTime( now.Year, now.Month, now.Day );
        int diff = ( int )now.DayOfWeek;
        now = now.AddDays( -( diff ) );
        After = now.AddDays( -7 );
        Before = now;
      }
      
      else if ( dateTime == TIME_LAST_7DAYS ) {
        // Unlike the calendar ranges, the last-7-days and last-year cases keep the current time of
        // day.
        After = now.AddDays( -7 );
      }
      else if ( dateTime == TIME_LAST_YEAR ) {
        After = now.AddYears( -1 );
      }
    }



  } // End Class
} // End Namespace
