namespace ServerManager.Lib.RegistrationWS
{
	/// <summary>
	/// The older products whose signed licence files (license.xml) the suite still installs. Stored
	/// as one byte at the start of a serialized LegacyLicense.
	/// </summary>
	public enum ApplicationName : byte
	{
		ServerManager,
		DiskMonitor,
		InternetServerMonitor,
		CBLogManager,

		/// <summary>
		/// The names the service's licence import uses for the same two products.
		/// </summary>
		InternetMonitor = InternetServerMonitor,
		LogManager = CBLogManager
	}
}
