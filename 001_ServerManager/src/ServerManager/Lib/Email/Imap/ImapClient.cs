using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Email.Imap
{
    /// <summary>
    /// An IMAP4rev1 client (RFC 3501) for the mail monitors: connects (optionally over SSL), logs
    /// in with LOGIN and logs out. Every command is tagged; a command fails unless its tagged
    /// reply is OK. Requests and replies are passed to the observer (the password masked).
    /// </summary>
    public class ImapClient
    {
        private const int SOCKET_TIMEOUT = 30000;

        private TcpClient tcpClient;
        private Stream stream;
        private StreamReader reader;
        private int tagNumber;
        private bool loggedIn;
        private IClientObserverEx observer;

        public IClientObserverEx IClientObserverEx
        {
            set { observer = value; }
        }

        public void Connect(string host, int port, string userName, string password, bool useSsl)
        {
            try
            {
                Disconnect();
                Status(Priority.Info, string.Format("Connecting to {0}:{1}...", host, port));
                tcpClient = new TcpClient(host, port);
                stream = tcpClient.GetStream();
                if (useSsl)
                {
                    Status(Priority.Info, "Initializing SSL...");
                    SslStream ssl = new SslStream(stream, false);
                    ssl.ReadTimeout = ssl.WriteTimeout = SOCKET_TIMEOUT;
                    ssl.AuthenticateAsClient(host);
                    stream = ssl;
                }
                stream.ReadTimeout = stream.WriteTimeout = SOCKET_TIMEOUT;
                reader = new StreamReader(stream, Encoding.ASCII);

                string greeting = ReadLine();
                if (!greeting.StartsWith("* OK", StringComparison.OrdinalIgnoreCase) && !greeting.StartsWith("* PREAUTH", StringComparison.OrdinalIgnoreCase))
                {
                    throw new Exception(greeting);
                }

                SendCommand(string.Format("LOGIN {0} {1}", Quote(userName), Quote(password)), "LOGIN " + Quote(userName) + " ****");
                loggedIn = true;
            }
            catch (Exception)
            {
                Disconnect();
                throw;
            }
        }

        /// <summary>
        /// Logs out when logged in and closes the connection; errors while logging out are
        /// ignored, as the connection is closed anyway.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (loggedIn && stream != null)
                {
                    SendCommand("LOGOUT", null);
                }
            }
            catch (Exception ex)
            {
                Status(Priority.Debug, ex.Message);
            }
            finally
            {
                loggedIn = false;
                if (reader != null) reader.Dispose();
                if (stream != null) stream.Dispose();
                if (tcpClient != null) tcpClient.Close();
                reader = null;
                stream = null;
                tcpClient = null;
            }
        }

        /// <summary>
        /// Sends one tagged command and returns the untagged lines of its reply; throws with the
        /// server's text unless the tagged reply is OK.
        /// </summary>
        protected List<string> SendCommand(string command, string commandToShow)
        {
            if (stream == null) throw new InvalidOperationException("Not connected.");

            string tag = string.Format("A{0:D3}", ++tagNumber);
            byte[] bytes = Encoding.ASCII.GetBytes(tag + " " + command + "\r\n");
            if (observer != null) observer.RequestSent(tag + " " + (commandToShow ?? command));
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();

            List<string> untagged = new List<string>();
            while (true)
            {
                string line = ReadLine();
                if (line.StartsWith(tag + " ", StringComparison.Ordinal))
                {
                    string rest = line.Substring(tag.Length + 1);
                    if (!rest.StartsWith("OK", StringComparison.OrdinalIgnoreCase))
                    {
                        throw new Exception(rest);
                    }
                    return untagged;
                }
                untagged.Add(line);
            }
        }

        private string ReadLine()
        {
            string line = reader.ReadLine();
            if (line == null) throw new Exception("Connection closed by the server.");
            if (observer != null) observer.ResponseReceived(line);
            return line;
        }

        /// <summary>
        /// An IMAP quoted string: backslashes and quotes escaped.
        /// </summary>
        protected static string Quote(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        private void Status(Priority pri, string msg)
        {
            if (observer != null) observer.ClientStatus(pri, msg);
        }
    }

    /// <summary>
    /// The IMAP client with the mailbox commands the e-mail monitor uses to find and remove its
    /// test message: SELECT, SEARCH, STORE and EXPUNGE.
    /// </summary>
    public class ImapClientEx : ImapClient
    {
        public void SelectFolder(string folder)
        {
            SendCommand("SELECT " + Quote(folder), null);
        }

        /// <summary>
        /// Searches the selected folder. The criteria come in pairs of key and value (for
        /// example "SUBJECT", text); with matchAll every pair must match, otherwise any of them.
        /// The numbers of the messages found are added to result.
        /// </summary>
        public void SearchMessage(string[] criteria, bool matchAll, ArrayList result)
        {
            List<string> keys = new List<string>();
            for (int i = 0; i + 1 < criteria.Length; i += 2)
            {
                keys.Add(criteria[i] + " " + Quote(criteria[i + 1]));
            }
            if (keys.Count == 0) throw new ArgumentException("No search criteria.", "criteria");

            string query = keys[keys.Count - 1];
            for (int i = keys.Count - 2; i >= 0; i--)
            {
                query = matchAll ? keys[i] + " " + query : "OR " + keys[i] + " " + query;
            }

            foreach (string line in SendCommand("SEARCH " + query, null))
            {
                if (!line.StartsWith("* SEARCH", StringComparison.OrdinalIgnoreCase)) continue;
                foreach (string id in line.Substring(8).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    result.Add(id);
                }
            }
        }

        /// <summary>
        /// Adds a flag to (or with remove, takes it from) the message with the given number.
        /// </summary>
        public void SetFlag(string messageNumber, string flag, bool remove)
        {
            SendCommand(string.Format("STORE {0} {1}FLAGS ({2})", messageNumber, remove ? "-" : "+", flag), null);
        }

        public void Expunge()
        {
            SendCommand("EXPUNGE", null);
        }
    }
}
