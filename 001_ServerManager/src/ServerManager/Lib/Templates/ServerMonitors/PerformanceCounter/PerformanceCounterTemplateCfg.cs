/*
 * Configuration for a monitor that watches one performance counter, identified by category,
 * instance and counter name, with an optional trigger that compares its reading to a threshold
 * through an operand string. Besides holding these fields with dirty tracking, it is the factory
 * the template system calls for this monitor type: its editor control, monitor, state, results and
 * detail view. Its binary block is the base class's block, then a version byte, then the six
 * fields in a fixed order that the reading constructor and SerializeOut must keep identical.
 */
using System;
using System.IO;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter
{
	[Serializable]
	public class PerformanceCounterTemplateCfg : BaseServerMonitorTemplateCfg
	{
		const byte VERSION_1 = 1;

		string category;
		string instance;
		string counter;
		bool trigger;
		string operand;
		float floatValue;

		public PerformanceCounterTemplateCfg(TemplateCfg templateCfg)
			: base(templateCfg)
		{
			SetDefaultValues();
			this.isNew = true;
			this.isDirty = true;
		}

		/// <summary>
		/// Copies the six fields directly rather than through the properties, so the copy itself
		/// raises no dirty flag here.
		/// </summary>
		public PerformanceCounterTemplateCfg(TemplateCfg templateCfg, PerformanceCounterTemplateCfg cfg)
			: base(templateCfg, cfg)
		{
			this.category = cfg.category;
			this.instance = cfg.instance;
			this.counter = cfg.counter;
			this.trigger = cfg.trigger;
			this.operand = cfg.operand;
			this.floatValue = cfg.floatValue;
		}

		/// <summary>
		/// The base constructor reads the base data first, so the stream must be positioned at the
		/// start of the base block.
		/// </summary>
		public PerformanceCounterTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
			: base(templateCfg, br)
		{
			byte version = br.ReadByte();
			if (version > VERSION_1 || version == 0)
			{
				throw new Exception("PerformanceCounterTemplateCfg: Invalid version");
			}

			category = br.ReadString();
			instance = br.ReadString();
			counter = br.ReadString();
			trigger = br.ReadBoolean();
			operand = br.ReadString();
			floatValue = br.ReadSingle();
		}

		public override void SetDefaultValues()
		{
			base.SetDefaultValues();
			Category = string.Empty;
			Instance = string.Empty;
			Counter = string.Empty;
			// Defaults go through the properties, so each one that differs from the current field
			// sets isDirty; a new config triggers on ">" against 0.0.
			Trigger = true;
			Operand = ">";
			Value = 0.0f;
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.PerformanceCounter; }
		}

		public override ITemplateDefinition Definition
		{
			get { return new PerformanceCounterDefinition(); }
		}

		public string Category
		{
			get { return category; }
			set
			{
				if (category != value)
				{
					category = value;
					isDirty = true;
				}
			}
		}

		public string Instance
		{
			get { return instance; }
			set
			{
				if (instance != value)
				{
					instance = value;
					isDirty = true;
				}
			}
		}

		public string Counter
		{
			get { return counter; }
			set
			{
				if (counter != value)
				{
					counter = value;
					isDirty = true;
				}
			}
		}

		public bool Trigger
		{
			get { return trigger; }
			set
			{
				if (trigger != value)
				{
					trigger = value;
					isDirty = true;
				}
			}
		}

		public string Operand
		{
			get { return operand; }
			set
			{
				if (operand != value)
				{
					operand = value;
					isDirty = true;
				}
			}
		}

		public float Value
		{
			get { return floatValue; }
			set
			{
				if (floatValue != value)
				{
					floatValue = value;
					isDirty = true;
				}
			}
		}

		public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
		{
			return new PerformanceCounterTemplateCfgCtrl();
		}

		/// <summary>
		/// Both state overloads and CreateMonitor pass the templateCfg given at construction, not
		/// this object, so what they create sees the wrapper around these settings.
		/// </summary>
		public override BaseMonitorStateDat GetState(HostCfg hostCfg)
		{
			return new StateDat(hostCfg, this.templateCfg);
		}

		public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
		{
			return new StateDat(hostCfg, this.templateCfg, version, br);
		}

		public override MonitorResult ReadResult(BinaryReader br)
		{
			return new PerformanceCounterResult(br);
		}

		public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
		{
			return new PerformanceCounterMonitor(hostCfg, this.templateCfg, startDateTime, observer);
		}

		public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
		{
			return new PerformanceCounterDocumentViewCtrl();
		}

		public override MonitorResult CreateResult()
		{
			return new PerformanceCounterResult();
		}

		/// <summary>
		/// The base block is written before the version byte, matching the reading constructor, and
		/// a completed write clears isNew and isDirty.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_1);

			bw.WriteString(category);
			bw.WriteString(instance);
			bw.WriteString(counter);
			bw.Write(trigger);
			bw.WriteString(operand);
			bw.Write(floatValue);

			this.isNew = false;
			this.isDirty = false;
		}

		public override void ValidateMonitor()
		{
		}

		public override bool Equals(object obj)
		{
			// Equality needs base.Equals first, then every field added here, with the threshold
			// compared as an exact float.
			if (!base.Equals(obj)) return false;

			PerformanceCounterTemplateCfg cfg = obj as PerformanceCounterTemplateCfg;
			if (cfg == null) return false;

			if (this.category != cfg.category) return false;
			if (this.instance != cfg.instance) return false;
			if (this.counter != cfg.counter) return false;
			if (this.trigger != cfg.trigger) return false;
			if (this.operand != cfg.operand) return false;
			if (this.floatValue != cfg.floatValue) return false;
			return true;
		}

		/// <summary>
		/// The hash comes from the base alone; the fields added here change Equals but never the
		/// hash.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
