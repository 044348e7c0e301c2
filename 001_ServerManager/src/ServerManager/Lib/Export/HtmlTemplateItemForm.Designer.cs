using System;
using System.Windows.Forms;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Export {
    partial class HtmlTemplateItemForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HtmlTemplateItemForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkOverride = new System.Windows.Forms.CheckBox();
            this.lblFileName = new System.Windows.Forms.Label();
            this.btnOpenWith = new System.Windows.Forms.Button();
            this.txtFileName = new ServerManager.Lib.Forms.CBTextBox();
            this.selectHtmlTemplateCtrl = new ServerManager.Lib.Export.SelectHtmlTemplateCtrl();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(238, 152);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(150, 152);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkOverride
            // 
            this.chkOverride.AutoSize = true;
            this.chkOverride.Location = new System.Drawing.Point(16, 64);
            this.chkOverride.Name = "chkOverride";
            this.chkOverride.Size = new System.Drawing.Size(177, 17);
            this.chkOverride.TabIndex = 2;
            this.chkOverride.Text = "&Override default HTML template";
            this.chkOverride.UseVisualStyleBackColor = true;
            this.chkOverride.CheckedChanged += new System.EventHandler(this.chkOverride_CheckedChanged);
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(16, 18);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(124, 13);
            this.lblFileName.TabIndex = 0;
            this.lblFileName.Text = "&Default HTML Template:";
            // 
            // btnOpenWith
            // 
            this.btnOpenWith.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnOpenWith.Location = new System.Drawing.Point(61, 152);
            this.btnOpenWith.Name = "btnOpenWith";
            this.btnOpenWith.Size = new System.Drawing.Size(80, 24);
            this.btnOpenWith.TabIndex = 6;
            this.btnOpenWith.Text = "Open With...";
            this.btnOpenWith.Click += new System.EventHandler(this.btnOpenWith_Click);
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(16, 34);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            this.txtFileName.Size = new System.Drawing.Size(344, 20);
            this.txtFileName.TabIndex = 1;
            // 
            // selectHtmlTemplateCtrl
            // 
            this.selectHtmlTemplateCtrl.Enabled = false;
            this.selectHtmlTemplateCtrl.Location = new System.Drawing.Point(32, 88);
            this.selectHtmlTemplateCtrl.Name = "selectHtmlTemplateCtrl";
            this.selectHtmlTemplateCtrl.Size = new System.Drawing.Size(328, 24);
            this.selectHtmlTemplateCtrl.TabIndex = 3;
            this.selectHtmlTemplateCtrl.ValueChanged += new System.EventHandler(this.selectHtmlTemplateCtrl_ValueChanged);
            // 
            // HtmlTemplateItemForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(378, 183);
            this.Controls.Add(this.selectHtmlTemplateCtrl);
            this.Controls.Add(this.btnOpenWith);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.chkOverride);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HtmlTemplateItemForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select HTML Template";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button btnCancel;
        private Button btnOK;
        private CheckBox chkOverride;
        private Label lblFileName;
        private CBTextBox txtFileName;
        private Button btnOpenWith;
        private SelectHtmlTemplateCtrl selectHtmlTemplateCtrl;
    }
}
