/*
 * Exposes three FkIdsCfg lists: host groups, template groups and templates.
 */
using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.Hosts
{
    public interface IHostAssignmentContainer
    {
        FkIdsCfg HostGroupsCfg { get; }
        FkIdsCfg TemplateGroupsCfg { get; }
        FkIdsCfg TemplatesCfg { get; }
    }
}
