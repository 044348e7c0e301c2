using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.Database;
using ServerManager.Lib.Actions.Email;
using ServerManager.Lib.Actions.File;
using ServerManager.Lib.Actions.SnmpTrap;
using ServerManager.Lib.Actions.Syslog;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.EventLog;
using MySql.Data.MySqlClient;
using ServerManager.Lib.Email;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using Xunit;
using ServerManager.Tests.Service;

namespace ServerManager.Tests.Core
{
    /// <summary>
    /// Actions fired on an alert (job 5), each through its own Execute with the alert's message:
    /// e-mail to a loopback SMTP listener, a file, a syslog message and an SNMP trap to loopback
    /// UDP receivers, matched event log entries into a MariaDB table (.ci/run starts the server;
    /// SM_TEST_MYSQL_HOST/PORT/USER/PASSWORD, defaults 127.0.0.1, 3306, smtest, smtest).
    /// </summary>
    public class AlertActionsTests : IDisposable
    {
        private readonly ServiceDataFolder folder = new ServiceDataFolder();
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

        // A mail whose only body is a text attachment sends that text over the plain socket (the
        // placeholder "This is a multi-part message in MIME format" went out in its place).
        [Fact]
        public async Task SmtpMail_TextAttachmentOnly_IsTheBody()
        {
            int port;
            Task<string> smtp = SmtpListener(out port);
            SmtpMail mail = new SmtpMail();
            mail.To = "ops@example.test";
            mail.Subject = "Logs";
            mail.TextAttachment = new TextAttachment("Please see the attached logs.");

            mail.SendMail(new EmailClientCfg { Host = "127.0.0.1", Port = (ushort)port, SecurityType = SecurityTypes.None, FromAddr = "monitor@example.test" });

            Assert.Same(smtp, await Task.WhenAny(smtp, Task.Delay(10000)));
            string conversation = await smtp;
            Assert.Contains("Please see the attached logs.", conversation);
        }

        // An HTML mail with a file attached is declared multipart/mixed, as its body is built (the
        // header said multipart/related around a mixed body).
        [Fact]
        public async Task SmtpMail_HtmlWithFileAttachment_IsDeclaredMixed()
        {
            int port;
            Task<string> smtp = SmtpListener(out port);
            string file = Path.Combine(folder.Path, "report.csv");
            File.WriteAllText(file, "a,b");
            SmtpMail mail = new SmtpMail();
            mail.To = "ops@example.test";
            mail.HtmlAttachment = new HtmlAttachment("<p>Report</p>");
            mail.AddMixedAttachment(new FileAttachment(new FileInfo(file)));

            mail.SendMail(new EmailClientCfg { Host = "127.0.0.1", Port = (ushort)port, SecurityType = SecurityTypes.None, FromAddr = "monitor@example.test" });

            Assert.Same(smtp, await Task.WhenAny(smtp, Task.Delay(10000)));
            string conversation = await smtp;
            Assert.Contains("Content-Type: multipart/mixed;", conversation);
            Assert.DoesNotContain("multipart/related", conversation);
        }

        // An HTML mail whose image is a web address keeps that address (making it a file beside the
        // HTML failed the send).
        [Fact]
        public async Task SmtpMail_HtmlImageFromTheWeb_KeepsItsAddress()
        {
            int port;
            Task<string> smtp = SmtpListener(out port);
            string file = Path.Combine(folder.Path, "alert.html");
            File.WriteAllText(file, "<html><body><img src=\"http://example.test/logo.png\"></body></html>");
            SmtpMail mail = new SmtpMail();
            mail.To = "ops@example.test";
            mail.Filename = file;

            mail.SendMail(new EmailClientCfg { Host = "127.0.0.1", Port = (ushort)port, SecurityType = SecurityTypes.None, FromAddr = "monitor@example.test" });

            Assert.Same(smtp, await Task.WhenAny(smtp, Task.Delay(10000)));
            Assert.Contains("http://example.test/logo.png", await smtp);
        }

        // "a; b" lists two addresses: no empty recipient is kept beside them.
        [Fact]
        public void Email_AddressesSeparatedBySemicolonAndSpace_KeepNoEmptyAddress()
        {
            EmailCfg email = NewAction<EmailCfg>(ActionTypes.Email);
            email.AddAddresses("ops@example.test; boss@example.test");
            Assert.Equal(new[] { "ops@example.test", "boss@example.test" }, email.Addresses);
        }

