/*
 * Email action settings, filled either from a binary stream after the common action fields or
 * built up in code through the parameterless constructor, the Subject setter and AddAddress;
 * ContentMatches then compares two instances field by field.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace SM.Actions.Email {
	public class EmailCfg : BaseActionCfg {
	
		public const String EMAIL = "Email";
		
		protected String subject;
		protected Boolean useHtml;
		protected String htmlTemplate;
		protected String textMessage;
		protected List<String> addresses = new List<String>();
		
		public EmailCfg() {}

		public EmailCfg(UInt32 id, Byte version, BinaryReader br) : base(id, version, br) {
		  Byte count = br.ReadByte();
		  for(Byte i = 0; i < count; ++i)
		    addresses.Add(br.ReadString());
		  subject = br.ReadString();
		  useHtml = br.ReadBoolean();
		  htmlTemplate = br.ReadString();
		  textMessage = br.ReadString();
		}
		
		public String Subject {
		  get {return subject;}
		  set{subject = value;}
		}
		
		public Boolean UseHtml {
		  get {return useHtml;}
		}
		
		public String HtmlTemplate {
		  get {return htmlTemplate;}
		}
		
		public String TextMessage {
		  get {return textMessage;}
		}
		
		public List<String> Addresses {
		  get {return addresses;}
		}
		
		
		public override string Type
		{
			get {return EMAIL;}
		}
		
		/// <summary>
		/// Trims the address and ignores it if it is already present, using an exact,
		/// case-sensitive match. A new address is refused once 255 are held, the most a one-byte
		/// count can record. A null address throws.
		/// </summary>
		public void AddAddress(String address) {
		  address = address.Trim();
		  if(addresses.Contains(address) == false) {
		    if(addresses.Count == 255)
		      throw new Exception("Maximum number of addresses already in use.");
		    addresses.Add(address);
		  }
		}
		
		/// <summary>
		/// Addresses must match in the same order, so [a, b] and [b, a] differ. The strings are
		/// compared with culture-aware, case-sensitive String.Compare, under which two nulls are
		/// equal.
		/// </summary>
		public Boolean ContentMatches(EmailCfg testObj) {
		  if(this.Addresses.Count != testObj.Addresses.Count)
		    return false;
		  
		  for(int i = 0; i < this.Addresses.Count; ++i) {
		    if(this.Addresses[i] != testObj.Addresses[i])
		      return false;
		  }
		  
		  if(String.Compare(this.subject, testObj.Subject) != 0)
		    return false;
		  
		  if(this.useHtml != testObj.UseHtml)
		    return false;
		  
		  if(String.Compare(this.htmlTemplate, testObj.HtmlTemplate) != 0)
		    return false;
		  
		  if(String.Compare(this.textMessage, testObj.TextMessage) != 0)
		    return false;
		  
		  return true;
		}
	}
}
