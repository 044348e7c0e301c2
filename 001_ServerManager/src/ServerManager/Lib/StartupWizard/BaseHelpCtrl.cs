/*
 * Wizard page that shows nothing but a caller-supplied HTML text; the welcome and help pages
 * derive from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.StartupWizard
{
    #region  BaseHelpCtrl

    public class BaseHelpCtrl : BaseStartupWizardPageCtrl
    {
        private System.ComponentModel.IContainer components;
        private CBWebBrowserCtrl htmlViewer;

        public BaseHelpCtrl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The image goes to the base page Initialize, and the HTML string is rendered in the
        /// viewer, which is anchored on all sides and grows with the page.
        /// </summary>
        public void Initialize(Dats dats,
                               List<IpcServerTreeNode> tns,
                               Image image,
                               String htmlHelp)
        {
            this.Initialize(dats,
                            tns,
                            image);
            this.htmlViewer.SetDocumentText(htmlHelp);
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
            this.SuspendLayout();
            // 
            // htmlViewer
            // 
            this.htmlViewer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.htmlViewer.Location = new Point(224, 0);
            this.htmlViewer.MinimumSize = new Size(20, 20);
            this.htmlViewer.Name = "htmlViewer";
            this.htmlViewer.ScrollBarsEnabled = false;
            this.htmlViewer.Size = new Size(568, 536);
            this.htmlViewer.TabIndex = 0;
            this.htmlViewer.TabStop = false;
            // 
            // BaseHelpCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.htmlViewer);
            this.Name = "BaseHelpCtrl";
            this.Controls.SetChildIndex(this.htmlViewer, 0);
            this.ResumeLayout(false);
        }
    }

    #endregion
}
