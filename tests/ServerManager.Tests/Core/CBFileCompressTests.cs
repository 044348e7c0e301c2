using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using ServerManager.Lib.Email;
using ServerManager.Lib.IO;
using Xunit;

namespace ServerManager.Tests.Core
{
    /// <summary>
    /// Zipping attachments: a file consolidation run zips the copied files of a whole directory
    /// tree into one archive, and an e-mailed HTML export travels zipped with its images.
    /// </summary>
    public class CBFileCompressTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "cbfile-" + Guid.NewGuid().ToString("N"));

        public CBFileCompressTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Write(string relative, string text)
        {
            string path = Path.Combine(dir, relative);
            File.WriteAllText(path, text);
            return path;
        }

        private static Dictionary<string, string> ReadZip(string zipFileName)
        {
            Dictionary<string, string> entries = new Dictionary<string, string>();
            using (ZipFile zip = ZipFile.Read(zipFileName))
            {
                foreach (ZipEntry e in zip)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        e.Extract(ms);
                        entries.Add(e.FileName, System.Text.Encoding.UTF8.GetString(ms.ToArray()));
                    }
                }
            }
            return entries;
        }

        [Fact]
        public void Attachments_KeepTheirPathsUnderTheBaseDirectory()
        {
            DirectoryInfo baseDir = new DirectoryInfo(dir);
            List<FileAttachment> files = new List<FileAttachment>
            {
                new FileAttachment(new FileInfo(Write("a.log", "A")), baseDir),
                new FileAttachment(new FileInfo(Write(Path.Combine("sub", "b.log"), "B")), baseDir),
            };

            string zipFileName = CBFile.Compress(files, Path.Combine(dir, "out"));

            Assert.Equal(Path.Combine(dir, "out.zip"), zipFileName);
            Dictionary<string, string> entries = ReadZip(zipFileName);
            Assert.Equal(2, entries.Count);
            Assert.Equal("A", entries["a.log"]);
            Assert.Equal("B", entries["sub/b.log"]);
        }

        [Fact]
        public void HtmlExport_IsZippedWithItsImages_AndTheExportIsRemoved()
        {
            Write(Path.Combine("sub", "ok.gif"), "GIF");
            string html = Write("page.html", "<html><body><img src=\"sub/ok.gif\"><img src=\"http://x/y.gif\"></body></html>");

            Dictionary<string, FileInfo> images = HtmlImageHelper.GetImages(html);
            string zipFileName = CBFile.Compress(html, "Daily.html", images);

            Assert.Single(images);
            Assert.False(File.Exists(html));
            Dictionary<string, string> entries = ReadZip(zipFileName);
            Assert.Equal(2, entries.Count);
            Assert.Contains("img src=\"sub/ok.gif\"", entries["Daily.html"]);
            Assert.Equal("GIF", entries["sub/ok.gif"]);
        }
    }
}
