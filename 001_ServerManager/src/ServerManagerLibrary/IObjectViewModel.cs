using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Defines an Object View Model that implements the concept of a checkbox
    /// </summary>
    public interface IObjectViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Tree object view model with a checkbox.
        /// </summary>
        uint Id { get; }
        BaseGroupAssignmentModel BaseModel { get; }
        void InitializationComplete();
        Task Save(bool validate = true);
        /// <summary>
        /// null shows a partly checked box.
        /// </summary>
        bool? IsChecked { get; set; }
        TreeNodeViewModel Parent { get; }
    }
}
