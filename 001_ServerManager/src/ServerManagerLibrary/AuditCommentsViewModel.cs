/*
 * Shows and edits the comments of one audit item: it loads them through MainViewModel.Instance,
 * adds new ones bound to the item's Id, and deletes either the selected comments or all of them
 * after a yes/no prompt. Refresh, delete and clear share the inherited IsWaitingForResult flag, so
 * while one of them is awaiting, the others return at once.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using XPlatformUtility;

namespace ServerManagerLibrary
{
    public class AuditCommentsViewModel :
        BaseSelectListModelViewModel<AuditCommentViewModel, AuditCommentModel>, IDeletePromptAsync
    {
        /// <summary>
        /// Called once for each comment the server deletes, with that comment's view model, so the
        /// owner can react, such as by removing it from the list.
        /// </summary>
        public Action<object> OnDeleteCompeted { get; set; }

        private AuditItemModel auditItemModel;

        public bool HideTable
        {
            get
            {
                return ItemVMs.Count <= 0;
            }
        }

        public bool ShowTable
        {
            get
            {
                return ItemVMs.Count > 0;
            }
        }

        public AuditCommentsViewModel(AuditItemModel auditItemModel, ListModel<AuditCommentModel> model)
            : base(model)
        {
            this.auditItemModel = auditItemModel;
            InitializationComplete();
        }

        ~AuditCommentsViewModel()
        {
        }

        public override void Dispose()
        {
            OnDeleteCompeted = null;
            base.Dispose();
        }

        /// <summary>
        /// The new comment gets the parent audit's Id so that it is saved under that audit. Nothing
        /// is sent to the server here.
        /// </summary>
        public override void Add(object sender)
        {
            AuditCommentModel model = new AuditCommentModel()
            {
                AuditId = auditItemModel.Id,
            };
            AddItem(new AuditCommentViewModel(this, model));
        }

        public async Task RefreshAsync()
        {
            // The flag is set before the first await, so a second call made during the fetch
            // returns without doing anything.
            if (IsWaitingForResult) return;

            IsWaitingForResult = true;
            try
            {
                var models = await MainViewModel.Instance.GetAuditCommentsAsync(auditItemModel);

                // Calls base.Clear rather than this class's Clear, because the override deletes
                // every comment on the server instead of just emptying the list.
                base.Clear();
                foreach (var model in models)
                {
                    AddItem(new AuditCommentViewModel(this, model));
                }
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        public override void Clear()
        {
            // Clearing here means deleting every comment on the server after a prompt, not only
            // emptying the local list.
            ClearAsync().FireAndForget();
        }

        public async Task DeletePromptAsync()
        {
            if (IsWaitingForResult) return;

            IsWaitingForResult = true;
            try
            {
                var selectedVMs = SelectedItems;
                var names = selectedVMs.Select(i => ((AuditCommentViewModel)i).Model);
                // A "no" answer returns inside the try block, so the finally block still resets
                // the flag.
                if (Commands.AskQuestion(Resources.DELETE_CONFIRM + "\r\n\r\n" + StringUtil.ToListString(names)) == false) return;

                foreach (AuditCommentViewModel itemVM in selectedVMs)
                {
                    await MainViewModel.Instance.DeleteAuditCommentAsync(itemVM.Model);
                    if (OnDeleteCompeted != null)
                    {
                        OnDeleteCompeted(itemVM);
                    }
                }
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        private async Task ClearAsync()
        {
            if (IsWaitingForResult) return;

            IsWaitingForResult = true;
            try
            {
                var names = ItemVMs.Select(i => i.Model);
                if (Commands.AskQuestion(Resources.DELETE_CONFIRM + "\r\n\r\n" + StringUtil.ToListString(names)) == false) return;

                // ToArray takes a copy, so the loop does not run over ItemVMs directly while the
                // awaited deletes and callbacks happen.
                foreach (AuditCommentViewModel itemVM in ItemVMs.ToArray())
                {
                    await MainViewModel.Instance.DeleteAuditCommentAsync(itemVM.Model);
                    if (OnDeleteCompeted != null)
                    {
                        OnDeleteCompeted(itemVM);
                    }
                }
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }
    }
}
