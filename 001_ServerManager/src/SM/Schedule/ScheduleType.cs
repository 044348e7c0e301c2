namespace SM.Schedule
{
  /// <summary>
  /// How often a schedule repeats.
  /// </summary>
  public enum ScheduleType : int
  {
    seconds = 0,
    minutes = 1,
    hourly = 2,
    daily = 3,
    weekly = 4,
    monthly = 5
  }
}
