/*
 * Base for the grouping nodes in the new-object tree; selecting one of them only expands it.
 */
namespace ServerManagerLibrary
{
    public abstract class BaseNewObjectCategoryViewModel : TreeNodeViewModel
    {
        public BaseNewObjectCategoryViewModel() : base(false) { }

        protected override void OnIsSelected()
        {
            this.IsExpanded = true;
        }
    }
}
