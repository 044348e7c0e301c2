/*
 * A WinForms user control that edits one or more file-size monitor templates at the same time.
 * Setting Values or Value passes the templates to the base class and keeps their FileSize-specific
 * parts in typeCfgs. PopulateControls then gives each child editor one parallel list, with one
 * entry per typeCfg. On the Monitor tab, a combo lists the distinct mask names across all
 * templates. Choosing a name collects the matching MaskCfgs into selectedMaskCfgs, whose critical
 * size settings are edited together. ValidateConfiguration checks general, schedule, mask and
 * per-mask settings in that order, and switches to the tab that holds the first failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.IO;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Templates.DiskMonitors;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize
{
    /// <summary>
    /// Child editors report edits through OnValueChanged, so the base class learns of every change
    /// made on any tab.
    /// </summary>
    public class TemplateCfgCtrl : BaseTemplateCfgCtrl
    {
        #region Private Fields 

        /// <summary>
        /// Stays false while PopulateControls fills the child controls, so the checkbox handler
        /// does not write the displayed state back into every config during loading.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// Sentinel combo entry, added only when more than one distinct mask name exists. Selecting
        /// it is turned into a null name, which selects every mask of every template.
        /// </summary>
        private const string ALL = "(All)";
        /// <summary>
        /// Rebuilt on each Values or Value set from the templates whose BaseCfg is a
        /// FileSizeTemplateCfg. Other templates are skipped, so its count can be lower than that of
        /// cfgs.
        /// </summary>
        private List<FileSizeTemplateCfg> typeCfgs = new List<FileSizeTemplateCfg>();
        /// <summary>
        /// The masks edited on the Monitor tab. One name can match a mask in several templates, so
        /// this list can hold more than one entry for a single combo item.
        /// </summary>
        private List<MaskCfg> selectedMaskCfgs = new List<MaskCfg>();
        /// <summary>
        /// When set, PopulateFunctionMasks selects this mask's name instead of the current combo
        /// text, then clears the field so it is used only once.
        /// </summary>
        private MaskCfg maskCfgToSelect = null;
        
        #endregion Private Fields 

        #region Constructors 

        /// <summary>
        /// The host selector is created inside InitializeComponent, so its events can only be
        /// hooked after that call.
        /// </summary>
        public TemplateCfgCtrl()
            : base()
        {
            InitializeComponent();
            this.selectHostCtrl.AssignClicked += new SelectHostCtrl2.AssignClickedDelegate(AssignClicked);
            this.selectHostCtrl.ValueChanged += new SelectHostCtrl2.ValueChangedDelegate(SelectedHostChanged);
        }

        #endregion Constructors 

        /// <summary>
        /// The base keeps dats, and the test and load handlers later reach the IPC client through
        /// it. Each child editor receives the same instance.
        /// </summary>
        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);
            this.generalCtrl.Initialize(dats);
            this.logsCfgCtrl.Initialize(dats);
            this.selectHostCtrl.Initialize(dats);
            this.triggerActionsCtrl.Initialize(dats);
            this.recoveryActionIdsCtrl.Initialize(dats);
            this.errorActionsCtrl.Initialize(dats);
            this.advancedCtrl.Initialize(dats);
        }

        #region Properties 

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values
        {
            set
            {
                // The base stores the list in cfgs, which the query on the next line filters.
                base.Values = value;
                typeCfgs = (from i in cfgs where i.BaseCfg is FileSizeTemplateCfg select i.BaseCfg as FileSizeTemplateCfg).ToList();

                // Clearing the flag around PopulateControls keeps CheckStateChanged from
                // overwriting OnlyFireWhenSiblingsAreOK while the checkbox is being loaded.
                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            set
            {
                // The single-template path. It follows the same steps as the Values setter.
                base.Value = value;
                typeCfgs = (from i in cfgs where i.BaseCfg is FileSizeTemplateCfg select i.BaseCfg as FileSizeTemplateCfg).ToList();

                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }

        #endregion Properties 

        #region Methods 
        
        // Private Methods 

        private void OnValueChanged(object sender, EventArgs e)
        {
            this.OnValueChanged();
        }

        /// <summary>
        /// Runs the base assignment for the host, then shows that host in the selector so that a
        /// later Test or Load uses it.
        /// </summary>
        private void logsCfgCtrl_AssignHostClicked(object sender, HostCfg hostCfg)
        {
            this.AssignClicked(this, hostCfg);
            this.selectHostCtrl.Value = hostCfg;
        }

        private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
                return;

            try
            {
                foreach (FileSizeTemplateCfg typeCfg in this.typeCfgs)
                {
                    // CheckState.Indeterminate has no case, so a mixed state leaves each
                    // template's own value unchanged. Only an explicit check or uncheck applies
                    // one value to all templates.
                    switch (this.chkOnlyFireWhenSiblingsAreOK.CheckState)
                    {
                        case CheckState.Unchecked: typeCfg.OnlyFireWhenSiblingsAreOK = false; break;
                        case CheckState.Checked: typeCfg.OnlyFireWhenSiblingsAreOK = true; break;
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
                // The Files tab receives the current templates. The Monitor tab rebuilds its mask
                // list, because masks may have been added or removed on the Files tab.
                if (this.tabCtrl.SelectedTab == this.tpMasks)
                {
                    this.logsCfgCtrl.SetTemplateValues(this.cfgs);
                }
                else if (this.tabCtrl.SelectedTab == this.tpFunction)
                {
                    this.PopulateFunctionMasks();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void logsCfgCtrl_AssignHostClicked(object sender, EventArgs e)
        {
            try
            {
                this.SetWaitCursor();

                HostCfg hostCfg = this.logsCfgCtrl.SelectedHostCfg;

                // AssignHost returns true when the template changed. The change events fire once
                // for each template that changed, and never when none did.
                foreach (TemplateCfg cfg in this.cfgs)
                {
                    if (cfg.AssignHost(hostCfg))
                    {
                        this.OnValueChanged(this, e);
                        this.OnHostTemplateAssignmentsChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            // Sits outside the try, so the cursor is restored after a shown error as well.
            this.SetDefaultCursor();
        }

        private void cbxMasks_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The editing panel is usable only while a combo item is selected.
            this.pnlLogItem.Enabled = this.cbxMasks.SelectedItem != null;

            try
            {
                string val = this.cbxMasks.Text;

                if (val == ALL)
                    val = null;

                this.selectedMaskCfgs.Clear();

                foreach (FileSizeTemplateCfg typeCfg in this.typeCfgs)
                {
                    if (val != null)
                    {
                        // GetMask finds a mask by name, and a template without that name adds
                        // nothing. For example, with template A holding masks x and y and template
                        // B holding mask x, choosing x yields two MaskCfgs and choosing ALL yields
                        // three.
                        MaskCfg maskCfg = typeCfg.GetMask(val) as MaskCfg;

                        if (maskCfg != null)
                            this.selectedMaskCfgs.Add(maskCfg);
                    }
                    else
                    {
                        this.selectedMaskCfgs.AddRange(typeCfg.MaskCfgs);
                    }
                }

                // Refreshes the size editor from the new selection. Without this call, it would
                // keep editing the previous masks.
                this.PopulateFunctionControls();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
        {

            try
            {
                // The check counts templates, not selected masks. The query below always reads the
                // first selected mask, and with an empty selection the indexing throws, which the
                // catch shows in a message box.
                if (this.typeCfgs.Count > 1)
                    throw new Exception(Resources.STR_SELECT_SINGLE_TEMPLATE);

                this.SetWaitCursor();

                TemplateCfg selectedTemplate = this.cfgs[0];

                ulong ul = this.dats.IpcClient.GetFileSize(hostCfg, this.selectedMaskCfgs[0].Key);
                this.lblSizeVal.Text = BinarySize.Format(ul);
                ServerManager.Lib.Monitors.MonitorResult result = new MonitorResult();
                // The message shows the UNC form of the mask key on the chosen host, for example
                // "<unc path> is <formatted size>."
                string uncPath = Lib.IO.FileSystemHelper.GetUncPathFromGenericPath(hostCfg, this.selectedMaskCfgs[0].Key);
                result.Message = string.Format("{0} is {1}.", uncPath, this.lblSizeVal.Text);
                this.OnTestComplete(result, selectedTemplate, hostCfg);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            this.SetDefaultCursor();
        }

        private void btnLoadValues_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike the Test handler, this check limits the number of selected masks rather
                // than templates.
                if (this.selectedMaskCfgs.Count > 1)
                    throw new Exception("Please select a single log to test.");

                this.SetWaitCursor();

                HostCfg hostCfg = this.selectHostCtrl.Value;
                TemplateCfg cfg = this.cfgs[0];

                ulong size = this.dats.IpcClient.GetFileSize(hostCfg, this.selectedMaskCfgs[0].Key);
                this.lblSizeVal.Text = BinarySize.Format(size);
                // A copy is passed by ref, so size keeps the raw byte count. The returned units
                // and the adjusted copy together preload criticalSizeCtrl.
                ulong val = size;
                SizeThresholdUnits units = BinarySize.Format(ref val);
                this.criticalSizeCtrl.SetValues(units, val);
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

        public override void ValidateConfiguration()
        {
            // Validation stops at the first failure. Each stage first selects the tab where the
            // user can correct it, then rethrows.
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

            foreach (FileSizeTemplateCfg typeCfg in this.typeCfgs)
            {
                try
                {
                    typeCfg.ValidateSchedule();
                }
                catch (Exception)
                {
                    this.tabCtrl.SelectedTab = this.tpGeneral;
                    throw;
                }
            }

            foreach (FileSizeTemplateCfg typeCfg in this.typeCfgs)
            {
                try
                {
                    typeCfg.ValidateMasks();
                }
                catch (Exception ex)
                {
                    this.tabCtrl.SelectedTab = this.tpMasks;
                    // Wraps the error with the owning template, so the caller knows which template
                    // failed.
                    throw new TemplateValidationException(typeCfg.TemplateCfg, ex.Message);
                }
            }

            // These track the template and mask being checked, so the catch can name both in its
            // message.
            FileSizeTemplateCfg typeCfgWithException = null;
            MaskCfg maskCfgWithExcepton = null;

            try
            {
                foreach (FileSizeTemplateCfg typeCfg in typeCfgs)
                {
                    typeCfgWithException = typeCfg;

                    foreach (MaskCfg maskCfg in typeCfg.MaskCfgs)
                    {
                        maskCfgWithExcepton = maskCfg;
                        maskCfg.ValidateConfiguration();
                    }
                }
            }
            catch (Exception ex)
            {
                this.tabCtrl.SelectedTab = this.tpFunction;

                // If the failing mask is outside the current selection, its name is selected in
                // the combo. That raises SelectedIndexChanged, which loads the mask into the
                // editor.
                if (!this.selectedMaskCfgs.Contains(maskCfgWithExcepton))
                    this.SelectMask(maskCfgWithExcepton.Name);

                throw new TemplateValidationException(typeCfgWithException.TemplateCfg,
                  string.Format("{0}\r\n\r\nTemplate:  {1}\r\nLog:  {2}", ex.Message, typeCfgWithException.TemplateCfg, maskCfgWithExcepton));
            }
        }

        private void PopulateControls()
        {
            this.generalCtrl.Values = this.cfgs;

            // Each child receives one entry per typeCfg, in the same order, so it can edit all
            // templates together.
            IEnumerable<IMasksCfg> logCfgs = from i in this.typeCfgs select (IMasksCfg)i;
            this.logsCfgCtrl.Values = logCfgs.ToList();

            this.PopulateFunctionMasks();

            IEnumerable<ActionsCfg> triggerActions = from i in this.typeCfgs select i.CriticalActionsCfg;
            this.triggerActionsCtrl.Values = triggerActions.ToList();

            IEnumerable<FkIdsCfg> recoveryActionCfgs = from i in this.typeCfgs select i.RecoveryActionIdsCfg;
            this.recoveryActionIdsCtrl.Values = recoveryActionCfgs.ToList();

            IEnumerable<ActionsCfg> errorActions = from i in this.typeCfgs select i.ErrorActionsCfg;
            this.errorActionsCtrl.Values = errorActions.ToList();

            List<bool> logs = (from i in typeCfgs select i.OnlyFireWhenSiblingsAreOK).ToList();
            // Builds the checkbox state from the per-template flags. This can produce a mixed
            // state, which the CheckStateChanged handler leaves unapplied.
            CBControl.SetCheckBox(logs, this.chkOnlyFireWhenSiblingsAreOK);

            // The advanced editor works on the whole templates rather than their FileSize parts.
            this.advancedCtrl.Values = base.Values;
        }

        private void PopulateFunctionMasks()
        {
            // The current text is kept so that the same mask can be reselected after the items are
            // rebuilt.
            string val = this.cbxMasks.Text;

            if (String.IsNullOrEmpty(val))
                val = null;

            this.cbxMasks.Items.Clear();

            // Flattens the masks of all templates, sorts them by name and removes duplicates. For
            // example, A{y, x} and B{x} give "x", "y", and because there are two names ALL is
            // inserted before them.
            var temp1
                = from typeCfg in this.typeCfgs from log in typeCfg.MaskCfgs select new { TypeCfg = typeCfg, Log = log };

            var temp2 = from i in temp1 orderby i.Log.Name select i;

            IEnumerable<string> names = (from aa in temp2 select aa.Log.Name).Distinct();

            if (names.Count() > 1)
                this.cbxMasks.Items.Add(ALL);

            this.cbxMasks.Items.AddRange(names.ToArray());

            if (this.maskCfgToSelect != null)
            {
                this.SelectMask(this.maskCfgToSelect.Name);
                this.maskCfgToSelect = null;
            }
            else if (!String.IsNullOrEmpty(val))
            {
                this.SelectMask(val);

                // If the previous name no longer exists, selection falls back to the first item.
                if (this.cbxMasks.Items.Count > 0 && this.cbxMasks.SelectedItem == null)
                    this.cbxMasks.SelectedIndex = 0;
            }
            else if (this.cbxMasks.Items.Count > 0)
            {
                this.cbxMasks.SelectedIndex = 0;
            }
            else
            {
                // With no items there is no index to set, so the handler is called directly. It
                // disables the panel and leaves selectedMaskCfgs without entries from any mask.
                this.cbxMasks_SelectedIndexChanged(null, null);
            }

            // A single new template with exactly one assigned host preselects that host. Otherwise
            // the selector is set up from all edited templates.
            if (this.cfgs != null && this.cfgs.Count == 1 && this.cfgs[0].IsNew && this.cfgs[0].AssignedHostsCfgs.Count == 1)
                this.selectHostCtrl.Value = this.cfgs[0].AssignedHostsCfgs[0]; 
            else
                this.selectHostCtrl.SetValue(this.cfgs);
        }

        /// <summary>
        /// The comparison is case-sensitive. If no item matches, the combo is left unchanged.
        /// </summary>
        private void SelectMask(string maskToSelect)
        {
            foreach (string item in this.cbxMasks.Items)
            {
                if (String.Compare(maskToSelect, item) == 0)
                {
                    // Leaving the text alone avoids setting it again and re-running the selection
                    // handler for an item that is already chosen.
                    if (this.cbxMasks.Text == item)
                        //already selected
                        break;

                    this.cbxMasks.Text = item;
                    return;
                }
            }
        }

        private void PopulateFunctionControls()
        {
            // The size editor receives the critical size configs of every selected mask, so one
            // edit applies to all of them.
            IEnumerable<SizeCfg> sizeCfgs = from i in this.selectedMaskCfgs select i.CriticalSizeCfg;
            this.criticalSizeCtrl.Values = sizeCfgs.ToList();
        }
        
        #endregion Methods 

        #region Windows Form Designer generated code 

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when there is one, then lets the base dispose the
            // child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new ServerManager.Lib.Templates.GeneralScanCtrl();
            this.tpMasks = new System.Windows.Forms.TabPage();
            this.logsCfgCtrl = new ServerManager.Lib.Templates.LogMonitors.TextLog.AssignMasksCtrl();
            this.tpFunction = new System.Windows.Forms.TabPage();
            this.pnlLogItem = new System.Windows.Forms.Panel();
            this.btnLoadValues = new System.Windows.Forms.Button();
            this.lblSizeVal = new System.Windows.Forms.Label();
            this.lblCurrentSize = new System.Windows.Forms.Label();
            this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
            this.lblSize = new System.Windows.Forms.Label();
            this.criticalSizeCtrl = new ServerManager.Lib.Templates.DiskMonitors.DirectorySize.SizeCfgCtrl();
            this.cbxMasks = new System.Windows.Forms.ComboBox();
            this.lblMasks = new System.Windows.Forms.Label();
            this.tpActions = new System.Windows.Forms.TabPage();
            this.recoveryActionIdsCtrl = new ServerManager.Lib.Templates.RecoveryActionIdsCtrl();
            this.chkOnlyFireWhenSiblingsAreOK = new System.Windows.Forms.CheckBox();
            this.triggerActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.picError = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.errorActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            this.tpAdvanced = new System.Windows.Forms.TabPage();
            this.advancedCtrl = new ServerManager.Lib.Templates.AdvancedCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpMasks.SuspendLayout();
            this.tpFunction.SuspendLayout();
            this.pnlLogItem.SuspendLayout();
            this.tpActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).BeginInit();
            this.tpAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpMasks);
            this.tabCtrl.Controls.Add(this.tpFunction);
            this.tabCtrl.Controls.Add(this.tpActions);
            this.tabCtrl.Controls.Add(this.tpAdvanced);
            this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrl.Location = new System.Drawing.Point(0, 0);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.TabIndex = 0;
            this.tabCtrl.SelectedIndexChanged += new System.EventHandler(this.tabCtrl_SelectedIndexChanged);
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.generalCtrl);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(632, 454);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // generalCtrl
            // 
            this.generalCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.generalCtrl.Location = new System.Drawing.Point(16, 16);
            this.generalCtrl.Name = "generalCtrl";
            this.generalCtrl.Size = new System.Drawing.Size(600, 368);
            this.generalCtrl.TabIndex = 1;
            this.generalCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpMasks
            // 
            this.tpMasks.Controls.Add(this.logsCfgCtrl);
            this.tpMasks.Location = new System.Drawing.Point(4, 22);
            this.tpMasks.Name = "tpMasks";
            this.tpMasks.Padding = new System.Windows.Forms.Padding(3);
            this.tpMasks.Size = new System.Drawing.Size(632, 454);
            this.tpMasks.TabIndex = 6;
            this.tpMasks.Text = "Files";
            this.tpMasks.UseVisualStyleBackColor = true;
            // 
            // logsCfgCtrl
            // 
            this.logsCfgCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logsCfgCtrl.Location = new System.Drawing.Point(8, 8);
            this.logsCfgCtrl.Name = "logsCfgCtrl";
            this.logsCfgCtrl.Size = new System.Drawing.Size(616, 440);
            this.logsCfgCtrl.TabIndex = 3;
            this.logsCfgCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            this.logsCfgCtrl.AssignHostClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.AssignClickedDelegate(this.logsCfgCtrl_AssignHostClicked);
            // 
            // tpFunction
            // 
            this.tpFunction.Controls.Add(this.pnlLogItem);
            this.tpFunction.Controls.Add(this.cbxMasks);
            this.tpFunction.Controls.Add(this.lblMasks);
            this.tpFunction.Location = new System.Drawing.Point(4, 22);
            this.tpFunction.Name = "tpFunction";
            this.tpFunction.Padding = new System.Windows.Forms.Padding(3);
            this.tpFunction.Size = new System.Drawing.Size(632, 454);
            this.tpFunction.TabIndex = 5;
            this.tpFunction.Text = "Monitor";
            this.tpFunction.UseVisualStyleBackColor = true;
            // 
            // pnlLogItem
            // 
            this.pnlLogItem.Controls.Add(this.btnLoadValues);
            this.pnlLogItem.Controls.Add(this.lblSizeVal);
            this.pnlLogItem.Controls.Add(this.lblCurrentSize);
            this.pnlLogItem.Controls.Add(this.selectHostCtrl);
            this.pnlLogItem.Controls.Add(this.lblSize);
            this.pnlLogItem.Controls.Add(this.criticalSizeCtrl);
            this.pnlLogItem.Location = new System.Drawing.Point(56, 56);
            this.pnlLogItem.Name = "pnlLogItem";
            this.pnlLogItem.Size = new System.Drawing.Size(560, 312);
            this.pnlLogItem.TabIndex = 0;
            // 
            // btnLoadValues
            // 
            this.btnLoadValues.Location = new System.Drawing.Point(264, 48);
            this.btnLoadValues.Name = "btnLoadValues";
            this.btnLoadValues.Size = new System.Drawing.Size(112, 24);
            this.btnLoadValues.TabIndex = 3;
            this.btnLoadValues.Text = "&Load Current Value";
            this.btnLoadValues.UseVisualStyleBackColor = true;
            this.btnLoadValues.Click += new System.EventHandler(this.btnLoadValues_Click);
            // 
            // lblSizeVal
            // 
            this.lblSizeVal.AutoSize = true;
            this.lblSizeVal.Location = new System.Drawing.Point(128, 54);
            this.lblSizeVal.Name = "lblSizeVal";
            this.lblSizeVal.Size = new System.Drawing.Size(124, 13);
            this.lblSizeVal.TabIndex = 2;
            this.lblSizeVal.Text = "Click Test to query value";
            // 
            // lblCurrentSize
            // 
            this.lblCurrentSize.AutoSize = true;
            this.lblCurrentSize.Location = new System.Drawing.Point(48, 54);
            this.lblCurrentSize.Name = "lblCurrentSize";
            this.lblCurrentSize.Size = new System.Drawing.Size(67, 13);
            this.lblCurrentSize.TabIndex = 1;
            this.lblCurrentSize.Text = "Current Size:";
            // 
            // selectHostCtrl
            // 
            this.selectHostCtrl.Location = new System.Drawing.Point(0, 0);
            this.selectHostCtrl.Name = "selectHostCtrl";
            this.selectHostCtrl.Size = new System.Drawing.Size(448, 40);
            this.selectHostCtrl.TabIndex = 0;
            this.selectHostCtrl.Text = "&Computer:";
            this.selectHostCtrl.TestClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
            // 
            // lblSize
            // 
            this.lblSize.AutoSize = true;
            this.lblSize.Location = new System.Drawing.Point(0, 88);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(90, 13);
            this.lblSize.TabIndex = 4;
            this.lblSize.Text = "&Trigger when the:";
            // 
            // criticalSizeCtrl
            // 
            this.criticalSizeCtrl.Location = new System.Drawing.Point(0, 112);
            this.criticalSizeCtrl.Name = "criticalSizeCtrl";
            this.criticalSizeCtrl.Size = new System.Drawing.Size(200, 88);
            this.criticalSizeCtrl.TabIndex = 5;
            this.criticalSizeCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // cbxMasks
            // 
            this.cbxMasks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxMasks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMasks.FormattingEnabled = true;
            this.cbxMasks.Location = new System.Drawing.Point(56, 16);
            this.cbxMasks.Name = "cbxMasks";
            this.cbxMasks.Size = new System.Drawing.Size(560, 21);
            this.cbxMasks.TabIndex = 2;
            this.cbxMasks.SelectedIndexChanged += new System.EventHandler(this.cbxMasks_SelectedIndexChanged);
            // 
            // lblMasks
            // 
            this.lblMasks.AutoSize = true;
            this.lblMasks.BackColor = System.Drawing.Color.Transparent;
            this.lblMasks.Location = new System.Drawing.Point(16, 19);
            this.lblMasks.Name = "lblMasks";
            this.lblMasks.Size = new System.Drawing.Size(28, 13);
            this.lblMasks.TabIndex = 1;
            this.lblMasks.Text = "&Log:";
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
            this.tpActions.Padding = new System.Windows.Forms.Padding(3);
            this.tpActions.Size = new System.Drawing.Size(632, 454);
            this.tpActions.TabIndex = 7;
            this.tpActions.Text = "Actions";
            this.tpActions.UseVisualStyleBackColor = true;
            // 
            // recoveryActionIdsCtrl
            // 
            this.recoveryActionIdsCtrl.Location = new System.Drawing.Point(296, 24);
            this.recoveryActionIdsCtrl.Name = "recoveryActionIdsCtrl";
            this.recoveryActionIdsCtrl.Size = new System.Drawing.Size(256, 120);
            this.recoveryActionIdsCtrl.TabIndex = 4;
            this.recoveryActionIdsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // chkOnlyFireWhenSiblingsAreOK
            // 
            this.chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
            this.chkOnlyFireWhenSiblingsAreOK.Location = new System.Drawing.Point(296, 392);
            this.chkOnlyFireWhenSiblingsAreOK.Name = "chkOnlyFireWhenSiblingsAreOK";
            this.chkOnlyFireWhenSiblingsAreOK.Size = new System.Drawing.Size(264, 17);
            this.chkOnlyFireWhenSiblingsAreOK.TabIndex = 13;
            this.chkOnlyFireWhenSiblingsAreOK.Text = "&Only fire error actions when sibling monitors are OK";
            this.chkOnlyFireWhenSiblingsAreOK.UseVisualStyleBackColor = true;
            this.chkOnlyFireWhenSiblingsAreOK.CheckStateChanged += new System.EventHandler(this.chkOnlyFireWhenSiblingsAreOK_CheckStateChanged);
            // 
            // triggerActionsCtrl
            // 
            this.triggerActionsCtrl.Location = new System.Drawing.Point(16, 48);
            this.triggerActionsCtrl.Name = "triggerActionsCtrl";
            this.triggerActionsCtrl.Size = new System.Drawing.Size(264, 152);
            this.triggerActionsCtrl.TabIndex = 6;
            this.triggerActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(40, 27);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Trigger actions:";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::ServerManager.Lib.Properties.Resources.critical_alpha;
            this.pictureBox2.Location = new System.Drawing.Point(16, 24);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 34;
            this.pictureBox2.TabStop = false;
            // 
            // picError
            // 
            this.picError.Image = global::ServerManager.Lib.Properties.Resources.error_alpha;
            this.picError.Location = new System.Drawing.Point(296, 208);
            this.picError.Name = "picError";
            this.picError.Size = new System.Drawing.Size(16, 16);
            this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picError.TabIndex = 30;
            this.picError.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(320, 208);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(208, 32);
            this.label1.TabIndex = 11;
            this.label1.Text = "Fire a error alert when service is unable to scan the directory(s) or save the re" +
                "sults:";
            // 
            // errorActionsCtrl
            // 
            this.errorActionsCtrl.Location = new System.Drawing.Point(296, 240);
            this.errorActionsCtrl.Name = "errorActionsCtrl";
            this.errorActionsCtrl.Size = new System.Drawing.Size(264, 152);
            this.errorActionsCtrl.TabIndex = 12;
            this.errorActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpAdvanced
            // 
            this.tpAdvanced.Controls.Add(this.advancedCtrl);
            this.tpAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tpAdvanced.Name = "tpAdvanced";
            this.tpAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tpAdvanced.Size = new System.Drawing.Size(632, 454);
            this.tpAdvanced.TabIndex = 9;
            this.tpAdvanced.Text = "Advanced";
            this.tpAdvanced.UseVisualStyleBackColor = true;
            // 
            // advancedCtrl
            // 
            this.advancedCtrl.Location = new System.Drawing.Point(16, 16);
            this.advancedCtrl.Name = "advancedCtrl";
            this.advancedCtrl.Size = new System.Drawing.Size(600, 48);
            this.advancedCtrl.TabIndex = 0;
            this.advancedCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // TemplateCfgCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "TemplateCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpMasks.ResumeLayout(false);
            this.tpFunction.ResumeLayout(false);
            this.tpFunction.PerformLayout();
            this.pnlLogItem.ResumeLayout(false);
            this.pnlLogItem.PerformLayout();
            this.tpActions.ResumeLayout(false);
            this.tpActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
            this.tpAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code 

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpFunction;
        private GeneralScanCtrl generalCtrl;
        private System.Windows.Forms.TabPage tpMasks;
        private System.Windows.Forms.TabPage tpActions;
        private System.Windows.Forms.PictureBox picError;
        private System.Windows.Forms.Label label1;
        private Lib.Actions.ActionsCfgCtrl errorActionsCtrl;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.CheckBox chkOnlyFireWhenSiblingsAreOK;
        private Lib.Actions.ActionsCfgCtrl triggerActionsCtrl;
        private ServerManager.Lib.Templates.DiskMonitors.DirectorySize.SizeCfgCtrl criticalSizeCtrl;
        private RecoveryActionIdsCtrl recoveryActionIdsCtrl;
        private System.Windows.Forms.TabPage tpAdvanced;
        private AdvancedCtrl advancedCtrl;
        private AssignMasksCtrl logsCfgCtrl;
        private System.Windows.Forms.Panel pnlLogItem;
        /// <summary>
        /// DropDownList style means Text can only be an item's name or empty. The ALL check and
        /// SelectMask rely on this.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxMasks;
        private System.Windows.Forms.Label lblMasks;
        private System.Windows.Forms.Label lblSize;
        /// <summary>
        /// Its Value is the host queried by Load Current Value. The Test handler receives its host
        /// from the selector's event instead.
        /// </summary>
        private Lib.Hosts.SelectHostCtrl2 selectHostCtrl;
        private System.Windows.Forms.Label lblCurrentSize;
        private System.Windows.Forms.Label lblSizeVal;
        private System.Windows.Forms.Button btnLoadValues;
    }
}
