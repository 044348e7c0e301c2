/*
 * Text log columns tab over a batch text log monitor view model. It passes the COLUMNS resource to
 * its base and re-exposes the batch's host selector as its own SelectHostVM.
 */
using Monitor_Reports.Common;

namespace ServerManagerLibrary
{
    public class SVMonitorColumnsTabViewModel : BaseSelectFileSystemMasksViewModel<TemplateModel, TextLogMonitorItemModel, TextLogMonitorItemViewModel<TextLogMonitorItemModel>>
    {
        public override string HelpTopic
        {
            get
            {
                return "Template Log Columns SV";
            }
        }

        public SVMonitorColumnsTabViewModel(TemplatePropertiesDocViewModel vm, BatchTextLogMonitorViewModel selectDirectoriesVM) : base(Resources.COLUMNS, vm, selectDirectoriesVM)
        {
        }

        /// <summary>
        /// Reads through on every access, so it always reflects the batch view model's current host
        /// selector.
        /// </summary>
        public SelectHostViewModel SelectHostVM { get { return SelectDirectoriesVM.SelectHostVM; } }
    }
}
