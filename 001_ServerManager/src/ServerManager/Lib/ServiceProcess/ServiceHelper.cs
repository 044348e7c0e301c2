namespace ServerManager.Lib.ServiceProcess
{
    /// <summary>
    /// Service names of the older products whose configurations can be imported. The
    /// names are those of the products' data folders (SM.Dat.BaseDat).
    /// </summary>
    public static class ServiceHelper
    {
        public const string ISM = "Internet Server Monitor";
        public const string DM = "Disk Monitor";
        public const string LM = "Log Manager";
    }
}
