/*
 * Declares group storage operations: create, read, update and delete, with Create returning a
 * GroupModel and Update a uint. Six readers return AssignmentsModel links among hosts, host
 * groups, templates and reports. Assignment changes work between a host group node and a target
 * group node, and two events report child items created and deleted.
 */
namespace ServerManagerLibrary
{
    public interface IGroupsObject
    {
        GroupModel Create(object sender, GroupModel model);
        GroupModel[] Read(object sender);
        uint Update(object sender, GroupModel model);
        void Delete(object sender, uint id);
        AssignmentsModel ReadHostTemplateGroupLinks(object sender);
        AssignmentsModel ReadHostGroupTemplateLinks(object sender);
        AssignmentsModel ReadHostReportGroupLinks(object sender);
        AssignmentsModel ReadHostGroupReportLinks(object sender);
        AssignmentsModel ReadHostGroupTemplateGroupLinks(object sender);
        AssignmentsModel ReadHostGroupReportGroupLinks(object sender);
        void AssignHostGroupToTargetGroup(object sender, NodeModel hostGroupNode, NodeModel targetGroupNode);
        void UnassignHostGroupFromTargetGroup(object sender, NodeModel hostGroupNode, NodeModel targetGroupNode);
        void UnassignAll(object sender, uint groupId);

        event GroupItemCreatedDelegate ChildItemCreatedEvent;
        event GroupItemDeletedDelegate ChildItemDeletedEvent;
    }
}