        // A monitor's error alert in the default HTML mail: the MonitorError template filled with
        // the host, monitor, state and message, its state image sent inline.
        [Fact]
        public async Task HtmlEmail_FillsTheMonitorErrorTemplate()
        {
            int port;
            Task<string> smtp = SmtpListener(out port);
            dats.EmailDat.Cfg = new EmailClientCfg { Host = "127.0.0.1", Port = (ushort)port, SecurityType = SecurityTypes.None, FromAddr = "monitor@example.test" };
            EmailCfg email = NewAction<EmailCfg>(ActionTypes.Email);
            email.AddAddresses("ops@example.test");
            TemplateCfg template = new TemplateCfg(dats) { Name = "CPU" };
            TemplateFactory.CreateBaseCfg(TemplateTypes.Cpu, template);
            MonitorActionData alert = new MonitorActionData(new HostTemplateContainer(new HostCfg(dats, "web01"), template))
            {
                MonitorState = MonitorStates.Error, Message = "Access denied", ShortMessage = "CPU failed",
            };

            email.Execute(alert, dats.CommonHtmlTemplatesDat.MonitorError, null);

            Assert.Same(smtp, await Task.WhenAny(smtp, Task.Delay(10000)));
            string conversation = (await smtp).Replace("=" + Environment.NewLine, "");     // quoted-printable soft breaks
            Assert.Contains("web01 - CPU</h2><p>Error - ", conversation);
            Assert.Contains("<pre>Access denied</pre>", conversation);
            Assert.Contains("Content-Disposition: inline; filename=\"monitor_error.gif\"", conversation);
        }

        // A file consolidation alert in a plain-text message: the target's path and counts are filled.
        [Fact]
        public void FileConsolidation_PlainTextMessage_FillsTheTargetTags()
        {
            TemplateCfg template = new TemplateCfg(dats) { Name = "Consolidate" };
            TemplateFactory.CreateBaseCfg(TemplateTypes.FileConsolidation, template);
            FileConsolidationResult result = new FileConsolidationResult(DateTime.Now);
            result.Target.Key = @"D:\archive";
            result.Target.MonitorState = MonitorStates.OK;
            result.Target.NumberOfFilesCopied = 3;
            FileConsolidationActionData alert = new FileConsolidationActionData(new HostTemplateContainer(new HostCfg(dats, "web01"), template), result);

            Assert.Equal(@"Copied 3 to D:\archive", alert.ReplaceTags("Copied {FILE_COUNT_COPIED} to {PATH}"));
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

        // Job 26: an action's Test sends the test message through the action's own settings: the
        // File and Email actions fill the shipped test.html, the Syslog action its message tags.
        [Fact]
        public async Task Test_FileEmailAndSyslog_SendAFilledTestMessage()
        {
            FileCfg file = NewAction<FileCfg>(ActionTypes.File);
            file.FileName = Path.Combine(folder.Path, "test.html");
            file.Test();
            Assert.Contains("<h2>File Output Test</h2>", File.ReadAllText(file.FileName));

            int port;
            Task<string> smtp = SmtpListener(out port);
            dats.EmailDat.Cfg = new EmailClientCfg { Host = "127.0.0.1", Port = (ushort)port, SecurityType = SecurityTypes.None, FromAddr = "monitor@example.test" };
            EmailCfg email = NewAction<EmailCfg>(ActionTypes.Email);
            email.AddAddresses("ops@example.test");
            email.Test();
            Assert.Same(smtp, await Task.WhenAny(smtp, Task.Delay(10000)));
            Assert.Contains("<h2>Email Test</h2>", await smtp);

            using (UdpClient receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                SyslogCfg syslog = NewAction<SyslogCfg>(ActionTypes.Syslog);
                syslog.Host = "127.0.0.1";
                syslog.Port = (ushort)((IPEndPoint)receiver.Client.LocalEndPoint).Port;
                syslog.Message = "SM: {SHORT_MESSAGE}";
                syslog.Test();
                Assert.EndsWith("SM: Syslog Test", ReceiveUdp(receiver));
            }
        }

        // Job 5: ten SMS in a row each reach the provider (a loopback HTTP server that keeps its
        // connections open), none waiting on a connection an earlier one still holds.
        [Fact]
        public void Sms_TenInARow_EachReachTheProvider()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int requests = 0;
            Task.Run(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Task.Run(() =>
                    {
                        StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                        for (string line; (line = reader.ReadLine()) != null; )
                        {
                            if (line.StartsWith("GET ")) System.Threading.Interlocked.Increment(ref requests);
                            if (line.Length > 0) continue;
                            byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 6\r\n\r\nID: 42");
                            client.GetStream().Write(reply, 0, reply.Length);
                        }
                    });
                }
            });
            var sms = NewAction<ServerManager.Lib.Actions.Sms.SmsCfg>(ActionTypes.SMS);
            sms.SmsType = ServerManager.Lib.Actions.Sms.SmsTypes.Clickatell;
            sms.Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/http/sendmsg";
            sms.UserName = sms.Password = sms.ApiId = "test";
            for (int i = 0; i < 10; i++)
                sms.AddPhoneNumber("55501" + i);

