/*
 * A modal dialog that edits the enable/disable settings of a batch of hosts, templates, auto
 * configurators or reports, with one constructor for each kind. Each constructor stamps the
 * owner's name onto that owner's EnableDisableCfg and collects those objects in cfgs. When the
 * form is shown, cfgs is sorted and loaded into a combo box, and the chosen entry (one object or
 * all of them) is handed to the embedded EnableDisableCfgCtrl. Apply saves the owner list the form
 * was built with, and that list references the same EnableDisableCfg objects the control was
 * given.
 */
namespace ServerManager.Lib.Schedules {
  using AutoConfigs;
  using Cfgs;
  using Dat;
  using Forms;
  using Hosts;
  using Properties;
  using Reports;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Forms;
  using Templates;

  public class EnableDisableCfgForm : Form {
    #region Fields (10) 

    /// <summary>
    /// Sentinel entry placed at the top of the combo box only when there are two or more objects.
    /// Choosing it selects every object at once.
    /// </summary>
    private const string ALL = "(ALL)";
    private Dats dats;
    private List<TemplateCfg> templateCfgs;
    private List<HostCfg> hostCfgs;
    private List<ReportCfg> reportCfgs;
    private List<AutoConfigCfg> autoConfigCfgs;
    /// <summary>
    /// Stays false while PopulateComboBox refills the combo box, so the SelectedIndexChanged events
    /// raised by Clear and AddRange are ignored.
    /// </summary>
    private bool initialized;
    private List<EnableDisableCfg> cfgs = new List<EnableDisableCfg>();
    /// <summary>
    /// The same list instance is cleared and refilled on every selection and is passed to the edit
    /// control without copying.
    /// </summary>
    private List<EnableDisableCfg> selectedCfgs = new List<EnableDisableCfg>();
    private System.ComponentModel.IContainer components;
    private EnableDisableCfgCtrl enableDisableCfgCtrl;

    #endregion Fields 

    #region Constructors (4) 

    public EnableDisableCfgForm(Dats dats, List<HostCfg> hostCfgs) {
      this.dats = dats;
      this.hostCfgs = hostCfgs;
      foreach (HostCfg hostCfg in hostCfgs) {
        // OwnerName is the combo box's DisplayMember, so it is both the text each entry shows and
        // the sort key used in the Shown handler.
        hostCfg.EnableDisableCfg.OwnerName = hostCfg.Name;
        cfgs.Add(hostCfg.EnableDisableCfg);
      }
      InitializeComponent();
      // lblTitle and pictureBox1 exist only after InitializeComponent, so these assignments must
      // come after that call.
      lblTitle.Text = "&Selected Computers, Devices and Hosts";
      pictureBox1.Image = Resources.host;
    }

    public EnableDisableCfgForm(Dats dats, List<TemplateCfg> templateCfgs) {
      this.dats = dats;
      this.templateCfgs = templateCfgs;
      foreach (TemplateCfg templateCfg in templateCfgs) {
        templateCfg.EnableDisableCfg.OwnerName = templateCfg.Name;
        cfgs.Add(templateCfg.EnableDisableCfg);
      }
      InitializeComponent();
      lblTitle.Text = "&Selected Templates";
      pictureBox1.Image = Resources.template;
    }

    public EnableDisableCfgForm(Dats dats, List<AutoConfigCfg> autoConfigCfgs) {
      this.dats = dats;
      this.autoConfigCfgs = autoConfigCfgs;
      foreach (var autoConfigCfg in autoConfigCfgs) {
        autoConfigCfg.EnableDisableCfg.OwnerName = autoConfigCfg.Name;
        cfgs.Add(autoConfigCfg.EnableDisableCfg);
      }
      InitializeComponent();
      lblTitle.Text = "&Selected Auto Configurators";
      pictureBox1.Image = Resources.auto_config;
    }

    public EnableDisableCfgForm(Dats dats, List<ReportCfg> reportCfgs) {
      this.dats = dats;
      this.reportCfgs = reportCfgs;
      foreach (var reportCfg in reportCfgs) {
        reportCfg.EnableDisableCfg.OwnerName = reportCfg.Name;
        cfgs.Add(reportCfg.EnableDisableCfg);
      }
      InitializeComponent();
      lblTitle.Text = "&Selected Reports";
      pictureBox1.Image = Resources.report;
    }

    #endregion Constructors 

    #region Methods (6) 

    // Private Methods (6) 

    private void btnOK_Click(object sender, EventArgs e) {
      try {
        Cursor = Cursors.WaitCursor;
        Refresh();

        // Only the list given to the constructor is non-null, so exactly one of these branches can
        // run, and an empty list sends nothing.
        if ((hostCfgs != null) && (hostCfgs.Count > 0)) {
          dats.IpcClient.SetHosts(hostCfgs);
        }
        if ((templateCfgs != null) && (templateCfgs.Count > 0)) {
          dats.IpcClient.SetTemplates(templateCfgs);
        }
        if ((autoConfigCfgs != null) && (autoConfigCfgs.Count > 0)) {
          dats.AutoConfigsDat.SetItems(autoConfigCfgs, true);
        }
        if ((reportCfgs != null) && (reportCfgs.Count > 0)) {
          dats.ReportsDat.SetItems(reportCfgs, true);
        }
        // DialogResult is set only on success, which closes the modal dialog. If a save throws,
        // the error is shown and the dialog stays open for another try.
        DialogResult = DialogResult.OK;
      } catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
      Cursor = Cursors.Default;
    }

