/*
 * Host monitor template. The base reads the id, name and description, then this class reads its
 * own version byte (1 to 3), an optional group, an optional disk template, and the temp-file and
 * error settings.
 */
using System;
using System.IO;
using SM.Cfg;
using SM.DiskMonitor.Lib.Dat;
using SM.DiskMonitor.Lib.Templates;
using SM.Schedule;

namespace SM.DiskMonitor.Lib.Disks {
	public class HostCfgTemplate : BaseTemplateCfg {
		
		string group;
		DiskCfgTemplate diskCfgTemplate;
		TempFilesCfg tempFilesCfg;
		ErrorCfg errorCfg;
		
		byte version;
		const byte VERSION_1 = 1;
		const byte VERSION_2 = 2;
		const byte VERSION_3 = 3;
		
		public HostCfgTemplate(UInt32 id, Byte baseVersion, BinaryReader br) : base(id, baseVersion, br) {
	  	 
		  version = br.ReadByte();
		  if(version > VERSION_3 || version == 0) {
		    throw new Exception ("HostCfgTemplate: Invalid version");
		  }

		  // Group names exist only from version 3; older templates get an empty string.
		  if(version >= VERSION_3)
			  group = br.ReadString();
		  else
			  group = string.Empty;
			  
		  // A flag says whether a disk template follows; when it is false, DiskCfgTemplate stays
		  // null.
		  if(br.ReadBoolean()) {
		    diskCfgTemplate = new DiskCfgTemplate(br);
		  }
		  
		  // Version 2 and later give the temp-file block its own version byte.
		  if(version >= VERSION_2)
			  tempFilesCfg = new TempFilesCfg(br.ReadByte(), br);
		  else
			  tempFilesCfg = new TempFilesCfg(br);

		  errorCfg = new ErrorCfg(br);
		}
	  
	  
		public override TemplateTypes Type
		{
		  get { return TemplateTypes.HOST_MONITOR; }
		}
		
		public DiskCfgTemplate DiskCfgTemplate {
		  get { return diskCfgTemplate; }
		}
		
		
		public TempFilesCfg TempFilesCfg {
			get {return tempFilesCfg;}
		}
		
		public ErrorCfg ErrorCfg {
			get {return errorCfg;}
		} 

		public string Group {
			get { return group; }
		}
	}
}
