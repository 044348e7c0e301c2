/*
 * Pairs a HostCfg with a list of names, adding each name once, with names compared by
 * List.Contains' default string equality.
 */
using System;
using System.Collections.Generic;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.SvImporter
{
	public class HostNetNamesContainer
	{
		public HostCfg HostCfg;
		public List<string> NetNames = new List<string>();
		public HostNetNamesContainer(HostCfg hostCfg)
		{
			HostCfg = hostCfg;
		}
		public void AddNetName(string netName)
		{
			if (!NetNames.Contains(netName))
			{
				NetNames.Add(netName);
			}
		}
	}
}
