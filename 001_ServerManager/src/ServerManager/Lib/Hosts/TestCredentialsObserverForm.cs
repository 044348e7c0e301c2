/*
 * Shows a progress dialog while a Windows credentials test for one host runs through the IPC
 * client, with the form itself registered as the observer. Status, OnComplete and OnError may be
 * called off the UI thread. Each of them re-posts itself with BeginInvoke before touching
 * controls. The same file holds HostState, which writes a host's monitor state in binary, and
 * WmiQuotaCfg, which reads the WMI provider host quota settings, tracks edits and writes them back
 * on Save.
 */
using Renci.SshNet;
using Renci.SshNet.Common;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Wmi;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Management;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ServerManager.Lib.Hosts
{
    public class TestCredentialsObserverForm : CBForm, IFunctionObserver
    {
        Dats dats;
        HostCfg hostCfg;
        /// <summary>
        /// Set before the cancel request is sent, so an error arriving afterwards closes the form
        /// instead of being reported.
        /// </summary>
        bool canceled;
        /// <summary>
        /// Holds the command returned by the IPC client; it stays null if starting the test failed,
        /// and OnComplete casts it to TestWindowsCredentialsCommand.
        /// </summary>
        Command cmd;

        private IContainer components;
        private StatusCtrl lst;
        private Button btnCancel;

        public TestCredentialsObserverForm(Dats dats,  HostCfg hostCfg)
        {
            this.dats = dats;
            this.hostCfg = hostCfg;
            InitializeComponent();
        }

        /// <summary>
        /// Started on Shown rather than in the constructor, so the window exists before observer
        /// callbacks call BeginInvoke on it.
        /// </summary>
        private void Form_Shown(object sender, EventArgs e)
        {
            try
            {
                // execute command thru ipc 
                this.cmd = dats.IpcClient.TestWindowsCredentials(hostCfg, this);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.canceled = true;
                dats.IpcClient.Cancel(this.cmd);
                Close();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show();
        }

        private delegate void StatusHandler(Priority pri, string msg);
        /// <summary>
        /// When called from another thread it posts the same call to the UI thread and returns at
        /// once; BeginInvoke calls run in posting order, so messages keep their order in the list.
        /// </summary>
        public void Status(Priority pri, string msg)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new StatusHandler(Status), new object[] { pri, msg });
                return;
            }

            try
            {
                lst.AppendStatus(pri, msg);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Each received message is passed to Status in array order, so each one is marshalled to
        /// the UI thread separately.
        /// </summary>
        public void MessagesReceivied(FunctionLogMessage[] msgs)
        {
            foreach (FunctionLogMessage msg in msgs)
            {
                this.Status(msg.Pri, msg.Msg);
            }
        }

        private delegate void CompleteHandler();

        /// <summary>
        /// Marks the form as finished and relabels the button Close. When the command reports
        /// success it shows a confirmation and sets DialogResult to OK, which ends the modal
        /// dialog. On failure the form stays open with its status list.
        /// </summary>
        public void OnComplete()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new CompleteHandler(OnComplete));
                return;
            }

            try
            {
                this.Text = this.Text + " Complete";
                this.btnCancel.Text = "Close";

                if (((TestWindowsCredentialsCommand)this.cmd).Success)
                {
                    CBMessageBox.ShowInformation(string.Format("Successfully accessed all requested resources from '{0}'", hostCfg.Host));
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private delegate void ErrorHandler(Exception ex);

        /// <summary>
        /// After the user has cancelled, the resulting error only closes the form. Otherwise it is
        /// added to the status list and shown in a message box, and the form stays open.
        /// </summary>
        public void OnError(Exception ex)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ErrorHandler(OnError), new object[] { ex });
                return;
            }

            try
            {
                this.Text = this.Text + " Complete";
                this.btnCancel.Text = "Close";

                if (!this.canceled)
                {
                    Status(Priority.Error, ex.Message);
                    CBMessageBox.Show(ex);
                }
                else
                {
                    Close();
                }
            }
            catch (Exception ex2)
            {
                CBMessageBox.Show(ex2);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TestCredentialsObserverForm));
            this.lst = new StatusCtrl();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lst
            // 
            this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lst.BorderStyle = BorderStyle.Fixed3D;
            this.lst.Location = new Point(8, 8);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = SystemColors.Control;
            this.lst.ShowCustomizeSection = false;
            this.lst.ShowHeaderSection = false;
            this.lst.ShowTime = false;
            this.lst.Size = new Size(476, 224);
            this.lst.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.OK;
            this.btnCancel.Location = new Point(396, 240);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 24);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // TestCredentialsObserverForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(492, 273);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lst);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TestCredentialsObserverForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Testing Credentials...";
            this.Shown += new EventHandler(this.Form_Shown);
            this.HelpRequested += new HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// SerializeOut writes HostId as four bytes, the state cast to a single byte, then Message as a
    /// length-prefixed string. A reader must read in the same order, and Message must not be null,
    /// since BinaryWriter.Write(string) throws on null.
    /// </summary>
    public class HostState
    {
        public UInt32 HostId;
        public MonitorStates MonitorState;
        public string Message;

        public HostState()
        {
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(HostId);
            bw.Write((byte)MonitorState);
            bw.Write(Message);
        }
    }

    /// <summary>
    /// Reads the first __ProviderHostQuotaConfiguration instance in the host's root namespace and
    /// keeps local copies of five quota values. Setters mark the object dirty only on a real
    /// change, and Save writes all five values back with Put only when something changed.
    /// </summary>
    public class WmiQuotaCfg
    {

        uint threadsPerHost;
        uint handlesPerHost;
        UInt64 processLimitAllHosts;
        UInt64 memoryPerHost;
        UInt64 memoryAllHosts;
        ManagementBaseObject mo;

        bool isDirty;

        public HostCfg HostCfg;

        public WmiQuotaCfg(HostCfg hostCfg)
        {
            this.HostCfg = hostCfg;
            ManagementScope scope = WmiHelper.GetManagementScope(hostCfg, "root");
            string query = "Select * from __ProviderHostQuotaConfiguration";
            ManagementObjectCollection.ManagementObjectEnumerator moe = WmiHelper.GetEnumerator(scope, query);
            // A namespace with no instance of the class is reported as an exception, so a
            // constructed object always holds a management object.
            if (!moe.MoveNext()) { throw new Exception("__ProviderHostQuotaConfiguration class not found."); }
            mo = moe.Current;
            threadsPerHost = (uint)mo["ThreadsPerHost"];
            handlesPerHost = (uint)mo["HandlesPerHost"];
            // The property value is unboxed as uint and widened into the 64-bit field; the
            // unboxing casts throw if WMI returns another type.
            processLimitAllHosts = (uint)mo["ProcessLimitAllHosts"];
            memoryPerHost = (UInt64)mo["MemoryPerHost"];
            memoryAllHosts = (UInt64)mo["MemoryAllHosts"];
        }

        public uint ThreadsPerHost
        {
            get { return this.threadsPerHost; }
            set
            {
                if (this.threadsPerHost != value)
                {
                    this.threadsPerHost = value;
                    isDirty = true;
                }
            }
        }

        public uint HandlesPerHost
        {
            get { return this.handlesPerHost; }
            set
            {
                if (this.handlesPerHost != value)
                {
                    this.handlesPerHost = value;
                    isDirty = true;
                }
            }
        }

        public UInt64 ProcessLimitAllHosts
        {
            get { return this.processLimitAllHosts; }
            set
            {
                if (this.processLimitAllHosts != value)
                {
                    this.processLimitAllHosts = value;
                    isDirty = true;
                }
            }
        }

        public UInt64 MemoryPerHost
        {
            get { return this.memoryPerHost; }
            set
            {
                if (this.memoryPerHost != value)
                {
                    this.memoryPerHost = value;
                    isDirty = true;
                }
            }
        }

        public UInt64 MemoryAllHosts
        {
            get { return this.memoryAllHosts; }
            set
            {
                if (this.memoryAllHosts != value)
                {
                    this.memoryAllHosts = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// All five values are written, not only the changed ones. `isDirty` is cleared only after
        /// Put returns, so a failed Put leaves the object dirty for another Save.
        /// </summary>
        public void Save()
        {
            if (this.isDirty)
            {
                mo["ThreadsPerHost"] = threadsPerHost;
                mo["HandlesPerHost"] = handlesPerHost;
                mo["ProcessLimitAllHosts"] = processLimitAllHosts;
                mo["MemoryPerHost"] = memoryPerHost;
                mo["MemoryAllHosts"] = memoryAllHosts;
                ((ManagementObject)mo).Put();
                isDirty = false;
            }
        }
    }
}
