/*
 * Navigation-tree node for audit items. Viewing detail, expanding the node and selecting it all
 * open the same audit document through MainViewModel.Instance.
 */
using System;
using Obvozo.ServerManager.Resources;
using Obvozo.ServerManager.Resources.Styles;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Licensing;

namespace ServerManagerLibrary
{
    public class AuditTreeViewModel : TreeNodeViewModel
    {
        public AuditTreeViewModel() : base(null, true)
        {
            ImageStyle = nameof(AuditTreeNodeStyle);
            Text = Resources.NODE_AUDIT_ITEMS;
        }

        public override void ViewDetail()
        {
            MainViewModel.Instance.ViewDoc(this);
        }

        /// <summary>
        /// Failures while opening the document on expand or select are shown through
        /// Commands.DisplayException instead of propagating; ViewDetail lets exceptions reach its
        /// caller.
        /// </summary>
        protected override void OnIsExpanded()
        {
            try
            {
                MainViewModel.Instance.ViewDoc(this);
            }
            catch (Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        protected override void OnIsSelected()
        {
            try
            {
                MainViewModel.Instance.ViewDoc(this);
            }
            catch (Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }
    }
}
