using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.IO;
using System.Text;

namespace ServerManager.Lib.Email.Pop3
{
	
/// <summary> 
/// This class implements the Pop3 client protocol.
/// It is based on RFC 1939, and therefore is compliant with all pop3 servers.
/// </summary>
public class Pop3Client
{
	/// <summary>
	/// Milliseconds, applied to both reads and writes.
	/// </summary>
	private const int SOCKET_TIMEOUT = 30000; // Timeout after 30 seconds.

	private enum ConnectionState {
		Disconnected,
		Authorization,
		Connected
	};

	private string server, username, password;
	private int port;
	private ConnectionState connectionState;
	private bool useSsl;

	private TcpClient serverTcpConnection = null;
	private Stream sslStream = null;
	private StreamReader sslStreamReader = null; // used by readline to read from sslStream

	private ServerManager.Lib.Logging.IClientObserverEx observer = null;

	/// <summary>
	/// This constructor instantiates a Pop3Client object but does not connect to the server.
	/// </summary>
	/// <param name="server">Server name or IP address</param>
	/// <param name="port">Port server listens to</param>
	/// <param name="useSSL">Use SSL</param>
	/// <param name="username">Username</param>
	/// <param name="password">Password</param>
	public Pop3Client(string server, int port, bool useSSL, string username, string password)
	{
		this.server = server;
		this.port = port;
		this.useSsl = useSSL;
		this.username = username;
		this.password = password;
	}

	/// <summary>
	/// This method connects to the server and authenticates the user.
	/// </summary>
	/// <exception cref="Exception">Unsuccessful authentication or no response from server.</exception>
	public void Connect()
	{
		try {
			// Closing any earlier session first lets Connect be called again; a session that got
			// as far as login is sent QUIT before its socket is dropped.
			Disconnect();

			this.Status(ServerManager.Lib.Logging.Priority.Info, String.Format("Connecting to {0}:{1}...", server, port));
			serverTcpConnection = new TcpClient(server, port);

			if (this.useSsl == true) {
				// applies to POP3S
				this.Status(ServerManager.Lib.Logging.Priority.Info, "Initializing SSL...");
				this.sslStream = new SslStream(serverTcpConnection.GetStream(), false);

				this.sslStream.ReadTimeout = SOCKET_TIMEOUT;
				this.sslStream.WriteTimeout = SOCKET_TIMEOUT;

				((SslStream)this.sslStream).AuthenticateAsClient(this.server);
			} else {
				// applies to POP3
				this.sslStream = serverTcpConnection.GetStream();

				this.sslStream.ReadTimeout = SOCKET_TIMEOUT;
				this.sslStream.WriteTimeout = SOCKET_TIMEOUT;
			}

			this.sslStreamReader = new StreamReader(sslStream, Encoding.ASCII);

			string serverResponse;
			if (!this.ReadLine(out serverResponse))
				throw new Exception("Socket error.");

			// Authenticate USER/PASS
			this.connectionState = ConnectionState.Authorization;

			if (!this.SendCommand("USER "+this.username, out serverResponse))
				throw new Exception(serverResponse);

			if (!this.SendCommand("PASS "+this.password, out serverResponse))
				throw new Exception(serverResponse);

			this.connectionState = ConnectionState.Connected;
		}
		catch (Exception)
		{
			// Cleanup runs before the bare throw, so the caller gets the original exception with
			// its stack intact.
			Disconnect();
			throw;
		}

	}

	/// <summary>
	/// Sends STAT command to server to obtain number of messages in inbox and size.
	/// </summary>
	/// <returns>Number of messages in inbox</returns>
	/// <exception cref="Exception">Invalid response</exception>
	public int Stat()
	{
		string response;
		if (!this.SendCommand("STAT", out response))
			throw new Exception(response);

		// For example, "+OK 2 320" splits to "2" and returns 2. Any other shape throws from Split
		// indexing or int.Parse.
		return int.Parse(response.Split(' ')[1]);
	}

	/// <summary>
	/// Instructs server to delete message
	/// </summary>
	/// <param name="messageId">Message id</param>
	/// <exception cref="Exception">Invalid response</exception>
	public void Dele(int messageId)
	{
		string serverResponse;
		if (!this.SendCommand(String.Format("DELE {0}", messageId), out serverResponse)) {
			throw new Exception(serverResponse);
		}
	}

