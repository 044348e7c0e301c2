/*
 * Root Actions node of the explorer tree, built on the generic group-assignment base with action,
 * action view model and action group types. It sets its icon style, text and tooltip, and routes
 * New to MainViewModel.CreateAction. It supplies factories for group and action nodes. It also
 * gathers sorted, distinct email addresses and phone numbers from all actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerManagerLibrary {
    public class ActionsViewModel : BaseGroupAssigmentsViewModel<ActionModel, ActionViewModel, ActionGroupViewModel> {
        public ActionsViewModel()
            : base(ExplorerObjectTypes.actions) {
            ImageStyle = "ActionTreeNodeStyle";
            Text = Resources.ACTIONS;
            Tooltip = Resources.NODE_ACTIONS_TOOLTIP;
        }

        public override void New(object sender) {
            try {
                MainViewModel.Instance.CreateAction(this);
            } catch(Exception ex) {
                Commands.DisplayException(ex);
            }
        }

        public override GroupModel GetGroupModel(uint? id) {
            return GetGroupModel(id, ExplorerObjectTypes.actions);
        }

        /// <summary>
        /// Scans every stored action and keeps only email actions; the SortedSet removes duplicates
        /// and orders ordinally by default, e.g. address lists {b, a} and {a} give a, b.
        /// </summary>
        public IEnumerable<string> GetDistinctAddresses() {
            SortedSet<string> ret = new SortedSet<string>();
            foreach(var kvp in objectModels) {
                var email = kvp.Value.TypeModel as EmailActionModel;
                if(email != null) {
                    foreach(var address in email.Addresses.Items) {
                        if(!ret.Contains(address)) {
                            ret.Add(address);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Same as GetDistinctAddresses, but over SMS actions and their phone numbers.
        /// </summary>
        public IEnumerable<string> GetDistinctPhoneNumbers() {
            SortedSet<string> ret = new SortedSet<string>();
            foreach(var kvp in objectModels) {
                var sms = kvp.Value.TypeModel as SmsActionModel;
                if(sms != null) {
                    foreach(var number in sms.PhoneNumbers.Items) {
                        if(!ret.Contains(number)) {
                            ret.Add(number);
                        }
                    }
                }
            }
            return ret;
        }

        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parentVM, GroupModel model) {
            return new ActionGroupViewModel(parentVM, model);
        }

        public override TreeNodeViewModel CreateObjectViewModel(TreeNodeViewModel parentVM, BaseGroupAssignmentModel model, bool isLastNode) {
            // The model is cast to ActionModel, so any other model type throws
            // InvalidCastException.
            return new ActionViewModel(parentVM, (ActionModel)model, isLastNode);
        }
    }
}
