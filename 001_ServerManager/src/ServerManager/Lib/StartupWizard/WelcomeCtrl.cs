/*
 * Opening page of the wizard: a BaseHelpCtrl whose image and HTML text come from Initialize.
 */
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.StartupWizard
{
    #region  WelcomeCtrl

    public class WelcomeCtrl : BaseHelpCtrl
    {
        public WelcomeCtrl()
        {
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WelcomeCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "WelcomeCtrl";
            this.ResumeLayout(false);
        }
    }

    #endregion
}