            Task send = Task.Run(() => sms.Execute(Alert("disk full"), null, null));

            Assert.True(send.Wait(30000), "sent " + requests + " of 10");
            Assert.Equal(10, requests);
            listener.Stop();
        }

        // The sample "Play alert.wav" action's file ships into the data folder's Sounds; once it is
        // gone the action reports the missing file, not a missing client.
        [Fact]
        public void SoundSample_HasItsFile_AndReportsItMissing()
        {
            var sound = (ServerManager.Lib.Actions.Sound.SoundCfg)dats.ActionsDat.Items.First(a => a.Type == ActionTypes.Sound).BaseCfg;
            string wav = Path.Combine(folder.Path, "Sounds", sound.FileName);
            Assert.True(File.Exists(wav), wav);

            File.Delete(wav);
            Exception ex = Assert.ThrowsAny<Exception>(() => sound.Execute(Alert("x"), null, null));
            Assert.Contains("not found", ex.Message);
        }

        private class Observer : IStatus
        {
            public readonly List<string> Messages = new List<string>();
            public void Status(Priority pri, string msg) { Messages.Add(pri + ": " + msg); }
        }

        private static string Env(string name, string dflt)
        {
            return Environment.GetEnvironmentVariable(name) ?? dflt;
        }

        private static string ConnectionString(string database)
        {
            return string.Format("Server={0};Port={1};User Id={2};Password={3};Database={4}", Env("SM_TEST_MYSQL_HOST", "127.0.0.1"),
                Env("SM_TEST_MYSQL_PORT", "3306"), Env("SM_TEST_MYSQL_USER", "smtest"), Env("SM_TEST_MYSQL_PASSWORD", "smtest"), database);
        }

        [Fact]
        public void Database_StoresTheMatchedEventLogEntries()
        {
            string database = "sm_action_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (MySqlConnection c = new MySqlConnection(ConnectionString("mysql")))
            {
                c.Open();
                new MySqlCommand("CREATE DATABASE " + database, c).ExecuteNonQuery();
                try
                {
                    DataProviderCfg provider = new DataProviderCfg(dats, DataProviderTypes.MySQL);
                    dats.DataProvidersDat.SetItem(provider, false);
                    MySQLDataProviderCfg mysql = (MySQLDataProviderCfg)provider.BaseCfg;
                    mysql.Host = Env("SM_TEST_MYSQL_HOST", "127.0.0.1") + ":" + Env("SM_TEST_MYSQL_PORT", "3306");
                    mysql.Database = database;
                    mysql.User = Env("SM_TEST_MYSQL_USER", "smtest");
                    mysql.Pswd = Env("SM_TEST_MYSQL_PASSWORD", "smtest");

                    DatabaseCfg action = NewAction<DatabaseCfg>(ActionTypes.Database);
                    action.DataProviderId = provider.Id;
                    action.Table = "alerts";
                    TemplateCfg template = new TemplateCfg(dats);
                    TemplateFactory.CreateBaseCfg(TemplateTypes.EventLogMonitor, template);
                    List<CBEventLogEntry> entries = new List<CBEventLogEntry>
                    {
                        new CBEventLogEntry("System", "web01", "Disk is full") { Source = "Disk", EventIdentifier = 7 },
                        new CBEventLogEntry("System", "web01", "Bad block") { Source = "Disk", EventIdentifier = 11 },
                    };
                    Observer observer = new Observer();

                    action.Execute(new EventLogActionData(new HostTemplateContainer(new HostCfg(dats, "web01"), template), null,
                        new EventLogFilterActionAssignmentCfg(dats), entries), null, observer);

                    Assert.Contains("Notice: Saved '2' entries to database.", string.Join("|", observer.Messages));
                    c.ChangeDatabase(database);
                    List<string> stored = new List<string>();
                    using (MySqlDataReader r = new MySqlCommand("SELECT * FROM alerts", c).ExecuteReader())
                    {
                        while (r.Read())
                        {
                            stored.Add(string.Join(" ", Enumerable.Range(0, r.FieldCount).Select(i => r.GetValue(i).ToString())));
                        }
                    }
                    Assert.Equal(2, stored.Count);
                    Assert.Contains(stored, row => row.Contains("web01") && row.Contains("Disk is full"));
                    Assert.Contains(stored, row => row.Contains("Bad block"));
                }
                finally
                {
                    new MySqlCommand("DROP DATABASE " + database, c).ExecuteNonQuery();
                }
            }
        }
    }
}
