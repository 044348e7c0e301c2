/*
 * Wraps one SNMP trap entry as a table row, passing the entry's fields through as display
 * properties and reporting how many rows its Duplicates list holds. Its context menu's New item
 * opens a new SNMP trap monitor template for the row's host, prefilled with this trap's OID and
 * name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using EvriVio;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class SnmpTrapEntryViewModel : BaseEntryViewModel<SnmpTrapEntry>
    {
        private readonly SnmpTrapEntry model;

        public List<SnmpTrapEntryViewModel> Duplicates;

        public SnmpTrapEntryViewModel(IBaseLogEntryCollectionDetailViewModel parentVM, SnmpTrapEntry model) :
            base(parentVM, model)
        {
            this.model = model;
        }

        public SnmpDataTypes DataType => model.DataType;

        public string DisplayDataType => model.DataType.ToString();

        public int DuplicateCount
        {
            get
            {
                // With no Duplicates list the count is 0 rather than an exception.
                if (Duplicates == null)
                {
                    return 0;
                }

                return Duplicates.Count;
            }
        }

        public override string Host => model.Host;

        public string TrapOid => model.TrapOid;

        public string Oid => model.Oid;

        public string Value => model.Value;

        public string TrapName => model.TrapName;

        public string VariableName => model.VariableName;

        public override string ToString()
        {
            // Prefixes the count only above 1, so a row whose list holds just itself prints like a
            // plain entry.
            if (DuplicateCount > 1)
            {
                return $@"{DuplicateCount}, " + Model.ToString();
            }

            return Model.ToString();
        }

        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                // Built fresh on every get, with each item wrapping one of this row's handlers.
                return new ObservableCollection<MenuItemModel>
                {
                    new MenuItemModel(Resources.MENU_ITEM_NEW_SNMP_TRAP_MONITOR_TEMPLATE,
                        "VectorPlusMenuItemStyle", new Command(New)),
                    new MenuItemModel(Resources.FILTER_SELECTED_ENTRIES_TITLE,
                        "VectorFilterMenuItemStyle", new Command(Filter)),
                    new MenuItemModel(Resources.MENU_ITEM_COPY,
                        "VectorCopyMenuItemStyle", new Command(Copy)),
                };
            }
        }

        void New(object sender)
        {
            var template = new TemplateModel(TemplateTypes.SnmpTrapMonitor);
            // The cast holds because a template built with TemplateTypes.SnmpTrapMonitor carries a
            // trap-monitor type model.
            var model = (SnmpTrapMonitorModel)template.TypeModel;
            model.Oid = TrapOid;
            model.Name = TrapName;
            // Runs after Oid and Name are set, so the generated name sees this trap's values.
            template.Name = template.GenerateNameFromValues();

            MainViewModel.Instance.ViewDoc(template, Host);
        }
    }
}
