namespace ServerManagerLibrary
{
    /// <summary>
    /// Contract with a name, a boolean validation check and a hook for when initialization is
    /// complete.
    /// </summary>
    public interface ISelectedItemViewModel
    {
        string Name { get; }
        bool Validate();
        void InitializationComplete();
    }
}
