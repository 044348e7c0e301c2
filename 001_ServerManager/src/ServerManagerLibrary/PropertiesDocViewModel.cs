/*
 * Provides the defaults for a properties document's command bar. Every command is null and every
 * Display flag is false, so a derived document overrides only the commands it offers.
 * DisplayExport and DisplaySummary become true once their command is non-null.
 */
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public abstract class PropertiesDocViewModel : DocumentViewModel
    {
        public virtual bool DisplayTest { get => false; }
        public virtual ICommand SaveCommand => null;
        public virtual ICommand TestCommand => null;
        public virtual ICommand DeleteCommand => null;
        public virtual bool DisplayDelete { get => false; }
        public virtual string CustomCommandName => null;
        public virtual ICommand CustomCommand => null;
        public virtual bool DisplayCustomCommand => false;

        public virtual ICommand ExportCommand => null;
        public virtual bool DisplayExport => ExportCommand != null;

        public virtual ICommand SummaryCommand => null;
        public virtual bool DisplaySummary => SummaryCommand != null;
    }
}
