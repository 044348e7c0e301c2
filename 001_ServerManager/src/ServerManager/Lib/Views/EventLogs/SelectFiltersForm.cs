/*
 * Dialog for choosing which entry levels to show, a saved filter and, when the date panel is
 * shown, a start date. The level boxes are seeded from UserPreferencesDat. On OK it requires at
 * least one ticked level, copies the choices into its public fields, writes them back to
 * UserPreferencesDat and saves, then sets DialogResult to OK; callers read the public fields after
 * that.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Views.EventLogs
{
  /// <summary>
  /// Select a display filter form
  /// </summary>
  public class SelectFiltersForm : Form
  {
    #region Public Member Properties

    /// <summary>
    /// Options that were selected
    /// </summary>
    public bool ShowInfo;
    /// <summary>
    /// Options that were selected
    /// </summary>
    public bool ShowWarning;
    /// <summary>
    /// Options that were selected
    /// </summary>
    public bool ShowError;
    /// <summary>
    /// Options that were selected
    /// </summary>
    public bool ShowAuditSuccess;
    /// <summary>
    /// Options that were selected
    /// </summary>
    public bool ShowAuditFailure;
    /// <summary>
    /// This contains the filters that will be applied
    /// </summary>
    public FilterCfg FilterCfg;

    /// <summary>
    /// Midnight of the picked day; it is set on OK even when the date panel is hidden, and then
    /// holds whatever the picker shows.
    /// </summary>
    public DateTime InitialDate;
    #endregion
    #region Private Member Properties

    private IContainer components = null;

    private GroupBox grpTypes;
    private CheckBox chkError;
    private CheckBox chkWarning;
    private CheckBox chkInfo;
    private ServerManager.Lib.Forms.LineControl lineControl1;
    private Button btnOK;
    private Button btnCancel;
    private Label lblFilter;
    private CheckBox chkAuditFailure;
    private CheckBox chkAuditSuccess;
    private DateTimePicker dtPicker;
    private Panel panelDT;
    private Label lblDate;
    private ServerManager.Lib.Filters.SelectFilterCtrl selectFilterCtrl;
    #endregion

    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    public SelectFiltersForm(Dats dats, bool showDateTimeCtrl)
    {
      // The designer ticks every level box; the stored preferences below overwrite that.
      InitializeComponent();
      chkInfo.Checked = UserPreferencesDat.ShowInformation;
      chkWarning.Checked = UserPreferencesDat.ShowWarning;
      chkError.Checked = UserPreferencesDat.ShowError;
      chkAuditSuccess.Checked = UserPreferencesDat.ShowAuditSuccess;
      chkAuditFailure.Checked = UserPreferencesDat.ShowAuditFailure;

      this.selectFilterCtrl.FilterTypes = FilterTypesHelper.EventLogFilterTypes;

      this.selectFilterCtrl.Initialize(dats);

      // The panel holds both the date label and the picker, so hiding it hides the whole date
      // choice.
      this.panelDT.Visible = showDateTimeCtrl;
    }
    #endregion

    #region btnOK_Click
    /// <summary>
    /// Close and save the options
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnOK_Click(object sender, EventArgs e)
    {
      try
      {
        if (chkInfo.Checked == false
          && chkWarning.Checked == false
          && chkError.Checked == false
          && chkAuditSuccess.Checked == false
          && chkAuditFailure.Checked == false)
        {
          // Throwing lands in the catch below, which shows the message and leaves DialogResult
          // unset, so the dialog stays open for correction.
          throw new Exception("Please select at least one entry level.");
        }
        this.ShowInfo = chkInfo.Checked;
        this.ShowWarning = chkWarning.Checked;
        this.ShowError = chkError.Checked;
        this.ShowAuditSuccess = chkAuditSuccess.Checked;
        this.ShowAuditFailure = chkAuditFailure.Checked;
        this.FilterCfg = this.selectFilterCtrl.Value;

        // Time of day is dropped: a pick of 14:30 on a day gives 00:00 of that day.
        this.InitialDate = new DateTime(this.dtPicker.Value.Year,this.dtPicker.Value.Month,this.dtPicker.Value.Day);

        UserPreferencesDat.ShowInformation = ShowInfo;
        UserPreferencesDat.ShowWarning = ShowWarning;
        UserPreferencesDat.ShowError = ShowError;
        UserPreferencesDat.ShowAuditSuccess = this.ShowAuditSuccess;
        UserPreferencesDat.ShowAuditFailure = this.ShowAuditFailure;
        // Having no filter chosen is stored as id 0.
        UserPreferencesDat.SelectedEventLogFilterId = this.FilterCfg == null ? 0 : this.FilterCfg.Id;
        // Preferences are saved before DialogResult is set, so a failing save is shown in the
        // message box and the dialog stays open.
        UserPreferencesDat.Instance.Save();

        this.DialogResult = DialogResult.OK;
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }
    #endregion

    #region Form_HelpRequested
    /// <summary>
    /// Shows our context sensitive help instead of the default help
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="hlpevent"></param>
    private void Form_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
    {
      CBHelpNavigator.Show(86);
    }
    #endregion

    #region Dispose
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    #endregion
    #region InitializeComponent
    /// <summary>
    /// Layout setup: OK has a click handler, while Cancel closes the dialog through its
    /// DialogResult and the form's CancelButton; the date picker cannot go earlier than 1 January
    /// 2000.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFiltersForm));
      this.grpTypes = new System.Windows.Forms.GroupBox();
      this.chkAuditFailure = new System.Windows.Forms.CheckBox();
      this.chkAuditSuccess = new System.Windows.Forms.CheckBox();
      this.chkError = new System.Windows.Forms.CheckBox();
      this.chkWarning = new System.Windows.Forms.CheckBox();
      this.chkInfo = new System.Windows.Forms.CheckBox();
      this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.lblFilter = new System.Windows.Forms.Label();
      this.dtPicker = new System.Windows.Forms.DateTimePicker();
      this.panelDT = new System.Windows.Forms.Panel();
      this.lblDate = new System.Windows.Forms.Label();
      this.selectFilterCtrl = new ServerManager.Lib.Filters.SelectFilterCtrl();
      this.grpTypes.SuspendLayout();
      this.panelDT.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpTypes
      // 
      this.grpTypes.Controls.Add(this.chkAuditFailure);
      this.grpTypes.Controls.Add(this.chkAuditSuccess);
      this.grpTypes.Controls.Add(this.chkError);
      this.grpTypes.Controls.Add(this.chkWarning);
      this.grpTypes.Controls.Add(this.chkInfo);
      this.grpTypes.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.grpTypes.Location = new System.Drawing.Point(16, 8);
      this.grpTypes.Name = "grpTypes";
      this.grpTypes.Size = new System.Drawing.Size(296, 104);
      this.grpTypes.TabIndex = 0;
      this.grpTypes.TabStop = false;
      this.grpTypes.Text = "&Levels";
      // 
      // chkAuditFailure
      // 
      this.chkAuditFailure.Checked = true;
      this.chkAuditFailure.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkAuditFailure.Image = global::ServerManager.Lib.Properties.Resources.audit_failure;
      this.chkAuditFailure.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.chkAuditFailure.Location = new System.Drawing.Point(158, 48);
      this.chkAuditFailure.Name = "chkAuditFailure";
      this.chkAuditFailure.Size = new System.Drawing.Size(114, 26);
      this.chkAuditFailure.TabIndex = 4;
      this.chkAuditFailure.Text = "Audit &Failure";
      this.chkAuditFailure.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      // 
      // chkAuditSuccess
      // 
      this.chkAuditSuccess.Checked = true;
      this.chkAuditSuccess.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkAuditSuccess.Image = global::ServerManager.Lib.Properties.Resources.audit_success;
      this.chkAuditSuccess.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.chkAuditSuccess.Location = new System.Drawing.Point(158, 24);
      this.chkAuditSuccess.Name = "chkAuditSuccess";
      this.chkAuditSuccess.Size = new System.Drawing.Size(114, 26);
      this.chkAuditSuccess.TabIndex = 3;
      this.chkAuditSuccess.Text = "Audit &Success";
      this.chkAuditSuccess.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      // 
      // chkError
      // 
      this.chkError.Checked = true;
      this.chkError.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkError.Image = global::ServerManager.Lib.Properties.Resources.critical_alpha;
      this.chkError.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.chkError.Location = new System.Drawing.Point(40, 72);
      this.chkError.Name = "chkError";
      this.chkError.Size = new System.Drawing.Size(104, 26);
      this.chkError.TabIndex = 2;
      this.chkError.Text = "&Error";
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
      this.chkWarning.Size = new System.Drawing.Size(104, 26);
      this.chkWarning.TabIndex = 1;
      this.chkWarning.Text = "&Warning";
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
      this.chkInfo.Size = new System.Drawing.Size(104, 26);
      this.chkInfo.TabIndex = 0;
      this.chkInfo.Text = "&Information";
      this.chkInfo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      // 
      // lineControl1
      // 
      this.lineControl1.Location = new System.Drawing.Point(8, 280);
      this.lineControl1.Name = "lineControl1";
      this.lineControl1.Size = new System.Drawing.Size(448, 2);
      this.lineControl1.TabIndex = 8;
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
      this.lblFilter.Size = new System.Drawing.Size(32, 13);
      this.lblFilter.TabIndex = 1;
      this.lblFilter.Text = "&Filter:";
      // 
      // dtPicker
      // 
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
    #endregion
  }
}
