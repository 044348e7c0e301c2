/*
 * Two thin view-model wrappers, one for text log entries and one for real-time text log entries;
 * each passes its parent and model unchanged to the shared base entry view model.
 */
namespace ServerManagerLibrary
{
	public class TextLogEntryViewModel : BaseEntryViewModel<TextLogEntry>
	{
		#region Constructor
		public TextLogEntryViewModel(IBaseLogEntryCollectionDetailViewModel parentVM, TextLogEntry model) : base(parentVM, model) { }
		#endregion
	}

    public class RealTimeTextLogEntryViewModel : BaseEntryViewModel<RealTimeTextLogEntry>
    {
        #region Constructor
        public RealTimeTextLogEntryViewModel(IBaseLogEntryCollectionDetailViewModel parentVM, RealTimeTextLogEntry model) : base(parentVM, model) { }
        #endregion
    }
}
