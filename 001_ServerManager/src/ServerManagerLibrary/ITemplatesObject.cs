/*
 * CRUD contract for templates, extended with reads of child nodes, enabling by name, and
 * assignment in both directions: one template to many host groups or one host group to many
 * templates. Each assignment call takes a link flag. Child creation and deletion are reported
 * through two events that share one delegate type.
 */
using System;

namespace ServerManagerLibrary
{
    public interface ITemplatesObject : ICrudObject<TemplateModel>
    {
        NodeModel[] GetChildren(object sender, TemplateModel model);
        void UnassignAll(object sender, UInt32 templateId);
        void UnassignTemplateFromHostGroup(object sender, UInt32 templateId, UInt32 hostGroupId);
        void AssignTemplatesToHostGroup(object sender, UInt32 hostGroupId, UInt32[] templateIds, bool link);
        void AssignHostGroupsToTemplate(object sender, UInt32 templateId, UInt32[] hostGroupIds, bool link);
        event TemplateChildItemUpdatedDelegate ChildItemCreatedEvent;
        event TemplateChildItemUpdatedDelegate ChildItemDeletedEvent;
        void Enable(object sender, string name, ExecutionEnabledModel executionEnabledModel);
    }
}
