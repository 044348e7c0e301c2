/*
 * Wizard page that asks whether to keep data in a database or only in the file system. After
 * Initialize loads its image and HTML, callers read the choice through GetUseFileSystem.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.StartupWizard
{
    #region DataProviderCtrl

    public class DataProviderCtrl : BaseStartupWizardPageCtrl
    {
        private System.ComponentModel.IContainer components;
        private CBWebBrowserCtrl htmlViewer;
        private RadioButton rdoFileSystem;
        private RadioButton rdoDatabase;

        public DataProviderCtrl()
        {
            this.InitializeComponent();
        }

        public Boolean GetUseFileSystem()
        {
            // The two radio buttons share this page, so only one is checked at a time; Use a
            // database starts checked, so this returns false until the user picks the file system.
            return this.rdoFileSystem.Checked;
        }

        public void Initialize(Dats dats,
                               List<IpcServerTreeNode> tns)
        {
            this.Initialize(dats,
                            tns,
                            Properties.Resources.startup_wizard_data_provider1);

            this.htmlViewer.SetDocumentText(Properties.Resources.startup_wizard_data_provider);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.htmlViewer = new CBWebBrowserCtrl();
            this.rdoFileSystem = new RadioButton();
            this.rdoDatabase = new RadioButton();
            this.SuspendLayout();
            // 
            // htmlViewer
            // 
            this.htmlViewer.Location = new Point(224, 0);
            this.htmlViewer.MinimumSize = new Size(20, 20);
            this.htmlViewer.Name = "htmlViewer";
            this.htmlViewer.ScrollBarsEnabled = false;
            this.htmlViewer.Size = new Size(568, 272);
            this.htmlViewer.TabIndex = 0;
            this.htmlViewer.TabStop = false;
            // 
            // rdoFileSystem
            // 
            this.rdoFileSystem.AutoSize = true;
            this.rdoFileSystem.Location = new Point(368, 336);
            this.rdoFileSystem.Name = "rdoFileSystem";
            this.rdoFileSystem.Size = new Size(185, 17);
            this.rdoFileSystem.TabIndex = 2;
            this.rdoFileSystem.TabStop = true;
            this.rdoFileSystem.Text = "No thanks, just use the file system";
            this.rdoFileSystem.UseVisualStyleBackColor = true;
            // 
            // rdoDatabase
            // 
            this.rdoDatabase.AutoSize = true;
            this.rdoDatabase.Checked = true;
            this.rdoDatabase.Location = new Point(368, 312);
            this.rdoDatabase.Name = "rdoDatabase";
            this.rdoDatabase.Size = new Size(100, 17);
            this.rdoDatabase.TabIndex = 1;
            this.rdoDatabase.TabStop = true;
            this.rdoDatabase.Text = "Use a database";
            this.rdoDatabase.UseVisualStyleBackColor = true;
            // 
            // DataProviderCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.rdoDatabase);
            this.Controls.Add(this.rdoFileSystem);
            this.Controls.Add(this.htmlViewer);
            this.Name = "DataProviderCtrl";
            this.Controls.SetChildIndex(this.htmlViewer, 0);
            this.Controls.SetChildIndex(this.rdoFileSystem, 0);
            this.Controls.SetChildIndex(this.rdoDatabase, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    #endregion
}
