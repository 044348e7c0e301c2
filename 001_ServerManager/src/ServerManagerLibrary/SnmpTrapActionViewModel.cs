/*
 * Wraps a SnmpTrapActionModel for editing, exposing its Message with change notification, checking
 * validity through the model and offering a single test menu entry. The constructor writes a
 * placeholder message into an empty model, so the property and validation always start from that
 * text.
 */
using Helpers;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class SnmpTrapActionViewModel : BaseActionViewModel<SnmpTrapActionModel>
    {
        public override string HelpTopic
        {
            get
            {
                return "Action Snmp Trap Properties";
            }
        }

        public SnmpTrapActionViewModel(ActionModel actionModel, SnmpTrapActionModel model)
            : base(actionModel, model)
        {
            // Null and empty are treated alike, and both get the placeholder token written into
            // the model itself.
            if (string.IsNullOrEmpty(model.Message))
            {
                model.Message = "{TEXT_MESSAGE}";
            }
        }

        ~SnmpTrapActionViewModel()
        {
        }

        public string Message
        {
            get
            {
                return Model.Message;
            }
            set
            {
                // Notification fires only on a real change, so assigning the same string raises no
                // PropertyChanged.
                if (Model.Message != value)
                {
                    Model.Message = value;
                    NotifyPropertyChanged(nameof(Message));
                }
            }
        }

        public override bool Validate()
        {
            // Validity rests entirely on the model's own message check.
            if (!Model.IsMessageValid())
            {
                return false;
            }

            return true;
        }

        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                // Each read builds a new collection, menu item and AsyncCommand.
                return new ObservableCollection<MenuItemModel>()
                {
                    new MenuItemModel(Resources.MENU_ITEM_TEST_SNMP_TRAP_MESSAGE, "VectorRefreshMenuItemStyle", (ICommand)new AsyncCommand(Test))
                };
            }
        }
    }
}
