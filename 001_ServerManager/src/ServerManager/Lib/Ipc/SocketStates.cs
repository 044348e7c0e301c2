namespace ServerManager.Lib.Ipc
{
	/// <summary>
	/// The state of a session's socket. A session is open (connected) from the moment it is
	/// created until CloseSocket runs.
	/// </summary>
	public enum SocketStates
	{
		Closed = 0,
		Open = 1,
		Connected = Open,
	}
}
