/*
 * Binds an EmailClientCfg object to WinForms controls so a user can edit SMTP server, login,
 * sender and throttle settings and send a test email. Setting Value loads the object into the
 * controls while initialized is false, so the change handlers ignore those writes; after that,
 * each handler writes its one field straight back into the same object and raises ValueChanged.
 * Initialize must supply the Dats before a test is run, because btnTest_Click reaches the server
 * through dats.IpcClient. Log lines from the test come back through the IFunctionObserver methods
 * and are shown as coloured rows in the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using System.Drawing;

namespace ServerManager.Lib.Email
{
    public partial class EmailClientCfgCtrl : CBCtrl, IFunctionObserver
    {
        /// <summary>
        /// One row of test output; both column accessors cast each list item to this type to read
        /// its text and font colour.
        /// </summary>
        private class StatusItem
        {
            public Color color;
            public string msg;

            public StatusItem(Color color, string msg)
            {
                this.color = color;
                this.msg = msg;
            }
        }

        //=====================================================================
        public event EventHandler ValueChanged;

        //=====================================================================
        private bool initialized;
        /// <summary>
        /// The only column in lst, kept in a field so lst_SizeChanged can resize it later.
        /// </summary>
        private Column messageColumn;
        /// <summary>
        /// Null until Initialize is called.
        /// </summary>
        private Dats dats;
        /// <summary>
        /// The object being edited, not a copy, so the caller's object changes with every handled
        /// edit.
        /// </summary>
        private EmailClientCfg cfg;

        //=====================================================================
        public EmailClientCfgCtrl()
        {
            // Must run first, since the lines below use lst, hlpLogin and cbxThrottle, which it
            // creates.
            InitializeComponent();
            hlpLogin.TitleText = "Sending email through Exchange Server";
            hlpLogin.MessageText = Resources.OPTIONS_TAB_EMAIL_LOGIN_HELP;

            this.messageColumn = new Column("msg", "Test Output", 300, delegate(Object item) {
                return ((StatusItem)item).msg;
            });
            this.messageColumn.ColumnItemFontColorAccessor = delegate(Object item)
            {
                return ((StatusItem)item).color;
            };
            this.messageColumn.SortOrder = SortOrder.None;
            this.messageColumn.VerticalAlignment = BinaryComponents.SuperList.VerticalAlignment.Top;
            // Subtracting the scroll bar width keeps wrapped text inside the visible area; for
            // example a client width of 316 and a 17-pixel scroll bar give a column width of 299.
            this.messageColumn.Width = lst.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;
            this.messageColumn.WrapText = true;
            this.lst.Columns.Add(this.messageColumn);

            // The handler casts the selected index back to ThrottlePeriodUnits, so an item's
            // position in this list has to equal its numeric value.
            this.cbxThrottle.DataSource = Enum.GetValues(typeof(ThrottlePeriodUnits));
        }

        //=====================================================================
        public void Initialize(Dats dats)
        {
            this.dats = dats;
        }

        //=====================================================================
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public EmailClientCfg Value
        {
            get { return this.cfg; }
            set
            {
                this.cfg = value;
                // A null value is stored, but the controls keep showing whatever they held before.
                if (this.cfg == null)
                    return;
                // Clearing the flag while PopulateControls sets each control stops the change
                // handlers from writing the same values back and raising ValueChanged during
                // loading.
                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }

        //=====================================================================
        private void txtMailHost_TextChanged(object sender, EventArgs e)
        {
            // Ignores the change raised while Value is loading the controls; every handler below
            // starts with this guard.
            if (!this.initialized)
                return;
            try
            {
                this.cfg.Host = this.txtMailHost.Text;
                // TextChanged fires per keystroke, so typing a host of 10 characters updates cfg
                // and raises ValueChanged 10 times.
                this.OnValueChanged();
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        //=====================================================================
        private void txtPort_TextChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
                return;
            try
            {
                UInt16 value;

                // Empty, non-numeric, negative or over-65535 text, such as "70000", throws here;
                // the catch shows a message box and cfg.Port keeps its previous value.
                if (!UInt16.TryParse(this.txtPort.Text, out value))
                    throw new Exception(Properties.Resources.STR_USHORT_1_FF_ERROR);
                this.cfg.Port = value;
                this.OnValueChanged();
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        //=====================================================================
        private void cbxSecurityType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
                return;
            try
            {
                // Indexes 0, 1 and 2 stand for None, SSL/TLS and STARTTLS and are cast through
                // Byte to SecurityTypes, so the item order must match that enum's numbers;
                // PopulateControls does the reverse cast.
                this.cfg.SecurityType = (SecurityTypes)(Byte)this.cbxSecurityType.SelectedIndex;
                this.OnValueChanged();
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        //=====================================================================
        private void txtMailUser_TextChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
                return;
            try
            {
                this.cfg.User = this.txtMailUser.Text;
                this.OnValueChanged();
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        //=====================================================================
        private void txtMailPswd_TextChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
                return;
            try
            {
                // The password is written as typed, one character at a time, like the other text
                // fields.
                this.cfg.Pswd = this.txtMailPswd.Text;
                this.OnValueChanged();
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        //=====================================================================
        private void txtMailFromName_TextChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
                return;
            try
            {
                this.cfg.FromName = this.txtMailFromName.Text;
                this.OnValueChanged();
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        //=====================================================================
        private void txtMailFromAddress_TextChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
                return;
            try
            {
                this.cfg.FromAddr = this.txtMailFromAddress.Text;
                this.OnValueChanged();
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        //=====================================================================
        private void chkThrottle_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
                return;
            try
            {
                // Only the on/off flag changes here; count, period and unit keep their values
                // whether the box is checked or not.
                this.cfg.Throttle = this.chkThrottle.Checked;
                this.OnValueChanged();
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        //=====================================================================
        private void txtThrottleCount_TextChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
                return;
            try
            {
                ushort value;

                // Text that is not a whole number from 1 to 65535 leaves ThrottleCount unchanged.
                if (!ushort.TryParse(this.txtThrottleCount.Text, out value) || value == 0)
                    throw new Exception(Properties.Resources.STR_USHORT_1_FF_ERROR);
                this.cfg.ThrottleCount = value;
                this.OnValueChanged();
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        //=====================================================================
        private void txtThrottlePeriod_TextChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
                return;
            try
            {
                ushort value;

                // Same rule as the count: failed text keeps the previous ThrottlePeriod.
                if (!ushort.TryParse(this.txtThrottlePeriod.Text, out value) || value == 0)
                    throw new Exception(Properties.Resources.STR_USHORT_1_FF_ERROR);
                this.cfg.ThrottlePeriod = value;
                this.OnValueChanged();
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        //=====================================================================
        private void cbxThrottle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
                return;
            try
            {
                // Same index-to-enum cast as the security type, relying on the DataSource order
                // set in the constructor.
                this.cfg.ThrottlePeriodUnits = (ThrottlePeriodUnits)(Byte)this.cbxThrottle.SelectedIndex;
                this.OnValueChanged();
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        //=====================================================================
        private void txtTestEmail_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPress reports Enter as a carriage return, so pressing Enter in the address box
            // runs the same test as the button.
            if (e.KeyChar == '\r')
                this.btnTest_Click(sender, e);
        }

        //=====================================================================
        private void btnTest_Click(object sender, EventArgs e)
        {
            String email;
            EmailClientCfg clone;

            //-----------------------------------------------------------------
            try
            {
                // The default cursor is restored after the try/catch, so it resets after a success
                // or after a failure shown in the message box.
                this.SetWaitCursor();
                // Clears the previous run's rows before new log messages arrive.
                this.lst.ClearItems();
                email = this.txtTestEmail.Text.Trim();
                // The trimmed address is checked before any server call; an invalid one throws and
                // goes to the message box.
                SmtpMail.ValidateEmailAddresses(email);
                // The test is given a new EmailClientCfg built from cfg rather than the edited
                // object itself.
                clone = new EmailClientCfg(this.cfg);

                //-------------------------------------------------------------
                this.dats.IpcClient.TestEmailServerCfg(clone, email, this);
                // Reached only when TestEmailServerCfg returns without throwing; this control was
                // passed as the observer, so log lines from the test arrive through
                // MessagesReceivied.
                CBMessageBox.ShowInformation("Successfully sent test email message.");
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }

            //-----------------------------------------------------------------
            this.SetDefaultCursor();
        }

        //=====================================================================
        private void lst_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // Same width rule as in the constructor, reapplied whenever the anchored list is
                // resized.
                this.messageColumn.Width = this.lst.ClientSize.Width -
                    SystemInformation.VerticalScrollBarWidth;
            }
            catch (Exception)
            {
                // Ignore these
            }
        }

        //=====================================================================
        public void MessagesReceivied(FunctionLogMessage[] msgs)
        {
            // Each message becomes one row coloured by its Type: Default uses the control's
            // ForeColor, RequestSent blue, RequestReceived green; any other type adds no row.
            foreach (FunctionLogMessage msg in msgs)
            {
                switch (msg.Type)
                {
                    case LogMessageTypes.Default:
                        AppendStatus(new StatusItem(this.ForeColor, msg.Msg));
                        break;
                    case LogMessageTypes.RequestSent:
                        AppendStatus(new StatusItem(Color.Blue, msg.Msg));
                        break;
                    case LogMessageTypes.RequestReceived:
                        AppendStatus(new StatusItem(Color.Green, msg.Msg));
                        break;
                }
            }
        }
        //=====================================================================
        public void OnComplete()
        {
        }
        //=====================================================================
        public void OnError(Exception ex)
        {
        }
        //=====================================================================
        private void AppendStatus(StatusItem itm)
        {
            // SynchroniseWithUINow makes the new item part of the list the UI shows before IndexOf
            // and EnsureVisible look for it; selecting it keeps the newest line in view.
            this.lst.Items.Add(itm);
            this.lst.Items.SynchroniseWithUINow();
            if (this.lst.Items.IndexOf(itm) >= 0)
            {
                this.lst.SelectedItems.Clear();
                this.lst.SelectedItems.Add(itm);
                this.lst.EnsureVisible(itm);
            }
            // One row is added per call, so removing the oldest when the count passes 1000 holds
            // the list at 1000; the 1001st row drops row 0.
            if (this.lst.Items.Count > 1000)
                this.lst.Items.Remove(this.lst.Items[0]);
            this.lst.Refresh();
        }

        //=====================================================================
        private void OnValueChanged()
        {
            // With no subscriber the event is skipped rather than invoked on null.
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        //=====================================================================
        private void PopulateControls()
        {
            // Each assignment raises its control's change handler, which returns at once because
            // Value cleared initialized before calling this.
            this.txtMailHost.Text = this.cfg.Host;
            this.txtPort.Text = this.cfg.Port.ToString();
            this.cbxSecurityType.SelectedIndex = (Byte)this.cfg.SecurityType;
            this.txtMailUser.Text = this.cfg.User;
            this.txtMailPswd.Text = this.cfg.Pswd;
            this.txtMailFromName.Text = this.cfg.FromName;
            this.txtMailFromAddress.Text = this.cfg.FromAddr;
            this.chkThrottle.Checked = this.cfg.Throttle;
            this.txtThrottleCount.Text = this.cfg.ThrottleCount.ToString();
            this.txtThrottlePeriod.Text = this.cfg.ThrottlePeriod.ToString();
            // The unit is chosen by matching the enum name to the combo text, since the DataSource
            // items show the enum names.
            this.cbxThrottle.Text = this.cfg.ThrottlePeriodUnits.ToString();
        }
    }
}
