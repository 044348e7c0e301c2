/*
 * Shows the progress of a report run in the background. When the form is shown, it starts the
 * engine with RunAsync, passing itself twice, and appends each status message to its list.
 * OnComplete and OnError release the engine, relabel the single button and pick the result; the
 * form closes at once only if "Automatically close" is checked. Until one of them runs, the button
 * cancels the engine.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports
{
	/// <summary>
	/// A modeless form to allow status messages on background reports to be displayed to the user
	/// </summary>
	public class ReportBackgroundStatusForm : CBForm, IStatus
	{
		private IReportBackgroundStatus engineImpl;
		/// <summary>
		/// This is the result the button returns. It starts as Cancel and becomes OK only after
		/// OnComplete.
		/// </summary>
		private DialogResult dialogResult = DialogResult.Cancel;

		#region Constructor

		public ReportBackgroundStatusForm(IReportBackgroundStatus engineImpl)
		{
			this.engineImpl = engineImpl;
			InitializeComponent();
		}
		#endregion

		#region Methods

		public void OnComplete()
		{
			this.Text = this.Text + " Complete";
			btnCancel.Text = "View Report";
			engineImpl = null; // release reference to the underlying activity...it should be done
			dialogResult = DialogResult.OK;
			if (chkAutoClose.Checked)
			{
				// When the form is shown as a dialog, setting DialogResult closes it at once;
				// otherwise the relabelled button closes it.
				this.DialogResult = dialogResult;
			}
		}
		public void OnError()
		{
			btnCancel.Text = "Close";
			engineImpl = null; // release reference to the underlying activity...it should be done
			dialogResult = DialogResult.Cancel;
			if (chkAutoClose.Checked)
			{
				this.DialogResult = dialogResult;
			}
		}

		#endregion

		#region Event Handlers

		private void Form_Shown(object sender, System.EventArgs e)
		{
			try
			{
				// Starting here means the window is already visible when the run begins.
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
				if (engineImpl != null)
				{
					// After OnComplete or OnError, engineImpl is null, so the button only closes
					// the form.
					engineImpl.Cancel();
				}
				this.DialogResult = dialogResult;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		public void Status(Priority pri, string msg)
		{
			lst.AppendStatus(pri, msg);
		}
		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show();
		}
		#endregion


		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private ServerManager.Lib.Logging.StatusCtrl lst;


		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportBackgroundStatusForm));
			this.btnCancel = new System.Windows.Forms.Button();
			this.lst = new ServerManager.Lib.Logging.StatusCtrl();
			this.chkAutoClose = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.Location = new System.Drawing.Point(496, 240);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 24);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lst
			// 
			this.lst.Anchor = ((AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lst.Location = new System.Drawing.Point(8, 8);
			this.lst.MessageColumnCaption = "Status";
			this.lst.Name = "lst";
			this.lst.SeparatorColor = System.Drawing.SystemColors.Control;
			this.lst.ShowCustomizeSection = false;
			this.lst.ShowHeaderSection = false;
			this.lst.ShowTime = false;
			this.lst.Size = new System.Drawing.Size(576, 224);
			this.lst.TabIndex = 1;
			// 
			// chkAutoClose
			// 
			this.chkAutoClose.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkAutoClose.AutoSize = true;
			this.chkAutoClose.Location = new System.Drawing.Point(8, 240);
			this.chkAutoClose.Name = "chkAutoClose";
			this.chkAutoClose.Size = new System.Drawing.Size(116, 17);
			this.chkAutoClose.TabIndex = 2;
			this.chkAutoClose.Text = "&Automatically close";
			this.chkAutoClose.UseVisualStyleBackColor = true;
			// 
			// ReportBackgroundStatusForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(592, 269);
			this.Controls.Add(this.chkAutoClose);
			this.Controls.Add(this.lst);
			this.Controls.Add(this.btnCancel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReportBackgroundStatusForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Executing Report...";
			this.Shown += new System.EventHandler(this.Form_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private CheckBox chkAutoClose;
	}
}
