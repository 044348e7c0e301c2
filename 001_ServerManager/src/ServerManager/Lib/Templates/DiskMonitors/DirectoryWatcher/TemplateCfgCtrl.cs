/*
 * Edits one or more directory-watcher template configurations at once through tabbed child
 * controls. The Values and Value setters hand the selection to the base class, keep the entries
 * whose BaseCfg is a DirectoryWatcherTemplateCfg in typeCfgs, and then fill every child control
 * through PopulateControls. Checkbox handlers write the checkbox state to every config in typeCfgs
 * and raise OnValueChanged, and each child control's ValueChanged event is routed to that same
 * notification. ValidateConfiguration brings up the tab where the first failing check lives before
 * it rethrows the exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates.DiskMonitors.Controls;

namespace ServerManager.Lib.Templates.DiskMonitors.DirectoryWatcher
{	
	public partial class TemplateCfgCtrl : BaseTemplateCfgCtrl
	{
        #region Instance Members
        /// <summary>
        /// Stays false while PopulateControls sets checkbox states from code, so the
        /// CheckStateChanged handlers return early instead of writing those values back into the
        /// configs. It also starts false, so the handlers do nothing until a setter has run once.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// Holds only the directory-watcher configs pulled from the base cfgs list, and it is empty
        /// until Values or Value is assigned. The handlers and PopulateControls work on this list
        /// only.
        /// </summary>
        private List<DirectoryWatcherTemplateCfg> typeCfgs = new List<DirectoryWatcherTemplateCfg>();
		#endregion
		
		#region Constructors
		public TemplateCfgCtrl()
		{
			InitializeComponent();
      directoriesCfgCtrl.AssignHostClicked += AssignClicked;
		}
		#endregion

		#region Publics 
        /// <summary>
        /// Passes dats to the base class and to each child control whose code here calls
        /// Initialize.
        /// </summary>
        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);
            directoriesCfgCtrl.Initialize(dats);
            triggerActionsCtrl.Initialize(dats);
            errorActionsCtrl.Initialize(dats);
            advancedCtrl.Initialize(dats);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values
        {
            set
            {
                base.Values = value;

                // Entries whose BaseCfg is not a DirectoryWatcherTemplateCfg are left out of
                // typeCfgs. They stay in cfgs, though, so the General tab and ValidateGeneral
                // still cover them.
                var dirWatcherCfgs = cfgs.Where(i => (i.BaseCfg as DirectoryWatcherTemplateCfg) != null)
                    .Select(i => i.BaseCfg as DirectoryWatcherTemplateCfg);

                typeCfgs = dirWatcherCfgs.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            set
            {
                base.Value = value;

                var dirWatcherCfgs = cfgs.Where(i => (i.BaseCfg as DirectoryWatcherTemplateCfg) != null)
                    .Select(i => i.BaseCfg as DirectoryWatcherTemplateCfg);

                typeCfgs = dirWatcherCfgs.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        /// <summary>
        /// For every cfg, general checks run before any path or monitor check. After that, each
        /// typeCfg is checked for paths and then for its monitor settings. The first failure
        /// selects the matching tab, and the bare throw rethrows the original exception unchanged
        /// to the caller.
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
                    tabCtrl.SelectedTab = tpGeneral;
                    throw;
                }
            }
            foreach (var typeCfg in typeCfgs)
            {
                try
                {
                    typeCfg.ValidatePaths();
                }
                catch(Exception) 
                {
                    tabCtrl.SelectedTab = tpDirectories;
                    throw;
                }

                try
                {
                    typeCfg.ValidateMonitor();
                }
                catch
                {
                    tabCtrl.SelectedTab = tpMonitor;
                    throw;
                }
            }
        }
		#endregion

		#region Events
		private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, EventArgs e)
		{
      if (!initialized)
      {
        return;
      }
			try
			{
        foreach (var typeCfg in typeCfgs)
        {
          // A state that is neither Checked nor Unchecked, such as Indeterminate, matches no case,
          // so each config keeps its own value.
          switch (chkOnlyFireWhenSiblingsAreOK.CheckState)
          {
            case CheckState.Unchecked:
              typeCfg.OnlyFireWhenSiblingsAreOK = false;
              break;
            case CheckState.Checked:
              typeCfg.OnlyFireWhenSiblingsAreOK = true;
              break;
          }
				}
				OnValueChanged();
			}
			catch(Exception ex) 
			{
				// Any exception is shown to the user here instead of escaping the event handler.
				CBMessageBox.Show(ex);
			}
		}

		private void OnValueChanged(object sender, EventArgs e)
		{
			OnValueChanged();
		}

    private void chkIncludeSubDirs_CheckStateChanged(object sender, EventArgs e)
    {
      if (!initialized)
      {
        return;
      }
      try
      {
        foreach (var typeCfg in typeCfgs)
        {
          switch (chkIncludeSubDirs.CheckState)
          {
            case CheckState.Unchecked:
              typeCfg.IncludeSubDirectories = false;
              break;
            case CheckState.Checked:
              typeCfg.IncludeSubDirectories = true;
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

    private void chkChanged_CheckStateChanged(object sender, EventArgs e)
    {
      SetChangeTypes(chkChanged, System.IO.WatcherChangeTypes.Changed);
    }
    private void chkCreated_CheckStateChanged(object sender, EventArgs e)
    {
      SetChangeTypes(chkCreated, System.IO.WatcherChangeTypes.Created);
    }
    private void chkDeleted_CheckStateChanged(object sender, EventArgs e)
    {
      SetChangeTypes(chkDeleted, System.IO.WatcherChangeTypes.Deleted);
    }
    private void chkRenamed_CheckStateChanged(object sender, EventArgs e)
    {
      SetChangeTypes(chkRenamed, System.IO.WatcherChangeTypes.Renamed);
    }
		#endregion

		#region Instance Methods

		/// <summary>
		/// Adds or removes a single WatcherChangeTypes flag on every config, and the config's other
		/// flags are left as they were. For example, with Created|Deleted (1|2 = 3), checking
		/// Changed gives 3|4 = 7, and then unchecking Deleted gives 7 &amp; ~2 = 5. An
		/// Indeterminate state leaves each config's flags untouched.
		/// </summary>
		private void SetChangeTypes(CheckBox chk, System.IO.WatcherChangeTypes type)
		{
            if (!initialized)
            {
                return;
            }
			try
			{
				foreach (var typeCfg in typeCfgs)
				{
					switch (chk.CheckState)
					{
						case CheckState.Checked:
							typeCfg.WatcherChangeTypes |= type;
							break;
						case CheckState.Unchecked:
							typeCfg.WatcherChangeTypes &= ~type;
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
		/// <summary>
		/// Loads every child control from cfgs and typeCfgs. Each checkbox receives one bool per
		/// config through CBControl.SetCheckBox. The two directory controls get separate lists, but
		/// those lists hold the same DirectoriesCfg objects.
		/// </summary>
		private void PopulateControls()
		{
            generalCtrl.Values = cfgs;
            var directories = typeCfgs.Select(i => i.DirectoriesCfg);
            directoriesCfgCtrl.Values = directories.ToList();
            exclusionsCtrl.Values = directories.ToList();
            CBControl.SetCheckBox(typeCfgs.Select(i => i.IncludeSubDirectories).ToList(), chkIncludeSubDirs);
            // A flag counts as set only when ANDing it with the config's WatcherChangeTypes gives
            // that same flag back. For example, 5 & 4 equals 4, so Changed is set, while 5 & 2
            // equals 0, so Deleted is not.
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.WatcherChangeTypes & System.IO.WatcherChangeTypes.Changed) == System.IO.WatcherChangeTypes.Changed ? true : false).ToList(), chkChanged);

            CBControl.SetCheckBox(typeCfgs.Select(i => (i.WatcherChangeTypes & System.IO.WatcherChangeTypes.Created) == System.IO.WatcherChangeTypes.Created ? true : false).ToList(), chkCreated);

            CBControl.SetCheckBox(typeCfgs.Select(i => (i.WatcherChangeTypes & System.IO.WatcherChangeTypes.Deleted) == System.IO.WatcherChangeTypes.Deleted ? true : false).ToList(), chkDeleted);

            CBControl.SetCheckBox(typeCfgs.Select(i => (i.WatcherChangeTypes & System.IO.WatcherChangeTypes.Renamed) == System.IO.WatcherChangeTypes.Renamed ? true : false).ToList(), chkRenamed);

            // The same configs, seen as IFileSystemMaskCfg, feed both mask controls. The designer
            // sets IsExclusionView on xMasksCtrl only, and that is the one difference between the
            // two.
            var fileMasks = typeCfgs.Select(i => i as IFileSystemMaskCfg);
            masksCtrl.Values = fileMasks.ToList();
            xMasksCtrl.Values = fileMasks.ToList();

            triggerActionsCtrl.Values = typeCfgs.Select(i => i.TriggerActionsCfg).ToList();
            errorActionsCtrl.Values = typeCfgs.Select(i => i.ErrorActionsCfg).ToList();
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OnlyFireWhenSiblingsAreOK).ToList(), chkOnlyFireWhenSiblingsAreOK);
            // advancedCtrl is given the value of the base Values property rather than the filtered
            // typeCfgs list.
            advancedCtrl.Values = Values;
		}
		#endregion
	}
}
