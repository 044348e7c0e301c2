/*
 * Hosts the tabbed editor for one or more event log monitor template configurations. Setting
 * Values or Value passes the configs to the base class and keeps the event log monitor ones in
 * typeCfgs. It then fills every child control while the initialized flag is false, so the checkbox
 * handler does not write back. Child edits raise ValueChanged through OnValueChanged. Entering the
 * Logs tab refreshes it, and entering the Monitoring tab rebuilds the log list, whose selection
 * decides which log configs the actions control edits. ValidateConfiguration selects the tab for
 * the first failing check before it rethrows.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Actions;
using SM.LogManager.Lib.Logs;

namespace ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor
{

	public partial class TemplateCfgCtrl : BaseTemplateCfgCtrl
	{
		/// <summary>
		/// False while PopulateControls runs, so the programmatic CheckState change is ignored by
		/// chkOnlyFireWhenSiblingsAreOK_CheckStateChanged.
		/// </summary>
		private bool initialized;

		/// <summary>
		/// Combo entry meaning every log; the selection handler turns it into null, which selects
		/// all log configs of all templates.
		/// </summary>
		const string ALL = "(All)";

		/// <summary>
		/// Subset of the base cfgs whose BaseCfg is an EventLogMonitorTemplateCfg, rebuilt on each
		/// Values or Value set.
		/// </summary>
		List<EventLogMonitorTemplateCfg> typeCfgs = new List<EventLogMonitorTemplateCfg>();

		/// <summary>
		/// Log configs currently edited by faaCfgCtrl; cleared and refilled on each combo selection
		/// change.
		/// </summary>
		List<LogCfg> selectedLogCfgs = new List<LogCfg>();

		public TemplateCfgCtrl()
		{
			InitializeComponent();
			logsCfgCtrl.AssignHostClicked += AssignClicked;
		}

		public override void Initialize(Dats dats)
		{
			base.Initialize(dats);

			generalCtrl.Initialize(dats);

			logsCfgCtrl.Initialize(dats);

			faaCfgCtrl.Initialize(dats);
			errorActionsCtrl.Initialize(dats);

			advancedCtrl.Initialize(dats);
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override List<TemplateCfg> Values
		{
			set
			{
				base.Values = value;

				// Configs of other types are dropped here, so they still reach generalCtrl (which
				// gets all cfgs) but none of the type-specific controls.
				var map =
					from i in cfgs
					where i.BaseCfg is EventLogMonitorTemplateCfg
					select i.BaseCfg as EventLogMonitorTemplateCfg;

				typeCfgs = map.ToList();

				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TemplateCfg Value
		{
			set
			{
				base.Value = value;

				var map =
					from i in cfgs
					where i.BaseCfg is EventLogMonitorTemplateCfg
					select i.BaseCfg as EventLogMonitorTemplateCfg;

				typeCfgs = map.ToList();

				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		void OnValueChanged(object sender, EventArgs e)
		{
			OnValueChanged();
		}

		/// <summary>
		/// Entering Logs pushes the current cfgs into logsCfgCtrl; entering Monitoring re-lists log
		/// names from the current LogCfgs of typeCfgs.
		/// </summary>
		private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (tabCtrl.SelectedTab == this.tpLogs)
                {
                    logsCfgCtrl.SetTemplateValues(cfgs);
                }
				else if (tabCtrl.SelectedTab == this.tpFunction)
                {
                    PopulateLogs();
                }
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, EventArgs e)
		{
			if (initialized == false)
			{
				return;
			}

			try
			{
				foreach (var cfg in typeCfgs)
				{
					// Indeterminate matches neither case, so each config keeps its own value until
					// the user picks a definite state.
					switch (chkOnlyFireWhenSiblingsAreOK.CheckState)
					{
						case CheckState.Checked:
							cfg.OnlyFireWhenSiblingsAreOK = true;
							break;
						case CheckState.Unchecked:
							cfg.OnlyFireWhenSiblingsAreOK = false;
							break;
					}
				}
				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void cbxLogs_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The detail panel is enabled only while an entry is selected; with an empty combo it
			// is disabled and faaCfgCtrl gets an empty list.
			pnlLogDetail.Enabled = (cbxLogs.SelectedItem != null);

			try
			{
				var selected = cbxLogs.Text;

				if (selected == ALL)
				{
					selected = null;
				}

				selectedLogCfgs.Clear();

				foreach (var typeCfg in typeCfgs)
                {
                    if (selected != null)
                    {
                        // Templates lacking a log of that name add nothing, e.g. two templates
                        // where only one has it yield one LogCfg.
                        var logCfg = typeCfg.GetLog(selected) as LogCfg;
                        if (logCfg != null)
                        {
                            selectedLogCfgs.Add(logCfg);
                        }
                    }
                    else
                    {
                        selectedLogCfgs.AddRange(typeCfg.LogCfgs);
                    }
                }

				 PopulateFunctionControls();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// General checks run on all cfgs first, then schedule, logs and monitor checks per event
		/// log config; the first exception selects its tab and propagates.
		/// </summary>
		public override void ValidateConfiguration()
		{
			foreach (var cfg in cfgs)
			{
				try
				{
					cfg.ValidateGeneral();
				}
				catch (Exception)
				{
					this.tabCtrl.SelectedTab = tpGeneral;
					throw;
				}
			}

			foreach (var typeCfg in typeCfgs)
			{
				try
				{
					typeCfg.ValidateSchedule();
				}
				catch (Exception)
				{
					this.tabCtrl.SelectedTab = tpGeneral;
					throw;
				}

				try
				{
					typeCfg.ValidateLogs();
				}
				catch (Exception)
				{
					this.tabCtrl.SelectedTab = tpLogs;
					throw;
				}

				try
				{
					typeCfg.ValidateMonitor();
				}
				catch (Exception)
				{
					this.tabCtrl.SelectedTab = tpFunction;
					throw;
				}
			}
		}

		private void PopulateControls()
		{

			generalCtrl.Values = cfgs;

			var logsCfgSeq = from i in typeCfgs select i as ILogsCfg;
			logsCfgCtrl.Values = logsCfgSeq.ToList();

			PopulateLogs();

			// One error actions config per template, in typeCfgs order.
			var errorActionsCfgSeq = from i in typeCfgs select i.ErrorActionsCfg;
			errorActionsCtrl.Values = errorActionsCfgSeq.ToList();

			var chkOnlyFireWhenSiblingsAreOKSeq = from i in typeCfgs select i.OnlyFireWhenSiblingsAreOK;
			CBControl.SetCheckBox(chkOnlyFireWhenSiblingsAreOKSeq.ToList(), chkOnlyFireWhenSiblingsAreOK);

			advancedCtrl.Values = base.Values;
		}

		/// <summary>
		/// Rebuilds the combo from distinct log names sorted by name and tries to keep the previous
		/// text; e.g. names Application and System give (All), Application, System.
		/// </summary>
		void PopulateLogs()
		{
			string selected = cbxLogs.Text;

			if (string.IsNullOrEmpty(selected))
			{
				selected = null;
			}

			cbxLogs.Items.Clear();

			var logsSeq = from i in typeCfgs
						  from d in i.LogCfgs
						  orderby d.Name
						  select new { i, d } into a
						  select a.d.Name;

			var names = logsSeq.Distinct().ToList();
			if (names.Count() > 1)
			{
				cbxLogs.Items.Add(ALL);
			}
			cbxLogs.Items.AddRange(logsSeq.Distinct().ToArray());

			if (selected == null)
			{
				if (cbxLogs.Items.Count > 0)
				{
					cbxLogs.SelectedIndex = 0;
				}
				else
				{
					// With no items, setting SelectedIndex is impossible, so the handler is called
					// directly to disable the panel and clear the selection.
					cbxLogs_SelectedIndexChanged(null, null);
				}
				return;
			}

			bool found = false;
			foreach (string item in cbxLogs.Items)
			{
				// string.Compare here is case-sensitive.
				if (string.Compare(selected, item) == 0)
				{
					if (cbxLogs.Text != item)
					{
						cbxLogs.Text = item;
						found = true;
					}
					break;
				}
			}

			if (!found)
			{
				if (cbxLogs.Items.Count > 0)
				{
					cbxLogs.SelectedIndex = 0;
				}
				else
				{
					cbxLogs_SelectedIndexChanged(null, null);
				}
			}
		}

		private void PopulateFunctionControls()
		{
			faaCfgCtrl.Values = selectedLogCfgs;
		}
	}
}