	/// <summary>
	/// Returns subject, not efficient
	/// </summary>
	/// <param name="messageId">Message id</param>
	/// <returns>Subject</returns>
	public String GetSubject(int messageId)
	{
		string serverResponse;
		// With 0 body lines, the reply is the status line followed by the headers and the closing
		// ".".
		if (!this.SendCommand(String.Format("TOP {0} 0", messageId), out serverResponse))
			throw new Exception(serverResponse);

		byte[] msg = this.GetMessageAsBytes(true);
		int pos = FindHeaderEndPosition(msg);

		var headers = ExtractHeaders(Encoding.ASCII.GetString(msg, 0, pos));
		
		// NameValueCollection keys ignore case, so "Subject" matches. A missing header gives null,
		// and repeated ones come back comma-joined.
		return headers["SUBJECT"];
	}

	/// <summary>
	/// Reads a mail message off the the ssl stream.
	/// NOTE: Automatically strips byte-stuffing
	/// </summary>
	/// <param name="askOnlyForHeaders">When true, assumes a blank line between headers and body is desirable</param>
	private byte[] GetMessageAsBytes(bool askOnlyForHeaders)
	{
		using (var memoryStream = new MemoryStream())
		{
			bool firstLoop = true;

			byte[] line;
			// CRLF goes between collected lines, never after the last one. A line that starts with
			// "." loses that dot, so ".." is stored as "."; a lone "." ends the loop.
			while(!IsLastLineInMultiLineResponse(line = ReadLineAsBytes(sslStreamReader.BaseStream)))
			{
				if (!firstLoop)
				{
					byte[] newLine = Encoding.ASCII.GetBytes("\r\n");
					memoryStream.Write(newLine, 0, newLine.Length);
				}

				firstLoop = false;

				// Line is byte stuffed?
				if (line.Length != 0 && line[0] == '.')
					memoryStream.Write(line, 1, line.Length - 1);
				else
					memoryStream.Write(line, 0, line.Length);
			}

			// Some servers don't leave a blank line between headers and body, so I do it for them!
			if(askOnlyForHeaders)
			{
				// This ends the last collected line, so the header block finishes with CRLF
				// whether or not the server sent a blank separator.
				byte[] newLine = Encoding.ASCII.GetBytes("\r\n");
				memoryStream.Write(newLine, 0, newLine.Length);
			}

			return memoryStream.ToArray();
		}
	}

	private static bool IsLastLineInMultiLineResponse(byte[] bytesReceived)
	{
		// CR and LF are already stripped, so only a line that is exactly one dot ends the reply.
		return bytesReceived.Length == 1 && bytesReceived[0] == '.';
	}

	/// <summary>
	/// Reads a line off a stream
	/// </summary>
	/// <param name="stream">Stream</param>
	/// <returns>Line read. Null if nothing read.</returns>
	public static byte[] ReadLineAsBytes(Stream stream)
	{
		using (var memoryStream = new MemoryStream())
		{
			int readByte;
			do
			{
				readByte = stream.ReadByte();
				// End of stream keeps a partial line, or returns null if nothing was read. CR and
				// LF are never stored, so "ab\r\n" yields 2 bytes.
				if (readByte == -1 && memoryStream.Length > 0)
					break;

				if (readByte == -1 && memoryStream.Length == 0)
					return null;

				char readChar = (char)readByte;
				if(readChar != '\r' && readChar != '\n')
					memoryStream.WriteByte((byte)readByte);
			} while ((char)readByte != '\n');

			return memoryStream.ToArray();
		}
	}

	private static int FindHeaderEndPosition(byte[] messageContent)
	{
		using (Stream messageStream = new MemoryStream(messageContent))
		{
			do
			{
			} while (!String.IsNullOrEmpty(ReadLineAsAscii(messageStream)));

			// Bytes are read one at a time, so Position stops just past the first empty line and
			// counts its CRLF. For example, "Subject: x\r\n\r\nbody" gives 14. With no blank line,
			// it gives the full length.
			return (int)messageStream.Position;
		}
	}

	private static System.Collections.Specialized.NameValueCollection ExtractHeaders(string messageContent)
	{
		if (messageContent == null)
			throw new ArgumentNullException("messageContent");

		var headersTable = new System.Collections.Specialized.NameValueCollection();

		using (var reader = new StringReader(messageContent))
		{
			string headerLine;
			while (!String.IsNullOrEmpty(headerLine = reader.ReadLine()))
			{

				KeyValuePair<string, string> keyValue = SeparateHeaderNameAndValue(headerLine);
				string headerName = keyValue.Key;
				var headerValue = new StringBuilder(keyValue.Value);
				// Folded lines start with a space or tab and are appended with that whitespace
				// kept.
				while (IsMoreLinesInHeaderValue(reader))
				{
					var moreLines = reader.ReadLine();
					if (moreLines == null)
						throw new ArgumentException("This will never happen");

					headerValue.Append(moreLines);
				}

				headersTable.Add(headerName, headerValue.ToString());
			}
		}

		return headersTable;
    }

