using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Templates.DiskMonitors
{
    /// <summary>
    /// Edits the net names (disks and shares, e.g. C$ or \\server\share) of every INetNamesCfg in
    /// Values at once, and offers to assign a host to the templates. Raises ValueChanged after each
    /// edit.
    /// </summary>
    public class AssignNetNamesCtrl : CBCtrl
    {
        public event EventHandler ValueChanged;
        public event SelectHostCtrl2.AssignClickedDelegate AssignHostClicked;

        private List<INetNamesCfg> cfgs = new List<INetNamesCfg>();
        private SelectHostCtrl2 selectHostCtrl;
        private TextBox txt;
        private ListBox lst;
        private Button btnAdd;
        private Button btnRemove;
        private Button btnClear;
        private CheckBox chkIgnoreNotFound;
        private bool initialized;

        public AssignNetNamesCtrl()
        {
            InitializeComponent();
        }

        public void Initialize(Dats dats)
        {
            selectHostCtrl.Initialize(dats);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<INetNamesCfg> Values
        {
            set
            {
                cfgs = value ?? new List<INetNamesCfg>();
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        public void SetTemplateValues(List<TemplateCfg> templateCfgs)
        {
            selectHostCtrl.SetValue(templateCfgs);
        }

        private void PopulateControls()
        {
            lst.Items.Clear();
            lst.Items.AddRange(cfgs.SelectMany(i => i.INetNameCfgs).Select(i => i.Name).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(i => i).Cast<object>().ToArray());
            btnRemove.Enabled = false;
            btnClear.Enabled = lst.Items.Count > 0;
            CBControl.SetCheckBox(cfgs.Select(i => i.IgnoreNetNameNotFoundErrors).ToList(), chkIgnoreNotFound);
        }

        private void Edit(Action<INetNamesCfg> edit)
        {
            try
            {
                foreach (INetNamesCfg cfg in cfgs)
                    edit(cfg);
                initialized = false;
                PopulateControls();
                initialized = true;
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void InitializeComponent()
        {
            Label lbl = new Label();
            selectHostCtrl = new SelectHostCtrl2();
            txt = new TextBox();
            lst = new ListBox();
            btnAdd = new Button();
            btnRemove = new Button();
            btnClear = new Button();
            chkIgnoreNotFound = new CheckBox();
            SuspendLayout();
            selectHostCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            selectHostCtrl.Location = new System.Drawing.Point(0, 0);
            selectHostCtrl.Size = new System.Drawing.Size(520, 40);
            selectHostCtrl.AssignClicked += (s, hostCfg) => { if (AssignHostClicked != null) AssignHostClicked(this, hostCfg); };
            lbl.AutoSize = true;
            lbl.Location = new System.Drawing.Point(0, 48);
            lbl.Text = "Disks and shares (e.g. C$ or \\\\server\\share):";
            txt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txt.Location = new System.Drawing.Point(0, 68);
            txt.Size = new System.Drawing.Size(432, 20);
            txt.TextChanged += (s, e) => btnAdd.Enabled = txt.Text.Trim().Length > 0;
            lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lst.Location = new System.Drawing.Point(0, 94);
            lst.Size = new System.Drawing.Size(432, 150);
            lst.SelectionMode = SelectionMode.MultiExtended;
            lst.SelectedIndexChanged += (s, e) => btnRemove.Enabled = lst.SelectedItems.Count > 0;
            btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnAdd.Enabled = false;
            btnAdd.Location = new System.Drawing.Point(440, 66);
            btnAdd.Size = new System.Drawing.Size(80, 24);
            btnAdd.Text = "&Add";
            btnAdd.Click += (s, e) => { string name = txt.Text.Trim(); Edit(cfg => cfg.AddNetName(name)); txt.Text = String.Empty; };
            btnRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRemove.Enabled = false;
            btnRemove.Location = new System.Drawing.Point(440, 94);
            btnRemove.Size = new System.Drawing.Size(80, 24);
            btnRemove.Text = "&Delete";
            btnRemove.Click += (s, e) => { List<string> names = lst.SelectedItems.Cast<string>().ToList(); Edit(cfg => names.ForEach(n => cfg.RemoveNetName(n))); };
            btnClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnClear.Enabled = false;
            btnClear.Location = new System.Drawing.Point(440, 122);
            btnClear.Size = new System.Drawing.Size(80, 24);
            btnClear.Text = "&Clear";
            btnClear.Click += (s, e) => Edit(cfg => cfg.ClearNetNames());
            chkIgnoreNotFound.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            chkIgnoreNotFound.AutoSize = true;
            chkIgnoreNotFound.Location = new System.Drawing.Point(0, 252);
            chkIgnoreNotFound.Text = "Ignore disks and shares that are not found";
            chkIgnoreNotFound.ThreeState = true;
            chkIgnoreNotFound.CheckStateChanged += (s, e) =>
            {
                if (initialized && chkIgnoreNotFound.CheckState != CheckState.Indeterminate)
                {
                    bool ignore = chkIgnoreNotFound.CheckState == CheckState.Checked;
                    Edit(cfg => cfg.IgnoreNetNameNotFoundErrors = ignore);
                }
            };
            Controls.Add(selectHostCtrl);
            Controls.Add(lbl);
            Controls.Add(txt);
            Controls.Add(lst);
            Controls.Add(btnAdd);
            Controls.Add(btnRemove);
            Controls.Add(btnClear);
            Controls.Add(chkIgnoreNotFound);
            Name = "AssignNetNamesCtrl";
            Size = new System.Drawing.Size(520, 276);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
