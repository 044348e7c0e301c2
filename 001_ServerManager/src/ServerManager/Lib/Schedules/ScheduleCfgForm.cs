/*
 * Shows a dialog for creating or editing a schedule, in which ScheduleCtrl holds the schedule
 * being edited. The constructors choose what the control starts with: a new ScheduleCfg, one tied
 * to a parent id, or one built from an existing schedule. Pressing OK validates the control,
 * stores its value in the shared Dats schedules store and then closes the dialog with an OK
 * result.
 */
using System;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Schedules
{
#pragma warning disable 612
   public class ScheduleCfgForm : System.Windows.Forms.Form
   {
       private ScheduleCfg cfg;
       private ScheduleCtrl ctrl;
      private ServerManager.Lib.Dat.Dats dats;
      #region Constructor
      public ScheduleCfgForm(Dats dats, ScheduleCfg cfg)
      {
         this.dats = dats;

         InitializeComponent();

         if (cfg == null)
         {
            Text = "Create New Schedule";
            this.ctrl.Value = new ScheduleCfg(this.dats);
         }
         else
         {
            // Prefers the schedule stored under the same Id over the passed instance, and falls
            // back to the passed one when the store has none; the control then edits a new
            // ScheduleCfg built from it.
            ScheduleCfg stored = this.dats.SchedulesDat.GetItem(cfg.Id);
            if (stored != null)
            {
               cfg = stored;
            }
            cfg = new ScheduleCfg(this.dats, cfg);

            this.Text = String.Format("Schedule Properties - [{0}]",
               cfg.Name);
            this.ctrl.Value = cfg;
         }
      }

      public ScheduleCfgForm(Dats dats, uint parentId)
      {
         this.dats = dats;

         InitializeComponent();

         this.Text = "Create New Schedule";
         this.ctrl.Value = new ScheduleCfg(this.dats, parentId);
      }
      #endregion

      #region Properties
      /// <summary>
      /// Stays null until OK succeeds, so a cancelled dialog yields null.
      /// </summary>
      public ScheduleCfg Value
      {
          get
          {
              return this.cfg;
          }
      }
      #endregion

      #region Event Handlers
      private void btnOK_Click(object sender, EventArgs e)
      {
         try
         {
            this.Cursor = Cursors.WaitCursor;
            this.Refresh();

            // Validation runs before anything is stored. If it throws, the catch shows the error
            // and DialogResult is never set, so the dialog stays open for correction.
            this.ctrl.ValidateConfiguration();
            this.cfg = this.ctrl.Value;
            this.dats.SchedulesDat.SetItem(this.cfg, true);

            DialogResult = System.Windows.Forms.DialogResult.OK;
         }
         catch (Exception exc)
         {
             CBMessageBox.Show(exc);
         }
         // Runs after both success and failure, so the wait cursor is always cleared.
         this.Cursor = Cursors.Default;         
      }
      #endregion

      #region Form_HelpRequested
      private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
      {
         CBHelpNavigator.Show(107);
      }
      #endregion


      #region Windows Form Designer generated code
      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }


      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduleCfgForm));
          this.ctrl = new ServerManager.Lib.Schedules.ScheduleCtrl();
          this.btnOK = new System.Windows.Forms.Button();
          this.btnCancel = new System.Windows.Forms.Button();
          this.line = new ServerManager.Lib.Forms.LineControl();
          this.hdrCtrl = new ServerManager.Lib.Forms.FormHeaderCtrl();
          this.SuspendLayout();
          // 
          // ctrl
          // 
          this.ctrl.BackColor = System.Drawing.Color.Transparent;
          this.ctrl.Location = new System.Drawing.Point(16, 80);
          this.ctrl.Name = "ctrl";
          this.ctrl.Size = new System.Drawing.Size(600, 328);
          this.ctrl.TabIndex = 1;
          // 
          // btnOK
          // 
          this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.btnOK.Location = new System.Drawing.Point(233, 424);
          this.btnOK.Name = "btnOK";
          this.btnOK.Size = new System.Drawing.Size(80, 24);
          this.btnOK.TabIndex = 10;
          this.btnOK.Text = "OK";
          this.btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
          this.btnOK.UseVisualStyleBackColor = true;
          this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
          // 
          // btnCancel
          // 
          this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.btnCancel.Location = new System.Drawing.Point(321, 424);
          this.btnCancel.Name = "btnCancel";
          this.btnCancel.Size = new System.Drawing.Size(80, 24);
          this.btnCancel.TabIndex = 11;
          this.btnCancel.Text = "Cancel";
          this.btnCancel.UseVisualStyleBackColor = true;
          // 
          // line
          // 
          this.line.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
          this.line.Location = new System.Drawing.Point(8, 416);
          this.line.Name = "line";
          this.line.Size = new System.Drawing.Size(616, 2);
          this.line.TabIndex = 31;
          // 
          // hdrCtrl
          // 
          this.hdrCtrl.BackColor = System.Drawing.Color.White;
          this.hdrCtrl.Detail = "When configuring numerous functions (e.g. multiple Event Log downloads) use a Sche" +
              "dule Range to evenly distribute the load over time (e.g. Daily between 5:00 PM a" +
              "nd 8:00 AM).";
          this.hdrCtrl.Dock = System.Windows.Forms.DockStyle.Top;
          this.hdrCtrl.Location = new System.Drawing.Point(0, 0);
          this.hdrCtrl.Name = "hdrCtrl";
          this.hdrCtrl.Size = new System.Drawing.Size(634, 64);
          this.hdrCtrl.TabIndex = 32;
          this.hdrCtrl.Text = "Use the controls below to configure the time and frequency to execute";
          // 
          // ScheduleCfgForm
          // 
          this.AcceptButton = this.btnOK;
          this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
          this.CancelButton = this.btnCancel;
          this.ClientSize = new System.Drawing.Size(634, 455);
          this.Controls.Add(this.hdrCtrl);
          this.Controls.Add(this.line);
          this.Controls.Add(this.btnOK);
          this.Controls.Add(this.btnCancel);
          this.Controls.Add(this.ctrl);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
          this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "ScheduleForm";
          this.ShowInTaskbar = false;
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
          this.Text = "New Schedule";
          this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
          this.ResumeLayout(false);

        }
      #endregion
      #region Data
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Button btnOK;
      private System.Windows.Forms.Button btnCancel;
      private ServerManager.Lib.Forms.LineControl line;
      private ServerManager.Lib.Forms.FormHeaderCtrl hdrCtrl;
      #endregion
   }
#pragma warning restore 612
}
