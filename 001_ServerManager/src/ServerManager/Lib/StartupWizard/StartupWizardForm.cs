using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Properties;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.StartupWizard
{
    #region  StartupWizardForm

    /// <summary>
    /// The configuration wizard shown on first connection and from the Tools menu: Welcome, the
    /// choice between a database and the file system, then (for a database) the history, primary
    /// log and archive log repositories, and last Getting Help. Each page is built when Next leaves the
    /// page before it, since Back drops the page it leaves.
    /// </summary>
    public class StartupWizardForm : BaseStartupWizardForm
    {
        private readonly Dats dats;
        private readonly List<IpcServerTreeNode> tns;

        public StartupWizardForm(Dats dats,
                                 List<IpcServerTreeNode> tns)
        {
            this.dats = dats;
            this.tns = tns;
            this.Text = "Configuration Wizard";

            WelcomeCtrl welcome = new WelcomeCtrl();
            welcome.Initialize(dats, tns, Resources.startup_wizard_welcome1, Resources.startup_wizard_welcome);
            this.Append(welcome);
        }

        protected override void OnNextClick()
        {
            // A page that does not validate throws, and the wizard stays on it.
            this.CurrentPageCtrl.ValidateConfiguration();
            if (this.CurrentPageCtrl.IsLastPage)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }
            this.Append(this.CreateNextPage());
            base.OnNextClick();
        }

        private BaseStartupWizardPageCtrl CreateNextPage()
        {
            if (this.CurrentPageCtrl is WelcomeCtrl)
            {
                DataProviderCtrl ctrl = new DataProviderCtrl();
                ctrl.Initialize(this.dats, this.tns);
                return ctrl;
            }
            DataProviderCtrl dataProviderCtrl = this.CurrentPageCtrl as DataProviderCtrl;
            if (dataProviderCtrl != null && !dataProviderCtrl.GetUseFileSystem())
            {
                HistoryRepositoryCtrl ctrl = new HistoryRepositoryCtrl();
                ctrl.Initialize(this.dats, this.tns);
                return ctrl;
            }
            if (this.CurrentPageCtrl is HistoryRepositoryCtrl)
            {
                PrimaryLogRepositoryCtrl ctrl = new PrimaryLogRepositoryCtrl();
                ctrl.Initialize(this.dats, this.tns);
                return ctrl;
            }
            if (this.CurrentPageCtrl is PrimaryLogRepositoryCtrl)
            {
                ArchiveLogRepositoryCtrl ctrl = new ArchiveLogRepositoryCtrl();
                ctrl.Initialize(this.dats, this.tns);
                return ctrl;
            }
            GettingHelpCtrl gettingHelp = new GettingHelpCtrl();
            gettingHelp.Initialize(this.dats, this.tns, Resources.startup_wizard_getting_help1, Resources.startup_wizard_getting_help);
            return gettingHelp;
        }
    }

    #endregion
}
