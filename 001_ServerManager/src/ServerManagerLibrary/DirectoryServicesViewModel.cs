/*
 * Serves as the directory services root of the explorer tree and builds its children. It passes
 * ExplorerObjectTypes.directoryServices to the base class and supplies factories for group nodes
 * and for DirectoryServiceViewModel object nodes. New asks the shared ConfigureDirectoryService
 * command to create a service. DefaultValue gives the Id of the first stored model, or null when
 * none exist.
 */
using System;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class DirectoryServicesViewModel : BaseGroupAssigmentsViewModel<DirectoryServiceModel, DirectoryServiceViewModel, DirectoryServiceGroupViewModel>
    {
        public DirectoryServicesViewModel() : base(ExplorerObjectTypes.directoryServices)
        {
            ImageStyle = "DSTreeNodeStyle";
            Text = Resources.NODE_DIRECTORY_SERVICES_NAME; 
        }

        public override void New(object sender)
        {
            try
            {
                Commands.ConfigureDirectoryService.Invoke(this);
            }
            catch (Exception ex)
            {
                // Failures while starting configuration are only written to the console, and the
                // user sees no message.
                Console.WriteLine(ex);
            }
        }

        public override GroupModel GetGroupModel(uint? id)
        {
            return GetGroupModel(id, ExplorerObjectTypes.directoryServices);
        }

        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parentVM, GroupModel model)
        {
            return new DirectoryServiceGroupViewModel(parentVM, model, true);
        }

        public override TreeNodeViewModel CreateObjectViewModel(TreeNodeViewModel parentVM, BaseGroupAssignmentModel model, bool isLastNode)
        {
            // The cast assumes that every object model under this node is a DirectoryServiceModel;
            // any other type throws InvalidCastException.
            return new DirectoryServiceViewModel(parentVM, (DirectoryServiceModel)model, isLastNode);
        }

        /// <summary>
        /// Used to populate the combobox to select a directory service.
        /// </summary>
        public uint? DefaultValue
        {
            get
            {
                // Returns on the first pair the enumeration yields, so the result is the Id of
                // whichever model objectModels lists first.
                foreach (KeyValuePair<uint, DirectoryServiceModel> pair in objectModels)
                {
                    return pair.Value.Id;
                }

                // Reached only when objectModels is empty; callers then get no default selection.
                return null;
            }
        }
    }
}
