/*
 * Tree-based picker that reads and writes a template id straight through to the owner's
 * TemplateId; id 0 means nothing is selected. Construction initializes immediately and subscribes
 * once to the template tree's OnTreeUpdated. Dispose unsubscribes before the base teardown. Each
 * tree update rebuilds the items and re-raises Name here and SelectTemplateVM on the owner. Update
 * opens the selected template's document rather than its property display.
 */
using System;
using XPlatformShared.Common;

namespace ServerManagerLibrary
{
    public class SelectTemplateViewModel : BaseSelectViewModel<TemplateViewModel>, ISelectObject
    {
        #region Properties

        readonly TemplateTypes templateType;
        readonly TemplateSubTypes templateSubType;
        /// <summary>
        /// Owner whose TemplateId stores the selection.
        /// </summary>
        readonly ISelectTemplateViewModel vm;
        #endregion

        #region Constructors

        public SelectTemplateViewModel(ISelectTemplateViewModel vm, TemplateTypes templateType, TemplateSubTypes templateSubType)
        {
            this.templateType = templateType;
            this.templateSubType = templateSubType;
            this.vm = vm;
            InitializationComplete();
        }
        public override void Dispose()
        {
            // Detaches from the shared template tree first, so no update reaches this picker
            // during or after the base teardown.
            MainViewModel.Instance.TemplateVMs.OnTreeUpdated -= OnTreeUpdated;
            base.Dispose();
        }
        #endregion

        #region Methods
        public override void InitializationComplete()
        {
            // Guards the subscription so repeated calls never attach OnTreeUpdated twice.
            // InitializeVMs runs on every call.
            if (!Initialized)
            {
                base.InitializationComplete();
                MainViewModel.Instance.TemplateVMs.OnTreeUpdated += OnTreeUpdated;
            }
            InitializeVMs();
        }

        public override string Name
        {
            get
            {
                // Looked up on every read; null if the id is 0 or unknown.
                return MainViewModel.Instance.TemplateVMs.GetObjectModel(vm.TemplateId)?.ToString();
            }
        }

        protected override TreeNodeViewModel GetRootTreeNodeViewModel()
        {
            return MainViewModel.Instance.GetTemplateTree(false, false, templateSubType);
        }
        protected override void ClearSelectedItemFromParentViewModel()
        {
            vm.TemplateId = 0;
        }

        public override uint? SelectedId
        {
            get
            {
                return vm.TemplateId;
            }
            set
            {
                // Null and uint.MaxValue both become 0. Setting uint.MaxValue therefore clears the
                // selection.
                if (value == null || value == uint.MaxValue)
                {
                    value = 0;
                }
                // The owner is written, and SelectedId raised, only when the id actually changes.
                if (vm.TemplateId != value.Value)
                {
                    vm.TemplateId = value.Value;
                    OnPropertyChanged("SelectedId");
                }
            }
        }

        protected override void Create(object sender)
        {
            MainViewModel.Instance.CreateTemplate(this, templateType, templateSubType);
        }

        /// <summary>
        /// Works from SelectedItem, not the stored id. It does nothing unless a TemplateViewModel
        /// is currently selected in the tree.
        /// </summary>
        public override void Update(object sender)
        {
            if (SelectedItem is TemplateViewModel templateViewModel)
            {
                MainViewModel.Instance.ViewDoc(templateViewModel);
            }
        }

        /// <summary>
        /// Any exception while rebuilding is shown to the user, not thrown back into the tree's
        /// event.
        /// </summary>
        protected void OnTreeUpdated()
        {
            try
            {
                InitializeVMs();
                NotifyPropertyChanged("Name");
                vm.NotifyPropertyChanged("SelectTemplateVM");
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }
            // TemplateId is unsigned, so this rejects only 0.
            if (vm.TemplateId <= 0)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
