/*
 * Closing help page of the wizard; marking it as the last page makes the form label Next as
 * Finished.
 */
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.StartupWizard
{
    #region  GettingHelpCtrl

    public class GettingHelpCtrl : BaseHelpCtrl
    {
        public GettingHelpCtrl()
        {
            this.IsLastPage = true;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GettingHelpCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "GettingHelpCtrl";
            this.ResumeLayout(false);
        }
    }

    #endregion
}
