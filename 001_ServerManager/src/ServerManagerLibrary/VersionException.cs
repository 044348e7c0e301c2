/*
 * An exception that reports an invalid version number together with its source. It keeps the
 * source and the number and builds a localized Message from them when read.
 */
using System;

namespace ServerManagerLibrary
{
    public class VersionException : Exception
    {
        readonly object sender;
        readonly int value;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sender">The file name or object that had the fault</param>
        /// <param name="value">The invalid version</param>
        public VersionException(object sender, int value)
        {
            this.sender = sender;
            this.value = value;
        }

        public override string Message
        {
            get
            {
                // A string sender is reported as a file name. Any other sender is described by its
                // runtime type name instead.
                string file = sender as string;

                if (file != null)
                {
                    return $"{Resources.VERSION_INVALID}  {Resources.FILE}: {file}  {Resources.VERSION_FOUND}: {value}";
                }
                else
                {
                    return $"{Resources.VERSION_INVALID}  {Resources.OBJECT}: {sender.GetType().Name}  {Resources.VERSION_FOUND}: {value}";
                }
            }
        }
    }
}
