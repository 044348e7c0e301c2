/*
 * Delegates for item events: created and updated handlers receive a BaseModel, while deleted
 * handlers receive only the uint id.
 */
namespace ServerManagerLibrary
{
    public delegate void ItemCreatedEventDelegate(BaseModel model);
    public delegate void ItemDeletedEventDelegate(uint id);
    public delegate void ItemUpdatedEventDelegate(BaseModel model);
}
