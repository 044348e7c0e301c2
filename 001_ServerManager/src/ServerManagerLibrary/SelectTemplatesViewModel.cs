/*
 * Multi-select tree of templates drawn from MainViewModel.Instance.TemplateVMs, bound to one or
 * several FkIdsModel id sets. Its root comes from GetTemplateTree filtered by TemplateType. The
 * filter is All unless the three-argument constructor supplies one.
 */
using System.Collections.Generic;
using XPlatformShared.Common;

namespace ServerManagerLibrary
{
    public class SelectTemplatesViewModel : BaseSelectObjectTreeNodeViewModel<TemplateViewModel>
    {
        /// <summary>
        /// Set in each constructor before InitializationComplete, because GetRootTreeNodeViewModel
        /// reads it to build the tree.
        /// </summary>
        public TemplateTypes TemplateType { get; private set; }

        public SelectTemplatesViewModel(FkIdsModel model, string name) : base(MainViewModel.Instance.TemplateVMs, model, name, true)
        {
            ImageStyle = "TemplateImageLabelStyle";
            TemplateType = TemplateTypes.All;
            InitializationComplete();
        }

        /// <summary>
        /// Multi-model form: all given id sets are edited together, and every template type is
        /// shown.
        /// </summary>
        public SelectTemplatesViewModel(List<FkIdsModel> models, string name) : base(MainViewModel.Instance.TemplateVMs, models, name, true)
        {
            ImageStyle = "TemplateImageLabelStyle";
            TemplateType = TemplateTypes.All;
            InitializationComplete();
        }

        /// <summary>
        /// The only constructor that narrows the tree to one template type; it accepts a single id
        /// set.
        /// </summary>
        public SelectTemplatesViewModel(FkIdsModel model, string name, TemplateTypes filterByType) : base(MainViewModel.Instance.TemplateVMs, model, name, true)
        {
            ImageStyle = "TemplateImageLabelStyle";
            TemplateType = filterByType;
            InitializationComplete();
        }

        protected override TreeNodeViewModel GetRootTreeNodeViewModel()
        {
            return MainViewModel.Instance.GetTemplateTree(false, false, TemplateType);
        }
    }
}
