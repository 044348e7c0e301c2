/*
 * Options tab for IMAP monitors. All editing and validation comes from the TCP server base tab;
 * this class supplies only its help topic and passes one template or many, with their models, to
 * the base.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class ImapMonitorTabViewModel : BaseTcpServerTemplateProperitesTabItemViewModel<ImapMonitorModel>
    {
        public override string HelpTopic
        {
            get { return "Template IMAP Monitor"; }
        }

        public ImapMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, ImapMonitorModel model)
            : base(parentVM, templateModel, model)
        {
        }

        public ImapMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<ImapMonitorModel> models)
            : base(parentVM, templateModels, models)
        {
        }
    }
}
