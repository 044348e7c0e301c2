using System;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Actions
{
    /// <summary>
    /// Dialog that edits one action, a new one (in a group) or a copy of an existing one. OK
    /// validates and stores it; Value is then the stored action.
    /// </summary>
    public class ActionCfgForm : CBForm
    {
        private readonly Dats dats;

        public ActionCfgForm(Dats dats, uint groupId)
            : this(dats, new ActionCfg(dats, ActionTypes.Email, groupId))
        {
        }

        /// <summary>
        /// A null action starts a new one at the top level.
        /// </summary>
        public ActionCfgForm(Dats dats, ActionCfg actionCfg)
        {
            this.dats = dats;
            InitializeComponent();
            ctrl.Initialize(dats);
            ctrl.Value = actionCfg == null ? new ActionCfg(dats) : actionCfg.IsNew ? actionCfg : new ActionCfg(dats, actionCfg, false);
            Text = ctrl.Value.IsNew ? "New Action" : "Action Properties - " + ctrl.Value.Name;
        }

        /// <summary>The stored action, once OK was pressed.</summary>
        public ActionCfg Value { get; private set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                SetWaitCursor();
                ctrl.ValidateConfiguration();
                dats.ActionsDat.SetItem(ctrl.Value, true);
                Value = ctrl.Value;
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            finally
            {
                SetDefaultCursor();
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            try
            {
                ctrl.ValidateConfiguration();
                CBMessageBox.ShowInformation(ctrl.Value.Test());
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ctrl = new ServerManager.Lib.Actions.ActionCtrl();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ctrl
            // 
            this.ctrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrl.Location = new System.Drawing.Point(8, 8);
            this.ctrl.Name = "ctrl";
            this.ctrl.Size = new System.Drawing.Size(640, 480);
            this.ctrl.TabIndex = 0;
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnTest.Location = new System.Drawing.Point(8, 496);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(80, 24);
            this.btnTest.TabIndex = 1;
            this.btnTest.Text = "&Test";
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(480, 496);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(568, 496);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // ActionCfgForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(656, 528);
            this.Controls.Add(this.ctrl);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.Name = "ActionCfgForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private ActionCtrl ctrl;
        private Button btnTest;
        private Button btnOK;
        private Button btnCancel;

        #endregion
    }
}
