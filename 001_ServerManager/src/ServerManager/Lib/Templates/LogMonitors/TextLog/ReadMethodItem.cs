/*
 * Wraps a ReadMethods value so it shows as readable text, with the instance ToString deferring to
 * the static mapping.
 */
namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    public class ReadMethodItem
    {
        public ReadMethodItem(ReadMethods readMethod)
        {
            this.ReadMethod = readMethod;
        }

        /// <summary>
        /// Public field, so the shown text changes if it is reassigned.
        /// </summary>
        public ReadMethods ReadMethod;

        #region Strings
        private const string READALL = "Read All";
        private const string BOF = "Beginning of File";
        private const string EOF = "End of File";
        #endregion

        public static string ToString(ReadMethods readMethod)
        {
            switch (readMethod)
            {
                case ReadMethods.READALL:
                    return READALL;

                case ReadMethods.BOF:
                    return BOF;

                // Every value other than READALL and BOF, including any undefined value, maps to
                // the end-of-file text.
                default:
                    return EOF;
            }
        }

        public override string ToString()
        {
            return ToString(this.ReadMethod);
        }
    }
}
