using System;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Ipc.Client
{
	/// <summary>
	/// Thrown when a command's reply has not come within the command's timeout. The command is
	/// kept, so that the caller can ask to wait longer for it (IpcClient.ContiueWaiting).
	/// </summary>
	public class SMTimeoutException : TimeoutException
	{
		public readonly Command Command;

		public SMTimeoutException(Command command)
			: base(string.Format("Timeout expired.  No reply to the request within {0} seconds.", command.Timeout / 1000))
		{
			this.Command = command;
		}
	}
}
