/*
 * Document wrapper around a template view model. The title is taken from the template's text once,
 * at construction. Type and dirty state are read through from the template on every access.
 */
using System;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class LogMonitorDetailViewModel : DocumentViewModel
    {
        #region Properties

        public TemplateViewModel VM { get; private set; }

        public string ImageLargeStyle
        {
            get { return "LogDocumentStyle"; }
        }

        #endregion

        #region Constructors

        public LogMonitorDetailViewModel(TemplateViewModel vm)
        {
            VM = vm;
            Title = vm.Text;
        }

        #endregion

        #region Methods

        public TemplateTypes Type
        {
            get { return VM.Type; }
        }

        public string LogNameDisplay { get { return ""; } }

        public override bool IsDirty
        {
            get { return VM.IsDirty; }
        }

        public async override Task Save()
        {
            // Validation failure throws before anything is sent. Otherwise the template's model
            // goes to MainViewModel.UpdateModel and the update is awaited.
            if (!VM.Validate()) { throw new Exception(Resources.VALIDATION_ERRORS); }
            await MainViewModel.Instance.UpdateModel(VM.Model);
        }
        #endregion
    }
}
