using System;

namespace ServerManager.Lib.Email
{
    /// <summary>A MIME multipart boundary, unique for each instance.</summary>
    public class MimeBoundary
    {
        private readonly string boundary = "----=_NextPart_" + Guid.NewGuid().ToString("N");

        public string Boundary { get { return boundary; } }

        /// <summary>The line that opens each part.</summary>
        public string BoundaryStart { get { return "--" + boundary; } }

        /// <summary>The line that closes the multipart body.</summary>
        public string BoundaryEnd { get { return "--" + boundary + "--"; } }
    }
}
