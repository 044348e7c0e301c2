using System;
using System.Security.Cryptography;
using System.Text;

namespace SM.Security
{
	/// <summary>
	/// User names and passwords in the older products' files are stored protected for this
	/// machine (base64 of the protected bytes); an empty string stays empty.
	/// </summary>
	public static class SecureData
	{
		public static string Decrypt(string data)
		{
			if (string.IsNullOrEmpty(data))
				return string.Empty;
			byte[] bytes = ProtectedData.Unprotect(Convert.FromBase64String(data), null, DataProtectionScope.LocalMachine);
			return Encoding.UTF8.GetString(bytes);
		}
	}
}
