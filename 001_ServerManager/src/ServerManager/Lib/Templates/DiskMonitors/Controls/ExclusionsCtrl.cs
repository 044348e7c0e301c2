using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.DiskMonitors.Controls
{
    /// <summary>
    /// Edits the excluded paths of every DirectoriesCfg in Values at once: the list shows the
    /// exclusions of all of them, an added one goes to all, a removed one leaves all. Raises
    /// ValueChanged after each edit.
    /// </summary>
    public class ExclusionsCtrl : CBCtrl
    {
        public event EventHandler ValueChanged;

        private List<DirectoriesCfg> cfgs = new List<DirectoriesCfg>();
        private TextBox txt;
        private ListBox lst;
        private Button btnAdd;
        private Button btnRemove;
        private Button btnClear;

        public ExclusionsCtrl()
        {
            InitializeComponent();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DirectoriesCfg> Values
        {
            set
            {
                cfgs = value ?? new List<DirectoriesCfg>();
                PopulateControls();
            }
        }

        private void PopulateControls()
        {
            lst.Items.Clear();
            lst.Items.AddRange(cfgs.SelectMany(i => i.Exclusions).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(i => i).Cast<object>().ToArray());
            btnRemove.Enabled = false;
            btnClear.Enabled = lst.Items.Count > 0;
        }

        private void Edit(Action<DirectoriesCfg> edit)
        {
            try
            {
                foreach (DirectoriesCfg cfg in cfgs)
                    edit(cfg);
                PopulateControls();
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
            txt = new TextBox();
            lst = new ListBox();
            btnAdd = new Button();
            btnRemove = new Button();
            btnClear = new Button();
            SuspendLayout();
            lbl.AutoSize = true;
            lbl.Location = new System.Drawing.Point(0, 0);
            lbl.Text = "Directories to leave out (e.g. C:\\Data\\Temp):";
            txt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txt.Location = new System.Drawing.Point(0, 22);
            txt.Size = new System.Drawing.Size(432, 20);
            txt.TextChanged += (s, e) => btnAdd.Enabled = txt.Text.Trim().Length > 0;
            lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lst.Location = new System.Drawing.Point(0, 48);
            lst.Size = new System.Drawing.Size(432, 192);
            lst.SelectionMode = SelectionMode.MultiExtended;
            lst.SelectedIndexChanged += (s, e) => btnRemove.Enabled = lst.SelectedItems.Count > 0;
            btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnAdd.Enabled = false;
            btnAdd.Location = new System.Drawing.Point(440, 20);
            btnAdd.Size = new System.Drawing.Size(80, 24);
            btnAdd.Text = "&Add";
            btnAdd.Click += (s, e) => { string path = txt.Text.Trim(); Edit(cfg => cfg.AddExclusion(path)); txt.Text = String.Empty; };
            btnRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRemove.Enabled = false;
            btnRemove.Location = new System.Drawing.Point(440, 48);
            btnRemove.Size = new System.Drawing.Size(80, 24);
            btnRemove.Text = "&Delete";
            btnRemove.Click += (s, e) => { List<string> paths = lst.SelectedItems.Cast<string>().ToList(); Edit(cfg => paths.ForEach(p => cfg.RemoveExclusion(p))); };
            btnClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnClear.Enabled = false;
            btnClear.Location = new System.Drawing.Point(440, 76);
            btnClear.Size = new System.Drawing.Size(80, 24);
            btnClear.Text = "&Clear";
            btnClear.Click += (s, e) => Edit(cfg => cfg.ClearExclusions());
            Controls.Add(lbl);
            Controls.Add(txt);
            Controls.Add(lst);
            Controls.Add(btnAdd);
            Controls.Add(btnRemove);
            Controls.Add(btnClear);
            Name = "ExclusionsCtrl";
            Size = new System.Drawing.Size(520, 240);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
