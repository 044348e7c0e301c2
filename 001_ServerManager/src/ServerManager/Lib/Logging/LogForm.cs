/*
 * Shows a service log, fetched through dats.IpcClient, in a status control. The user can narrow it
 * with a preset priority filter from the combo box or with typed text, taken either as plain text
 * or as a regular expression. Every filter path ends in LoadLogFile, which asks GetLogFile for the
 * entries and loads the returned messages. The initialized and ignoreComboBoxSelectedValueChange
 * flags stop combo-box changes made by code from starting their own reload. List settings are
 * loaded on Load and saved on Closing to a per-user XML file.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Net;

namespace ServerManager.Lib.Logging
{
    /// <summary>
    /// Pairs a display name for the filter combo box with a filter value; ToString supplies the
    /// text the combo box shows.
    /// </summary>
    public class LogFilter
    {
        public string name;
        /// <summary>
        /// Null means no filter. The preset entries hold a Regex, and LoadLogFile also accepts a
        /// string here.
        /// </summary>
        public object filter;

        public LogFilter(string name, object filter)
        {
            this.name = name;
            this.filter = filter;
        }

        public override string ToString()
        {
            return name;
        }
    }
}

namespace ServerManager.Lib.Logging
{
    public class LogForm : CBForm
    {
        private Dats dats;
        private bool ignoreComboBoxSelectedValueChange;
        private Regex initialFilter;
        private bool initialized;
        private System.Windows.Forms.Panel pnlHdr;
        private System.Windows.Forms.Label lblFilter;
        private StatusCtrl statusCtrl;
        private System.Windows.Forms.ComboBox cbxFilter;
        private ServerManager.Lib.Forms.CBTextBox txtUserFilter;
        private System.Windows.Forms.Button btnUserFilter;
        private System.Windows.Forms.Label lblUserFilter;
        private System.Windows.Forms.CheckBox chkUseRegEx;
        private System.Windows.Forms.Label lblHelp;
        private System.Windows.Forms.Button btnClearFilter;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Constructor
        /// </summary>
        public LogForm(Dats dats)
        {
            this.dats = dats;
            InitializeComponent();
            // The filter list is filled and its first entry, "(None)", selected before initialized
            // is set, so the SelectedValueChanged raised here does not load the log while the form
            // is still being built.
            cbxFilter.Items.AddRange(LogFilters);
            cbxFilter.SelectedIndex = 0;
            initialized = true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LogForm(Dats dats, Regex initialFilter) : this(dats)
        {
            // LogForm_Shown loads the log with this value first.
            this.initialFilter = initialFilter;
            // Putting the pattern in the text box with the regex box checked lets Apply reproduce
            // the same filter; the text change also enables the Apply and Clear buttons.
            txtUserFilter.Text = initialFilter.ToString();
            chkUseRegEx.Checked = true;
        }

        /// <summary>
        /// Implementation of IDisposable
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Visual Studio Component Designer initializer
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogForm));
            this.pnlHdr = new System.Windows.Forms.Panel();
            this.btnClearFilter = new System.Windows.Forms.Button();
            this.lblHelp = new System.Windows.Forms.Label();
            this.chkUseRegEx = new System.Windows.Forms.CheckBox();
            this.txtUserFilter = new ServerManager.Lib.Forms.CBTextBox();
            this.btnUserFilter = new System.Windows.Forms.Button();
            this.lblUserFilter = new System.Windows.Forms.Label();
            this.lblFilter = new System.Windows.Forms.Label();
            this.cbxFilter = new System.Windows.Forms.ComboBox();
            this.statusCtrl = new StatusCtrl();
            this.pnlHdr.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHdr
            // 
            this.pnlHdr.Controls.Add(this.btnClearFilter);
            this.pnlHdr.Controls.Add(this.lblHelp);
            this.pnlHdr.Controls.Add(this.chkUseRegEx);
            this.pnlHdr.Controls.Add(this.txtUserFilter);
            this.pnlHdr.Controls.Add(this.btnUserFilter);
            this.pnlHdr.Controls.Add(this.lblUserFilter);
            this.pnlHdr.Controls.Add(this.lblFilter);
            this.pnlHdr.Controls.Add(this.cbxFilter);
            this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHdr.Location = new System.Drawing.Point(0, 0);
            this.pnlHdr.Name = "pnlHdr";
            this.pnlHdr.Size = new System.Drawing.Size(632, 88);
            this.pnlHdr.TabIndex = 7;
            // 
            // btnClearFilter
            // 
            this.btnClearFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClearFilter.Enabled = false;
            this.btnClearFilter.Image = global::ServerManager.Lib.Properties.Resources.clear;
            this.btnClearFilter.Location = new System.Drawing.Point(568, 38);
            this.btnClearFilter.Name = "btnClearFilter";
            this.btnClearFilter.Size = new System.Drawing.Size(56, 24);
            this.btnClearFilter.TabIndex = 6;
            this.btnClearFilter.Text = "Clear";
            this.btnClearFilter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClearFilter.UseVisualStyleBackColor = true;
            this.btnClearFilter.Click += new System.EventHandler(this.btnClearFilter_Click);
            // 
            // lblHelp
            // 
            this.lblHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHelp.AutoSize = true;
            this.lblHelp.Location = new System.Drawing.Point(320, 65);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(262, 13);
            this.lblHelp.TabIndex = 8;
            this.lblHelp.Text = "Press Ctrl-C to copy the selected entry to the clipboard";
            // 
            // chkUseRegEx
            // 
            this.chkUseRegEx.AutoSize = true;
            this.chkUseRegEx.Location = new System.Drawing.Point(72, 64);
            this.chkUseRegEx.Name = "chkUseRegEx";
            this.chkUseRegEx.Size = new System.Drawing.Size(138, 17);
            this.chkUseRegEx.TabIndex = 4;
            this.chkUseRegEx.Text = "Use regular expressions";
            this.chkUseRegEx.UseVisualStyleBackColor = true;
            // 
            // txtUserFilter
            // 
            this.txtUserFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUserFilter.Location = new System.Drawing.Point(72, 40);
            this.txtUserFilter.Name = "txtUserFilter";
            this.txtUserFilter.Size = new System.Drawing.Size(416, 20);
            this.txtUserFilter.TabIndex = 3;
            this.txtUserFilter.TextChanged += new System.EventHandler(this.txtUserFilter_TextChanged);
            this.txtUserFilter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtUserFilter_KeyPress);
            // 
            // btnUserFilter
            // 
            this.btnUserFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUserFilter.Enabled = false;
            this.btnUserFilter.Image = global::ServerManager.Lib.Properties.Resources.filter;
            this.btnUserFilter.Location = new System.Drawing.Point(496, 38);
            this.btnUserFilter.Name = "btnUserFilter";
            this.btnUserFilter.Size = new System.Drawing.Size(64, 24);
            this.btnUserFilter.TabIndex = 5;
            this.btnUserFilter.Text = "Apply";
            this.btnUserFilter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnUserFilter.UseVisualStyleBackColor = true;
            this.btnUserFilter.Click += new System.EventHandler(this.btnUserFilter_Click);
            // 
            // lblUserFilter
            // 
            this.lblUserFilter.AutoSize = true;
            this.lblUserFilter.Location = new System.Drawing.Point(10, 43);
            this.lblUserFilter.Name = "lblUserFilter";
            this.lblUserFilter.Size = new System.Drawing.Size(54, 13);
            this.lblUserFilter.TabIndex = 2;
            this.lblUserFilter.Text = "&User filter:";
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(32, 11);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(32, 13);
            this.lblFilter.TabIndex = 0;
            this.lblFilter.Text = "&Filter:";
            // 
            // cbxFilter
            // 
            this.cbxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFilter.FormattingEnabled = true;
            this.cbxFilter.Location = new System.Drawing.Point(72, 8);
            this.cbxFilter.Name = "cbxFilter";
            this.cbxFilter.Size = new System.Drawing.Size(184, 21);
            this.cbxFilter.TabIndex = 1;
            this.cbxFilter.SelectedValueChanged += new System.EventHandler(this.cbxFilter_SelectedValueChanged);
            // 
            // statusCtrl
            // 
            this.statusCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusCtrl.Location = new System.Drawing.Point(0, 88);
            this.statusCtrl.MaxRowCount = 100000;
            this.statusCtrl.Name = "statusCtrl";
            this.statusCtrl.SeparatorColor = System.Drawing.Color.Silver;
            this.statusCtrl.ShowCustomizeSection = false;
            this.statusCtrl.Size = new System.Drawing.Size(632, 365);
            this.statusCtrl.TabIndex = 9;
            // 
            // LogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(632, 453);
            this.Controls.Add(this.statusCtrl);
            this.Controls.Add(this.pnlHdr);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "LogForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Service Log History";
            this.Load += new System.EventHandler(this.LogForm_Load);
            this.Shown += new System.EventHandler(this.LogForm_Shown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.LogForm_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.pnlHdr.ResumeLayout(false);
            this.pnlHdr.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Private Methods

        private void LogForm_Load(object sender, EventArgs e)
        {
            try 
            { 
                Cursor = Cursors.WaitCursor;
                Refresh();
                statusCtrl.LoadSettings(ListViewFileName);
            }
            catch (Exception ex) 
            { 
                // If the list settings cannot be loaded, the form reports the error and closes.
                CBMessageBox.Show(ex);
                Close(); 
            }
            Cursor = Cursors.Default;
        }

        private void LogForm_Shown(object sender, EventArgs e)
        {
            try 
            { 
                Cursor = Cursors.WaitCursor;
                Refresh();
                // Without an initial filter this is null, so GetLogFile is called with false and a
                // null key.
                LoadLogFile(initialFilter);
                
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
            Cursor = Cursors.Default;
        }

        private void LogForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try 
            { 
                Cursor = Cursors.WaitCursor;
                Refresh();
                statusCtrl.SaveSettings(ListViewFileName);
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
            Cursor = Cursors.Default;
        }

        private void Form_HelpRequested(object sender, HelpEventArgs e)
        {
            CBHelpNavigator.Show(167);
        }

        private void cbxFilter_SelectedValueChanged(object sender, EventArgs e)
        {
            // Ignores the change raised by the constructor while it fills the list.
            if (!initialized) return;
            try
            {
                // Set by btnUserFilter_Click while it resets the combo box, so the user filter it
                // is about to apply is neither cleared nor replaced.
                if (ignoreComboBoxSelectedValueChange) return;
                Cursor = Cursors.WaitCursor;
                Refresh();
                // Preset and user filters are exclusive; clearing the text also disables the Apply
                // and Clear buttons through txtUserFilter_TextChanged.
                txtUserFilter.Text = string.Empty;

                object filter = (cbxFilter.SelectedItem as LogFilter);
                if (filter == null)
                {
                    LoadLogFile(null);
                }
                else
                {
                    // For "(None)" this filter is null, which gives an unfiltered load; every
                    // other preset holds a Regex.
                    LoadLogFile((cbxFilter.SelectedItem as LogFilter).filter);
                }
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
            Cursor = Cursors.Default;
        }

        private void txtUserFilter_TextChanged(object sender, EventArgs e)
        {
            btnUserFilter.Enabled = !(string.IsNullOrEmpty(txtUserFilter.Text));
            btnClearFilter.Enabled = btnUserFilter.Enabled;
        }

        private void btnUserFilter_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Refresh();
                // Moving the combo box back to "(None)" would otherwise run
                // cbxFilter_SelectedValueChanged, which would clear the typed filter and reload;
                // the finally block always resets the flag.
                ignoreComboBoxSelectedValueChange = true;
                cbxFilter.SelectedIndex = 0;
                if (chkUseRegEx.Checked)
                {
                    // LoadLogFile sends only the pattern text, so building the Regex here mainly
                    // checks the pattern; an invalid one throws and is reported by the catch
                    // below.
                    Regex regEx = new Regex(txtUserFilter.Text, RegexOptions.IgnoreCase);
                    LoadLogFile(regEx);
                }
                else
                {
                    // Plain text is sent as a key string rather than a pattern.
                    LoadLogFile(txtUserFilter.Text);
                }
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
            finally { ignoreComboBoxSelectedValueChange = false; }
            Cursor = Cursors.Default;
        }

        private void txtUserFilter_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter applies the typed filter, as the Apply button does.
            if (e.KeyChar == (char)13) btnUserFilter_Click(null, null);
        }

        private void btnClearFilter_Click(object sender, EventArgs e)
        {
            // If the selection actually changes, this already reloads through
            // cbxFilter_SelectedValueChanged. The following call then loads again with an empty
            // key string.
            cbxFilter.SelectedIndex = 0;
            txtUserFilter.Text = string.Empty;
            btnUserFilter_Click(null, null);
        }

        #endregion

        #region Private Properties

        private string ListViewFileName 
        {
            get 
            {
                // Kept per user, so each user keeps their own list layout.
                return FileSystemHelper.UserApplicationDataPath + @"\ServiceLogHistoryCtrl.xml";
            }
        }

        #endregion 

        #region Private Methods

        private void LoadLogFile(object filter)
        {
            try
            {
                // A Regex sends its pattern with the flag set to true. Anything else goes with
                // false and the value as a string, which is null for no filter or for a non-string
                // object.
                Regex reFilter = filter as Regex;
                string keyFilter = filter as string;
                LogMessage[] msgs = (reFilter != null) ?
                    dats.IpcClient.GetLogFile(true, reFilter.ToString()) :
                    dats.IpcClient.GetLogFile(false, keyFilter);
                statusCtrl.LoadMessages(msgs);
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// A new array is built on each access. Index 0 must stay "(None)" with a null filter,
        /// because the constructor, btnUserFilter_Click and btnClearFilter_Click select index 0 to
        /// mean no preset. Each Regex is anchored at the start, so it matches only the leading
        /// "&lt;Name&gt;" tag. For example, "Notice and Higher" accepts an entry starting with
        /// "&lt;Warning&gt;" but not one starting with "&lt;Info&gt;".
        /// </summary>
        private static LogFilter[] LogFilters
        {
            get 
            {
                return new LogFilter[] {
                    new LogFilter("(None)", null), 
                    new LogFilter("Notice and Higher", new Regex(string.Format("^(<{0}>|<{1}>|<{2}>|<{3}>|<{4}>|<{5}>)",
                        Priority.Notice, Priority.Warning,
                        Priority.Error, Priority.Critical,
                        Priority.Alert, Priority.Emergency))),
                        
                    new LogFilter(Priority.Debug.ToString(),   new Regex("^<" + Priority.Debug.ToString() + ">")),
                    new LogFilter(Priority.Info.ToString(),    new Regex("^<" + Priority.Info.ToString() + ">")),
                    new LogFilter(Priority.Notice.ToString(),  new Regex("^<" + Priority.Notice.ToString() + ">")),
                    new LogFilter(Priority.Warning.ToString(), new Regex("^<" + Priority.Warning.ToString() + ">")),
                    new LogFilter(Priority.Critical.ToString(),new Regex("^<" + Priority.Critical.ToString() + ">")),
                    new LogFilter(Priority.Alert.ToString(),   new Regex("^<" + Priority.Alert.ToString() + ">")),
                    new LogFilter(Priority.Error.ToString(),   new Regex("^<" + Priority.Error.ToString() + ">"))
                };
            }
        }

        #endregion
    }
}
