using System;
using System.IO;
using System.Text;

namespace ServerManager.Lib.Email
{
    /// <summary>One part of a MIME body: its headers, a blank line, then its encoded contents.</summary>
    public abstract class MimeAttachment
    {
        public abstract string ToDataString();
    }

    /// <summary>A text part, UTF-8, quoted-printable.</summary>
    public class TextAttachment : MimeAttachment
    {
        private readonly string contents;

        public TextAttachment(string contents)
        {
            this.contents = contents ?? string.Empty;
        }

        public string Contents { get { return contents; } }

        protected virtual string MediaType { get { return "text/plain"; } }

        public override string ToDataString()
        {
            IEncoder encoder = QPEncoder.GetInstance();
            StringWriter sw = new StringWriter();
            encoder.Encode(new StringReader(contents), sw, Encoding.UTF8);
            return string.Format("Content-Type: {0}; charset=\"utf-8\"\r\nContent-Transfer-Encoding: {1}\r\n\r\n{2}\r\n",
                MediaType, encoder.ContentTransferEncodingString, sw);
        }
    }

    /// <summary>An HTML part, UTF-8, quoted-printable.</summary>
    public class HtmlAttachment : TextAttachment
    {
        public HtmlAttachment(string contents) : base(contents) { }

        protected override string MediaType { get { return "text/html"; } }
    }

    /// <summary>
    /// A file part, base64. With a content id it is an inline part that an HTML part refers to as
    /// "cid:id"; otherwise an attachment named FileName. BaseDirectory, when given, is the folder
    /// the file's path in an archive is taken relative to.
    /// </summary>
    public class FileAttachment : MimeAttachment
    {
        private readonly FileInfo fileInfo;
        private string fileName;
        private string contentId;
        private string contentType;
        private readonly DirectoryInfo baseDirectory;

        public FileAttachment(FileInfo fileInfo)
        {
            this.fileInfo = fileInfo;
            this.fileName = fileInfo.Name;
        }

        public FileAttachment(FileInfo fileInfo, DirectoryInfo baseDirectory) : this(fileInfo)
        {
            this.baseDirectory = baseDirectory;
        }

        /// <summary>A null contentType is taken from the file's extension.</summary>
        public FileAttachment(FileInfo fileInfo, string contentId, string contentType) : this(fileInfo)
        {
            this.contentId = contentId;
            this.contentType = contentType;
        }

        public FileInfo FileInfo { get { return fileInfo; } }

        public DirectoryInfo BaseDirectory { get { return baseDirectory; } }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public string ContentId
        {
            get { return contentId; }
            set { contentId = value; }
        }

        public string ContentType
        {
            get { return contentType ?? GetContentType(fileInfo.Extension); }
            set { contentType = value; }
        }

        /// <summary>The path inside an archive: relative to BaseDirectory when the file lies under it, else the name.</summary>
        public string EntryName
        {
            get
            {
                if (baseDirectory != null)
                {
                    string dir = baseDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    if (fileInfo.FullName.StartsWith(dir, StringComparison.OrdinalIgnoreCase))
                        return fileInfo.FullName.Substring(dir.Length);
                }
                return fileName;
            }
        }

        public override string ToDataString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Content-Type: {0}; name=\"{1}\"\r\n", ContentType, fileName);
            sb.Append("Content-Transfer-Encoding: base64\r\n");
            if (!string.IsNullOrEmpty(contentId))
            {
                sb.AppendFormat("Content-ID: <{0}>\r\n", contentId);
                sb.AppendFormat("Content-Disposition: inline; filename=\"{0}\"\r\n", fileName);
            }
            else
            {
                sb.AppendFormat("Content-Disposition: attachment; filename=\"{0}\"\r\n", fileName);
            }
            sb.Append("\r\n");
            sb.Append(Convert.ToBase64String(File.ReadAllBytes(fileInfo.FullName), Base64FormattingOptions.InsertLineBreaks));
            sb.Append("\r\n");
            return sb.ToString();
        }

        private static string GetContentType(string extension)
        {
            switch ((extension ?? string.Empty).ToLowerInvariant())
            {
                case ".gif": return "image/gif";
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".bmp": return "image/bmp";
                case ".htm":
                case ".html": return "text/html";
                case ".css": return "text/css";
                case ".txt":
                case ".log": return "text/plain";
                case ".csv": return "text/csv";
                case ".xml": return "text/xml";
                case ".pdf": return "application/pdf";
                case ".zip": return "application/zip";
                default: return "application/octet-stream";
            }
        }
    }
}
