/*
 * Base for view models that edit one part of an action, holding the owning ActionModel and, when
 * built from a properties document, that document. It supplies no menu entries by default and
 * gives subclasses ways to run the action quietly, with a success message, or through an opened
 * document.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public abstract class BaseActionViewModel<T> : BaseViewModel<T>, IMenuItemViewModels, IHelpTopic where T: BaseModel
    {
        public abstract string HelpTopic { get; }

        public ActionModel ActionModel { get; private set; }
        public ActionPropertiesDocViewModel VM { get; private set; }

        public override ObservableCollection<MenuItemModel> MenuItemVMs => null;

        /// <summary>
        /// VM stays null when built this way; only the document constructor sets it.
        /// </summary>
        protected BaseActionViewModel(ActionModel actionModel, T model) : base(model)
        {
            ActionModel = actionModel;
        }

        protected BaseActionViewModel(ActionPropertiesDocViewModel parentVM, T model)
            : base(model)
        {
            VM = parentVM;
            ActionModel = parentVM.Model;
        }

        protected Task Execute()
        {
            return MainViewModel.Instance.Test(ActionModel);
        }

        protected void ExecuteVerbose(object sender)
        {
            // Opens a new parentless ActionViewModel as a document and runs its TestCommand;
            // nothing runs if ViewDoc returns null.
            MainViewModel.Instance.ViewDoc(new ActionViewModel(null, ActionModel))?.TestCommand.Execute(sender);
        }

        protected async Task Test()
        {
            await MainViewModel.Instance.Test(ActionModel);
            // Shown only after the test completes without throwing.
            Commands.DisplaySuccess(Resources.TEST_SUCCESS);
        }
    }
}
