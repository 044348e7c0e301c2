/*
 * Document view that frames a SyslogConsolidatedLogCtrl with a header. The image reflects the
 * repository's role, the title names the host and the detail line names the database. Initialize
 * must be called with the id to display: it sets up the base view first, then the header, then
 * passes the same dats and id to the inner control.
 */
using System.Windows.Forms;
using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

using System.ComponentModel;

namespace ServerManager.Lib.LogRepository
{
    public class SyslogDocumentViewCtrl : ServerManager.Lib.Forms.BaseDocumentViewCtrl
    {
        public SyslogDocumentViewCtrl()
        {
            InitializeComponent();
        }
        
        public void Initialize(Dats dats, RepositorySyslogId repLog)
        {
            base.Initialize(dats);

            // Archive and auxiliary repositories get their own images; every other role, including
            // the primary LogRepository role, gets the default image.
            switch (repLog.DataProviderCfg.Role)
            {
                case DataProviderRoles.ArchiveLogRepository:
                    Image = Resources.log_repository_archive_alpha_32;
                    break;
                case DataProviderRoles.AuxilaryLogRepository:
                    Image = Resources.log_repository_aux_alpha_32;
                    break;
                default:
                    Image = Resources.log_repository_alpha_32;
                    break;
            }

            // For host web01 the title reads web01\Syslog (Consolidated Log); the backslash is
            // escaped in the format string.
            Title = string.Format("{0}\\Syslog (Consolidated Log)", repLog.Host);
            Detail = string.Format("Database: {0}", repLog.DataProviderCfg.Name);

            this.syslogConsolidatedLogCtrl.Initialize(dats, repLog);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private SyslogConsolidatedLogCtrl syslogConsolidatedLogCtrl;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.syslogConsolidatedLogCtrl = new SyslogConsolidatedLogCtrl();
            this.SuspendLayout();
            // 
            // syslogConsolidatedLogCtrl
            // 
            this.syslogConsolidatedLogCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.syslogConsolidatedLogCtrl.Location = new System.Drawing.Point(0, 64);
            this.syslogConsolidatedLogCtrl.Name = "syslogConsolidatedLogCtrl";
            this.syslogConsolidatedLogCtrl.Size = new System.Drawing.Size(640, 416);
            this.syslogConsolidatedLogCtrl.TabIndex = 5;
            // 
            // SyslogDocumentViewCtrl
            // 
            this.Controls.Add(this.syslogConsolidatedLogCtrl);
            this.Name = "SyslogDocumentViewCtrl";
            this.TitleCtrlAlignTexts = true;
            this.Controls.SetChildIndex(this.syslogConsolidatedLogCtrl, 0);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
