/*
 * Declares an executable item's view model: a dirty flag, an asynchronous Save whose validate flag
 * defaults to true, an asynchronous Delete, a label and a name, and its nested
 * IExecutionEnabledViewModel.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public interface IExecutableViewModel
    {
        bool IsDirty { get; }
        Task Save(bool validate = true);
        Task Delete(BaseViewModel baseVM);

        IExecutionEnabledViewModel ExecutionEnabledVM { get; }
        string Label { get; }
        string Name { get; }

        void InitializationComplete();
    }
}
