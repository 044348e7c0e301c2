/*
 * A fixed modal dialog that asks which kind of logs to export: event logs, syslogs or text logs.
 * OK stores the checked choice in Value and closes with DialogResult.OK. Cancel closes through the
 * button's designer-set DialogResult.Cancel without touching Value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logs;

namespace ServerManager.Lib.LogRepository
{
    public class SelectLogTypeForm : Form
    {
        #region Declare Instance Variables

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private ServerManager.Lib.Forms.LineControl lineControl1;
        private System.Windows.Forms.RadioButton radioButton3;

        /// <summary>
        /// Read it only after the dialog returns OK. Until then it holds default(LogType).
        /// </summary>
        public LogType Value;

        #endregion Declare Instance Variables

        #region Constructors and Destructors

        public SelectLogTypeForm()
        {
            this.InitializeComponent();
        }

        #endregion Constructors and Destructors

        #region Private Methods

        private void btnOK_Click(
            object Sender,
            System.EventArgs e)
        {
            // The three radio buttons share the form as container, so only one is checked. The
            // first starts checked, so OK always sets one of the three values.
            if (this.radioButton1.Checked)
            {
                Value = LogType.EventLog;
            }
            if (this.radioButton2.Checked)
            {
                Value = LogType.Syslog;
            }
            if (this.radioButton3.Checked)
            {
                Value = LogType.TextLog;
            }
                
            // Setting DialogResult on a modal form closes it and becomes ShowDialog's return
            // value.
            DialogResult = DialogResult.OK;
        }
        #endregion Private Methods

        #region Exposed Methods

        protected override void Dispose(
                bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Exposed Methods

        #region Designer Methods

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectLogTypeForm));
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(56, 48);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(79, 17);
            this.radioButton1.TabIndex = 1;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "&Event Logs";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(56, 72);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(61, 17);
            this.radioButton2.TabIndex = 2;
            this.radioButton2.Text = "&Syslogs";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(159, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select the type of logs to export:";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(109, 136);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(21, 136);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lineControl1
            // 
            this.lineControl1.Location = new System.Drawing.Point(8, 128);
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.Size = new System.Drawing.Size(192, 2);
            this.lineControl1.TabIndex = 11;
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Location = new System.Drawing.Point(56, 96);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(72, 17);
            this.radioButton3.TabIndex = 3;
            this.radioButton3.Text = "&Text Logs";
            this.radioButton3.UseVisualStyleBackColor = true;
            // 
            // SelectLogTypeForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(210, 167);
            this.Controls.Add(this.radioButton3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lineControl1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.radioButton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectLogTypeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Log Type";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Designer Methods
    }
}
