/*
 * Contract for a group store: it adds, removes or clears BaseGroupCfg entries and lists them as
 * GroupCfgItem values, and each call passes its sender.
 */
namespace ServerManager.Lib.Groups
{
    public interface IGroupsCfgImpl
    {
        void AddGroup(
                object sender, 
                BaseGroupCfg groupCfg);

        void RemoveGroup(
                object sender, 
                BaseGroupCfg groupCfg);

        void ClearGroups(
                object sender);

        System.Collections.Generic.List<GroupCfgItem> GetGroupCfgItems(
                object sender);
    }
}