	private static bool IsMoreLinesInHeaderValue(TextReader reader)
	{
		int peek = reader.Peek();
		if (peek == -1)
			return false;

		var readChar = (char)peek;
		return readChar == ' ' || readChar == '\t'; // http://www.w3.org/Protocols/rfc2616/rfc2616-sec2.html#sec2.2
	}

	private static KeyValuePair<string, string> SeparateHeaderNameAndValue(string rawHeader)
	{
		var headerName = string.Empty;
		var headerValue = string.Empty;
		int colonIndex = rawHeader.IndexOf(':');

		// A line without a colon gives an empty name and value, and it is still added.
		if (colonIndex >= 0 && rawHeader.Length >= (colonIndex + 1))
		{
			headerName = rawHeader.Substring(0, colonIndex).Trim();
			headerValue = rawHeader.Substring((colonIndex + 1)).Trim();
		}

		return new KeyValuePair<string, string>(headerName, headerValue);
	}

	public static string ReadLineAsAscii(Stream stream)
	{
		byte[] asciiBytes = ReadLineAsBytes(stream);
		if (asciiBytes == null)
			return null;

		return Encoding.ASCII.GetString(asciiBytes);
	}

	/// <summary>
	/// Sends QUIT command, closes SSL stream/connection, and sets appropiate variables
	/// </summary>
	public void Disconnect()
	{
		// QUIT failures are swallowed so the streams and socket still get closed.
		if (this.connectionState != ConnectionState.Disconnected) {
			try {
				string response;
				this.SendCommand("QUIT", out response);
			}
			catch (Exception) { //ignore exceptions here
			}
		}

		if (this.sslStream != null) {
			try {
				this.sslStream.Close();
			}
			catch (Exception) {
			}
			this.sslStream = null;
		}

		if (this.sslStreamReader != null) {
			try {
				this.sslStreamReader.Close();
			}
			catch (Exception) {
			}
			this.sslStreamReader = null;
		}

		if (this.serverTcpConnection != null) {
			try {
				this.serverTcpConnection.Close();
			}
			catch (Exception) {
			}
			this.serverTcpConnection = null;
		}

		// Reset last, so a second Disconnect does not send QUIT.
		this.connectionState = ConnectionState.Disconnected;
	}

	private bool SendCommand(string command, out string response)
	{
		byte[] tmp = Encoding.ASCII.GetBytes((command + "\r\n").ToCharArray());
		this.sslStream.Write(tmp, 0, tmp.Length);
		this.sslStream.Flush();

		// Only the observer sees the mask; the real password has already been written. For
		// example, "PASS abc" is reported as "PASS ***", which keeps its length.
		if(command.StartsWith("PASS "))
		{
			string asterisks = "PASS ";
			int length = command.Length - "PASS ".Length;
			for (int i = 0; i < length; i++)
				asterisks += '*';
			RequestSent(asterisks);
		}
		else
			RequestSent(command);

		return ReadLine(out response);
	}

	protected bool ReadLine(out string response)
	{
		response = ReadLineAsAscii(this.sslStream);

		if (response == null)
			throw new Exception("Socket timeout");

		this.ResponseReceived(response);

		// A positive reply starts with '+', as in "+OK". An empty line or "-ERR" gives false, and
		// callers throw with that text. A null line means the stream ended and throws here
		// instead.
		return response.Length > 0 && response[0] == '+';
	}

	public ServerManager.Lib.Logging.IClientObserverEx IClientObserverEx {
		set { this.observer = value; }
	}

	protected void Status(ServerManager.Lib.Logging.Priority pri, String msg)
	{
		if (this.observer != null)
			this.observer.ClientStatus(pri, msg);
	}

	protected void ResponseReceived(String response)
	{
		if (this.observer != null)
			this.observer.ResponseReceived("RECV: " + response);
	}
	
	protected void RequestSent(String request)
	{
		if (this.observer !=  null)
			this.observer.RequestSent("SEND: " + request);
	}


}
}
