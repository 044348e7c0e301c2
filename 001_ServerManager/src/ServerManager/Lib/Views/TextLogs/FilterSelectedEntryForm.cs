/*
 * Dialog that turns the selected text log entries into message Contains criteria, placed either in
 * a new named filter or appended to an existing filter chosen from a list. Each of the three
 * action buttons calls Save. Save builds the criteria groups, stores the filter through
 * dats.FiltersDat.SetItem, and sets DialogResult to OK on success. Errors are caught and shown in
 * a message box, and DialogResult stays unset. Apply and Review are raised only after a successful
 * save, so the caller reads Filter and these flags after the dialog closes.
 */
using System;
using ServerManager.Lib.Properties;
using System.Collections.Generic;
using ServerManager.Lib.Forms;
using System.Drawing.Design;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Filters;
using ServerManager.Lib.Logs.Filters;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Filters.Complex;

namespace ServerManager.Lib.Views.TextLogs
{
	public partial class FilterSelectedEntryForm : System.Windows.Forms.Form
	{
        private Dat.Dats dats;

        /// <summary>
        /// Set by Save. In the append path it is assigned before the complex-filter check, so it
        /// can hold the chosen filter even when nothing was saved.
        /// </summary>
        public FilterCfg Filter;
        public bool Apply;
        public bool Review;

		#region Constructor
        private List<TextLogEntry> entries;
        public FilterSelectedEntryForm(Dat.Dats dats, List<TextLogEntry> entries, FilterCfg currentFilterCfg)
		{
            this.dats = dats;
            this.entries = entries;

			InitializeComponent();

            // AddCriteriaToCriteriaGroup reads this selection back by casting SelectedItem to
            // CriteriaVisibility.
            cbxVisibility.DataSource = Enum.GetValues(typeof(CriteriaVisibility));
            cbxFilter.Items.AddRange(dats.FiltersDat.TextLogFilters.ToArray());
            cbxFilter.SelectedItem = currentFilterCfg;
		}
		#endregion

        private void rdoNewFilter_CheckedChanged(object sender, EventArgs e)
        {
            pnlNewFilter.Enabled = rdoNewFilter.Checked;
        }

        private void rdoAssign_CheckedChanged(object sender, EventArgs e)
        {
            pnlAssign.Enabled = rdoAssign.Checked;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            Save();

            // Save sets DialogResult only on success, so this check keeps Apply false when
            // validation fails.
            if (DialogResult == System.Windows.Forms.DialogResult.OK)
                Apply = true;
        }

        private void btnReview_Click(object sender, EventArgs e)
        {
            Save();

            if (DialogResult == System.Windows.Forms.DialogResult.OK)
                Review = true;
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void Save()
        {
            try
            {
                if (rdoNewFilter.Checked == true)
                {
                    // An empty name, or one already in FiltersDat, throws here and is reported by
                    // the catch below.
                    if (String.IsNullOrEmpty(txtName.Text))
                        throw new Exception(Resources.STR_FILTER_NAME_EMPTY_ERROR);

                    else if (dats.FiltersDat.Contains(txtName.Text))
                        throw new Exception(String.Format(Resources.STR_FILTER_NAME_INUSE_ERROR, txtName.Text));

                    FilterCfg filterCfg = new FilterCfg(dats);
                    ComplexFilterCfg complexFilterCfg = new ComplexFilterCfg(filterCfg);
                    filterCfg.BaseCfg = complexFilterCfg;
                    filterCfg.Name = txtName.Text;

                    // ordinal is 0 only for the first entry, so that entry's group is not marked
                    // OR. Later entries are ORed, unless visibility is Exclude.
                    int ordinal = 0;
                    foreach (TextLogEntry entry in entries)
                    {
                        // Each entry adds two groups to the top-level group: cg1 holding its
                        // criterion, then cg2, which is constructed with cg1 as its parent.
                        CriteriaGroup cg1 = new CriteriaGroup(complexFilterCfg.Group, false);
                        complexFilterCfg.Group.AddChild(cg1);

                        AddCriteriaToCriteriaGroup(cg1, ordinal > 0, entry);

                        CriteriaGroup cg2 = new CriteriaGroup(cg1, true);
                        complexFilterCfg.Group.AddChild(cg2);

                        ordinal++;
                    }

                    dats.FiltersDat.SetItem(filterCfg, true);
                    Filter = filterCfg;

                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else if (rdoAssign.Checked == true)
                {
                    Filter = cbxFilter.SelectedItem as FilterCfg;

                    if (Filter == null)
                        throw new Exception(Resources.STR_FILTER_APPEND_ERROR);

                    // Only filters whose BaseCfg is a ComplexFilterCfg receive criteria. For any
                    // other filter nothing is stored and DialogResult is left unchanged.
                    ComplexFilterCfg complexFilterCfg = Filter.BaseCfg as ComplexFilterCfg;

                    if (complexFilterCfg != null)
                    {
                        foreach (TextLogEntry entry in entries)
                        {
                            CriteriaGroup cg1 = new CriteriaGroup(complexFilterCfg.Group, false);
                            complexFilterCfg.Group.AddChild(cg1);

                            // Appended groups always pass true, because the existing filter
                            // already has criteria for them to be ORed with.
                            AddCriteriaToCriteriaGroup(cg1, true, entry);

                            CriteriaGroup cg2 = new CriteriaGroup(cg1, true);
                            complexFilterCfg.Group.AddChild(cg2);
                        }

                        dats.FiltersDat.SetItem(Filter, true);

                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                }
            }
            catch (Exception e)
            {
                CBMessageBox.Show(e);
            }
        }

        /// <summary>
        /// Exclude takes precedence: it sets Not and leaves Logical untouched, so assign matters
        /// only for other visibility values. The group then receives one Contains criterion on the
        /// entry's full message text.
        /// </summary>
        private void AddCriteriaToCriteriaGroup(CriteriaGroup cg, bool assign, TextLogEntry entry)
        {
            if ((CriteriaVisibility)cbxVisibility.SelectedItem == CriteriaVisibility.Exclude)
            {
                cg.Not = true;
            }
            else if (assign == true)
                cg.Logical = "OR";

            Criteria c = new Criteria(cg);
            c.Operand = "Contains";
            c.CriteriaType = CriteriaType.Message;
            c.Value = entry.Message;
            cg.AddChild(c);
        }

        private void Form_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            // Opens help topic 67 through CBHelpNavigator.
            CBHelpNavigator.Show(67);
        }
	}
}
