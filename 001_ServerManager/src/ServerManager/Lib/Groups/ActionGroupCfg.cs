/*
 * An action group whose child groups come from the shared ActionGroupsDat by this group's id. Its
 * actions are collected depth-first over all descendants, and actions already in the list are
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Groups
{
    public class ActionGroupCfg : BaseGroupCfg
    {
        #region	CONSTRUCTORS

        /// <summary>
        /// The name constructor marks the group new and dirty, and the parent constructor stores
        /// the parent's Id, or 0 when parent is null.
        /// </summary>
        public ActionGroupCfg(Dats dats, String name) : base(dats, name) { }
        public ActionGroupCfg(Dats dats, String name, ActionGroupCfg parent) : base(dats, name, parent) { }
        public ActionGroupCfg(Dats dats, BinaryReader br) : base(dats, br) { }
        public ActionGroupCfg(Dats dats, ActionGroupCfg cfg) : base(dats, cfg, false) { }
        #endregion CONSTRUCTORS

        /// <summary>
        /// Looked up again on every access, so it reflects the dat's current contents.
        /// </summary>
        public override List<BaseGroupCfg> Children { get { return dats.ActionGroupsDat.GetChildren(this.id); } }

        /// <summary>
        /// Collects actions in this group and in all of its child groups, at any depth, each once.
        /// </summary>
        public List<ActionCfg> GetAssignedActionTree()
        {
            // The group's own actions start the list. Only actions added from child groups are
            // checked against it for duplicates.
            List<ActionCfg> results = dats.ActionsDat.GetItems(this);
            foreach (ActionGroupCfg actionGroupCfg in this.Children) { RecurseActionGroups(actionGroupCfg, results); }
            return results;
        }

        private void RecurseActionGroups(ActionGroupCfg actionGroupCfg, List<ActionCfg> results)
        {
            foreach (ActionCfg actionCfg in dats.ActionsDat.GetItems(actionGroupCfg))
            {
                // Contains is a linear scan, so the total cost grows with the square of the action
                // count.
                if (!results.Contains(actionCfg)) { results.Add(actionCfg); }
            }
            // Goes depth-first: all of a child's descendants are visited before its next sibling.
            foreach (ActionGroupCfg childGroupCfg in actionGroupCfg.Children) { RecurseActionGroups(childGroupCfg, results); }
        }
    }
}
