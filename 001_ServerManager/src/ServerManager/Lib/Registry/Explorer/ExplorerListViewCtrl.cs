/*
 * Lists the registry values of the key selected in a separate tree view and lets the user delete
 * and edit them. Initialize must run first: it stores the host settings, their data object, the
 * tree view and the main form's bar manager, then restores the saved column layout. RefreshView
 * rebuilds the rows from the selected RegistryTreeNode's AttributeValues. Deletes and edits are
 * sent to the host through dats.IpcClient before the rows are updated. Toolbar commands reach it
 * through ToolBarCommandClick, a right-click opens a context menu, and a double-click opens the
 * value editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using BinaryComponents.Utility.Collections;
using Microsoft.Win32;

namespace ServerManager.Lib.Registry.Explorer
{
	public class ExplorerListViewCtrl : ListControl
	{
		private ServerManager.Lib.Dat.Dats dats;
		private ServerManager.Lib.Hosts.HostCfg hostCfg;
		private TreeView tvw;
		private ActiproSoftware.UIStudio.Bar.BarManager barManager;

		/// <summary>
		/// Chooses how each cell is drawn: cells of the column named "img" get an ImageCellSection
		/// that paints an icon, and every other cell gets the default text section.
		/// </summary>
		private class DetailViewSectionFactory : SectionFactory
		{
			public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
			{
				if (hcs.Column.Name == "img")
				{
					return new ImageCellSection(host, hcs, item);
				}
				else
				{
					return new CellSection(host, hcs, item);
				}
			}
		}

		//---

		Column imgColumn, nameColumn, typeColumn, dataColumn;
		
		//---
		
		public ExplorerListViewCtrl()
		{
			this.MouseUp += new MouseEventHandler(lst_MouseUp);
			this.RowDoubleClicked += new EventHandler(lst_RowDoubleClicked);
			this.Leave += new EventHandler(ExplorerListViewCtrl_Leave);
			this.Enter += new EventHandler(ExplorerListViewCtrl_Enter);
			
			this.SectionFactory = new DetailViewSectionFactory();
			
			// This column's value is the data type name, but ImageCellSection paints its cells, so
			// the text itself is not drawn.
			imgColumn = new Column("img", "Type Icon", 20, delegate(object item) {
				return ((AttributeValueListItem)item).Value.Attribute.DataType.ToString(); 
			});
			imgColumn.IsFixedWidth = true;
			imgColumn.ShowHeaderSortArrow = false;
			imgColumn.ShowHeaderText = false;
			imgColumn.IsFixedWidth = true;
			imgColumn.HeaderIcon = Properties.Resources.registry_attribute_data_type;
			nameColumn = new Column("name", "Name", 80, delegate(object item) { return ((AttributeValueListItem)item).Value.Attribute.DisplayName; });
			typeColumn = new Column("type", "Type", 80, delegate(object item) { return ((AttributeValueListItem)item).Value.Attribute.DataType.ToString(); });
			// Data text wraps and is aligned to the top of the row.
			dataColumn = new Column("data", "Data", 80, delegate(object item) { return ((AttributeValueListItem)item).Value.ToString(); });
			dataColumn.WrapText = true;
			dataColumn.VerticalAlignment = BinaryComponents.SuperList.VerticalAlignment.Top;
			
			// The "img" name set here must match the name checked in DetailViewSectionFactory.
			this.Columns.AddRange(new Column[] { imgColumn, nameColumn, typeColumn, dataColumn });
		}

		//---

		public void Initialize(ServerManager.Lib.Hosts.HostCfg hostCfg, TreeView tvw)
		{
			// RefreshView, Delete and ViewProperties use these fields, so they depend on this call
			// having run.
			this.dats = hostCfg.Dats;
			this.hostCfg = hostCfg;
			this.tvw = tvw;
			this.barManager = MainFormHelper.IMainForm.BarManager;
			LoadSettings();
		}

		public void RefreshView()
		{
			// Rows are cleared first, so when no node is selected, or the node is not a
			// RegistryTreeNode, the list ends up empty.
			ClearItems();
			if (tvw.SelectedNode == null)
			{
				return;
			}
			RegistryTreeNode node = tvw.SelectedNode as RegistryTreeNode;
			if (node != null)
			{
				AddItems(node.AttributeValues.ToArray(), false);
			}
		}
        
		/// <summary>
		/// Returns true for the three edit commands it handles, matched by the command's full name,
		/// and false for any other command so the caller can tell it was not used.
		/// </summary>
		public bool ToolBarCommandClick(Object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
		{
			switch (e.Command.FullName)
			{
				case "Edit.Copy": Copy(); return true;
				case "Edit.Delete": Delete(); return true;
				case "Edit.Properties": ViewProperties(); return true;
				default: return false;
			}
		}

		/// <summary>
		/// Walks up the Parent chain to the top-level control and shows the wait cursor there only
		/// if the default cursor is showing. Refresh draws the change before the blocking call that
		/// follows. Returns whether the cursor was changed.
		/// </summary>
		public bool SetWaitCursor()
		{
			Control c = this;
			for (; c.Parent != null; c = c.Parent) { }
			bool ret = (c.Cursor == Cursors.Default);
			if (ret)
			{
				c.Cursor = Cursors.WaitCursor;
			}
			c.Refresh();
			return ret;
		}

		/// <summary>
		/// Called from finally blocks, so the top-level control's cursor goes back to default even
		/// when the operation throws.
		/// </summary>
		public void SetDefaultCursor()
		{
			Control c = this;
			for (; c.Parent != null; c = c.Parent) { }
			if (c.Cursor != Cursors.Default)
			{
				c.Cursor = Cursors.Default;
			}	
		}
		

		
		//---

		void LoadSettings()
		{
			String fileName = SerializeSettingsFileName;
			if (!String.IsNullOrEmpty(fileName))
			{
				base.DeSerializeState(fileName);
			}
		}

		public void SaveSettings()
		{
			String fileName = SerializeSettingsFileName;
			if (!String.IsNullOrEmpty(fileName))
			{
				base.SerializeState(fileName);
			}
		}

		private String SerializeSettingsFileName
		{
			// Example: a UserApplicationDataPath of "C:\U" gives
			// "C:\U\RegistryExplorerListViewCtrl.xml", one layout file per user shared by every
			// host.
			get { return String.Format("{0}\\RegistryExplorerListViewCtrl.xml", ServerManager.Lib.IO.FileSystemHelper.UserApplicationDataPath); }
		}
		
		//---

		private void lst_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				// With rows selected the value menu opens, otherwise the general registry menu;
				// both are looked up by name in the bar manager.
				if (e.Button	== MouseButtons.Right)
				{
					if (SelectedItems.Count > 0)
					{
						barManager.PopupMenus["Registry Value Popup"].Show(this, Control.MousePosition, false);
					}
					else
					{
						barManager.PopupMenus["Registry Popup"].Show(this, Control.MousePosition, false);
					}
				}
			}
			catch (Exception ex)
			{
				Lib.Forms.CBMessageBox.Show(ex);
			}
		}

		private void lst_RowDoubleClicked(object sender, EventArgs e)
		{
			try
			{
				// Exceptions from the editors, or from a missing tree selection, are caught here
				// and shown in a message box.
				ViewProperties();
			}
			catch (Exception ex)
			{
				Lib.Forms.CBMessageBox.Show(ex);
			}
		}

		//---
		
		private void ExplorerListViewCtrl_Enter(object sender, EventArgs e)
		{
		}

		private void ExplorerListViewCtrl_Leave(object sender, EventArgs e)
		{
		}

		//---

		private void Delete()
		{
			try
			{
				// Needs a selected RegistryTreeNode whose KeyPath identifies the key the values
				// belong to; any error goes to the caller.
				RegistryTreeNode node = tvw.SelectedNode as RegistryTreeNode;
				if (node == null)
				{
					throw new Exception(ServerManager.Lib.Properties.Resources.STR_SELECT_OBJECT_TO_DELETE);
				}
				List<AttributeValueListItem> items = new List<AttributeValueListItem>();
				foreach (RowIdentifier ri in SelectedItems)
				{
					if (ri.Items != null && ri.Items.Length > 0)
					{
						// Only the first item of each selected row is used, and rows whose first
						// item is not a value item are skipped.
						AttributeValueListItem item = ri.Items[0] as AttributeValueListItem;
						if (item != null)
						{
							items.Add(item);
						}
					}
				}
				if (items.Count <= 0)
				{
					throw new Exception(ServerManager.Lib.Properties.Resources.STR_SELECT_OBJECT_TO_DELETE);
				}
				// This query is re-run by each ToArray below, so the confirmation text and the
				// delete request both get the same value names in name order.
				var keys = from i in (from i in items orderby i.Value.Attribute.Name select i) select i.Value.Attribute.Name;
				// Any answer except Yes returns without changing anything, and the finally block
				// still resets the cursor.
				if (System.Windows.Forms.DialogResult.Yes != Lib.Forms.CBMessageBox.AskQuestion(String.Format(ServerManager.Lib.Properties.Resources.CONFIRM_DELETE_REGISTRY_VALUES, Lib.Formatting.StringHelper.ToListString(keys.ToArray()))))
				{
					return;
				}
				SetWaitCursor();
				// The host deletes the values before the rows are removed, so if the call throws,
				// the rows stay in the list.
				dats.IpcClient.DeleteRegistryValues(hostCfg, node.KeyPath, keys.ToArray());
				RemoveItems(items);
			}
			finally
			{
				SetDefaultCursor();
			}
		}

		//---
		
		void ViewProperties()
		{
			// Throws before any cursor change, so the finally block has nothing to undo in this
			// case.
			RegistryTreeNode node = tvw.SelectedNode as RegistryTreeNode;
			if (node == null)
			{
				throw new Exception(ServerManager.Lib.Properties.Resources.STR_NO_VALUE_SELECTED);
			}
			String keyPath = node.KeyPath;
			try
			{
				// Opens an editor for each selected row in turn, chosen by the value's kind.
				// String and ExpandString share the string editor, DWord and QWord share the
				// integer editor, and any other kind opens nothing.
				foreach (RowIdentifier ri in SelectedItems)
				{
					if (ri.Items != null && ri.Items.Length > 0)
					{
						AttributeValueListItem item = ri.Items[0] as AttributeValueListItem;
						if (item != null)
						{
							RegistryValueKind kind = item.Value.Attribute.DataType;
							switch (kind)
							{
								case RegistryValueKind.String:
								case RegistryValueKind.ExpandString:
									SetStringValueForm f = new SetStringValueForm(item.Value, false);
									// After OK the new value is written on the host first and then
									// stored in the row, so a failed write leaves the old value
									// showing.
									if (System.Windows.Forms.DialogResult.OK == f.ShowDialog())
									{
										SetWaitCursor();
										dats.IpcClient.SetRegistryValue(hostCfg, keyPath, f.Value);
										item.Value = f.Value;
									}
									break;
								case RegistryValueKind.MultiString:
									SetMultiStringValueForm f1 = new SetMultiStringValueForm(item.Value, false);
									if (System.Windows.Forms.DialogResult.OK == f1.ShowDialog())
									{
										SetWaitCursor();
										dats.IpcClient.SetRegistryValue(hostCfg, keyPath, f1.Value);
										item.Value = f1.Value;
									}
									break;
								case RegistryValueKind.DWord:
								case RegistryValueKind.QWord:
									SetUIntValueForm f2 = new SetUIntValueForm(item.Value, false);
									if (System.Windows.Forms.DialogResult.OK == f2.ShowDialog())
									{
										SetWaitCursor();
										dats.IpcClient.SetRegistryValue(hostCfg, keyPath, f2.Value);
										item.Value = f2.Value;
									}
									break;
								case RegistryValueKind.Binary:
									SetBinaryValueForm f3 = new SetBinaryValueForm(item.Value, false);
									if (System.Windows.Forms.DialogResult.OK == f3.ShowDialog())
									{
										SetWaitCursor();
										dats.IpcClient.SetRegistryValue(hostCfg, keyPath, f3.Value);
										item.Value = f3.Value;
									}
									break;
							}
							// Lays out the rows again so edited data, which may wrap differently,
							// is redrawn; this runs even when the editor was cancelled.
							LayoutSections();
						}
					}
				}
			}
			finally
			{
				SetDefaultCursor();
			}
		}

		//---

		public class ImageCellSection : CellSection
		{
			public ImageCellSection(ISectionHost host, HeaderColumnSection hcs, Object item)
				: base(host, hcs, item)
			{
			}

			/// <summary>
			/// Binary, DWord and QWord values get the numeric icon and every other kind gets the
			/// string icon, drawn 2 pixels in from the cell's left edge at its top.
			/// </summary>
			public override void Paint(GraphicsSettings gs, Rectangle clipRect)
			{
				AttributeValueListItem item = this.Item as AttributeValueListItem;
				if (item != null)
				{
					Icon icon = null;
					RegistryValueKind kind = item.Value.Attribute.DataType;
					if (kind == RegistryValueKind.Binary || kind == RegistryValueKind.DWord || kind == RegistryValueKind.QWord)
					{
						icon = Properties.Resources.registry_numeric;
					}
					else
					{
						icon = Properties.Resources.registry_string;
					}
					if (icon != null)
					{
						gs.Graphics.DrawIcon(icon, this.HostBasedRectangle.X + 2, this.HostBasedRectangle.Y);
					}
				}
			}
		}
	}
}
