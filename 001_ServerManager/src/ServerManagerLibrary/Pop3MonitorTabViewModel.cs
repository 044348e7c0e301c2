/*
 * Options tab for POP3 monitors. All editing and validation comes from the TCP server base tab;
 * this class supplies only its help topic and passes one template or many, with their models, to
 * the base.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class Pop3MonitorTabViewModel : BaseTcpServerTemplateProperitesTabItemViewModel<Pop3MonitorModel>
    {
        public override string HelpTopic
        {
            get { return "Template POP3 Monitor"; }
        }

        public Pop3MonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, Pop3MonitorModel model)
            : base(parentVM, templateModel, model)
        {
        }

        public Pop3MonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<Pop3MonitorModel> models)
            : base(parentVM, templateModels, models)
        {
        }
    }
}
