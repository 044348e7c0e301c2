/*
 * A Windows Forms control for picking a host, browsing its shares and assigning directories to one
 * or more DirectoriesCfg objects that are edited together. A host chosen in selectHostCtrl is
 * passed to shareCtrl through DiscoverShares. Checked tree directories or a typed path go through
 * AddItem into every cfg, and PopulateControls then rebuilds the assigned list from the cfgs.
 * Removals instead edit the cfgs and the list separately. Initialize must run before a path is
 * added, because validation looks up hosts in dats, and each edit raises ValueChanged.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using static BinaryComponents.SuperList.ListControl;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors;

#endregion

namespace ServerManager.Lib.Templates.DiskMonitors.Controls
{
	/// <summary>
	/// Messages passed to Status are appended to lstErrors; the control hands itself to shareCtrl
	/// in Initialize.
	/// </summary>
	public class AssignDirectoriesCtrl : CBCtrl, IStatus
	{
		#region Data

		public event EventHandler ValueChanged;
		public event SelectHostCtrl2.AssignClickedDelegate AssignHostClicked;

		private Dats dats;
		private Views view;
		/// <summary>
		/// All configs are edited as one; a directory shows as checked only when every cfg holds
		/// it.
		/// </summary>
		private List<DirectoriesCfg> cfgs = new List<DirectoriesCfg>();
		/// <summary>
		/// When true, paths go through GetGenericUncPath before being added to or removed from the
		/// cfgs.
		/// </summary>
		private bool maskPath = true;
		/// <summary>
		/// Stays false until Values is first set, so the checkbox handler does not write to the
		/// cfgs before they are loaded.
		/// </summary>
		private bool initialized = false;

		#endregion

		#region Constructors

		public AssignDirectoriesCtrl()
		{
			InitializeComponent();
		}

		public void Initialize(Dats dats)
		{
			this.dats = dats;
			this.selectHostCtrl.Initialize(dats);
			this.shareCtrl.Initialize(dats, this);
		}

		#endregion

		#region Public Properties

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<DirectoriesCfg> Values
		{
			set
			{
				// A null value becomes an empty list; otherwise the caller's list itself is edited
				// in place.
				if (value == null)
					this.cfgs = new List<DirectoriesCfg>();
				else
					this.cfgs = value;
				// Checkboxes appear only for two or more cfgs, since a single cfg can never
				// produce a partial state.
				lst.ShowCheckBoxes = cfgs.Count > 1;
				this.PopulateControls();
				// Set after PopulateControls, so any CheckStateChanged raised while the checkbox
				// is loaded is ignored by its handler.
				this.initialized = true;
			}
		}

		public Views View
		{
			get { return this.view; }
			set { this.view = value; }
		}

		[DefaultValue(true)]
		public bool ShowAssignHost
		{
			get { return this.selectHostCtrl.ShowAssign; }
			set { this.selectHostCtrl.ShowAssign = value; }
		}

		[DefaultValue(false)]
		public bool ShowFiles
		{
			get { return this.shareCtrl.ShowFiles; }
			set { this.shareCtrl.ShowFiles = value; }
		}

		[DefaultValue(true)]
		public bool MaskPath
		{
			get { return this.maskPath; }
			set { this.maskPath = value; }
		}

        #endregion

        #region Public Methods

        /// <summary>
        /// Shares are only discovered when the template values leave a host selected.
        /// </summary>
        public void SetTemplateValues(List<TemplateCfg> templateCfgs)
        {
            selectHostCtrl.SetValue(templateCfgs);
            if (selectHostCtrl.GetSelectedHostCfg() != null)
                DiscoverShares();
        }

        #endregion

		#region Interface

		[Browsable(false)]
		public HostCfg SelectedHostCfg
		{
			get { return this.selectHostCtrl.Value; }
		}

		#endregion

		#region Event Handlers

		private void selectHostCtrl_AssignClicked(object sender, HostCfg hostCfg)
		{
			try
			{
				if (AssignHostClicked != null)
					AssignHostClicked(this, hostCfg);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// A host change refreshes the share tree, then a non-null host is forwarded as if Assign
		/// were clicked, so AssignHostClicked also fires.
		/// </summary>
		private void selectHostCtrl_ValueChanged(object sender, HostCfg hostCfg)
		{
			try
			{
				DiscoverShares();
				if (hostCfg != null)
					this.selectHostCtrl_AssignClicked(this, hostCfg);

			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnSelectAll_Click(object sender, EventArgs e)
		{
			try
			{
				this.shareCtrl.SelectLevel1(true);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnDeSelectAll_Click(object sender, EventArgs e)
		{
			try
			{
				this.shareCtrl.SelectLevel1(false);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// AddItem rebuilds the list once per directory; the tree's checks are cleared only after
		/// all of them are added.
		/// </summary>
		private void btnAddDirectories_Click(object sender, EventArgs e)
		{
			try
			{
				foreach (var o in shareCtrl.SelectedDirectories)
					this.AddItem(o);
				this.shareCtrl.ClearCheckBoxes();
				this.OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// ValidateNewItem throws on a bad path, so nothing is added and the text stays for
		/// correction; the cursor reset sits outside the try and runs either way.
		/// </summary>
		private void btnAddPath_Click(object sender, EventArgs e)
		{
			try
			{
				SetWaitCursor();
				ValidateNewItem(this.txtPath.Text);
				this.AddItem(txtPath.Text);
				this.txtPath.Text = string.Empty;
				this.txtPath.Focus();
				this.OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			SetDefaultCursor();
		}

		/// <summary>
		/// The path is masked the same way AddItem stored it, so the removal matches the stored
		/// form. Rows are dropped from the list directly instead of repopulating.
		/// </summary>
		private void btnUnAssign_Click(object sender, EventArgs e)
		{
			try
			{
				var itemsToRemove = new List<DirectoryCfgItem>();
				foreach (RowIdentifier ri in lst.SelectedItems)
				{
					var dirCfgItem = (DirectoryCfgItem)ri.Items[0];
					foreach (var cfg in cfgs)
						cfg.RemoveDirectory(maskPath ? FileSystemHelper.GetGenericUncPath(dirCfgItem.AccessPath) : dirCfgItem.AccessPath);
					itemsToRemove.Add(dirCfgItem);
				}
				this.lst.RemoveItems(itemsToRemove);
				this.lst.Focus();
				this.btnClear.Enabled = this.lst.Items.Count > 0;
				this.OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// ClearDirectories runs on every cfg inside the per-item loop, so when the list has no
		/// items no cfg is touched.
		/// </summary>
		private void btnClear_Click(object sender, EventArgs e)
		{
			try
			{
				var dirCfgItems = lst.Items.ToArray();
				foreach (object o in dirCfgItems)
				{
					var dirCfgItem = (DirectoryCfgItem)o;
					foreach (var cfg in cfgs)
						cfg.ClearDirectories();
				}
				this.lst.ClearItems();
				this.btnClear.Enabled = false;
				this.OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// A Checked row is removed from every cfg; an Unchecked or Indeterminate row is added to
		/// every cfg. With two cfgs where only one holds the path, the row is Indeterminate, and a
		/// click adds it to both and makes it Checked.
		/// </summary>
		private void lst_MouseClickedCell(object sender, CellEventArgs eventArgs)
		{
			try
			{
				var cell = eventArgs.Cell as CheckCellSection;
				if (cell != null)
				{
					var dirCfgItem = (DirectoryCfgItem)cell.Item;
					CheckState cs = dirCfgItem.CheckState;
					if (cs == CheckState.Checked)
					{
						foreach (var cfg in cfgs)
							cfg.RemoveDirectory(dirCfgItem.AccessPath);
						dirCfgItem.CheckState = CheckState.Unchecked;
					}
					else
					{
						foreach (var cfg in cfgs)
							cfg.AddDirectory(dirCfgItem.AccessPath);
						dirCfgItem.CheckState = CheckState.Checked;
					}
					this.lst.Invalidate();
					this.OnValueChanged();
				}

			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void lst_RowFocusChanged(object sender, RowFocusChangedEventArgs eventArgs)
		{
			this.btnUnAssign.Enabled = eventArgs.NewFocus != null;
		}

		/// <summary>
		/// The two panels split the width with an 8 pixel gap. At width 720 each becomes 356 wide
		/// and the right one starts at 364; with lstErrors at 356 and the panels at 48, their
		/// height is 292. Layout errors are swallowed.
		/// </summary>
		private void AssignDirectoriesCtrl_Resize(object sender, EventArgs e)
		{
			try
			{
				this.pnlRight.Height = this.lstErrors.Top - this.pnlRight.Top - 16;
				this.pnlLeft.Height = this.pnlRight.Height;
				this.pnlLeft.Width = (this.Width / 2) - 4;
				this.pnlRight.Left = this.pnlLeft.Right + 8;
				this.pnlRight.Width = this.pnlLeft.Width;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Only Checked and Unchecked are written; an Indeterminate checkbox leaves each cfg's own
		/// setting as it is.
		/// </summary>
		private void chkIgnoreDirectoryNotFoundErrors_CheckStateChanged(object sender, EventArgs e)
		{
			if (!this.initialized)
				return;
			try
			{
				foreach (var cfg in cfgs)
					switch (this.chkIgnoreDirectoryNotFoundErrors.CheckState)
					{
						case CheckState.Unchecked:
							cfg.IgnoreDirectoryNotFoundErrors = false;
							break;
						case CheckState.Checked:
							cfg.IgnoreDirectoryNotFoundErrors = true;
							break;
					}
				this.OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// The selected tree path is copied into txtPath so it can be edited, for example with a
		/// date mask, before Add.
		/// </summary>
		private void shareCtrl_AfterSelect(object sender, string path)
		{
			try
			{
				this.txtPath.Text = path;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

        #endregion

        #region Private Methods

		/// <summary>
		/// Every cfg receives the directory, then the list is rebuilt from the cfgs.
		/// </summary>
		private void AddItem(string directory)
		{
			if (this.maskPath)
			{
				var uncDirectory = FileSystemHelper.GetGenericUncPath(directory);
				foreach (var cfg in cfgs)
					cfg.AddDirectory(uncDirectory);
			}
			else
			{
				foreach (var cfg in cfgs)
					cfg.AddDirectory(directory);
			}
			this.PopulateControls();
		}

		private void DiscoverShares()
		{
			try
			{
				this.SetWaitCursor();
				// The current host value is passed as is, whether or not one is selected.
				this.shareCtrl.SetHost(this.selectHostCtrl.Value);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			this.SetDefaultCursor();
		}

		private void PopulateControls()
		{
			this.lst.ClearItems();
			this.lst.AddItems(this.GetDirectoryCfgItems(), true);
			this.lst.SizeColumnsToFit();
			this.btnClear.Enabled = lst.Items.Count > 0;
			// The checkbox state is derived from the IgnoreDirectoryNotFoundErrors values across
			// all cfgs.
			CBControl.SetCheckBox(cfgs.Select(i => i.IgnoreDirectoryNotFoundErrors).ToList(), this.chkIgnoreDirectoryNotFoundErrors);
		}

		private List<DirectoryCfgItem> GetDirectoryCfgItems()
		{
			// Paths from all cfgs are merged and sorted.
			var directories = from i in cfgs
			                  from n in i.Directories
			                  orderby n
			                  select n;
			var items = new List<DirectoryCfgItem>();
			var added = new List<string>();
			// Distinct drops exact repeats, and the lower-case check drops paths that differ only
			// by case, keeping whichever variant the ordering yields first.
			foreach (var d in directories.Distinct())
			{
				var localDir = d.ToLower();
				if (added.Contains(localDir))
					continue;
				added.Add(localDir);
				items.Add(new DirectoryCfgItem(d, this.GetDirectoryCheckState(d)));
			}
			return items;
		}

		/// <summary>
		/// Returns Checked when every cfg holds the directory and Unchecked when none does or there
		/// are no cfgs. It stops at Indeterminate as soon as both cases appear: with three cfgs
		/// where the first holds it and the second does not, it returns at the second.
		/// </summary>
		private CheckState GetDirectoryCheckState(string directory)
		{
			bool notFound = false, found = false;
			CheckState checkState = CheckState.Unchecked;
			foreach (var cfg in this.cfgs)
			{
				if (cfg.ContainsDirectory(directory))
				{
					found = true;
					checkState = CheckState.Checked;
				}
				else
				{
					notFound = true;
					checkState = CheckState.Unchecked;
				}
				if (found && notFound)
				{
					checkState = CheckState.Indeterminate;
					break;
				}
			}
			return checkState;
		}

		/// <summary>
		/// Rejects a path that escapes to empty, then impersonates the host found from the raw
		/// path's server part and checks that the escaped path's access path exists. It throws on
		/// each failure.
		/// </summary>
		private void ValidateNewItem(string directory)
		{
			string dir = FileSystemHelper.EscapePath(directory);
			if (string.IsNullOrEmpty(dir))
				throw new Exception(string.Format("Invalid directory.  Directory: {0}", dir));
			var share = new Share(directory);
			using (new Impersonation(this.dats.HostsDat.GetItem(share.Server)))
			{
				if (!Directory.Exists(new Share(dir).AccessPath))
					throw new Exception(string.Format("Directory not found.  Directory: {0}", dir));
			}
		}

		private void OnValueChanged()
		{
			// Raised after every edit of the cfgs, including edits that changed nothing.
			if (ValueChanged != null)
				ValueChanged(this, new EventArgs());
		}

		#endregion

		#region IStatus Members

		public void Status(Priority pri, string msg)
		{
			lstErrors.AddItem(new LogMessage(pri, msg), true);
		}

		#endregion

        #region "Windows Form Designer generated code "

        /// <summary>
        /// Releases the designer component container before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnUnAssign;
		private System.Windows.Forms.Button btnClear;
		private ToolTip toolTip;
		private StatusCtrl lstErrors;
		private Panel pnlRight;
		private CBListBoxCtrl lst;
		private Button btnAddDirectories;
		private Label lblAvailableDirectories;
		private Button btnSelectAll;
		private Button btnDeSelectAll;
		private Panel pnlLeft;
		private ShareCtrl shareCtrl;
		private CheckBox chkIgnoreDirectoryNotFoundErrors;
		private SelectHostCtrl2 selectHostCtrl;
		private Label lblPath;
		private CBTextBox txtPath;
		private Button btnAddPath;
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnUnAssign = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pnlRight = new System.Windows.Forms.Panel();
			this.chkIgnoreDirectoryNotFoundErrors = new System.Windows.Forms.CheckBox();
			this.lst = new ServerManager.Lib.Forms.CBListBoxCtrl();
			this.btnAddDirectories = new System.Windows.Forms.Button();
			this.lblAvailableDirectories = new System.Windows.Forms.Label();
			this.btnSelectAll = new System.Windows.Forms.Button();
			this.btnDeSelectAll = new System.Windows.Forms.Button();
			this.pnlLeft = new System.Windows.Forms.Panel();
			this.txtPath = new ServerManager.Lib.Forms.CBTextBox();
			this.btnAddPath = new System.Windows.Forms.Button();
			this.lblPath = new System.Windows.Forms.Label();
			this.shareCtrl = new ServerManager.Lib.Forms.ShareCtrl();
			this.lstErrors = new ServerManager.Lib.Logging.StatusCtrl();
			this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
			this.pnlRight.SuspendLayout();
			this.pnlLeft.SuspendLayout();
			this.SuspendLayout();
			//
//btnUnAssign
//
			this.btnUnAssign.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnUnAssign.Enabled = false;
			this.btnUnAssign.Image = global::ServerManager.Lib.Properties.Resources.unassign_directory;
			this.btnUnAssign.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnUnAssign.Location = new System.Drawing.Point(270, 16);
			this.btnUnAssign.Name = "btnUnAssign";
			this.btnUnAssign.Size = new System.Drawing.Size(80, 24);
			this.btnUnAssign.TabIndex = 2;
			this.btnUnAssign.Text = "&Unassign";
			this.btnUnAssign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolTip.SetToolTip(this.btnUnAssign, "Unassign the selected disks and shares");
			this.btnUnAssign.UseVisualStyleBackColor = true;
			this.btnUnAssign.Click += new System.EventHandler(this.btnUnAssign_Click);
			//
//btnClear
//
			this.btnClear.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
			this.btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClear.Location = new System.Drawing.Point(270, 40);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(80, 24);
			this.btnClear.TabIndex = 3;
			this.btnClear.Text = "&Clear";
			this.btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolTip.SetToolTip(this.btnClear, "Unassign all disks and shares");
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			//
//toolTip
//
			this.toolTip.UseFading = false;
			//
//pnlRight
//
			this.pnlRight.Controls.Add(this.chkIgnoreDirectoryNotFoundErrors);
			this.pnlRight.Controls.Add(this.lst);
			this.pnlRight.Controls.Add(this.btnUnAssign);
			this.pnlRight.Controls.Add(this.btnClear);
			this.pnlRight.Location = new System.Drawing.Point(368, 48);
			this.pnlRight.Name = "pnlRight";
			this.pnlRight.Size = new System.Drawing.Size(352, 296);
			this.pnlRight.TabIndex = 3;
			//
//chkIgnoreDirectoryNotFoundErrors
//
			this.chkIgnoreDirectoryNotFoundErrors.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.chkIgnoreDirectoryNotFoundErrors.AutoSize = true;
			this.chkIgnoreDirectoryNotFoundErrors.Location = new System.Drawing.Point(8, 273);
			this.chkIgnoreDirectoryNotFoundErrors.Name = "chkIgnoreDirectoryNotFoundErrors";
			this.chkIgnoreDirectoryNotFoundErrors.Size = new System.Drawing.Size(176, 17);
			this.chkIgnoreDirectoryNotFoundErrors.TabIndex = 4;
			this.chkIgnoreDirectoryNotFoundErrors.Text = "&Ignore directory not found errors";
			this.chkIgnoreDirectoryNotFoundErrors.UseVisualStyleBackColor = true;
			this.chkIgnoreDirectoryNotFoundErrors.CheckStateChanged += new System.EventHandler(this.chkIgnoreDirectoryNotFoundErrors_CheckStateChanged);
			//
//lst
//
			this.lst.AllowSorting = false;
			this.lst.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lst.HeaderText = "Assigned Directories";
			this.lst.Location = new System.Drawing.Point(0, 0);
			this.lst.Name = "lst";
			this.lst.SeparatorColor = System.Drawing.Color.Silver;
			this.lst.ShowCustomizeSection = false;
			this.lst.ShowHeaderSection = true;
			this.lst.Size = new System.Drawing.Size(262, 264);
			this.lst.TabIndex = 1;
			this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
			this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
			//
//btnAddDirectories
//
			this.btnAddDirectories.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnAddDirectories.Image = global::ServerManager.Lib.Properties.Resources.add_directory;
			this.btnAddDirectories.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnAddDirectories.Location = new System.Drawing.Point(262, 16);
			this.btnAddDirectories.Name = "btnAddDirectories";
			this.btnAddDirectories.Size = new System.Drawing.Size(88, 24);
			this.btnAddDirectories.TabIndex = 2;
			this.btnAddDirectories.Text = "&Add";
			this.btnAddDirectories.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnAddDirectories.UseVisualStyleBackColor = true;
			this.btnAddDirectories.Click += new System.EventHandler(this.btnAddDirectories_Click);
			//
//lblAvailableDirectories
//
			this.lblAvailableDirectories.AutoSize = true;
			this.lblAvailableDirectories.Location = new System.Drawing.Point(0, 0);
			this.lblAvailableDirectories.Name = "lblAvailableDirectories";
			this.lblAvailableDirectories.Size = new System.Drawing.Size(106, 13);
			this.lblAvailableDirectories.TabIndex = 0;
			this.lblAvailableDirectories.Text = "Available &Directories:";
			//
//btnSelectAll
//
			this.btnSelectAll.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnSelectAll.Image = global::ServerManager.Lib.Properties.Resources.check_box_checked;
			this.btnSelectAll.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnSelectAll.Location = new System.Drawing.Point(262, 40);
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new System.Drawing.Size(88, 40);
			this.btnSelectAll.TabIndex = 3;
			this.btnSelectAll.Text = "Check &Sub Directories";
			this.btnSelectAll.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnSelectAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
			//
//btnDeSelectAll
//
			this.btnDeSelectAll.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnDeSelectAll.Image = global::ServerManager.Lib.Properties.Resources.check_box;
			this.btnDeSelectAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnDeSelectAll.Location = new System.Drawing.Point(262, 80);
			this.btnDeSelectAll.Name = "btnDeSelectAll";
			this.btnDeSelectAll.Size = new System.Drawing.Size(88, 24);
			this.btnDeSelectAll.TabIndex = 4;
			this.btnDeSelectAll.Text = "&Uncheck";
			this.btnDeSelectAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnDeSelectAll.Click += new System.EventHandler(this.btnDeSelectAll_Click);
			//
//pnlLeft
//
			this.pnlLeft.Controls.Add(this.txtPath);
			this.pnlLeft.Controls.Add(this.btnAddPath);
			this.pnlLeft.Controls.Add(this.lblPath);
			this.pnlLeft.Controls.Add(this.shareCtrl);
			this.pnlLeft.Controls.Add(this.btnAddDirectories);
			this.pnlLeft.Controls.Add(this.lblAvailableDirectories);
			this.pnlLeft.Controls.Add(this.btnSelectAll);
			this.pnlLeft.Controls.Add(this.btnDeSelectAll);
			this.pnlLeft.Location = new System.Drawing.Point(0, 48);
			this.pnlLeft.Name = "pnlLeft";
			this.pnlLeft.Size = new System.Drawing.Size(352, 296);
			this.pnlLeft.TabIndex = 2;
			//
//txtPath
//
			this.txtPath.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.txtPath.Location = new System.Drawing.Point(0, 272);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new System.Drawing.Size(254, 20);
			this.txtPath.TabIndex = 6;
			//
//btnAddPath
//
			this.btnAddPath.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnAddPath.Image = global::ServerManager.Lib.Properties.Resources.add_directory;
			this.btnAddPath.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnAddPath.Location = new System.Drawing.Point(262, 270);
			this.btnAddPath.Name = "btnAddPath";
			this.btnAddPath.Size = new System.Drawing.Size(88, 24);
			this.btnAddPath.TabIndex = 7;
			this.btnAddPath.Text = "&Add";
			this.btnAddPath.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnAddPath.UseVisualStyleBackColor = true;
			this.btnAddPath.Click += new System.EventHandler(this.btnAddPath_Click);
			//
//lblPath
//
			this.lblPath.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.lblPath.AutoEllipsis = true;
			this.lblPath.Location = new System.Drawing.Point(0, 234);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(350, 32);
			this.lblPath.TabIndex = 5;
			this.lblPath.Text = "Use the text box below to specify date and time masks.  For example: \\\\servername\\" + "c$\\serverlogs\\<yyyyMMdd>";
			this.lblPath.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			//
//shareCtrl
//
			this.shareCtrl.Anchor = (System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.shareCtrl.AutoCheckChildNodes = false;
			this.shareCtrl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.shareCtrl.Location = new System.Drawing.Point(0, 16);
			this.shareCtrl.Name = "shareCtrl";
			this.shareCtrl.Size = new System.Drawing.Size(254, 214);
			this.shareCtrl.TabIndex = 1;
			this.shareCtrl.AfterSelect += new ServerManager.Lib.Forms.ShareCtrl.FileSystemItemClickedHandler(this.shareCtrl_AfterSelect);
			//
//lstErrors
//
			this.lstErrors.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lstErrors.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lstErrors.Location = new System.Drawing.Point(0, 356);
			this.lstErrors.MessageColumnCaption = "Errors";
			this.lstErrors.Name = "lstErrors";
			this.lstErrors.SeparatorColor = System.Drawing.Color.Silver;
			this.lstErrors.ShowCustomizeSection = false;
			this.lstErrors.ShowTime = false;
			this.lstErrors.Size = new System.Drawing.Size(720, 108);
			this.lstErrors.TabIndex = 4;
			//
//selectHostCtrl
//
			this.selectHostCtrl.Location = new System.Drawing.Point(0, 0);
			this.selectHostCtrl.Name = "selectHostCtrl";
			this.selectHostCtrl.ShowTest = false;
			this.selectHostCtrl.Size = new System.Drawing.Size(400, 40);
			this.selectHostCtrl.TabIndex = 0;
			this.selectHostCtrl.Text = "&Servers/Workstations:";
			this.selectHostCtrl.ValueChanged += new ServerManager.Lib.Hosts.SelectHostCtrl2.ValueChangedDelegate(this.selectHostCtrl_ValueChanged);
			this.selectHostCtrl.AssignClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.AssignClickedDelegate(this.selectHostCtrl_AssignClicked);
			//
//AssignDirectoriesCtrl
//
			this.Controls.Add(this.selectHostCtrl);
			this.Controls.Add(this.pnlRight);
			this.Controls.Add(this.pnlLeft);
			this.Controls.Add(this.lstErrors);
			this.Name = "AssignDirectoriesCtrl";
			this.Size = new System.Drawing.Size(720, 464);
			this.Resize += new System.EventHandler(this.AssignDirectoriesCtrl_Resize);
			this.pnlRight.ResumeLayout(false);
			this.pnlRight.PerformLayout();
			this.pnlLeft.ResumeLayout(false);
			this.pnlLeft.PerformLayout();
			this.ResumeLayout(false);
		}

        #endregion
    }
}
