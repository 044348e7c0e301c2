using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.Email;
using ServerManager.Lib.Actions.File;
using ServerManager.Lib.Actions.SnmpTrap;
using ServerManager.Lib.Actions.Syslog;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Email;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using Xunit;

namespace ServerManager.Tests.Core
{
    /// <summary>
    /// Actions fired on an alert (job 5), each through its own Execute with the alert's message:
    /// e-mail to a loopback SMTP listener, a file, a syslog message and an SNMP trap to loopback
    /// UDP receivers.
    /// </summary>
    public class AlertActionsTests : IDisposable
    {
        private readonly CoreDataFolder folder = new CoreDataFolder();
        private readonly Dats dats = new Dats();

        public void Dispose()
        {
            folder.Dispose();
        }

        private ActionData Alert(string message)
        {
            return new ActionData(dats) { Message = message, ShortMessage = message };
        }

        private T NewAction<T>(ActionTypes type) where T : BaseActionCfg
        {
            return (T)new ActionCfg(dats, type, 0) { Name = type.ToString() }.BaseCfg;
        }

        /// <summary>
        /// A one-message SMTP server on a free loopback port: answers each command and returns the
        /// whole conversation the client sent.
        /// </summary>
        private static Task<string> SmtpListener(out int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            return Task.Run(() =>
            {
                StringBuilder received = new StringBuilder();
                using (TcpClient client = listener.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                using (StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
                {
                    client.ReceiveTimeout = 10000;
                    writer.WriteLine("220 test ESMTP");
                    bool inData = false;
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        received.AppendLine(line);
                        if (inData)
                        {
                            if (line == ".") { inData = false; writer.WriteLine("250 queued"); }
                        }
                        else if (line.StartsWith("DATA")) { inData = true; writer.WriteLine("354 go ahead"); }
                        else if (line.StartsWith("QUIT")) { writer.WriteLine("221 bye"); break; }
                        else writer.WriteLine("250 ok");
                    }
                }
                listener.Stop();
                return received.ToString();
            });
        }

        [Fact]
        public async Task Email_IsSentToTheAddressesWithTheAlertInSubjectAndBody()
        {
            int port;
            Task<string> smtp = SmtpListener(out port);
            dats.EmailDat.Cfg = new EmailClientCfg { Host = "127.0.0.1", Port = (ushort)port, SecurityType = SecurityTypes.None, FromAddr = "monitor@example.test" };
            EmailCfg email = NewAction<EmailCfg>(ActionTypes.Email);
            email.AddAddresses("ops@example.test;boss@example.test");
            email.EmailType = EmailTypes.Text;
            email.Subject = "Alert: {SHORT_MESSAGE}";
            email.TextMessage = "Details: {MESSAGE}";

            email.Execute(Alert("Disk C: is full"), null, null);

            Assert.Same(smtp, await Task.WhenAny(smtp, Task.Delay(10000)));
            string conversation = await smtp;
            Assert.Contains("RCPT TO: <ops@example.test>", conversation);
            Assert.Contains("RCPT TO: <boss@example.test>", conversation);
            Assert.Contains("Alert: Disk C: is full", conversation);
            Assert.Contains("Details: Disk C: is full", conversation);
        }

        [Fact]
        public void File_AppendsEachAlert()
        {
            FileCfg file = NewAction<FileCfg>(ActionTypes.File);
            file.FileName = Path.Combine(folder.Path, "alerts.txt");
            file.SaveOptions = SaveOptions.APPEND;

            file.Execute(Alert("first alert"), null, null);
            file.Execute(Alert("second alert"), null, null);

            string text = File.ReadAllText(file.FileName);
            Assert.True(text.IndexOf("first alert") >= 0 && text.IndexOf("second alert") > text.IndexOf("first alert"), text);
        }

        private static string ReceiveUdp(UdpClient receiver)
        {
            receiver.Client.ReceiveTimeout = 10000;
            IPEndPoint from = null;
            return Encoding.UTF8.GetString(receiver.Receive(ref from));
        }

        [Fact]
        public void Syslog_SendsTheAlertWithItsFacilityAndPriority()
        {
            using (UdpClient receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                SyslogCfg syslog = NewAction<SyslogCfg>(ActionTypes.Syslog);
                syslog.Host = "127.0.0.1";
                syslog.Port = (ushort)((IPEndPoint)receiver.Client.LocalEndPoint).Port;
                syslog.Facility = (Facility)4;
                syslog.Priority = Priority.Error;
                syslog.Message = "SM: {MESSAGE}";

                syslog.Execute(Alert("CPU at 99%"), null, null);

                Assert.Equal("<" + (4 * 8 + (int)Priority.Error) + "> SM: CPU at 99%", ReceiveUdp(receiver));
            }
        }

        [Fact]
        public void SnmpTrap_CarriesCommunityOidAndMessage()
        {
            using (UdpClient receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                SnmpTrapCfg trap = NewAction<SnmpTrapCfg>(ActionTypes.SnmpTrap);
                trap.Host = "127.0.0.1";
                trap.Port = (ushort)((IPEndPoint)receiver.Client.LocalEndPoint).Port;
                trap.Community = "alerts";
                trap.Oid = "1.3.6.1.4.1.99999.1";
                trap.Message = "SM: {MESSAGE}";

                trap.Execute(Alert("Service stopped"), null, null);

                receiver.Client.ReceiveTimeout = 10000;
                IPEndPoint from = null;
                var trapMessage = (Lextm.SharpSnmpLib.Messaging.TrapV2Message)Lextm.SharpSnmpLib.Messaging.MessageFactory.ParseMessage(receiver.Receive(ref from), null);
                Assert.Equal("alerts", trapMessage.Community.ToString());
                Assert.Equal("1.3.6.1.4.1.99999.1", trapMessage.Enterprise.ToString());
                Assert.Contains(trapMessage.Scope.Pdu.Variables, v => v.Data.ToString() == "SM: Service stopped");
            }
        }
    }
}
