/*
 * Leaf entry for creating a schedule; it supplies a display name, description and image style.
 * When selected, it closes the object-type selection document first and then starts schedule
 * configuration with a null argument.
 */
namespace ServerManagerLibrary
{
    public class NewScheduleViewModel : TreeNodeViewModel
    {
        public string Name
        {
            get { return Resources.SCHEDULE; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_SCHEDULE_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeScheduleImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewScheduleViewModel() : base(true) { }

        //////////////////////////////////////////////
        //  Command Handlers

        protected override void OnIsSelected()
        {
            MainViewModel.Instance.CloseDocumentView<SelectNewObjectTypeViewModel>();
            Commands.ConfigureSchedule(null);
        }
    }
}
