/*
 * Lets the user edit one or more successful-logon report configurations together. Setting Values
 * or Value gathers the SuccessLogonsReportCfg entries into typeCfgs and fills two check boxes and
 * an eleven-row list from them, with initialized cleared so the change handlers stay quiet
 * meanwhile. The check boxes are kept as opposites and write ShowCount on every gathered config.
 * Clicking a row's check cell sets or clears that report type's bits in every config's Types, and
 * each edit raises OnValueChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Forms;
using SM.LogManager.Lib.Reports;

namespace ServerManager.Lib.Reports.LogMonitors.SuccessLogons
{
    public class SuccessLogonsReportCfgCtrl : BaseReportTypeCfgCtrl
    {
        /// <summary>
        /// Starts empty, so before any value is set the handlers change nothing and GetCheckState
        /// returns Unchecked.
        /// </summary>
        private List<SuccessLogonsReportCfg> typeCfgs = new List<SuccessLogonsReportCfg>();

        private Column checkColumn;
        private Column typeColumn;
        private Column descColumn;

        public SuccessLogonsReportCfgCtrl()
        {
            InitializeComponent();

            // Lets the list draw a check box in the column named "check" instead of a plain text
            // cell.
            lst.SectionFactory = new ReportListSectionFactory();

            // The name "check" must match the test in ReportListSectionFactory, and the getter
            // returns the row's CheckState as the cell value.
            checkColumn = new Column("check", string.Empty, 20, (item) => { return ((MyListItem)item).CheckState; });
            checkColumn.IsFixedWidth = true;

            typeColumn = new Column("name", "Audit Success Events", 175, (item) => { return ((MyListItem)item).Name; });

            descColumn = new Column("desc", "Description", 200, (item) => { return ((MyListItem)item).Description; });
            descColumn.VerticalAlignment = VerticalAlignment.Top;
            descColumn.WrapText = true;
            // Gives the description column the width left after the check column, the type column
            // and a vertical scroll bar. For example, a 600-pixel client area and a 17-pixel
            // scroll bar give 600 - 20 - 175 - 17 = 388. lst_SizeChanged repeats this on resize.
            descColumn.Width = lst.ClientSize.Width - checkColumn.Width - typeColumn.Width - SystemInformation.VerticalScrollBarWidth;
            
            
            lst.Columns.AddRange(new[] { checkColumn, typeColumn, descColumn });
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values
        {
            set
            {
                base.Values = value;

                // Keeps only entries whose BaseCfg is a SuccessLogonsReportCfg, so edits here
                // reach each such config and other config kinds are ignored.
                typeCfgs = cfgs.Where((i) => i.BaseCfg is SuccessLogonsReportCfg).Select((i) => i.BaseCfg as SuccessLogonsReportCfg).ToList();

                // Clearing initialized makes the CheckStateChanged handlers return early, so
                // loading values neither writes back to the configs nor raises OnValueChanged.
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ReportCfg Value
        {
            set
            {
                // Same steps as the Values setter for a single config: the base setter runs first,
                // then typeCfgs is rebuilt and the controls are refilled with the handlers muted.
                base.Value = value;
                typeCfgs = cfgs.Where((i) => i.BaseCfg is SuccessLogonsReportCfg).Select((i) => i.BaseCfg as SuccessLogonsReportCfg).ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        /// <summary>
        /// Copies this box onto ShowCount of every gathered config and forces rdoShowAll to the
        /// opposite state, so the two boxes act as a radio pair.
        /// </summary>
        private void rdoSummarize_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                foreach (var typeCfg in typeCfgs)
                {
                    switch (rdoSummarize.CheckState)
                    {
                        case CheckState.Indeterminate:
                            break;

                        case CheckState.Checked:
                            typeCfg.ShowCount = true;
                            // Changing rdoShowAll fires its handler, which writes the same
                            // ShowCount value and sets this box to the state it already has, so
                            // the exchange stops there. If typeCfgs is empty, the loop never runs
                            // and the other box is left alone.
                            rdoShowAll.CheckState = CheckState.Unchecked;
                            break;

                        case CheckState.Unchecked:
                            typeCfg.ShowCount = false;
                            rdoShowAll.CheckState = CheckState.Checked;
                            break;
                    }
                }

                OnValueChanged(sender, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        
        /// <summary>
        /// Mirrors rdoSummarize_CheckStateChanged: Checked here means show each logon, so ShowCount
        /// becomes false and rdoSummarize is unchecked.
        /// </summary>
        void rdoShowAll_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                foreach (var typeCfg in typeCfgs)
                {
                    switch (rdoShowAll.CheckState)
                    {
                        case CheckState.Indeterminate:
                            break;

                        case CheckState.Checked:
                            typeCfg.ShowCount = false;
                            rdoSummarize.CheckState = CheckState.Unchecked;
                            break;

                        case CheckState.Unchecked:
                            typeCfg.ShowCount = true;
                            rdoSummarize.CheckState = CheckState.Checked;
                            break;
                    }
                }

                OnValueChanged(this, e);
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
                descColumn.Width = lst.ClientSize.Width - checkColumn.Width - typeColumn.Width - SystemInformation.VerticalScrollBarWidth;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void lst_MouseClickedCell(object sender, BinaryComponents.SuperList.ListControl.CellEventArgs eventArgs)
        {
            try
            {
                // Only the "check" column produces a CheckCellSection, so clicks on the name or
                // description cells give null and are ignored.
                CheckCellSection section = eventArgs.Cell as CheckCellSection;

                if (section != null)
                {
                    MyListItem item = (MyListItem)section.Item;

                    // A Checked row means every config already has all of the type's bits, so XOR
                    // clears them; for example, Types 5 with ReportType 4 becomes 1. Unchecked or
                    // Indeterminate ORs the bits into every config, making the row Checked.
                    switch (item.CheckState)
                    {
                        case CheckState.Checked:
                            foreach (var typeCfg in typeCfgs)
                            {
                                typeCfg.Types = typeCfg.Types ^ item.ReportType;
                            }
                            item.CheckState = CheckState.Unchecked;
                            break;

                        case CheckState.Indeterminate:
                        case CheckState.Unchecked:
                            foreach (var typeCfg in typeCfgs)
                            {
                                typeCfg.Types |= item.ReportType;
                            }
                            item.CheckState = CheckState.Checked;
                            break;
                    }

                    lst.Invalidate();
                    OnValueChanged(this, eventArgs);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Folds one report type over all gathered configs. The result is Checked if every config
        /// has all of the type's bits, Unchecked if none has them, and Indeterminate once both
        /// cases are seen; an empty typeCfgs gives Unchecked.
        /// </summary>
        private CheckState GetCheckState(uint type)
        {
            bool otherValue = false;
            bool thisValue = false;
            CheckState ret = CheckState.Unchecked;

            foreach (var cfg in typeCfgs)
            {
                // A type counts as present only when all its bits are set: with type 4, Types 5
                // gives 4 & 5 = 4, a match, while Types 1 gives 0.
                if (type == (cfg.Types & type))
                {
                    thisValue = true;
                    ret = CheckState.Checked;
                }
                else
                {
                    otherValue = true;
                    ret = CheckState.Unchecked;
                }

                // Once one config has the type and another lacks it, the answer cannot change, so
                // the loop stops.
                if (thisValue && otherValue)
                {
                    ret = CheckState.Indeterminate;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Chooses the cell renderer by column name: the "check" column gets a clickable
        /// CheckCellSection, and the others get plain text cells.
        /// </summary>
        class ReportListSectionFactory : SectionFactory
        {
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                if (hcs.Column.Name == "check")
                {
                    return new CheckCellSection(host, hcs, item);
                }
                else
                {
                    return new CellSection(host, hcs, item);
                }
            }
        }

        /// <summary>
        /// One list row per report type. Name and long description come from
        /// SuccessLogonReportTypesDescription, and checkState holds the aggregated state that
        /// clicks update along with the configs.
        /// </summary>
        class MyListItem : ICheckBoxItem, ITextBoxItem
        {
            public string Name;
            public uint ReportType;
            public string Description;
            private CheckState checkState;

            public MyListItem(uint type, CheckState checkState)
            {
                Name = SuccessLogonReportTypesDescription.GetDescription(type);
                ReportType = type;
                Description = SuccessLogonReportTypesDescription.GetLongDescription(type);
                this.checkState = checkState;
            }

            public CheckState CheckState
            {
                get
                {
                    return checkState;
                }
                set
                {
                    checkState = value;
                }
            }

            public string Text
            {
                get
                {
                    return Name;
                }
            }

            public override string ToString()
            {
                return Name;
            }
        }
        
        /// <summary>
        /// Sets both boxes from the ShowCount flags of the gathered configs, passing the negation
        /// for rdoShowAll, then builds one row per report type with GetCheckState. It must run
        /// after typeCfgs is rebuilt.
        /// </summary>
        private void PopulateControls()
        {
            CBControl.SetCheckBox(typeCfgs.Select((i) => i.ShowCount).ToList(), rdoSummarize);
            CBControl.SetCheckBox(typeCfgs.Select((i) => !i.ShowCount).ToList(), rdoShowAll);

            var items = new[]
            {
                new MyListItem(SuccessLogonReportTypes.ACCOUNT_LOGON_SUMMARY, GetCheckState(SuccessLogonReportTypes.ACCOUNT_LOGON_SUMMARY)),
                new MyListItem(SuccessLogonReportTypes.ACCOUNT_LOGON_672, GetCheckState(SuccessLogonReportTypes.ACCOUNT_LOGON_672)),
                new MyListItem(SuccessLogonReportTypes.ACCOUNT_LOGON_4768, GetCheckState(SuccessLogonReportTypes.ACCOUNT_LOGON_4768)),
                new MyListItem(SuccessLogonReportTypes.LOGON_SUMMARY, GetCheckState(SuccessLogonReportTypes.LOGON_SUMMARY)),
                new MyListItem(SuccessLogonReportTypes.LOGON_528, GetCheckState(SuccessLogonReportTypes.LOGON_528)),
                new MyListItem(SuccessLogonReportTypes.LOGON_538, GetCheckState(SuccessLogonReportTypes.LOGON_538)),
                new MyListItem(SuccessLogonReportTypes.LOGON_540, GetCheckState(SuccessLogonReportTypes.LOGON_540)),
                new MyListItem(SuccessLogonReportTypes.LOGON_551, GetCheckState(SuccessLogonReportTypes.LOGON_551)),
                new MyListItem(SuccessLogonReportTypes.LOGON_4624, GetCheckState(SuccessLogonReportTypes.LOGON_4624)),
                new MyListItem(SuccessLogonReportTypes.LOGON_4634, GetCheckState(SuccessLogonReportTypes.LOGON_4634)),
                new MyListItem(SuccessLogonReportTypes.LOGON_4647, GetCheckState(SuccessLogonReportTypes.LOGON_4647)),
            };

            lst.AddItems(items, true);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when called from Dispose rather than a
            // finalizer, then always calls the base Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.rdoSummarize = new System.Windows.Forms.CheckBox();
            this.rdoShowAll = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lst
            // 
            this.lst.AllowSorting = false;
            this.lst.AlternatingRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
            this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.IndentColor = System.Drawing.SystemColors.Window;
            this.lst.Location = new System.Drawing.Point(16, 72);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.Black;
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(608, 392);
            this.lst.TabIndex = 2;
            this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
            this.lst.SizeChanged += new System.EventHandler(this.lst_SizeChanged);
            // 
            // rdoSummarize
            // 
            this.rdoSummarize.AutoSize = true;
            this.rdoSummarize.Location = new System.Drawing.Point(16, 16);
            this.rdoSummarize.Name = "rdoSummarize";
            this.rdoSummarize.Size = new System.Drawing.Size(305, 17);
            this.rdoSummarize.TabIndex = 0;
            this.rdoSummarize.Text = "Display a &count of successful logons for each user account";
            this.rdoSummarize.UseVisualStyleBackColor = true;
            this.rdoSummarize.CheckStateChanged += new System.EventHandler(this.rdoSummarize_CheckStateChanged);
            // 
            // rdoShowAll
            // 
            this.rdoShowAll.AutoSize = true;
            this.rdoShowAll.Location = new System.Drawing.Point(16, 40);
            this.rdoShowAll.Name = "rdoShowAll";
            this.rdoShowAll.Size = new System.Drawing.Size(169, 17);
            this.rdoShowAll.TabIndex = 1;
            this.rdoShowAll.Text = "Display each successful logon";
            this.rdoShowAll.UseVisualStyleBackColor = true;
            this.rdoShowAll.CheckStateChanged += new System.EventHandler(this.rdoShowAll_CheckStateChanged);
            // 
            // SuccessLogonsReportCfgCtrl
            // 
            this.Controls.Add(this.rdoShowAll);
            this.Controls.Add(this.rdoSummarize);
            this.Controls.Add(this.lst);
            this.Name = "SuccessLogonsReportCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// InitializeComponent builds these controls and wires them to the handlers above.
        /// </summary>
        private BinaryComponents.SuperList.ListControl lst;
        private CheckBox rdoSummarize;
        private CheckBox rdoShowAll;
    }
}
