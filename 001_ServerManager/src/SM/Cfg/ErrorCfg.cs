/*
 * Holds whether error handling is enabled, plus its action rules and assigned actions, read in
 * that order from one version 1 record. ConvertErrorEmail turns a list of email addresses into an
 * email action in ActionsDat, reusing a matching one, and links it here when enabled.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SM.Dat;
using ServerManager.Lib.Actions;
using SM.LogManager.Lib.Actions;
using SM.Actions;
using SM.Actions.Email;
namespace SM.Cfg
{
	public class ErrorCfg : BaseCfg
	{
		// Version 1

		const byte VERSION_1 = 1;

		byte version;
		bool enabled;

		ActionsCfg actionsCfg;
		ActionRulesCfg actionRulesCfg;

		public ErrorCfg()
		{
			enabled = false;

			actionRulesCfg = new ActionRulesCfg();
			actionsCfg = new ActionsCfg();
		}


		public ErrorCfg(BinaryReader br)
		{
			version = br.ReadByte();
			if (version != VERSION_1) throw new Exception("ErrorCfg: Invalid version");

			enabled = br.ReadBoolean();

			actionRulesCfg = new ActionRulesCfg(br);
			actionsCfg = new ActionsCfg(br);
		}


		public bool Enabled
		{
			get { return enabled; }
		}

		public ActionRulesCfg ActionRulesCfg
		{
			get { return actionRulesCfg; }
		}

		public ActionsCfg ActionsCfg
		{
			get { return actionsCfg; }
		}


		public void ConvertErrorEmail(bool enabled, List<string> addrs, string subject, SM.Actions.IActionFactory af)
		{
			// An empty address list changes nothing.
			if (addrs.Count <= 0) return;

			if (!(af is SM.LogManager.Lib.Actions.LMActionFactory))
				throw new NotImplementedException();

			SM.Actions.Email.EmailCfg ecfg = new SM.Actions.Email.EmailCfg();
			ecfg.Name = "Error Email";

			foreach (string addr in addrs)
				ecfg.AddAddress(addr);

			ecfg.Subject = subject;

			// An existing email action with the same content is reused instead of adding a
			// duplicate. Whether or not it gets linked, the method stops here.
			foreach (SM.Actions.BaseActionCfg actionCfg in ActionsDat.Items)
			{
				SM.Actions.Email.EmailCfg emailCfg = actionCfg as SM.Actions.Email.EmailCfg;

				if (emailCfg != null && emailCfg.ContentMatches(ecfg))
				{
					if (enabled)
					{
						this.enabled = true;
						actionsCfg.AddActionId(actionCfg.Id);
					}

					return;
				}
			}

			int i = 2;
			// Finds an unused name: if "Error Email" and "Error Email 2" are taken, the loop ends
			// at "Error Email 3".
			while (ActionsDat.ContainsItem(ecfg.Name))
				ecfg.Name = String.Format("Error Email {0}", i++);

			ActionsDat.AddItem(ecfg, true);

			if (enabled)
			{
				this.enabled = true;
				actionsCfg.AddActionId(ecfg.Id);
			}
		}
	}
}
