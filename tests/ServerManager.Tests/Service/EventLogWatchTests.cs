using System;
using System.Collections.Generic;
using System.Diagnostics;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.EventLogEntry;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Service.Ipc;
using ServerManager.Tests.Logs;
using Xunit;

namespace ServerManager.Tests.Service
{
    // Job 41: the client watches this machine's Application log through the service (the real-time event log view
    // subscribes so); each entry the EventLog action writes while the watch is open reaches the client.
    public class EventLogWatchTests
    {
        [Fact]
        public void Watched_log_brings_the_entry_the_EventLog_action_writes()
        {
            using (var folder = new ServiceDataFolder())
            using (var store = new TempEventLogStore())
            {
                Dats dats = new Dats();
                HostCfg host = new HostCfg(dats, Environment.MachineName);
                dats.HostsDat.SetItem(host, true);
                IpcServer server = ServiceDataFolder.StartIpcServer(dats, false, "");
                IpcClient client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, true) { Dats = dats }; // the client's copy of the hosts
                var received = new List<CBEventLogEntry>();
                try
                {
                    client.Open();
                    client.OnHostLogEntryReceived += (s, e) => { lock (received) received.Add((CBEventLogEntry)e.BaseEntry); };
                    client.SubscribeToEventLog(host, "Application", true);

                    var action = new ActionCfg(dats, ActionTypes.EventLog, 0);
                    var cfg = (EventLogEntryCfg)action.BaseCfg;
                    cfg.Source = TempEventLogStore.Source;
                    cfg.Message = "disk full";
                    cfg.EntryType = EventLogEntryType.Error;
                    cfg.EventId = 7;
                    cfg.Execute(null, null, null);

                    Assert.True(ServiceDataFolder.WaitUntil(() => { lock (received) return received.Count > 0; }));
                    Assert.Equal("Application", received[0].Log);
                    Assert.Equal("disk full", received[0].Message);
                    Assert.Equal(EventLogEntryType.Error, received[0].Level);
                    Assert.Equal(7u, received[0].EventIdentifier);
                    Assert.Equal(TempEventLogStore.Source, received[0].Source);
                }
                finally
                {
                    client.Stop();
                    server.Stop();
                }
            }
        }
    }
}
