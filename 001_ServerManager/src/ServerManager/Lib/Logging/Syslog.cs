/*
 * Sends messages prefixed with a syslog priority as single UDP datagrams through a UdpClient from
 * CreateUdpSocket, which is already connected to its host and port. Send failures are logged, not
 * thrown.
 */
using System;
using System.Net.Sockets;
using System.Text;

using ServerManager.Lib.Net;
using System.Threading;

namespace ServerManager.Lib.Logging
{
	/// <summary>
	/// Sends messages to a remote syslog server over UDP.
	/// </summary>
	public class Syslog
	{
		public const int DEFAULT_PORT = 514;

		public static void Log(UdpClient udpClient, Facility fac,
			Priority pri, string msg)
		{
			// The PRI value is facility times eight plus priority: facility 1 with priority 3
			// gives (1 << 3) | 3 = 11, sent as '<11> msg'.
			int fci = ((byte)fac << 3) | (byte)pri;
			string syslogMsg = "<" + fci + "> " + msg;
			Syslog.Send(udpClient, syslogMsg);

			//Sleep to prevent dropped UDP packets.
			Thread.Sleep(30);
		}

		public static UdpClient CreateUdpSocket(string host, ushort port)
		{
			try
			{
				if (DnsHelper.IsHostNameOrIpLocal(host))
				{
					host = "127.0.0.1";
				}
				return new UdpClient(host, port);
			}

			catch (Exception error)
			{
				throw new Exception(String.Format(
					"Unable to start syslog client.  Host: {0}  Error: {1}",
					host, error.Message));
			}
		}

		private static void Send(UdpClient upd, string syslogMsg)
		{
			try
			{
				byte[] buf = System.Text.Encoding.UTF8.GetBytes(syslogMsg);
				// Datagrams are capped at 4096 bytes, so longer UTF-8 text is cut at that byte
				// count.
				int bytesToSend = Math.Min(buf.Length, 4096);
				upd.Send(buf, bytesToSend); //fire and forget
			}
			catch (Exception error)
			{
				Logger.Log(Priority.Error, "Unable to syslog message.  " + error.Message);
			}
		}
	}
}
