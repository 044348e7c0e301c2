/*
 * Modal dialog for choosing which syslog priorities and which saved filter to display, plus an
 * optional start date. The constructor loads the check states from UserPreferencesDat. OK
 * validates the choice, copies it to the public fields and saves it back to the preferences.
 * Cancel closes the dialog without touching either.
 */
using System;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.LogRepository;

namespace ServerManager.Lib.Views.Syslogs {
  public class SelectFiltersForm : Form {
    /// <summary>
    /// These fields are set only when OK succeeds, so they should be read after ShowDialog returns
    /// OK.
    /// </summary>
    public bool ShowInfo;
    public bool ShowWarning;
    public bool ShowError;
    public FilterCfg FilterCfg;
    public DateTime InitialDate;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox grpTypes;
    private System.Windows.Forms.CheckBox chkError;
    private System.Windows.Forms.CheckBox chkWarning;
    private System.Windows.Forms.CheckBox chkInfo;
    private LineControl lineControl1;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Label lblFilter;
    private System.Windows.Forms.DateTimePicker dtPicker;
    private System.Windows.Forms.Panel panelDT;
    private System.Windows.Forms.Label lblDate;
    private SelectFilterCtrl selectFilterCtrl;

    /// <summary>
    /// The check states set by InitializeComponent are overwritten here by the saved preferences;
    /// showDateTimeCtrl decides whether the date panel is visible.
    /// </summary>
    public SelectFiltersForm(Dat.Dats dats, bool showDateTimeCtrl) {
      InitializeComponent();
      chkInfo.Checked = UserPreferencesDat.ShowInformation;
      chkWarning.Checked = UserPreferencesDat.ShowWarning;
      chkError.Checked = UserPreferencesDat.ShowError;
      selectFilterCtrl.FilterTypes = FilterTypesHelper.SyslogFilterTypes;
      selectFilterCtrl.Initialize(dats);
      this.panelDT.Visible = showDateTimeCtrl;
    }

