using System;
using System.IO;
using System.Windows.Forms;

namespace SM.ISM.Lib.Actions.MessageBox
{
	public class MessageBoxCfg : BaseISMActionCfg
	{
		public const string MESSAGE_BOX = "Message Box";

		protected MessageBoxIcon errorIcon;
		protected string errorTitle;
		protected string errorMessage;
		protected MessageBoxIcon okIcon;
		protected string okTitle;
		protected string okMessage;

		public MessageBoxCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			// Icons are stored by enum name, as in the other products' message box actions.
			errorIcon = (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), br.ReadString());
			errorTitle = br.ReadString();
			errorMessage = br.ReadString();
			okIcon = (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), br.ReadString());
			okTitle = br.ReadString();
			okMessage = br.ReadString();
		}

		public MessageBoxIcon ErrorIcon { get { return errorIcon; } }
		public string ErrorTitle { get { return errorTitle; } }
		public string ErrorMessage { get { return errorMessage; } }
		public MessageBoxIcon OkIcon { get { return okIcon; } }
		public string OkTitle { get { return okTitle; } }
		public string OkMessage { get { return okMessage; } }
		public override string Type { get { return MESSAGE_BOX; } }
	}
}
