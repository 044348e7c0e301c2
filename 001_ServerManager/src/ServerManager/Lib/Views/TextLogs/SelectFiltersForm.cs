/*
 * A modal dialog where the user picks a text-log filter and, optionally, a start date. The
 * constructor limits the filter control to text-log filter types and shows or hides the date
 * panel. Pressing OK copies the chosen filter and date into public fields, saves the filter id to
 * user preferences and closes the dialog. Cancel closes the dialog through the button's
 * DialogResult.
 */
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Views.TextLogs
{
    public class SelectFiltersForm : Form
    {
        /// <summary>
        /// Set only when OK is pressed. It is null when no filter is chosen, and 0 is then saved as
        /// the preference id.
        /// </summary>
        public FilterCfg FilterCfg;
        public DateTime InitialDate;

        private IContainer components;
        private LineControl lineControl1;
        private Button btnOK;
        private Button btnCancel;
        private Label lblFilter;
        private DateTimePicker dtPicker;
        private Panel panelDT;
        private Label lblDate;
        private SelectFilterCtrl selectFilterCtrl;

        public SelectFiltersForm(Dats dats, bool showDateTimeCtrl)
        {
            InitializeComponent();          

            // only show filters relevant to this dialog
            selectFilterCtrl.FilterTypes = FilterTypesHelper.TextLogFilterTypes;
            selectFilterCtrl.Initialize(dats);

            panelDT.Visible = showDateTimeCtrl;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                FilterCfg = selectFilterCtrl.Value;
                // Rebuilding the date from its year, month and day drops the time of day, so 14:30
                // on a day becomes midnight of that day. The date is read even when the date panel
                // is hidden.
                InitialDate = new DateTime(dtPicker.Value.Year, dtPicker.Value.Month, dtPicker.Value.Day);

                UserPreferencesDat.SelectedTextLogFilterId = FilterCfg != null ? FilterCfg.Id : 0;

                UserPreferencesDat.Instance.Save();

                // Setting DialogResult closes the modal dialog. If the save throws, the message is
                // shown and the dialog stays open.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(86);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectFiltersForm));
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lblFilter = new Label();
            this.dtPicker = new DateTimePicker();
            this.panelDT = new Panel();
            this.lblDate = new Label();
            this.selectFilterCtrl = new SelectFilterCtrl();
            this.lineControl1 = new LineControl();
            this.panelDT.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(149, 176);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(80, 24);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(237, 176);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 24);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new Point(16, 16);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new Size(29, 13);
            this.lblFilter.TabIndex = 1;
            this.lblFilter.Text = "&Filter";
            // 
            // dtPicker
            // 
            this.dtPicker.Checked = false;
            this.dtPicker.Location = new Point(0, 16);
            this.dtPicker.MinDate = new DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtPicker.Name = "dtPicker";
            this.dtPicker.Size = new Size(296, 20);
            this.dtPicker.TabIndex = 1;
            // 
            // panelDT
            // 
            this.panelDT.Controls.Add(this.lblDate);
            this.panelDT.Controls.Add(this.dtPicker);
            this.panelDT.Location = new Point(16, 72);
            this.panelDT.Name = "panelDT";
            this.panelDT.Size = new Size(296, 40);
            this.panelDT.TabIndex = 3;
            this.panelDT.Visible = false;
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new Point(0, 0);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new Size(225, 13);
            this.lblDate.TabIndex = 0;
            this.lblDate.Text = "&Display entries from the listed date backwards:";
            // 
            // selectFilterCtrl
            // 
            this.selectFilterCtrl.BackColor = Color.Transparent;
            this.selectFilterCtrl.Location = new Point(16, 32);
            this.selectFilterCtrl.Name = "selectFilterCtrl";
            this.selectFilterCtrl.Size = new Size(432, 24);
            this.selectFilterCtrl.TabIndex = 2;
            this.selectFilterCtrl.TextBoxLeft = 0;
            // 
            // lineControl1
            // 
            this.lineControl1.Location = new Point(8, 168);
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.Size = new Size(448, 2);
            this.lineControl1.TabIndex = 8;
            // 
            // SelectFiltersForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(466, 207);
            this.Controls.Add(this.selectFilterCtrl);
            this.Controls.Add(this.panelDT);
            this.Controls.Add(this.lblFilter);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lineControl1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectFiltersForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Display Filters";
            this.HelpRequested += new HelpEventHandler(this.Form_HelpRequested);
            this.panelDT.ResumeLayout(false);
            this.panelDT.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
