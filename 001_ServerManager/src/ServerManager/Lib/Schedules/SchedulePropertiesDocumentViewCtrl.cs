/*
 * Hosts a ScheduleCtrl that edits a working copy of a schedule, with Apply, Cancel and Close
 * buttons around it. Apply validates and stores the copy without asking, Close asks whether to
 * save changes first, and Cancel closes without saving. Closing the tab by other means goes
 * through Close, which prompts the same way unless a button has already handled the close; a close
 * caused by the parent skips the prompt.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Schedules
{
  public class SchedulePropertiesDocumentViewCtrl : BaseDocumentViewCtrl
  {
    /// <summary>
    /// Set by the Close and Cancel buttons just before dw.Close, so the Close override then returns
    /// without asking to save again.
    /// </summary>
    bool ignoreNextCloseEventHandler;

    IContainer components;

    public SchedulePropertiesDocumentViewCtrl()
    {
      InitializeComponent();
    }

    public override void Initialize(Dat.Dats dats, Cfgs.BaseCfg baseCfg)
    {
      this.dats = dats;

      // Edits a copy, so the stored schedule stays unchanged until Save writes the copy back.
      ScheduleCfg scheduleCfg = new ScheduleCfg(dats, (ScheduleCfg)baseCfg, false);
      SetTitle(scheduleCfg);

      ctrl.Value = scheduleCfg;
    }

    public override void Close(TabbedMdiWindowClosingEventArgs e)
    {
      if (e == null)
      {
        base.Close(e);
        return;
      }

      // Parent closes close straight away. Any other reason first asks to save, and
      // choosing Cancel there keeps the window open.
      switch (e.Reason)
      {
        case TabbedMdiWindowCloseReason.UserClosing:
          break;
        case TabbedMdiWindowCloseReason.ParentClosing:
          {
            base.Close(e);
            return;
          }
      }

      if (ignoreNextCloseEventHandler)
      {
        return;
      }

      try
      {
        // Save returns false only when the user picks Cancel, and that keeps the window open.
        e.Cancel = !Save(true);

        if (e.Cancel)
        {
          return;
        }

        base.Close(e);
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
        // A validation or save error is shown, and the window stays open.
        e.Cancel = true;
      }
    }

    #region helpers for save

    /// <summary>
    /// Without a prompt, the edited value is validated and stored. With a prompt, the user is asked
    /// only when the value is dirty: Yes stores it, No discards the changes, and Cancel returns
    /// false. Validation errors propagate to the caller, and the cursor is restored either way.
    /// </summary>
    bool Save(bool prompt)
    {
      try
      {
        SetWaitCursor();

        if (!prompt)
        {
          ctrl.ValidateConfiguration();
          dats.SchedulesDat.SetItem(ctrl.Value, true);
          return true;
        }

        if (ctrl.Value.IsDirty)
        {
          switch (CBMessageBox.AskYesQuestion(Resources.CONFIRM_SAVE_CHANGES))
          {
            case DialogResult.Cancel:
              return false;
            case DialogResult.Yes:
              ctrl.ValidateConfiguration();
              dats.SchedulesDat.SetItem(ctrl.Value, true);
              return true;
            case DialogResult.No:
              return true;
          }
        }
      }
      finally
      {
        SetDefaultCursor();
      }

      return true;
    }

    #endregion

    /// <summary>
    /// A name that does not contain "Schedule" (case-sensitive) gets a suffix, so "Daily" is shown
    /// as "Daily (Schedule)".
    /// </summary>
    public void SetTitle(ScheduleCfg scheduleCfg)
    {
      if (dw.Text != scheduleCfg.Name)
      {
        dw.Text = scheduleCfg.Name;
      }
      Title = scheduleCfg.Name;
      if (!scheduleCfg.Name.Contains("Schedule"))
      {
        Title += " (Schedule)";
      }
    }

    protected override bool OnF1Pressed()
    {
      CBHelpNavigator.Show(107);
      return true;
    }

    #region Control Event Handlers

    void ctrl_ValueChanged(object sender, EventArgs e)
    {
      // Any edit enables both Apply and Cancel.
      btnApply.Enabled = true;
      btnCancel.Enabled = true;
    }

    void btnApply_Click(object sender, EventArgs e)
    {
      try
      {
        // Save(false) either returns true or throws, so a successful save disables both buttons,
        // while an error leaves them as they were.
        btnApply.Enabled = !Save(false);
        btnCancel.Enabled = btnApply.Enabled;
        if (!btnApply.Enabled)
        {
          // After saving, the control gets a new copy of the saved value, so further edits are not
          // made on the stored object.
          ScheduleCfg schedule = new ScheduleCfg(dats, ctrl.Value, false);
          SetTitle(schedule);
          ctrl.Value = schedule;
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    void btnClose_Click(object sender, EventArgs e)
    {
      try
      {
        if (Save(true))
        {
          // The close goes ahead only when the prompt was not cancelled.
          ignoreNextCloseEventHandler = true;
          dw.Close();
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    #region btnCancel_Click

    void btnCancel_Click(object sender, EventArgs e)
    {
      try
      {
        // Closes without asking to save, so unapplied edits are lost.
        ignoreNextCloseEventHandler = true;
        dw.Close();
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    #endregion

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    void InitializeComponent()
    {
      this.btnApply = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnClose = new System.Windows.Forms.Button();
      this.ctrl = new ServerManager.Lib.Schedules.ScheduleCtrl();
      this.SuspendLayout();
      //
      // btnApply
      //
      this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnApply.Enabled = false;
      this.btnApply.Image = global::ServerManager.Lib.Properties.Resources.save;
      this.btnApply.Location = new System.Drawing.Point(176, 440);
      this.btnApply.Name = "btnApply";
      this.btnApply.Size = new System.Drawing.Size(72, 24);
      this.btnApply.TabIndex = 1;
      this.btnApply.Text = "Apply";
      this.btnApply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnApply.UseVisualStyleBackColor = true;
      this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
      //
      // btnCancel
      //
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnCancel.Enabled = false;
      this.btnCancel.Location = new System.Drawing.Point(256, 440);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(72, 24);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      //
      // btnClose
      //
      this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnClose.Location = new System.Drawing.Point(336, 440);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(72, 24);
      this.btnClose.TabIndex = 3;
      this.btnClose.Text = "Close";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      //
      // ctrl
      //
      this.ctrl.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
      this.ctrl.Location = new System.Drawing.Point(16, 72);
      this.ctrl.MaximumSize = new System.Drawing.Size(600, 376);
      this.ctrl.Name = "ctrl";
      this.ctrl.Size = new System.Drawing.Size(448, 360);
      this.ctrl.TabIndex = 5;
      this.ctrl.ValueChanged += new System.EventHandler(this.ctrl_ValueChanged);
      //
      // SchedulePropertiesDocumentViewCtrl
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnApply);
      this.Controls.Add(this.ctrl);
      this.Detail = "Use the controls below to modify the execution schedule.";
      this.HelpTopic = ((ushort)(107));
      this.Image = global::ServerManager.Lib.Properties.Resources.schedule_32;
      this.MinimumSize = new System.Drawing.Size(480, 352);
      this.Name = "SchedulePropertiesDocumentViewCtrl";
      this.Size = new System.Drawing.Size(480, 480);
      this.Title = "Schedules";
      this.TitleCtrlAlignTexts = true;
      this.Controls.SetChildIndex(this.ctrl, 0);
      this.Controls.SetChildIndex(this.btnApply, 0);
      this.Controls.SetChildIndex(this.btnCancel, 0);
      this.Controls.SetChildIndex(this.btnClose, 0);
      this.ResumeLayout(false);

    }
    System.Windows.Forms.Button btnApply;
    System.Windows.Forms.Button btnCancel;
    System.Windows.Forms.Button btnClose;
    ScheduleCtrl ctrl;

    #endregion
  }
}