    private void btnOK_Click(object sender, System.EventArgs e) {
      try {
        // The throw lands in the catch below, which shows the message and leaves DialogResult
        // unset, so the dialog stays open.
        if (!chkInfo.Checked && !chkWarning.Checked && !chkError.Checked) {
          throw new Exception("Please select at least one message priority.");
        }

        ShowInfo = chkInfo.Checked;
        ShowWarning = chkWarning.Checked;
        ShowError = chkError.Checked;
        FilterCfg = selectFilterCtrl.Value;
        // Keeps only the date part, and is taken even when the date panel is hidden.
        InitialDate = new DateTime(dtPicker.Value.Year, dtPicker.Value.Month, dtPicker.Value.Day);
        UserPreferencesDat.ShowInformation = ShowInfo;
        UserPreferencesDat.ShowWarning = ShowWarning;
        UserPreferencesDat.ShowError = ShowError;
        // Id 0 is stored when no filter is chosen.
        UserPreferencesDat.SelectedSyslogFilterId = FilterCfg != null ? FilterCfg.Id : 0;
        UserPreferencesDat.Instance.Save();
        // Setting DialogResult closes the modal dialog.
        this.DialogResult = DialogResult.OK;
      } catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    private void Form_HelpRequested(object sender, HelpEventArgs hlpevent) {
      CBHelpNavigator.Show(HelpTopics.SYSLOG_VIEWER);
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFiltersForm));
      this.grpTypes = new System.Windows.Forms.GroupBox();
      this.chkError = new System.Windows.Forms.CheckBox();
      this.chkWarning = new System.Windows.Forms.CheckBox();
      this.chkInfo = new System.Windows.Forms.CheckBox();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.lblFilter = new System.Windows.Forms.Label();
      this.dtPicker = new System.Windows.Forms.DateTimePicker();
      this.panelDT = new System.Windows.Forms.Panel();
      this.lblDate = new System.Windows.Forms.Label();
      this.selectFilterCtrl = new ServerManager.Lib.Filters.SelectFilterCtrl();
      this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
      this.grpTypes.SuspendLayout();
      this.panelDT.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpTypes
      // 
      this.grpTypes.Controls.Add(this.chkError);
      this.grpTypes.Controls.Add(this.chkWarning);
      this.grpTypes.Controls.Add(this.chkInfo);
      this.grpTypes.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.grpTypes.Location = new System.Drawing.Point(16, 8);
      this.grpTypes.Name = "grpTypes";
      this.grpTypes.Size = new System.Drawing.Size(296, 104);
      this.grpTypes.TabIndex = 0;
      this.grpTypes.TabStop = false;
      this.grpTypes.Text = "&Priorities";
      // 
      // chkError
      // 
      this.chkError.Checked = true;
      this.chkError.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkError.Image = global::ServerManager.Lib.Properties.Resources.critical_alpha;
      this.chkError.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.chkError.Location = new System.Drawing.Point(40, 72);
      this.chkError.Name = "chkError";
      this.chkError.Size = new System.Drawing.Size(240, 26);
      this.chkError.TabIndex = 2;
      this.chkError.Text = "&Error, Critical, Alert and Emergency";
      this.chkError.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      // 
      // chkWarning
      // 
      this.chkWarning.Checked = true;
      this.chkWarning.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkWarning.Image = global::ServerManager.Lib.Properties.Resources.warning_alpha;
      this.chkWarning.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.chkWarning.Location = new System.Drawing.Point(40, 48);
      this.chkWarning.Name = "chkWarning";
      this.chkWarning.Size = new System.Drawing.Size(240, 26);
      this.chkWarning.TabIndex = 1;
      this.chkWarning.Text = "Notice and &Warning";
      this.chkWarning.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      // 
      // chkInfo
      // 
      this.chkInfo.Checked = true;
      this.chkInfo.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkInfo.Image = global::ServerManager.Lib.Properties.Resources.information_alpha;
      this.chkInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.chkInfo.Location = new System.Drawing.Point(40, 24);
      this.chkInfo.Name = "chkInfo";
      this.chkInfo.Size = new System.Drawing.Size(240, 26);
      this.chkInfo.TabIndex = 0;
      this.chkInfo.Text = "Debug and &Information";
      this.chkInfo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(149, 288);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(80, 24);
      this.btnOK.TabIndex = 4;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(237, 288);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(80, 24);
      this.btnCancel.TabIndex = 5;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // lblFilter
      // 
      this.lblFilter.AutoSize = true;
      this.lblFilter.Location = new System.Drawing.Point(16, 128);
      this.lblFilter.Name = "lblFilter";
      this.lblFilter.Size = new System.Drawing.Size(29, 13);
      this.lblFilter.TabIndex = 1;
      this.lblFilter.Text = "&Filter";
      // 
      // dtPicker
      // 
      this.dtPicker.Checked = false;
      this.dtPicker.Location = new System.Drawing.Point(0, 16);
      this.dtPicker.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
      this.dtPicker.Name = "dtPicker";
      this.dtPicker.Size = new System.Drawing.Size(296, 20);
      this.dtPicker.TabIndex = 1;
      // 
      // panelDT
      // 
      this.panelDT.Controls.Add(this.lblDate);
      this.panelDT.Controls.Add(this.dtPicker);
      this.panelDT.Location = new System.Drawing.Point(16, 184);
      this.panelDT.Name = "panelDT";
      this.panelDT.Size = new System.Drawing.Size(296, 40);
      this.panelDT.TabIndex = 3;
      this.panelDT.Visible = false;
      // 
      // lblDate
      // 
      this.lblDate.AutoSize = true;
      this.lblDate.Location = new System.Drawing.Point(0, 0);
      this.lblDate.Name = "lblDate";
      this.lblDate.Size = new System.Drawing.Size(225, 13);
      this.lblDate.TabIndex = 0;
      this.lblDate.Text = "&Display entries from the listed date backwards:";
      // 
      // selectFilterCtrl
      // 
      this.selectFilterCtrl.BackColor = System.Drawing.Color.Transparent;
      this.selectFilterCtrl.Location = new System.Drawing.Point(16, 144);
      this.selectFilterCtrl.Name = "selectFilterCtrl";
      this.selectFilterCtrl.Size = new System.Drawing.Size(432, 24);
      this.selectFilterCtrl.TabIndex = 2;
      this.selectFilterCtrl.TextBoxLeft = 0;
      // 
      // lineControl1
      // 
      this.lineControl1.Location = new System.Drawing.Point(8, 280);
      this.lineControl1.Name = "lineControl1";
      this.lineControl1.Size = new System.Drawing.Size(448, 2);
      this.lineControl1.TabIndex = 8;
      // 
      // SelectFiltersForm
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(466, 319);
      this.Controls.Add(this.selectFilterCtrl);
      this.Controls.Add(this.panelDT);
      this.Controls.Add(this.lblFilter);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.lineControl1);
      this.Controls.Add(this.grpTypes);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SelectFiltersForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Select Display Filters";
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
      this.grpTypes.ResumeLayout(false);
      this.panelDT.ResumeLayout(false);
      this.panelDT.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
