/*
 * Declares a keyed collection of result models. Lookups take a key and a subKey that defaults to
 * null, and the collection also has a state update, a count and DataTableEx output whose isHtml
 * flag defaults to false.
 */
using System.Collections.Generic;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public interface IResultModelCollection
    {
        SResultModel Get(string key, string subKey = null);
        void SetState();
        SResultModel[] ResultItems { get; }
        int Count { get; }
        BaseKeyResultModel GetResultItemModel(string key, string subKey = null);
        BaseKeyResultModel GetResultItemModelFromCaption(string key, string subKey = null);
        IEnumerable<DataTableEx> GetDataTables(bool isHtml = false);
    }
}
