/*
 * Read-only properties document for the audit grid. It shows the parent AuditDocViewModel's column
 * model in a locked columns editor and calls the parent's Apply when closed.
 */
using Obvozo.ServerManager.PolymorphicTypes;
using Obvozo.ServerManager.Resources;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Licensing;

namespace ServerManagerLibrary
{
    public class AuditPropertiesDocViewModel : DocumentViewModel
    {
        public override string HelpTopic => "Audit Work Items";

        public string ImageLargeStyle => nameof(AuditPropertiesDocStyle);
        public string DetailTitle => Resources.AUDIT_ITEMS_PROPERTIES_DOC_DETAIL;

        public string DetailSubTitle => Resources.AUDIT_ITEMS_PROPERTIES_DOC_SUB_DETAIL;

        public AuditDocViewModel ParentVM { get; private set; }
        public ColumnsViewModelEx ColumnsVM { get; private set; }

        public AuditPropertiesDocViewModel(AuditDocViewModel parentVM)
        {
            Title = Resources.NODE_AUDIT_ITEMS + " (" + Resources.PROPERTIES + ")";

            ParentVM = parentVM;
        }

        public override void Dispose()
        {
            // Clearing ParentVM first means a later Close skips Apply through the null-conditional
            // call.
            ParentVM = null;
            ColumnsVM?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// ColumnsVM is built here, not in the constructor, so it stays null until initialization
        /// completes.
        /// </summary>
        public override void InitializationComplete()
        {
            ColumnsVM = new ColumnsViewModelEx(ParentVM.ColumnsModel)
            {
                IsReadOnly = true
            };
            NotifyPropertyChanged(nameof(ColumnsVM));
        }

        public override void Close()
        {
            ParentVM?.Apply();
        }
    }
}
