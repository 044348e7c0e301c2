/*
 * Holds one compiler message: its error number, text and an optional line and column.
 */
namespace ServerManagerLibrary
{
    public class CompilerOutputListItem
    {
        public string ErrorNumber { get; set; }
        public string Message { get; set; }
        public int? Line { get; set; }
        public int? Column { get; set; }
    }
}
