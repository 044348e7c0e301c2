/*
 * Reads an SMS action record after the base name: an optional gateway type, the endpoint, the
 * credentials, a phone list and a message. All of these are exposed read-only.
 */
using System;
using System.Collections.Generic;
using ServerManager.Lib.Actions.Sms;
using System.IO;
using SM.Security;
namespace SM.Actions.Sms
{
	public class SmsCfg : BaseActionCfg
	{
		public const string SMS = "SMS";

        protected string url;
		protected string userName;
		protected string password;
        protected string apiId;
		protected string message;
        protected List<string> phoneNumbers = new List<string>();
        protected SmsTypes smsType = SmsTypes.CDYNE;


        public SmsCfg(uint id, byte  version, BinaryReader br) : base(id, version, br)
        {
            // Version 0 records carry no type byte, so smsType keeps its CDYNE default. From
            // version 1 on, the type byte comes right after the name.
            if (version >= 1)
                smsType = (SmsTypes)br.ReadByte();

            url = br.ReadString();
			// Only the user name and password pass through SecureData.Decrypt; url and apiId are
			// stored as read.
			userName = SecureData.Decrypt(br.ReadString());
			password = SecureData.Decrypt(br.ReadString());
            apiId = br.ReadString();

			// The count is a single byte, so a record holds at most 255 phone numbers.
			byte count = br.ReadByte();
			for (byte i = 0; i < count; i++)
				phoneNumbers.Add(br.ReadString());

			message = br.ReadString();
		}


        public string Url { get { return url; } }
		public string UserName { get { return userName; } }
		public string Password { get { return password; } }
        public string ApiId { get { return apiId; } }
        public string Message { get { return message; } }
		public SmsTypes SmsType { get { return smsType; } }
		public List<string> PhoneNumbers { get { return phoneNumbers; } }
		public override string Type { get { return SMS; } }
	}
}
