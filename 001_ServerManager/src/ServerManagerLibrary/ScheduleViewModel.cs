/*
 * Tree node for one schedule, whose children are the templates, reports and auto-configs that
 * reference it. LoadChildren first drops executable children that no longer reference the
 * schedule. It then asks each of the three collections on MainViewModel for referencing models not
 * yet shown, attaches their view models to this node and registers them with their collection.
 * Detail and properties both open the schedule document through MainViewModel.
 */
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class ScheduleViewModel : BaseObjectTreeNodeViewModel<ScheduleModel>
    {
        public ScheduleViewModel(TreeNodeViewModel parent, ScheduleModel model, bool isLastNode = true)
            : base(parent, model, isLastNode)
        {
            this.ImageStyle = "ScheduleTreeNodeStyle";
        }

        #region TreeNodeViewModel Members

        public override string Text
        {
            get { return Model.Name; }
        }

        public override void ViewDetail()
        {
            MainViewModel.Instance.ViewDoc(this);
        }

        public override void Properties(object sender)
        {
            // Unlike ViewDetail, failures here are shown through Commands.DisplayException rather
            // than thrown to the caller.
            try
            {
                MainViewModel.Instance.ViewDoc(this);
            }
            catch (System.Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        protected override ScheduleModel CopyModel()
        {
            return new ScheduleModel(Model);
        }
        #endregion

        #region Load Children

        protected override async Task LoadChildren()
        {
            // The loading placeholder is removed even when DisplayChildren is false.
            RemoveLoadingViewModel();
            if (DisplayChildren)
            {
                List<TreeNodeViewModel> childrenToRemove = null;
                // Children to remove are collected first and removed after the loop, so Children
                // is not changed while it is being enumerated. Children that are not
                // IBaseExecutableViewModel are kept.
                foreach (TreeNodeViewModel child in Children)
                {
                    IBaseExecutableViewModel childExec = child as IBaseExecutableViewModel;
                    if (childExec != null)
                    {
                        if (!childExec.References(Model))
                        {
                            if (childrenToRemove == null)
                            {
                                childrenToRemove = new List<TreeNodeViewModel>();
                            }
                            childrenToRemove.Add(child);
                        }
                    }
                }
                if (childrenToRemove != null)
                {
                    foreach (TreeNodeViewModel childToRemove in childrenToRemove)
                    {
                        RemoveChild(childToRemove);
                    }
                }

                // All three loaders fill one list, so new children go in with a single AddRange
                // and one sort. When nothing new is found, nothing is added or sorted.
                List<TreeNodeViewModel> itemsToAdd = new List<TreeNodeViewModel>();
                LoadTemplateChildren(itemsToAdd);
                LoadReportChildren(itemsToAdd);
                LoadAutoConfigChildren(itemsToAdd);
                if (itemsToAdd.Count > 0)
                {
                    Children.AddRange(itemsToAdd);
                    this.SortChildren();
                }
            }
            // Nothing here awaits real work; this only completes the async method.
            await Task.CompletedTask;
        }

        /// <summary>
        /// Skips models already shown under this node (matched by id) and models for which the
        /// collection returns no view model. The second loop walks the whole shared list, but the
        /// type test registers only TemplateViewModel items, and it does so before the caller adds
        /// them to Children.
        /// </summary>
        private void LoadTemplateChildren(List<TreeNodeViewModel> itemsToAdd)
        {
            foreach (TemplateModel model in MainViewModel.Instance.TemplateVMs.GetObjectModels())
            {
                if (model.References(Model))
                {
                    if (!this.Contains<TemplateViewModel>(model.Id))
                    {
                        TemplateViewModel viewModel = MainViewModel.Instance.TemplateVMs.GetObjectViewModel(model.Id, null);
                        if (viewModel != null)
                        {
                            // The parent is set before the node joins Children, so the child
                            // points here as soon as it is added.
                            viewModel.Parent = this;
                            itemsToAdd.Add(viewModel);
                        }
                    }
                }
            }
            foreach (TreeNodeViewModel item in itemsToAdd)
            {
                TemplateViewModel itemViewModel = item as TemplateViewModel;
                if (itemViewModel != null)
                {
                    MainViewModel.Instance.TemplateVMs.AddObjectViewModel(itemViewModel);
                }
            }
        }

        /// <summary>
        /// Same steps as LoadTemplateChildren, for reports. By now itemsToAdd may hold templates,
        /// which the ReportViewModel test passes over.
        /// </summary>
        private void LoadReportChildren(List<TreeNodeViewModel> itemsToAdd)
        {
            foreach (ReportModel model in MainViewModel.Instance.ReportVMs.GetObjectModels())
            {
                if (model.References(Model))
                {
                    if (!this.Contains<ReportViewModel>(model.Id))
                    {
                        ReportViewModel viewModel = MainViewModel.Instance.ReportVMs.GetObjectViewModel(model.Id, null);
                        if (viewModel != null)
                        {
                            viewModel.Parent = this;
                            itemsToAdd.Add(viewModel);
                        }
                    }
                }
            }
            foreach (TreeNodeViewModel item in itemsToAdd)
            {
                ReportViewModel itemViewModel = item as ReportViewModel;
                if (itemViewModel != null)
                {
                    MainViewModel.Instance.ReportVMs.AddObjectViewModel(itemViewModel);
                }
            }
        }

        /// <summary>
        /// Same steps again, for auto-configs. This runs last, so itemsToAdd may hold templates and
        /// reports, which the type test skips.
        /// </summary>
        private void LoadAutoConfigChildren(List<TreeNodeViewModel> itemsToAdd)
        {
            foreach (AutoConfigModel model in MainViewModel.Instance.AutoConfigVMs.GetObjectModels())
            {
                if (model.References(Model))
                {
                    if (!this.Contains<AutoConfigViewModel>(model.Id))
                    {
                        AutoConfigViewModel viewModel = MainViewModel.Instance.AutoConfigVMs.GetObjectViewModel(model.Id, null);
                        if (viewModel != null)
                        {
                            viewModel.Parent = this;
                            itemsToAdd.Add(viewModel);
                        }
                    }
                }
            }
            foreach (TreeNodeViewModel item in itemsToAdd)
            {
                AutoConfigViewModel itemViewModel = item as AutoConfigViewModel;
                if (itemViewModel != null)
                {
                    MainViewModel.Instance.AutoConfigVMs.AddObjectViewModel(itemViewModel);
                }
            }
        }
        #endregion
    }
}
