/*
 * Interface contract for a view model that carries three selectors side by side: one for hosts,
 * one for host groups and a tree-based group selector.
 */
namespace ServerManagerLibrary
{
    public interface ISelectAssignmentsViewModel
    {
        SelectHostsViewModel SelectHostsVM { get; }
        SelectHostGroupsViewModel SelectHostGroupsVM { get; }
        BaseSelectGroupTreeNodeViewModel<GroupViewModel> SelectGroupsVM { get; }
    }
}
