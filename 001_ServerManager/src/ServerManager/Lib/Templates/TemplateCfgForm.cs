/*
 * Dialog that edits the templates of one type. The constructors gather working templates into
 * cfgs, and PopulateTemplates fills the combo with them, adding an "(All)" entry when there are
 * several. Choosing an entry fills selectedCfgs with the matching templates and hands them to
 * templateCfgCtrl. Edits only enable Apply. Save validates every template, sends new ones one by
 * one through dats.IpcClient, then sends the whole list once if any is dirty. The initialized flag
 * stops combo changes made during a refill from redoing the selection, and cfgToSelect carries the
 * wanted pick across a refill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates
{
    public class TemplateCfgForm : CBForm
    {
        #region ...Variables...


        /// <summary>
        /// Cleared while PopulateTemplates rebuilds the combo and set again just before it picks an
        /// item, so only that pick rebuilds selectedCfgs and the editor.
        /// </summary>
        bool initialized;



        /// <summary>
        /// Template to reselect on the next PopulateTemplates, matched by Id. When null, the first
        /// IsNew template is preferred.
        /// </summary>
        TemplateCfg cfgToSelect;

        List<TemplateCfg> cfgs = new List<TemplateCfg>();
        /// <summary>
        /// Templates shown in the editor: every entry of cfgs under "(All)", otherwise the single
        /// chosen one.
        /// </summary>
        List<TemplateCfg> selectedCfgs = new List<TemplateCfg>();

        TemplateTypes templateType;
        Dat.Dats dats;
        /// <summary>
        /// Combo text standing for every template. PopulateTemplates adds it only when cfgs holds
        /// more than one entry.
        /// </summary>
        const string ALL = "(All)";
        #endregion



        #region ...Constructors...
        /// <summary>
        /// Every public constructor chains here, so the editor control always receives dats before
        /// any values.
        /// </summary>
        TemplateCfgForm(Dat.Dats dats)
        {
            this.dats = dats;
            InitializeComponent();
            this.templateCfgCtrl.Initialize(dats);
        }

        public TemplateCfgForm(Dat.Dats dats, TemplateTypes templateType)
            : this(dats)
        {
            this.templateType = templateType;
            LoadTemplates();
        }

        public TemplateCfgForm(Dat.Dats dats, TemplateGroupCfg templateGroupCfg, HostGroupCfg hostGroupCfg, TemplateTypes templateType)
            : this(dats, templateType)
        {
            TemplateCfg cfg = new TemplateCfg(dats);
            TemplateFactory.CreateBaseCfg(templateType, cfg);
            if (templateGroupCfg != null)
            {
                cfg.GroupAssignmentsCfg.MoveGroup(templateGroupCfg.Id);
            }
            if (hostGroupCfg != null)
            {
                cfg.AssignHostGroup(hostGroupCfg);
            }
            cfgs.Add(cfg);
        }

        /// <summary>
        /// Unlike the other typed constructors, this one doesn't call LoadTemplates, so the form
        /// holds only the new template assigned to the host.
        /// </summary>
        public TemplateCfgForm(Dat.Dats dats, ServerManager.Lib.Hosts.HostCfg hostCfg, TemplateTypes templateType)
            : this(dats)
        {
            this.templateType = templateType;

            TemplateCfg cfg = new TemplateCfg(dats);
            TemplateFactory.CreateBaseCfg(templateType, cfg);
            cfg.AssignHost(hostCfg);
            cfgs.Add(cfg);
        }


        /// <summary>
        /// Loads templates of cfg's type. A new cfg is added itself; a stored one is expected among
        /// the loaded entries and is found by Id when the combo is filled.
        /// </summary>
        public TemplateCfgForm(Dat.Dats dats, TemplateCfg cfg)
            : this(dats, cfg.BaseCfg.Type)
        {
            if (cfg.IsNew)
            {
                cfgs.Add(cfg);
            }

            cfgToSelect = cfg;
        }

        /// <summary>
        /// Edits only the given templates. It throws on an empty list or on mixed types, and loads
        /// each template's host and host group assignments before adding it to cfgs.
        /// </summary>
        public TemplateCfgForm(Dat.Dats dats, List<TemplateCfg> cfgs)
            : this(dats)
        {
            if (cfgs.Count == 0)
            {
                throw new Exception("No templates selected.");
            }

            // Check to ensure the templates are the same type
            TemplateTypes templateType = cfgs[0].BaseCfg.Type;
            foreach (TemplateCfg cfg in cfgs)
            {
                if (templateType != cfg.BaseCfg.Type)
                {
                    throw new Exception("Unable to configure multiple templates of different types.");
                }
            }

            this.templateType = templateType;

            foreach (TemplateCfg cfg in cfgs)
            {
                cfg.LoadHostAssignments();
                cfg.LoadHostGroupAssignments();

                this.cfgs.Add(new TemplateCfg(dats, cfg, false));
            }
        }
        #endregion

        /// <summary>
        /// Clears both lists before adding the stored templates of templateType.
        /// </summary>
        private void LoadTemplates()
        {
            cfgs.Clear();
            selectedCfgs.Clear();


            foreach (TemplateCfg cfg in dats.TemplatesDat.GetItems(templateType))
            {
                cfg.LoadHostAssignments();
                cfg.LoadHostGroupAssignments();
                cfgs.Add(new TemplateCfg(dats, cfg, false));
            }
        }
        #region ...Event Handlers...
        /// <summary>
        /// Apply starts enabled only when some template already reports IsDirty.
        /// </summary>
        void BaseTemplateForm_Shown(object sender, EventArgs e)
        {
            try
            {
                SetWaitCursor();
                PopulateTemplates();
                btnApply.Enabled = IsDirty;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            SetDefaultCursor();
        }

        void BaseTemplateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes caused by shutdown, the owner form or the application exiting skip the
            // prompt. Only user closes and closes with reason None, which is what setting
            // DialogResult produces, are checked.
            if (e.CloseReason != CloseReason.UserClosing && e.CloseReason != CloseReason.None)
            {
                return;
            }

            // Reached through the Cancel button or an earlier No answer: the form closes without
            // saving.
            if (DialogResult == DialogResult.Cancel)
            {
                return;
            }

            try
            {


                // Assignment changes count as well as IsDirty. The prompt is shown once, for the
                // first changed template, and the answer covers all of them because Save handles
                // the whole list.
                foreach (TemplateCfg cfg in this.cfgs)
                {
                    if (cfg.IsDirty || cfg.AssignedHostsIsDirty || cfg.AssignedHostGroupsIsDirty)
                    {
                        switch (CBMessageBox.AskYesQuestion(Lib.Properties.Resources.CONFIRM_SAVE_CHANGES))
                        {
                            // Cancel keeps the form open, Yes keeps it open only if Save fails,
                            // and No marks the dialog as cancelled and lets it close.
                            case DialogResult.Cancel:                                
                                e.Cancel = true;
                                return;
                            case DialogResult.Yes:                                
                                if (!Save())
                                {
                                    e.Cancel = true;
                                }
                                return;
                            case DialogResult.No:
                                DialogResult = DialogResult.Cancel;
                                return;
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
                e.Cancel = true;
            }
        }


        void cbxTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Editing is allowed only when the combo has entries. This line runs even while
            // initialized is false.
            templateCfgCtrl.Enabled = cbxTemplates.Items.Count > 0;

            if (!initialized)
            {
                return;
            }
            try
            {


                string selected = cbxTemplates.Text;
                selectedCfgs.Clear();

                // Matched by the displayed text: "(All)" selects every template; otherwise the
                // selected TemplateCfg object is used.
                if (selected == ALL)
                {
                    selectedCfgs.AddRange(cfgs);
                }
                else
                {
                    TemplateCfg cfg = cbxTemplates.SelectedItem as TemplateCfg;
                    if (cfg != null)
                    {
                        this.selectedCfgs.Add(cfg);
                    }
                }
                PopulateControls();



            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // First find the first new one we can...
                IEnumerable<TemplateCfg> query = from i in cfgs
                                                 where i.IsNew
                                                 select i;
                // At most one unsaved new template exists. Add either creates it and refills the
                // combo to select it, or resets the existing new one to defaults and selects it.
                if (query.Count() == 0)
                {
                    TemplateCfg cfg = new TemplateCfg(dats);
                    TemplateFactory.CreateBaseCfg(templateType, cfg);

                    cfgs.Add(cfg);
                    cfgToSelect = cfg;
                    PopulateTemplates();
                }
                else
                {
                    // Just reset the first one we can find to default
                    TemplateCfg cfg = query.First();
                    cfg.SetDefaultValues();
                    cbxTemplates.SelectedItem = cfg;                    
                }

                btnApply.Enabled = true;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Save leaves the current pick in cfgToSelect, so the refill reselects the same
                // entry by Id.
                if (Save())
                {
                    btnApply.Enabled = false;
                    PopulateTemplates();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                SetWaitCursor();
                // Exactly one template must be shown. With "(All)" or with nothing selected, the
                // exception is raised and shown by the catch.
                if (this.selectedCfgs.Count == 1)
                {
                   TemplateCfg cfg = selectedCfgs[0];
                    DeleteObjectHelper helper = new DeleteObjectHelper(dats);
                   // The template leaves both lists only when DeleteTemplate returns true.
                   // cfgToSelect is cleared so the refill falls back to a new template or to the
                   // first entry.
                   if(helper.DeleteTemplate(null, cfg))
                   {
                       cfgs.Remove(cfg);
                       selectedCfgs.Remove(cfg);
                       cfgToSelect = null;
                       PopulateTemplates();
                   }
                }
                else
                {
                    throw new Exception("Unable to delete multiple templates.");
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
             SetDefaultCursor();
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // A failed Save keeps the form open. On success, setting DialogResult closes the
                // form, which runs the closing check again.
                if (Save())
                {
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        void OnValueChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(147);
        }
        #endregion

        #region ...Properties...

        /// <summary>
        /// Returns the live selectedCfgs list itself.
        /// </summary>
        public List<TemplateCfg> SelectedTemplates
        {
            get { return this.selectedCfgs; }
        }
        #endregion

        #region ...Methods...

        void PopulateControls()
        {
            templateCfgCtrl.Values = selectedCfgs;
        }

        /// <summary>
        /// Picks the selection in this order: cfgToSelect by Id, then the first IsNew template,
        /// then index 0.
        /// </summary>
        void PopulateTemplates()
        {
            initialized = false;
            cbxTemplates.Items.Clear();
            if (cfgs.Count > 1)
            {
                cbxTemplates.Items.Add(ALL);
            }
            cbxTemplates.Items.AddRange(cfgs.ToArray());

            templateCfgCtrl.Enabled = cbxTemplates.Items.Count > 0;


            if (cfgToSelect == null)
            {
                foreach (object o in cbxTemplates.Items)
                {
                    TemplateCfg cfg = o as TemplateCfg;
                    if (cfg != null && cfg.IsNew)
                    {
                        // Items.Clear left nothing selected, so setting SelectedItem counts as a
                        // change. Raising the flag first lets that change rebuild selectedCfgs.
                        initialized = true;
                        cbxTemplates.SelectedItem = cfg;
                        break;
                    }
                }
            }
            else
            {
                foreach (object o in cbxTemplates.Items)
                {
                    TemplateCfg cfg = o as TemplateCfg;
                    if (cfg != null && cfgToSelect.Id == cfg.Id)
                    {
                        initialized = true;
                        cbxTemplates.SelectedItem = cfg;
                        break;
                    }
                }
            }

            // Set it to the first one
            if (cbxTemplates.SelectedItem == null && cbxTemplates.Items.Count > 0)
            {
                // Fallback when nothing matched. With three templates, index 0 is "(All)", so all
                // three go to the editor.
                initialized = true;
                cbxTemplates.SelectedIndex = 0;
            }

            initialized = true;
        }

        /// <summary>
        /// Returns false after showing the error or when the user declines to save an unassigned
        /// template. Returns true once everything has been sent.
        /// </summary>
        bool Save()
        {
            TemplateCfg cfg = null;
            bool selectValue = false;
            try
            {
                // Saved so a refill returns to the same entry. It becomes null under "(All)",
                // because that item is a string rather than a TemplateCfg.
                cfgToSelect = cbxTemplates.SelectedItem as TemplateCfg;
                // The editor is validated for a single pick. Under "(All)" it is validated only
                // when its inner control is the text log monitor editor.
                if(cfgToSelect != null || templateCfgCtrl.BaseTemplateCfgCtrl is ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor.TemplateCfgCtrl)
                {
                    templateCfgCtrl.ValidateConfiguration();
                }



                foreach (TemplateCfg tempCfg in this.cfgs)
                {
                    cfg = tempCfg;

                    try
                    {
                        tempCfg.ValidateConfiguration();

                        // Account lockout and retention policy templates skip the assignment
                        // check. Any other changed template with no host and no host group needs a
                        // Yes to continue.
                        switch (tempCfg.BaseCfg.Type)
                        {
                            case TemplateTypes.AccountLockout:
                                break;
                            case TemplateTypes.LogRepositoryRetentionPolicy:
                                break;
                            default:
                                if (tempCfg.IsDirty && tempCfg.AssignedHostsCfgs.Count == 0 && tempCfg.AssignedHostGroupsCfgs.Count == 0)
                                {
                                    if (System.Windows.Forms.DialogResult.Yes != CBMessageBox.AskQuestion(String.Format("{0}\r\n\r\nTemplate: {1}", Lib.Properties.Resources.CONFIRM_SAVE_TEMPLATE_NO_ASSIGNMENTS, tempCfg.Name)))
                                    {
                                        // Declining stops the save, but new templates earlier in
                                        // the loop have already been sent by SetTemplate.
                                        return false;
                                    }
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure here, including TemplateValidationException, is rethrown as
                        // a plain Exception carrying the template name. The outer generic catch
                        // then selects the template unless it is already in the editor.
                        selectValue = !selectedCfgs.Contains(tempCfg);
                        throw new Exception(String.Format("{0}\r\n\r\nTemplate: {1}", ex.Message, tempCfg.Name));
                    }
                    // Add the new ones right away
                    if (tempCfg.IsNew)
                    {
                        // New templates are sent as soon as they pass validation, before later
                        // templates are checked.
                        dats.IpcClient.SetTemplate(tempCfg);
                    }
                }

                // At this point all are validated, so save em

                foreach (TemplateCfg tempCfg in this.cfgs)
                {
                    if (tempCfg.IsDirty)
                    {
                        // One dirty template is enough to send the entire list in a single call.
                        dats.IpcClient.SetTemplates(cfgs);
                        break;
                    }
                }
                return true;
            }
            catch (TemplateValidationException tex)
            {
                // Reached only for validation errors thrown outside the per-template try, such as
                // from templateCfgCtrl.ValidateConfiguration.
                selectValue = !selectedCfgs.Contains(tex.TemplateCfg);
                if (selectValue)
                {
                    cbxTemplates.SelectedItem = tex.TemplateCfg;
                }

                CBMessageBox.Show(tex);
                return false;
            }
            catch (Exception ex)
            {
                // cfg is the template the loop was on; it is selected only when the inner catch
                // marked it as not shown.
                if (cfg != null && selectValue)
                {
                    cbxTemplates.SelectedItem = cfg;
                }

                CBMessageBox.Show(ex);
                return false;
            }
        }
        #endregion


        /// <summary>
        /// True when any template's IsDirty is set. Unlike the closing check, assignment changes
        /// alone don't count.
        /// </summary>
        bool IsDirty
        {
            get
            {
                foreach (TemplateCfg cfg in this.cfgs)
                {
                    if (cfg.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #region ...Designer stuff...
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private Label lblComputers;
        private ComboBox cbxTemplates;
        private Button btnCancel;
        private Button btnOK;
        private Button btnDelete;
        private Button btnApply;
        private ToolTip toolTip;
        private Button btnAdd;
        private TemplateCfgCtrl templateCfgCtrl;
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateCfgForm));
            this.lblComputers = new System.Windows.Forms.Label();
            this.cbxTemplates = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnAdd = new System.Windows.Forms.Button();
            this.templateCfgCtrl = new ServerManager.Lib.Templates.TemplateCfgCtrl();
            this.SuspendLayout();
            // 
            // lblComputers
            // 
            this.lblComputers.AutoSize = true;
            this.lblComputers.BackColor = System.Drawing.Color.Transparent;
            this.lblComputers.Location = new System.Drawing.Point(152, 20);
            this.lblComputers.Name = "lblComputers";
            this.lblComputers.Size = new System.Drawing.Size(59, 13);
            this.lblComputers.TabIndex = 4;
            this.lblComputers.Text = "&Templates:";
            // 
            // cbxTemplates
            // 
            this.cbxTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTemplates.FormattingEnabled = true;
            this.cbxTemplates.Location = new System.Drawing.Point(216, 16);
            this.cbxTemplates.Name = "cbxTemplates";
            this.cbxTemplates.Size = new System.Drawing.Size(256, 21);
            this.cbxTemplates.TabIndex = 5;
            this.cbxTemplates.SelectedIndexChanged += new System.EventHandler(this.cbxTemplates_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(704, 544);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(616, 544);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Image = global::ServerManager.Lib.Properties.Resources.delete;
            this.btnDelete.Location = new System.Drawing.Point(512, 15);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(32, 24);
            this.btnDelete.TabIndex = 7;
            this.btnDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnDelete, "Delete the selected monitor template");
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Enabled = false;
            this.btnApply.Image = global::ServerManager.Lib.Properties.Resources.save;
            this.btnApply.Location = new System.Drawing.Point(528, 544);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(80, 24);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "Apply";
            this.btnApply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::ServerManager.Lib.Properties.Resources.add_template;
            this.btnAdd.Location = new System.Drawing.Point(480, 15);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(32, 24);
            this.btnAdd.TabIndex = 6;
            this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnAdd, "Create a new monitor template");
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // templateCfgCtrl
            // 
            this.templateCfgCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.templateCfgCtrl.Enabled = false;
            this.templateCfgCtrl.Location = new System.Drawing.Point(8, 56);
            this.templateCfgCtrl.Name = "templateCfgCtrl";
            this.templateCfgCtrl.Size = new System.Drawing.Size(776, 480);
            this.templateCfgCtrl.TabIndex = 0;
            this.templateCfgCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // TemplateCfgForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this.templateCfgCtrl);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblComputers);
            this.Controls.Add(this.cbxTemplates);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "TemplateCfgForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Template Properties";
            this.Shown += new System.EventHandler(this.BaseTemplateForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseTemplateForm_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion
        #endregion
    }
}
