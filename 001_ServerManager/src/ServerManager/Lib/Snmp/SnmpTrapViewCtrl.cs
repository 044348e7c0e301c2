using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using Lextm.SharpSnmpLib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Snmp
{
    /// <summary>
    /// Live view of the SNMP traps the service receives: time, sender, enterprise and
    /// variables of each trap, newest last. The view subscribes to all senders' traps while open.
    /// </summary>
    public class SnmpTrapViewCtrl : BaseDocumentViewCtrl
    {
        private const string Key = "LVRTSNMP";
        private const int MaxRows = 5000;
        private readonly ListView lvw = new ListView();

        public SnmpTrapViewCtrl()
        {
            Title = "SNMP Trap Viewer";
            Detail = "SNMP traps received by the service.";
            Image = Properties.Resources.snmp_server_32;
            lvw.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvw.Location = new System.Drawing.Point(16, 72);
            lvw.Size = new System.Drawing.Size(Width - 32, Height - 88);
            lvw.View = View.Details;
            lvw.FullRowSelect = true;
            lvw.Columns.Add("Received", 140);
            lvw.Columns.Add("Host", 140);
            lvw.Columns.Add("Enterprise", 180);
            lvw.Columns.Add("Variables", 400);
            Controls.Add(lvw);
            Controls.SetChildIndex(lvw, 0);
        }

        /// <summary>
        /// Opens the viewer for the service behind dats, or shows the open one.
        /// </summary>
        public static void Watch(Dats dats, bool activate)
        {
            var view = MainFormHelper.IMainForm.GetDocumentView(Key, true) as SnmpTrapViewCtrl;
            if (view == null)
            {
                view = new SnmpTrapViewCtrl();
                MainFormHelper.IMainForm.AddDocumentView(Key, "SNMP Trap Viewer", Properties.Resources.snmp_server, view, activate);
                view.Initialize(dats);
            }
        }

        public override void Initialize(Dats dats)
        {
            this.dats = dats;
            dats.IpcClient.OnSnmpTrapReceived += IpcClient_OnSnmpTrapReceived;
            // Opened at connect in a background tab it has no handle yet; without one its traps were dropped.
            if (!IsHandleCreated)
                CreateHandle();
            dats.IpcClient.SubscribeToSnmpTraps(null);
        }

        private void IpcClient_OnSnmpTrapReceived(object sender, HostCfg hostCfg, ObjectIdentifier oid, List<Variable> variables)
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            string host = hostCfg == null ? string.Empty : hostCfg.ToString();
            string vars = string.Join("; ", variables.Select(v => string.Format("{0} = {1}", v.Id, v.Data)));
            BeginInvoke(new MethodInvoker(delegate
            {
                lvw.BeginUpdate();
                lvw.Items.Add(new ListViewItem(new[] { DateTime.Now.ToString("G"), host, oid == null ? string.Empty : oid.ToString(), vars }));
                while (lvw.Items.Count > MaxRows)
                {
                    lvw.Items.RemoveAt(0);
                }
                lvw.EndUpdate();
                lvw.Items[lvw.Items.Count - 1].EnsureVisible();
            }));
        }

        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            if (dats != null && dats.IpcClient != null)
            {
                dats.IpcClient.OnSnmpTrapReceived -= IpcClient_OnSnmpTrapReceived;
                try
                {
                    dats.IpcClient.UnSubscribeFromSnmpTraps(null);
                }
                catch (Exception ex)
                {
                    Logging.Logger.Log(Logging.Priority.Warning, ex.Message);
                }
            }
            base.Close(e);
        }
    }
}
