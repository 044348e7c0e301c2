using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.AutoConfigs
{
	/// <summary>
	/// Edits the computers an auto configurator leaves out. With several configurators at once,
	/// the list shows every exclusion of any of them, and Add and Remove apply to all of them.
	/// Names are kept upper-cased and trimmed (AutoConfigCfg.AddExclusion).
	/// </summary>
	[DefaultEvent("ValueChanged")]
	public class ExclusionCtrl : UserControl
	{
		public event EventHandler ValueChanged;

		private readonly Label lbl = new Label();
		private readonly TextBox txt = new TextBox();
		private readonly Button btnAdd = new Button();
		private readonly ListBox lst = new ListBox();
		private readonly Button btnRemove = new Button();
		private readonly Button btnRemoveAll = new Button();
		private List<AutoConfigCfg> cfgs = new List<AutoConfigCfg>();
		private Dats dats;

		public ExclusionCtrl()
		{
			this.SuspendLayout();
			this.lbl.AutoSize = true;
			this.lbl.Location = new Point(0, 4);
			this.lbl.Text = "E&xclude computer:";
			this.txt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txt.Location = new Point(112, 0);
			this.txt.Size = new Size(400, 20);
			this.txt.TabIndex = 0;
			this.txt.TextChanged += delegate { btnAdd.Enabled = txt.Text.Trim().Length > 0; };
			this.btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnAdd.Enabled = false;
			this.btnAdd.Location = new Point(520, 0);
			this.btnAdd.Size = new Size(80, 23);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "&Add";
			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
			this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lst.IntegralHeight = false;
			this.lst.Location = new Point(0, 32);
			this.lst.SelectionMode = SelectionMode.MultiExtended;
			this.lst.Size = new Size(512, 336);
			this.lst.Sorted = true;
			this.lst.TabIndex = 2;
			this.lst.SelectedIndexChanged += delegate { btnRemove.Enabled = lst.SelectedItems.Count > 0; };
			this.btnRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnRemove.Enabled = false;
			this.btnRemove.Location = new Point(520, 32);
			this.btnRemove.Size = new Size(80, 23);
			this.btnRemove.TabIndex = 3;
			this.btnRemove.Text = "&Remove";
			this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
			this.btnRemoveAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnRemoveAll.Location = new Point(520, 64);
			this.btnRemoveAll.Size = new Size(80, 23);
			this.btnRemoveAll.TabIndex = 4;
			this.btnRemoveAll.Text = "Remove A&ll";
			this.btnRemoveAll.Click += new EventHandler(this.btnRemoveAll_Click);
			this.Controls.AddRange(new Control[] { lbl, txt, btnAdd, lst, btnRemove, btnRemoveAll });
			this.Name = "ExclusionCtrl";
			this.Size = new Size(600, 368);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public void Initialize(Dats dats)
		{
			this.dats = dats;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<AutoConfigCfg> Values
		{
			get { return cfgs; }
			set
			{
				cfgs = value ?? new List<AutoConfigCfg>();
				PopulateList();
			}
		}

		private void PopulateList()
		{
			lst.BeginUpdate();
			lst.Items.Clear();
			foreach (string exclusion in cfgs.SelectMany(i => i.Exclusions).Distinct())
				lst.Items.Add(exclusion);
			lst.EndUpdate();
			btnRemove.Enabled = false;
			btnRemoveAll.Enabled = lst.Items.Count > 0;
		}

		private void OnValueChanged()
		{
			PopulateList();
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			try
			{
				string exclusion = txt.Text.Trim();
				if (exclusion.Length == 0)
					return;
				foreach (AutoConfigCfg cfg in cfgs)
					cfg.AddExclusion(exclusion);
				txt.Clear();
				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			try
			{
				List<string> selected = lst.SelectedItems.Cast<string>().ToList();
				foreach (AutoConfigCfg cfg in cfgs)
					foreach (string exclusion in selected)
						cfg.RemoveExclusion(exclusion);
				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnRemoveAll_Click(object sender, EventArgs e)
		{
			try
			{
				foreach (AutoConfigCfg cfg in cfgs)
					cfg.RemoveAllExclusions();
				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
	}
}
