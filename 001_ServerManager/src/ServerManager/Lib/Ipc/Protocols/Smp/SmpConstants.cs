namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// The SMP packet's first byte, the replies every command can get, and the versions of the
	/// records the service sends that the client can read (0 is no valid version).
	/// </summary>
	public static class SmpConstants
	{
		public const byte None = 0;
		public const byte Version = 1;
		public const byte INITIAL_BYTE = Version;

		public const ushort COMMAND_OK = 0x0001;
		public const ushort COMMAND_OK_WITH_DATA = 0x0002;
		public const ushort COMMAND_ERROR = 0x0003;
		public const ushort CANCEL = 0x0004;
		public const ushort QUIT = 0x0005;

		public const byte BaseDesktopActionDataVersion = 1;
		public const byte AccountLockoutEntryVersion = 1;
		public const byte AccountManagementEntryVersion = 1;
		public const byte SecurityGroupManagementEntryVersion = 1;
		public const byte NewAccountEntryVersion = 1;
		public const byte LogonSessionEntryVersion = 1;
		public const byte ObjectAccessEntryVersion = 1;
	}
}
