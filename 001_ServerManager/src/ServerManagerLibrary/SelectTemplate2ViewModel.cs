/*
 * Tree-based picker that reads and writes a template id straight through to the owner's
 * Template2Id. It has no selection state of its own; id 0 means nothing is selected. The
 * constructor initializes immediately. That subscribes once to the template tree's OnTreeUpdated,
 * and Dispose unsubscribes. Each tree update rebuilds the items and re-raises Name on this picker
 * and SelectTemplate2VM on the owner. The tree is limited to the subtype given at construction.
 */
using System;
using XPlatformShared.Common;

namespace ServerManagerLibrary
{
    public class SelectTemplate2ViewModel : BaseSelectViewModel<TemplateViewModel>, ISelectObject
    {
        #region Properties

        readonly TemplateTypes templateType;
        readonly TemplateSubTypes templateSubType;
        /// <summary>
        /// Owner whose Template2Id holds the selection; every read and write below goes through it.
        /// </summary>
        readonly ISelectTemplate2ViewModel vm;
        #endregion

        #region Constructors

        public SelectTemplate2ViewModel(ISelectTemplate2ViewModel vm, TemplateTypes templateType, TemplateSubTypes templateSubType)
        {
            this.templateType = templateType;
            this.templateSubType = templateSubType;
            this.vm = vm;
            InitializationComplete();
        }
        public override void Dispose()
        {
            base.Dispose();
            // Unsubscribes, so the template tree no longer calls back into a disposed picker.
            MainViewModel.Instance.TemplateVMs.OnTreeUpdated -= OnTreeUpdated;
        }

        #endregion

        #region Methods
        public override void InitializationComplete()
        {
            // The subscription is guarded so repeated calls do not attach the handler twice.
            // InitializeVMs still runs on every call.
            if(!Initialized)
            {
                base.InitializationComplete();
                MainViewModel.Instance.TemplateVMs.OnTreeUpdated += OnTreeUpdated;
            }
            InitializeVMs();
        }

        protected override TreeNodeViewModel GetRootTreeNodeViewModel()
        {
            return MainViewModel.Instance.GetTemplateTree(false, false, templateSubType);
        }
        protected override void ClearSelectedItemFromParentViewModel()
        {
            vm.Template2Id = 0;
        }

        /// <summary>
        /// Resolved from the template collection on each read; it is null when the id matches no
        /// template.
        /// </summary>
        public override string Name
        {
            get
            {
                return MainViewModel.Instance.TemplateVMs.GetObjectModel(vm.Template2Id)?.ToString();
            }
        }

        public override uint? SelectedId
        {
            get
            {
                return vm.Template2Id;
            }
            set
            {
                // Null and uint.MaxValue are both stored as 0 (no selection). For example,
                // assigning uint.MaxValue clears the owner's Template2Id.
                if (value == null || value == uint.MaxValue)
                {
                    value = 0;
                }
                // Writes only on a real change. No change notification is raised here.
                if (vm.Template2Id != value.Value)
                {
                    vm.Template2Id = value.Value;
                }
            }
        }

        protected override void Create(object sender)
        {
            MainViewModel.Instance.CreateTemplate(this, templateType, templateSubType);
        }

        /// <summary>
        /// Does nothing when no template is selected or the id is not found. Name is re-raised
        /// after the properties display, in case the template's name changed.
        /// </summary>
        public override void Update(object sender)
        {
            if (vm.Template2Id > 0)
            {
                var templateViewModel = MainViewModel.Instance.TemplateVMs.GetObjectViewModel(vm.Template2Id);
                if (templateViewModel != null)
                {
                    Commands.DisplayObjectModelProperties(templateViewModel);
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Errors from rebuilding the items are shown to the user instead of propagating to whoever
        /// raised the tree update.
        /// </summary>
        protected void OnTreeUpdated()
        {
            try
            {
                InitializeVMs();
                NotifyPropertyChanged("Name");
                vm.NotifyPropertyChanged("SelectTemplate2VM");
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
            // The id is unsigned, so this fails only when it is 0, meaning no template is
            // selected.
            if (vm.Template2Id <= 0)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
