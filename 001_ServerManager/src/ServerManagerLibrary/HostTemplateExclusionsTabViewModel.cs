/*
 * Host tab for choosing templates to exclude, working on one host or several at once. On the first
 * InitializationComplete it gathers each host's exclusion list and wraps them all in one
 * SelectTemplatesViewModel, then raises a change so the view can bind to it.
 */
using System.Collections.Generic;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary;

public class HostTemplateExclusionsTabViewModel : BaseHostTabViewModel
{
    public override string HelpTopic => "Host Template Exclusions Properties";

    public SelectTemplatesViewModel TemplateExclusionsVM { get; private set; }

    public HostTemplateExclusionsTabViewModel(IIsWaitingForResultViewModel parentVM, HostModel hostModel)
        : base(Resources.TAB_HOST_TEMPLATES_EXCLUSIONS, parentVM, hostModel)
    {
    }

    public HostTemplateExclusionsTabViewModel(IIsWaitingForResultViewModel parentVM, List<HostModel> models)
        : base(Resources.TAB_HOST_TEMPLATES_EXCLUSIONS, parentVM, models)
    {
    }

    public override void InitializationComplete()
    {
        // The selector is built only once; later calls go straight to the base method.
        if (TemplateExclusionsVM == null)
        {
            List<FkIdsModel> vms = new();

            foreach (HostModel model in models)
                vms.Add(model.TemplateExculsions);

            TemplateExclusionsVM = new SelectTemplatesViewModel(vms, Resources.HOST_EXCLUDE_TEMPLATES);
            NotifyPropertyChanged(nameof(TemplateExclusionsVM));
        }

        base.InitializationComplete();
    }
}
