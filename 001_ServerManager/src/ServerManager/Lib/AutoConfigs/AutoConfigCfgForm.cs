/*
 * Dialog that edits one or more auto configurators at once. The working list cfgs feeds a combo
 * box, with an (All) entry when it holds more than one item, and whatever is picked there becomes
 * selectedCfgs, which is handed to the shared editor control. Save validates the editor and then
 * every item, stores the whole list in one call, reloads it from the store and rebuilds the combo,
 * reselecting the item that was active. The initialized flag keeps the selection handler idle
 * while the combo is rebuilt, and FormClosing asks once about unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.AutoConfigs
{
    public class AutoConfigCfgForm : CBForm
    {
        private bool initialized = false;
        private List<AutoConfigCfg> cfgs = new List<AutoConfigCfg>();
        /// <summary>
        /// Items currently shown in the editor: all of cfgs for (All), otherwise the one picked
        /// item, or none.
        /// </summary>
        private List<AutoConfigCfg> selectedCfgs = new List<AutoConfigCfg>();
        /// <summary>
        /// Remembered by Save so PopulateAutoConfigs can reselect the same item by Id after the
        /// reload; null when (All) was selected.
        /// </summary>
        private AutoConfigCfg cfgToSelect;
        private ServerManager.Lib.Dat.Dats dats;
        /// <summary>
        /// Sentinel combo entry; the selection handler compares it with the combo text.
        /// </summary>
        private const string ALL = "(All)";

        private AutoConfigCfgForm(ServerManager.Lib.Dat.Dats dats)
        {
            this.dats = dats;
            this.InitializeComponent();
            this.tabCtrl.Initialize(dats);
        }

        /// <summary>
        /// Starts from every stored configurator plus one new item at the end, which the Shown
        /// handler relies on being last. A groupId of zero leaves the new item's group assignments
        /// as they are; any other value moves group 0 to that id.
        /// </summary>
        public AutoConfigCfgForm(
            ServerManager.Lib.Dat.Dats dats,
            UInt32 groupId)
            : this(dats)
        {
            LoadAutoConfigs();
            AutoConfigCfg cfg = new AutoConfigCfg(dats);
            if (groupId > 0)
            {
                cfg.GroupAssignmentsCfg.MoveGroup(0, groupId);
            }
            this.cfgs.Add(cfg);
        }

        public AutoConfigCfgForm(
            ServerManager.Lib.Dat.Dats dats,
            List<AutoConfigCfg> cfgs)
            : this(dats)
        {
            // An empty list throws before any item is added.
            if (cfgs.Count == 0)
            {
                throw new System.Exception("No Auto Configurators selected.");
            }
            foreach (AutoConfigCfg cfg in cfgs)
            {
                this.cfgs.Add(new AutoConfigCfg(dats, cfg, false));
            }
        }

        #region Private Methods
        private void LoadAutoConfigs()
        {
            cfgs.Clear();
            selectedCfgs.Clear();
            foreach (AutoConfigCfg cfg in dats.AutoConfigsDat.Items)
            {
                cfgs.Add(new AutoConfigCfg(dats, cfg, false));
            }
        }

        #endregion Private Methods

        #region Events

        private void AutoConfigForm_Shown(object sender, EventArgs e)
        {
            try
            {
                // Only the last item can be the new one added by the group constructor. If the
                // user cancels the directory picker the dialog closes at once; otherwise the new
                // item takes the chosen directory service and path.
                if (cfgs.Count > 0)
                {
                    AutoConfigCfg cfg = cfgs[cfgs.Count - 1];
                    if (cfg.IsNew)
                    {
                        SelectActiveDirectoryEntryForm form = new SelectActiveDirectoryEntryForm(this.dats);
                        if (DialogResult.OK != form.ShowDialog(this))
                        {
                            this.Close();
                            return;
                        }
                        cfg.DirectoryServiceId = form.DirectoryServiceCfg.Id;
                        cfg.Path = form.DirectoryEntry.Path;
                    }
                }
                this.SetWaitCursor();
                PopulateAutoConfigs();
                // Apply starts enabled only if some item already reports IsDirty.
                this.btnApply.Enabled = this.IsDirty;
                return;
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            finally
            {
                this.SetDefaultCursor();
            }
        }

        private void AutoConfigForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only closes with reason None or UserClosing are checked; any other reason closes
            // without a prompt.
            if (e.CloseReason != CloseReason.None &&
                e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }

            // The Cancel button sets DialogResult to Cancel, so leaving through it discards edits
            // without asking.
            if (this.DialogResult == DialogResult.Cancel)
            {
                return;
            }

            try
            {
                // The first dirty item triggers a single prompt for the whole list, and every
                // answer returns: Yes saves all items and keeps the dialog open if the save fails,
                // No marks the result as Cancel, and Cancel stops the close.
                foreach (AutoConfigCfg cfg in this.cfgs)
                {
                    if (cfg.IsDirty)
                    {
                        switch (ServerManager.Lib.Forms.CBMessageBox.AskYesQuestion(Resources.CONFIRM_SAVE_CHANGES))
                        {
                            case DialogResult.Cancel: e.Cancel = true; return;
                            case DialogResult.Yes: if (!this.Save()) { e.Cancel = true; } return;
                            case DialogResult.No: this.DialogResult = DialogResult.Cancel; return;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ServerManager.Lib.Forms.CBMessageBox.Show(ex);
                e.Cancel = true;
            }
        }

        private void cbxAutoConfigs_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.tabCtrl.Enabled = cbxAutoConfigs.Items.Count > 0;
            // Until the combo is filled the handler only updates the editor's enabled state;
            // PopulateAutoConfigs sets initialized true just before it picks the item it wants, so
            // only that pick reaches the code below.
            if (!this.initialized)
            {
                return;
            }

            Cursor cursor = this.Cursor;
            try
            {
                // The wait cursor is set only if the cursor was default, so a cursor that is
                // already non-default is left alone and not reset afterwards.
                if (cursor == Cursors.Default) { this.Cursor = Cursors.WaitCursor; }
                this.Refresh();
                string text = this.cbxAutoConfigs.Text;
                this.selectedCfgs.Clear();
                if (text == ALL)
                {
                    this.selectedCfgs.AddRange(this.cfgs);
                }
                else
                {
                    AutoConfigCfg cfg = this.cbxAutoConfigs.SelectedItem as AutoConfigCfg;
                    if (cfg != null)
                    {
                        this.selectedCfgs.Add(cfg);
                    }
                }

                this.PopulateControls();
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            if (cursor == Cursors.Default) { this.Cursor = Cursors.Default; }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // At most one unsaved new item is kept: if one exists it is reset to defaults and
                // reselected instead of adding another; otherwise the user picks a directory entry
                // and a new item is appended to both the list and the combo.
                IEnumerable<AutoConfigCfg> newCfgs = this.cfgs.Where(i => i.IsNew);
                if (newCfgs.Count() == 0)
                {
                    SelectActiveDirectoryEntryForm form = new SelectActiveDirectoryEntryForm(this.dats);
                    if (DialogResult.OK == form.ShowDialog(this))
                    {
                        AutoConfigCfg cfg = new AutoConfigCfg(this.dats);
                        cfg.DirectoryServiceId = form.DirectoryServiceCfg.Id;
                        cfg.Path = form.DirectoryEntry.Path;
                        cfgs.Add(cfg);
                        this.cbxAutoConfigs.Items.Add(cfg);
                        this.cbxAutoConfigs.SelectedItem = cfg;
                    }
                }
                else
                {
                    AutoConfigCfg cfg = newCfgs.First();
                    cfg.SetDefaultValues();
                    this.cbxAutoConfigs.SelectedItem = cfg;
                }
                // Apply is enabled even when the directory picker was cancelled and nothing was
                // added.
                this.btnApply.Enabled = true;
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.Save())
                {
                    this.btnApply.Enabled = false;
                }
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Deletion works on exactly one item; with (All) selected, or nothing,
                // NotSupportedException is raised and shown as a message.
                if (this.selectedCfgs.Count == 1)
                {
                    if (new DeleteObjectHelper(dats).DeleteAutoConfig(null, this.selectedCfgs[0]))
                    {
                        // A successful delete reloads from the store, which also drops unsaved
                        // edits in the other items, and the direct handler call below then
                        // refreshes the editor for the new selection.
                        this.LoadAutoConfigs();
                        this.PopulateAutoConfigs();
                    }
                }
                else
                {
                    throw new System.NotSupportedException();
                }
                this.cbxAutoConfigs_SelectedIndexChanged(null, null);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // DialogResult is set only after a successful save, so a failed save leaves the
                // dialog open with the error shown.
                if (this.Save())
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void ctrl_ValueChanged(object sender, EventArgs e)
        {
            this.btnApply.Enabled = true;
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(HelpTopics.AUTO_CONFIGURATOR_PROPERTIES);
        }
        #endregion Events

        #region Private Methods

        private void PopulateAutoConfigs()
        {
            this.initialized = false;
            this.cbxAutoConfigs.Items.Clear();
            // (All) is offered only for more than one item and always sits at index 0.
            if (this.cfgs.Count > 1)
            {
                this.cbxAutoConfigs.Items.Add(ALL);
            }
            this.cbxAutoConfigs.Items.AddRange(this.cfgs.ToArray());
            // Without a remembered item the first new item is selected; with one, the item with
            // the same Id is. If neither matches, index 0 is taken, which is (All) when present:
            // after saving with (All) chosen, cfgToSelect is null and, if no reloaded item reports
            // IsNew, (All) comes back.
            if (this.cfgToSelect == null)
            {
                foreach (Object item in this.cbxAutoConfigs.Items)
                {
                    AutoConfigCfg cfg = item as AutoConfigCfg;
                    if (cfg == null)
                    {
                        continue;
                    }

                    if (cfg.IsNew)
                    {
                        this.initialized = true;
                        this.cbxAutoConfigs.SelectedItem = cfg;
                        break;
                    }

                }
            }
            else
            {
                foreach (Object item in this.cbxAutoConfigs.Items)
                {
                    AutoConfigCfg cfg = item as AutoConfigCfg;
                    if (cfg == null)
                    {
                        continue;
                    }

                    if (this.cfgToSelect.Id == cfg.Id)
                    {
                        this.initialized = true;
                        this.cbxAutoConfigs.SelectedItem = cfg;
                        break;
                    }
                }
            }
            if (this.cbxAutoConfigs.SelectedItem == null && this.cbxAutoConfigs.Items.Count > 0)
            {
                this.initialized = true;
                this.cbxAutoConfigs.SelectedIndex = 0;
            }
            this.initialized = true;
        }

        private void PopulateControls()
        {
            this.tabCtrl.Values = this.selectedCfgs;
        }

        private bool Save()
        {
            // Tracks the item being validated so the catch can bring it into view.
            AutoConfigCfg cfgToValidate = null;
            bool cfgToValidateIsNew = false;
            try
            {
                this.tabCtrl.ValidateConfiguration();
                this.cfgToSelect = this.cbxAutoConfigs.SelectedItem as AutoConfigCfg;
                foreach (AutoConfigCfg cfg in this.cfgs)
                {
                    cfgToValidate = cfg;
                    try
                    {
                        cfg.ValidateConfiguration();
                    }
                    catch (System.Exception ex)
                    {
                        // Set when the failing item is not among those shown in the editor; the
                        // catch then selects it in the combo so its fields appear.
                        cfgToValidateIsNew = !this.selectedCfgs.Contains(cfg);
                        // The rethrown message adds a blank line and the item name after the
                        // validation text, e.g. AutoConfig: Sales.
                        throw new System.Exception(string.Format("{0}\r\n\r\nAutoConfig: {1}", ex.Message, cfg.Name));
                    }
                }
                // All items are stored in one call only after every one has validated, so a single
                // bad item blocks the whole save.
                dats.AutoConfigsDat.SetItems(this.cfgs, true);
                this.LoadAutoConfigs();
                this.PopulateAutoConfigs();
                return true;
            }
            catch (System.Exception ex)
            {
                if (cfgToValidate != null && cfgToValidateIsNew)
                {
                    this.cbxAutoConfigs.SelectedItem = cfgToValidate;
                }
                CBMessageBox.Show(ex);
                return false;
            }
        }

        /// <summary>
        /// True when any working item reports IsDirty; an empty list gives false.
        /// </summary>
        private bool IsDirty
        {
            get
            {
                foreach (AutoConfigCfg cfg in cfgs)
                {
                    if (cfg.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion Private Methods

        #region Designer Generated Code

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoConfigCfgForm));
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lblItems = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.cbxAutoConfigs = new System.Windows.Forms.ComboBox();
            this.tabCtrl = new ServerManager.Lib.AutoConfigs.AutoConfigCfgCtrl();
            this.SuspendLayout();
            //
            // btnDelete
            //
            this.btnDelete.Image = global::ServerManager.Lib.Properties.Resources.delete;
            this.btnDelete.Location = new System.Drawing.Point(444, 15);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(32, 24);
            this.btnDelete.TabIndex = 7;
            this.btnDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            //
            // btnAdd
            //
            this.btnAdd.Image = global::ServerManager.Lib.Properties.Resources.add_auto_config;
            this.btnAdd.Location = new System.Drawing.Point(412, 15);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(32, 24);
            this.btnAdd.TabIndex = 6;
            this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            //
            // lblItems
            //
            this.lblItems.AutoSize = true;
            this.lblItems.BackColor = System.Drawing.Color.Transparent;
            this.lblItems.Location = new System.Drawing.Point(40, 19);
            this.lblItems.Name = "lblItems";
            this.lblItems.Size = new System.Drawing.Size(97, 13);
            this.lblItems.TabIndex = 4;
            this.lblItems.Text = "Auto Configurators:";
            //
            // btnApply
            //
            this.btnApply.Enabled = false;
            this.btnApply.Image = global::ServerManager.Lib.Properties.Resources.save;
            this.btnApply.Location = new System.Drawing.Point(360, 472);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(80, 24);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "Apply";
            this.btnApply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(536, 472);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // btnOK
            //
            this.btnOK.Location = new System.Drawing.Point(448, 472);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // cbxAutoConfigs
            //
            this.cbxAutoConfigs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAutoConfigs.FormattingEnabled = true;
            this.cbxAutoConfigs.Location = new System.Drawing.Point(148, 16);
            this.cbxAutoConfigs.Name = "cbxAutoConfigs";
            this.cbxAutoConfigs.Size = new System.Drawing.Size(256, 21);
            this.cbxAutoConfigs.TabIndex = 5;
            this.cbxAutoConfigs.SelectedIndexChanged += new System.EventHandler(this.cbxAutoConfigs_SelectedIndexChanged);
            //
            // tabCtrl
            //
            this.tabCtrl.Location = new System.Drawing.Point(8, 48);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.Size = new System.Drawing.Size(608, 416);
            this.tabCtrl.TabIndex = 8;
            this.tabCtrl.ValueChanged += new System.EventHandler(this.ctrl_ValueChanged);
            //
            // AutoConfigCfgForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(626, 503);
            this.Controls.Add(this.tabCtrl);
            this.Controls.Add(this.cbxAutoConfigs);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lblItems);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoConfigCfgForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Auto Configurator Properties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutoConfigForm_FormClosing);
            this.Shown += new System.EventHandler(this.AutoConfigForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Label lblItems;
        private System.Windows.Forms.Button btnApply;
        /// <summary>
        /// Its designer DialogResult of Cancel is what lets FormClosing skip the save prompt.
        /// </summary>
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ComboBox cbxAutoConfigs;
        /// <summary>
        /// One editor shared by every selected item; PopulateControls passes it the whole
        /// selectedCfgs list.
        /// </summary>
        private AutoConfigCfgCtrl tabCtrl;

        #endregion Designer Generated Code
    }
}
