/*
 * Reads a tray popup action record: icon, title and message after the base name.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace SM.Actions.TrayPopup
{
	public class TrayPopupCfg : BaseActionCfg
	{
		public const string TRAY_POPUP = "Tray Popup";

		protected ToolTipIcon icon;
		protected string title;
		protected string message;

		
		public TrayPopupCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			// The icon is stored by its enum name, not its number. Enum.Parse matches
			// case-sensitively and throws ArgumentException on an unknown name, which aborts the
			// whole record.
			icon = (ToolTipIcon)Enum.Parse(typeof(ToolTipIcon), br.ReadString());
			title = br.ReadString();
			message = br.ReadString();
		}


		public ToolTipIcon Icon { get { return icon; } }
		public string Title { get { return title; } }
		public string Message { get { return message; } }
		public override string Type { get { return TRAY_POPUP; } }
	}
}
