/*
 * Edits one or more SMART disk-monitor template configurations at once in a tabbed WinForms
 * control. Setting Value or Values keeps only the loaded configs whose BaseCfg is a
 * SmartTemplateCfg, then pushes them into the child controls on the General, Disks, Actions and
 * Advanced tabs. Edits come back through child ValueChanged events, which are forwarded by
 * OnValueChanged, or through the two checkbox handlers, which write straight into every selected
 * config. The initialized flag is cleared while the controls are filled, so checkbox events raised
 * during that step are not written back.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Actions;
using System.Text;

namespace ServerManager.Lib.Templates.DiskMonitors.Smart
{
   public class TemplateCfgCtrl : BaseTemplateCfgCtrl
   {
      /// <summary>
      /// Stays false while PopulateControls runs. The checkbox handlers return early until it is
      /// true, so check changes made in code do not overwrite the configs.
      /// </summary>
      bool initialized = false;

      private IContainer components = null;
      private TabPage tpActions;
      private RecoveryActionIdsCtrl recoveryActionIdsCtrl;
      private CheckBox chkOnlyFireWhenSiblingsAreOK;
      private ActionsCfgCtrl triggerActionsCtrl;
      private Label label4;
      private PictureBox pictureBox2;
      private PictureBox picError;
      private Label label1;
      private ActionsCfgCtrl errorActionsCtrl;
      private TabPage tpNetNames;
      private CheckBox chkScanAllDiskShares;
      private AssignNetNamesCtrl assignNetNamesCtrl;
      private Label lblNetNames;
      private TabPage tpGeneral;
      private GeneralScanCtrl generalCtrl;
      private TabControl tabCtrl;
      private TabPage tpAdvanced;
      private AdvancedCtrl advancedCtrl;
      private NetNameExclusionsCtrl exclusionsCtrl;

      /// <summary>
      /// The subset of cfgs whose BaseCfg is a SmartTemplateCfg. Configs of other types are left
      /// out of every SMART-specific control and check.
      /// </summary>
      List<SmartTemplateCfg> typeCfgs = new List<SmartTemplateCfg>();

      public TemplateCfgCtrl()
      {
         InitializeComponent();
         this.assignNetNamesCtrl.AssignHostClicked += new SelectHostCtrl2.AssignClickedDelegate(AssignClicked);
      }

      /// <summary>
      /// Passes the same Dats to the base and to each child control that edits part of the
      /// configuration.
      /// </summary>
      public override void Initialize(Dats dats)
      {
         base.Initialize(dats);

         this.generalCtrl.Initialize(dats);
         this.assignNetNamesCtrl.Initialize(dats);
         this.triggerActionsCtrl.Initialize(dats);
         this.recoveryActionIdsCtrl.Initialize(dats);
         this.errorActionsCtrl.Initialize(dats);
         this.advancedCtrl.Initialize(dats);
      }

      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public override List<TemplateCfg> Values
      {
         set
         {
            base.Values = value;
            
            // Rebuilds typeCfgs from the cfgs the base setter has just stored, so it has to come
            // after base.Values.
            var s = from i in this.cfgs
                     where i.BaseCfg is SmartTemplateCfg
                     select i.BaseCfg as SmartTemplateCfg;
            typeCfgs = s.ToList();

            // Cleared around PopulateControls so the CheckStateChanged handlers ignore the changes
            // it makes.
            this.initialized = false;

            this.PopulateControls();
            
            this.initialized = true;
         }
      }

      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public override TemplateCfg Value
      {
         set
         {
            base.Value = value;

            var s = from i in this.cfgs
                     where i.BaseCfg is SmartTemplateCfg
                     select i.BaseCfg as SmartTemplateCfg;

            typeCfgs = s.ToList();

            this.initialized = false;

            this.PopulateControls();
            
            this.initialized = true;
         }
      }

      /// <summary>
      /// Runs the general checks over all cfgs first, then the schedule and path checks for each
      /// SMART config. On the first failure it switches to the tab holding the faulty setting and
      /// rethrows, so the caller still receives the error.
      /// </summary>
      public override void ValidateConfiguration()
      {
         foreach (TemplateCfg cfg in this.cfgs)
         {
            try
            {
               cfg.ValidateGeneral();
            }
            catch (Exception)
            {
               this.tabCtrl.SelectedTab = this.tpGeneral;
               throw;
            }
         }

         foreach (SmartTemplateCfg cfg in this.typeCfgs)
         {
            try
            {
               cfg.ValidateSchedule();
            }
            catch (Exception)
            {
               this.tabCtrl.SelectedTab = this.tpGeneral;
               throw;
            }
            
            
            try
            {
               cfg.ValidatePaths();
            }
            catch (Exception)
            {
               this.tabCtrl.SelectedTab = this.tpNetNames;
               throw;
            }
         }
      }

      /// <summary>
      /// Forwards each child control's ValueChanged to this control's own change notification.
      /// </summary>
      private void OnValueChanged(object sender, EventArgs e)
      {
         this.OnValueChanged();
      }

      private void chkScanAllDiskShares_CheckStateChanged(object sender, EventArgs e)
      {
         // Visibility is set before the initialized check, so it also tracks the box while the
         // controls are being filled. With Indeterminate, both controls are hidden.
         this.exclusionsCtrl.Visible = chkScanAllDiskShares.CheckState == CheckState.Checked;
         this.assignNetNamesCtrl.Visible = chkScanAllDiskShares.CheckState == CheckState.Unchecked;

         if (!initialized)
         {   return; }
         
         try
         {
            foreach (SmartTemplateCfg cfg in this.typeCfgs)
            {
               // An Indeterminate state matches no case, so each config keeps its own value.
               switch (this.chkScanAllDiskShares.CheckState)
               {
                  case CheckState.Unchecked:
                     cfg.ScanAllDiskShares = false;
                     break;
                  case CheckState.Checked:
                     cfg.ScanAllDiskShares = true;
                     break;
               }
            }
            
            // Reloads the net-name controls because the switch above changes which of them is in
            // use.
            this.PopulateNetNameControls();

            this.OnValueChanged();
         }
         catch (Exception ex)
         {
            CBMessageBox.Show(ex);
         }
      }

      private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, EventArgs e)
      {
         if (!initialized)
         {   return; }
         
         try
         {
            foreach (SmartTemplateCfg cfg in this.typeCfgs)
            {
               // As above, Indeterminate leaves every config's flag as it was.
               switch (this.chkOnlyFireWhenSiblingsAreOK.CheckState)
               {
                  case CheckState.Unchecked:
                     cfg.OnlyFireWhenSiblingsAreOK = false;
                     break;
                  case CheckState.Checked:
                     cfg.OnlyFireWhenSiblingsAreOK = true;
                     break;
               }
            }
            
            this.OnValueChanged();
         }
         catch (Exception ex)
         {
            CBMessageBox.Show(ex);
         }
      }

      private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
      {
         try
         {
            // Items can be directly assigned to the host.  
            // Need to check for any new items that are added.
            
            if (this.tabCtrl.SelectedTab == this.tpNetNames)
            {
               // Receives the full cfgs list rather than typeCfgs.
               this.assignNetNamesCtrl.SetTemplateValues(cfgs);
            }
         }
         catch (Exception ex)
         {
            CBMessageBox.Show(ex);
         }


      }

      /// <summary>
      /// Fills every child from the current configs. CBControl.SetCheckBox gets one bool per SMART
      /// config. The default branch below covers any state other than Checked or Unchecked, such as
      /// Indeterminate, and hides both net-name controls.
      /// </summary>
      private void PopulateControls()
      {
         this.generalCtrl.Values = this.cfgs;
         
         CBControl.SetCheckBox(
            (from i in this.typeCfgs select i.ScanAllDiskShares).ToList(), 
            this.chkScanAllDiskShares);
         
         switch (chkScanAllDiskShares.CheckState)
         {
            case CheckState.Unchecked:
               this.exclusionsCtrl.Visible = false;
               this.assignNetNamesCtrl.Visible = true;
               break;
            case CheckState.Checked:
               this.assignNetNamesCtrl.Visible = false;
               this.exclusionsCtrl.Visible = true;
               break;
            default:
               this.exclusionsCtrl.Visible = false;
               this.assignNetNamesCtrl.Visible = false;
               break;
         }
      
         this.PopulateNetNameControls();
         
         // Each action control gets one entry per SMART config, in typeCfgs order.
         var a = from i in this.typeCfgs
                     select i.TriggerActionsCfg;
         this.triggerActionsCtrl.Values = a.ToList();

         var b = from i in this.typeCfgs
                     select i.RecoveryActionIdsCfg;
         this.recoveryActionIdsCtrl.Values = b.ToList();

         var c = from i in this.typeCfgs
                 select i.ErrorActionsCfg;
         this.errorActionsCtrl.Values = c.ToList();

         CBControl.SetCheckBox(
            (from i in this.typeCfgs select i.OnlyFireWhenSiblingsAreOK).ToList(), 
            this.chkOnlyFireWhenSiblingsAreOK);

         // The advanced tab is given the whole Values list, not only the SMART subset.
         this.advancedCtrl.Values = this.Values;
      }
      
      private void PopulateNetNameControls()
      {
         // Both controls get separate lists over the same configs. Only one of them is visible at
         // a time, chosen by chkScanAllDiskShares.
         var c = from i in this.typeCfgs select i as INetNamesCfg;
         this.assignNetNamesCtrl.Values = c.ToList();
         this.exclusionsCtrl.Values = c.ToList();
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Lays out four tabs in the order General, Disks, Actions, Advanced. On the Disks tab,
      /// exclusionsCtrl and assignNetNamesCtrl sit at the same position, and assignNetNamesCtrl
      /// starts hidden. The ValueChanged event of each editing child is wired to OnValueChanged.
      /// </summary>
      private void InitializeComponent()
      {
         ComponentResourceManager resources = new ComponentResourceManager(typeof(TemplateCfgCtrl));
         this.tpActions = new TabPage();
         this.recoveryActionIdsCtrl = new RecoveryActionIdsCtrl();
         this.chkOnlyFireWhenSiblingsAreOK = new CheckBox();
         this.triggerActionsCtrl = new ActionsCfgCtrl();
         this.label4 = new Label();
         this.pictureBox2 = new PictureBox();
         this.picError = new PictureBox();
         this.label1 = new Label();
         this.errorActionsCtrl = new ActionsCfgCtrl();
         this.tpNetNames = new TabPage();
         this.exclusionsCtrl = new NetNameExclusionsCtrl();
         this.chkScanAllDiskShares = new CheckBox();
         this.assignNetNamesCtrl = new AssignNetNamesCtrl();
         this.lblNetNames = new Label();
         this.tpGeneral = new TabPage();
         this.generalCtrl = new GeneralScanCtrl();
         this.tabCtrl = new TabControl();
         this.tpAdvanced = new TabPage();
         this.advancedCtrl = new AdvancedCtrl();
         this.tpActions.SuspendLayout();
         ((ISupportInitialize)(this.pictureBox2)).BeginInit();
         ((ISupportInitialize)(this.picError)).BeginInit();
         this.tpNetNames.SuspendLayout();
         this.tpGeneral.SuspendLayout();
         this.tabCtrl.SuspendLayout();
         this.tpAdvanced.SuspendLayout();
         this.SuspendLayout();
         // 
         // tpActions
         // 
         this.tpActions.Controls.Add(this.recoveryActionIdsCtrl);
         this.tpActions.Controls.Add(this.chkOnlyFireWhenSiblingsAreOK);
         this.tpActions.Controls.Add(this.triggerActionsCtrl);
         this.tpActions.Controls.Add(this.label4);
         this.tpActions.Controls.Add(this.pictureBox2);
         this.tpActions.Controls.Add(this.picError);
         this.tpActions.Controls.Add(this.label1);
         this.tpActions.Controls.Add(this.errorActionsCtrl);
         this.tpActions.Location = new System.Drawing.Point(4, 22);
         this.tpActions.Name = "tpActions";
         this.tpActions.Padding = new Padding(3);
         this.tpActions.Size = new System.Drawing.Size(632, 454);
         this.tpActions.TabIndex = 7;
         this.tpActions.Text = "Actions";
         this.tpActions.UseVisualStyleBackColor = true;
         // 
         // recoveryActionIdsCtrl
         // 
         this.recoveryActionIdsCtrl.Location = new System.Drawing.Point(296, 16);
         this.recoveryActionIdsCtrl.Name = "recoveryActionIdsCtrl";
         this.recoveryActionIdsCtrl.Size = new System.Drawing.Size(256, 120);
         this.recoveryActionIdsCtrl.TabIndex = 2;
         this.recoveryActionIdsCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
         // 
         // chkOnlyFireWhenSiblingsAreOK
         // 
         this.chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
         this.chkOnlyFireWhenSiblingsAreOK.Location = new System.Drawing.Point(296, 384);
         this.chkOnlyFireWhenSiblingsAreOK.Name = "chkOnlyFireWhenSiblingsAreOK";
         this.chkOnlyFireWhenSiblingsAreOK.Size = new System.Drawing.Size(264, 17);
         this.chkOnlyFireWhenSiblingsAreOK.TabIndex = 4;
         this.chkOnlyFireWhenSiblingsAreOK.Text = "&Only fire error actions when sibling monitors are OK";
         this.chkOnlyFireWhenSiblingsAreOK.UseVisualStyleBackColor = true;
         this.chkOnlyFireWhenSiblingsAreOK.CheckStateChanged += new EventHandler(this.chkOnlyFireWhenSiblingsAreOK_CheckStateChanged);
         // 
         // triggerActionsCtrl
         // 
         this.triggerActionsCtrl.Location = new System.Drawing.Point(16, 40);
         this.triggerActionsCtrl.Name = "triggerActionsCtrl";
         this.triggerActionsCtrl.Size = new System.Drawing.Size(264, 152);
         this.triggerActionsCtrl.TabIndex = 1;
         this.triggerActionsCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
         // 
         // label4
         // 
         this.label4.AutoSize = true;
         this.label4.Location = new System.Drawing.Point(40, 19);
         this.label4.Name = "label4";
         this.label4.Size = new System.Drawing.Size(80, 13);
         this.label4.TabIndex = 0;
         this.label4.Text = "Trigger actions:";
         // 
         // pictureBox2
         // 
         this.pictureBox2.Image = Properties.Resources.critical_alpha;
         this.pictureBox2.Location = new System.Drawing.Point(16, 16);
         this.pictureBox2.Name = "pictureBox2";
         this.pictureBox2.Size = new System.Drawing.Size(16, 16);
         this.pictureBox2.SizeMode = PictureBoxSizeMode.AutoSize;
         this.pictureBox2.TabIndex = 34;
         this.pictureBox2.TabStop = false;
         // 
         // picError
         // 
         this.picError.Image = Properties.Resources.error_alpha;
         this.picError.Location = new System.Drawing.Point(296, 200);
         this.picError.Name = "picError";
         this.picError.Size = new System.Drawing.Size(16, 16);
         this.picError.SizeMode = PictureBoxSizeMode.AutoSize;
         this.picError.TabIndex = 30;
         this.picError.TabStop = false;
         // 
         // label1
         // 
         this.label1.Location = new System.Drawing.Point(320, 200);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(200, 32);
         this.label1.TabIndex = 3;
         this.label1.Text = "Fire a error alert when service is unable to scan the disk(s):";
         // 
         // errorActionsCtrl
         // 
         this.errorActionsCtrl.Location = new System.Drawing.Point(296, 232);
         this.errorActionsCtrl.Name = "errorActionsCtrl";
         this.errorActionsCtrl.Size = new System.Drawing.Size(264, 152);
         this.errorActionsCtrl.TabIndex = 12;
         this.errorActionsCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
         // 
         // tpNetNames
         // 
         this.tpNetNames.Controls.Add(this.exclusionsCtrl);
         this.tpNetNames.Controls.Add(this.chkScanAllDiskShares);
         this.tpNetNames.Controls.Add(this.assignNetNamesCtrl);
         this.tpNetNames.Controls.Add(this.lblNetNames);
         this.tpNetNames.Location = new System.Drawing.Point(4, 22);
         this.tpNetNames.Name = "tpNetNames";
         this.tpNetNames.Padding = new Padding(3);
         this.tpNetNames.Size = new System.Drawing.Size(632, 454);
         this.tpNetNames.TabIndex = 6;
         this.tpNetNames.Text = "Disks";
         this.tpNetNames.UseVisualStyleBackColor = true;
         // 
         // exclusionsCtrl
         // 
         this.exclusionsCtrl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
         this.exclusionsCtrl.Location = new System.Drawing.Point(16, 120);
         this.exclusionsCtrl.Name = "exclusionsCtrl";
         this.exclusionsCtrl.Size = new System.Drawing.Size(416, 320);
         this.exclusionsCtrl.TabIndex = 7;
         this.exclusionsCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
         // 
         // chkScanAllDiskShares
         // 
         this.chkScanAllDiskShares.AutoSize = true;
         this.chkScanAllDiskShares.Location = new System.Drawing.Point(16, 96);
         this.chkScanAllDiskShares.Name = "chkScanAllDiskShares";
         this.chkScanAllDiskShares.Size = new System.Drawing.Size(208, 17);
         this.chkScanAllDiskShares.TabIndex = 1;
         this.chkScanAllDiskShares.Text = "Monitor all disk shares (e.g. c$, d$, e$)";
         this.chkScanAllDiskShares.UseVisualStyleBackColor = true;
         this.chkScanAllDiskShares.CheckStateChanged += new EventHandler(this.chkScanAllDiskShares_CheckStateChanged);
         // 
         // assignNetNamesCtrl
         // 
         this.assignNetNamesCtrl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
         this.assignNetNamesCtrl.Location = new System.Drawing.Point(16, 120);
         this.assignNetNamesCtrl.Name = "assignNetNamesCtrl";
         this.assignNetNamesCtrl.Size = new System.Drawing.Size(600, 320);
         this.assignNetNamesCtrl.TabIndex = 2;
         this.assignNetNamesCtrl.Visible = false;
         this.assignNetNamesCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
         // 
         // lblNetNames
         // 
         this.lblNetNames.Location = new System.Drawing.Point(16, 16);
         this.lblNetNames.Name = "lblNetNames";
         this.lblNetNames.Size = new System.Drawing.Size(424, 72);
         this.lblNetNames.TabIndex = 0;
         this.lblNetNames.Text = resources.GetString("lblNetNames.Text");
         // 
         // tpGeneral
         // 
         this.tpGeneral.Controls.Add(this.generalCtrl);
         this.tpGeneral.Location = new System.Drawing.Point(4, 22);
         this.tpGeneral.Name = "tpGeneral";
         this.tpGeneral.Padding = new Padding(3);
         this.tpGeneral.Size = new System.Drawing.Size(632, 454);
         this.tpGeneral.TabIndex = 0;
         this.tpGeneral.Text = "General";
         this.tpGeneral.UseVisualStyleBackColor = true;
         // 
         // generalCtrl
         // 
         this.generalCtrl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
         this.generalCtrl.Location = new System.Drawing.Point(16, 16);
         this.generalCtrl.Name = "generalCtrl";
         this.generalCtrl.Size = new System.Drawing.Size(600, 368);
         this.generalCtrl.TabIndex = 0;
         this.generalCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
         // 
         // tabCtrl
         // 
         this.tabCtrl.Controls.Add(this.tpGeneral);
         this.tabCtrl.Controls.Add(this.tpNetNames);
         this.tabCtrl.Controls.Add(this.tpActions);
         this.tabCtrl.Controls.Add(this.tpAdvanced);
         this.tabCtrl.Dock = DockStyle.Fill;
         this.tabCtrl.Location = new System.Drawing.Point(0, 0);
         this.tabCtrl.Name = "tabCtrl";
         this.tabCtrl.SelectedIndex = 0;
         this.tabCtrl.Size = new System.Drawing.Size(640, 480);
         this.tabCtrl.TabIndex = 0;
         this.tabCtrl.SelectedIndexChanged += new EventHandler(this.tabCtrl_SelectedIndexChanged);
         // 
         // tpAdvanced
         // 
         this.tpAdvanced.Controls.Add(this.advancedCtrl);
         this.tpAdvanced.Location = new System.Drawing.Point(4, 22);
         this.tpAdvanced.Name = "tpAdvanced";
         this.tpAdvanced.Padding = new Padding(3);
         this.tpAdvanced.Size = new System.Drawing.Size(632, 454);
         this.tpAdvanced.TabIndex = 9;
         this.tpAdvanced.Text = "Advanced";
         this.tpAdvanced.UseVisualStyleBackColor = true;
         // 
         // advancedCtrl
         // 
         this.advancedCtrl.Location = new System.Drawing.Point(16, 16);
         this.advancedCtrl.Name = "advancedCtrl";
         this.advancedCtrl.Size = new System.Drawing.Size(592, 208);
         this.advancedCtrl.TabIndex = 0;
         this.advancedCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
         // 
         // TemplateCfgCtrl
         // 
         this.Controls.Add(this.tabCtrl);
         this.Name = "TemplateCfgCtrl";
         this.Size = new System.Drawing.Size(640, 480);
         this.tpActions.ResumeLayout(false);
         this.tpActions.PerformLayout();
         ((ISupportInitialize)(this.pictureBox2)).EndInit();
         ((ISupportInitialize)(this.picError)).EndInit();
         this.tpNetNames.ResumeLayout(false);
         this.tpNetNames.PerformLayout();
         this.tpGeneral.ResumeLayout(false);
         this.tabCtrl.ResumeLayout(false);
         this.tpAdvanced.ResumeLayout(false);
         this.ResumeLayout(false);
      }
   }
}
