using System;

namespace ServerManager.Lib.Data
{
    /// <summary>
    /// Marks a field as a persisted setting: the name it is kept under and the value it takes when
    /// none is kept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class PersistSettingAttribute : Attribute
    {
        public string Name { get; set; }
        public object DefaultValue { get; set; }
    }
}
