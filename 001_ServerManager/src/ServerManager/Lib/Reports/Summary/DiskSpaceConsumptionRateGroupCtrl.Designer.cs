using System.ComponentModel;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.Summary {
    partial class DiskSpaceConsumptionRateGroupCtrl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Component Designer generated code
        private Panel pnl;
        #endregion
    }
}
