/*
 * Carries a help title and body, set through the constructor or the public properties.
 */
namespace ServerManagerLibrary.ViewModels.Help
{
    public class HelpViewModel
    {
        public string Title { get; set; }
        public string Body { get; set; }

        public HelpViewModel() { }
        public HelpViewModel(string title, string body)
        {
            Title = title;
            Body = body;
        }
    }
}
