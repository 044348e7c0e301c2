/*
 * Manages a selectable list of SSH command view models built over one or several command list
 * models. Each constructor calls InitializationComplete after the base constructor has run. The
 * single-model factory ignores displayCheckBox, and the multi-model factory passes it on.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SshCommandCollectionViewModel : BaseSelectListModelViewModel<SshCommandViewModel, SshCommandModel>
    {
        public SshCommandCollectionViewModel(ListModel<SshCommandModel> model) : base(model)
        {
            InitializationComplete();
        }
        public SshCommandCollectionViewModel(List<ListModel<SshCommandModel>> models) : base(models, false)
        {
            InitializationComplete();
        }

        protected override SshCommandViewModel CreateViewModel(SshCommandModel model, bool displayCheckBox)
        {
            return new SshCommandViewModel(model);
        }
        protected override SshCommandViewModel CreateViewModel(List<SshCommandModel> models, bool displayCheckBox)
        {
            return new SshCommandViewModel(models, displayCheckBox);
        }

        /// <summary>
        /// Adds a view model over a new, empty SshCommandModel.
        /// </summary>
        public override void Add(object sender)
        {
            AddItem(new SshCommandViewModel(new SshCommandModel()));
        }
    }
}
