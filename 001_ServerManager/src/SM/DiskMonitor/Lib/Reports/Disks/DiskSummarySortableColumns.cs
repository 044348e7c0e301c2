namespace ServerManager.Lib.Templates.DiskMonitors.DiskSpace
{
	/// <summary>
	/// The column a disk summary is sorted by, stored as one byte.
	/// </summary>
	public enum DiskSummarySortableColumns : byte
	{
		Path = 0,
		Capacity = 1,
		Free = 2,
		PercentFree = 3,
		Used = 4,
		PercentUsed = 5
	}
}
