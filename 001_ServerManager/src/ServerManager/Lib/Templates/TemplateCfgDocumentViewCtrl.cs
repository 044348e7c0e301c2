using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates
{
  /// <summary>
  /// Document view that edits one template through the editor of its type. Apply saves and keeps
  /// the view open, Close asks to save when there are changes, and Cancel closes without saving.
  /// </summary>
  public class TemplateCfgDocumentViewCtrl : BaseDocumentViewCtrl
  {
    /// <summary>
    /// Set just before dw.Close() from the buttons, so the close that follows does not ask to save
    /// a second time.
    /// </summary>
    bool ignoreNextCloseEventHandler;

    TemplateCfg templateCfg;

    public TemplateCfgDocumentViewCtrl()
    {
      InitializeComponent();
    }

    public override void Initialize(Dats dats, BaseCfg baseCfg)
    {
      this.dats = dats;
      ctrl.Initialize(dats);

      // The editor works on a copy, so Cancel leaves the stored template as it was.
      SetValue(new TemplateCfg(dats, (TemplateCfg)baseCfg));
    }

    public override void Close(TabbedMdiWindowClosingEventArgs e)
    {
      if (e == null)
      {
        base.Close(e);
        return;
      }

      switch (e.Reason)
      {
        case TabbedMdiWindowCloseReason.UserClosing:
        case TabbedMdiWindowCloseReason.ParentClosing:
          base.Close(e);
          return;
      }

      if (ignoreNextCloseEventHandler)
        return;

      try
      {
        e.Cancel = !Save(true);
        if (!e.Cancel)
          base.Close(e);
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
        e.Cancel = true;
      }
    }

    void SetValue(TemplateCfg cfg)
    {
      templateCfg = cfg;
      dw.Text = cfg.Name;
      Title = cfg.Name + " (Template)";
      ctrl.Values = new List<TemplateCfg> { cfg };
    }

    /// <summary>
    /// Without prompt, it validates and stores at once. With prompt, it asks only when the template
    /// is dirty, and "No" keeps the unsaved edits out of the store.
    /// </summary>
    bool Save(bool prompt)
    {
      try
      {
        SetWaitCursor();

        if (!prompt || templateCfg.IsDirty)
        {
          if (prompt)
          {
            switch (CBMessageBox.AskYesQuestion(Resources.CONFIRM_SAVE_CHANGES))
            {
              case DialogResult.Cancel:
                return false;
              case DialogResult.No:
                return true;
            }
          }

          ctrl.ValidateConfiguration();
          dats.TemplatesDat.SetItem(templateCfg, true);
        }
        return true;
      }
      finally
      {
        SetDefaultCursor();
      }
    }

    void ctrl_ValueChanged(object sender, EventArgs e)
    {
      btnApply.Enabled = true;
      btnCancel.Enabled = true;
    }

    void btnApply_Click(object sender, EventArgs e)
    {
      try
      {
        btnApply.Enabled = !Save(false);
        btnCancel.Enabled = btnApply.Enabled;
        if (!btnApply.Enabled)
          SetValue(new TemplateCfg(dats, templateCfg));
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
          ignoreNextCloseEventHandler = true;
          dw.Close();
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    void btnCancel_Click(object sender, EventArgs e)
    {
      try
      {
        ignoreNextCloseEventHandler = true;
        dw.Close();
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    void InitializeComponent()
    {
      this.btnApply = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnClose = new System.Windows.Forms.Button();
      this.ctrl = new TemplateCfgCtrl();
      this.SuspendLayout();
      this.btnApply.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.btnApply.Enabled = false;
      this.btnApply.Location = new System.Drawing.Point(16, 600);
      this.btnApply.Size = new System.Drawing.Size(72, 24);
      this.btnApply.Text = "Apply";
      this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
      this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.btnCancel.Enabled = false;
      this.btnCancel.Location = new System.Drawing.Point(96, 600);
      this.btnCancel.Size = new System.Drawing.Size(72, 24);
      this.btnCancel.Text = "Cancel";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.btnClose.Location = new System.Drawing.Point(176, 600);
      this.btnClose.Size = new System.Drawing.Size(72, 24);
      this.btnClose.Text = "Close";
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      this.ctrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
            | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.ctrl.Location = new System.Drawing.Point(16, 72);
      this.ctrl.Size = new System.Drawing.Size(776, 520);
      this.ctrl.ValueChanged += new System.EventHandler(this.ctrl_ValueChanged);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnApply);
      this.Controls.Add(this.ctrl);
      this.Detail = "Use the controls below to modify the template.";
      this.Image = global::ServerManager.Lib.Properties.Resources.template_32;
      this.Name = "TemplateCfgDocumentViewCtrl";
      this.Size = new System.Drawing.Size(808, 640);
      this.Title = "Templates";
      this.Controls.SetChildIndex(this.ctrl, 0);
      this.Controls.SetChildIndex(this.btnApply, 0);
      this.Controls.SetChildIndex(this.btnCancel, 0);
      this.Controls.SetChildIndex(this.btnClose, 0);
      this.ResumeLayout(false);
    }

    System.Windows.Forms.Button btnApply;
    System.Windows.Forms.Button btnCancel;
    System.Windows.Forms.Button btnClose;
    TemplateCfgCtrl ctrl;
  }
}
