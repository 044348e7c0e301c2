/*
 * Shows a spinner and a status label while work runs. The spinner's Active flag is the busy state:
 * Wait starts it and shows the control, Complete() stops it and hides the control, and
 * Complete(text) stops it but stays visible with a message.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
    public partial class WaitingCtrl : CBCtrl
    {
        private const string DEFAULT_TEXT = "Querying...";

        public WaitingCtrl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// When the flag is set and the spinner is already active, it throws instead of restarting;
        /// the label is reset to the default text in every case.
        /// </summary>
        public void Wait(bool throwAlreadyWaitingException)
        {
            if (throwAlreadyWaitingException)
            {
                if (this.lc.Active)
                {
                    throw new Exception(Lib.Properties.Resources.STR_CALCULATION_ALREADY_EXECUTING);
                }
            }
            this.lbl.Text = DEFAULT_TEXT;
            this.lc.Active = true;
            this.Visible = true;
        }

        public void Complete()
        {
            this.lc.Active = false;
            this.Visible = false;
        }

        /// <summary>
        /// Leaves the control visible so the message can be read after the spinner stops.
        /// </summary>
        public void Complete(string text)
        {
            this.lbl.Text = text;
            this.lc.Active = false;
            this.Visible = true;
        }

        public bool GetIsActive()
        {
            return this.lc.Active;
        }

        #region Properties

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(DEFAULT_TEXT)]
        public override string Text
        {
            get { return this.lbl.Text; }
            set { this.lbl.Text = value; }
        }

        #endregion
    }
}
