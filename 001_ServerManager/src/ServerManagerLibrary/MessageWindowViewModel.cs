/*
 * Tool window showing the selected item's message. Message reads it from the source on every get,
 * and OnSelectedItemChanged tells bindings to read it again.
 */
namespace ServerManagerLibrary
{
    public class MessageWindowViewModel : ToolItemViewModel
    {
        readonly ISelectedItemMessageViewModel vm;
        public MessageWindowViewModel(ISelectedItemMessageViewModel vm)
        {
            this.vm = vm;
            Title = XPlatformServiceLibrary.Resources.MESSAGE;
            IsOpen = true;
        }

        public void OnSelectedItemChanged()
        {
            NotifyPropertyChanged(nameof(Message));
        }

        public string Message => vm.SelectedItemMessage;

    }
}
