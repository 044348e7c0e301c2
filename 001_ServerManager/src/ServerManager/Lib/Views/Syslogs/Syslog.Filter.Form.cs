/*
 * Turns a list of selected syslog entries into filter criteria, either in a new named filter or
 * appended to an existing filter picked from a combo box. The create, apply and review buttons all
 * call Save, which checks the input, adds one criteria group and one closing group per entry,
 * stores the filter through dats.FiltersDat.SetItem and sets DialogResult to OK. If a step throws,
 * the error is shown in a message box and DialogResult is left unchanged. The caller then reads
 * Filter and the Apply and Review flags. The visibility combo and the message check box decide
 * what each group holds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Filters;
using ServerManager.Lib.Logs.Syslogs.Entries;

namespace ServerManager.Lib.Views.Syslogs
{
	/*==========================================================================================================================
	|	CLASS:	FilterSelectedEntryForm
	|
	==========================================================================================================================*/ 
	public class FilterSelectedEntryForm : Form
	{
		// Field(s)
		Dats						dats;
		/// <summary>
		/// The entries to turn into criteria; Save builds one criteria group from each, in list
		/// order.
		/// </summary>
		List<SyslogEntry>			entries;
		IContainer				components = null;
		/// <summary>
		/// Set by Save to the newly created filter or to the one chosen for appending, for the
		/// caller to read once the dialog has closed.
		/// </summary>
		public FilterCfg			Filter;
		/// <summary>
		/// Apply and Review are set only after Save has put DialogResult at OK, so the caller can
		/// tell which button closed the dialog; the create button leaves both false.
		/// </summary>
		public bool				Apply = false;
		public bool				Review = false;
		/// <summary>
		/// Controls created and laid out in InitializeComponent; the two radio buttons enable or
		/// disable their panels through the CheckedChanged handlers.
		/// </summary>
		private System.Windows.Forms.RadioButton rdoNewFilter;
		private System.Windows.Forms.Panel pnlNewFilter;
		private System.Windows.Forms.Label lblName;
		private ServerManager.Lib.Forms.CBTextBox txtName;
		private System.Windows.Forms.RadioButton rdoAssign;
		private System.Windows.Forms.ComboBox cbxFilter;
		private System.Windows.Forms.Label lblFilter;
		private System.Windows.Forms.Panel pnlAssign;
		private ServerManager.Lib.Forms.FormHeaderCtrl pnlHdr;
		private ServerManager.Lib.Forms.LineControl lineControl1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ComboBox cbxVisibility;
		private System.Windows.Forms.Button btnCreate;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnReview;
		private System.Windows.Forms.Label lblVisibility;
		private System.Windows.Forms.CheckBox chkIncludeMessage;


		// Constructor(s)
		/*===========================================================================
		|	METHOD:	FilterSelectedEntryForm()
		|	
		|	PURPOSE:	Constructor for the form.
		|	
		===========================================================================*/
		public FilterSelectedEntryForm(Dats dats, List<SyslogEntry> entries, FilterCfg currentFilterCfg)
		{
			// Save the data
			this.dats = dats;
			// Stored as given; Save walks it later, so it must not be null by then.
			this.entries = entries;

			// Do the init
			InitializeComponent();

			// Setup the combo boxes
			cbxVisibility.DataSource = Enum.GetValues(typeof(CriteriaVisibility));
			// Only the items of dats.FiltersDat.SyslogFilters are offered as append targets.
			cbxFilter.Items.AddRange(dats.FiltersDat.SyslogFilters.ToArray());
			// Preselects the filter the caller passed in, so appending to it needs no further
			// choice.
			cbxFilter.SelectedItem = currentFilterCfg;
		}


		/*===========================================================================
		|	METHOD:	rdoNewFilter_CheckedChanged()
		|	
		|	PURPOSE:	Called when the user selects new filter radio button
		|	
		===========================================================================*/
		private void rdoNewFilter_CheckedChanged(object sender, EventArgs e)
		{
			// Enable/Disable related panel
			pnlNewFilter.Enabled = rdoNewFilter.Checked;
		}


		/*===========================================================================
		|	METHOD:	rdoAssign_CheckedChanged()
		|	
		|	PURPOSE:	Called when the user selects the assign filter radio button
		|	
		===========================================================================*/
		private void rdoAssign_CheckedChanged(object sender, EventArgs e)
		{
			// Enable/Disable related panel
			pnlAssign.Enabled = rdoAssign.Checked;
		}


		/*===========================================================================
		|	METHOD:	btnApply_Click()
		|	
		|	PURPOSE:	Called when the user creates the criteria and applies it
		|	
		===========================================================================*/
		private void btnApply_Click(object sender, EventArgs e)
		{
			// Save the results
			Save();

			// Are we ok
			if (DialogResult == DialogResult.OK)
				Apply = true;
		}


		/*===========================================================================
		|	METHOD:	btnReview_Click()
		|	
		|	PURPOSE:	Called when the user creates the criteria and reviews it
		|	
		===========================================================================*/
		private void btnReview_Click(object sender, EventArgs e)
		{
			// Save the results
			Save();

			// Are we ok
			if (DialogResult == DialogResult.OK)
				Review = true;
		}


		/*===========================================================================
		|	METHOD:	btnCreate_Click()
		|	
		|	PURPOSE:	Called when the user clicks the Ok button
		|	
		===========================================================================*/
		private void btnCreate_Click(object sender, EventArgs e)
		{
			// Save the results
			Save();
		}


		/*===========================================================================
		|	METHOD:	Save()
		|	
		|	PURPOSE:	Called to save the settings
		|	
		===========================================================================*/
		private void Save()
		{
			// Do the catch
			try
			{
				// See if the user is creating a new filter..
				if (rdoNewFilter.Checked == true)
				{
					// Make sure the filter name is provided...
					if (string.IsNullOrEmpty(txtName.Text) == true)
						throw new Exception(ServerManager.Lib.Properties.Resources.STR_FILTER_NAME_EMPTY_ERROR);

					// Make sure the filter name doesn't already exists...
					if (dats.FiltersDat.Contains(txtName.Text))
						throw new Exception(string.Format(ServerManager.Lib.Properties.Resources.STR_FILTER_NAME_INUSE_ERROR, txtName.Text));

					// Build the new filter see if its a syslog filter specified
					FilterCfg cfg = new FilterCfg(dats);
					// The new filter's criteria live in the Group of a ComplexFilterCfg that is
					// built from cfg and then set as cfg's BaseCfg.
					ServerManager.Lib.Logs.Syslogs.Filters.ComplexFilterCfg baseCfg = new ServerManager.Lib.Logs.Syslogs.Filters.ComplexFilterCfg(cfg);
					cfg.BaseCfg = baseCfg;
					cfg.Name = txtName.Text;

					// Create a criteria for each selected entry
					int i = 0;
					// i lets only the first entry's group skip the OR. For three entries with
					// Include chosen, the first group gets no Logical set, the next two get "OR",
					// and the root ends up with six children.
					foreach (SyslogEntry e in entries)
					{
						// Create new criteria group
						CriteriaGroup g = new CriteriaGroup(baseCfg.Group, false);
						// The entry group goes into the root before its criteria are filled, so it
						// comes before its closing group.
						baseCfg.Group.AddChild(g);
						// With Exclude chosen, Not is set instead and no OR is applied to any
						// group, whatever i is.
						AddCriteriaToCriteriaGroup(g, i > 0, e);

						// Create another criteria group and set it to end the exclude search parameters started above...
						CriteriaGroup g2 = new CriteriaGroup(g, true);
						// Built with g as its parent but added to the root group, so the root
						// holds alternating pairs of entry group and closing group.
						baseCfg.Group.AddChild(g2);

						// Inc count
						i++;
					}

					// Assign to dat
					dats.FiltersDat.SetItem(cfg, true);
					// Set only after SetItem has returned without throwing, so a failed store
					// leaves Filter as it was.
					Filter = cfg;

					// Close form
					DialogResult = DialogResult.OK;
				}

				// Assigning to a filter....
				else if (rdoAssign.Checked == true)
				{
					// Get the selected filter
					Filter = cbxFilter.SelectedItem as FilterCfg;
					// SelectedItem is null when no filter is chosen, which the as-cast passes
					// through as null.
					if (Filter == null)
						throw new Exception(ServerManager.Lib.Properties.Resources.STR_FILTER_APPEND_ERROR);

					// Make sure the filter is a syslog filter
					ServerManager.Lib.Logs.Syslogs.Filters.ComplexFilterCfg baseCfg = Filter.BaseCfg as ServerManager.Lib.Logs.Syslogs.Filters.ComplexFilterCfg;
					// When the chosen filter's BaseCfg is not a ComplexFilterCfg, nothing is
					// added, no error is shown and DialogResult stays unchanged, so the dialog
					// does not report success.
					if (baseCfg != null)
					{
						// Create a criteria for each selected entry
						foreach (SyslogEntry e in entries)
						{
							// Create new criteria group
							CriteriaGroup g = new CriteriaGroup(baseCfg.Group, false);
							// Appended groups go after whatever children the existing root group
							// already has.
							baseCfg.Group.AddChild(g);
							// true for every entry here, so even the first appended group gets OR
							// when Include is chosen.
							AddCriteriaToCriteriaGroup(g, true, e);

							// Create another criteria group and set it to end the exclude search parameters started above...
							CriteriaGroup g2 = new CriteriaGroup(g, true);
							baseCfg.Group.AddChild(g2);
						}

						// Assign to dat
						dats.FiltersDat.SetItem(Filter, true);

						// Close form
						DialogResult = DialogResult.OK;
					}
				}
			}
			catch (Exception ex)
			{
				// Show the error
				CBMessageBox.Show(ex);
			}

			// Return to caller
			return;
		}


		/*===========================================================================
		|	METHOD:	AddCriteriaToCriteriaGroup()
		|	
		|	PURPOSE:	Called to add a the processes criteria
		|	
		===========================================================================*/
		private void AddCriteriaToCriteriaGroup(CriteriaGroup cg, bool assign, SyslogEntry entry)
		{
			// Look for and set negated criteria
			if ((CriteriaVisibility)cbxVisibility.SelectedItem == CriteriaVisibility.Exclude)
				cg.Not = true;

			// Otherwise process if this is an appended criteria and set the logical to OR
			else if (assign == true)
				cg.Logical = "OR";

			// Add criteria for accept/discard
			Criteria cr = new Criteria(cg);
			// Facility is matched with "=" against a one-element byte list that holds the entry's
			// Facility cast to byte.
			cr.Operand = "=";
			cr.CriteriaType = CriteriaType.Facility;
			cr.ByteValues = new System.Collections.Generic.List<byte>();
			cr.ByteValues.Add((byte)entry.Facility);
			cg.AddChild(cr);
			cr = new Criteria(cg);
			cr.Operand = "=";
			// Priority is matched the same way, with the entry's Priority cast to byte.
			cr.CriteriaType = CriteriaType.Priority;
			cr.ByteValues = new System.Collections.Generic.List<byte>();
			cr.ByteValues.Add((byte)entry.Priority);
			// Both criteria are added to every group, so each group always names the entry's
			// facility and priority.
			cg.AddChild(cr);

			// Add the message?
			if (chkIncludeMessage.Checked == true)
			{
				// Added only when the check box is ticked. It uses "Contains" with the whole
				// message text, so any text unique to that entry, such as a counter or an address,
				// narrows the match to entries whose message also contains it.
				cr = new Criteria(cg);
				cr.Operand	= "Contains";
				cr.CriteriaType = CriteriaType.Message;
				cr.Value = entry.Message;
				cg.AddChild(cr);
			}

			// Return to caller
			return;
		}


		/*===========================================================================
		|	METHOD:	Form_HelpRequested()
		|	
		|	PURPOSE:	Called when the user selects help on the form
		|	
		===========================================================================*/
		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Display help
			CBHelpNavigator.Show(HelpTopics.FILTER_ADD);
		}


		/*===========================================================================
		|	METHOD:	Dispose()
		|	
		|	PURPOSE:	Called when the form is disposed
		|	
		===========================================================================*/
		protected override void Dispose (bool disposing)
		{
			// Suppress finalization ?
			if (disposing)
			{
				// Clean up any members being used
				if (components != null)
					components.Dispose();
			}

			// Call our base
			base.Dispose (disposing);

			// Return to caller
			return;
		}


		/*===========================================================================
		|	METHOD:	InitializeComponent()
		|	
		|	PURPOSE:	Required method for Designer support - do not modify
		|			the contents of this method with the code editor.
		|	
		===========================================================================*/
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterSelectedEntryForm));
			this.rdoNewFilter = new System.Windows.Forms.RadioButton();
			this.pnlNewFilter = new System.Windows.Forms.Panel();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new ServerManager.Lib.Forms.CBTextBox();
			this.rdoAssign = new System.Windows.Forms.RadioButton();
			this.cbxFilter = new System.Windows.Forms.ComboBox();
			this.lblFilter = new System.Windows.Forms.Label();
			this.pnlAssign = new System.Windows.Forms.Panel();
			this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cbxVisibility = new System.Windows.Forms.ComboBox();
			this.btnCreate = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnReview = new System.Windows.Forms.Button();
			this.lblVisibility = new System.Windows.Forms.Label();
			this.chkIncludeMessage = new System.Windows.Forms.CheckBox();
			this.pnlHdr = new ServerManager.Lib.Forms.FormHeaderCtrl();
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
			this.pnlNewFilter.Controls.Add(this.lblName);
			this.pnlNewFilter.Controls.Add(this.txtName);
			this.pnlNewFilter.Location = new System.Drawing.Point(40, 133);
			this.pnlNewFilter.Name = "pnlNewFilter";
			this.pnlNewFilter.Size = new System.Drawing.Size(384, 27);
			this.pnlNewFilter.TabIndex = 5;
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
			this.rdoAssign.Location = new System.Drawing.Point(16, 173);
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
			this.pnlAssign.Location = new System.Drawing.Point(40, 197);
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
			this.btnCancel.TabIndex = 11;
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
			// btnCreate
			// 
			this.btnCreate.Location = new System.Drawing.Point(8, 368);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new System.Drawing.Size(192, 24);
			this.btnCreate.TabIndex = 10;
			this.btnCreate.Text = "&Create Criteria";
			this.btnCreate.UseVisualStyleBackColor = true;
			this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(8, 304);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(192, 24);
			this.btnApply.TabIndex = 8;
			this.btnApply.Text = "Create and &Apply Criteria to View";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnReview
			// 
			this.btnReview.Location = new System.Drawing.Point(8, 336);
			this.btnReview.Name = "btnReview";
			this.btnReview.Size = new System.Drawing.Size(192, 24);
			this.btnReview.TabIndex = 9;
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
			// pnlHdr
			// 
			this.pnlHdr.BackColor = System.Drawing.SystemColors.Window;
			this.pnlHdr.Detail = "Specify to include or exclude the selected entries then select the filter to append the criteria too.  If you choose to include the message in the filter, make sure to remove entry specific content.";
			this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlHdr.Location = new System.Drawing.Point(0, 0);
			this.pnlHdr.Name = "pnlHdr";
			this.pnlHdr.Size = new System.Drawing.Size(562, 64);
			this.pnlHdr.Text = "Use this dialog to assign the selected entries to a filter";
			// 
			// FilterSelectedEntryForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(562, 399);
			this.Controls.Add(this.pnlHdr);
			this.Controls.Add(this.chkIncludeMessage);
			this.Controls.Add(this.lblVisibility);
			this.Controls.Add(this.btnReview);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnCreate);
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
	}
}
