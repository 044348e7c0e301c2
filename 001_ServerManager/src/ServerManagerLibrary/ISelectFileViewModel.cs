/*
 * Disposable view-model contract for choosing a file on a host's file system: it exposes the host,
 * the current and chosen paths, an explorer-display flag, and calls for refreshing the file name
 * and reporting a newly created directory.
 */
using System;

namespace ServerManagerLibrary
{
    public interface ISelectFileViewModel : IBaseViewModel, IDisposable
    {
        HostModel HostModel { get; }
        string CurrentPath { get; }
        void UpdateFileName();
        void OnDirectoryCreated(FileSystemItemModel model);
        bool DisplayViewInExplorer { get; }
        string Path { get; }
    }
}
