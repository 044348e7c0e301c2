namespace ServerManager.Lib.LogRepository.Entities
{
    /// <summary>
    /// A text log file of the file system repository: one file per day under a directory.
    /// </summary>
    public class TextLogFile
    {
        public TextLogFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
