/*
 * A WinForms editor for one or more process-resource monitor templates at a time, letting the user
 * pick a host and a process and set CPU, memory, thread and handle limits. The Values and Value
 * setters store the configs, keep the ProcessResourcesTemplateCfg ones in typeCfgs and repaint
 * every control with initialized switched off. Once initialized, each control handler writes the
 * edited value into every config in typeCfgs and raises OnValueChanged. Process names and current
 * usage come from dats.IpcClient for the host chosen in selectHostCtrl; security failures go
 * through HostCfg.HandleSecurityException, which can retry the call or rethrow the error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.ProcessResources;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.ServerMonitors.ProcessResources
{
  /// <summary>
  /// Edits are shared: with several templates selected, one change applies to all of them.
  /// </summary>
  public class ProcessResourcesTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblServices;
    private System.Windows.Forms.ComboBox cbxProcess;
    private ServerManager.Lib.Hosts.SelectHostCtrl2 selectHostCtrl;
    private System.Windows.Forms.CheckBox chkCpuLoad;
    private ServerManager.Lib.Forms.CBTextBox txtCpuLoad;
    private System.Windows.Forms.Label lblCpuLoadPercent;
    private System.Windows.Forms.Label lblCpuLoad;
    private System.Windows.Forms.CheckBox chkMemory;
    private ServerManager.Lib.Forms.CBTextBox txtMemory;
    private System.Windows.Forms.Label lblMemory;
    private System.Windows.Forms.ComboBox cbxMaxMemoryUnits;
    private System.Windows.Forms.CheckBox chkThreads;
    private ServerManager.Lib.Forms.CBTextBox txtThreadCount;
    private System.Windows.Forms.Label lblThreads;
    private ServerManager.Lib.Forms.CBTextBox txtHandleCount;
    private System.Windows.Forms.Label lblHandles;
    private System.Windows.Forms.CheckBox chkHandles;
    private System.Windows.Forms.Button btnLoadValues;

    /// <summary>
    /// The subset of cfgs whose BaseCfg is a ProcessResourcesTemplateCfg; handlers write only to
    /// these, so configs of other types in cfgs are left untouched. Both setters rebuild it.
    /// </summary>
    private List<ProcessResourcesTemplateCfg> typeCfgs =
        new List<ProcessResourcesTemplateCfg>();

    public ProcessResourcesTemplateCfgCtrl()
    {
      InitializeComponent();

      selectHostCtrl.AssignClicked +=
          new SelectHostCtrl2.AssignClickedDelegate(AssignClicked);
      selectHostCtrl.ValueChanged +=
          new SelectHostCtrl2.ValueChangedDelegate(SelectedHostChanged);
      // Unit names are added in enum declaration order, and later code casts SelectedIndex to
      // SizeThresholdUnits and back, so index n must equal the enum member whose value is n.
      this.cbxMaxMemoryUnits.Items.AddRange(Enum.GetNames(typeof(SizeThresholdUnits)));
    }

    /// <summary>
    /// The base runs first, then the host selector gets the same dats; dats.IpcClient is used later
    /// when processes are listed and current values loaded, so Initialize must come before those.
    /// </summary>
    public override void Initialize(Dat.Dats dats)
    {
      base.Initialize(dats);

      this.selectHostCtrl.Initialize(dats);
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override List<TemplateCfg> Values
    {
      get
      {
        return this.cfgs;
      }
      // A null list becomes empty, giving an empty typeCfgs. With three configs of which two hold
      // a ProcessResourcesTemplateCfg, typeCfgs has two. initialized stays false while
      // PopulateControls fills the controls, so their change handlers return early and do not
      // write back to the configs or raise OnValueChanged.
      set
      {
        if (value == null)
        {
          this.cfgs = new List<TemplateCfg>();
        }
        else
        {
          this.cfgs = value;
        }

        this.typeCfgs = (from i in this.cfgs
                         where i.BaseCfg is ProcessResourcesTemplateCfg
                         select i.BaseCfg as ProcessResourcesTemplateCfg).ToList();

        this.initialized = false;

        this.PopulateControls();

        this.initialized = true;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override TemplateCfg Value
    {
      // Only the first config is returned; null when there are none.
      get
      {
        if (this.cfgs != null && this.cfgs.Count > 0)
        {
          return this.cfgs[0];
        }
        else
        {
          return null;
        }
      }
      // A single value is wrapped in a one-item list; null leaves both lists empty. The rest
      // matches the Values setter.
      set
      {
        this.cfgs = new List<TemplateCfg>();
        if (value != null)
        {
          this.cfgs.Add(value);
        }
                
        this.typeCfgs = (from i in this.cfgs
                         where i.BaseCfg is ProcessResourcesTemplateCfg
                         select i.BaseCfg as ProcessResourcesTemplateCfg).ToList();

        this.initialized = false;

        this.PopulateControls();

        this.initialized = true;
      }
    }

    private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
    {
      try
      {
        // Testing runs against one template only, so a selection of several is rejected before any
        // monitor runs.
        if (this.typeCfgs.Count > 1)
        {
          throw new Exception(Properties.Resources.STR_SELECT_SINGLE_TEMPLATE);
        }

        this.SetWaitCursor();
        // With no configs, this indexing throws and the catch below shows it; the cursor is still
        // reset because SetDefaultCursor sits after the try/catch.
        TemplateCfg tempCfg = this.cfgs[0];
        MonitorResult result =
            new ProcessResourcesMonitor(hostCfg, tempCfg, DateTime.Now, null).Execute(
                false, false, false);
        if (result.MonitorState == MonitorStates.OK)
        {
          this.OnTestComplete(result, tempCfg, hostCfg);
        }
        else
        {
          this.Status(Priority.Alert, result.Message);
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
      this.SetDefaultCursor();
    }

    /// <summary>
    /// A host change rebuilds the process list from the configs and drops any names fetched from
    /// the previous host.
    /// </summary>
    private void selectHostCtrl_ValueChanged(object sender, HostCfg hostCfg)
    {
      PopulateProcess();
    }

    private void cbxProcess_DropDown(object sender, EventArgs e)
    {
      this.PopulateProcesses();
    }

    /// <summary>
    /// Wired to TextChanged, so it runs when an item is picked from the list and when a name is
    /// typed.
    /// </summary>
    private void cbxProcess_TextChanged(object sender, EventArgs e)
    {
      // Returns during PopulateControls, while the combo box is being filled from the configs.
      if (!this.initialized)
      {
        return;
      }

      try
      {
        string fileName = this.cbxProcess.Text;
        foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
        {
          cfg.FileName = fileName;
        }
        this.OnValueChanged(this, e);
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void chkCpuLoad_CheckStateChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
      {
        return;
      }

      try
      {
        // Any other state, such as Indeterminate, matches no case: each config keeps its own
        // value, yet OnValueChanged is still raised.
        switch (this.chkCpuLoad.CheckState)
        {
          case CheckState.Checked:
            foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
            {
              cfg.MonitorCpuLoad = true;
            }
            break;
          case CheckState.Unchecked:
            foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
            {
              cfg.MonitorCpuLoad = false;
            }
            break;
        }
        this.OnValueChanged(this, e);
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void chkMemory_CheckStateChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
      {
        return;
      }

      try
      {
        switch (this.chkMemory.CheckState)
        {
          case CheckState.Checked:
            foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
            {
              cfg.MonitorMemory = true;
            }
            break;

          case CheckState.Unchecked:
            foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
            {
              cfg.MonitorMemory = false;
            }
            break;
        }
        this.OnValueChanged(this, e);
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void chkThreads_CheckStateChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
      {
        return;
      }

      try
      {
        switch (this.chkThreads.CheckState)
        {
          case CheckState.Checked:
            foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
            {
              cfg.MonitorThreadCount = true;
            }
            break;

          case CheckState.Unchecked:
            foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
            {
              cfg.MonitorThreadCount = false;
            }
            break;
        }
        this.OnValueChanged(this, e);
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void chkHandles_CheckStateChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
      {
        return;
      }

      try
      {
        switch (this.chkHandles.CheckState)
        {
          case CheckState.Checked:
            foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
            {
              cfg.MonitorHandleCount = true;
            }
            break;

          case CheckState.Unchecked:
            foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
            {
              cfg.MonitorHandleCount = false;
            }
            break;
        }
        this.OnValueChanged(this, e);
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void txtCpuLoad_TextChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
      {
        return;
      }

      try
      {
        byte value;
        // Only text that parses as a byte (0 to 255) is stored; "300", "abc" or an empty box
        // leaves every config at its last valid value and raises no change.
        if (Byte.TryParse(this.txtCpuLoad.Text, out value))
        {
          foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
          {
            cfg.MaxCpuLoad = value;
          }
          this.OnValueChanged(this, e);
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void txtMemory_TextChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
      {
        return;
      }

      try
      {
        ulong value;
        // Text that does not parse as an unsigned 64-bit number, such as "-5", is ignored.
        if (UInt64.TryParse(this.txtMemory.Text, out value))
        {
          foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
          {
            cfg.MaxMemory = value;
          }
          this.OnValueChanged(this, e);
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void cbxMaxMemoryUnits_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
      {
        return;
      }

      try
      {
        // -1 means nothing is selected, which is skipped.
        if (this.cbxMaxMemoryUnits.SelectedIndex > -1)
        {
          foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
          {
            // The index is read as the unit value, which relies on the item order set in the
            // constructor.
            cfg.MaxMemoryUnits = (SizeThresholdUnits)(byte)this.cbxMaxMemoryUnits.SelectedIndex;
          }
          this.OnValueChanged(this, e);
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void txtThreads_TextChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
      {
        return;
      }

      try
      {
        uint value;
        // Thread and handle limits must parse as unsigned 32-bit numbers; anything else is
        // ignored.
        if (UInt32.TryParse(this.txtThreadCount.Text, out value))
        {
          foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
          {
            cfg.MaxThreadCount = value;
          }
          this.OnValueChanged(this, e);
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void txtHandles_TextChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
      {
        return;
      }

      try
      {
        uint value;
        if (UInt32.TryParse(this.txtHandleCount.Text, out value))
        {
          foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
          {
            cfg.MaxHandleCount = value;
          }
          this.OnValueChanged(this, e);
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    /// <summary>
    /// Fills the threshold boxes with the process's current usage on the chosen host. Setting these
    /// controls fires their handlers, so while initialized the values are also written into every
    /// config in typeCfgs.
    /// </summary>
    private void btnLoadValues_Click(object sender, EventArgs e)
    {
      try
      {
        HostCfg hostCfg = this.selectHostCtrl.Value;
        // The name is trimmed, so a name of blanks counts as missing and throws the error below.
        string tempCfgName = this.cbxProcess.Text.Trim();

        if (string.IsNullOrEmpty(tempCfgName))
        {
          throw new Exception("Please select the process to scan.");
        }

        SetWaitCursor();

        try
        {
          // The result array is read by position: CPU load as byte, memory as ulong, threads and
          // handles as uint.
          object[] results = dats.IpcClient.GetProcessResources(hostCfg, tempCfgName);

          byte cpuLoad = (byte)results[0];
          // A zero reading is raised to 1, so the loaded threshold is never zero.
          if (cpuLoad == 0) { cpuLoad += 1; }
          this.txtCpuLoad.Text = cpuLoad.ToString();

          ulong memUsage = (ulong)results[1];
          // Format rewrites memUsage in the returned unit; the unit is selected before the number
          // is set, so each handler stores its own part.
          SizeThresholdUnits units = BinarySize.Format(ref memUsage);
          this.cbxMaxMemoryUnits.SelectedIndex = (byte)units;
          this.txtMemory.Text = memUsage.ToString();

          uint threads = (uint)results[2];
          if (threads == 0) { threads += 1; }
          this.txtThreadCount.Text = threads.ToString();

          uint handles = (uint)results[3];
          if (handles == 0) { handles += 1; }
          this.txtHandleCount.Text = handles.ToString();
        }
        catch (Exception ex)
        {
          // OK retries the whole click by calling this handler again; No rethrows to the outer
          // catch, which shows the error; any other result ends silently with no values loaded.
          DialogResult editCredsResult = hostCfg.HandleSecurityException(ex);
          switch (editCredsResult)
          {
            case DialogResult.OK:
              btnLoadValues_Click(sender, e);
              break;
            case DialogResult.No:
              throw;
          }
        }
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

    /// <summary>
    /// Each CBControl helper gets one value per config in typeCfgs, so it sees every selected
    /// template; the host selector gets all of cfgs.
    /// </summary>
    private void PopulateControls()
    {
      this.PopulateProcess();

      CBControl.SetCheckBox(this.typeCfgs.Select(i => { return i.MonitorCpuLoad; }).ToList(),
                            this.chkCpuLoad);
      CBControl.SetTextBox(this.typeCfgs.Select(i => { return i.MaxCpuLoad.ToString(); }).ToList(),
                           this.txtCpuLoad);

      CBControl.SetCheckBox(this.typeCfgs.Select(i => { return i.MonitorMemory; }).ToList(),
                            this.chkMemory);
      CBControl.SetTextBox(this.typeCfgs.Select(i => { return i.MaxMemory.ToString(); }).ToList(),
                           this.txtMemory);
      CBControl.SetComboBox(this.typeCfgs.Select(i => { return i.MaxMemoryUnits.ToString(); }).ToList(),
                            this.cbxMaxMemoryUnits);

      CBControl.SetCheckBox(this.typeCfgs.Select(i => { return i.MonitorThreadCount; }).ToList(),
                            this.chkThreads);
      CBControl.SetTextBox(this.typeCfgs.Select(i => { return i.MaxThreadCount.ToString(); }).ToList(),
                           this.txtThreadCount);

      CBControl.SetCheckBox(this.typeCfgs.Select(i => { return i.MonitorHandleCount; }).ToList(),
                            this.chkHandles);
      CBControl.SetTextBox(this.typeCfgs.Select(i => { return i.MaxHandleCount.ToString(); }).ToList(),
                           this.txtHandleCount);

      this.selectHostCtrl.SetValue(this.cfgs);
    }

    /// <summary>
    /// Collects the distinct file names; only when every config shares exactly one name is it
    /// listed and selected. With no configs or mixed names the list stays empty. Selecting it fires
    /// cbxProcess_TextChanged, which writes the name back and raises OnValueChanged when this runs
    /// after initialization, as on a host change.
    /// </summary>
    private void PopulateProcess()
    {
      this.cbxProcess.Items.Clear();

      List<string> tempCfgs = new List<string>();
      foreach (ProcessResourcesTemplateCfg cfg in this.typeCfgs)
      {
        if (!tempCfgs.Contains(cfg.FileName))
        {
          tempCfgs.Add(cfg.FileName);
        }
      }
      if (tempCfgs.Count == 1)
      {
        this.cbxProcess.Items.Add(tempCfgs[0]);
        this.cbxProcess.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Runs on every drop-down but asks the host only while the list holds at most the one name put
    /// there by PopulateProcess, so the remote call is made once until the list is cleared again.
    /// </summary>
    private void PopulateProcesses()
    {
      try
      {
        if (this.cbxProcess.Items.Count <= 1)
        {
          HostCfg hostCfg;
          try
          {
            hostCfg = this.selectHostCtrl.Value;
          }
          catch (Exception)
          {
            // If reading the selected host throws, the local machine is queried instead.
            hostCfg = new HostCfg(dats, System.Environment.MachineName);
          }
          try
          {
            this.SetWaitCursor();
            foreach (string fileName in dats.IpcClient.GetProcessList(hostCfg))
            {
              // Names are lowercased and duplicates skipped; Sorted keeps the list alphabetical.
              string item = fileName.ToLower();
              if (!this.cbxProcess.Items.Contains(item))
              {
                this.cbxProcess.Items.Add(item);
              }
            }
          }
          catch (Exception ex)
          {
            DialogResult editCredsResult =
                hostCfg.HandleSecurityException(ex);
            switch (editCredsResult)
            {
              // A retry calls this method again, which re-checks the item count before asking the
              // host.
              case DialogResult.OK:
                this.PopulateProcesses();
                break;
              case DialogResult.No:
                throw;
            }
          }
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
      finally
      {
        this.SetDefaultCursor();
      }
    }

    /// <summary>
    /// Disposes the designer's component container when called from Dispose rather than a
    /// finalizer, then lets the base clean up.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and places the child controls and hooks their events to the handlers above; the
    /// constructor runs it before adding its own event subscriptions and unit names.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblServices = new System.Windows.Forms.Label();
      this.cbxProcess = new System.Windows.Forms.ComboBox();
      this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
      this.chkCpuLoad = new System.Windows.Forms.CheckBox();
      this.txtCpuLoad = new ServerManager.Lib.Forms.CBTextBox();
      this.lblCpuLoadPercent = new System.Windows.Forms.Label();
      this.lblCpuLoad = new System.Windows.Forms.Label();
      this.chkMemory = new System.Windows.Forms.CheckBox();
      this.txtMemory = new ServerManager.Lib.Forms.CBTextBox();
      this.lblMemory = new System.Windows.Forms.Label();
      this.cbxMaxMemoryUnits = new System.Windows.Forms.ComboBox();
      this.chkThreads = new System.Windows.Forms.CheckBox();
      this.txtThreadCount = new ServerManager.Lib.Forms.CBTextBox();
      this.lblThreads = new System.Windows.Forms.Label();
      this.txtHandleCount = new ServerManager.Lib.Forms.CBTextBox();
      this.lblHandles = new System.Windows.Forms.Label();
      this.chkHandles = new System.Windows.Forms.CheckBox();
      this.btnLoadValues = new System.Windows.Forms.Button();
      this.SuspendLayout();
      //
      // lblServices
      //
      this.lblServices.AutoSize = true;
      this.lblServices.Location = new System.Drawing.Point(8, 64);
      this.lblServices.Name = "lblServices";
      this.lblServices.Size = new System.Drawing.Size(48, 13);
      this.lblServices.TabIndex = 1;
      this.lblServices.Text = "&Process:";
      //
      // cbxProcess
      //
      this.cbxProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cbxProcess.FormattingEnabled = true;
      this.cbxProcess.Location = new System.Drawing.Point(8, 80);
      this.cbxProcess.Name = "cbxProcess";
      this.cbxProcess.Size = new System.Drawing.Size(440, 21);
      this.cbxProcess.Sorted = true;
      this.cbxProcess.TabIndex = 2;
      this.cbxProcess.DropDown += new System.EventHandler(this.cbxProcess_DropDown);
      this.cbxProcess.TextChanged += new System.EventHandler(this.cbxProcess_TextChanged);
      //
      // selectHostCtrl
      //
      this.selectHostCtrl.Location = new System.Drawing.Point(8, 8);
      this.selectHostCtrl.Name = "selectHostCtrl";
      this.selectHostCtrl.Size = new System.Drawing.Size(448, 40);
      this.selectHostCtrl.TabIndex = 0;
      this.selectHostCtrl.Text = "Windows &server/workstation:";
      this.selectHostCtrl.ValueChanged += new ServerManager.Lib.Hosts.SelectHostCtrl2.ValueChangedDelegate(this.selectHostCtrl_ValueChanged);
      this.selectHostCtrl.TestClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
      //
      // chkCpuLoad
      //
      this.chkCpuLoad.AutoSize = true;
      this.chkCpuLoad.Location = new System.Drawing.Point(8, 144);
      this.chkCpuLoad.Name = "chkCpuLoad";
      this.chkCpuLoad.Size = new System.Drawing.Size(109, 17);
      this.chkCpuLoad.TabIndex = 4;
      this.chkCpuLoad.Text = "Monitor &CPU load";
      this.chkCpuLoad.UseVisualStyleBackColor = true;
      this.chkCpuLoad.CheckStateChanged += new System.EventHandler(this.chkCpuLoad_CheckStateChanged);
      //
      // txtCpuLoad
      //
      this.txtCpuLoad.Location = new System.Drawing.Point(272, 144);
      this.txtCpuLoad.Name = "txtCpuLoad";
      this.txtCpuLoad.Size = new System.Drawing.Size(96, 20);
      this.txtCpuLoad.TabIndex = 6;
      this.txtCpuLoad.TextChanged += new System.EventHandler(this.txtCpuLoad_TextChanged);
      //
      // lblCpuLoadPercent
      //
      this.lblCpuLoadPercent.AutoSize = true;
      this.lblCpuLoadPercent.Location = new System.Drawing.Point(376, 147);
      this.lblCpuLoadPercent.Name = "lblCpuLoadPercent";
      this.lblCpuLoadPercent.Size = new System.Drawing.Size(15, 13);
      this.lblCpuLoadPercent.TabIndex = 7;
      this.lblCpuLoadPercent.Text = "%";
      //
      // lblCpuLoad
      //
      this.lblCpuLoad.AutoSize = true;
      this.lblCpuLoad.Location = new System.Drawing.Point(160, 146);
      this.lblCpuLoad.Name = "lblCpuLoad";
      this.lblCpuLoad.Size = new System.Drawing.Size(100, 13);
      this.lblCpuLoad.TabIndex = 5;
      this.lblCpuLoad.Text = "Maximum threshold:";
      //
      // chkMemory
      //
      this.chkMemory.AutoSize = true;
      this.chkMemory.Location = new System.Drawing.Point(8, 168);
      this.chkMemory.Name = "chkMemory";
      this.chkMemory.Size = new System.Drawing.Size(121, 17);
      this.chkMemory.TabIndex = 8;
      this.chkMemory.Text = "Monitor &memory size";
      this.chkMemory.UseVisualStyleBackColor = true;
      this.chkMemory.CheckStateChanged += new System.EventHandler(this.chkMemory_CheckStateChanged);
      //
      // txtMemory
      //
      this.txtMemory.Location = new System.Drawing.Point(272, 168);
      this.txtMemory.Name = "txtMemory";
      this.txtMemory.Size = new System.Drawing.Size(96, 20);
      this.txtMemory.TabIndex = 10;
      this.txtMemory.TextChanged += new System.EventHandler(this.txtMemory_TextChanged);
      //
      // lblMemory
      //
      this.lblMemory.AutoSize = true;
      this.lblMemory.Location = new System.Drawing.Point(160, 170);
      this.lblMemory.Name = "lblMemory";
      this.lblMemory.Size = new System.Drawing.Size(100, 13);
      this.lblMemory.TabIndex = 9;
      this.lblMemory.Text = "Maximum threshold:";
      //
      // cbxMaxMemoryUnits
      //
      this.cbxMaxMemoryUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxMaxMemoryUnits.FormattingEnabled = true;
      this.cbxMaxMemoryUnits.Location = new System.Drawing.Point(376, 168);
      this.cbxMaxMemoryUnits.Name = "cbxMaxMemoryUnits";
      this.cbxMaxMemoryUnits.Size = new System.Drawing.Size(64, 21);
      this.cbxMaxMemoryUnits.TabIndex = 11;
      this.cbxMaxMemoryUnits.SelectedIndexChanged += new System.EventHandler(this.cbxMaxMemoryUnits_SelectedIndexChanged);
      //
      // chkThreads
      //
      this.chkThreads.AutoSize = true;
      this.chkThreads.Location = new System.Drawing.Point(8, 192);
      this.chkThreads.Name = "chkThreads";
      this.chkThreads.Size = new System.Drawing.Size(124, 17);
      this.chkThreads.TabIndex = 12;
      this.chkThreads.Text = "Monitor &thread count";
      this.chkThreads.UseVisualStyleBackColor = true;
      this.chkThreads.CheckStateChanged += new System.EventHandler(this.chkThreads_CheckStateChanged);
      //
      // txtThreadCount
      //
      this.txtThreadCount.Location = new System.Drawing.Point(272, 192);
      this.txtThreadCount.Name = "txtThreadCount";
      this.txtThreadCount.Size = new System.Drawing.Size(96, 20);
      this.txtThreadCount.TabIndex = 14;
      this.txtThreadCount.TextChanged += new System.EventHandler(this.txtThreads_TextChanged);
      //
      // lblThreads
      //
      this.lblThreads.AutoSize = true;
      this.lblThreads.Location = new System.Drawing.Point(160, 194);
      this.lblThreads.Name = "lblThreads";
      this.lblThreads.Size = new System.Drawing.Size(100, 13);
      this.lblThreads.TabIndex = 13;
      this.lblThreads.Text = "Maximum threshold:";
      //
      // txtHandleCount
      //
      this.txtHandleCount.Location = new System.Drawing.Point(272, 216);
      this.txtHandleCount.Name = "txtHandleCount";
      this.txtHandleCount.Size = new System.Drawing.Size(96, 20);
      this.txtHandleCount.TabIndex = 17;
      this.txtHandleCount.TextChanged += new System.EventHandler(this.txtHandles_TextChanged);
      //
      // lblHandles
      //
      this.lblHandles.AutoSize = true;
      this.lblHandles.Location = new System.Drawing.Point(160, 218);
      this.lblHandles.Name = "lblHandles";
      this.lblHandles.Size = new System.Drawing.Size(100, 13);
      this.lblHandles.TabIndex = 16;
      this.lblHandles.Text = "Maximum threshold:";
      //
      // chkHandles
      //
      this.chkHandles.AutoSize = true;
      this.chkHandles.Location = new System.Drawing.Point(8, 216);
      this.chkHandles.Name = "chkHandles";
      this.chkHandles.Size = new System.Drawing.Size(126, 17);
      this.chkHandles.TabIndex = 15;
      this.chkHandles.Text = "Monitor &handle count";
      this.chkHandles.UseVisualStyleBackColor = true;
      this.chkHandles.CheckStateChanged += new System.EventHandler(this.chkHandles_CheckStateChanged);
      //
      // btnLoadValues
      //
      this.btnLoadValues.Location = new System.Drawing.Point(8, 104);
      this.btnLoadValues.Name = "btnLoadValues";
      this.btnLoadValues.Size = new System.Drawing.Size(112, 24);
      this.btnLoadValues.TabIndex = 3;
      this.btnLoadValues.Text = "&Load current values";
      this.btnLoadValues.UseVisualStyleBackColor = true;
      this.btnLoadValues.Click += new System.EventHandler(this.btnLoadValues_Click);
      //
      // ProcessResourcesTemplateCfgCtrl
      //
      this.AutoScroll = true;
      this.Controls.Add(this.btnLoadValues);
      this.Controls.Add(this.txtHandleCount);
      this.Controls.Add(this.lblHandles);
      this.Controls.Add(this.chkHandles);
      this.Controls.Add(this.txtThreadCount);
      this.Controls.Add(this.lblThreads);
      this.Controls.Add(this.chkThreads);
      this.Controls.Add(this.cbxMaxMemoryUnits);
      this.Controls.Add(this.txtMemory);
      this.Controls.Add(this.lblMemory);
      this.Controls.Add(this.chkMemory);
      this.Controls.Add(this.txtCpuLoad);
      this.Controls.Add(this.lblCpuLoadPercent);
      this.Controls.Add(this.lblCpuLoad);
      this.Controls.Add(this.chkCpuLoad);
      this.Controls.Add(this.selectHostCtrl);
      this.Controls.Add(this.cbxProcess);
      this.Controls.Add(this.lblServices);
      this.Name = "ProcessResourcesTemplateCfgCtrl";
      this.Size = new System.Drawing.Size(456, 267);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
