/*
 * Shows the run status of an auto config and listens to the main view model's auto-config state
 * event between initialization and disposal, using a handler inherited from the base class.
 */
namespace ServerManagerLibrary
{
    public class AutoConfigStatusTabViewModel : BaseExecutableStatusTabViewModel
    {

        #region Constructors

        public AutoConfigStatusTabViewModel(AutoConfigPropertiesDocViewModel parentVM) : base(parentVM)
        {

        }

        public override void InitializationComplete()
        {
            // The guard keeps repeated initialization from subscribing the handler twice.
            if (!Initialized)
            {
                base.InitializationComplete();
                MainViewModel.Instance.AutoConfigStateUpdatedEvent += OnStateUpdatedEvent;
            }
        }

        public override void Dispose()
        {
            MainViewModel.Instance.AutoConfigStateUpdatedEvent -= OnStateUpdatedEvent;
            base.Dispose();
        }
        #endregion
    }//End of class
}
