/*
 * File action settings, read from a binary stream after the common action fields.
 */
using System;
using System.IO;
using ServerManager.Lib.IO;

namespace SM.Actions.File {
	public class FileCfg : BaseActionCfg {
		
		public const string FILE = "File";
		
		protected String fileName;
		protected String htmlTemplate;
		protected Boolean unicode;
		protected SaveOptions saveOptions;
		
		public FileCfg(UInt32 id, Byte version, BinaryReader br) : base(id, version, br) {
			fileName = br.ReadString();
			htmlTemplate = br.ReadString();
			saveOptions = (SaveOptions)br.ReadByte();
			// Streams before version 1 hold no Unicode flag, so nothing is read and it defaults to
			// true; version 1 and later read it as the last field.
			unicode = version >= 1 ? br.ReadBoolean() : true;
		}
		
		public String FileName {
			get {return fileName;}
		}
		
		public String HtmlTemplate {
			get {return htmlTemplate;}
		}
		
		public SaveOptions SaveOptions {
			get {return saveOptions;}
		}
		
		public Boolean Unicode {
			get {return unicode;}
		}
		
		public override string Type {
			get {return FILE;}
		}
	}
}
