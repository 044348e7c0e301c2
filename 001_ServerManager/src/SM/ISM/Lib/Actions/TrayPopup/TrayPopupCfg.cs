using System;
using System.IO;
using System.Windows.Forms;

namespace SM.ISM.Lib.Actions.TrayPopup
{
	public class TrayPopupCfg : BaseISMActionCfg
	{
		public const string TRAY_POPUP = "Tray Popup";

		protected ToolTipIcon errorIcon;
		protected string errorTitle;
		protected string errorMessage;
		protected ToolTipIcon okIcon;
		protected string okTitle;
		protected string okMessage;

		public TrayPopupCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			errorIcon = (ToolTipIcon)Enum.Parse(typeof(ToolTipIcon), br.ReadString());
			errorTitle = br.ReadString();
			errorMessage = br.ReadString();
			okIcon = (ToolTipIcon)Enum.Parse(typeof(ToolTipIcon), br.ReadString());
			okTitle = br.ReadString();
			okMessage = br.ReadString();
		}

		public ToolTipIcon ErrorIcon { get { return errorIcon; } }
		public string ErrorTitle { get { return errorTitle; } }
		public string ErrorMessage { get { return errorMessage; } }
		public ToolTipIcon OkIcon { get { return okIcon; } }
		public string OkTitle { get { return okTitle; } }
		public string OkMessage { get { return okMessage; } }
		public override string Type { get { return TRAY_POPUP; } }
	}
}
