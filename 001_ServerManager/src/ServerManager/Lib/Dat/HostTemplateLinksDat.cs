/*
 * Stores links between individual hosts and templates in "hosttemplatelinks.dat" through
 * BaseLinksDat, with host ids as keys and template ids as values. The methods translate
 * configurations to Ids and forward to the base to add, remove, copy and look up links. Id lists
 * are turned back into configurations through the shared HostsDat and TemplatesDat or a supplied
 * HostsDat. ReplaceHosts writes templates' edited host assignments back in bulk and clears each
 * template's change flag. Move methods save through their final AddItem.
 */
using System.Collections.Generic;
using System.Linq;
using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Templates;
namespace ServerManager.Lib.Dat
{
    public class HostTemplateLinksDat : BaseLinksDat
    {
    //- Constructors --------------------------------------------------------
        public HostTemplateLinksDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }
        //---------------------------------------------------------------------
        public HostTemplateLinksDat(Dats dats)
            : base(dats, "hosttemplatelinks.dat")
        {
        }
        //---------------------------------------------------------------------
        public HostTemplateLinksDat(HostTemplateLinksDat hostTemplateLinksDat)
            : base(hostTemplateLinksDat)
        {
        }
    //- Properties ----------------------------------------------------------
        //---------------------------------------------------------------------
        public override DatFileTypes FileType
        {
            get { return DatFileTypes.HostTemplateLinksDat; }
        }
    //- Methods -------------------------------------------------------------
        //---------------------------------------------------------------------
        public bool ContainsHosts(TemplateCfg templateCfg)
        {
            // Asks the base whether any keys, which are host ids, are recorded for this template
            // id.
            return ContainsKeys(templateCfg.Id);
        }
        //---------------------------------------------------------------------
        public List<HostCfg> GetAssignedHosts(TemplateCfg templateCfg)
        {
            return dats.HostsDat.GetItems(GetKeys(templateCfg.Id));
        }
        //---------------------------------------------------------------------
        public List<HostCfg> GetAssignedHosts(TemplateCfg templateCfg, HostsDat hostsDat)
        {
            return hostsDat.GetItems(GetKeys(templateCfg.Id));
        }
        //---------------------------------------------------------------------
        public List<uint> GetAssignedHostIds(TemplateCfg templateCfg)
        {
            // Host ids linked to the template, without resolving them to configurations.
            return GetKeys(templateCfg.Id);
        }
        //---------------------------------------------------------------------
        public List<uint> GetAssignedHostIds(List<TemplateCfg> templateCfgs)
        {
            // The TemplateCfg array is passed as BasePkIdCfg[] through array covariance, so the
            // base GetKeys overload can collect host ids for all the listed templates in one call.
            BasePkIdCfg[] linkables = templateCfgs.ToArray();
            return GetKeys(linkables);
        }
        //---------------------------------------------------------------------
        public List<uint> GetAssignedTemplateIds(HostCfg hostCfg)
        {
            // Template ids linked to the host, without resolving them to configurations.
            return GetValues(hostCfg.Id);
        }
        //---------------------------------------------------------------------
        public List<TemplateCfg> GetAssignedTemplates(HostCfg hostCfg)
        {
            return dats.TemplatesDat.GetItems(GetValues(hostCfg.Id));
        }
        //---------------------------------------------------------------------
        public bool IsAssigned(HostCfg hostCfg, TemplateCfg templateCfg)
        {
            return IsAssigned(hostCfg.Id, templateCfg.Id);
        }
        //---------------------------------------------------------------------
        public bool AddItem(HostCfg hostCfg, TemplateCfg templateCfg, bool save)
        {
            // Returns whatever the base AddItem reports.
            return AddItem(hostCfg.Id, templateCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void CopyHosts(TemplateCfg target, TemplateCfg source, bool save)
        {
            // Copies through CopyValues with template ids, target first and source second.
            CopyValues(target.Id, source.Id, save);
        }
        //---------------------------------------------------------------------
        public void CopyTemplates(HostCfg target, HostCfg source, bool save)
        {
            // Copies the source host's template links onto the target host through CopyKeys; both
            // are host ids.
            CopyKeys(target.Id, source.Id, save);
        }
        //---------------------------------------------------------------------
        public void MoveTemplate(HostCfg srcHostCfg, HostCfg destHostCfg, TemplateCfg templateCfg)
        {
            // With a null source, only the new link is added; the save happens in AddItem.
            if (srcHostCfg != null)
            {
                RemoveItem(srcHostCfg, templateCfg, false);
            }
            AddItem(destHostCfg, templateCfg, true);
        }
        //---------------------------------------------------------------------
        public void MoveHost(TemplateCfg srcTemplateCfg, TemplateCfg destTemplateCfg, HostCfg hostCfg)
        {
            // Same pattern from the template side: only a known source link is removed before
            // adding and saving.
            if (srcTemplateCfg != null)
            {
                RemoveItem(hostCfg, srcTemplateCfg, false);
            }
            AddItem(hostCfg, destTemplateCfg, true);
        }
        //---------------------------------------------------------------------
        public void ReplaceHosts(List<TemplateCfg> templateCfgs, bool save)
        {
            foreach (TemplateCfg templateCfg in templateCfgs)
            {
                // Each template's AssignedHostIds list replaces its stored host keys without
                // saving, and AssignedHostsIsDirty is reset so the template no longer reports
                // unsaved host assignments. One optional Save follows the loop.
                ReplaceKeys(templateCfg.AssignedHostIds, templateCfg.Id, false);
                templateCfg.AssignedHostsIsDirty = false;
            }
            if (save)
            {
                Save();
            }
        }
        //---------------------------------------------------------------------
        public void RemoveHost(HostCfg hostCfg, bool save)
        {
            // Removes every template link of the host in one base call.
            RemoveKeyItem(hostCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public bool RemoveItem(HostCfg hostCfg, TemplateCfg templateCfg, bool save)
        {
            // Returns the base RemoveItem result.
            return RemoveItem(hostCfg.Id, templateCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void RemoveTemplate(TemplateCfg templateCfg, bool save)
        {
            // Removes every host link of the template in one base call.
            RemoveValueItem(templateCfg.Id, save);
        }
    }
}
