/*
 * User control that edits the action id sets of one or more FkIdsCfg objects through a single
 * SelectActionsCtrl, under a caption about firing actions on completion. Values is write-only:
 * setting it stores the list, turns on checkboxes when there is more than one set, and rebuilds
 * the items. AddAction and RemoveAction change every set and raise ValueChanged. Initialize
 * supplies the Dats used to look up actions, and Values must be set before AddAction, RemoveAction
 * or GetActionCfgItems, since the list is null until then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.Actions
{
   public partial class CompleteActionIdsCtrl : ServerManager.Lib.Forms.CBCtrl, IActionsCfgImpl
   {
      /// <summary>
      /// The id sets edited together; changes made through this control go straight into these
      /// objects.
      /// </summary>
      private List<FkIdsCfg> actionsIdsCfgs;
      private Dats dats;

      public event EventHandler ValueChanged;

      public CompleteActionIdsCtrl()
      {
         InitializeComponent();
      }

      public void Initialize(ServerManager.Lib.Dat.Dats dats)
      {
         this.dats = dats;
         this.actionIdsCtrl.Initialize(dats, this);
      }

      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public List<FkIdsCfg> Values
      {
         set
         {
            if(value == null)
            {
               this.actionsIdsCfgs = new List<FkIdsCfg>();
            }
            else
            {
               this.actionsIdsCfgs = value;
            }

            // Checkboxes appear only when more than one set is being edited.
            this.actionIdsCtrl.ShowCheckBoxes = (actionsIdsCfgs.Count > 1);

            PopulateControls();
         }
      }

      /// <summary>
      /// The id goes into every set; sender is unused.
      /// </summary>
      public void AddAction(Object sender, uint id)
      {
         foreach(FkIdsCfg i in actionsIdsCfgs)
         {
            i.AddId(id);
         }

         if(ValueChanged != null)
         {
            ValueChanged(this, new EventArgs());
         }
      }

      public void RemoveAction(Object sender, uint id)
      {
         foreach(FkIdsCfg i in actionsIdsCfgs)
         {
            i.RemoveId(id);
         }

         if(ValueChanged != null)
         {
            ValueChanged(this, new EventArgs());
         }
      }

      public List<ActionCfgItem> GetActionCfgItems(Object sender)
      {
         return this.GetActionCfgItems();
      }

      private void PopulateControls()
      {
         this.actionIdsCtrl.Values = GetActionCfgItems();
      }

      /// <summary>
      /// Same merge as in the actions control: distinct ids from all sets, unknown ids dropped,
      /// items sorted by action name.
      /// </summary>
      private List<ActionCfgItem> GetActionCfgItems()
      {
         IEnumerable<uint> actionIds = 
            actionsIdsCfgs.SelectMany(e => e.Ids, (e, a) => a).Distinct();

         List<ActionCfgItem> actionsCfgItems = new List<ActionCfgItem>();

         foreach(uint actionId in actionIds)
         {
            ActionCfg actionCfg = this.dats.ActionsDat.GetItem(actionId);

            if(actionCfg != null)
            {
               actionsCfgItems.Add(new ActionCfgItem(actionCfg, GetCheckState(actionCfg)));
            }
         }

         return actionsCfgItems.OrderBy(i => i.ActionCfg.Name).ToList<ActionCfgItem>();
      }

      /// <summary>
      /// Returns Checked when all sets hold the id, and Unchecked when none do or there are no
      /// sets. Returns Indeterminate once both cases are seen; for example, sets {2} and {2} give
      /// Checked for id 2.
      /// </summary>
      private CheckState GetCheckState(ActionCfg actionCfg)
      {
         bool noneChecked = false;
         bool someChecked = false;

         CheckState state = CheckState.Unchecked;

         foreach(FkIdsCfg i in actionsIdsCfgs)
         {
            if(i.ContainsId(actionCfg.Id))
            {
               someChecked = true;
               state = CheckState.Checked;
            }
            else
            {
               noneChecked = true;
               state = CheckState.Unchecked;
            }

            if(someChecked && noneChecked)
            {
               state = CheckState.Indeterminate;
               break;
            }
         }

         return state;
      }
   }
}
