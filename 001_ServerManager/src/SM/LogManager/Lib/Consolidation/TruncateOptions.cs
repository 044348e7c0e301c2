namespace ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy
{
	/// <summary>
	/// What a retention policy does with log data older than its limit; stored as one byte.
	/// </summary>
	public enum TruncateOptions : byte
	{
		None = 0,
		Remove = 1,
		Archive = 2
	}
}
