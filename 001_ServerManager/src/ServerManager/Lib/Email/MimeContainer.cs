using System.Collections.Generic;
using System.Text;

namespace ServerManager.Lib.Email
{
    /// <summary>
    /// A multipart body: its parts (attachments and nested containers), each opened by the
    /// boundary. The outermost container's Content-Type goes in the mail header, so it writes
    /// only its parts; a nested one writes its own Content-Type line first.
    /// </summary>
    public class MimeContainer
    {
        private readonly MimeBoundary boundary;
        private readonly string contentType;
        private readonly bool isOutermost;
        private readonly List<object> parts = new List<object>();

        public MimeContainer(MimeBoundary boundary, string contentType, bool isOutermost)
        {
            this.boundary = boundary;
            this.contentType = contentType;
            this.isOutermost = isOutermost;
        }

        public void AddAttachment(MimeAttachment attachment)
        {
            parts.Add(attachment);
        }

        public void AddMimeContainer(MimeContainer container)
        {
            parts.Add(container);
        }

        public string ToDataString()
        {
            StringBuilder sb = new StringBuilder();
            if (!isOutermost)
            {
                sb.AppendFormat("Content-Type: {0};\r\n        boundary=\"{1}\"\r\n\r\n", contentType, boundary.Boundary);
            }
            foreach (object part in parts)
            {
                sb.Append(boundary.BoundaryStart).Append("\r\n");
                MimeContainer container = part as MimeContainer;
                sb.Append(container != null ? container.ToDataString() : ((MimeAttachment)part).ToDataString());
            }
            sb.Append(boundary.BoundaryEnd).Append("\r\n");
            return sb.ToString();
        }
    }
}
