/*
 * Shows one audit item in its own document. The constructor takes the item view model, sets the
 * title and Id from it, prepares its metadata view model and creates an AuditTableViewModel.
 * InitializationComplete starts LoadAsync without awaiting it, and LoadAsync fetches the item's
 * audit file through MainViewModel and hands it to TableVM, setting both waiting flags during the
 * read.
 */
using System.Threading.Tasks;
using XPlatformShared.ViewModels;

namespace ServerManagerLibrary
{
	public class AuditItemDocViewModel : DocumentViewModel
    {
        public override string HelpTopic { get { return "Audit Work Items"; } }

        public string ImageLargeStyle { get { return "AuditItemDocStyle"; } }
        public string DetailTitle { get { return VM.Name + " - " + Resources.AUDIT_ITEM_PROPERTIES_DOC_DETAIL; } }
        public string DetailSubTitle { get { return Resources.AUDIT_ITEM_PROPERTIES_DOC_SUB_DETAIL; } }

        public AuditItemViewModel VM { get; private set; }
        public AuditTableViewModel TableVM { get; private set; }

        public System.Windows.Input.ICommand DeleteCommand { get { return new Command(Delete); } }

        public AuditItemDocViewModel(AuditItemViewModel vm)
        {
            VM = vm;
            Text = DetailTitle;
            Id = (uint)VM.Model.Id;
            VM.InitializeMetatDataVM();
            TableVM = new AuditTableViewModel(this);
        }

        /// <summary>
        /// Disposes the table and drops both references; Name and DetailTitle read VM and need it
        /// to be set.
        /// </summary>
        public override void Dispose()
        {
            TableVM?.Dispose();
            TableVM = null;
            VM = null;
            base.Dispose();
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            LoadAsync().FireAndForget();
        }

        public string Name { get { return VM.Name; } }

        private async Task LoadAsync()
        {
            // A load that is already running makes this call return without another read.
            if (IsWaitingForResult)
                return;

            try
            {
                IsWaitingForResult = true;
                TableVM.IsWaitingForResult = true;

                // The inner finally clears the table's flag even on failure, and the outer catch
                // then displays the error instead of throwing it.
                try
                {
                    var model = await MainViewModel.Instance.GetAuditFileAsync(VM.Model);
                    TableVM.SetModel(model);
                }
                finally
                {
                    TableVM.IsWaitingForResult = false;
                }
            }
            catch (System.Exception ex)
            {
                Commands.DisplayException(ex);
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        public void Delete(object sender)
        {
            VM.Delete(sender);
        }
    }
}
