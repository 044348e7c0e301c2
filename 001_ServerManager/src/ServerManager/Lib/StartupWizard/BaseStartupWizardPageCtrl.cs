using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.StartupWizard
{
    #region  BaseStartupWizardPageCtrl

    /// <summary>
    /// Page of the startup wizard: the step's picture fills the left column (the pages put their
    /// own controls from x = 224 on); Initialize hands the page the connection it configures and
    /// the servers the wizard was opened for.
    /// </summary>
    public class BaseStartupWizardPageCtrl : CBWizardBasePageCtrl
    {
        protected Dats dats;
        protected List<IpcServerTreeNode> tns;
        private PictureBox pic;

        public BaseStartupWizardPageCtrl()
        {
            this.InitializeComponent();
        }

        public void Initialize(Dats dats,
                               List<IpcServerTreeNode> tns,
                               Image image)
        {
            this.dats = dats;
            this.tns = tns;
            this.pic.Image = image;
        }

        private void InitializeComponent()
        {
            this.pic = new PictureBox();
            this.SuspendLayout();
            // 
            // pic
            // 
            this.pic.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.pic.Location = new Point(0, 0);
            this.pic.Name = "pic";
            this.pic.Size = new Size(216, 537);
            this.pic.TabStop = false;
            // 
            // BaseStartupWizardPageCtrl
            // 
            this.Controls.Add(this.pic);
            this.Name = "BaseStartupWizardPageCtrl";
            this.Size = new Size(794, 537);
            this.ResumeLayout(false);
        }
    }

    #endregion
}
