/*
 * Collects the options for importing an event log backup file and exposes them through public
 * fields once OK is accepted. The constructor adds "(Unspecified)" and the local event logs to the
 * log type list and prepares the filter selector. When the form is shown, the file extension picks
 * the path: for .evt the log type list is revealed and made mandatory, and the host is read with
 * EvtParser; for .evtx the host is read with EvtXParser. btnOK_Click copies the controls into
 * OverrideHost, Host, LogType, Clear and, for the filtered option, FilterCfg, and sets
 * DialogResult to OK only when validation passes.
 */
#region Imports

using System;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using System.Drawing;
using System.IO;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Security;
using ServerManager.Lib.Data;
using ServerManager.Lib.History;
using ServerManager.Lib.Logs.Evt;
using ServerManager.Lib;
using ServerManager.Lib.Dat;
using System.Diagnostics;
using System.Collections.Generic;

#endregion

namespace ServerManager.Lib.Logs.EventLogs
{
    /// <summary>
    /// This class implements the event log import options form.
    /// </summary>
    public class ImportEvtLogOptionsForm : System.Windows.Forms.Form
    {
        #region Constants

        /// <summary>
        /// The none option.
        /// </summary>
        private const string NONE = "(Unspecified)";

        #endregion

        #region Members

        /// <summary>
        /// When true the specified host is used instead of the host in the log.
        /// </summary>
        public bool OverrideHost;

        /// <summary>
        /// The data access object.
        /// </summary>
        private ServerManager.Lib.Dat.Dats dats;

        /// <summary>
        /// When set this is the host to use when importing the .evt file
        /// </summary>
        public string Host;

        /// <summary>
        /// When set this is the log type to use when importing the .evt file
        /// </summary>
        public string LogType;

        /// <summary>
        /// Logical delete all records from this database before performing the import.
        /// </summary>
        public bool Clear;

        /// <summary>
        /// The query configuration.
        /// </summary>
        public FilterCfg FilterCfg;

        /// <summary>
        /// Set to true to require a log type
        /// </summary>
        bool requireLogType;

        /// <summary>
        /// The file name.
        /// </summary>
        private string fileName;

        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblType;
        private ServerManager.Lib.Forms.LineControl line;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ComboBox cbxType;
        private System.Windows.Forms.Label lblFileName;
        private ServerManager.Lib.Forms.CBTextBox txtFilename;
        private System.Windows.Forms.Label lblHost;
        private ServerManager.Lib.Forms.CBTextBox txtHost;
        private System.Windows.Forms.CheckBox chkClear;
        private System.Windows.Forms.CheckBox chkHost;
        private System.Windows.Forms.ComboBox cbxConsolidationOption;
        private System.Windows.Forms.Panel pnlFilter;
        private System.Windows.Forms.Label label2;
        private SelectFilterCtrl selectFilterCtrl;
        #endregion

        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public ImportEvtLogOptionsForm(
            ServerManager.Lib.Dat.Dats dats,
            string fileName)
        {
            this.dats = dats;
            this.fileName = fileName;

            InitializeComponent();

            // This must follow InitializeComponent, because that method creates selectFilterCtrl.
            selectFilterCtrl.Initialize(dats);
            selectFilterCtrl.FilterTypes = FilterTypesHelper.EventLogFilterTypes;

            txtFilename.Text = fileName;

            // Enumerate the logs
            cbxType.Items.Add(NONE);
            // Index 0 is NONE, so keeping this selection leaves LogType unset in btnOK_Click.
            cbxType.SelectedIndex = 0;

            // The log types offered are this machine's event logs (on Windows the subkeys of
            // HKLM\System\CurrentControlSet\Services\Eventlog, under Mono the logs of its event
            // log store).
            foreach (EventLog log in EventLog.GetEventLogs())
            {
                cbxType.Items.Add(log.Log);
            }

            // The default is "Import all entries". The SelectedIndexChanged handler then keeps the
            // filter panel disabled.
            cbxConsolidationOption.SelectedIndex = 0;
        }

