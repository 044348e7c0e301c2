/*
 * Edits the failed-logon settings of one or more report configurations at once. Two checkboxes
 * choose between counting attempts and listing each attempt, and a checkbox list picks which
 * failed-logon categories are set as bits in each configuration's Types mask. Setting Value or
 * Values collects every FailedLogonsReportCfg among the base configurations into typeCfgs and
 * fills the controls from them, showing Indeterminate where the configurations disagree. User
 * edits are written to all of those configurations together and reported through OnValueChanged.
 * The initialized flag is false while the controls are filled, so the change handlers ignore those
 * programmatic updates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.Utility.Collections;

using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports.LogMonitors.FailedLogons
{
    public partial class FailedLogonsReportCfgCtrl : BaseReportTypeCfgCtrl
    {
        /// <summary>
        /// Only the column named check gets a CheckCellSection; lst_MouseClickedCell relies on that
        /// type to tell checkbox clicks from clicks on other cells.
        /// </summary>
        private class ReportListSectionFactory : BinaryComponents.SuperList.Sections.SectionFactory
        {
            public override BinaryComponents.SuperList.Sections.CellSection CreateCellSection(BinaryComponents.SuperList.Sections.ISectionHost host, BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, Object item)
            {
                Column c = hcs.Column;

                if (c.Name == "check")
                    return new CheckCellSection(host, hcs, item);
                else
                    return new BinaryComponents.SuperList.Sections.CellSection(host, hcs, item);
            }
        }

        /// <summary>
        /// One row of the category list: the category's bit value, its short and long descriptions,
        /// and the checkbox state drawn in the check column.
        /// </summary>
        private class MyListItem : ICheckBoxItem, ITextBoxItem
        {
            public String Name;
            public uint ReportType;
            public String Description;
            private CheckState checkState;

            public MyListItem(uint type, CheckState checkState)
            {
                // Both texts come from the category's bit value, so Name and Description always
                // describe ReportType.
                this.Name = FailedLogonReportTypesDescription.GetDescription(type);
                this.ReportType = type;
                this.Description = FailedLogonReportTypesDescription.GetLongDescription(type);
                this.checkState = checkState;
            }

            #region ICheckBoxItem Members

            public CheckState CheckState
            {
                get
                {
                    return this.checkState;
                }
                set
                {
                    this.checkState = value;
                }
            }

            #endregion

            #region ITextBoxItem Members

            public String Text
            {
                get
                {
                    return this.Name;
                }
            }
            #endregion

            public override String ToString()
            {
                return this.Name;
            }
        }

        /// <summary>
        /// Every FailedLogonsReportCfg taken from the base configurations; each edit in this
        /// control is applied to all of them.
        /// </summary>
        private List<FailedLogonsReportCfg> typeCfgs = new List<FailedLogonsReportCfg>();

        /// <summary>
        /// Constructor
        /// </summary>
        public FailedLogonsReportCfgCtrl()
        {
            this.InitializeComponent();

            // Use the special report list SectionFactory to generate the CellSections for the ListControl.
            this.lst.SectionFactory = new ReportListSectionFactory();

            // The check column has a fixed width of 20 and reads each item's CheckState, which the
            // custom section factory draws as a checkbox.
            this.checkColumn = new Column("check", String.Empty, 20, delegate(object item)
            {
                return ((MyListItem)item).CheckState;
            });
            this.checkColumn.IsFixedWidth = true;

            this.typeColumn = new Column("name", "Audit Failure Events", 175, delegate(object item)
            {
                return ((MyListItem)item).Name;
            });

            this.descColumn = new Column("desc", "Description", 200, delegate(object item)
            {
                return ((MyListItem)item).Description;
            });
            // The description column wraps and is top-aligned, so long descriptions grow the row
            // downward.
            this.descColumn.VerticalAlignment = BinaryComponents.SuperList.VerticalAlignment.Top;
            this.descColumn.WrapText = true;

            // The description column fills the rest of the client width. For example, a 600-pixel
            // client area with a 17-pixel scroll bar gives 600 - 20 - 175 - 17 = 388.
            this.descColumn.Width = this.lst.ClientSize.Width - this.checkColumn.Width - this.typeColumn.Width - 
                SystemInformation.VerticalScrollBarWidth;

            this.lst.Columns.AddRange(new Column[] { this.checkColumn, this.typeColumn, this.descColumn });
        }

        /// <summary>
        /// Sets or gets the list of settings the control should display.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        override public List<ReportCfg> Values
        {
            set
            {
                // The base setter fills this.cfgs, which the query below reads, so it must run
                // first.
                base.Values = value;

                // Configurations of other types are dropped; with none left, typeCfgs is empty and
                // every category shows Unchecked.
                var report = from i in this.cfgs where i.BaseCfg is FailedLogonsReportCfg select i.BaseCfg as FailedLogonsReportCfg;
                this.typeCfgs = report.ToList();

                // Clearing initialized stops the CheckStateChanged handlers from writing back to
                // the configurations while PopulateControls sets the checkboxes.
                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }

        /// <summary>
        /// Sets or gets a single setting that the control should display.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        override public ReportCfg Value
        {
            set
            {
                base.Value = value;

                // Same collection step as the Values setter, run after the base class has stored
                // the single configuration.
                var report = from i in this.cfgs where i.BaseCfg is FailedLogonsReportCfg select i.BaseCfg as FailedLogonsReportCfg;
                this.typeCfgs = report.ToList();

                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }

        #region Event Handlers
        private void rdoSummarize_CheckStateChanged(object sender, EventArgs e)
        {
            // Ignores changes made while the controls are being filled.
            if (!this.initialized) return;

            try
            {
                foreach (FailedLogonsReportCfg typeCfg in this.typeCfgs)
                {
                    // Indeterminate has no case, so a third state changes nothing. With an empty
                    // typeCfgs the loop never runs, so the other checkbox is left as it is.
                    switch (this.rdoSummarize.CheckState)
                    {
                        case CheckState.Checked:
                            typeCfg.ShowCount = true;
                            // Setting the other checkbox fires its handler, which writes the same
                            // ShowCount value and sets this box to the state it already has, so
                            // the pair settles after one round.
                            this.rdoShowAll.CheckState = CheckState.Unchecked;
                            break;
                        case CheckState.Unchecked:
                            typeCfg.ShowCount = false;
                            this.rdoShowAll.CheckState = CheckState.Checked;
                            break;
                    }
                }

                // Raised once after all configurations are updated.
                this.OnValueChanged(sender, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void rdoShowAll_CheckStateChanged(object sender, EventArgs e)
        {
            // Same guard as rdoSummarize_CheckStateChanged.
            if (!this.initialized) return;

            try
            {
                foreach (FailedLogonsReportCfg typeCfg in this.typeCfgs)
                {
                    // Mirror of the summarize handler: checking this box clears ShowCount and
                    // unchecks the other box, and unchecking it does the reverse.
                    switch (this.rdoShowAll.CheckState)
                    {
                        case CheckState.Checked:
                            typeCfg.ShowCount = false;
                            this.rdoSummarize.CheckState = CheckState.Unchecked;
                            break;
                        case CheckState.Unchecked:
                            typeCfg.ShowCount = true;
                            this.rdoSummarize.CheckState = CheckState.Checked;
                            break;
                    }
                }

                this.OnValueChanged(this, e); ;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void lst_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // Recomputes the description column width with the same formula as the
                // constructor, so the column keeps filling the list as it resizes.
                this.descColumn.Width = this.lst.ClientSize.Width - this.checkColumn.Width - this.typeColumn.Width -
                    SystemInformation.VerticalScrollBarWidth;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        // Handle mouse clicking on Checkbox for event types.
        private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs eventArgs)
        {
            try
            {
                // The cast is null for cells outside the check column, so those clicks do nothing.
                CheckCellSection cell = eventArgs.Cell as CheckCellSection;
                if (cell != null)
                {
                    MyListItem item = (MyListItem)cell.Item;

                    // A Checked item means every configuration has the bit, so XOR clears it in
                    // each. An Unchecked or Indeterminate item takes the else branch, which sets
                    // the bit everywhere; a click on Indeterminate therefore gives Checked.
                    if (item.CheckState == CheckState.Checked)
                    {
                        foreach (FailedLogonsReportCfg typeCfg in this.typeCfgs)
                        {
                            typeCfg.Types ^= item.ReportType;
                        }

                        item.CheckState = CheckState.Unchecked;
                    }
                    else
                    {
                        foreach (FailedLogonsReportCfg typeCfg in this.typeCfgs)
                        {
                            typeCfg.Types |= item.ReportType;
                        }

                        item.CheckState = CheckState.Checked;
                    }

                    // Forces the list to redraw so the new checkbox state shows.
                    this.lst.Invalidate();

                    this.OnValueChanged(this, eventArgs);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        #endregion

        #region Private
        // Check if all of the FailLogonsCfgs contain the bit mask. If so,
        // contain it but not all of them, then indeterminate, if now contain
        // at all, then unchecked.
        private CheckState GetCheckState(uint type)
        {
            // These two flags record whether any configuration has the bit and whether any lacks
            // it.
            bool containsNo = false;
            bool containsYes = false;
            CheckState state = CheckState.Unchecked;
            foreach (FailedLogonsReportCfg typeCfg in this.typeCfgs)
            {
                // contains
                if (type == (typeCfg.Types & type))
                {
                    containsYes = true;
                    // type == (Types & type) holds only when every bit of type is set in the mask.
                    state = CheckState.Checked;
                }
                // does not contain
                else
                {
                    containsNo = true;
                    state = CheckState.Unchecked;
                }

                // Contains and does not contain at the same time.
                if (containsYes && containsNo)
                {
                    // For example, masks 0110 and 0010 tested against 0100 give Checked and then
                    // Unchecked, so the result is Indeterminate and the loop stops early.
                    state = CheckState.Indeterminate;
                    break;
                }
            }

            // An empty typeCfgs leaves the starting Unchecked.
            return state;
        }

        // Take the values from the in memory structure and populate the display controls.
        private void PopulateControls()
        {
            // Both checkboxes are set from the configurations' ShowCount values, the second from
            // their negations, so they show opposite states.
            CBControl.SetCheckBox(this.typeCfgs.Select(i => i.ShowCount).ToList(), this.rdoSummarize);

            CBControl.SetCheckBox(this.typeCfgs.Select(i => !i.ShowCount).ToList(), this.rdoShowAll);

            // Seven fixed categories, each given the check state that GetCheckState derives across
            // all configurations.
            MyListItem[] items = new MyListItem[]
            {
                new MyListItem((uint)FailedLogonReportTypes.Security, GetCheckState((uint)FailedLogonReportTypes.Security)),
                new MyListItem((uint)FailedLogonReportTypes.Attempt_NonExistentAccount, GetCheckState((uint)FailedLogonReportTypes.Attempt_NonExistentAccount)),
                new MyListItem((uint)FailedLogonReportTypes.Attempt_WrongPassword, GetCheckState((uint)FailedLogonReportTypes.Attempt_WrongPassword)),
                new MyListItem((uint)FailedLogonReportTypes.Attempt_AccountExpired, GetCheckState((uint)FailedLogonReportTypes.Attempt_AccountExpired)),
                new MyListItem((uint)FailedLogonReportTypes.Terminal_NonExistentAccount, GetCheckState((uint)FailedLogonReportTypes.Terminal_NonExistentAccount)),
                new MyListItem((uint)FailedLogonReportTypes.Terminal_CorrectLogon, GetCheckState((uint)FailedLogonReportTypes.Terminal_CorrectLogon)),
                new MyListItem((uint)FailedLogonReportTypes.Terminal_WrongPassword, GetCheckState((uint)FailedLogonReportTypes.Terminal_WrongPassword))
            };

            // The list is filled from these newly built items on every call to Value or Values.
            this.lst.AddItems(items, true);
        }
        #endregion
    }
}
