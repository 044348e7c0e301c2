/*
 * Lets one options tab edit one or several SNMP trap monitor models at once. Each setter copies
 * the entered value onto every model in Models and then raises a change notification. The two
 * constructors differ only in whether a single template and model or lists of them are passed to
 * the base.
 */
using SerialPortLibrary;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SnmpTrapMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<SnmpTrapMonitorModel>
    {
        public override string HelpTopic { get => "Template SNMP Trap Monitor"; }

        public string Oid { set { foreach (var model in Models) model.Oid = value; OnPropertyChanged(nameof(Oid)); } }
        public string DisplayName { set { foreach (var model in Models) model.Name = value; OnPropertyChanged(nameof(DisplayName)); } }
        /// <summary>
        /// A null value, such as a checkbox showing mixed state, is ignored: no model is changed
        /// and no notification is raised.
        /// </summary>
        public bool? Recurse { set { if (value != null) { foreach (var model in Models) model.Recurse = (bool)value; OnPropertyChanged(nameof(Recurse)); } } }

        public SnmpTrapMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, SnmpTrapMonitorModel model) : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
        }
        public SnmpTrapMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<SnmpTrapMonitorModel> models) : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
        }
    }
}
