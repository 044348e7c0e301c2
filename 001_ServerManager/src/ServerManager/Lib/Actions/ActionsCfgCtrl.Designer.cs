namespace ServerManager.Lib.Actions
{
   partial class ActionsCfgCtrl
   {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose(bool disposing)
      {
         if(disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.selectActionsCtrl = new ServerManager.Lib.Actions.SelectActionsCtrl();
         this.actionRulesCfgCtrl = new ServerManager.Lib.Actions.ActionRulesCfgCtrl();
         this.SuspendLayout();
         // 
         // selectActionsCtrl
         // 
         this.selectActionsCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.selectActionsCtrl.Location = new System.Drawing.Point(0, 0);
         this.selectActionsCtrl.Name = "selectActionsCtrl";
         this.selectActionsCtrl.Size = new System.Drawing.Size(272, 96);
         this.selectActionsCtrl.TabIndex = 0;
         // 
         // actionRulesCfgCtrl
         // 
         this.actionRulesCfgCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.actionRulesCfgCtrl.Location = new System.Drawing.Point(0, 104);
         this.actionRulesCfgCtrl.Name = "actionRulesCfgCtrl";
         this.actionRulesCfgCtrl.Size = new System.Drawing.Size(272, 48);
         this.actionRulesCfgCtrl.TabIndex = 1;
         this.actionRulesCfgCtrl.ValueChanged += new System.EventHandler(this.actionRulesCfgCtrl_ValueChanged);
         // 
         // ActionsCfgCtrl
         // 
         this.Controls.Add(this.selectActionsCtrl);
         this.Controls.Add(this.actionRulesCfgCtrl);
         this.Name = "DMActionsCfgCtrl";
         this.Size = new System.Drawing.Size(272, 152);
         this.ResumeLayout(false);
      }

      private ActionRulesCfgCtrl actionRulesCfgCtrl;
      private SelectActionsCtrl selectActionsCtrl;
   }
}
