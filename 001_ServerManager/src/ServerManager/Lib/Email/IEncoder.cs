using System.IO;
using System.Text;

namespace ServerManager.Lib.Email
{
	/// <summary>
	/// Classes implementing IEncoder should be able to encode strings and filestreams
  /// into QP or Base64
	/// </summary>
	public interface IEncoder { 
		/// <summary>
		/// The charset decides how text is converted to bytes before encoding.
		/// </summary>
		void Encode(StringReader source, StringWriter destination, Encoding charset);
		void Encode(FileStream filestream, StringWriter destination, Encoding charset);
    /// <summary>
    /// Binary input has no charset, so this overload takes none.
    /// </summary>
    void Encode(BinaryReader binaryreader, StringWriter destination);
		/// <summary>
		/// forceencoding encodes the header even when it could be sent as plain text.
		/// </summary>
		string EncodeHeaderString(string name, string val, Encoding charset, bool forceencoding);
    string ContentTransferEncodingString { get; }
	}

}
