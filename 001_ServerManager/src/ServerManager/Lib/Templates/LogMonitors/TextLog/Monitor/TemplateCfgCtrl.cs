/*
 * Provides a tabbed WinForms editor that edits one or more text-log monitor templates at once.
 * Setting Values or Value keeps the templates whose BaseCfg is a TextLogMonitorTemplateCfg and
 * fills the child editors from them, with the initialized flag cleared so that change handlers do
 * not write back. On the Monitor tab, a combo box picks a mask name, and the matching MaskCfg of
 * every template is gathered into selectedMaskCfgs, which feeds the per-mask editors.
 * ValidateConfiguration checks the general settings, schedules, mask lists and then each mask, and
 * on the first failure it switches to the matching tab. The Test button sends the entry pattern
 * and mask path through dats.IpcClient and shows the sample entries it returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor {
  public class TemplateCfgCtrl : BaseTemplateCfgCtrl {
    /// <summary>
    /// Stays false while PopulateControls runs, so the checkbox handler returns early instead of
    /// copying values that are only being displayed.
    /// </summary>
    private bool initialized;

    /// <summary>
    /// Holds the subset of cfgs whose BaseCfg is a TextLogMonitorTemplateCfg. It is rebuilt every
    /// time Values or Value is set.
    /// </summary>
    private List<TextLogMonitorTemplateCfg> typeCfgs = new List<TextLogMonitorTemplateCfg>();

    /// <summary>
    /// This combo item is added only when more than one distinct mask name exists. Selecting it
    /// stands for every mask of every template.
    /// </summary>
    private const string ALL = "(All)";
    /// <summary>
    /// When not null, PopulateFunctionMasks selects this mask's name ahead of the previous combo
    /// text and then resets the field to null.
    /// </summary>
    private MaskCfg maskCfgToSelect;
    /// <summary>
    /// Holds the masks for the current combo choice, gathered across all templates. The function
    /// editors, the Test handler and validation all share this list.
    /// </summary>
    private List<MaskCfg> selectedMaskCfgs = new List<MaskCfg>();

    private IContainer components;
    private TabControl tabCtrl;
    private TabPage tpGeneral;
    private GeneralRealTimeScanCtrl generalCtrl;
    private TabPage tpMasks;
    private PictureBox picError;
    private Label lblError;
    private ActionsCfgCtrl errorActionsCtrl;
    private CheckBox chkOnlyFireWhenSiblingsAreOK;
    private TabPage tpAdvanced;
    private AdvancedCtrl advancedCtrl;
    private AssignMasksCtrl logsCfgCtrl;
    private TabPage tpFunction;
    private ComboBox cbxMasks;
    private Label lblMasks;
    private TabControl tabCtrlFunction;
    private TabPage tpEntryPattern;
    private EntryPatternCfgCtrl entryPatternCfgCtrl;
    private TabPage tpLogicalName;
    private LogicalFileNameCtrl logicalFileNameCtrl;
    private TabPage tpMonitoring;
    private ReadMethodCtrl readMethodCtrl;
    private MonitorActionsCtrl faaCfgCtrl;
    private TabPage tpFiltersActions;

    public TemplateCfgCtrl() {
      InitializeComponent();
    }

    public override void Initialize(Dats dats) {
      base.Initialize(dats);

      generalCtrl.Initialize(dats);
      logsCfgCtrl.Initialize(dats);
      entryPatternCfgCtrl.Initialize(dats);
      faaCfgCtrl.Initialize(dats);
      errorActionsCtrl.Initialize(dats);
      advancedCtrl.Initialize(dats);
    }

    [
      Browsable(false),
      DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override List<TemplateCfg> Values {
      set {
        base.Values = value;

        // The `as` cast follows an `is` test, so it cannot yield null here.
        var typeCfgs =
            from i in cfgs
            where i.BaseCfg is TextLogMonitorTemplateCfg
            select i.BaseCfg as TextLogMonitorTemplateCfg;

        this.typeCfgs = typeCfgs.ToList();

        // Cleared around population so that a CheckStateChanged raised by CBControl.SetCheckBox
        // does not overwrite every template or raise ValueChanged.
        initialized = false;
        {
          PopulateControls();
        }
        initialized = true;
      }
    }

    [
      Browsable(false),
      DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override TemplateCfg Value {
      set {
        base.Value = value;

        // Mirrors the Values setter. typeCfgs is derived from cfgs after the base setter runs.
        var typeCfgs =
            from i in cfgs
            where i.BaseCfg is TextLogMonitorTemplateCfg
            select i.BaseCfg as TextLogMonitorTemplateCfg;

        this.typeCfgs = typeCfgs.ToList();

        initialized = false;
        {
          PopulateControls();
        }
        initialized = true;
      }
    }

    private void OnValueChanged(object sender, EventArgs e) {
      OnValueChanged();
    }

    /// <summary>
    /// Child editors are refreshed only when their tab is entered. The Logs tab gets the current
    /// cfgs, and the Monitor tab rebuilds its mask list from typeCfgs.
    /// </summary>
    private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e) {
      try {
        if (tabCtrl.SelectedTab == tpMasks) {
          logsCfgCtrl.SetTemplateValues(cfgs);
        } else if (tabCtrl.SelectedTab == tpFunction) {
          PopulateFunctionMasks();
        }
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, EventArgs e) {
      if (!initialized)
        return;

      try {
        foreach (var cfg in typeCfgs) {
          // An indeterminate state, which means the templates have mixed values, matches no case
          // and leaves each template's own value unchanged.
          switch (chkOnlyFireWhenSiblingsAreOK.CheckState) {
            case CheckState.Checked: cfg.OnlyFireWhenSiblingsAreOK = true; break;
            case CheckState.Unchecked: cfg.OnlyFireWhenSiblingsAreOK = false; break;
          }
        }

        OnValueChanged();
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    private void logsCfgCtrl_AssignHostClicked(object sender, HostCfg hostCfg) {
      AssignClicked(this, hostCfg);
      entryPatternCfgCtrl.SelectedTestHostCfg = hostCfg;
    }

    private void cbxMasks_SelectedIndexChanged(object sender, EventArgs e) {
      // Runs before the try, so the function tabs are disabled whenever nothing is selected,
      // including when the combo box is empty.
      tabCtrlFunction.Enabled = cbxMasks.SelectedItem != null;

      try {
        string selectedMaskCfgName = cbxMasks.Text;
        // For example, if template A has masks x and y and template B has x, choosing "x" collects
        // two MaskCfgs and choosing "(All)" collects three.
        if (selectedMaskCfgName == ALL)
          selectedMaskCfgName = null;

        selectedMaskCfgs.Clear();

        foreach (var cfg in typeCfgs) {
          if (selectedMaskCfgName != null) {
            // A template without a mask of this name adds nothing.
            var maskCfg = cfg.GetMask(selectedMaskCfgName) as MaskCfg;

            if (maskCfg != null)
              selectedMaskCfgs.Add(maskCfg);
          } else {
            selectedMaskCfgs.AddRange(cfg.MaskCfgs);
          }
        }

        PopulateFunctionControls();
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    private void entryPatternCfgCtrl_TestClicked(object sender, HostCfg hostCfg) {
      try {
        // The test runs one entry pattern against one path, so several selected masks are rejected
        // with a message.
        if (selectedMaskCfgs.Count > 1)
          throw new Exception(Properties.Resources.STR_SELECT_SINGLE_FILE_OR_MASK);

        if (entryPatternCfgCtrl.Values.Count > 0) {
          SetWaitCursor();

          var entryPatternCfg = entryPatternCfgCtrl.Values[0];

          // The mask key is escaped and then converted to a UNC path for the host the user picked,
          // and that path is sent to the service.
          string maskCfgKey = IO.FileSystemHelper.EscapePath(selectedMaskCfgs[0].Key);
          maskCfgKey = IO.FileSystemHelper.GetUncPathFromGenericPath(hostCfg, maskCfgKey);

          string maskToSearch;
          string[] entries = dats.IpcClient.TestTextLogEntryPatternCfg(maskCfgKey, entryPatternCfg, out maskToSearch);

          if (entries == null || entries.Length == 0)
            throw new Exception(Properties.Resources.STR_NO_ENTRIES_FOUND);

          new SampleEntriesForm(maskToSearch, entries).ShowDialog(this);
        }
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }

      finally {
        // Runs on every path, so the wait cursor set above is always reset, even when no entries
        // are found.
        SetDefaultCursor();
      }
    }

    /// <summary>
    /// The checks run in a fixed order, and the first failure stops validation. That failure
    /// selects the tab that holds the bad setting and is rethrown as a TemplateValidationException
    /// for its template.
    /// </summary>
    public override void ValidateConfiguration() {
      foreach (var baseCfg in cfgs) {
        try {
          baseCfg.ValidateGeneral();
        }
        catch (Exception ex) {
          tabCtrl.SelectedTab = tpGeneral;
          throw new TemplateValidationException(baseCfg, ex.Message);
        }
      }

      foreach (var cfg in typeCfgs) {
        try {
          cfg.ValidateSchedule();
        }
        catch (Exception ex) {
          tabCtrl.SelectedTab = tpGeneral;
          throw new TemplateValidationException(cfg.TemplateCfg, ex.Message);
        }
      }

      foreach (var cfg in typeCfgs) {
        try {
          cfg.ValidateMasks();
        }
        catch (Exception ex) {
          tabCtrl.SelectedTab = tpMasks;
          throw new TemplateValidationException(cfg.TemplateCfg, ex.Message);
        }
      }

      {
        // These are declared outside the loops so the outer catch can name the template and mask
        // being checked. The inner catches only pick the sub-tab and rethrow.
        TextLogMonitorTemplateCfg cfg = null;
        MaskCfg maskCfg = null;

        try {
          foreach (var c in typeCfgs) {
            foreach (var m in (cfg = c).MaskCfgs) {
              maskCfg = m;

              try {
                m.ValidateLogicalFileName();
              }
              catch (Exception) {
                tabCtrlFunction.SelectedTab = tpLogicalName;
                throw;
              }

              try {
                m.EntryPatternCfg.ValidateConfiguration();
              }
              catch (Exception) {
                tabCtrlFunction.SelectedTab = tpEntryPattern;
                throw;
              }

              m.ValidateConfiguration();
            }
          }
        }
        catch (Exception ex) {
          tabCtrl.SelectedTab = tpFunction;

          // Switches the combo box to the failing mask when it is not already shown, so the
          // selected sub-tab displays the bad value.
          if (!selectedMaskCfgs.Contains(maskCfg))
            SelectMask(maskCfg.Name);

          throw new TemplateValidationException(cfg.TemplateCfg,
              $"{ex.Message}\r\n\r\nTemplate:  {cfg.TemplateCfg}\r\nLog:  {maskCfg}");
        }
      }
    }

    private void PopulateControls() {
      generalCtrl.Values = cfgs;

      var masksCfgs = from i in typeCfgs select i as IMasksCfg;
      logsCfgCtrl.Values = masksCfgs.ToList();

      PopulateFunctionMasks();

      var errorActionsCfgs = from i in typeCfgs select i.ErrorActionsCfg;
      errorActionsCtrl.Values = errorActionsCfgs.ToList();

      #region Populate OnlyFireWhenSiblingsAreOK

      {
        var checkValues = (from i in typeCfgs select i.OnlyFireWhenSiblingsAreOK).ToList();
        CBControl.SetCheckBox(checkValues, chkOnlyFireWhenSiblingsAreOK);
      }

      #endregion

      // advancedCtrl receives every template in base.Values, not just the text-log subset.
      advancedCtrl.Values = base.Values;
    }

    private void PopulateFunctionMasks() {
      // Keeps the current name so the same mask stays selected after the list is rebuilt. An empty
      // name becomes null.
      string selectedMask = cbxMasks.Text;
      if (string.IsNullOrEmpty(selectedMask))
        selectedMask = null;

      cbxMasks.Items.Clear();

      // Names are sorted and then deduplicated, which keeps the sorted order. For example, names
      // b, a and b produce "(All)", a, b.
      var maskCfgNames = (from i in typeCfgs from m in i.MaskCfgs orderby m.Name select m.Name).Distinct();

      if (maskCfgNames.Count() > 1)
        cbxMasks.Items.Add(ALL);

      cbxMasks.Items.AddRange(maskCfgNames.ToArray());

      if (maskCfgToSelect != null) {
        SelectMask(maskCfgToSelect.Name);
        maskCfgToSelect = null;
      } else if (!string.IsNullOrEmpty(selectedMask)) {
        SelectMask(selectedMask);

        // If the remembered name no longer exists, the first item is selected instead.
        if (cbxMasks.Items.Count > 0 && cbxMasks.SelectedItem == null)
          cbxMasks.SelectedIndex = 0;
      } else {
        if (cbxMasks.Items.Count > 0)
          cbxMasks.SelectedIndex = 0;
        else
          cbxMasks_SelectedIndexChanged(null, null);
      }
    }

    private void SelectMask(string maskToSelect) {
      foreach (string item in cbxMasks.Items) {
        // The match is a culture-sensitive, case-sensitive comparison. Setting Text on a
        // DropDownList combo selects the item and raises SelectedIndexChanged, so the guard avoids
        // setting it again.
        if (string.Compare(maskToSelect, item) == 0) {
          if (cbxMasks.Text != item)
            cbxMasks.Text = item;
          break;
        }
      }
    }

    /// <summary>
    /// Each editor receives the same selected masks, viewed through a different interface.
    /// </summary>
    private void PopulateFunctionControls() {
      var logicalFileCfgs = from i in selectedMaskCfgs select i as IEntryPatternCfg;
      logicalFileNameCtrl.Values = logicalFileCfgs.ToList();

      var entryPatternCfgs = from i in selectedMaskCfgs select i.EntryPatternCfg;
      entryPatternCfgCtrl.Values = entryPatternCfgs.ToList();
      entryPatternCfgCtrl.SetTemplateValues(cfgs);

      var readMethodCfgs = from i in selectedMaskCfgs select i as IReadMethodCfg;
      readMethodCtrl.Values = readMethodCfgs.ToList();

      faaCfgCtrl.Values = selectedMaskCfgs;
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout. tabCtrlFunction starts disabled until a mask is selected, and every
    /// editor's ValueChanged is routed to OnValueChanged.
    /// </summary>
    private void InitializeComponent() {
      this.tabCtrl = new TabControl();
      this.tpGeneral = new TabPage();
      this.generalCtrl = new GeneralRealTimeScanCtrl();
      this.tpMasks = new TabPage();
      this.logsCfgCtrl = new AssignMasksCtrl();
      this.tpFunction = new TabPage();
      this.tabCtrlFunction = new TabControl();
      this.tpLogicalName = new TabPage();
      this.logicalFileNameCtrl = new LogicalFileNameCtrl();
      this.tpEntryPattern = new TabPage();
      this.entryPatternCfgCtrl = new EntryPatternCfgCtrl();
      this.tpMonitoring = new TabPage();
      this.readMethodCtrl = new ReadMethodCtrl();
      this.tpFiltersActions = new TabPage();
      this.faaCfgCtrl = new MonitorActionsCtrl();
      this.cbxMasks = new ComboBox();
      this.lblMasks = new Label();
      this.tpAdvanced = new TabPage();
      this.chkOnlyFireWhenSiblingsAreOK = new CheckBox();
      this.picError = new PictureBox();
      this.lblError = new Label();
      this.errorActionsCtrl = new ActionsCfgCtrl();
      this.advancedCtrl = new AdvancedCtrl();
      this.tabCtrl.SuspendLayout();
      this.tpGeneral.SuspendLayout();
      this.tpMasks.SuspendLayout();
      this.tpFunction.SuspendLayout();
      this.tabCtrlFunction.SuspendLayout();
      this.tpLogicalName.SuspendLayout();
      this.tpEntryPattern.SuspendLayout();
      this.tpMonitoring.SuspendLayout();
      this.tpFiltersActions.SuspendLayout();
      this.tpAdvanced.SuspendLayout();
      ((ISupportInitialize)this.picError).BeginInit();
      this.SuspendLayout();
      //
      // tabCtrl
      //
      this.tabCtrl.Controls.Add(this.tpGeneral);
      this.tabCtrl.Controls.Add(this.tpMasks);
      this.tabCtrl.Controls.Add(this.tpFunction);
      this.tabCtrl.Controls.Add(this.tpAdvanced);
      this.tabCtrl.Dock = DockStyle.Fill;
      this.tabCtrl.Location = new Point(0, 0);
      this.tabCtrl.Name = "tabCtrl";
      this.tabCtrl.SelectedIndex = 0;
      this.tabCtrl.Size = new Size(640, 480);
      this.tabCtrl.TabIndex = 0;
      this.tabCtrl.SelectedIndexChanged += new EventHandler(this.tabCtrl_SelectedIndexChanged);
      //
      // tpGeneral
      //
      this.tpGeneral.Controls.Add(this.generalCtrl);
      this.tpGeneral.Location = new Point(4, 22);
      this.tpGeneral.Name = "tpGeneral";
      this.tpGeneral.Padding = new Padding(3);
      this.tpGeneral.Size = new Size(632, 454);
      this.tpGeneral.TabIndex = 0;
      this.tpGeneral.Text = "General";
      this.tpGeneral.UseVisualStyleBackColor = true;
      //
      // generalCtrl
      //
      this.generalCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.generalCtrl.Location = new Point(16, 16);
      this.generalCtrl.Name = "generalCtrl";
      this.generalCtrl.Size = new Size(600, 424);
      this.generalCtrl.TabIndex = 1;
      this.generalCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
      //
      // tpMasks
      //
      this.tpMasks.Controls.Add(this.logsCfgCtrl);
      this.tpMasks.Location = new Point(4, 22);
      this.tpMasks.Name = "tpMasks";
      this.tpMasks.Padding = new Padding(3);
      this.tpMasks.Size = new Size(632, 454);
      this.tpMasks.TabIndex = 6;
      this.tpMasks.Text = "Logs";
      this.tpMasks.UseVisualStyleBackColor = true;
      //
      // logsCfgCtrl
      //
      this.logsCfgCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.logsCfgCtrl.Location = new Point(8, 7);
      this.logsCfgCtrl.Name = "logsCfgCtrl";
      this.logsCfgCtrl.Size = new Size(616, 440);
      this.logsCfgCtrl.TabIndex = 0;
      this.logsCfgCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
      this.logsCfgCtrl.AssignHostClicked += new SelectHostCtrl2.AssignClickedDelegate(this.logsCfgCtrl_AssignHostClicked);
      //
      // tpFunction
      //
      this.tpFunction.Controls.Add(this.tabCtrlFunction);
      this.tpFunction.Controls.Add(this.cbxMasks);
      this.tpFunction.Controls.Add(this.lblMasks);
      this.tpFunction.Location = new Point(4, 22);
      this.tpFunction.Name = "tpFunction";
      this.tpFunction.Padding = new Padding(3);
      this.tpFunction.Size = new Size(632, 454);
      this.tpFunction.TabIndex = 11;
      this.tpFunction.Text = "Monitor";
      this.tpFunction.UseVisualStyleBackColor = true;
      //
      // tabCtrlFunction
      //
      this.tabCtrlFunction.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.tabCtrlFunction.Controls.Add(this.tpLogicalName);
      this.tabCtrlFunction.Controls.Add(this.tpEntryPattern);
      this.tabCtrlFunction.Controls.Add(this.tpMonitoring);
      this.tabCtrlFunction.Controls.Add(this.tpFiltersActions);
      this.tabCtrlFunction.Enabled = false;
      this.tabCtrlFunction.Location = new Point(16, 48);
      this.tabCtrlFunction.Name = "tabCtrlFunction";
      this.tabCtrlFunction.SelectedIndex = 0;
      this.tabCtrlFunction.Size = new Size(600, 392);
      this.tabCtrlFunction.TabIndex = 0;
      //
      // tpLogicalName
      //
      this.tpLogicalName.Controls.Add(this.logicalFileNameCtrl);
      this.tpLogicalName.Location = new Point(4, 22);
      this.tpLogicalName.Name = "tpLogicalName";
      this.tpLogicalName.Padding = new Padding(3);
      this.tpLogicalName.Size = new Size(592, 366);
      this.tpLogicalName.TabIndex = 1;
      this.tpLogicalName.Text = "Logical Name";
      this.tpLogicalName.UseVisualStyleBackColor = true;
      //
      // logicalFileNameCtrl
      //
      this.logicalFileNameCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.logicalFileNameCtrl.Location = new Point(16, 16);
      this.logicalFileNameCtrl.Name = "logicalFileNameCtrl";
      this.logicalFileNameCtrl.Size = new Size(560, 336);
      this.logicalFileNameCtrl.TabIndex = 0;
      this.logicalFileNameCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
      //
      // tpEntryPattern
      //
      this.tpEntryPattern.Controls.Add(this.entryPatternCfgCtrl);
      this.tpEntryPattern.Location = new Point(4, 22);
      this.tpEntryPattern.Name = "tpEntryPattern";
      this.tpEntryPattern.Padding = new Padding(3);
      this.tpEntryPattern.Size = new Size(592, 366);
      this.tpEntryPattern.TabIndex = 0;
      this.tpEntryPattern.Text = "Entry Pattern";
      this.tpEntryPattern.UseVisualStyleBackColor = true;
      //
      // entryPatternCfgCtrl
      //
      this.entryPatternCfgCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.entryPatternCfgCtrl.BackColor = Color.Transparent;
      this.entryPatternCfgCtrl.Location = new Point(16, 16);
      this.entryPatternCfgCtrl.Name = "entryPatternCfgCtrl";
      this.entryPatternCfgCtrl.Size = new Size(560, 336);
      this.entryPatternCfgCtrl.TabIndex = 0;
      this.entryPatternCfgCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
      this.entryPatternCfgCtrl.TestClicked += new SelectHostCtrl2.TestClickedDelegate(this.entryPatternCfgCtrl_TestClicked);
      //
      // tpMonitoring
      //
      this.tpMonitoring.Controls.Add(this.readMethodCtrl);
      this.tpMonitoring.Location = new Point(4, 22);
      this.tpMonitoring.Name = "tpMonitoring";
      this.tpMonitoring.Padding = new Padding(3);
      this.tpMonitoring.Size = new Size(592, 366);
      this.tpMonitoring.TabIndex = 2;
      this.tpMonitoring.Text = "Read Method";
      this.tpMonitoring.UseVisualStyleBackColor = true;
      //
      // readMethodCtrl
      //
      this.readMethodCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.readMethodCtrl.Location = new Point(16, 16);
      this.readMethodCtrl.Name = "readMethodCtrl";
      this.readMethodCtrl.Size = new Size(560, 336);
      this.readMethodCtrl.TabIndex = 0;
      this.readMethodCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
      //
      // tpFiltersActions
      //
      this.tpFiltersActions.Controls.Add(this.faaCfgCtrl);
      this.tpFiltersActions.Location = new Point(4, 22);
      this.tpFiltersActions.Name = "tpFiltersActions";
      this.tpFiltersActions.Padding = new Padding(3);
      this.tpFiltersActions.Size = new Size(592, 366);
      this.tpFiltersActions.TabIndex = 3;
      this.tpFiltersActions.Text = "Filters and Actions";
      this.tpFiltersActions.UseVisualStyleBackColor = true;
      //
      // faaCfgCtrl
      //
      this.faaCfgCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.faaCfgCtrl.Location = new Point(16, 16);
      this.faaCfgCtrl.Name = "faaCfgCtrl";
      this.faaCfgCtrl.Size = new Size(560, 336);
      this.faaCfgCtrl.TabIndex = 1;
      this.faaCfgCtrl.Values = null;
      this.faaCfgCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
      //
      // cbxMasks
      //
      this.cbxMasks.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.cbxMasks.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbxMasks.FormattingEnabled = true;
      this.cbxMasks.Location = new Point(56, 16);
      this.cbxMasks.Name = "cbxMasks";
      this.cbxMasks.Size = new Size(560, 21);
      this.cbxMasks.TabIndex = 2;
      this.cbxMasks.SelectedIndexChanged += new EventHandler(this.cbxMasks_SelectedIndexChanged);
      //
      // lblMasks
      //
      this.lblMasks.AutoSize = true;
      this.lblMasks.BackColor = Color.Transparent;
      this.lblMasks.Location = new Point(16, 19);
      this.lblMasks.Name = "lblMasks";
      this.lblMasks.Size = new Size(28, 13);
      this.lblMasks.TabIndex = 1;
      this.lblMasks.Text = "&Log:";
      //
      // tpAdvanced
      //
      this.tpAdvanced.Controls.Add(this.chkOnlyFireWhenSiblingsAreOK);
      this.tpAdvanced.Controls.Add(this.picError);
      this.tpAdvanced.Controls.Add(this.lblError);
      this.tpAdvanced.Controls.Add(this.errorActionsCtrl);
      this.tpAdvanced.Controls.Add(this.advancedCtrl);
      this.tpAdvanced.Location = new Point(4, 22);
      this.tpAdvanced.Name = "tpAdvanced";
      this.tpAdvanced.Padding = new Padding(3);
      this.tpAdvanced.Size = new Size(632, 454);
      this.tpAdvanced.TabIndex = 9;
      this.tpAdvanced.Text = "Advanced";
      this.tpAdvanced.UseVisualStyleBackColor = true;
      //
      // chkOnlyFireWhenSiblingsAreOK
      //
      this.chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
      this.chkOnlyFireWhenSiblingsAreOK.Location = new Point(16, 192);
      this.chkOnlyFireWhenSiblingsAreOK.Name = "chkOnlyFireWhenSiblingsAreOK";
      this.chkOnlyFireWhenSiblingsAreOK.Size = new Size(264, 17);
      this.chkOnlyFireWhenSiblingsAreOK.TabIndex = 2;
      this.chkOnlyFireWhenSiblingsAreOK.Text = "&Only fire error actions when sibling monitors are OK";
      this.chkOnlyFireWhenSiblingsAreOK.UseVisualStyleBackColor = true;
      this.chkOnlyFireWhenSiblingsAreOK.CheckStateChanged += new EventHandler(this.chkOnlyFireWhenSiblingsAreOK_CheckStateChanged);
      //
      // picError
      //
      this.picError.Image = Properties.Resources.error_alpha;
      this.picError.Location = new Point(16, 16);
      this.picError.Name = "picError";
      this.picError.Size = new Size(16, 16);
      this.picError.SizeMode = PictureBoxSizeMode.AutoSize;
      this.picError.TabIndex = 30;
      this.picError.TabStop = false;
      //
      // lblError
      //
      this.lblError.AutoSize = true;
      this.lblError.Location = new Point(40, 18);
      this.lblError.Name = "lblError";
      this.lblError.Size = new Size(323, 13);
      this.lblError.TabIndex = 0;
      this.lblError.Text = "Fire a error alert when the service is unable to monitor the log file(s):";
      //
      // errorActionsCtrl
      //
      this.errorActionsCtrl.Location = new Point(16, 40);
      this.errorActionsCtrl.Name = "errorActionsCtrl";
      this.errorActionsCtrl.Size = new Size(400, 152);
      this.errorActionsCtrl.TabIndex = 1;
      this.errorActionsCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
      //
      // advancedCtrl
      //
      this.advancedCtrl.Location = new Point(16, 216);
      this.advancedCtrl.Name = "advancedCtrl";
      this.advancedCtrl.Size = new Size(600, 48);
      this.advancedCtrl.TabIndex = 3;
      this.advancedCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
      //
      // TemplateCfgCtrl
      //
      this.Controls.Add(this.tabCtrl);
      this.Name = "TemplateCfgCtrl";
      this.Size = new Size(640, 480);
      this.tabCtrl.ResumeLayout(false);
      this.tpGeneral.ResumeLayout(false);
      this.tpMasks.ResumeLayout(false);
      this.tpFunction.ResumeLayout(false);
      this.tpFunction.PerformLayout();
      this.tabCtrlFunction.ResumeLayout(false);
      this.tpLogicalName.ResumeLayout(false);
      this.tpEntryPattern.ResumeLayout(false);
      this.tpMonitoring.ResumeLayout(false);
      this.tpFiltersActions.ResumeLayout(false);
      this.tpAdvanced.ResumeLayout(false);
      this.tpAdvanced.PerformLayout();
      ((ISupportInitialize)this.picError).EndInit();
      this.ResumeLayout(false);
    }
  }
}
