/*
 * Edits the settings of IMAP monitor templates. The Values and Value setters store the template
 * list, keep only its ImapTemplateCfg entries in typeCfgs, and fill the controls while initialized
 * is false. Each change handler then writes the edited field to every IMAP entry and raises
 * OnValueChanged. The test button opens a monitor observer dialog for the chosen host against the
 * first template.
 */
namespace ServerManager.Lib.Templates.ServerMonitors.Imap {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.ComponentModel;
  using System.Windows.Forms;
  using ServerManager.Lib.Dat;
  using ServerManager.Lib.Hosts;
  using ServerManager.Lib.Monitors;
  using ServerManager.Lib.Forms;
  using ServerManager.Lib.Properties;
  
  public partial class ImapTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl {

    /// <summary>
    /// Rebuilt on every Values or Value assignment; handlers change these objects in place rather
    /// than copies.
    /// </summary>
    List<ImapTemplateCfg> typeCfgs = new List<ImapTemplateCfg>();

    public ImapTemplateCfgCtrl() {
      InitializeComponent();

      selectHostCtrl.AssignClicked += AssignClicked;
      selectHostCtrl.ValueChanged += SelectedHostChanged;
    }

    public override void Initialize(Dats dats) {
      base.Initialize(dats);
      selectHostCtrl.Initialize(dats);
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override List<TemplateCfg> Values {
      get {
        return cfgs;
      }
      set {
        // A null list becomes an empty one, so the LINQ filter and later Count checks always have
        // a list to work on.
        if (value == null) {
          cfgs = new List<TemplateCfg>();
        }
        else {
          cfgs = value;
        }
        var query = from i in cfgs where i.BaseCfg is ImapTemplateCfg select i.BaseCfg as ImapTemplateCfg;
        typeCfgs = query.ToList();
        // Clearing initialized during PopulateControls makes every change handler return early, so
        // filling the controls neither writes values back nor raises OnValueChanged.
        initialized = false;
        PopulateControls();
        initialized = true;
      }
    }
    
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override TemplateCfg Value {
      get {
        // Only the first template is returned; with no templates the result is null.
        if (cfgs != null && cfgs.Count > 0) {
          return cfgs[0];
        }
        return null;
      }
      set {
        // A single value is wrapped in a new list; null gives an empty list.
        cfgs = new List<TemplateCfg>();
        if (value != null) {
          cfgs.Add(value);
        }
        var query = from i in cfgs where i.BaseCfg is ImapTemplateCfg select i.BaseCfg as ImapTemplateCfg;
        typeCfgs = query.ToList();
        initialized = false;
        PopulateControls();
        initialized = true;
      }
    }

    void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg) {
      try {
        // Testing needs exactly one IMAP template; with two or more, this exception goes to the
        // catch below and is shown in a message box.
        if (typeCfgs.Count > 1) {
          throw new Exception(Resources.STR_SELECT_SINGLE_TEMPLATE);
        }

        if (DialogResult.OK == new UIMonitorObserverForm(new HostTemplateContainer(hostCfg, cfgs[0])).ShowDialog(this)) {
          OnTestComplete(cfgs[0], hostCfg);
        }
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
      // Runs after both success and a caught error.
      SetDefaultCursor();
    }

    void txtPort_TextChanged(object sender, EventArgs e) {
      if (!initialized) { return; }
      try {
        ushort port = 0;
        // A failed parse leaves port at 0, so empty or non-numeric text, "0", or a value above
        // 65535 such as "70000" is ignored and the configs keep their old port.
        ushort.TryParse(txtPort.Text, out port);

        if (port == 0) { return; }

        foreach (ImapTemplateCfg imapCfg in typeCfgs) {
          imapCfg.Port = port;
        }
        OnValueChanged(this, e);
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    void chkUseSsl_CheckStateChanged(object sender, EventArgs e) {
      if (!initialized) { return; }

      try {
        foreach (ImapTemplateCfg imapCfg in typeCfgs) {
          switch (chkUseSsl.CheckState) {
            // Indeterminate leaves each UseSsl unchanged, but OnValueChanged is still raised.
            case CheckState.Indeterminate:
              break;
            case CheckState.Checked:
              imapCfg.UseSsl = true;
              break;
            case CheckState.Unchecked:
              imapCfg.UseSsl = false;
              break;
          }
        }
        OnValueChanged(this, e);
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    void txtUserName_TextChanged(object sender, EventArgs e) {
      if (!initialized) { return; }
      try {
        foreach (ImapTemplateCfg imapCfg in typeCfgs) {
          imapCfg.UserName = txtUserName.Text;
        }
        OnValueChanged(this, e);
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    void txtPassword_TextChanged(object sender, EventArgs e) {
      if (!initialized) { return; }
      try {
        foreach (ImapTemplateCfg imapCfg in typeCfgs) {
          imapCfg.Password = txtPassword.Text;
        }
        OnValueChanged(this, e);
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    void PopulateControls() {
      // Each list holds one entry per IMAP template, in typeCfgs order, while the host selector
      // gets the full cfgs list.
      CBControl.SetTextBox((from i in typeCfgs select i.Port.ToString()).ToList(), txtPort);
      CBControl.SetCheckBox((from i in typeCfgs select i.UseSsl).ToList(), chkUseSsl);
      CBControl.SetTextBox((from i in typeCfgs select i.UserName).ToList(), txtUserName);
      CBControl.SetTextBox((from i in typeCfgs select i.Password).ToList(), txtPassword);
      selectHostCtrl.SetValue(cfgs);
    }
  }
}
