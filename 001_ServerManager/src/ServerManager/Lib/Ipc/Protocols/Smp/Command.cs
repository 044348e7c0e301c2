using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// A request the client sends to the service. SerializeOut gives the SMP packet: the header
	/// (version, command, command id) and what WriteBody adds. The client waits on the command
	/// until the reply for its id marks it complete.
	/// </summary>
	public class Command
	{
		/// <summary>
		/// How long the client waits for a reply, in milliseconds.
		/// </summary>
		public const int DEFAULT_TIMEOUT = 5 * 60 * 1000;

		readonly ushort command;
		readonly ushort commandId;
		List<FunctionLogMessage> messages = new List<FunctionLogMessage>();

		public bool IsComplete;
		public bool IsContinuation;
		public Exception Exception;
		protected int timeout = DEFAULT_TIMEOUT;
		public IFunctionObserver FunctionObserver;

		public Command(ushort command) : this(command, Ipc.CommandId.NextId)
		{
		}

		/// <summary>
		/// A command sent under a given id, e.g. a cancel that names the command it cancels.
		/// </summary>
		public Command(ushort command, ushort commandId)
		{
			this.command = command;
			this.commandId = commandId;
		}

		public ushort Cmd
		{
			get { return command; }
		}

		public int Timeout
		{
			get { return timeout; }
			set { timeout = value; }
		}

		public ushort CommandId
		{
			get { return commandId; }
		}

		public MemoryStream SerializeOut()
		{
			MemoryStream ms = new MemoryStream();
			BaseSmp.WriteHeader(ms, command, commandId);
			BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
			WriteBody(bw);
			bw.Flush();
			return ms;
		}

		/// <summary>
		/// Writes the command's data after the header; a plain command has none.
		/// </summary>
		protected virtual void WriteBody(BinaryWriter bw)
		{
		}

		public void AddMessage(FunctionLogMessage msg)
		{
			lock (messages)
			{
				messages.Add(msg);
			}
		}

		/// <summary>
		/// Takes the log messages received for this command so far.
		/// </summary>
		public FunctionLogMessage[] DeQueueMessages()
		{
			lock (messages)
			{
				if (messages.Count == 0)
				{
					return null;
				}

				FunctionLogMessage[] result = messages.ToArray();
				messages.Clear();
				return result;
			}
		}
	}
}
