/*
 * Provides a list control whose rows are BaseListItem objects. It defines the shared columns,
 * stores its layout in a per-user XML file named after its parent, and routes menu commands to
 * actions on the selected rows. Commands arrive either through CommandClick or through the
 * right-click popup that OnMouseUp builds from the main form's bar links. Each action reads a
 * row's BaseListItem from Items[0] of every selected RowIdentifier. Monitor runs and alert
 * clearing go through the IpcClient of an item's Dats, while the property and detail commands open
 * forms.
 */
namespace ServerManager.Lib.Reports.Summary
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using ActiproSoftware.UIStudio.Bar;
	using BinaryComponents.SuperList;
	using ListControl = BinaryComponents.SuperList.ListControl;
	using ServerManager.Lib.IO;
	using ServerManager.Lib.Forms;
	using ServerManager.Lib.Hosts;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Templates;

	public class BaseListCtrl : ListControl, ICommandClick
	{
		#region Columns
		protected Column imgColumn;
		protected Column stateColumn;
		protected Column hostColumn;
		protected Column templateColumn;
		protected Column templateTypeColumn;
		protected Column timeColumn;
		protected Column messageColumn;
		#endregion

		#region BaseListCtrl
		public BaseListCtrl()
		{
			ShowCustomizeSection = false;

			// The image column reads the same MonitorState as the state column, but it is fixed at
			// 20 pixels wide and shows no sort arrow.
			imgColumn = new Column("img", string.Empty, 20, delegate(object item)
			{
				return ((BaseListItem)item).MonitorState;
			});
			imgColumn.IsFixedWidth = true;
			imgColumn.ShowHeaderSortArrow = false;

			stateColumn = new Column("state", "State", 80, delegate(object item)
			{
				return ((BaseListItem)item).MonitorState;
			});

			hostColumn = new Column("host", "Host", 150, delegate(object item)
			{
				return ((BaseListItem)item).Host;
			});

			templateColumn = new Column("template", "Template", 150, delegate(object item)
			{
				return ((BaseListItem)item).Template;
			});

			templateTypeColumn = new Column("templateType", "Template Type", 150, delegate(object item)
			{
				// The type is read through TemplateCfg.BaseCfg, so an item with a null TemplateCfg
				// or BaseCfg throws here.
				return ((BaseListItem)item).TemplateCfg.BaseCfg.Type;
			});

			timeColumn = new Column("time", "Time", 150, delegate(object item)
			{
				// States other than OK, Warning, Error, Unavailable and Unknown show an empty time
				// instead of Time.
				BaseListItem bli = GetValidListItem(item);
				if (bli == null) return string.Empty;

				return bli.Time.ToString();
			});

			messageColumn = new Column("msg", "Message", 300, delegate(object item)
			{
				return ((BaseListItem)item).Message;
			});
			// Message text wraps onto several lines and is anchored to the top of the cell.
			messageColumn.WrapText = true;
			messageColumn.VerticalAlignment = BinaryComponents.SuperList.VerticalAlignment.Top;
		}
		public void LoadSettings()
		{
			// Restores the column layout from the path in CtrlStateFileName; SaveSettings writes
			// that same path.
			base.DeSerializeState(CtrlStateFileName); 
		}
		public void SaveSettings()
		{
			base.SerializeState(CtrlStateFileName); 
		}
		private string CtrlStateFileName
		{
			// The file is named after the parent control, so Parent must be set before loading or
			// saving; a parent named pnlErrors gives "<user data path>\pnlErrors.xml". Two lists
			// under parents with the same name share one file.
			get { return string.Format("{0}\\{1}.xml", FileSystemHelper.UserApplicationDataPath, Parent.Name); }
		}
		#endregion

		#region ICommandClick Members
		public bool CommandClick(BarCommandLinkEventArgs e)
		{
			// Returns true when the command was handled. Copy always counts as handled, the other
			// cases return their action's result, and unknown commands return false.
			switch (e.Command.FullName)
			{
				case "Edit.Copy":
					Copy(true);
					return true;

				case "Edit.HostProperties":
					return ViewHostProperties();

				// Both property commands open the template properties.
				case "Edit.TemplateProperties":
				case "Edit.Properties":
					return ViewProperties();

				case "View.MonitorDetail":
					return ViewMonitorDetail();

				case "Edit.ClearAlert":
					return ClearAlert();

				case "Tools.Execute":
					return ExecuteMonitor();
					
				case "Tools.ExecuteV":
					return ExecuteMonitorV();
			}
			return false;
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			try
			{
				// The menu appears only when the right button is released with at least one row
				// selected.
				if (e.Button == MouseButtons.Right && SelectedItems.Count > 0)
				{
					//make a new popup menu with bar (addition) links
					List<BarCommandLink> links = new List<BarCommandLink>();

					links.Add(MainFormHelper.IMainForm.GetBarButtonLink("View.MonitorDetail"));

					// The Clear Alert link is added only when ShowClearAlert finds a selected row
					// whose state is above OK.
					if (ShowClearAlert())
					{
						links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.ClearAlert"));
					}

					links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.HostProperties"));
					links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.TemplateProperties"));

					links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Tools.Execute"));
					links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Tools.ExecuteV"));

					PopupMenu popup = new PopupMenu("Popup");
					popup.CommandLinks.AddRange(links.ToArray());
					// The popup is registered with the bar manager only around the Show call and
					// removed right after, so new popups do not pile up in PopupMenus across
					// clicks.
					MainFormHelper.IMainForm.BarManager.PopupMenus.Add(popup);
					popup.Show(this, MousePosition, false);
					MainFormHelper.IMainForm.BarManager.PopupMenus.Remove(popup);
				}
			}
			catch (Exception ex)
			{
				// Any failure while building or showing the menu is reported in a message box
				// instead of propagating.
				CBMessageBox.Show(ex);
			}
		}
		private bool ExecuteMonitor()
		{
			Dat.Dats dats = null;
			List<HostTemplateContainer> list = new List<HostTemplateContainer>();

			foreach (RowIdentifier ri in SelectedItems)
			{
				BaseListItem bli = (BaseListItem)ri.Items[0];
				// Dats comes from the first selected row, and every selected container is sent
				// through that one IpcClient in a single call. With nothing selected, dats stays
				// null and the method returns false.
				if (dats == null)
					dats = bli.TemplateCfg.Dats;

				list.Add(bli.SummaryReportItem.Container);
			}

			if (dats != null)
			{
				dats.IpcClient.ExecuteMonitors(list);
				return true;
			}
			else return false;
		}
		private bool ExecuteMonitorV()
		{
			Dat.Dats dats = null;
			List<HostTemplateContainer> list = new List<HostTemplateContainer>();

			foreach (RowIdentifier ri in SelectedItems)
			{
				BaseListItem bli = (BaseListItem)ri.Items[0];
				if (dats == null)
					dats = bli.TemplateCfg.Dats;

				list.Add(bli.SummaryReportItem.Container);
			}

			if (dats != null)
			{
				// Runs the same batch as ExecuteMonitor, but through a MonitorBackgroundWorker
				// shown in a modal observer dialog owned by the main form.
				FunctionObserverForm f = new FunctionObserverForm(
					new MonitorBackgroundWorker(dats, list));

				f.ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm);
				return true;
			}
			else return false;			
		}
		#endregion

		private bool ClearAlert()
		{
			foreach (RowIdentifier ri in SelectedItems)
			{
				BaseListItem bli = (BaseListItem)ri.Items[0];
				// Clears the alert by host id and template id through the IpcClient, then reloads
				// that row's result so its new state is read back.
				bli.TemplateCfg.Dats.IpcClient.ClearAlert(bli.SummaryReportItem.HostCfg.Id, bli.TemplateCfg.Id);
				bli.LoadResult();
			}

			// Repaints once after all rows are updated; returns false when nothing was selected.
			Invalidate();
			return SelectedItems.Count > 0;
		}
		private bool ShowClearAlert()
		{
			foreach (RowIdentifier ri in SelectedItems)
			{
				BaseListItem bli = (BaseListItem)ri.Items[0];
				// Compares the raw byte values: the first selected row whose state number exceeds
				// OK's returns true. With no selection, the result is false.
				if ((byte)bli.MonitorState > ((byte)MonitorStates.OK))
					return true;
			}

			return false;
		}
		private BaseListItem GetValidListItem(object item)
		{
			BaseListItem i = ((BaseListItem)item);

			// Returns the item only for the five listed states; the time column turns the null
			// result into an empty cell.
			switch (i.MonitorState)
			{
				case MonitorStates.OK:
				case MonitorStates.Warning:
				case MonitorStates.Error:
				case MonitorStates.Unavailable:
				case MonitorStates.Unknown:
					return i;
			}
			return null;
		}

		private bool ViewMonitorDetail()
		{
			foreach (RowIdentifier ri in SelectedItems)
			{
				BaseListItem bli = (BaseListItem)ri.Items[0];
				// Opens one detail view for each selected row.
				TemplateFactory.ViewMonitorDetail(bli.SummaryReportItem.Container);
			}

			return SelectedItems.Count > 0;
		}
		private bool ViewHostProperties()
		{
			foreach (RowIdentifier item in SelectedItems)
			{
				BaseListItem bli = (BaseListItem)item.Items[0];
				// Shows one modal host dialog per selected row, one after another, each owned by
				// this list.
				HostsCfgForm f = new HostsCfgForm(bli.HostCfg.Dats, bli.HostCfg);
				f.ShowDialog(this);
			}			
			return SelectedItems.Count > 0;
		}
		private bool ViewProperties()
		{
			foreach (RowIdentifier item in SelectedItems)
			{
				BaseListItem bli = (BaseListItem)item.Items[0];
				bli.TemplateCfg.ViewProperties();
			}			
			return SelectedItems.Count > 0;
		}

	}
}
