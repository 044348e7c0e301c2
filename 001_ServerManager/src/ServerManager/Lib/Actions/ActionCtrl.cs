using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Actions
{
	/// <summary>
	/// Edits an action: its name, and below it the settings control of the action's type
	/// (ActionFactory.CreateCfgCtrl). The action given as Value is edited in place; ValueChanged is
	/// raised on every user change.
	/// </summary>
	[DefaultEvent("ValueChanged")]
	public class ActionCtrl : UserControl
	{
		public event EventHandler ValueChanged;

		private readonly Label lblName = new Label();
		private readonly CBTextBox txtName = new CBTextBox();
		private readonly Panel pnl = new Panel();
		private BaseActionCfgCtrl cfgCtrl;
		private ActionCfg cfg;
		private Dats dats;
		private bool populating;

		public ActionCtrl()
		{
			this.SuspendLayout();
			this.lblName.AutoSize = true;
			this.lblName.Location = new Point(0, 4);
			this.lblName.Text = "&Name:";
			this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtName.Location = new Point(64, 0);
			this.txtName.Size = new Size(384, 20);
			this.txtName.TabIndex = 0;
			this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
			this.pnl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pnl.Location = new Point(0, 32);
			this.pnl.Size = new Size(448, 328);
			this.pnl.TabIndex = 1;
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.pnl);
			this.Name = "ActionCtrl";
			this.Size = new Size(448, 360);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public void Initialize(Dats dats)
		{
			this.dats = dats;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ActionCfg Value
		{
			get { return cfg; }
			set
			{
				cfg = value;
				PopulateControls();
			}
		}

		/// <summary>Fills the type's settings with their defaults (BaseActionCfgCtrl.SetDefaultValues).</summary>
		public void SetDefaultValues()
		{
			if (cfgCtrl != null)
				cfgCtrl.SetDefaultValues();
		}

		/// <summary>
		/// Throws with a message for the user when the action cannot be saved; the settings
		/// control that is wrong gets the focus.
		/// </summary>
		public void ValidateConfiguration()
		{
			if (cfg == null)
				throw new Exception("Please configure an action.");
			if (cfgCtrl != null)
			{
				Control errorCtrl = null;
				try
				{
					cfgCtrl.ValidateConfiguration(ref errorCtrl);
				}
				catch
				{
					if (errorCtrl != null)
						errorCtrl.Focus();
					throw;
				}
			}
			cfg.ValidateConfiguration();
		}

		/// <summary>The settings control is made anew only when the action's type changes.</summary>
		private void PopulateControls()
		{
			populating = true;
			try
			{
				txtName.Text = cfg != null ? cfg.Name : string.Empty;
				if (cfg == null)
				{
					RemoveCfgCtrl();
					return;
				}
				BaseActionCfgCtrl existing = cfgCtrl;
				if (existing == null || existing.Value == null || existing.Value.Type != cfg.Type)
				{
					RemoveCfgCtrl();
					cfgCtrl = ActionFactory.CreateCfgCtrl(cfg.Type);
					cfgCtrl.Dock = DockStyle.Fill;
					cfgCtrl.Initialize(dats ?? cfg.Dats);
					cfgCtrl.ValueChanged += new EventHandler(this.cfgCtrl_ValueChanged);
					pnl.Controls.Add(cfgCtrl);
				}
				cfgCtrl.Value = cfg.BaseCfg;
			}
			finally
			{
				populating = false;
			}
		}

		private void RemoveCfgCtrl()
		{
			if (cfgCtrl == null)
				return;
			cfgCtrl.ValueChanged -= new EventHandler(this.cfgCtrl_ValueChanged);
			pnl.Controls.Remove(cfgCtrl);
			cfgCtrl.Dispose();
			cfgCtrl = null;
		}

		private void OnValueChanged()
		{
			if (!populating && ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		private void txtName_TextChanged(object sender, EventArgs e)
		{
			if (populating || cfg == null)
				return;
			cfg.Name = txtName.Text;
			OnValueChanged();
		}

		private void cfgCtrl_ValueChanged(object sender, EventArgs e)
		{
			OnValueChanged();
		}
	}
}
