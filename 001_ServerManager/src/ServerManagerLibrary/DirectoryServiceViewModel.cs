/*
 * Wraps a DirectoryServiceModel as a node in the explorer tree. Save validates only when asked and
 * then hands the model to MainViewModel.UpdateModel. ViewDetail and Properties both open the
 * properties document through MainViewModel.ViewDoc. CopyModel gives the base class a new model
 * built from the current one.
 */
using System;

using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class DirectoryServiceViewModel : BaseObjectViewModel<DirectoryServiceModel>
    {
        public DirectoryServiceViewModel(TreeNodeViewModel parent, DirectoryServiceModel model,
            bool isLastNode = true) : base(parent, model, isLastNode)
        {
            IsReadOnly = false;
            ImageStyle = "DSTreeNodeStyle";
        }

        public string ConnectionString { get { return Model.ConnectionString; } }

        /// <summary>
        /// Perform validation and update.
        /// </summary>
        public override async Task Save(bool validate = true)
        {
            // Passing validate = false sends the model to UpdateModel without running Validate.
            if (validate)
            {
                if (!Validate())
                    throw (new Exception(Resources.VALIDATION_ERRORS));
            }

            await MainViewModel.Instance.UpdateModel(Model);
        }

        public override void ViewDetail()
        {
            MainViewModel.Instance.ViewDoc(this);
        }

        public override void Properties(object sender)
        {
            try
            {
                // Same call as ViewDetail, but here any exception is shown to the user instead of
                // propagating.
                MainViewModel.Instance.ViewDoc(this);
            }
            catch (Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        protected override DirectoryServiceModel CopyModel()
        {
            return new DirectoryServiceModel(Model);
        }
    }
}
