using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    /// <summary>
    /// Edits where the selected masks start reading a file. Nothing is selected while the masks
    /// differ; choosing a method writes it to every mask.
    /// </summary>
    public class ReadMethodCtrl : CBCtrl
    {
        bool initialized;
        List<IReadMethodCfg> cfgs = new List<IReadMethodCfg>();

        private Label lblReadMethod;
        private ComboBox cbxReadMethod;

        public event EventHandler ValueChanged;

        public ReadMethodCtrl()
        {
            InitializeComponent();
            foreach (ReadMethods readMethod in new[] { ReadMethods.BOF, ReadMethods.EOF, ReadMethods.READALL })
                cbxReadMethod.Items.Add(new ReadMethodItem(readMethod));
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IReadMethodCfg> Values
        {
            set
            {
                cfgs = (value ?? new List<IReadMethodCfg>()).Where(i => i != null).ToList();
                initialized = false;
                List<ReadMethods> methods = cfgs.Select(i => i.ReadMethod).Distinct().ToList();
                cbxReadMethod.SelectedIndex = -1;
                if (methods.Count == 1)
                {
                    foreach (ReadMethodItem item in cbxReadMethod.Items)
                        if (item.ReadMethod == methods[0])
                            cbxReadMethod.SelectedItem = item;
                }
                Enabled = cfgs.Count > 0;
                initialized = true;
            }
        }

        void cbxReadMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReadMethodItem item = cbxReadMethod.SelectedItem as ReadMethodItem;
            if (!initialized || item == null)
                return;
            foreach (IReadMethodCfg cfg in cfgs)
                cfg.ReadMethod = item.ReadMethod;
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        private void InitializeComponent()
        {
            this.lblReadMethod = new Label();
            this.cbxReadMethod = new ComboBox();
            this.SuspendLayout();
            this.lblReadMethod.AutoSize = true;
            this.lblReadMethod.Location = new System.Drawing.Point(0, 3);
            this.lblReadMethod.Text = "&Start reading new files at:";
            this.cbxReadMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxReadMethod.Location = new System.Drawing.Point(160, 0);
            this.cbxReadMethod.Size = new System.Drawing.Size(208, 21);
            this.cbxReadMethod.TabIndex = 1;
            this.cbxReadMethod.SelectedIndexChanged += new EventHandler(this.cbxReadMethod_SelectedIndexChanged);
            this.Controls.Add(this.lblReadMethod);
            this.Controls.Add(this.cbxReadMethod);
            this.Name = "ReadMethodCtrl";
            this.Size = new System.Drawing.Size(384, 32);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
