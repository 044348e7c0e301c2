/*
 * Base settings for an SMS action, read from a binary stream after the common action fields. The
 * credentials arrive encrypted and are decrypted on load, and the getters expose the values as
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SM.Security;

namespace SM.Actions.Clickatell {
	public abstract class ClickatellCfg : BaseActionCfg {
		
		public const string CLICKATELL = "SMS (ClickaTell)";
		
		protected String url;
		protected String userName;
		protected String password;
		protected String apiId;
		protected String message;
		protected List<String> phoneNumbers = new List<string>();
		
		public ClickatellCfg(UInt32 id, Byte version, BinaryReader br) : base(id, version, br) {
		  url = br.ReadString();
		  userName = SecureData.Decrypt(br.ReadString());
		  password = SecureData.Decrypt(br.ReadString());
		  apiId = br.ReadString();
		  // The phone count is a single byte, so at most 255 numbers are read, and the message
		  // follows them in the stream.
		  Byte pnCount = br.ReadByte();
		  for(Byte i = 0; i < pnCount; i++)
		    phoneNumbers.Add(br.ReadString());

		  message = br.ReadString();
		}
		
		public String Url {
		  get {return url;}
		}
		
		public String UserName {
		  get {return userName;}
		}
		
		public String Password {
		  get {return password;}
		}
		
		public String ApiId {
		  get {return apiId;}
		}
		
		public String Message {
		  get {return message;}
		}
		
		public List<String> PhoneNumbers {
		  get {return phoneNumbers;}
		}
		
		public override string Type
		{
			get {return CLICKATELL;}
		}
	}
}
