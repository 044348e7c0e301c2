/*
 * WinForms user control for editing an AccountManagementSecurityGroupFilterCfg, with a text box
 * for the group name and a check box for grouping entries by group. Setting Value loads the config
 * into both controls and only then turns on the change handlers. After that, each handler copies a
 * differing control value back into the config and calls FilterValueChanged.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement;

#endregion

namespace ServerManager.Lib.Logs.EventLogs.Filters.AccountManagement.SecurityGroup
{
    public class AccountManagementSecurityGroupFilterCfgCtrl : BaseFilterCfgCtrl
    {
        private AccountManagementSecurityGroupFilterCfg cfg;
        /// <summary>
        /// Stays false until Value is first set. While false, the change events raised as the
        /// controls are filled are ignored, and cfg is never touched while it may still be null.
        /// </summary>
        private bool initialized;
        private System.ComponentModel.IContainer components = null;
        private ServerManager.Lib.Forms.CBTextBox txtGroup;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.CheckBox chk;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private void InitializeComponent()
        {
            this.txtGroup = new ServerManager.Lib.Forms.CBTextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.chk = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtUser
            // 
            this.txtGroup.Location = new System.Drawing.Point(72, 45);
            this.txtGroup.Name = "txtUser";
            this.txtGroup.Size = new System.Drawing.Size(136, 20);
            this.txtGroup.TabIndex = 2;
            this.txtGroup.TextChanged += new System.EventHandler(this.txtUser_TextChanged);
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(29, 48);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(39, 13);
            this.lblUser.TabIndex = 1;
            this.lblUser.Text = "Group:";
            // 
            // chk
            // 
            this.chk.AutoSize = true;
            this.chk.Location = new System.Drawing.Point(72, 136);
            this.chk.Name = "chk";
            this.chk.Size = new System.Drawing.Size(133, 17);
            this.chk.TabIndex = 4;
            this.chk.Text = "&Group entries by group";
            this.chk.UseVisualStyleBackColor = true;
            this.chk.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 88);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(408, 48);
            this.label1.TabIndex = 3;
            this.label1.Text = "Grouping the entries by group enables frequency rules to be applied.  For example " +
                "when grouped you can receive real-time notification when a group is changed 3 tim" +
                "es within a 5 minute period.";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(408, 32);
            this.label2.TabIndex = 0;
            this.label2.Text = "Optionally specify the group to filter on.  For example to see all updates to the" +
                " Administrators group, type Administrators.";
            // 
            // SecurityGroupFilterCfgCtrl
            // 
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chk);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtGroup);
            this.Name = "SecurityGroupFilterCfgCtrl";
            this.Size = new System.Drawing.Size(440, 236);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public AccountManagementSecurityGroupFilterCfgCtrl()
        {
            InitializeComponent();
        }

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseFilterCfg Value
        {
            get
            {
                return (cfg);
            }
            set
            {
                base.Value = value;

                // A config of any other filter type makes this cast throw InvalidCastException.
                cfg = (AccountManagementSecurityGroupFilterCfg)value;

                txtGroup.Text = cfg.GroupName;
                chk.Checked = cfg.GroupBy;

                // Set only after both controls hold the config's values, so loading does not count
                // as a user edit.
                initialized = true;
            }
        }

        #endregion

        #region Event Handlers

        private void txtUser_TextChanged(object sender, EventArgs e)
        {
            if (initialized == false) return;

            // Skips FilterValueChanged when the text already equals the stored name.
            if (cfg.GroupName != txtGroup.Text)
            {
                cfg.GroupName = txtGroup.Text;

                FilterValueChanged();
            }
        }

        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            if (initialized == false) return;

            if (cfg.GroupBy != chk.Checked)
            {
                cfg.GroupBy = chk.Checked;

                FilterValueChanged();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
    }
}