    private void cbxCfgs_SelectedIndexChanged(object sender, EventArgs e) {
      if (!initialized) {
        return;
      }
      try {
        // Any other entry is an EnableDisableCfg object, so the selection holds one item, or none
        // if the cast fails.
        string text = cbxCfgs.Text;
        selectedCfgs.Clear();
        if (text == ALL) {
          selectedCfgs.AddRange(cfgs);
        } else {
          var item = cbxCfgs.SelectedItem as EnableDisableCfg;
          if (item != null) {
            selectedCfgs.Add(item);
          }
        }
        PopulateControls();
      } catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    private void EnableDisableCfgForm_Shown(object sender, EventArgs e) {
      try {
        Cursor = Cursors.WaitCursor;
        Refresh();

        // Sorting happens here rather than in the constructors, and the combo box is filled from
        // the sorted list.
        var newList = from i in cfgs
                      orderby i.OwnerName
                      select i;
        cfgs = newList.ToList();

        PopulateComboBox();
      } catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
      Cursor = Cursors.Default;
    }

    private void Form_HelpRequested(object sender, HelpEventArgs hlpevent) {
      CBHelpNavigator.Show(HelpTopics.ENABLE_AND_DISABLE_OBJECTS);
    }

    private void PopulateComboBox() {
      // With three objects the items are "(ALL)", a, b, c, and index 0 selects all three. With one
      // object, index 0 selects that object alone. With none, nothing is selected and the edit
      // control is never given values.
      initialized = false;
      cbxCfgs.Items.Clear();
      if (cfgs.Count > 1) {
        cbxCfgs.Items.Add(ALL);
      }
      cbxCfgs.Items.AddRange(cfgs.ToArray());
      // initialized is set to true first, so this selection change reaches the handler and fills
      // the edit control.
      if ((cbxCfgs.SelectedItem == null) && (cbxCfgs.Items.Count > 0)) {
        initialized = true;
        cbxCfgs.SelectedIndex = 0;
      }
      initialized = true;
    }
    private void PopulateControls() {
      // The control receives selectedCfgs by reference, so any later refill of that list changes
      // the list the control holds.
      enableDisableCfgCtrl.Values = selectedCfgs;
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. btnCancel carries DialogResult.Cancel, so it closes the form without
    /// saving. cbxCfgs shows OwnerName and is a drop-down list.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnableDisableCfgForm));
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.cbxCfgs = new System.Windows.Forms.ComboBox();
      this.lblTitle = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.line = new ServerManager.Lib.Forms.LineControl();
      this.hdrCtrl = new ServerManager.Lib.Forms.FormHeaderCtrl();
      this.enableDisableCfgCtrl = new ServerManager.Lib.Schedules.EnableDisableCfgCtrl();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(241, 264);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(80, 24);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.Image = global::ServerManager.Lib.Properties.Resources.save;
      this.btnOK.Location = new System.Drawing.Point(153, 264);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(80, 24);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "&Apply";
      this.btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // cbxCfgs
      // 
      this.cbxCfgs.DisplayMember = "OwnerName";
      this.cbxCfgs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxCfgs.FormattingEnabled = true;
      this.cbxCfgs.Location = new System.Drawing.Point(32, 96);
      this.cbxCfgs.Name = "cbxCfgs";
      this.cbxCfgs.Size = new System.Drawing.Size(336, 21);
      this.cbxCfgs.TabIndex = 4;
      this.cbxCfgs.SelectedIndexChanged += new System.EventHandler(this.cbxCfgs_SelectedIndexChanged);
      // 
      // lblTitle
      // 
      this.lblTitle.AutoSize = true;
      this.lblTitle.Location = new System.Drawing.Point(48, 80);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(0, 13);
      this.lblTitle.TabIndex = 0;
      // 
      // pictureBox1
      // 
      this.pictureBox1.Location = new System.Drawing.Point(32, 78);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(16, 16);
      this.pictureBox1.TabIndex = 30;
      this.pictureBox1.TabStop = false;
      // 
      // line
      // 
      this.line.Location = new System.Drawing.Point(8, 256);
      this.line.Name = "line";
      this.line.Size = new System.Drawing.Size(456, 2);
      this.line.TabIndex = 29;
      // 
      // hdrCtrl
      // 
      this.hdrCtrl.BackColor = System.Drawing.Color.White;
      this.hdrCtrl.Detail = "When temporarily disabled, the Server Manager Service will automatically re-enable" +
    " the object within one minute of the expected time.";
      this.hdrCtrl.Dock = System.Windows.Forms.DockStyle.Top;
      this.hdrCtrl.Location = new System.Drawing.Point(0, 0);
      this.hdrCtrl.Name = "hdrCtrl";
      this.hdrCtrl.Size = new System.Drawing.Size(474, 64);
      this.hdrCtrl.Text = "Use the controls below to temporarily disable or re-enable an object";
      // 
      // enableDisableCfgCtrl
      // 
      this.enableDisableCfgCtrl.Location = new System.Drawing.Point(32, 136);
      this.enableDisableCfgCtrl.Name = "enableDisableCfgCtrl";
      this.enableDisableCfgCtrl.Size = new System.Drawing.Size(336, 96);
      this.enableDisableCfgCtrl.TabIndex = 0;
      // 
      // EnableDisableCfgForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(474, 295);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.lblTitle);
      this.Controls.Add(this.cbxCfgs);
      this.Controls.Add(this.line);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.hdrCtrl);
      this.Controls.Add(this.enableDisableCfgCtrl);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpRequested += new HelpEventHandler(this.Form_HelpRequested);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "EnableDisableCfgForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Enable/Disable Properties";
      this.Shown += new System.EventHandler(this.EnableDisableCfgForm_Shown);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private LineControl line;
    private Button btnCancel;
    private Button btnOK;
    private ServerManager.Lib.Forms.FormHeaderCtrl hdrCtrl;
    private ComboBox cbxCfgs;
    private Label lblTitle;
    #endregion Methods 
    private PictureBox pictureBox1;
  }
}
