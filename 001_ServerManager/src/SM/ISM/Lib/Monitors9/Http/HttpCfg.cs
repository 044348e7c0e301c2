using System;
using System.IO;
using SM.Security;

namespace SM.ISM.Lib.Monitors9.Http
{
	public class HttpCfg : BaseMonitorCfg9
	{
		public const string TYPE = "HTTP";

		protected string url;
		protected string userName;
		protected string password;
		protected bool matchCase;
		protected bool useRegEx;
		protected string contains;
		protected string doesNotContain;
		protected int timeout;
		protected bool ignoreHttpResponseCode;
		protected bool validateSslCertificate;

		public HttpCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			url = br.ReadString();
			userName = SecureData.Decrypt(br.ReadString());
			password = SecureData.Decrypt(br.ReadString());
			matchCase = br.ReadBoolean();
			useRegEx = br.ReadBoolean();
			contains = br.ReadString();
			doesNotContain = br.ReadString();
			timeout = br.ReadInt32();
			ignoreHttpResponseCode = br.ReadBoolean();
			validateSslCertificate = br.ReadBoolean();
		}

		public string Url { get { return url; } }
		public string UserName { get { return userName; } }
		public string Password { get { return password; } }
		public bool MatchCase { get { return matchCase; } }
		public bool UseRegEx { get { return useRegEx; } }
		public string Contains { get { return contains; } }
		public string DoesNotContain { get { return doesNotContain; } }
		public int Timeout { get { return timeout; } }
		public bool IgnoreHttpResponseCode { get { return ignoreHttpResponseCode; } }
		public bool ValidateSslCertificate { get { return validateSslCertificate; } }
		public override string Type { get { return TYPE; } }
	}
}
