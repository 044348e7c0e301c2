using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ServerManager.Lib.Email.Imap;
using ServerManager.Lib.Email.Pop3;
using ServerManager.Lib.Logging;
using Xunit;

namespace ServerManager.Tests.Monitors
{
    public class ImapClientTests
    {
        /// <summary>
        /// A one-connection IMAP server on a free loopback port: greets, then answers each
        /// tagged command with the reply the test gives for its verb (default "OK").
        /// </summary>
        private sealed class FakeImapServer : IDisposable
        {
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly Thread thread;
            public readonly List<string> Commands = new List<string>();

            public FakeImapServer(Func<string, string[]> reply)
            {
                listener.Start();
                thread = new Thread(() =>
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream s = client.GetStream())
                    using (StreamReader r = new StreamReader(s, Encoding.ASCII))
                    using (StreamWriter w = new StreamWriter(s, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                    {
                        w.WriteLine("* OK fake IMAP4rev1 ready");
                        string line;
                        while ((line = r.ReadLine()) != null)
                        {
                            lock (Commands) Commands.Add(line);
                            string tag = line.Substring(0, line.IndexOf(' '));
                            string verb = line.Substring(tag.Length + 1).Split(' ')[0];
                            foreach (string l in reply(verb)) w.WriteLine(l.Replace("{tag}", tag));
                            if (verb == "LOGOUT") break;
                        }
                    }
                });
                thread.IsBackground = true;
                thread.Start();
            }

            public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

            public void Dispose()
            {
                thread.Join(2000);
                listener.Stop();
            }
        }

        private sealed class Observer : IClientObserverEx
        {
            public readonly List<string> Sent = new List<string>();
            public void ResponseReceived(string response) { }
            public void RequestSent(string request) { Sent.Add(request); }
            public void ClientStatus(Priority pri, string msg) { }
        }

        // The e-mail monitor's IMAP round (job 3): log in, find the test message by subject, flag
        // it deleted, expunge, log out.
        [Fact]
        public void EmailMonitorRound_FindsAndDeletesTheTestMessage()
        {
            using (FakeImapServer server = new FakeImapServer(verb => verb == "SEARCH"
                ? new[] { "* SEARCH 4 7", "{tag} OK SEARCH completed" }
                : new[] { "{tag} OK " + verb + " completed" }))
            {
                Observer observer = new Observer();
                ImapClientEx client = new ImapClientEx();
                client.IClientObserverEx = observer;
                client.Connect("127.0.0.1", server.Port, "monitor", "pa\"ss", false);
                client.SelectFolder("INBOX");
                ArrayList found = new ArrayList();
                client.SearchMessage(new[] { "SUBJECT", "guid-1" }, true, found);
                client.SetFlag(found[0].ToString(), "\\Deleted", false);
                client.Expunge();
                client.Disconnect();
                server.Dispose();

                Assert.Equal(new object[] { "4", "7" }, found.ToArray());
                Assert.Equal(new[]
                {
                    "A001 LOGIN \"monitor\" \"pa\\\"ss\"",
                    "A002 SELECT \"INBOX\"",
                    "A003 SEARCH SUBJECT \"guid-1\"",
                    "A004 STORE 4 +FLAGS (\\Deleted)",
                    "A005 EXPUNGE",
                    "A006 LOGOUT",
                }, server.Commands.ToArray());
                Assert.DoesNotContain(observer.Sent, s => s.Contains("pa\\\"ss"));
            }
        }

        // The e-mail monitor's POP3 round (job 3): the test message's subject is read with TOP,
        // whose headers come in the same packet as its status line.
        [Fact]
        public void EmailMonitorPop3Round_ReadsTheSubject()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Thread thread = new Thread(() =>
            {
                using (TcpClient c = listener.AcceptTcpClient())
                using (NetworkStream s = c.GetStream())
                using (StreamReader r = new StreamReader(s, Encoding.ASCII))
                {
                    string line;
                    byte[] greeting = Encoding.ASCII.GetBytes("+OK ready\r\n");
                    s.Write(greeting, 0, greeting.Length);
                    while ((line = r.ReadLine()) != null)
                    {
                        string reply = line.StartsWith("TOP") ? "+OK\r\nSubject: guid-1\r\n\r\n.\r\n" : "+OK\r\n";
                        byte[] b = Encoding.ASCII.GetBytes(reply);
                        s.Write(b, 0, b.Length);
                        if (line == "QUIT") break;
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();

            Pop3Client client = new Pop3Client("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, false, "monitor", "pass");
            client.Connect();
            Assert.Equal("guid-1", client.GetSubject(1));
            client.Disconnect();
            listener.Stop();
        }

        // A refused login fails the check with the server's text and leaves no open session.
        [Fact]
        public void RefusedLogin_ThrowsWithTheServersText()
        {
            using (FakeImapServer server = new FakeImapServer(verb => verb == "LOGIN"
                ? new[] { "{tag} NO [AUTHENTICATIONFAILED] Invalid credentials" }
                : new[] { "{tag} OK" }))
            {
                ImapClient client = new ImapClient();
                Exception ex = Assert.ThrowsAny<Exception>(() => client.Connect("127.0.0.1", server.Port, "u", "wrong", false));
                Assert.Contains("Invalid credentials", ex.Message);
                Assert.DoesNotContain(server.Commands, c => c.Contains("LOGOUT"));
            }
        }
    }
}
