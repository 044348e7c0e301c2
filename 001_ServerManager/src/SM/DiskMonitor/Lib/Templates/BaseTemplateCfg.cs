/*
 * Base for templates. It checks the version passed in (only 1 is accepted), keeps the caller's id
 * and reads the name and description from the stream; subclasses name their template type.
 */
using System;
using System.IO;

namespace SM.DiskMonitor.Lib.Templates {
	public abstract class BaseTemplateCfg : BasePkIdCfg {
		
		String name;
		String description;
		const byte VERSION_1 = 1;
		
		public abstract TemplateTypes Type {get;}
		
		protected BaseTemplateCfg(UInt32 id, Byte version, BinaryReader br) {
		
		  if(version != VERSION_1)
		    throw new Exception ("BaseTemplateCfg: Invalid version");
		  
		  this.id = id;
		  this.name = br.ReadString();
		  this.description = br.ReadString();
		}
		
		public String Name {
		  get {return name;}
		}
		
		public String Description {
		  get {return description;}
		}
		
		public override String ToString() {
		 return name; 
		}
	}
}
