/*
 * Contract for a view model that shows a message for the selected item and extends the
 * group-finding contract. It adds preview switches (supported, enabled, overridden), the times of
 * the last find and last selection, a replaceable focus callback and a copy command.
 */
using System;

namespace ServerManagerLibrary
{
    public interface ISelectedItemMessageViewModel : IFindGroupByViewModel
    {
        object SelectedItem { get; }
        string SelectedItemMessage { get; }
        bool IsMessagePreviewSupported { get; set; }
        bool IsMessagePreviewEnabled { get; set; }
        bool IsMessagePreviewOverridden { get; set; }
        DateTime LastFindDT { get; }
        DateTime ItemLastSelectedAt { get; }
        Action<SelectPosition, bool> SetFocus { get; set; }
        Command CopyCommand { get; }
    }
}
