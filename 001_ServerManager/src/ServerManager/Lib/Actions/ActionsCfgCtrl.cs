/*
 * User control that edits one or several ActionsCfg objects at once, using a SelectActionsCtrl for
 * the action ids and an ActionRulesCfgCtrl for the rules. Setting Values or Value stores the list
 * and refills both child controls. Adding or removing an action applies to every object in the
 * list and raises ValueChanged, as does any change reported by the rules control. Initialize must
 * run before the list holds any action ids, because item lookup goes through the stored Dats.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.Actions
{
   public partial class ActionsCfgCtrl : ServerManager.Lib.Forms.CBCtrl, IActionsCfgImpl
   {
      private Dats dats;
      /// <summary>
      /// The objects edited together; neither setter leaves this null.
      /// </summary>
      private List<ActionsCfg> cfgs = new List<ActionsCfg>();

      public event EventHandler ValueChanged;

      public ActionsCfgCtrl()
      {
         InitializeComponent();
      }

      public void Initialize(ServerManager.Lib.Dat.Dats dats)
      {
         this.dats = dats;
         // Hands this control to the selection control as its IActionsCfgImpl.
         this.selectActionsCtrl.Initialize(dats, this);
      }

      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public List<ActionsCfg> Values
      {
         get { return cfgs; }
         // Null is stored as an empty list, so the other members need no null checks.
         set { if(value == null) { cfgs = new List<ActionsCfg>(); } else { cfgs = value; } PopulateControls(); }
      }

      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public ActionsCfg Value
      {
         // Returns only the first object when several are being edited, or null when there are
         // none.
         get { if(cfgs != null && cfgs.Count > 0) { return cfgs[0]; } else { return null; } }
         set
         {
            cfgs = new List<ActionsCfg>();

            if(value != null)
            {
               cfgs.Add(value);
            }

            PopulateControls();
         }
      }

      private void actionRulesCfgCtrl_ValueChanged(object sender, EventArgs e)
      {
         if(ValueChanged != null)
         {
            ValueChanged(this, e);
         }
      }

      /// <summary>
      /// The sender is not used; the id goes into every edited object, so one check in the shared
      /// view applies to all of them.
      /// </summary>
      public void AddAction(Object sender, uint id)
      {
         foreach(ActionsCfg i in cfgs)
         {
            i.ActionIdsCfg.AddId(id);
         }

         if(ValueChanged != null)
         {
            ValueChanged(this, new EventArgs());
         }
      }

      public void RemoveAction(Object sender, uint id)
      {
         foreach(ActionsCfg i in cfgs)
         {
            i.ActionIdsCfg.RemoveId(id);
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

      /// <summary>
      /// Builds one item per distinct action id found across all edited objects, skips ids with no
      /// action in ActionsDat, and sorts the items by action name.
      /// </summary>
      private List<ActionCfgItem> GetActionCfgItems()
      {
         IEnumerable<uint> actionIds = 
            cfgs.SelectMany(i => i.ActionIdsCfg.Ids, (i, n) => n).Distinct();

         IEnumerable<FkIdsCfg> actionCfgs = 
            cfgs.Select(i => i.ActionIdsCfg);

         List<ActionCfgItem> actionsCfgItems = new List<ActionCfgItem>();

         foreach(uint actionId in actionIds)
         {
            ActionCfg actionCfg = this.dats.ActionsDat.GetItem(actionId);

            if(actionCfg != null)
            {
               actionsCfgItems.Add(new ActionCfgItem(actionCfg, GetCheckState(actionCfg, actionCfgs.ToList())));
            }
         }

         return actionsCfgItems.OrderBy(i => i.ActionCfg.Name).ToList<ActionCfgItem>();
      }

      /// <summary>
      /// Returns Checked if every set holds the id, Unchecked if none do, and Indeterminate as soon
      /// as both cases have been seen. Example: sets A{5}, B{}, C{5} for id 5 give Checked after A,
      /// then Indeterminate at B, where the loop stops. An empty list gives Unchecked.
      /// </summary>
      private CheckState GetCheckState(ActionCfg actionCfg, List<FkIdsCfg> actionCfgs)
      {
         bool noneChecked = false;
         bool someChecked = false;

         CheckState state = CheckState.Unchecked;

         foreach(FkIdsCfg i in actionCfgs)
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

      private void PopulateControls()
      {
         // Checkboxes are shown only when more than one object is being edited.
         this.selectActionsCtrl.ShowCheckBoxes = (cfgs.Count > 1);
         this.selectActionsCtrl.Values = GetActionCfgItems();

         IEnumerable<ActionRulesCfg> actionRulesCfgs = cfgs.Select(i => i.ActionRulesCfg);
         // The rules control receives the rules of every edited object.
         actionRulesCfgCtrl.Value = actionRulesCfgs.ToList();
      }
   }
}
