/*
 * Hosts the editor for a single auto configurator inside a tabbed document window. Initialize
 * builds a working AutoConfigCfg from the passed configuration and hands it to the embedded
 * editor; edits raise ValueChanged, which enables Apply and Cancel. Apply saves without asking,
 * while closing the tab or pressing Close goes through Save(true), which asks only when the value
 * is dirty. The two Execute buttons run the configurator, either directly over IPC or through a
 * modal status form that shows its messages.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.AutoConfigs
{
    public class AutoConfigCfgDocumentViewCtrl : BaseDocumentViewCtrl
    {
        /// <summary>
        /// Set just before the Close or Cancel button closes the window itself, so the Close
        /// override that follows skips the save prompt, which the Close button has already handled
        /// and the Cancel button bypasses.
        /// </summary>
        private bool ignoreNextCloseEventHandler;

        public AutoConfigCfgDocumentViewCtrl()
            : base()
        {
            this.InitializeComponent();
        }

        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            this.dats = dats;
            this.ctrl.Initialize(dats);
            AutoConfigCfg cfg = new AutoConfigCfg(dats, (AutoConfigCfg)baseCfg, false);
            SetTitle(cfg);
            ctrl.Value = cfg;
            // A new configurator has nothing stored yet, so Apply and Cancel are enabled up front,
            // as if the user had edited it.
            if (cfg.IsNew)
            {
                ctrl_ValueChanged(this, new EventArgs());
            }
        }

        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            if (e == null)
            {
                base.Close(e);
                return;
            }
            TabbedMdiWindowCloseReason cr = e.Reason;
            // Check why tabbed window is closing.
            if (cr == TabbedMdiWindowCloseReason.EnvironmentClosing || cr == TabbedMdiWindowCloseReason.ApplicationClosing)
            {
                // In this case, we don't need to show any message box and we can return.
                base.Close(e);
                return;
            }

            if (this.ignoreNextCloseEventHandler)
            {
                return;
            }

            try
            {
                // Save(true) returns false only when the user picks Cancel in the prompt, which
                // keeps the tab open; a validation error thrown after Yes lands in the catch and
                // also keeps it open.
                e.Cancel = !Save(true);
                if (e.Cancel)
                {
                    return;
                }
                base.Close(e);
            }
            catch (System.Exception ex)
            {
                ServerManager.Lib.Forms.CBMessageBox.Show(ex);
                e.Cancel = true;
            }
        }

        protected override bool OnF1Pressed()
        {
            CBHelpNavigator.Show(HelpTopics.AUTO_CONFIGURATOR_PROPERTIES);
            return true;
        }

        /// <summary>
        /// With prompt false the value is validated and stored at once. With prompt true nothing
        /// happens unless the value is dirty; then Yes validates and stores, No discards and
        /// returns true, and Cancel returns false. Any other answer, or a clean value, also returns
        /// true. Validation failures are thrown to the caller, and finally restores the cursor
        /// either way.
        /// </summary>
        private bool Save(bool prompt)
        {
            try
            {
                this.SetWaitCursor();

                if (!prompt)
                {
                    this.ctrl.ValidateConfiguration();
                    this.dats.AutoConfigsDat.SetItem(this.ctrl.Value, true);

                    return true;
                }

                if (this.ctrl.Value.IsDirty)
                {
                    switch (ServerManager.Lib.Forms.CBMessageBox.AskYesQuestion(Resources.CONFIRM_SAVE_CHANGES))
                    {
                        case DialogResult.Cancel: return false;
                        case DialogResult.Yes:
                            this.ctrl.ValidateConfiguration();
                            this.dats.AutoConfigsDat.SetItem(this.ctrl.Value, true);
                            return true;
                        case DialogResult.No: return true;
                    }
                }
            }
            finally
            {
                this.SetDefaultCursor();
            }
            return true;
        }

        public void SetTitle(AutoConfigCfg autoConfigCfg)
        {
            if (this.dw.Text != autoConfigCfg.Name)
            {
                this.dw.Text = autoConfigCfg.Name;
            }

            this.Title = autoConfigCfg.Name;

            // Adds a suffix unless the name already carries it: a configurator named Sales shows
            // as Sales (Auto Configurator), while one named Auto Configurator 2 keeps its name.
            if (!autoConfigCfg.Name.Contains("Auto Configurator"))
            {
                this.Title += " (Auto Configurator)";
            }
        }

        #region Events

        private void ctrl_ValueChanged(object sender, EventArgs e)
        {
            this.btnApply.Enabled = true;
            this.btnCancel.Enabled = true;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // A successful save disables Apply and Cancel follows it; if Save throws, neither
                // button changes and the edit stays pending.
                this.btnApply.Enabled = !this.Save(false);
                this.btnCancel.Enabled = this.btnApply.Enabled;
                if (!this.btnApply.Enabled)
                {
                    // After saving, the editor gets a fresh working object built from the saved
                    // value and the title is refreshed, so a rename shows on the tab.
                    AutoConfigCfg cfg = new AutoConfigCfg(
                        this.dats,
                        this.ctrl.Value,
                        false);
                    SetTitle(cfg);
                    this.ctrl.Value = cfg;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.Save(true))
                {
                    this.ignoreNextCloseEventHandler = true;
                    this.dw.Close();
                }
            }
            catch (Exception ex)
            {
                ServerManager.Lib.Forms.CBMessageBox.Show(ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.ignoreNextCloseEventHandler = true;
                this.dw.Close();
            }
            catch (Exception ex)
            {
                ServerManager.Lib.Forms.CBMessageBox.Show(ex);
            }
        }

        private void btnExecute_Click(object sender, EventArgs e)
        {
            try
            {
                // Unsaved edits block execution; the thrown message reaches the user through the
                // catch below.
                if (this.ctrl.Value.IsDirty)
                {
                    throw new System.Exception("Please save your changes prior to testing.");
                }
                this.dats.IpcClient.Execute(this.ctrl.Value);
                ServerManager.Lib.Forms.CBMessageBox.ShowInformation(
                    string.Format(Properties.Resources.STR_EXECUTED_AUTO_CONFIG, this.ctrl.Value));
            }
            catch (Exception ex)
            {
                ServerManager.Lib.Forms.CBMessageBox.Show(ex);
            }
        }

        private void btnExecuteV_Click(object sender, EventArgs e)
        {
            try
            {
                // The verbose run does not check IsDirty; it hands the current editor value to the
                // background worker, and the modal status form holds this window until it closes.
                new AutoConfigBackgroundStatusForm(new AutoConfigBackgroundWorker(this.ctrl.Value))
                    .ShowDialog();
            }
            catch (Exception ex)
            {
                ServerManager.Lib.Forms.CBMessageBox.Show(ex);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The btnTest button is the Execute Now (Verbose) button and is wired to
        /// btnExecuteV_Click; Apply and Cancel start disabled until ValueChanged fires.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.ctrl = new ServerManager.Lib.AutoConfigs.AutoConfigCfgCtrl();
            this.btnExecute = new System.Windows.Forms.Button();
            this.btnTest = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // btnClose
            //
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClose.Location = new System.Drawing.Point(352, 560);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(72, 24);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // btnCancel
            //
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.Enabled = false;
            this.btnCancel.Location = new System.Drawing.Point(432, 560);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // btnApply
            //
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnApply.Enabled = false;
            this.btnApply.Image = global::ServerManager.Lib.Properties.Resources.save;
            this.btnApply.Location = new System.Drawing.Point(272, 560);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(72, 24);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "Apply";
            this.btnApply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            //
            // ctrl
            //
            this.ctrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrl.Location = new System.Drawing.Point(16, 72);
            this.ctrl.Name = "ctrl";
            this.ctrl.Size = new System.Drawing.Size(768, 480);
            this.ctrl.TabIndex = 0;
            this.ctrl.ValueChanged += new System.EventHandler(this.ctrl_ValueChanged);
            //
            // btnExecute
            //
            this.btnExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnExecute.Image = global::ServerManager.Lib.Properties.Resources.execute;
            this.btnExecute.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExecute.Location = new System.Drawing.Point(16, 560);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(96, 24);
            this.btnExecute.TabIndex = 4;
            this.btnExecute.Text = "E&xecute Now";
            this.btnExecute.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExecute.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExecute.UseVisualStyleBackColor = true;
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            //
            // btnTest
            //
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnTest.Image = global::ServerManager.Lib.Properties.Resources.execute_verbose;
            this.btnTest.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTest.Location = new System.Drawing.Point(120, 560);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(144, 24);
            this.btnTest.TabIndex = 5;
            this.btnTest.Text = "Execute Now (&Verbose)";
            this.btnTest.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnExecuteV_Click);
            //
            // AutoConfigCfgDocumentViewCtrl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnExecute);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.ctrl);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Detail = "Use the controls below to modify the Auto Configurator.";
            this.HelpTopic = HelpTopics.AUTO_CONFIGURATOR_PROPERTIES;
            this.Image = global::ServerManager.Lib.Properties.Resources.auto_config;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "AutoConfigCfgDocumentViewCtrl";
            this.Size = new System.Drawing.Size(800, 600);
            this.Title = "Auto Configurators";
            this.Controls.SetChildIndex(this.btnApply, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.Controls.SetChildIndex(this.ctrl, 0);
            this.Controls.SetChildIndex(this.btnTest, 0);
            this.Controls.SetChildIndex(this.btnExecute, 0);
            this.ResumeLayout(false);

        }

        #region Designer Generated Code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnApply;
        private AutoConfigCfgCtrl ctrl;
        private System.Windows.Forms.Button btnExecute;
        private System.Windows.Forms.Button btnTest;

        #endregion Designer Generated Code
    }
}
