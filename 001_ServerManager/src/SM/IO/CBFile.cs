/*
 * Opens files for reading, or with a mode the caller chooses, and waits out temporary IO failures.
 * Open is the shared entry point: when building the FileStream fails, it retries for a limited
 * time. Both OpenStreamReader overloads build on Open with read access and ReadWrite sharing, so
 * other handles can keep the file open for writing. FileToString reads a whole file through
 * File.OpenText and does not retry.
 */
namespace SM.IO
{
    using System;
    using System.IO;
    using System.Text;
    using System.Threading;

    public class CBFile
    {
        /// <summary>
        /// Measured in DateTime ticks of 100 nanoseconds, so 600000000 is 60 seconds of retrying.
        /// </summary>
        private static long RETRY_TICKS = 600000000L;

        public CBFile()
        {
        }

        public static StreamReader OpenStreamReader(string fileName)
        {
            return new StreamReader(Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        }

        public static StreamReader OpenStreamReader(string fileName, bool readHeader)
        {
            FileStream stream = Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // Only a file of at least two bytes can carry the FF FE byte order mark for
            // little-endian UTF-16. If the first byte is not 0xFF, the second byte is never read.
            if (readHeader && (stream.Length > 1L))
            {
                if ((stream.ReadByte() == 0xff) && (stream.ReadByte() == 0xfe))
                {
                    // The stream is rewound in both branches, so the reader always starts at byte
                    // zero and sees any byte order mark itself.
                    stream.Seek(0L, SeekOrigin.Begin);
                    return new StreamReader(stream, Encoding.Unicode);
                }
                stream.Seek(0L, SeekOrigin.Begin);
            }
            return new StreamReader(stream);
        }

        public static FileStream Open(string fileName, FileMode mode, FileAccess access, FileShare share)
        {
            FileStream stream = null;
            try
            {
                stream = new FileStream(fileName, mode, access, share);
            }
            catch (DirectoryNotFoundException)
            {
                throw;
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            catch (IOException exception)
            {
                // Any other IOException is retried, unless its trimmed message is exactly this
                // text.
                if (string.Compare(exception.Message.Trim(), "The network path was not found.") == 0)
                {
                    throw;
                }
                long ticks = DateTime.Now.Ticks;
                long elapsed = 0L;
                // Polls every 100 ms. The elapsed time is taken before each attempt, so one
                // attempt can still run just after the 60-second limit. A missing file or
                // directory seen during the wait is rethrown at once; any other IOException keeps
                // the loop going.
                while (elapsed < RETRY_TICKS)
                {
                    Thread.Sleep(100);
                    elapsed = DateTime.Now.Ticks - ticks;
                    try
                    {
                        stream = new FileStream(fileName, mode, access, share);
                        break;
                    }
                    catch (DirectoryNotFoundException)
                    {
                        throw;
                    }
                    catch (FileNotFoundException)
                    {
                        throw;
                    }
                    catch (IOException)
                    {
                    }
                }
                // No attempt succeeded, so the bare throw rethrows the first IOException with its
                // original stack.
                if (stream == null)
                {
                    throw;
                }
            }
            return stream;
        }

        public static string FileToString(string infile)
        {
            using (StreamReader reader = File.OpenText(infile))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
