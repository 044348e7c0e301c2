using System;

namespace ServerManager.Lib.Monitors.ServerMonitors.Ftp
{
    /// <summary>
    /// Splits a line of an FTP directory listing into tokens: each token is a run of characters
    /// that are not delimiters, and delimiters before it are skipped. NextToken(delimiters)
    /// switches to other delimiters first (with "\n" the rest of the line is one token).
    /// </summary>
    public class Tokenizer
    {
        private readonly string text;
        private string delimiters;
        private int position;

        public Tokenizer(string text, string delimiters)
        {
            this.text = text ?? string.Empty;
            this.delimiters = delimiters;
        }

        public bool HasMoreTokens
        {
            get
            {
                int p = position;
                while (p < text.Length && delimiters.IndexOf(text[p]) >= 0) p++;
                return p < text.Length;
            }
        }

        public string NextToken()
        {
            while (position < text.Length && delimiters.IndexOf(text[position]) >= 0) position++;
            if (position >= text.Length) throw new InvalidOperationException("No more tokens.");

            int start = position;
            while (position < text.Length && delimiters.IndexOf(text[position]) < 0) position++;
            return text.Substring(start, position - start);
        }

        public string NextToken(string delimiters)
        {
            this.delimiters = delimiters;
            return NextToken();
        }
    }
}
