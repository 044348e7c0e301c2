/*
 * A dialog that turns the selected event log entries into filter criteria, one criteria per entry,
 * and either builds a new filter from them or appends them to an existing filter picked from
 * cbxFilter. All three action buttons run Save, which sets DialogResult to OK only when it
 * succeeds; a modal dialog then closes, and the caller reads Filter together with the Apply and
 * Review flags to decide what to do next. When a check fails, Save shows the error and leaves
 * DialogResult untouched, so the dialog stays open.
 */
namespace ServerManager.Lib.Views.EventLogs
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing;
	using System.Windows.Forms;

	using ServerManager.Lib.Dat;
	using ServerManager.Lib.Logs;
	using ServerManager.Lib.Logs.EventLogs.Entries;
    using ServerManager.Lib.Logs.EventLogs.Filters;
	using ServerManager.Lib.Logs.Filters;
	using ServerManager.Lib.Properties;

	using ServerManager.Lib.Forms;
    using ServerManager.Lib.Filters;

	/// <summary>
	/// This dialog is used to filter based on the selected logging entries
	/// </summary>
	public class FilterSelectedEntryForm : Form
	{
        private Dats dats;
        /// <summary>
        /// Result for the caller: the new filter, or the existing filter the criteria were appended
        /// to.
        /// </summary>
        public FilterCfg Filter;
        public bool Apply;
        public bool Review;

		private List<CBEventLogEntry> entries;
	
		public FilterSelectedEntryForm(Dats dats, List<CBEventLogEntry> entries, FilterCfg currentFilterCfg)
		{
            this.dats = dats;
			this.entries = entries;

			InitializeComponent();

			// CreateSimpleFilterCriteriaCfg casts SelectedItem back to CriteriaVisibility, so this
			// list must keep holding that enum's values.
			cbxVisibility.DataSource = Enum.GetValues(typeof(CriteriaVisibility));
            // Only filters from AppendableEventLogFilters are offered for appending, and the list
            // starts on the caller's current filter.
            cbxFilter.Items.AddRange(dats.FiltersDat.AppendableEventLogFilters.ToArray());
			cbxFilter.SelectedItem = currentFilterCfg;
		}

		private void rdoNewFilter_CheckedChanged(object sender, EventArgs e)
		{
			// Each panel is enabled only while its radio button is checked, so only the inputs of
			// the chosen mode can be edited.
			pnlNewFilter.Enabled = rdoNewFilter.Checked;
		}

		private void rdoAssign_CheckedChanged(object sender, EventArgs e)
		{
			pnlAssign.Enabled = rdoAssign.Checked;
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			Save();
            // Apply is set only after a successful Save, so it stays false when validation fails.
            if (this.DialogResult == DialogResult.OK)
            {
                Apply = true;
            }
		}

		private void btnReview_Click(object sender, EventArgs e)
		{
			Save();
            if (this.DialogResult == DialogResult.OK)
            {
                Review = true;
            }
		}

        /// <summary>
        /// This button saves without setting Apply or Review, so the caller sees OK with both flags
        /// false.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            Save();
        }

		private void Save()
		{
			try
			{
				// The three branches below are chosen by the radio buttons. An exception thrown
				// anywhere inside lands in the catch at the end.
				if (rdoNewFilter.Checked == true)
				{
					/* NEW FILTER
					******************************************/
					// Filter Name
					if (txtName.Text == "")
					{
						// A name is required and must not already be used in FiltersDat.
						throw new Exception(Resources.STR_FILTER_NAME_EMPTY_ERROR);
					}
                    else if (dats.FiltersDat.Contains(txtName.Text))
					{
						throw new Exception(string.Format(Resources.STR_FILTER_NAME_INUSE_ERROR, txtName.Text));
					}

					// Create the filter
                    FilterCfg filterCfg = new FilterCfg(dats);
                    // The filter and its simple configuration reference each other, since the
                    // constructor receives filterCfg and BaseCfg is then set to the new object.
                    SimpleFilterCfg simpleFilterCfg = new SimpleFilterCfg(filterCfg);
				    filterCfg.BaseCfg = simpleFilterCfg;
					filterCfg.Name = txtName.Text;

					// Loop through each selected entry and create the appropriate criteria
					foreach (CBEventLogEntry entry in entries)
					{
						SimpleFilterCriteriaCfg filterCriteria = CreateSimpleFilterCriteriaCfg(entry);
						simpleFilterCfg.AddItem(filterCriteria);
					}

					// Only the simple branch registers the filter with SetItem. The complex branch
					// returns the converted filter in Filter.
					if (rdoSimple.Checked == true)
					{
						// Create a simple filter
                        dats.FiltersDat.SetItem(filterCfg, true);
					    Filter = filterCfg;

                    	this.DialogResult = DialogResult.OK;
					}
					else if (rdoComplex.Checked == true)
					{
						// Create a complex filter
                        Filter = FilterConverter.ConvertSimpleFilterToComplexFilter(simpleFilterCfg);

		                this.DialogResult = DialogResult.OK;
					}
				}
				else if (rdoAssign.Checked == true)
				{
					/* ASSIGN TO EXISTING FILTER
					 * ******************************************/
                    this.Filter = cbxFilter.SelectedItem as FilterCfg;
                    // The cast gives null when no filter is selected in the list.
                    if (this.Filter == null)
                    {
                        throw new Exception(Resources.STR_FILTER_APPEND_ERROR);
                    }

                    // An existing filter may hold a simple or a complex configuration. Criteria
                    // are added directly to a simple one.
                    SimpleFilterCfg selectedSimpleFilter = this.Filter.BaseCfg as SimpleFilterCfg;
                    if (selectedSimpleFilter != null)
                    {
                        // Loop through each selected entry and add the approriate criteria of the selected filter
                        foreach (CBEventLogEntry entry in entries)
                        {
                            SimpleFilterCriteriaCfg filterCriteria = CreateSimpleFilterCriteriaCfg(entry);
                            selectedSimpleFilter.AddItem(filterCriteria);
                        }

                        // Okay
                        dats.FiltersDat.SetItem(this.Filter, true);

                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        ComplexFilterCfg selectedComplexFilter = this.Filter.BaseCfg as ComplexFilterCfg;
                        if (selectedComplexFilter != null)
                        {
                            // Loop through each selected entry and add the appropriate criteria of the selected filter
                            foreach (CBEventLogEntry entry in entries)
                            {
                                SimpleFilterCriteriaCfg filterCriteria = CreateSimpleFilterCriteriaCfg(entry);
                                // In a complex filter the criteria joins the group as a condition,
                                // and Exclude visibility becomes a negated one.
                                bool negate = (filterCriteria.Visibility == CriteriaVisibility.Exclude);
                                FilterConverter.AddCriteriaToCriteriaGroup(selectedComplexFilter.Group, filterCriteria, negate);
                            }

                            // Okay
                            dats.FiltersDat.SetItem(this.Filter, true);

                            this.DialogResult = DialogResult.OK;
                        }
                    }
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

		}

	    /// <summary>
	    /// Maps one entry onto a criteria. Exactly one level flag is set, the one equal to the
	    /// entry's level. Missing fields become empty strings, an event id of 0 gives an empty
	    /// Event, and the message is copied only when chkIncludeMessage is checked. Example: a
	    /// Warning entry with EventId 1001 and Source "Srv" gives Warning true, every other level
	    /// false, Event "1001" and Source "Srv".
	    /// </summary>
	    private SimpleFilterCriteriaCfg CreateSimpleFilterCriteriaCfg(CBEventLogEntry entry)
		{
			/*FILTER CRITERIA
			* ******************************************/
			// Create an individual filter
			SimpleFilterCriteriaCfg filterCriteria = new SimpleFilterCriteriaCfg();

			// Visibility
			filterCriteria.Visibility = (CriteriaVisibility)this.cbxVisibility.SelectedItem;

			// Level
			filterCriteria.Information = (entry.Level == EventLogEntryType.Information);
			filterCriteria.Warning = (entry.Level == EventLogEntryType.Warning);
			filterCriteria.Error = (entry.Level == EventLogEntryType.Error);
			filterCriteria.SuccessAudit = (entry.Level == EventLogEntryType.SuccessAudit);
			filterCriteria.FailureAudit = (entry.Level == EventLogEntryType.FailureAudit);

			// Category
			filterCriteria.Category = (String.IsNullOrEmpty(entry.Category) ? string.Empty : entry.Category);
				
			// Event
			filterCriteria.Event = (entry.EventId == 0 ? string.Empty : entry.EventId.ToString());

			// Message
			filterCriteria.Message = (this.chkIncludeMessage.Checked == true && string.IsNullOrEmpty(entry.Message) == false ? entry.Message : string.Empty);

			// Source
			filterCriteria.Source = (String.IsNullOrEmpty(entry.Source) ? string.Empty : entry.Source);

			return filterCriteria;
		}

		#region Event Handlers

		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(HelpTopics.FILTER_ADD);
		}

		#endregion

		#region Generated Code
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterSelectedEntryForm));
			this.rdoNewFilter = new System.Windows.Forms.RadioButton();
			this.pnlNewFilter = new System.Windows.Forms.Panel();
			this.rdoComplex = new System.Windows.Forms.RadioButton();
			this.rdoSimple = new System.Windows.Forms.RadioButton();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new ServerManager.Lib.Forms.CBTextBox();
			this.rdoAssign = new System.Windows.Forms.RadioButton();
			this.cbxFilter = new System.Windows.Forms.ComboBox();
			this.lblFilter = new System.Windows.Forms.Label();
			this.pnlAssign = new System.Windows.Forms.Panel();
			this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cbxVisibility = new System.Windows.Forms.ComboBox();
			this.pnlHdr = new ServerManager.Lib.Forms.FormHeaderCtrl();
			this.btnCreate = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnReview = new System.Windows.Forms.Button();
			this.lblVisibility = new System.Windows.Forms.Label();
			this.chkIncludeMessage = new System.Windows.Forms.CheckBox();
			this.pnlNewFilter.SuspendLayout();
			this.pnlAssign.SuspendLayout();
			this.SuspendLayout();
			// 
			// rdoNewFilter
			// 
			this.rdoNewFilter.AutoSize = true;
			this.rdoNewFilter.Checked = true;
			this.rdoNewFilter.Location = new System.Drawing.Point(16, 109);
			this.rdoNewFilter.Name = "rdoNewFilter";
			this.rdoNewFilter.Size = new System.Drawing.Size(101, 17);
			this.rdoNewFilter.TabIndex = 4;
			this.rdoNewFilter.TabStop = true;
			this.rdoNewFilter.Text = "&Create new filter";
			this.rdoNewFilter.UseVisualStyleBackColor = true;
			this.rdoNewFilter.CheckedChanged += new System.EventHandler(this.rdoNewFilter_CheckedChanged);
			// 
			// pnlNewFilter
			// 
			this.pnlNewFilter.Controls.Add(this.rdoComplex);
			this.pnlNewFilter.Controls.Add(this.rdoSimple);
			this.pnlNewFilter.Controls.Add(this.lblName);
			this.pnlNewFilter.Controls.Add(this.txtName);
			this.pnlNewFilter.Location = new System.Drawing.Point(40, 133);
			this.pnlNewFilter.Name = "pnlNewFilter";
			this.pnlNewFilter.Size = new System.Drawing.Size(384, 80);
			this.pnlNewFilter.TabIndex = 5;
			// 
			// rdoComplex
			// 
			this.rdoComplex.AutoSize = true;
			this.rdoComplex.Location = new System.Drawing.Point(48, 56);
			this.rdoComplex.Name = "rdoComplex";
			this.rdoComplex.Size = new System.Drawing.Size(90, 17);
			this.rdoComplex.TabIndex = 14;
			this.rdoComplex.Text = "&Complex Filter";
			this.rdoComplex.UseVisualStyleBackColor = true;
			// 
			// rdoSimple
			// 
			this.rdoSimple.AutoSize = true;
			this.rdoSimple.Checked = true;
			this.rdoSimple.Location = new System.Drawing.Point(48, 32);
			this.rdoSimple.Name = "rdoSimple";
			this.rdoSimple.Size = new System.Drawing.Size(81, 17);
			this.rdoSimple.TabIndex = 13;
			this.rdoSimple.TabStop = true;
			this.rdoSimple.Text = "&Simple Filter";
			this.rdoSimple.UseVisualStyleBackColor = true;
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblName.Location = new System.Drawing.Point(0, 3);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(38, 13);
			this.lblName.TabIndex = 11;
			this.lblName.Text = "&Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(48, 0);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(300, 20);
			this.txtName.TabIndex = 12;
			// 
			// rdoAssign
			// 
			this.rdoAssign.AutoSize = true;
			this.rdoAssign.Location = new System.Drawing.Point(16, 221);
			this.rdoAssign.Name = "rdoAssign";
			this.rdoAssign.Size = new System.Drawing.Size(149, 17);
			this.rdoAssign.TabIndex = 6;
			this.rdoAssign.Text = "&Append to an existing filter";
			this.rdoAssign.UseVisualStyleBackColor = true;
			this.rdoAssign.CheckedChanged += new System.EventHandler(this.rdoAssign_CheckedChanged);
			// 
			// cbxFilter
			// 
			this.cbxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxFilter.FormattingEnabled = true;
			this.cbxFilter.Location = new System.Drawing.Point(48, 0);
			this.cbxFilter.Name = "cbxFilter";
			this.cbxFilter.Size = new System.Drawing.Size(300, 21);
			this.cbxFilter.Sorted = true;
			this.cbxFilter.TabIndex = 5;
			// 
			// lblFilter
			// 
			this.lblFilter.AutoSize = true;
			this.lblFilter.Location = new System.Drawing.Point(0, 3);
			this.lblFilter.Name = "lblFilter";
			this.lblFilter.Size = new System.Drawing.Size(32, 13);
			this.lblFilter.TabIndex = 4;
			this.lblFilter.Text = "&Filter:";
			// 
			// pnlAssign
			// 
			this.pnlAssign.Controls.Add(this.cbxFilter);
			this.pnlAssign.Controls.Add(this.lblFilter);
			this.pnlAssign.Enabled = false;
			this.pnlAssign.Location = new System.Drawing.Point(40, 245);
			this.pnlAssign.Name = "pnlAssign";
			this.pnlAssign.Size = new System.Drawing.Size(384, 32);
			this.pnlAssign.TabIndex = 7;
			// 
			// lineControl1
			// 
			this.lineControl1.Location = new System.Drawing.Point(8, 296);
			this.lineControl1.Name = "lineControl1";
			this.lineControl1.Size = new System.Drawing.Size(544, 2);
			this.lineControl1.TabIndex = 11;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(472, 368);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 13;
			this.btnCancel.Text = "Cancel";
			// 
			// cbxVisibility
			// 
			this.cbxVisibility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxVisibility.Location = new System.Drawing.Point(72, 77);
			this.cbxVisibility.Name = "cbxVisibility";
			this.cbxVisibility.Size = new System.Drawing.Size(96, 21);
			this.cbxVisibility.TabIndex = 2;
			// 
			// pnlHdr
			// 
			this.pnlHdr.BackColor = System.Drawing.SystemColors.Window;
			this.pnlHdr.Detail = "Specify to include or exclude the selected entries then select the filter to appe" +
				"nd the criteria too.  If you choose to include the message in the filter, make s" +
				"ure to remove entry specific content.";
			this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlHdr.Location = new System.Drawing.Point(0, 0);
			this.pnlHdr.Name = "pnlHdr";
			this.pnlHdr.Size = new System.Drawing.Size(562, 64);
			this.pnlHdr.TabIndex = 13;
			this.pnlHdr.Text = "Use this dialog to assign the selected entries to a filter";
			// 
			// btnCreate
			// 
			this.btnCreate.Location = new System.Drawing.Point(8, 368);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new System.Drawing.Size(192, 24);
			this.btnCreate.TabIndex = 12;
			this.btnCreate.Text = "&Create Criteria";
			this.btnCreate.UseVisualStyleBackColor = true;
			this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(8, 304);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(192, 24);
			this.btnApply.TabIndex = 10;
			this.btnApply.Text = "Create and &Apply Criteria to View";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnReview
			// 
			this.btnReview.Location = new System.Drawing.Point(8, 336);
			this.btnReview.Name = "btnReview";
			this.btnReview.Size = new System.Drawing.Size(192, 24);
			this.btnReview.TabIndex = 11;
			this.btnReview.Text = "Create and &Review Criteria...";
			this.btnReview.UseVisualStyleBackColor = true;
			this.btnReview.Click += new System.EventHandler(this.btnReview_Click);
			// 
			// lblVisibility
			// 
			this.lblVisibility.AutoSize = true;
			this.lblVisibility.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblVisibility.Location = new System.Drawing.Point(16, 80);
			this.lblVisibility.Name = "lblVisibility";
			this.lblVisibility.Size = new System.Drawing.Size(46, 13);
			this.lblVisibility.TabIndex = 1;
			this.lblVisibility.Text = "&Visibility:";
			// 
			// chkIncludeMessage
			// 
			this.chkIncludeMessage.AutoSize = true;
			this.chkIncludeMessage.Location = new System.Drawing.Point(184, 80);
			this.chkIncludeMessage.Name = "chkIncludeMessage";
			this.chkIncludeMessage.Size = new System.Drawing.Size(175, 17);
			this.chkIncludeMessage.TabIndex = 3;
			this.chkIncludeMessage.Text = "Include the &message in the filter";
			this.chkIncludeMessage.UseVisualStyleBackColor = true;
			// 
			// FilterSelectedEntryForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(562, 399);
			this.Controls.Add(this.chkIncludeMessage);
			this.Controls.Add(this.lblVisibility);
			this.Controls.Add(this.btnReview);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnCreate);
			this.Controls.Add(this.pnlHdr);
			this.Controls.Add(this.cbxVisibility);
			this.Controls.Add(this.lineControl1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.pnlAssign);
			this.Controls.Add(this.rdoAssign);
			this.Controls.Add(this.pnlNewFilter);
			this.Controls.Add(this.rdoNewFilter);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FilterSelectedEntryForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Filter Selected Entries";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.pnlNewFilter.ResumeLayout(false);
			this.pnlNewFilter.PerformLayout();
			this.pnlAssign.ResumeLayout(false);
			this.pnlAssign.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RadioButton rdoNewFilter;
		private System.Windows.Forms.Panel pnlNewFilter;
		private System.Windows.Forms.RadioButton rdoComplex;
		private System.Windows.Forms.RadioButton rdoSimple;
		private System.Windows.Forms.Label lblName;
		private CBTextBox txtName;
		private System.Windows.Forms.RadioButton rdoAssign;
		private System.Windows.Forms.ComboBox cbxFilter;
		private System.Windows.Forms.Label lblFilter;
		private System.Windows.Forms.Panel pnlAssign;
		private LineControl lineControl1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ComboBox cbxVisibility;
		private FormHeaderCtrl pnlHdr;
		private System.Windows.Forms.Button btnCreate;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnReview;
		private System.Windows.Forms.Label lblVisibility;
		private System.Windows.Forms.CheckBox chkIncludeMessage;
		#endregion
	}
}
