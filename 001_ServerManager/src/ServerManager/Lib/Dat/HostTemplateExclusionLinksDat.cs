using System.Collections.Generic;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// Link table of the templates excluded from a host although a group assigns them; host Ids
    /// are the keys and template Ids are the values.
    /// </summary>
    public class HostTemplateExclusionLinksDat : BaseLinksDat
    {
        public HostTemplateExclusionLinksDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }

        public HostTemplateExclusionLinksDat(Dats dats)
            : base(dats, "hosttemplateexclusionlinks.dat")
        {
        }

        public HostTemplateExclusionLinksDat(HostTemplateExclusionLinksDat hostTemplateExclusionLinksDat)
            : base(hostTemplateExclusionLinksDat)
        {
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.HostTemplateExclusionLinksDat; }
        }

        public List<TemplateCfg> GetAssignedTemplates(HostCfg hostCfg)
        {
            return dats.TemplatesDat.GetItems(GetValues(hostCfg.Id));
        }
    }
}
