/*
 * Shows a dialog where the user picks a registry key on one host and hands the chosen path back in
 * Value. The constructor lays out the designer controls, adds the host's display name to the
 * title, initializes the explorer control and subscribes to the main form's bar manager so toolbar
 * commands are forwarded to that control. Closing saves the control's settings and removes the
 * subscription, while OK accepts only a non-empty selection.
 */
using System;
using System.Windows.Forms;

namespace ServerManager.Lib.Registry.Explorer
{
	public partial class ExplorerForm : Lib.Forms.CBForm 
	{
		/// <summary>
		/// Set only when OK succeeds with a non-empty key, so after Cancel it keeps its earlier
		/// value.
		/// </summary>
		public String Value;
		
		ActiproSoftware.UIStudio.Bar.BarCommandLinkEventHandler barCommandLinkEventHandler;

		public ExplorerForm(Lib.Hosts.HostCfg hostCfg)
		{
			InitializeComponent();
			// Example: a host whose LongDisplay is "srv1" gives the title "Select Registry Key -
			// srv1".
			Text = String.Format("{0} - {1}", Text, hostCfg.LongDisplay);
			explorerCtrl.Initialize(hostCfg);
			barCommandLinkEventHandler = new ActiproSoftware.UIStudio.Bar.BarCommandLinkEventHandler(barManager_CommandClick);
			// The handler is kept in a field so FormClosing can remove this same delegate from the
			// shared bar manager.
			MainFormHelper.IMainForm.BarManager.CommandClick += barCommandLinkEventHandler;
		}
		
		public ExplorerForm(Lib.Hosts.HostCfg hostCfg, String key) : this(hostCfg)
		{
			// A null or empty key leaves the tree as Initialize built it.
			if (!String.IsNullOrEmpty(key))
			{
				explorerCtrl.Expand(key);
			}
		}

		private void ExplorerForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Errors from saving or unhooking are shown in a message box; the close is not
			// cancelled.
			try
			{
				explorerCtrl.SaveSettings();
				//unhook command event
				MainFormHelper.IMainForm.BarManager.CommandClick -= barCommandLinkEventHandler;
			}
			catch (Exception ex)
			{
				Lib.Forms.CBMessageBox.Show(ex);
			}
		}

		void barManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
		{
			explorerCtrl.ToolBarCommandClick(sender, e);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				String key = explorerCtrl.GetSelectedKey();
				// An empty selection throws, the catch below shows the message, and the dialog
				// stays open.
				if (String.IsNullOrEmpty(key))
				{
					throw new Exception(ServerManager.Lib.Properties.Resources.STR_REGISTRY_SELECT_KEY);
				}
				this.Value = key;
				// DialogResult is set before Close so the code that called ShowDialog sees OK.
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				Lib.Forms.CBMessageBox.Show(ex);
			}
		}

		private void ExplorerForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			Lib.Forms.CBHelpNavigator.Show(Lib.Forms.HelpTopics.REGISTRY_EXPLORER);
		}
	}
}
