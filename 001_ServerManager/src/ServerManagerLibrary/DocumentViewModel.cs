/*
 * Provides the base for document panes, which are not tools: Save does nothing by default and
 * Cancel closes the view through MainViewModel.Instance. The state key defaults to the runtime
 * type name. Help shows only when a subclass supplies a HelpTopic.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class DocumentViewModel : DockingItemViewModelBase
    {
        public override bool IsTool => false;
        public virtual Task Save()
        {
            return Task.CompletedTask;
        }

        public ICommand CancelCommand => new Command(Cancel);
        public virtual void Cancel(object sender)
        {
            MainViewModel.Instance.CloseDocumentView(this);
        }

        /// <summary>
        /// GetType returns the runtime subclass, so each document type gets its own key.
        /// </summary>
        public virtual string StateKey { get => GetType().Name; }

        public virtual string HelpTopic => null;
        public bool DisplayHelp => HelpTopic != null;

        public bool DisplaySubTitle { get; protected set; } = true;
    }
}
