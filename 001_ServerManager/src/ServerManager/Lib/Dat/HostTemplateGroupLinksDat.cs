/*
 * Stores links between individual hosts and template groups in "hosttemplategrouplinks.dat"
 * through BaseLinksDat, with host ids as keys and template group ids as values. Methods unwrap
 * configuration Ids and delegate to the base. Id lists are resolved to configurations through
 * HostsDat, TemplateGroupsDat or a supplied HostsDat. Only template groups are walked recursively
 * on removal; a host is removed as a single key.
 */
using System.Collections.Generic;
using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
namespace ServerManager.Lib.Dat
{
    public class HostTemplateGroupLinksDat : BaseLinksDat
    {
    //- Constructors --------------------------------------------------------
        public HostTemplateGroupLinksDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }
        //---------------------------------------------------------------------
        public HostTemplateGroupLinksDat(Dats dats)
            : base(dats, "hosttemplategrouplinks.dat")
        {
        }
        //---------------------------------------------------------------------
        public HostTemplateGroupLinksDat(HostTemplateGroupLinksDat hostTemplateGroupLinksDat)
            : base(hostTemplateGroupLinksDat)
        {
        }
    //- Properties ----------------------------------------------------------
        //---------------------------------------------------------------------
        public override DatFileTypes FileType
        {
            get { return DatFileTypes.HostTemplateGroupLinksDat; }
        }
    //- Methods -------------------------------------------------------------
        //---------------------------------------------------------------------
        public void CopyGroups(HostCfg target, HostCfg source, bool save)
        {
            // Copies the source host's template group links onto the target host through the base
            // CopyKeys; both arguments are host ids.
            CopyKeys(target.Id, source.Id, save);
        }
        //---------------------------------------------------------------------
        public List<HostCfg> GetAssignedHosts(TemplateGroupCfg templateGroupCfg)
        {
            // Host ids linked to the template group are resolved through the shared HostsDat.
            return dats.HostsDat.GetItems(GetKeys(templateGroupCfg.Id));
        }
        //---------------------------------------------------------------------
        public List<HostCfg> GetAssignedHosts(TemplateGroupCfg templateGroupCfg, HostsDat hostsDat)
        {
            return hostsDat.GetItems(GetKeys(templateGroupCfg.Id));
        }
        //---------------------------------------------------------------------
        public List<BaseGroupCfg> GetAssignedTemplateGroups(HostCfg cfg)
        {
            return dats.TemplateGroupsDat.GetItems(GetValues(cfg.Id));
        }
        //---------------------------------------------------------------------
        public bool IsAssigned(HostCfg hostCfg, TemplateGroupCfg templateGroupCfg)
        {
            return IsAssigned(hostCfg.Id, templateGroupCfg.Id);
        }
        //---------------------------------------------------------------------
        public bool AddItem(HostCfg hostCfg, TemplateGroupCfg templateGroupCfg, bool save)
        {
            // Returns the base AddItem result unchanged.
            return AddItem(hostCfg.Id, templateGroupCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void MoveHost(TemplateGroupCfg srcGroupCfg, TemplateGroupCfg destGroupCfg, HostCfg hostCfg, bool save)
        {
            // A null source just adds the link. Unlike the other move methods, the save flag is
            // passed through, so the caller decides whether the move is written.
            if (srcGroupCfg != null)
            {
                RemoveItem(hostCfg, srcGroupCfg, false);
            }
            AddItem(hostCfg, destGroupCfg, save);
        }
        //---------------------------------------------------------------------
        public void MoveTemplateGroup(HostCfg srcHostCfg, HostCfg destHostCfg, TemplateGroupCfg templateGroupCfg)
        {
            // This move always saves, through the final AddItem.
            if (srcHostCfg != null)
            {
                RemoveItem(srcHostCfg, templateGroupCfg, false);
            }
            AddItem(destHostCfg, templateGroupCfg, true);
        }
        //---------------------------------------------------------------------
        public void RemoveHost(HostCfg hostCfg, bool save)
        {
            // Removes every template group link of the host; the save flag goes straight to the
            // base.
            RemoveKeyItem(hostCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void RemoveItem(HostCfg hostCfg, TemplateGroupCfg templateGroupCfg, bool save)
        {
            RemoveItem(hostCfg.Id, templateGroupCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void RemoveTemplateGroup(TemplateGroupCfg templateGroupCfg, bool save)
        {
            // Descendant template groups are unlinked first with save false, then this group, then
            // one optional Save.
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
    }
}
