using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Hosts
{
	/// <summary>
	/// Picks one of the configured hosts for a template's editor: a caption (Text), a list of the
	/// hosts, and Assign and Test buttons that hand the chosen host to the editor. Choosing a host
	/// raises ValueChanged; setting Value or calling SetValue does not.
	/// </summary>
	public class SelectHostCtrl2 : UserControl
	{
		public delegate void ValueChangedDelegate(object sender, HostCfg hostCfg);
		public delegate void AssignClickedDelegate(object sender, HostCfg hostCfg);
		public delegate void TestClickedDelegate(object sender, HostCfg hostCfg);

		public event ValueChangedDelegate ValueChanged;
		public event AssignClickedDelegate AssignClicked;
		public event TestClickedDelegate TestClicked;

		private readonly Label lbl = new Label();
		private readonly ComboBox cbo = new ComboBox();
		private readonly Button btnAssign = new Button();
		private readonly Button btnTest = new Button();
		private Dats dats;
		private bool ignoreChange;

		public SelectHostCtrl2()
		{
			this.SuspendLayout();
			this.lbl.AutoSize = true;
			this.lbl.Location = new Point(0, 0);
			this.lbl.Name = "lbl";
			this.cbo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbo.Sorted = true;
			this.cbo.Location = new Point(0, 16);
			this.cbo.Name = "cbo";
			this.cbo.Size = new Size(288, 21);
			this.cbo.TabIndex = 0;
			this.cbo.SelectedIndexChanged += new EventHandler(this.cbo_SelectedIndexChanged);
			this.btnAssign.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnAssign.Location = new Point(296, 15);
			this.btnAssign.Name = "btnAssign";
			this.btnAssign.Size = new Size(72, 23);
			this.btnAssign.TabIndex = 1;
			this.btnAssign.Text = "&Assign";
			this.btnAssign.Click += new EventHandler(this.btnAssign_Click);
			this.btnTest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnTest.Location = new Point(376, 15);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new Size(72, 23);
			this.btnTest.TabIndex = 2;
			this.btnTest.Text = "&Test";
			this.btnTest.Click += new EventHandler(this.btnTest_Click);
			this.Controls.Add(this.lbl);
			this.Controls.Add(this.cbo);
			this.Controls.Add(this.btnAssign);
			this.Controls.Add(this.btnTest);
			this.Name = "SelectHostCtrl2";
			this.Size = new Size(448, 40);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>The caption above the list.</summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return lbl.Text; }
			set { lbl.Text = value; }
		}

		[DefaultValue(true)]
		public bool ShowAssign
		{
			get { return btnAssign.Visible; }
			set { btnAssign.Visible = value; }
		}

		[DefaultValue(true)]
		public bool ShowTest
		{
			get { return btnTest.Visible; }
			set { btnTest.Visible = value; }
		}

		/// <summary>Fills the list with the configured hosts.</summary>
		public void Initialize(Dats dats)
		{
			this.dats = dats;
			HostCfg selected = GetSelectedHostCfg();
			ignoreChange = true;
			try
			{
				cbo.BeginUpdate();
				cbo.Items.Clear();
				foreach (HostCfg hostCfg in dats.HostsDat.Items)
					cbo.Items.Add(hostCfg);
				cbo.EndUpdate();
				Select(selected);
			}
			finally
			{
				ignoreChange = false;
			}
		}

		/// <summary>
		/// Selects the first host the templates are assigned to; the selection is kept when they
		/// have none.
		/// </summary>
		public void SetValue(List<TemplateCfg> templateCfgs)
		{
			if (dats == null || templateCfgs == null)
				return;
			List<HostCfg> hostCfgs = dats.HostsDat.GetReferencingItems(templateCfgs);
			if (hostCfgs.Count > 0)
				Value = hostCfgs[0];
		}

		/// <summary>The chosen host, or null.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HostCfg Value
		{
			get { return GetSelectedHostCfg(); }
			set
			{
				ignoreChange = true;
				try
				{
					Select(value);
				}
				finally
				{
					ignoreChange = false;
				}
			}
		}

		public HostCfg GetSelectedHostCfg()
		{
			return cbo.SelectedItem as HostCfg;
		}

		/// <summary>Selects the listed host with the same id (or the host itself when it is not listed).</summary>
		private void Select(HostCfg hostCfg)
		{
			if (hostCfg == null)
			{
				cbo.SelectedIndex = -1;
				return;
			}
			foreach (object item in cbo.Items)
			{
				HostCfg listed = item as HostCfg;
				if (listed != null && listed.Id == hostCfg.Id)
				{
					cbo.SelectedItem = listed;
					return;
				}
			}
			cbo.SelectedIndex = cbo.Items.Add(hostCfg);
		}

		private void cbo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ignoreChange)
				return;
			HostCfg hostCfg = GetSelectedHostCfg();
			if (hostCfg != null && ValueChanged != null)
				ValueChanged(this, hostCfg);
		}

		private void btnAssign_Click(object sender, EventArgs e)
		{
			HostCfg hostCfg = GetSelectedHostCfg();
			if (hostCfg == null)
			{
				CBMessageBox.ShowInformation("Please select a host first.");
				return;
			}
			if (AssignClicked != null)
				AssignClicked(this, hostCfg);
		}

		private void btnTest_Click(object sender, EventArgs e)
		{
			HostCfg hostCfg = GetSelectedHostCfg();
			if (hostCfg == null)
			{
				CBMessageBox.ShowInformation("Please select a host to test against.");
				return;
			}
			if (TestClicked != null)
				TestClicked(this, hostCfg);
		}
	}
}
