namespace ServerManagerLibrary
{
    /// <summary>
    /// Represents a tool view model with the response history panel in it.
    /// </summary>
    public class HistoryToolItemViewModel : ToolItemViewModel
    {
        /// <summary>
        /// The view model used for the tool.
        /// </summary>
        public HistoryViewModel VM { get; private set; }
        /// <summary>
        /// Constructor.
        /// </summary>
        public HistoryToolItemViewModel(HistoryViewModel vm)
        {
            // Opens docked at the bottom and shown at once.
            DefaultDockSide = ToolItemDockSide.Bottom;

            VM = vm;

            Title = Resources.STATUS_HISTORY;

            IsOpen = true;
        }

        /// <summary>
        /// Finaliser.
        /// </summary>
        ~HistoryToolItemViewModel()
        {
        }

        public override void Dispose()
        {
            VM?.Dispose();
            // Cleared so a second Dispose does not dispose the history view model again.
            VM = null;
            
            base.Dispose();
        }
    }
}
