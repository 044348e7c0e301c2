/*
 * Edits one or more report configurations by hosting a type-specific control in the fill panel
 * and, for some types, a host assignment control on the right behind a splitter. Initialize(Dats)
 * must run first, because the stored data access object is handed to each type-specific control
 * created later. Assigning Values or Value rebuilds the view from the new list, taking the type
 * from the first report. Changes from either child are re-raised as this control's ValueChanged,
 * and host assignment changes are passed between the two children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports
{
    public partial class ReportCfgCtrl : CBCtrl
    {
        #region Private Fields

        private BaseReportCfgCtrl reportCfgCtrl;
        /// <summary>
        /// The type the current type-specific control was created for; it is compared with the
        /// first report's type to decide whether that control must be replaced.
        /// </summary>
        private ReportTypes reportCfgCtrlType;
        private Dats dats;

        #endregion
        #region Constructors

        public ReportCfgCtrl()
        {
            InitializeComponent();
        }

        #endregion
        #region Events

        public event EventHandler ValueChanged;

        #endregion
        #region Public Functions

        public void Initialize(Dats dats)
        {
            this.dats = dats;
            assignmentCtrl.Initialize(dats);
        }

        #endregion
        #region Public Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ReportCfg> Values
        {
            get { return cfgs; }
            set
            {
                if (value == null)
                {
                    cfgs = new List<ReportCfg>();
                }
                else
                {
                    cfgs = value;
                }
                // Every assignment, even of the same list, refreshes both child controls.
                Initialize();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportCfg Value
        {
            get
            {
                if (this.cfgs != null && this.cfgs.Count > 0)
                {
                    return this.cfgs[0];
                }
                return null;
            }
            set
            {
                cfgs = new List<ReportCfg>();
                if (value != null)
                {
                    cfgs.Add(value);
                }
                Initialize();
            }
        }

        #endregion
        #region Private Functions

        private void Initialize()
        {
            // An empty list clears the assignment control and takes the type-specific control out
            // of the panel, so a later non-empty assignment creates a new one even for the same
            // type.
            if (cfgs.Count == 0)
            {
                //  clear
                assignmentCtrl.Values = null;
                reportCfgCtrl = null;
                pnlCtrl.Controls.Clear();
            }
            else
            {
                assignmentCtrl.Values = cfgs;

                //  specific report
                switch (cfgs[0].BaseCfg.Type)
                {
                    // These six report types hide the splitter and the host assignment pane; every
                    // other type shows them.
                    case ReportTypes.DuplicateFiles:
                    case ReportTypes.AccessPermissions:
                    case ReportTypes.LargestFiles:
                    case ReportTypes.RecentlyAccessedFiles:
                    case ReportTypes.LeastAccessedFiles:
                    case ReportTypes.TextLog:
                        splitter.Visible = false;
                        assignmentCtrl.Visible = false;
                        break;
                    default:
                        splitter.Visible = true;
                        assignmentCtrl.Visible = true;
                        break;
                }
                // The type-specific control is created from the first report's type and replaced
                // when that type changes. Later assignments of the same type only pass it the new list.
                if (reportCfgCtrl == null || reportCfgCtrlType != cfgs[0].BaseCfg.Type)
                {
                    // The handlers are detached before disposal so the old control can no longer
                    // reach OnValueChanged or OnHostReportAssignmentsChanged.
                    if (reportCfgCtrl != null)
                    {
                        reportCfgCtrl.HostReportAssignmentsChanged -= new EventHandler(OnHostReportAssignmentsChanged);
                        reportCfgCtrl.ValueChanged -= new EventHandler(OnValueChanged);
                        pnlCtrl.Controls.Clear();
                        reportCfgCtrl.Dispose();
                    }
                    reportCfgCtrlType = cfgs[0].BaseCfg.Type;
                    reportCfgCtrl = ReportFactory.GetReportCfgCtrl(cfgs[0].BaseCfg.Type);
                    reportCfgCtrl.Initialize(dats);
                    reportCfgCtrl.HostReportAssignmentsChanged += new EventHandler(OnHostReportAssignmentsChanged);
                    reportCfgCtrl.ValueChanged += new EventHandler(OnValueChanged);
                    pnlCtrl.Controls.Add(reportCfgCtrl);
                    reportCfgCtrl.Focus();
                }
                // Runs whether or not the control was just created, so a kept control also
                // receives the current list.
                reportCfgCtrl.Values = cfgs;
            }
        }

        #endregion
        #region Public Functions

        /// <summary>
        /// Does nothing when no report is loaded, since reportCfgCtrl is then null.
        /// </summary>
        public void ValidateConfiguration()
        {
            if (reportCfgCtrl != null)
            {
                reportCfgCtrl.ValidateConfiguration();
            }
        }

        #endregion
        #region Private Functions

        /// <summary>
        /// True as soon as any report has a changed configuration, host assignment or host group
        /// assignment; false for an empty list.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                foreach (ReportCfg cfg in cfgs)
                {
                    if (cfg.IsDirty)
                    {
                        return true;
                    }

                    if (cfg.AssignedHostsIsDirty)
                    {
                        return true;
                    }

                    if (cfg.AssignedHostGroupsIsDirty)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Replaces the child's sender with this control, so listeners see the host rather than the
        /// type-specific editor.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, e);
            }
        }

        /// <summary>
        /// The type-specific control reports host assignment changes, and the assignment pane
        /// reloads its host list to match.
        /// </summary>
        private void OnHostReportAssignmentsChanged(object sender, EventArgs e)
        {
            assignmentCtrl.PopulateAssignedHosts();
        }

        /// <summary>
        /// The type-specific control is told about assignment changes before listeners of this
        /// control hear of them.
        /// </summary>
        private void assignmentCtrl_ValueChanged(object sender, EventArgs e)
        {
            if (reportCfgCtrl != null)
            {
                reportCfgCtrl.OnHostAssignmentsChanged();
            }
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, e);
            }
        }
        #endregion
        #region Private Fields

        private List<ReportCfg> cfgs = new List<ReportCfg>();
        #endregion
    }
}
