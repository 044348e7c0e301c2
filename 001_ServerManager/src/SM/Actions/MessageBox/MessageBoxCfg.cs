/*
 * Message box action settings, read from a binary stream in which the icon, font and colours are
 * stored as text and converted into their drawing types on load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using ServerManager.Lib.IO;

namespace SM.Actions.MessageBox {
	public class MessageBoxCfg : BaseActionCfg {
		
		public const String MESSAGE_BOX = "Message Box";
		
		protected MessageBoxIcon icon;
		protected String title;
		protected String message;
		
		public Font font;
		public Color foreColor;
		public Color backColor;
		/// <summary>
		/// A fixed US English culture, so the font text parses the same way whatever the machine's
		/// regional settings are.
		/// </summary>
		CultureInfo usCulture = new CultureInfo(1033);
	  
		
		public MessageBoxCfg(UInt32 id, Byte version, BinaryReader br) : base(id, version, br) {
			
			// The icon is stored by enum name; a name that MessageBoxIcon lacks makes Enum.Parse
			// throw.
			icon = (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), br.ReadString());
			title = br.ReadString();
			message = br.ReadString();
			
			String fontString = br.ReadString();
			TypeConverter converter =  TypeDescriptor.GetConverter(typeof(Font));
			font = (Font)converter.ConvertFromString(null, usCulture, fontString);
			// Colours are HTML colour strings, such as #FF0000 or a named colour.
			foreColor = ColorTranslator.FromHtml(br.ReadString());
			backColor = ColorTranslator.FromHtml(br.ReadString());
		}
		
		public MessageBoxIcon Icon {
		  get {return icon;}
		}
		
		public String Title {
		  get {return title;}
		}
		
		public String Message {
		  get {return message;}
		}
		
		public Font Font {
		  get {return font;}
		}
		
		public Color ForeColor {
		  get {return foreColor;}
		}
		
		public Color BackColor {
		  get {return backColor;}
		}
		
		
		public override String Type {
			get {return MESSAGE_BOX;}
		}
	}
}