        /// <summary>
        /// Event called when the form is shown.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Empty event arguments.</param>
        private void OnForm_Shown(object sender, EventArgs e)
        {
            try
            {
                // Parsing is done in Shown rather than in the constructor, so the dialog is on
                // screen first, and Refresh paints it before the wait cursor work begins.
                Cursor = Cursors.WaitCursor;
                Refresh();

                FileInfo file = new FileInfo(fileName);
                // The extension check ignores case. Other extensions leave the host blank and do
                // not require a log type.
                if (string.Compare(file.Extension, ".evt", true) == 0)
                {
                    /* Show the Log Type parameter and
                     * get the server name from the log. */
                    lblType.Visible = true;
                    cbxType.Visible = true;

                    EvtParser evtParser = new EvtParser(null, fileName);

                    txtHost.Text = evtParser.GetFirstHost();

                    // Only .evt files need a log type. For .evtx the type list stays hidden and
                    // may be left unspecified.
                    requireLogType = true;
                }
                else if (string.Compare(file.Extension, ".evtx", true) == 0)
                {
                    EvtXParser evtParser = new EvtXParser(fileName);
                    txtHost.Text = evtParser.GetFirstHost();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            // The cursor is reset both after success and after a handled error.
            Cursor = Cursors.Default;
        }

        private void chkHost_CheckedChanged(object sender, EventArgs e)
        {
            // The host can be edited only while overriding the host stored in the log.
            lblHost.Enabled = chkHost.Checked;
            txtHost.Enabled = chkHost.Checked;
        }

        private void cbxConsolidationOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The filter panel is enabled only for index 1, "Only import entries that pass the
            // following filter".
            pnlFilter.Enabled = cbxConsolidationOption.SelectedIndex == 1;
        }

        /// <summary>
        /// Event caled when the OK button is clicked.
        /// </summary>
        /// <param name="sender">Sending object.</param>
        /// <param name="e">Empty event arguments.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                this.OverrideHost = this.chkHost.Checked;
                // The host is trimmed and upper-cased, so " web01 " becomes "WEB01". It is stored
                // even when OverrideHost is false.
                this.Host = txtHost.Text.Trim().ToUpper();
                // When NONE is selected, LogType keeps its previous value, which is null on the
                // first click.
                if (cbxType.Text != NONE)
                {
                    this.LogType = cbxType.Text;
                }

                if (requireLogType && string.IsNullOrEmpty(this.LogType))
                {
                    // Throwing skips the DialogResult assignment, so the dialog stays open after
                    // the message.
                    throw new Exception("Please select the log type.");
                }

                this.Clear = chkClear.Checked;

                if (cbxConsolidationOption.SelectedIndex == 1)
                {
                    // FilterCfg is left unset when "Import all entries" is chosen.
                    FilterCfg = selectFilterCtrl.Value;
                }

                // Setting DialogResult closes the modal dialog. Callers should read the public
                // fields only after ShowDialog returns OK.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(60);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportEvtLogOptionsForm));
            this.lblType = new System.Windows.Forms.Label();
            this.line = new ServerManager.Lib.Forms.LineControl();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.cbxType = new System.Windows.Forms.ComboBox();
            this.lblFileName = new System.Windows.Forms.Label();
            this.txtFilename = new ServerManager.Lib.Forms.CBTextBox();
            this.lblHost = new System.Windows.Forms.Label();
            this.txtHost = new ServerManager.Lib.Forms.CBTextBox();
            this.chkClear = new System.Windows.Forms.CheckBox();
            this.chkHost = new System.Windows.Forms.CheckBox();
            this.cbxConsolidationOption = new System.Windows.Forms.ComboBox();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.selectFilterCtrl = new ServerManager.Lib.Filters.SelectFilterCtrl();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(16, 115);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(55, 13);
            this.lblType.TabIndex = 3;
            this.lblType.Text = "&Log Type:";
            this.lblType.Visible = false;
            // 
            // line
            // 
            this.line.Location = new System.Drawing.Point(9, 336);
            this.line.Name = "line";
            this.line.Size = new System.Drawing.Size(448, 2);
            this.line.TabIndex = 23;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(237, 344);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(149, 344);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cbxType
            // 
            this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxType.FormattingEnabled = true;
            this.cbxType.Location = new System.Drawing.Point(96, 112);
            this.cbxType.Name = "cbxType";
            this.cbxType.Size = new System.Drawing.Size(288, 21);
            this.cbxType.TabIndex = 4;
            this.cbxType.Visible = false;
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(16, 16);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(52, 13);
            this.lblFileName.TabIndex = 10;
            this.lblFileName.Text = "&Filename:";
            // 
            // txtFilename
            // 
            this.txtFilename.BackColor = System.Drawing.SystemColors.Control;
            this.txtFilename.Location = new System.Drawing.Point(16, 32);
            this.txtFilename.Name = "txtFilename";
            this.txtFilename.Size = new System.Drawing.Size(440, 20);
            this.txtFilename.TabIndex = 11;
            // 
            // lblHost
            // 
            this.lblHost.AutoSize = true;
            this.lblHost.Enabled = false;
            this.lblHost.Location = new System.Drawing.Point(32, 91);
            this.lblHost.Name = "lblHost";
            this.lblHost.Size = new System.Drawing.Size(55, 13);
            this.lblHost.TabIndex = 1;
            this.lblHost.Text = "&Computer:";
            // 
            // txtHost
            // 
            this.txtHost.Enabled = false;
            this.txtHost.Location = new System.Drawing.Point(96, 88);
            this.txtHost.Name = "txtHost";
            this.txtHost.Size = new System.Drawing.Size(288, 20);
            this.txtHost.TabIndex = 2;
            // 
            // chkClear
            // 
            this.chkClear.AutoSize = true;
            this.chkClear.Location = new System.Drawing.Point(16, 144);
            this.chkClear.Name = "chkClear";
            this.chkClear.Size = new System.Drawing.Size(266, 17);
            this.chkClear.TabIndex = 5;
            this.chkClear.Text = "&Remove previously downloaded or imported entries";
            this.chkClear.UseVisualStyleBackColor = true;
            // 
            // chkHost
            // 
            this.chkHost.AutoSize = true;
            this.chkHost.Location = new System.Drawing.Point(16, 64);
            this.chkHost.Name = "chkHost";
            this.chkHost.Size = new System.Drawing.Size(266, 17);
            this.chkHost.TabIndex = 0;
            this.chkHost.Text = "&Specify the computer the logs were generated from";
            this.chkHost.UseVisualStyleBackColor = true;
            this.chkHost.CheckedChanged += new System.EventHandler(this.chkHost_CheckedChanged);
            // 
            // cbxConsolidationOption
            // 
            this.cbxConsolidationOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxConsolidationOption.FormattingEnabled = true;
            this.cbxConsolidationOption.Items.AddRange(new object[] {
            "Import all entries",
            "Only import entries that pass the following filter"});
            this.cbxConsolidationOption.Location = new System.Drawing.Point(16, 176);
            this.cbxConsolidationOption.Name = "cbxConsolidationOption";
            this.cbxConsolidationOption.Size = new System.Drawing.Size(432, 21);
            this.cbxConsolidationOption.TabIndex = 6;
            this.cbxConsolidationOption.SelectedIndexChanged += new System.EventHandler(this.cbxConsolidationOption_SelectedIndexChanged);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.label2);
            this.pnlFilter.Controls.Add(this.selectFilterCtrl);
            this.pnlFilter.Enabled = false;
            this.pnlFilter.Location = new System.Drawing.Point(16, 200);
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.Size = new System.Drawing.Size(432, 40);
            this.pnlFilter.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(0, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(95, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "&Consolidation filter:";
            // 
            // selectFilterCtrl
            // 
            this.selectFilterCtrl.BackColor = System.Drawing.Color.Transparent;
            this.selectFilterCtrl.Location = new System.Drawing.Point(0, 16);
            this.selectFilterCtrl.Name = "selectFilterCtrl";
            this.selectFilterCtrl.Size = new System.Drawing.Size(432, 24);
            this.selectFilterCtrl.TabIndex = 1;
            this.selectFilterCtrl.TextBoxLeft = 0;
            // 
            // ImportEvtLogOptionsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(466, 375);
            this.Controls.Add(this.pnlFilter);
            this.Controls.Add(this.cbxConsolidationOption);
            this.Controls.Add(this.chkHost);
            this.Controls.Add(this.chkClear);
            this.Controls.Add(this.txtHost);
            this.Controls.Add(this.lblHost);
            this.Controls.Add(this.txtFilename);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.cbxType);
            this.Controls.Add(this.line);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportEvtLogOptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Event Log Backup Options";
            this.Shown += new System.EventHandler(this.OnForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
