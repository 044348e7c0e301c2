/*
 * Holds the settings of a create-process monitor template: the executable's file name and its
 * argument string, on top of the shared server-monitor settings in the base class. A config is
 * built with empty defaults, copied from another, or read from a binary stream in the order
 * SerializeOut writes it. Setters mark the object dirty only on a real change, and writing clears
 * the new and dirty flags.
 */
using System;
using System.IO;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.CreateProcess;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Groups;


namespace ServerManager.Lib.Templates.ServerMonitors.CreateProcess
{
	[Serializable]
	public class CreateProcessTemplateCfg : BaseServerMonitorTemplateCfg
	{
		/// <summary>
		/// Only version 1 is accepted on read; a 0 or higher byte makes the reading constructor
		/// throw.
		/// </summary>
		private const byte VERSION_1 = 1;

		private string				fileName;
		private string				args;


		public CreateProcessTemplateCfg(TemplateCfg templateCfg) : base(templateCfg)
		{
			this.SetDefaultValues();

			this.isNew = true;
			this.isDirty = true;
		}
		
		public CreateProcessTemplateCfg(TemplateCfg templateCfg, CreateProcessTemplateCfg cfg) : base(templateCfg, cfg)
		{
			this.fileName = cfg.FileName;
			this.args = cfg.Args;
		}
		
		public CreateProcessTemplateCfg(TemplateCfg templateCfg, BinaryReader br) : base(templateCfg, br)
		{
			byte version = br.ReadByte();
			if ((version > CreateProcessTemplateCfg.VERSION_1) || (version == 0))
				throw new Exception("CreateProcessTemplateCfg: Invalid version");

			this.fileName = br.ReadString();
			this.args = br.ReadString();
		}

		public override void SetDefaultValues()
		{
			base.SetDefaultValues();
            
			// Empty strings rather than null, so SerializeOut can write them;
			// BinaryWriter.Write(string) rejects null.
			this.fileName = string.Empty;
			this.args = string.Empty;
		}

		public override TemplateTypes Type
		{
			get
			{
				return TemplateTypes.CreateProcess;
			}
		}

		public override ITemplateDefinition Definition
		{
			get
			{
				return new CreateProcessDefinition();
			}
		}
		
		/// <summary>
		/// This template type opts out of report execution.
		/// </summary>
		public override bool SupportsReportExecution
		{
			get
			{
				return false;
			}
		}

		public string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				if (this.fileName != value)
				{
					this.fileName = value;
					this.isDirty = true;
				}
			}
		}
		
		public string Args
		{
			get
			{
				return this.args;
			}
			set
			{
				if (this.args != value)
				{
					this.args = value;
					this.isDirty = true;
				}
			}
		}

		/// <summary>
		/// The editor comes from the general CreateCfgCtrl override, whereas the Active Directory
		/// template supplies its editor through CreateServerMonitorTemplateCfgCtrl.
		/// </summary>
		public override BaseTemplateCfgCtrl CreateCfgCtrl()
		{
			return new CreateProcessTemplateCfgCtrl();
		}
		
		public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
		{
            throw new NotImplementedException();
		}
		
		public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
		{
			return new CreateProcessMonitor(hostCfg, templateCfg, startDateTime, observer);
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(CreateProcessTemplateCfg.VERSION_1);
			bw.Write(this.fileName);
			bw.Write(this.args);
	
			this.isNew = false;
			this.isDirty = false;
		}

        public override void ValidateMonitor()
        {
            // Only the file name is required; an empty argument string is allowed.
            if (string.IsNullOrEmpty(this.fileName))
                throw new Exception("Please type the full path of the process to create.  For example: c:\\windows\\system32\\defrag.exe");
        }
        
		public override bool Equals(object obj)
		{
			// Equal when the base settings, file name and arguments all match; the hash below
			// stays the base one.
			if (!base.Equals (obj))
				return false;

			CreateProcessTemplateCfg s = obj as CreateProcessTemplateCfg;
			if (s == null)
				return false;
			
			if (this.fileName != s.fileName)
				return false;
		
			if (this.args != s.args)
				return false;
		
			return true;			
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}		
	}
}
