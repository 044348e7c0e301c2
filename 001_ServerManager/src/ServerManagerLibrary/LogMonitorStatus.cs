/*
 * Holds one log monitor result: start time, trigger level, message, and optionally the log name
 * and metadata. Each longer constructor chains to the shorter one, and the fullest one also
 * appends the metadata, rendered by ToLine, to the message.
 */
using System;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
  public class LogMonitorStatus
  {
    public DateTime StartTime;

    public TriggerLevelTypes State;

    public string Message;

    public string Log;

    public Dictionary<string, object> MetaData;

    public LogMonitorStatus()
    { }

    public LogMonitorStatus(DateTime startTime, TriggerLevelTypes state, string message)
    {
      this.StartTime = startTime;
      this.Message = message;
      this.State = state;
    }

    public LogMonitorStatus(string log, DateTime startTime, TriggerLevelTypes state, string message)
      : this(startTime, state, message)
    {
      this.Log = log;
    }

    public LogMonitorStatus(string log, DateTime startTime, TriggerLevelTypes state, string message, Dictionary<string, object> kvps)
      : this(log, startTime, state, message)
    {
      this.MetaData = kvps;

      if (kvps != null && kvps.Count > 0)
      {
        // Null or empty metadata leaves the message unchanged; otherwise the message becomes the
        // text, a space, then the metadata line.
        this.Message = this.Message + " " + kvps.ToLine();
      }

    }
  }
}
