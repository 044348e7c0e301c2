using System;

namespace SM.Schedule
{
	/// <summary>
	/// Days of the week as one bit each, Sunday at bit 0 through Saturday at bit 6.
	/// </summary>
	[Flags]
	public enum CBDayOfWeek : byte
	{
		None = 0,
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64
	}
}
