/*
 * Holds an email action's settings, read once from a binary stream: recipient addresses, plus a
 * subject and message for the error case and for the OK case.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SM.ISM.Lib.Actions.Email
{
	public class EmailCfg : BaseISMActionCfg
	{
		public const string EMAIL = "Email";

		protected List<string> addresses = new List<string>();
		protected string errorSubject;
		protected string errorMessage;
		protected string okSubject;
		protected string okMessage;

		/// <summary>
		/// Runs after the base constructor has read its part of the stream, so these fields must be
		/// read in exactly this order.
		/// </summary>
		public EmailCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			// The address count is one byte, as in the other products' email actions.
			byte count = br.ReadByte();
			// A zero count leaves the list empty; at most 255 addresses fit.
			for (byte i = 0; i < count; i++)
				addresses.Add(br.ReadString());
			errorSubject = br.ReadString();
			errorMessage = br.ReadString();
			okSubject = br.ReadString();
			okMessage = br.ReadString();
		}

		/// <summary>
		/// Hands out the stored list itself, so callers can change it.
		/// </summary>
		public List<string> Addresses { get { return addresses; } }
		public string ErrorSubject { get { return errorSubject; } }
		public string ErrorMessage { get { return errorMessage; } }
		public string OkSubject { get { return okSubject; } }
		public string OkMessage { get { return okMessage; } }
		public override string Type { get { return EMAIL; } }
	}
}
