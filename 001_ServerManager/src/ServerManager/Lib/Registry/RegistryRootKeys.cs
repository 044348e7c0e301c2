namespace ServerManager.Lib.Registry
{
	/// <summary>
	/// The registry roots, by the hDefKey value StdRegProv takes for each. The member names are the
	/// root names of the key paths RegistryHelper.Parse reads ("HKEY_LOCAL_MACHINE\...").
	/// </summary>
	public enum RegistryRootKeys : uint
	{
		HKEY_CLASSES_ROOT = 0x80000000,
		HKEY_CURRENT_USER = 0x80000001,
		HKEY_LOCAL_MACHINE = 0x80000002,
		HKEY_USERS = 0x80000003,
		HKEY_CURRENT_CONFIG = 0x80000005
	}
}
