/*
 * Presents EVTX log properties as a document by wrapping an EvtxPropertiesViewModel built from the
 * source log view model's HostModel and Key. InitializationComplete forwards to the wrapped model
 * so its load starts, and the header properties read host and log back through it.
 */
namespace ServerManagerLibrary
{
    public class EvtxPropertiesDocViewModel : DocumentViewModel
    {
        public EvtxPropertiesDocViewModel(LogRepositoryLogViewModel vm)
        {
            VM = new EvtxPropertiesViewModel(vm.HostModel, vm.Key);

            Text = Resources.MENU_ITEM_EVTX_PROPERTIES;
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            VM?.InitializationComplete();
        }

        public EvtxPropertiesViewModel VM
        {
            get;
            private set;
        }

        /// <summary>
        /// VM is set in the constructor and has a private setter, so these reads always go through
        /// it.
        /// </summary>
        public HostModel HostModel { get { return VM.HostModel; } }

        public string Log { get { return VM.Log; } }

        public string ImageLargeStyle
        {
            get { return "LogDocumentStyle"; }
        }

        public string DetailTitle { get { return $"{Resources.EVTX_PROPERTIES_DOC_TITLE} - {HostModel} | {Log}"; } }

        public string DetailSubTitle { get { return Resources.EVTX_PROPERTIES_DOC_SUBTITLE; } }
    }
}
