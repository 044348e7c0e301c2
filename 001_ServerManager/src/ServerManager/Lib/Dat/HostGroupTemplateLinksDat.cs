/*
 * Stores links between host groups and individual templates in "hostgrouptemplatelinks.dat"
 * through BaseLinksDat, with host group ids as keys and template ids as values. Wrapper methods
 * unwrap the Ids of the configurations passed in and delegate to the base link store. Lookups turn
 * id lists back into configurations through the shared Dats collection or a supplied
 * HostGroupsDat. ReplaceHostGroups writes templates' edited host group assignments back in bulk,
 * clearing each template's change flag and saving once after the whole list.
 */
using System.Collections.Generic;
using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Templates;
namespace ServerManager.Lib.Dat
{
    public class HostGroupTemplateLinksDat : BaseLinksDat
    {
    //- Constructors --------------------------------------------------------
        public HostGroupTemplateLinksDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }
        //---------------------------------------------------------------------
        public HostGroupTemplateLinksDat(Dats dats)
            : base(dats, "hostgrouptemplatelinks.dat")
        {
        }
        //---------------------------------------------------------------------
        public HostGroupTemplateLinksDat(HostGroupTemplateLinksDat hostGroupTemplateLinksDat)
            : base(hostGroupTemplateLinksDat)
        {
        }
    //- Properties ----------------------------------------------------------
        //---------------------------------------------------------------------
        public override DatFileTypes FileType
        {
            get { return DatFileTypes.HostGroupTemplateLinksDat; }
        }
    //- Methods -------------------------------------------------------------
        //---------------------------------------------------------------------
        public bool ContainsHostGroups(TemplateCfg cfg)
        {
            // Asks the base ContainsKeys whether any keys, which are host group ids, are recorded
            // for this template's id.
            return ContainsKeys(cfg.Id);
        }
        //---------------------------------------------------------------------
        public void CopyHostGroups(TemplateCfg target, TemplateCfg source, bool save)
        {
            // Delegates to the base CopyValues with the target's id first and the source's id
            // second; both are template ids.
            CopyValues(target.Id, source.Id, save);
        }
        //---------------------------------------------------------------------
        public List<BaseGroupCfg> GetAssignedHostGroups(TemplateCfg cfg)
        {
            return dats.HostGroupsDat.GetItems(GetKeys(cfg.Id));
        }
        //---------------------------------------------------------------------
        public List<BaseGroupCfg> GetAssignedHostGroups(TemplateCfg cfg, HostGroupsDat hostGroupsDat)
        {
            return hostGroupsDat.GetItems(GetKeys(cfg.Id));
        }
        //---------------------------------------------------------------------
        public List<uint> GetAssignedHostGroupIds(uint templateId)
        {
            // Raw id form of GetAssignedHostGroups, without resolving the ids to configurations.
            return GetKeys(templateId);
        }
        //---------------------------------------------------------------------
        public List<TemplateCfg> GetAssignedTemplates(HostGroupCfg hostGroupCfg)
        {
            return dats.TemplatesDat.GetItems(GetValues(hostGroupCfg.Id));
        }
        //---------------------------------------------------------------------
        public bool IsAssigned(HostGroupCfg hostGroupCfg, TemplateCfg templateCfg)
        {
            return IsAssigned(hostGroupCfg.Id, templateCfg.Id);
        }
        //---------------------------------------------------------------------
        public void AddItem(HostGroupCfg hostGroupCfg, TemplateCfg templateCfg, bool save)
        {
            AddItem(hostGroupCfg.Id, templateCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void MoveHostGroup(TemplateCfg srcTemplateCfg, TemplateCfg destTemplateCfg, HostGroupCfg hostGroupCfg)
        {
            // A null source removes nothing here, unlike the group-links class. The host group
            // keeps its other template links and just gains the destination; the add saves.
            if (srcTemplateCfg != null)
            {
                RemoveItem(hostGroupCfg, srcTemplateCfg, false);
            }
            AddItem(hostGroupCfg, destTemplateCfg, true);
        }
        //---------------------------------------------------------------------
        public void MoveTemplate(HostGroupCfg srcGroupCfg, HostGroupCfg destGroupCfg, TemplateCfg templateCfg)
        {
            // Only a given source link is dropped; then the new link is added and saved.
            if (srcGroupCfg != null)
            {
                RemoveItem(srcGroupCfg, templateCfg, false);
            }
            AddItem(destGroupCfg, templateCfg, true);
        }
        //---------------------------------------------------------------------
        public void RemoveHostGroup(HostGroupCfg hostGroupCfg, bool save)
        {
            // Removes this host group and, recursively, every descendant group from all templates.
            // The removals use save false, so at most one Save runs at the end.
            foreach (HostGroupCfg child in hostGroupCfg.Children)
            {
                RemoveHostGroup(child, false);
            }
            RemoveKeyItem(hostGroupCfg.Id, false);
            if (save)
            {
                Save();
            }
        }
        //---------------------------------------------------------------------
        public void RemoveItem(HostGroupCfg hostGroupCfg, TemplateCfg templateCfg, bool save)
        {
            RemoveItem(hostGroupCfg.Id, templateCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void RemoveTemplate(TemplateCfg templateCfg, bool save)
        {
            // Removes every host group link of the template in one base call, with no walk over
            // child items.
            RemoveValueItem(templateCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void ReplaceHostGroups(List<TemplateCfg> templateCfgs, bool save)
        {
            // Each template's AssignedHostGroupIds list replaces its stored keys with save false,
            // and AssignedHostGroupsIsDirty is then cleared so the template no longer reports
            // pending link changes. The single optional Save runs only after every template is
            // processed.
            foreach (TemplateCfg templateCfg in templateCfgs)
            {
                ReplaceKeys(templateCfg.AssignedHostGroupIds, templateCfg.Id, false);
                templateCfg.AssignedHostGroupsIsDirty = false;
            }
            if (save)
            {
                Save();
            }
        }
    }
}
