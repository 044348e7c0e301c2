/*
 * Edits one or several AutoConfigCfg objects at once through a tab per settings area. Setting
 * Values or Value replaces the list and pushes it into every child control. The initialized flag
 * is cleared while that happens, so the change events raised by the refill are ignored. Later user
 * edits either write straight into every cfg (the filter and the drop-empty checkbox) or come back
 * from child controls, which edit the lists they were given. Each edit is then announced through
 * ValueChanged. Initialize must run before either setter, because filling the filter selector
 * reads dats.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.AutoConfigs
{
	public partial class AutoConfigCfgCtrl : CBCtrl
	{
		#region Fields

		private Dats dats;
		/// <summary>
		/// Starts false, so handlers ignore changes until a setter has populated the controls once.
		/// </summary>
		private bool initialized;
		private const string ALL = "(All)";
		/// <summary>
		/// Never null: both setters turn a null input into an empty list.
		/// </summary>
		private List<AutoConfigCfg> cfgs = new List<AutoConfigCfg>();

		#endregion

		#region Constructor

		public AutoConfigCfgCtrl()
		{
			InitializeComponent();
		}

		#endregion

		#region Initialization Methods

		public void Initialize(Dats dats)
		{
			this.dats = dats;

			this.generalCtrl.Initialize(this.dats);
			this.hostAssignmentCtrl.Initialize(this.dats);
			this.reportAssignmentCtrl.Initialize(this.dats);
			this.selectFilterCtrl.Initialize(this.dats);
			this.selectFilterCtrl.FilterTypes = FilterTypesHelper.ActiveDirectoryFilterTypes;
			this.xCtrl.Initialize(this.dats);
			this.completeActionIdsCtrl.Initialize(this.dats);
			this.errorActionsCtrl.Initialize(this.dats);
		}

		#endregion

		#region Methods

		public override void Close()
		{
			this.autoConfigDetailCtrl.Close();
		}

		#endregion

		#region Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<AutoConfigCfg> Values
		{
			get { return cfgs; }
			set
			{
				if (value == null)
				{
					cfgs = new List<AutoConfigCfg>();
				}
				else
				{
					cfgs = value;
				}

				this.initialized = false;
				this.PopulateControls();
				this.initialized = true;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AutoConfigCfg Value
		{
			get
			{
				// With several cfgs only the first is returned.
				if (cfgs != null && cfgs.Count > 0)
				{
					return cfgs[0];
				}
				else
				{
					return null;
				}
			}

			set
			{
				// A new list is built, so a null value gives zero cfgs rather than a list holding
				// null.
				cfgs = new List<AutoConfigCfg>();

				if (value != null)
				{
					cfgs.Add(value);
				}

				this.initialized = false;
				this.PopulateControls();
				this.initialized = true;
			}
		}

		#endregion

		#region Validation Methods

		/// <summary>
		/// Validates each cfg in turn and stops at the first failure. Before rethrowing it selects
		/// the tab holding the failing settings, so the user sees them next to the error.
		/// </summary>
		public void ValidateConfiguration()
		{
			foreach (AutoConfigCfg cfg in cfgs)
			{
				try
				{
					cfg.ValidateGeneral();
					cfg.ValidateSchedule();
				}
				catch (Exception)
				{
					this.tabCtrl.SelectedTab = this.tpGeneral;
					throw;
				}

				try
				{
					cfg.ValidateTemplates();
				}
				catch (Exception)
				{
					this.tabCtrl.SelectedTab = this.tpTemplates;
					throw;
				}
			}
		}

		#endregion

		#region Event Methods

		private void selectFilterCtrl_ValueChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}

			try
			{
				foreach (AutoConfigCfg cfg in cfgs)
				{
					// Applies the single selected filter to every cfg. Clearing the selection
					// stores 0U in all of them.
					if (this.selectFilterCtrl.Value != null)
					{
						cfg.FilterId = this.selectFilterCtrl.Value.Id;
					}
					else
					{
						cfg.FilterId = 0U;
					}
				}

				this.OnValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Raised for edits made in any child tab; the sender is always this control.
		/// </summary>
		public event EventHandler ValueChanged;

		private void OnValueChanged(object sender, EventArgs e)
		{
			if (this.ValueChanged != null)
			{
				this.ValueChanged(this, e);
			}
		}

		private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				this.SetWaitCursor();

				if (this.tabCtrl.SelectedTab == this.tpHistory)
				{
					// The History tab only exists when there are at most one cfg (see
					// PopulateControls), so the first cfg is the one to show.
					this.autoConfigDetailCtrl.Initialize(cfgs[0]);
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			// Kept outside the try so the cursor is restored even after an error.
			this.SetDefaultCursor();
		}

		private void chkDropEmptyOnCompleteActions_CheckStateChanged(object sender, EventArgs e)
		{
			if (this.initialized != true)
			{
				return;
			}

			try
			{
				switch (chkDropEmptyOnCompleteActions.CheckState)
				{
					case CheckState.Unchecked:
						{
							foreach (AutoConfigCfg cfg in this.cfgs)
							{
								cfg.DropEmptyOnCompleteActions = false;
							}
						}
						break;
					case CheckState.Checked:
						{
							foreach (AutoConfigCfg cfg in this.cfgs)
							{
								cfg.DropEmptyOnCompleteActions = true;
							}
						}
						break;
					// The indeterminate state changes no cfg, but ValueChanged is still raised
					// below.
					default:
						break;
				}

				this.OnValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		#endregion

		#region Private Methods

		private void PopulateControls()
		{
			// The History tab is removed for a multi-selection and added back once there are one
			// or zero cfgs. The Contains check stops it from being added twice.
			if (this.cfgs.Count > 1)
			{
				this.tabCtrl.TabPages.Remove(this.tpHistory);
			}
			else if (this.tabCtrl.TabPages.Contains(this.tpHistory) != true)
			{
				this.tabCtrl.TabPages.Add(this.tpHistory);
			}

			this.generalCtrl.Values = cfgs;

			// hostAssignmentCtrl takes a list of the interface, so each cfg is cast rather than
			// passing cfgs itself.
			IEnumerable<IHostAssignmentContainer> containers = from i in cfgs select (IHostAssignmentContainer)i;
			this.hostAssignmentCtrl.Values = containers.ToList();

			this.reportAssignmentCtrl.Values = cfgs;

			this.PopulateSelectFilterCtrl();

			this.xCtrl.Values = cfgs;

			var completeActionIdsCfgs = from i in this.cfgs select i.CompleteActionIdsCfg;
			this.completeActionIdsCtrl.Values = completeActionIdsCfgs.ToList();

			var s3 = from i in this.cfgs select i.ErrorActionsCfg;
			this.errorActionsCtrl.Values = s3.ToList();

			// One flag per cfg, in list order, so the checkbox can reflect all of them.
			var chkValues = cfgs.Select((AutoConfigCfg i) => i.DropEmptyOnCompleteActions).ToList();
			CBControl.SetCheckBox(chkValues, this.chkDropEmptyOnCompleteActions);
		}

		/// <summary>
		/// Selects a filter only when all cfgs agree on it. For example, ids {5,5} reduce to {5},
		/// so filter 5 is looked up and shown. Ids {5,7}, or no cfgs at all, clear the selection
		/// instead.
		/// </summary>
		private void PopulateSelectFilterCtrl()
		{
			//set select filter
			var filterIds = (from i in cfgs select i.FilterId).Distinct();

			//if there's one value, it's selected
			if (filterIds.Count() == 1)
			{
				this.selectFilterCtrl.Value = this.dats.FiltersDat.GetItem(filterIds.First());
			}
			//otherwise there are multiple values and you can't select an individual one
			else
			{
				this.selectFilterCtrl.Value = null;
			}
		}

		#endregion
	}
}
