/*
 * Holds the report configurations being edited by a report configuration control and exposes them
 * either as a whole list or as a single report, which is the first in the list. Initialize stores
 * the data access object for later use. OnValueChanged lets derived controls raise ValueChanged
 * with whatever sender they pass in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports
{
    public class BaseReportTypeCfgCtrl : CBCtrl
    {
        #region Protected Fields

        protected bool initialized;
        protected Dats dats;

        #endregion
        #region Constructors

        public BaseReportTypeCfgCtrl()
        {
        }

        #endregion
        #region Events

        public event EventHandler ValueChanged;

        #endregion
        #region Public Functions

        public virtual void Initialize(Dats dats)
        {
            this.dats = dats;
        }

        #endregion
        #region Public Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual List<ReportCfg> Values
        {
            get { return cfgs; }
            set
            {
                // A null assignment becomes an empty list, so this setter never leaves cfgs null;
                // any other list is kept by reference, not copied.
                if (value == null)
                {
                    cfgs = new List<ReportCfg>();
                }
                else
                {
                    cfgs = value;
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ReportCfg Value
        {
            get
            {
                // Returns null for an empty list; with several reports only the first is returned.
                if (this.cfgs != null && this.cfgs.Count > 0)
                {
                    return this.cfgs[0];
                }
                return null;
            }
            set
            {
                // Replaces the whole list: a non-null value gives a one-item list, null gives an
                // empty one.
                cfgs = new List<ReportCfg>();
                if (value != null)
                {
                    cfgs.Add(value);
                }
            }
        }

        #endregion
        #region Protected Functions

        protected void OnValueChanged(object sender, EventArgs e)
        {
            if (this.ValueChanged != null)
            {
                this.ValueChanged(sender, e);
            }
        }

        #endregion
        #region Protected Fields

        protected List<ReportCfg> cfgs = new List<ReportCfg>();

        #endregion
    }
}
