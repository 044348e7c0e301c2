/*
 * Windows Forms editor for a DatabaseCfg. Initialize fills the database drop-down from the data
 * providers, setting Value copies the config into the controls, and each change handler writes
 * back into the config and raises OnValueChanged. The inherited initialized flag is cleared while
 * controls are filled, so the handlers ignore changes made by code. TableNameReplacementTag
 * supplies the tags offered by the <Var> button, plus a helper that substitutes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Actions.Database
{
	public partial class DatabaseCfgCtrl : BaseActionCfgCtrl
	{
		#region Fields

		DatabaseCfg cfg;

		#endregion

		#region Constructors

		public DatabaseCfgCtrl()
		{
			InitializeComponent();
		}

		public override void Initialize(ServerManager.Lib.Dat.Dats dats)
		{
			base.Initialize(dats);

			// Must run before Value is set, or PopulateControls finds no item to select.
			this.cbxDataProviders.Items.AddRange(dats.DataProvidersDat.DatabaseItems.ToArray());
		}

		#endregion

		#region Overriden Methods

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseActionCfg Value
		{
			get { return this.cfg; }
			set
			{
				base.Value = value;
				this.cfg = (DatabaseCfg)value;

				// Without clearing the flag, filling the controls would fire the handlers and
				// write the same values back as user edits.
				initialized = false;
				this.PopulateControls();
				initialized = true;
			}
		}

		#endregion

		#region Event Handlers

		void cbxDataProviders_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!initialized) return;

			try
			{
				if (this.cfg != null)
				{
					// A null or non-provider selection is ignored and leaves the config unchanged.
					DataProviderCfg cfg = this.cbxDataProviders.SelectedItem as DataProviderCfg;
					if (cfg != null)
					{
						this.cfg.DataProviderId = cfg.Id;
						this.OnValueChanged();
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		void txtTable_TextChanged(object sender, EventArgs e)
		{
			if (!initialized) return;

			try
			{
				if (this.cfg != null)
				{
					// Raises OnValueChanged only when the text really differs from the stored
					// table name.
					if (this.cfg.Table != this.txtTable.Text)
					{
						this.cfg.Table = this.txtTable.Text;
						this.OnValueChanged();
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// No initialized check here; the inserted tag changes the text and reaches the config
		/// through txtTable_TextChanged.
		/// </summary>
		void btnTag_Click(object sender, EventArgs e)
		{
			try
			{
				CBControl.InsertTag(this, this.txtTable, new TableNameReplacementTag());
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		void chkClear_CheckedChanged(object sender, EventArgs e)
		{
			if (!initialized) return;

			try
			{
				if (this.cfg != null)
				{
					this.cfg.Clear = this.chkClear.Checked;
					this.OnValueChanged();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		void btnDefault_Click(object sender, EventArgs e)
		{
			// The initialized flag stays set, so refilling raises OnValueChanged only if the Clear
			// checkbox actually changes; the text handler finds the name already equal.
			this.cfg.SetDefaultValues();
			this.PopulateControls();
		}

		#endregion

		#region Methods

		protected override void PopulateControls()
		{
			if (this.cfg == null) return;

			// A provider id of 0, or one with no matching item, leaves the drop-down selection as
			// it was.
			if (this.cfg.DataProviderId > 0)
			{
				foreach (DataProviderCfg cfg in this.cbxDataProviders.Items)
				{
					if (cfg.Id == this.cfg.DataProviderId)
					{
						this.cbxDataProviders.SelectedItem = cfg;
						break;
					}
				}
			}

			this.txtTable.Text = this.cfg.Table;

			this.chkClear.Checked = this.cfg.Clear;
		}

		#endregion
	}

	public class TableNameReplacementTag : IReplacementTag
	{
		public const string HOST = "{HOST}";
		public const string LOG = "{LOG}";
		public const string FILTER = "{FILTER}";

		#region Properties

		public string[] Items
		{
			get { return new string[] { HOST, LOG, FILTER }; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Example: buf "{HOST}_{LOG}_{FILTER}" with host "srv1", log "App" and filter "Errors"
		/// gives "srv1_App_Errors". Each occurrence of a tag is replaced, and a null buf throws.
		/// </summary>
		public static string ReplaceTags(Dat.Dats dats, string buf, string host, string log, string filter)
		{
			if (buf.Contains(HOST)) buf = buf.Replace(HOST, host);
			if (buf.Contains(LOG)) buf = buf.Replace(LOG, log);
			if (buf.Contains(FILTER)) buf = buf.Replace(FILTER, filter);

			return buf;
		}

		#endregion
	}
}
