/*
 * Declares save-as title, file name and filter strings, plus an asynchronous SaveAs that returns
 * an int and an Email action.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public interface ISaveAs
    {
        string SaveAsTitle { get; }

        string SaveAsFileName { get; }

        string SaveAsFilter { get; }

        Task<int> SaveAs(string fileName);

        void Email();
    }
}
