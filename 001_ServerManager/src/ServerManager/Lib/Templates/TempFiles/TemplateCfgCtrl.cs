/*
 * WinForms control for editing one or several temporary-file template configs at the same time.
 * Setting Values or Value stores the configs in the base, filters them down to their
 * TempFilesTemplateCfg parts, and fills the tabs while initialized is false, so the change
 * handlers ignore those programmatic updates. Each handler writes the control's value to every
 * filtered config and then raises OnValueChanged. ValidateConfiguration runs the general checks
 * and then the schedule checks, switching to the General tab before it rethrows the first failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using System.ComponentModel;

namespace ServerManager.Lib.Templates.TempFiles
{
    /// <summary>
    /// Hosts four tabs: General (shared settings), Options (deletion settings), Actions (completion
    /// and error actions) and Advanced.
    /// </summary>
    public class TemplateCfgCtrl : BaseTemplateCfgCtrl
    {
        #region Members

    	/// <summary>
    	/// Stays false from construction until Values or Value is first set, and again while
    	/// PopulateControls runs, so that control events raised during setup do not write back to
    	/// the configs.
    	/// </summary>
    	bool initialized = false;
        /// <summary>
        /// Holds the TempFilesTemplateCfg parts of the base cfgs. Configs of any other type are
        /// skipped by the option handlers, although generalCtrl and the general validation still
        /// see them.
        /// </summary>
        List<TempFilesTemplateCfg> typeCfgs = new List<TempFilesTemplateCfg>();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabPage tpActions;
        private System.Windows.Forms.CheckBox chkOnlyFireWhenSiblingsAreOK;
        private System.Windows.Forms.PictureBox picError;
        private System.Windows.Forms.Label label1;
        private ServerManager.Lib.Actions.ActionsCfgCtrl errorActionsCtrl;
        private System.Windows.Forms.TabPage tpOptions;
        private System.Windows.Forms.TabPage tpGeneral;
        private GeneralFunctionCtrl generalCtrl;
        private System.Windows.Forms.TabControl tabCtrl;
        private ServerManager.Lib.Actions.CompleteActionIdsCtrl completeActionsCtrl;
        private System.Windows.Forms.CheckBox chkMaxDays;
        private System.Windows.Forms.Label lblMaxDays;
        private System.Windows.Forms.CheckBox chkDeleteUserFiles;
        private System.Windows.Forms.CheckBox chkDeleteSystemFiles;
        private ServerManager.Lib.Forms.CBTextBox txtMaxDays;
        private System.Windows.Forms.TabPage tpAdvanced;
        private AdvancedCtrl advancedCtrl;

        #endregion

        #region Constructors
        public TemplateCfgCtrl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Passes the same Dats to the base and to each child control that needs lookup data.
        /// </summary>
        public override void Initialize(Dats dats)
        {
            base.Initialize( dats );

            generalCtrl.Initialize( dats );
            completeActionsCtrl.Initialize( dats );
            errorActionsCtrl.Initialize( dats );
            advancedCtrl.Initialize(dats);
        }

        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public override List<TemplateCfg> Values
        {
            set
            {
                base.Values = value;

                // Keeps only configs whose BaseCfg is a TempFilesTemplateCfg; the is check
                // guarantees that the as cast never yields null here.
                IEnumerable<TempFilesTemplateCfg> result = from i in cfgs where ((i.BaseCfg) is TempFilesTemplateCfg) select ((i.BaseCfg) as TempFilesTemplateCfg);
                typeCfgs = result.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public override TemplateCfg Value
        {
            set
            {
                base.Value = value;

                // Same filtering as in the Values setter, applied after the base has stored the
                // single config.
                IEnumerable<TempFilesTemplateCfg> result = from i in cfgs where ((i.BaseCfg) is TempFilesTemplateCfg) select ((i.BaseCfg) as TempFilesTemplateCfg);
                typeCfgs = result.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        /// <summary>
        /// General checks run over all cfgs before any schedule check. The first exception stops
        /// validation, selects the General tab and is rethrown unchanged for the caller to report.
        /// </summary>
        public override void ValidateConfiguration()
        {
            foreach (TemplateCfg cfg in cfgs)
            {
                try
                {
                    cfg.ValidateGeneral();
                }
                catch (Exception)
                {
                    tabCtrl.SelectedTab = tpGeneral;
                    throw;
                }
            }

            foreach (TempFilesTemplateCfg cfg in typeCfgs)
            {
                try
                {
                    cfg.ValidateSchedule();
                }
                catch (Exception)
                {
                    tabCtrl.SelectedTab = tpGeneral;
                    throw;
                }
            }
        }

        #endregion

        #region Event Handlers
        private void OnValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        /// <summary>
        /// Trims the text and applies it only if it parses as a ushort: " 14 " sets every config to
        /// 14, while empty text, "abc", "-1" or "70000" are ignored and leave the configs
        /// unchanged.
        /// </summary>
        private void txtMaxDays_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            // Only update config if value is valid, otherwise ignore
            try
            {
                ushort result;

                if (ushort.TryParse(txtMaxDays.Text.Trim(), out result))
                {
                    foreach (TempFilesTemplateCfg cfg in typeCfgs)
                    {
                        cfg.MaxDays = result;
                    }

                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Any check state other than Checked or Unchecked, such as Indeterminate, matches no case,
        /// so each config keeps its own value, but OnValueChanged is still raised.
        /// </summary>
        private void chkMaxDays_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                foreach (TempFilesTemplateCfg cfg in typeCfgs)
                {
                    switch (chkMaxDays.CheckState)
                    {
                        case CheckState.Unchecked:
                            {
                                cfg.MaxDaysEnabled = false;
                            } break;

                        case CheckState.Checked:
                            {
                                cfg.MaxDaysEnabled = true;
                            } break;
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

        }

        /// <summary>
        /// Follows the same pattern as the MaxDays checkbox: it writes the flag to every config,
        /// and an unmatched state leaves the flags unchanged.
        /// </summary>
        private void chkDeleteSystemFiles_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                foreach (TempFilesTemplateCfg cfg in typeCfgs)
                {
                    switch (chkDeleteSystemFiles.CheckState)
                    {
                        case CheckState.Unchecked:
                            {
                                cfg.DeleteSystemFiles = false;
                            } break;

                        case CheckState.Checked:
                            {
                                cfg.DeleteSystemFiles = true;
                            } break;
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Follows the same pattern, applied to the user-profile temp files flag.
        /// </summary>
        private void chkDeleteUserFiles_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                foreach (TempFilesTemplateCfg cfg in typeCfgs)
                {
                    switch (chkDeleteUserFiles.CheckState)
                    {
                        case CheckState.Unchecked:
                            {
                                cfg.DeleteUserFiles = false;
                            } break;

                        case CheckState.Checked:
                            {
                                cfg.DeleteUserFiles = true;
                            } break;
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Writes the error-action sibling rule to every config; this setting lives on the base
        /// template config type.
        /// </summary>
        private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                foreach (TempFilesTemplateCfg cfg in typeCfgs)
                {
                    switch (chkOnlyFireWhenSiblingsAreOK.CheckState)
                    {
                        case CheckState.Unchecked:
                            {
                                cfg.OnlyFireWhenSiblingsAreOK = false;
                            }
                            break;

                        case CheckState.Checked:
                            {
                                cfg.OnlyFireWhenSiblingsAreOK = true;
                            }
                            break;
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// generalCtrl receives all cfgs, while the option fields are passed to the CBControl
        /// helpers as one value per filtered config. The action controls receive each config's own
        /// action sub-configs, and advancedCtrl receives the base Values.
        /// </summary>
        void PopulateControls()
        {
            generalCtrl.Values = cfgs;

            CBControl.SetCheckBox((from i in typeCfgs select i.DeleteSystemFiles).ToList(), chkDeleteSystemFiles);
            CBControl.SetCheckBox((from i in typeCfgs select i.DeleteUserFiles).ToList(), chkDeleteUserFiles);
            CBControl.SetCheckBox((from i in typeCfgs select i.MaxDaysEnabled).ToList(), chkMaxDays);
            CBControl.SetTextBox((from i in typeCfgs select i.MaxDays.ToString()).ToList(), txtMaxDays);

            IEnumerable<FkIdsCfg> completeActionIdCfgs = from i in typeCfgs select i.CompleteActionIdsCfg;
            completeActionsCtrl.Values = completeActionIdCfgs.ToList();

            IEnumerable<ActionsCfg> errorActionCfgs = from i in typeCfgs select i.ErrorActionsCfg;
            errorActionsCtrl.Values = errorActionCfgs.ToList();
            CBControl.SetCheckBox((from i in typeCfgs select i.OnlyFireWhenSiblingsAreOK).ToList(), chkOnlyFireWhenSiblingsAreOK);

            advancedCtrl.Values = Values;
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: builds the four tab pages and wires each control's change event to a
        /// handler in this class. Child ValueChanged events go through OnValueChanged without the
        /// initialized check.
        /// </summary>
        private void InitializeComponent()
        {
            this.tpActions = new System.Windows.Forms.TabPage();
            this.chkOnlyFireWhenSiblingsAreOK = new System.Windows.Forms.CheckBox();
            this.completeActionsCtrl = new ServerManager.Lib.Actions.CompleteActionIdsCtrl();
            this.picError = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.errorActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            this.tpOptions = new System.Windows.Forms.TabPage();
            this.txtMaxDays = new ServerManager.Lib.Forms.CBTextBox();
            this.chkMaxDays = new System.Windows.Forms.CheckBox();
            this.lblMaxDays = new System.Windows.Forms.Label();
            this.chkDeleteUserFiles = new System.Windows.Forms.CheckBox();
            this.chkDeleteSystemFiles = new System.Windows.Forms.CheckBox();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new GeneralFunctionCtrl();
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpAdvanced = new System.Windows.Forms.TabPage();
            this.advancedCtrl = new AdvancedCtrl();
            this.tpActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).BeginInit();
            this.tpOptions.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tabCtrl.SuspendLayout();
            this.tpAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // tpActions
            // 
            this.tpActions.Controls.Add(this.chkOnlyFireWhenSiblingsAreOK);
            this.tpActions.Controls.Add(this.completeActionsCtrl);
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
            // chkOnlyFireWhenSiblingsAreOK
            // 
            this.chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
            this.chkOnlyFireWhenSiblingsAreOK.Location = new System.Drawing.Point(16, 344);
            this.chkOnlyFireWhenSiblingsAreOK.Name = "chkOnlyFireWhenSiblingsAreOK";
            this.chkOnlyFireWhenSiblingsAreOK.Size = new System.Drawing.Size(264, 17);
            this.chkOnlyFireWhenSiblingsAreOK.TabIndex = 3;
            this.chkOnlyFireWhenSiblingsAreOK.Text = "&Only fire error actions when sibling monitors are OK";
            this.chkOnlyFireWhenSiblingsAreOK.UseVisualStyleBackColor = true;
            this.chkOnlyFireWhenSiblingsAreOK.CheckStateChanged += new System.EventHandler(this.chkOnlyFireWhenSiblingsAreOK_CheckStateChanged);
            // 
            // completeActionsCtrl
            // 
            this.completeActionsCtrl.Location = new System.Drawing.Point(16, 16);
            this.completeActionsCtrl.Name = "completeActionsCtrl";
            this.completeActionsCtrl.Size = new System.Drawing.Size(400, 120);
            this.completeActionsCtrl.TabIndex = 0;
            this.completeActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // picError
            // 
            this.picError.Image = ServerManager.Lib.Properties.Resources.error_alpha;
            this.picError.Location = new System.Drawing.Point(16, 160);
            this.picError.Name = "picError";
            this.picError.Size = new System.Drawing.Size(16, 16);
            this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picError.TabIndex = 30;
            this.picError.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(40, 160);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 32);
            this.label1.TabIndex = 1;
            this.label1.Text = "Fire a error alert when service is unable to scan the computer(s):";
            // 
            // errorActionsCtrl
            // 
            this.errorActionsCtrl.Location = new System.Drawing.Point(16, 192);
            this.errorActionsCtrl.Name = "errorActionsCtrl";
            this.errorActionsCtrl.Size = new System.Drawing.Size(400, 152);
            this.errorActionsCtrl.TabIndex = 2;
            this.errorActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpOptions
            // 
            this.tpOptions.Controls.Add(this.txtMaxDays);
            this.tpOptions.Controls.Add(this.chkMaxDays);
            this.tpOptions.Controls.Add(this.lblMaxDays);
            this.tpOptions.Controls.Add(this.chkDeleteUserFiles);
            this.tpOptions.Controls.Add(this.chkDeleteSystemFiles);
            this.tpOptions.Location = new System.Drawing.Point(4, 22);
            this.tpOptions.Name = "tpOptions";
            this.tpOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tpOptions.Size = new System.Drawing.Size(632, 454);
            this.tpOptions.TabIndex = 6;
            this.tpOptions.Text = "Options";
            this.tpOptions.UseVisualStyleBackColor = true;
            // 
            // txtMaxDays
            // 
            this.txtMaxDays.Location = new System.Drawing.Point(256, 64);
            this.txtMaxDays.Name = "txtMaxDays";
            this.txtMaxDays.Size = new System.Drawing.Size(48, 20);
            this.txtMaxDays.TabIndex = 3;
            this.txtMaxDays.TextChanged += new System.EventHandler(this.txtMaxDays_TextChanged);
            // 
            // chkMaxDays
            // 
            this.chkMaxDays.AutoSize = true;
            this.chkMaxDays.Location = new System.Drawing.Point(16, 65);
            this.chkMaxDays.Name = "chkMaxDays";
            this.chkMaxDays.Size = new System.Drawing.Size(241, 17);
            this.chkMaxDays.TabIndex = 2;
            this.chkMaxDays.Text = "&Only delete temporary files that are older than:";
            this.chkMaxDays.UseVisualStyleBackColor = true;
            this.chkMaxDays.CheckStateChanged += new System.EventHandler(this.chkMaxDays_CheckStateChanged);
            // 
            // lblMaxDays
            // 
            this.lblMaxDays.AutoSize = true;
            this.lblMaxDays.Location = new System.Drawing.Point(312, 67);
            this.lblMaxDays.Name = "lblMaxDays";
            this.lblMaxDays.Size = new System.Drawing.Size(29, 13);
            this.lblMaxDays.TabIndex = 4;
            this.lblMaxDays.Text = "days";
            // 
            // chkDeleteUserFiles
            // 
            this.chkDeleteUserFiles.AutoSize = true;
            this.chkDeleteUserFiles.Location = new System.Drawing.Point(16, 41);
            this.chkDeleteUserFiles.Name = "chkDeleteUserFiles";
            this.chkDeleteUserFiles.Size = new System.Drawing.Size(150, 17);
            this.chkDeleteUserFiles.TabIndex = 1;
            this.chkDeleteUserFiles.Text = "Delete temporary &user files";
            this.chkDeleteUserFiles.UseVisualStyleBackColor = true;
            this.chkDeleteUserFiles.CheckStateChanged += new System.EventHandler(this.chkDeleteUserFiles_CheckStateChanged);
            // 
            // chkDeleteSystemFiles
            // 
            this.chkDeleteSystemFiles.AutoSize = true;
            this.chkDeleteSystemFiles.Location = new System.Drawing.Point(16, 17);
            this.chkDeleteSystemFiles.Name = "chkDeleteSystemFiles";
            this.chkDeleteSystemFiles.Size = new System.Drawing.Size(162, 17);
            this.chkDeleteSystemFiles.TabIndex = 0;
            this.chkDeleteSystemFiles.Text = "Delete temporary &system files";
            this.chkDeleteSystemFiles.UseVisualStyleBackColor = true;
            this.chkDeleteSystemFiles.CheckStateChanged += new System.EventHandler(this.chkDeleteSystemFiles_CheckStateChanged);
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
            this.generalCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.generalCtrl.Location = new System.Drawing.Point(16, 16);
            this.generalCtrl.Name = "generalCtrl";
            this.generalCtrl.Size = new System.Drawing.Size(600, 424);
            this.generalCtrl.TabIndex = 0;
            this.generalCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpOptions);
            this.tabCtrl.Controls.Add(this.tpActions);
            this.tabCtrl.Controls.Add(this.tpAdvanced);
            this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrl.Location = new System.Drawing.Point(0, 0);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.TabIndex = 0;
            // 
            // tpAdvanced
            // 
            this.tpAdvanced.Controls.Add(this.advancedCtrl);
            this.tpAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tpAdvanced.Name = "tpAdvanced";
            this.tpAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tpAdvanced.Size = new System.Drawing.Size(632, 454);
            this.tpAdvanced.TabIndex = 8;
            this.tpAdvanced.Text = "Advanced";
            this.tpAdvanced.UseVisualStyleBackColor = true;
            // 
            // advancedCtrl
            // 
            this.advancedCtrl.Location = new System.Drawing.Point(16, 16);
            this.advancedCtrl.Name = "advancedCtrl";
            this.advancedCtrl.Size = new System.Drawing.Size(592, 208);
            this.advancedCtrl.TabIndex = 0;
            this.advancedCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // TemplateCfgCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "TemplateCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.tpActions.ResumeLayout(false);
            this.tpActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
            this.tpOptions.ResumeLayout(false);
            this.tpOptions.PerformLayout();
            this.tpGeneral.ResumeLayout(false);
            this.tabCtrl.ResumeLayout(false);
            this.tpAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
