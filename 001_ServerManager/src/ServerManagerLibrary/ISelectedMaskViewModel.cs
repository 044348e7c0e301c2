/*
 * Contract for a view model that edits masks: masks are added and removed by sender, tracked by
 * index and selected item, and shown alongside a host selector and server output.
 */
using System;

namespace ServerManagerLibrary
{
    public interface ISelectedMaskViewModel
    {
        void InitializationComplete();
        SelectHostViewModel SelectHostVM { get; }
        BaseVerboseViewModel ServerOutputVM { get; }
        FileSystemItemViewModel SelectedVM { get; set; }
        /// <summary>
        /// Nullable&lt;bool&gt; allows a third, unset state besides true and false.
        /// </summary>
        Nullable<bool> IgnoreNotFoundErrors { get; set; }
        void AddMask(object sender);
        void RemoveMask(object sender);
        Action<BaseViewModel> SetFocus { get; set; }
        int SelectedIndex { get; set; }
    }
}
