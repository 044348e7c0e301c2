/*
 * Keeps the ids of the actions assigned to a configuration. Ids are read from a versioned record
 * or added one at a time without duplicates.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace SM.Cfg
{ // Version 1

	public class ActionsCfg : BaseCfg
	{ 
		List<uint> actionIds = new List<uint>(); 

		byte version;

		const byte VERSION_1 = 1;


		public ActionsCfg() { }


		public ActionsCfg(BinaryReader br)
		{ 
			version = br.ReadByte();

			if(version != VERSION_1) throw new Exception("ActionsCfg: Invalid version");

			byte count = br.ReadByte();
			for(byte i = 0; i < count; i++) actionIds.Add(br.ReadUInt32());
		}


		/// <summary>
		/// Returns false for an id already present. Otherwise it adds the id, throwing once 255 are
		/// held because the stored count is a single byte.
		/// </summary>
		public bool AddActionId(uint actionId)
		{
			if(!actionIds.Contains(actionId))
			{
				if(actionIds.Count == 255) throw new Exception("Maximum number of actions already assigned.");
				actionIds.Add(actionId);
				return true;
			}
			return false;
		}


		public List<uint> ActionIds
		{
			get { return actionIds; }
		}
	}
}
