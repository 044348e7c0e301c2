namespace SM.Security
{
	/// <summary>
	/// User names and passwords in the older products' files are encrypted the same way as in the
	/// current settings files; an empty string stays empty.
	/// </summary>
	public static class SecureData
	{
		public static string Decrypt(string data)
		{
			return ServerManager.Lib.Cryptography.CryptographyHelper.Decrypt(data);
		}
	}
}
