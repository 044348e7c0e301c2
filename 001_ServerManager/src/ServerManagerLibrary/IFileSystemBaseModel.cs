/*
 * Declares a model that holds NameItemModel-derived items, with IDataErrorInfo validation; callers
 * add, look up, remove and clear the items. AddItemModel returns nothing, AddItemModelEx returns
 * the item, and RemoveItemModel reports its outcome through a bool.
 */
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public interface IFileSystemBaseModel<T> : IBaseModel, IDataErrorInfo where T : NameItemModel
    {
        bool IgnoreFileSystemNotFoundErrors { get; set; }
        T[] ItemModels { get; }
        void AddItemModel(string name, bool isSftp);
        bool RemoveItemModel(string name);
        T GetItemModel(string key);
        T AddItemModelEx(string key, bool isSftp);
        void ClearItemModels();
    }
}
