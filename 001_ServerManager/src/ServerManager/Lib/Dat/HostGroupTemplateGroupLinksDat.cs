/*
 * Stores links between host groups and template groups in "hostgrouptemplategrouplinks.dat"
 * through the BaseLinksDat link store. Host group ids are the keys and template group ids the
 * values, as the AddItem and lookup calls pair them. The typed methods unwrap Ids, delegate to the
 * base, and resolve id lists back to configurations through the shared Dats collection or a
 * HostGroupsDat passed in. Move and remove operations run their individual steps with save false
 * and save once at the end. Removing a group also walks its Children recursively, so a whole
 * subtree loses its links.
 */
using System.Collections.Generic;
using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
namespace ServerManager.Lib.Dat
{
    public class HostGroupTemplateGroupLinksDat : BaseLinksDat
    {
    //- Constructors --------------------------------------------------------
        public HostGroupTemplateGroupLinksDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }
        //---------------------------------------------------------------------
        public HostGroupTemplateGroupLinksDat(Dats dats)
            : base(dats, "hostgrouptemplategrouplinks.dat")
        {
        }
        //---------------------------------------------------------------------
        public HostGroupTemplateGroupLinksDat(HostGroupTemplateGroupLinksDat hostGroupTemplateGroupLinksDat)
            : base(hostGroupTemplateGroupLinksDat)
        {
        }
    //- Properties ----------------------------------------------------------
        //---------------------------------------------------------------------
        public override DatFileTypes FileType
        {
            get { return DatFileTypes.HostGroupTemplateGroupLinksDat; }
        }
    //- Methods -------------------------------------------------------------
        //---------------------------------------------------------------------
        public List<BaseGroupCfg> GetAssignedHostGroups(TemplateGroupCfg templateGroupCfg)
        {
            // Keys linked to the template group's id are resolved to configurations through the
            // shared HostGroupsDat.
            return dats.HostGroupsDat.GetItems(GetKeys(templateGroupCfg.Id));
        }
        //---------------------------------------------------------------------
        public List<BaseGroupCfg> GetAssignedHostGroups(TemplateGroupCfg templateGroupCfg, HostGroupsDat hostGroupsDat)
        {
            // Same lookup, but resolved against the supplied HostGroupsDat rather than the one
            // held in dats.
            return hostGroupsDat.GetItems(GetKeys(templateGroupCfg.Id));
        }
        //---------------------------------------------------------------------
        public List<BaseGroupCfg> GetAssignedTemplateGroups(HostGroupCfg hostGroupCfg)
        {
            // Values linked to the host group's id are resolved through the shared
            // TemplateGroupsDat.
            return dats.TemplateGroupsDat.GetItems(GetValues(hostGroupCfg.Id));
        }
        //---------------------------------------------------------------------
        public bool IsAssigned(HostGroupCfg hostGroupCfg, TemplateGroupCfg templateGroupCfg)
        {
            return IsAssigned(hostGroupCfg.Id, templateGroupCfg.Id);
        }
        //---------------------------------------------------------------------
        public void AddItem(HostGroupCfg hostGroupCfg, TemplateGroupCfg templateGroupCfg, bool save)
        {
            AddItem(hostGroupCfg.Id, templateGroupCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void MoveHostGroup(TemplateGroupCfg srcTemplateGroupCfg, TemplateGroupCfg destTemplateGroupCfg, HostGroupCfg hostGroupCfg)
        {
            // With a known source, only that one link is removed. With a null source, the host
            // group and every descendant group lose all their template group links before the new
            // link is added. The final add saves, so the whole move is written once.
            if (srcTemplateGroupCfg != null)
            {
                RemoveItem(hostGroupCfg, srcTemplateGroupCfg, false);
            }
            else
            {
                RemoveHostGroup(hostGroupCfg, false);
            }
            AddItem(hostGroupCfg, destTemplateGroupCfg, true);
        }
        //---------------------------------------------------------------------
        public void MoveHostGroup(TemplateGroupCfg destGroupCfg, HostGroupCfg hostGroupCfg)
        {
            // Drops every template group link of this host group, but not of its children, before
            // linking it to the destination and saving.
            RemoveKeyItem(hostGroupCfg.Id, false);
            AddItem(hostGroupCfg, destGroupCfg, true);
        }
        //---------------------------------------------------------------------
        public void MoveTemplateGroup(HostGroupCfg srcGroupCfg, HostGroupCfg destGroupCfg, TemplateGroupCfg templateGroupCfg)
        {
            // Mirror of MoveHostGroup: a null source removes the template group and all its
            // descendants from every host group.
            if (srcGroupCfg != null)
            {
                RemoveItem(srcGroupCfg, templateGroupCfg, false);
            }
            else
            {
                RemoveTemplateGroup(templateGroupCfg, false);
            }
            AddItem(destGroupCfg, templateGroupCfg, true);
        }
        //---------------------------------------------------------------------
        public void MoveTemplateGroup(HostGroupCfg destGroupCfg, TemplateGroupCfg templateGroupCfg)
        {
            // Removes all links of this template group, but not of its children, then adds the new
            // link and saves.
            RemoveValueItem(templateGroupCfg.Id, false);
            AddItem(destGroupCfg, templateGroupCfg, true);
        }
        //---------------------------------------------------------------------
        public void RemoveHostGroup(HostGroupCfg hostGroupCfg, bool save)
        {
            // Children are processed depth-first with save false, then this group's own links are
            // removed. For example, a group with two child groups, each without children, produces
            // three RemoveKeyItem calls and at most one Save.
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
        public void RemoveTemplateGroup(TemplateGroupCfg templateGroupCfg, bool save)
        {
            // Same recursive pattern on the value side, removing the template group's whole
            // subtree from every host group.
            foreach (TemplateGroupCfg child in templateGroupCfg.Children)
            {
                RemoveTemplateGroup(child, false);
            }
            RemoveValueItem(templateGroupCfg.Id, false);
            if (save)
            {
                Save();
            }
        }
        //---------------------------------------------------------------------
        public void RemoveItem(HostGroupCfg hostGroupCfg, TemplateGroupCfg templateGroupCfg, bool save)
        {
            RemoveItem(hostGroupCfg.Id, templateGroupCfg.Id, save);
        }
    }
}
