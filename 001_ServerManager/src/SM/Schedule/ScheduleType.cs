namespace SM.Schedule
{
  /// <summary>
  /// How often a schedule repeats. The numbers are those of FrequencyTypes, which the new
  /// schedules take from them by value.
  /// </summary>
  public enum ScheduleType : int
  {
    immediately = 0,
    seconds = 1,
    minutes = 2,
    hourly = 3,
    daily = 4,
    weekly = 5,
    monthly = 6
  }
}
