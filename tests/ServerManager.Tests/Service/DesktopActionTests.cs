using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.MessageBox;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Service.Ipc;
using Xunit;

namespace ServerManager.Tests.Service
{
    // Job 5: a Message Box action that the service fires goes to the client connected from its target computer
    // (this machine), which subscribed to the desktop actions as the client does once connected.
    public class DesktopActionTests : IDisposable
    {
        private readonly ServiceDataFolder folder = new ServiceDataFolder();

        public void Dispose()
        {
            folder.Dispose();
        }

        [Fact]
        public void Message_box_action_reaches_the_subscribed_client()
        {
            var dats = new Dats();
            IpcServer server = ServiceDataFolder.StartIpcServer(dats, false, "");
            var client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port, Name = "SM1" }, true);
            try
            {
                var received = new ManualResetEventSlim();
                MessageBoxActionData shown = null;
                client.OnFireAction += (sender, data) => { shown = data as MessageBoxActionData; received.Set(); };
                client.Open();
                client.SubscribeToActions();

                // The sample action targets this machine's host; the subscription is queued, so the service may not
                // have it at the first try ("No client is connected to show the alert on.").
                ActionCfg action = dats.ActionsDat.GetItem(MessageBoxCfg.DEFAULT_NAME);
                for (int i = 0; i < 50 && !received.IsSet; i++)
                {
                    try { action.Execute(null, null, null); }
                    catch (Exception) { Thread.Sleep(100); }
                }

                Assert.True(received.Wait(TimeSpan.FromSeconds(10)));
                Assert.NotNull(shown);
                Assert.StartsWith("!!!", shown.Title);

                // The client shows it with {SM_NAME} filled by the connection's name.
                MessageBoxCfg.DisplayMessage(client, shown, null, null);
                Form form = Application.OpenForms.OfType<MessageBoxForm>().Single();
                form.Close();
                Assert.EndsWith("[SM1]", form.Text);
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
        }
    }
}
