namespace ServerManager.Lib.Filters
{
    /// <summary>
    /// A view or dialog that shows one filter with the editor of its kind. Setting Value shows the
    /// given filter, e.g. the same filter once it was converted to another kind.
    /// </summary>
    public interface IFilterCtrl
    {
        FilterCfg Value { get; set; }
    }
}
