/*
 * Lets the user pick actions from the main view model's action list, shown as a tree rooted at the
 * action tree that MainViewModel.Instance provides. Each constructor passes that list, one or
 * several FkIdsModel records, an optional image style, a name and true to the base. Create and
 * Update use modal property dialogs or property documents, depending on UseModalViews.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
  public class SelectActionsViewModel : BaseSelectObjectTreeNodeViewModel<ActionViewModel>
  {
    #region Constructors

    public SelectActionsViewModel(FkIdsModel model, string name)
        : base(MainViewModel.Instance.ActionVMs, model, name, true)
    {
    }

    public SelectActionsViewModel(List<FkIdsModel> models, string name)
        : base(MainViewModel.Instance.ActionVMs, models, name, true)
    {
    }

    public SelectActionsViewModel(FkIdsModel model, string imageStyle, string name)
        : base(MainViewModel.Instance.ActionVMs, model, imageStyle, name, true)
    {
    }

    public SelectActionsViewModel(List<FkIdsModel> models, string imageStyle, string name)
        : base(MainViewModel.Instance.ActionVMs, models, imageStyle, name, true)
    {
    }

    #endregion // Constructors

    protected override TreeNodeViewModel GetRootTreeNodeViewModel()
    {
      return MainViewModel.Instance.GetActionTree();
    }

    /// <summary>
    /// In modal mode an action returned by the dialog becomes the selection, and a null or
    /// non-action result leaves the selection unchanged. Otherwise a new ActionModel opens as a
    /// document and the selection is not touched.
    /// </summary>
    protected override void Create(object sender)
    {
      if (UseModalViews)
      {
        var actionVM = Commands.DisplayObjectModelProperties(this) as ActionViewModel;
        if (null != actionVM)
          SelectedItem = actionVM;
      }
      else
      {
        var actionVM = new ActionViewModel(MainViewModel.Instance.ActionVMs, new ActionModel(), true);
        MainViewModel.Instance.ViewDoc(actionVM);
      }
    }

    public override void Update(object sender)
    {
      // Without modal views, show the document view of the properties page
      if (UseModalViews)
      {
        // Modal mode hands off to the base update and skips the document loop below.
        base.Update(sender);
        return;
      }
      // Opens a properties document for every selected entry that is an action; entries that
      // are not selected are skipped.
      foreach (var itemVM in SelectedItemVMs)
      {
        if (itemVM is ActionViewModel actionVM)
          MainViewModel.Instance.ViewDoc(actionVM);
      }
    }
  }
}
