namespace ServerManagerLibrary
{
    /// <summary>
    /// Define a class that has Name property, so that it can NotifyPropertyChanged when Name is changed
    /// </summary>
    public interface INameItemModel
    {
        string Name { get; }
    }
}
