using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Actions.Sms;
using SM.Security;

namespace SM.ISM.Lib.Actions.Sms
{
	public class SmsCfg : BaseISMActionCfg
	{
		public const string SMS = "SMS";

		protected SmsTypes smsType;
		protected string url;
		protected string userName;
		protected string password;
		protected string apiId;
		protected List<string> phoneNumbers = new List<string>();
		protected string errorMessage;
		protected string okMessage;

		public SmsCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			smsType = (SmsTypes)br.ReadByte();
			url = br.ReadString();
			userName = SecureData.Decrypt(br.ReadString());
			password = SecureData.Decrypt(br.ReadString());
			apiId = br.ReadString();
			byte count = br.ReadByte();
			for (byte i = 0; i < count; i++)
				phoneNumbers.Add(br.ReadString());
			errorMessage = br.ReadString();
			okMessage = br.ReadString();
		}

		public SmsTypes SmsType { get { return smsType; } }
		public string Url { get { return url; } }
		public string UserName { get { return userName; } }
		public string Password { get { return password; } }
		public string ApiId { get { return apiId; } }
		public List<string> PhoneNumbers { get { return phoneNumbers; } }
		public string ErrorMessage { get { return errorMessage; } }
		public string OkMessage { get { return okMessage; } }
		public override string Type { get { return SMS; } }
	}
}
