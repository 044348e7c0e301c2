/*
 * Delegates for log repository items being created or deleted; both receive the full
 * LogRepositoryLogModel.
 */
namespace ServerManagerLibrary
{
    public delegate void LogRepositoryItemCreatedEventDelegate(LogRepositoryLogModel model);
    public delegate void LogRepositoryItemDeletedEventDelegate(LogRepositoryLogModel model);
}
