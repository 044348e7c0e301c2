/*
 * Shows a Windows SSL certificate expiration monitor in a tabbed view. A General tab is fed with
 * monitor state updates, and a Detail tab lists the host's certificates, loaded over IPC the first
 * time the tab is opened and again on View.Refresh while it is shown. Right-clicking selected rows
 * offers to exclude certificates or remove exclusions; either action edits a copy of the template
 * configuration, sends it over IPC and re-lays out the list. The list layout is restored from a
 * per-control XML file in Initialize and saved to it in Close.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.IO;
using ServerManager.Lib.Threading;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using BinaryComponents.SuperList;
using System.Security.Cryptography.X509Certificates;
using ServerManager.Lib.Templates.WindowsSslCertExpiration;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Monitors.WindowsSslCertExpiration {
	public partial class WindowsSslCertExpirationDocumentViewCtrl : BaseMonitorDocumentViewCtrl {
		/// <summary>
		/// Set only after a load succeeds, so a failed load is tried again the next time the Detail
		/// tab is selected.
		/// </summary>
		private bool detailLoaded = false;

		public WindowsSslCertExpirationDocumentViewCtrl() {
			// This call is required by the Windows.Forms Designer
			InitializeComponent();
		}

		#region Public Methods

		/// <summary>
		/// base.Initialize runs first because the calls after it use container and state.
		/// </summary>
		public override void Initialize(HostTemplateContainer container) {
			base.Initialize(container);
			generalCtrl.Initialize(container, state);
			barManager.Renderer = MainFormHelper.IMainForm.BarManager.Renderer;
			lst.DeSerializeState(CtrlFileName);
		}

		public override void Close(TabbedMdiWindowClosingEventArgs e) {
			lst.SerializeState(CtrlFileName);
			base.Close(e);
		}

		/// <summary>
		/// Built from the user application data folder and the control's Name, so each differently
		/// named control keeps its own layout file.
		/// </summary>
		private string CtrlFileName { get { return string.Format("{0}\\{1}.xml", FileSystemHelper.UserApplicationDataPath, Name); } }
		

		public override void SynchronizePointerObject() {
			base.SynchronizePointerObject();
			generalCtrl.SynchronizePointerObject(container);
		}

		public override void OnMonitorStateUpdated(MonitorStateUpdateData data) {
			base.OnMonitorStateUpdated(data);
			generalCtrl.OnMonitorStateUpdated(data);
		}

		#endregion

		private void barManager_CommandClick(object sender, BarCommandLinkEventArgs e) {
			switch (e.Command.FullName) {
				case "File.ExcludeCertificate": ExcludeCertificate(); break;
				case "File.RemoveExclusion": RemoveExclusion(); break;
			}
		}

		#region "overrides"
		/// <summary>
		/// Returns true only for View.Refresh, so the caller knows this view handled the command.
		/// </summary>
		public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e) {
			switch (e.Command.FullName) {
				case "View.Refresh": RefreshState(); return true;
				default: return false;
			}
		}
		#endregion

		#region Events
		private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e) {
			try {
				if (tabCtrl.SelectedTab == tpDetail && !detailLoaded) {
					SetWaitCursor();
					PopulateWindowsSslCerts();
					detailLoaded = true;
				}
			}
			catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
			// Placed after the try/catch so the cursor is restored whether the load succeeded or
			// failed.
			SetDefaultCursor();
		}

		private void lst_MouseUp(object sender, MouseEventArgs e) {
			try {
				if (e.Button == MouseButtons.Right && lst.SelectedItems.Count > 0) {
					ShowPopup(GetPopupButtons());
				}
			}
			catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}
		#endregion
		private BarButtonLink GetBarButtonLink(string key) {
			return new BarButtonLink((BarButtonCommand)barManager.Commands[key]);
		}

		/// <summary>
		/// Offers Exclude Certificate if any selected certificate is not yet excluded, and Remove
		/// Exclusion if any is. For example, with one excluded and one not, both are offered, and
		/// the scan stops as soon as both have been found.
		/// </summary>
		private List<BarCommandLink> GetPopupButtons() {
			BarCommandLink deleteLink = null;
			BarCommandLink restoreLink = null;
			List<BarCommandLink> list = new List<BarCommandLink>();
			foreach (RowIdentifier ri in lst.SelectedItems) {
				WindowsSslCertExpirationListViewCtrl.MyListItem mli = (WindowsSslCertExpirationListViewCtrl.MyListItem)ri.Items[0];
				if (!mli.Cfg.ContainsExclusion(mli.Cert)) {
					if (deleteLink == null)
						deleteLink = GetBarButtonLink("File.ExcludeCertificate");
				}
				else {
					if (restoreLink == null)
						restoreLink = GetBarButtonLink("File.RemoveExclusion");
				}
				if (deleteLink != null && restoreLink != null)
					break;
			}
			if (deleteLink != null) list.Add(deleteLink);
			if (restoreLink != null) list.Add(restoreLink);
			return list;
		}

		private void ShowPopup(List<BarCommandLink> cmds) {
			PopupMenu menu = new PopupMenu("Popup");
			menu.CommandLinks.AddRange(cmds.ToArray());
			// The menu is registered with the bar manager only while Show runs, then removed, so
			// menus do not pile up on repeated right clicks.
			barManager.PopupMenus.Add(menu);
			menu.Show(this, MousePosition, false);
			barManager.PopupMenus.Remove(menu);
		}

		private void RefreshState() {
			if (tabCtrl.SelectedTab == tpDetail)
				PopulateWindowsSslCerts();
		}

		private void PopulateWindowsSslCerts() {
			X509Certificate2[] certs = dats.IpcClient.GetWindowsSslCerts(container.HostCfg);
			lst.SetValues((WindowsSslCertExpirationTemplateCfg)container.TemplateCfg.BaseCfg, certs);
		}

		/// <summary>
		/// Works on a copy of the template configuration. The copy is sent over IPC and pushed into
		/// the list items only if it reports IsDirty after the exclusions are added.
		/// </summary>
		private void ExcludeCertificate() {
			TemplateCfg templateCfg = new TemplateCfg(container.TemplateCfg);
			WindowsSslCertExpirationTemplateCfg typeCfg = (WindowsSslCertExpirationTemplateCfg)templateCfg.BaseCfg;
			foreach (RowIdentifier ri in lst.SelectedItems) {
				WindowsSslCertExpirationListViewCtrl.MyListItem mli = (WindowsSslCertExpirationListViewCtrl.MyListItem)ri.Items[0];
				typeCfg.AddExclusion(mli.Cert);
			}
			if (templateCfg.IsDirty) {
				dats.IpcClient.SetTemplate(templateCfg);
				foreach (RowIdentifier ri in lst.SelectedItems) {
					WindowsSslCertExpirationListViewCtrl.MyListItem mli = (WindowsSslCertExpirationListViewCtrl.MyListItem)ri.Items[0];
					mli.Cfg = typeCfg;
				}
				lst.LayoutSections();
			}
		}

		/// <summary>
		/// Mirrors ExcludeCertificate, but removes each selected certificate from the exclusion
		/// list of a configuration copy.
		/// </summary>
		private void RemoveExclusion() {
			TemplateCfg templateCfg = new TemplateCfg(container.TemplateCfg);
			WindowsSslCertExpirationTemplateCfg typeCfg = (WindowsSslCertExpirationTemplateCfg)templateCfg.BaseCfg;
			foreach (RowIdentifier ri in lst.SelectedItems) {
				WindowsSslCertExpirationListViewCtrl.MyListItem mli = (WindowsSslCertExpirationListViewCtrl.MyListItem)ri.Items[0];
				typeCfg.RemoveExclusion(mli.Cert);
			}
			if (templateCfg.IsDirty) {
				dats.IpcClient.SetTemplate(templateCfg);
				foreach (RowIdentifier ri in lst.SelectedItems) {
					WindowsSslCertExpirationListViewCtrl.MyListItem mli = (WindowsSslCertExpirationListViewCtrl.MyListItem)ri.Items[0];
					mli.Cfg = typeCfg;
				}
				lst.LayoutSections();
			}
		}
	}
}
