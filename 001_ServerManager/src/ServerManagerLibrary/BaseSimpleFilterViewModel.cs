/*
 * Base for simple filter view models that can show their criteria either as a list or as a table.
 * IsList and IsTable are two views of the single isList flag. Switching either one rebuilds
 * ItemCollectionVM through the abstract CreateCollectionViewModel and raises notifications for
 * both flags and for the collection. Delete and the four move operations forward to whichever
 * collection view model is current.
 */
namespace ServerManagerLibrary
{
    public abstract class BaseSimpleFilterViewModel<FM, VM, M> : BaseViewModel, IBaseSimpleFilterViewModel
        where FM : BaseSimpleFilterModel<M>
        where VM : BaseFilterCriteriaViewModel<M>
        where M : BaseFilterCriteriaModel
    {
        private bool isList;
        public FM Model { get; private set; }

        public abstract BaseViewModel Add();
        public abstract void Edit(object sender);
        protected abstract BaseCriteriaCollectionViewModel<VM, M> CreateCollectionViewModel(BaseSimpleFilterViewModel<FM, VM, M> parentVM);

        public BaseCriteriaCollectionViewModel<VM, M> ItemCollectionVM { get; set; }

        public BaseSimpleFilterViewModel(FM model)
        {
            Model = model;
            // isList starts false, so this assignment runs the setter and builds the first
            // collection view model; the abstract factory is called before any derived constructor
            // body has run.
            IsList = true;
        }

        public bool IsList
        {
            get { return isList; }
            set
            {
                if (isList != value)
                {
                    isList = value;
                    OnPropertyChanged("IsList");
                    NotifyPropertyChanged("IsTable");
                    ItemCollectionVM = CreateCollectionViewModel(this);
                    NotifyPropertyChanged("ItemCollectionVM");
                }
            }
        }

        public bool IsTable
        {
            get { return !isList; }
            set
            {
                // Equal values mean the flag must flip: with isList true, setting IsTable to true
                // makes isList false.
                if (isList == value)
                {
                    isList = !value;
                    OnPropertyChanged("IsTable");
                    NotifyPropertyChanged("IsList");
                    ItemCollectionVM = CreateCollectionViewModel(this);
                    NotifyPropertyChanged("ItemCollectionVM");
                }
            }
        }

        public void Delete(object sender)
        {
            ItemCollectionVM.Delete(sender);
        }

        public void MoveToTop(BaseViewModel baseCriteriaVM)
        {
            ItemCollectionVM.MoveToTop(baseCriteriaVM);
        }

        public void MoveUp(BaseViewModel baseCriteriaVM)
        {
            ItemCollectionVM.MoveUp(baseCriteriaVM);
        }

        public void MoveDown(BaseViewModel baseCriteriaVM)
        {
            ItemCollectionVM.MoveDown(baseCriteriaVM);
        }

        public void MoveToBottom(BaseViewModel baseCriteriaVM)
        {
            ItemCollectionVM.MoveToBottom(baseCriteriaVM);
        }
    }
}
