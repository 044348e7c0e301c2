using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Defines an Object View Model that doies not have the concept of a checkbox
    /// </summary>
    public interface IObjectExViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Called when loading ends, so changes made while loading don't count as edits.
        /// </summary>
        void InitializationComplete();
        Task Save();
    }
}
