/*
 * Holds the set of action ids that a configured item fires, together with its ActionRulesCfg. It
 * persists both as a version byte followed by the id set and then the rules. Instances come from
 * the default constructor, a copy constructor, a BinaryReader, or one of several legacy
 * configuration types whose ids are translated through an actionMappings table. FireActions walks
 * the stored ids, resolves each one through actionData.Dats.ActionsDat and runs it, while
 * References and RemoveReference let callers check for or drop a single action id. IsDirty
 * combines this object's own flag with those of its two members.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Export;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Cfgs;
using System.Reflection; //IsDirty

namespace ServerManager.Lib.Actions
{
   [Serializable()]
   public class ActionsCfg : BaseCfg
   {
      /// <summary>
      /// Ids of ActionCfg items held in ActionsDat; FireActions, References and RemoveReference all
      /// work against this set.
      /// </summary>
      private FkIdsCfg actionIdsCfg;
      private ActionRulesCfg actionRulesCfg;

      /// <summary>
      /// The only stream version accepted: the reader rejects 0 and anything above this value.
      /// </summary>
      private const byte VERSION_1 = 1;

      /// <summary>
      /// A new object is marked both new and dirty so that a first save writes it; SetDefaultValues
      /// supplies default rules through the property setter.
      /// </summary>
      public ActionsCfg()
      {
         actionIdsCfg = new FkIdsCfg();
         this.SetDefaultValues();
         isNew = true;
         isDirty = true;
      }

      /// <summary>
      /// Builds new id-set and rules objects from those of cfg rather than sharing cfg's instances.
      /// </summary>
      public ActionsCfg(ActionsCfg cfg) : base(cfg)
      {
         this.actionIdsCfg = new FkIdsCfg(cfg.ActionIdsCfg);
         this.actionRulesCfg = new ActionRulesCfg(cfg.ActionRulesCfg);
      }

      public ActionsCfg(BinaryReader br)
      {
         // Reads in the same order SerializeOut writes: version byte, id set, rules.
         byte version = br.ReadByte();
         if(version > VERSION_1 || version == 0)
         {
            throw new Exception("ActionsCfg: Invalid version");
         }

         actionIdsCfg = new FkIdsCfg(br);
         actionRulesCfg = new ActionRulesCfg(br);
      }

      /// <summary>
      /// Keeps only ids present in actionMappings and stores the mapped action's Id, silently
      /// dropping unmapped ids. Example: legacy ids {3, 7} with only 3 mapped to an action whose Id
      /// is 12 give the set {12}.
      /// </summary>
      public ActionsCfg(SM.Cfg.ActionsCfg legacyActionsCfg, SM.Cfg.ActionRulesCfg legacyActionRulesCfg, Dictionary<uint, ActionCfg> actionMappings) : this()
      {
         foreach (uint oldActionId in legacyActionsCfg.ActionIds)
         {
            if(actionMappings.ContainsKey(oldActionId))
            {
               this.actionIdsCfg.AddId(actionMappings[oldActionId].Id);
            }
         }

         // Replaces the default rules set by this() with rules built from the legacy rules.
         this.actionRulesCfg = new ActionRulesCfg(legacyActionRulesCfg);
      }

      /// <summary>
      /// Same id translation as the constructor above, for a different legacy source type.
      /// </summary>
      public ActionsCfg(SM.DiskMonitor.Lib.ActionsCfg legacyActionsCfg, SM.Cfg.ActionRulesCfg legacyActionRulesCfg, Dictionary<uint, ActionCfg> actionMappings) : this()
      {
         foreach (uint oldActionId in legacyActionsCfg.ActionIds)
         {
            if (actionMappings.ContainsKey(oldActionId))
            {
               this.actionIdsCfg.AddId(actionMappings[oldActionId].Id);
            }
         }

         this.actionRulesCfg = new ActionRulesCfg(legacyActionRulesCfg);
      }

      public ActionsCfg(SM.ISM.Lib.Monitors9.BaseMonitorCfg9 legacyCfg, Dictionary<uint, ActionCfg> actionMappings) : this()
      {
         foreach (uint oldActionId in legacyCfg.ActionIds)
         {
            if(actionMappings.ContainsKey(oldActionId))
            {
               this.actionIdsCfg.AddId(actionMappings[oldActionId].Id);
            }
         }

         // ISM 9 monitors had no action rules: the defaults of this() stand.
      }

      /// <summary>
      /// Ids are translated as above, and the rules are built from the idle-file configuration
      /// itself.
      /// </summary>
      public ActionsCfg(SM.LogManager.Lib.Logs.IdleFileCfg legacyIdleFileCfg, Dictionary<uint, ActionCfg> actionMappings) : this()
      {
         foreach (uint oldActionId in legacyIdleFileCfg.ActionIds)
         {
            if(actionMappings.ContainsKey(oldActionId))
            {
               this.actionIdsCfg.AddId(actionMappings[oldActionId].Id);
            }
         }

         this.actionRulesCfg = new ActionRulesCfg(legacyIdleFileCfg);
      }

      /// <summary>
      /// Same translation again, with the rules built from the size configuration.
      /// </summary>
      public ActionsCfg(SM.LogManager.Lib.Logs.SizeCfg legacyCfg, Dictionary<uint, ActionCfg> actionMappings) : this()
      {
         foreach (uint oldActionId in legacyCfg.ActionIds)
         {
            if (actionMappings.ContainsKey(oldActionId))
            {
               this.actionIdsCfg.AddId(actionMappings[oldActionId].Id);
            }
         }

         this.actionRulesCfg = new ActionRulesCfg(legacyCfg);
      }

      public void SetDefaultValues()
      {
         this.ActionRulesCfg = new ActionRulesCfg();
      }

      //===============================================================================

      public override bool IsDirty
      {
         // Reports true if this object or either member has unsaved changes, so an edit made
         // directly inside the id set or the rules is seen without touching this object's flag.
         get
         {
            if (isDirty)
               return true;

            if (actionIdsCfg.IsDirty)
               return true;

            if (actionRulesCfg.IsDirty)
               return true;

            return base.isDirty;
         }
         set
         {
            base.IsDirty = value;
         }
      }
      //===============================================================================

      public FkIdsCfg ActionIdsCfg
      {
         get { return actionIdsCfg; }
         // Replacing either member marks this object dirty.
         set { actionIdsCfg = value; isDirty = true; }
      }

      public ActionRulesCfg ActionRulesCfg
      {
         get { return actionRulesCfg; }
         set { actionRulesCfg = value; isDirty = true; }
      }

      public override void SerializeOut(BinaryWriter bw)
      {
         // The version goes first so the BinaryReader constructor can check it before reading the
         // members.
         bw.Write(VERSION_1);
         actionIdsCfg.SerializeOut(bw);
         actionRulesCfg.SerializeOut(bw);
         // Both flags are cleared only after both members have been written; if a member throws,
         // they stay set.
         isDirty = false;
         isNew = false;
      }

      /// <summary>
      /// Compares only the id sets and the rules; base fields take no part in equality.
      /// </summary>
      public override bool Equals(Object obj)
      {
         if(ReferenceEquals(this, obj))
            return true;

         ActionsCfg cfg = (obj as ActionsCfg);

         if(cfg == null)
            return false;

         if(!this.actionIdsCfg.Equals(cfg.ActionIdsCfg))
            return false;

         if(!this.actionRulesCfg.Equals(cfg.ActionRulesCfg))
            return false;

         return true;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      public override void ValidateConfiguration()
      {
         this.actionRulesCfg.ValidateConfiguration();
      }

      /// <summary>
      /// Runs each stored action in turn, with actionData.ActionId set to that action's id. Ids
      /// with no matching item in ActionsDat are skipped. An exception from one action is reported
      /// to observer at Error priority, and the remaining actions still run.
      /// </summary>
      public void FireActions(ActionData actionData, HtmlTemplateCfg htmlTemplate, IStatus observer)
      {
         foreach (uint actionId in actionIdsCfg.Ids)
         {
            try
            {
               actionData.ActionId = actionId;

               ActionCfg actionCfg = actionData.Dats.ActionsDat.GetItem(actionId);

               if(actionCfg != null)
               {
                  actionCfg.Execute(actionData, htmlTemplate.FullPath, observer);
               }
            }
            catch(Exception ex)
            {
               observer.Status(Priority.Error, String.Format("Unable to fire action.  {0}", ex.Message));
            }
         }
      }

      /// <summary>
      /// Matches by Id only.
      /// </summary>
      public bool References(ActionCfg actionCfg)
      {
         return this.actionIdsCfg.ContainsId(actionCfg.Id);
      }

      /// <summary>
      /// Drops the id from the set; the ActionCfg itself is not touched.
      /// </summary>
      public void RemoveReference(ActionCfg actionCfg)
      {
         this.actionIdsCfg.RemoveId(actionCfg.Id);
      }
   }
}
