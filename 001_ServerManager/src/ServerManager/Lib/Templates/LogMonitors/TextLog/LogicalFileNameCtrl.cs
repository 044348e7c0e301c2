using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    /// <summary>
    /// Edits whether the selected masks show their files under one logical file name, and that
    /// name. The name is written to every mask; an empty box leaves differing names as they are.
    /// </summary>
    public class LogicalFileNameCtrl : CBCtrl
    {
        bool initialized;
        List<IEntryPatternCfg> cfgs = new List<IEntryPatternCfg>();

        private CheckBox chkUseLogicalFileName;
        private Label lblLogicalFileName;
        private TextBox txtLogicalFileName;

        public event EventHandler ValueChanged;

        public LogicalFileNameCtrl()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IEntryPatternCfg> Values
        {
            set
            {
                cfgs = (value ?? new List<IEntryPatternCfg>()).Where(i => i != null).ToList();
                initialized = false;
                List<bool> uses = cfgs.Select(i => i.UseLogicalFileName).Distinct().ToList();
                chkUseLogicalFileName.CheckState = uses.Count == 0 ? CheckState.Unchecked
                    : uses.Count > 1 ? CheckState.Indeterminate
                    : uses[0] ? CheckState.Checked : CheckState.Unchecked;
                List<string> names = cfgs.Select(i => i.LogicalFileName).Distinct().ToList();
                txtLogicalFileName.Text = names.Count == 1 ? names[0] : string.Empty;
                txtLogicalFileName.Enabled = chkUseLogicalFileName.CheckState != CheckState.Unchecked;
                Enabled = cfgs.Count > 0;
                initialized = true;
            }
        }

        void chkUseLogicalFileName_CheckStateChanged(object sender, EventArgs e)
        {
            txtLogicalFileName.Enabled = chkUseLogicalFileName.CheckState != CheckState.Unchecked;
            if (!initialized || chkUseLogicalFileName.CheckState == CheckState.Indeterminate)
                return;
            foreach (IEntryPatternCfg cfg in cfgs)
                cfg.UseLogicalFileName = chkUseLogicalFileName.Checked;
            OnValueChanged(e);
        }

        void txtLogicalFileName_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;
            foreach (IEntryPatternCfg cfg in cfgs)
                cfg.LogicalFileName = txtLogicalFileName.Text;
            OnValueChanged(e);
        }

        void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        private void InitializeComponent()
        {
            this.chkUseLogicalFileName = new CheckBox();
            this.lblLogicalFileName = new Label();
            this.txtLogicalFileName = new TextBox();
            this.SuspendLayout();
            this.chkUseLogicalFileName.AutoSize = true;
            this.chkUseLogicalFileName.Location = new System.Drawing.Point(0, 0);
            this.chkUseLogicalFileName.Text = "&Use a logical file name for the files of these masks";
            this.chkUseLogicalFileName.TabIndex = 0;
            this.chkUseLogicalFileName.CheckStateChanged += new EventHandler(this.chkUseLogicalFileName_CheckStateChanged);
            this.lblLogicalFileName.AutoSize = true;
            this.lblLogicalFileName.Location = new System.Drawing.Point(16, 35);
            this.lblLogicalFileName.Text = "Logical file &name:";
            this.txtLogicalFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtLogicalFileName.Location = new System.Drawing.Point(128, 32);
            this.txtLogicalFileName.Size = new System.Drawing.Size(296, 20);
            this.txtLogicalFileName.TabIndex = 2;
            this.txtLogicalFileName.TextChanged += new EventHandler(this.txtLogicalFileName_TextChanged);
            this.Controls.Add(this.chkUseLogicalFileName);
            this.Controls.Add(this.lblLogicalFileName);
            this.Controls.Add(this.txtLogicalFileName);
            this.Name = "LogicalFileNameCtrl";
            this.Size = new System.Drawing.Size(440, 64);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
