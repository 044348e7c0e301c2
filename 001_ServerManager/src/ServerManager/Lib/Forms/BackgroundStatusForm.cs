/*
 * A status window that starts a background engine from its Shown event and passes itself as the
 * status sink, so the engine's messages arrive through Status. The engine ends the run by calling
 * OnComplete or OnError. Both switch the Cancel button to Close and drop the engine reference, so
 * a later click only closes the form. OnComplete may also set DialogResult, which closes a modally
 * shown form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;

using ServerManager.Lib;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Forms
{
    /// <summary>
    /// A status window that can be shown while the background engine is running.
    /// </summary>
    public class BackgroundStatusForm : CBForm, IStatus
    {
        private IBackgroundStatus engineImpl;
        private System.ComponentModel.IContainer components = null;
        private LineControl line;
        private System.Windows.Forms.Button btnCancel;
        private StatusCtrl lst;
        private System.Windows.Forms.Button btnViewReport;
        private CBTextBox lblStatus;

        /// <summary>
        /// Constructor
        /// </summary>
        public BackgroundStatusForm(IBackgroundStatus engineImpl)
        {
            this.engineImpl = engineImpl;
            // Required for Windows Form Designer support
            InitializeComponent();

            // These are set after InitializeComponent, which would otherwise overwrite them with
            // the designer's icon and its "Scanning..." title.
            this.Icon = engineImpl.Icon;
            this.Text = engineImpl.InitialMessage;
        }

        /// <summary>
        /// Sets the status window title.
        /// </summary>
        /// <param name="val"></param>
        public void SetStatusMessageTitle(string val)
        {
            lst.Text = val;
        }

        /// <summary>
        /// Is called when the activity is complete.
        /// </summary>
        public void OnComplete(System.Windows.Forms.DialogResult dialogResult)
        {
            this.Text = "Complete";
            btnCancel.Text = "Close";

            // The view button is shown only for a run that was not canceled and whose engine asks
            // for it. It carries DialogResult.Yes, so clicking it closes the form with Yes.
            if (!engineImpl.Canceled && engineImpl.DisplayViewButton)
            {
                // We ran to compleation, so enable the view report button...
                btnViewReport.Visible = true;
                btnViewReport.Focus();

                // Passing Yes closes the form at once, as if the report button had been clicked;
                // any other result leaves the form open for the user.
                if (dialogResult == System.Windows.Forms.DialogResult.Yes)
                    this.DialogResult = dialogResult;
            }
            else if (!lst.ContainsItems)
            {
                // If the engine was cancelled, but we don't have any errors/alerts etc, then
                // just close the form...
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }

            // With the engine cleared, btnCancel_Click skips Cancel, so a finished run is not
            // canceled again.
            engineImpl = null;
        }

        /// <summary>
        /// Is called if there was an error.
        /// </summary>
        public void OnError()
        {
            btnCancel.Text = "Close";
            engineImpl = null;
        }

        #region Event Handlers.

        private void Form_Shown(object sender, System.EventArgs e)
        {
            try
            {
                // Starting the run here rather than in the constructor puts the window on screen
                // before the engine reports anything.
                engineImpl.RunAsync(this, this);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The engine is null once it has completed or failed; otherwise the run is
                // canceled before the form closes.
                if (engineImpl != null)
                    engineImpl.Cancel();
                this.Close();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void BackgroundStatusForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show();
        }

        #endregion

        #region Implementation.

        public void Status(Priority pri, string msg)
        {
            // The status box always shows the latest message, and the list keeps every message.
            lblStatus.Text = msg;
            lst.AppendStatus(pri, msg);
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundStatusForm));
            this.line = new ServerManager.Lib.Forms.LineControl();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lst = new ServerManager.Lib.Logging.StatusCtrl();
            this.btnViewReport = new System.Windows.Forms.Button();
            this.lblStatus = new ServerManager.Lib.Forms.CBTextBox();
            this.SuspendLayout();
            // 
            // line
            // 
            this.line.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line.Location = new System.Drawing.Point(8, 232);
            this.line.Name = "line";
            this.line.Size = new System.Drawing.Size(576, 2);
            this.line.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(496, 240);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lst
            // 
            this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.Location = new System.Drawing.Point(16, 104);
            this.lst.MessageColumnCaption = "Errors";
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.Silver;
            this.lst.ShowCustomizeSection = false;
            this.lst.ShowTime = false;
            this.lst.Size = new System.Drawing.Size(560, 120);
            this.lst.TabIndex = 4;
            // 
            // btnViewReport
            // 
            this.btnViewReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewReport.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnViewReport.Location = new System.Drawing.Point(400, 240);
            this.btnViewReport.Name = "btnViewReport";
            this.btnViewReport.Size = new System.Drawing.Size(88, 24);
            this.btnViewReport.TabIndex = 0;
            this.btnViewReport.Text = "&View Report...";
            this.btnViewReport.UseVisualStyleBackColor = true;
            this.btnViewReport.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.BackColor = System.Drawing.SystemColors.Control;
            this.lblStatus.Location = new System.Drawing.Point(16, 8);
            this.lblStatus.Multiline = true;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.ReadOnly = true;
            this.lblStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.lblStatus.Size = new System.Drawing.Size(560, 88);
            this.lblStatus.TabIndex = 2;
            // 
            // BackgroundStatusForm
            // 
            this.AcceptButton = this.btnViewReport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(592, 269);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnViewReport);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.line);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackgroundStatusForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Scanning...";
            this.Shown += new System.EventHandler(this.Form_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BackgroundStatusForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
