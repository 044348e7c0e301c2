/*
 * Holds the rules for actions (suppression, auto-clear and its frequency), built either with
 * defaults or from a versioned binary record.
 */
using System;
using System.IO;
using ServerManager.Lib;

// Version 2
using ServerManager.Lib.Actions;
namespace SM.Cfg
{
	public class ActionRulesCfg : BaseCfg
	{
		bool suppressActions;
		bool autoClear;
		ushort frequency;
		ClearFrequencyUnits units;


		byte version;

		const byte VERSION_1 = 1;
		const byte VERSION_2 = 2;


		/// <summary>
		/// Defaults: suppress and auto-clear on, clearing every 1 day. The version field stays 0.
		/// </summary>
		public ActionRulesCfg()
		{
			suppressActions = true;
			autoClear = true;
			frequency = 1;
			units = ClearFrequencyUnits.Days;
		}


		public ActionRulesCfg(BinaryReader br)
		{
			version = br.ReadByte();

			// Only versions 1 and 2 are accepted. Version 1 lacks the suppress flag, which then
			// defaults to true.
			if (version > VERSION_2 || version == 0)
				throw new Exception("ActionsRulesCfg: Invalid version");

			if (version >= VERSION_2)
				suppressActions = br.ReadBoolean();
			else
				suppressActions = true;

			autoClear = br.ReadBoolean();
			frequency = br.ReadUInt16();
			units = (ClearFrequencyUnits)br.ReadByte();
		}


		public bool SuppressActions
		{
			get { return suppressActions; }
			set { suppressActions = value; }
		}


		public bool AutoClear
		{
			get { return autoClear; }
		}


		public ushort Frequency
		{
			get { return frequency; }
		}


		public ClearFrequencyUnits Units
		{
			get { return units; }
		}
	}
}
