/*
 * Edits a FileSystemDataProviderCfg through a path box, a folder button and a two-item encoding
 * list. Setting Value fills the controls from the config while the initialized flag is cleared, so
 * the change handlers ignore those programmatic updates. After that, each user edit is written
 * straight into the config object and OnValueChanged is raised.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;

using DriveInfo = Delimon.Win32.IO.DriveInfo;
using DriveType = Delimon.Win32.IO.DriveType;

namespace ServerManager.Lib.Data.FileSystem
{
	/// <summary>
	/// This is the control that displays the connection information to the data provider.
	/// </summary>
	public class FileSystemConnectionCtrl : BaseDataProviderCfgCtrl
	{
		private FileSystemDataProviderCfg cfg;

		private IContainer components;
		private Label lblPath;
		private CBTextBox txtPath;
		private Button btnPath;
		private Label lblHelp;
		private ComboBox cbxEncoding;
		private Label lblEncoding;

		/// <summary>
		/// Default Constructor
		/// </summary>
		public FileSystemConnectionCtrl()
		{
			InitializeComponent();

			// Item order matters: index 0 means Unicode false and index 1 means Unicode true, both
			// in PopulateControls and in the selection handler.
			cbxEncoding.Items.Add("UTF-8");
			cbxEncoding.Items.Add("UTF-16");
		}
		#region Properties (2)

		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseDataProviderCfg Value
		{
			get
			{
				return cfg;
			}
			set
			{
				base.Value = value;
				// A config of any other derived type throws InvalidCastException here. A null
				// value leaves cfg null, and then PopulateControls and the change handlers do
				// nothing.
				cfg = (FileSystemDataProviderCfg)value;
				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		#endregion Properties

		public override void OnRoleChanged()
		{
			// Dereferences cfg, so Value must be set first. Once initialized is true, this
			// assignment also fires txtPath_TextChanged, which writes the path back and calls
			// OnValueChanged.
			txtPath.Text = cfg.Path;
		}

		#region Methods (5)

		#region Button Events (1) 

		private void btnPath_Click(object sender, EventArgs e)
		{
			try
			{
				FileSystemHelper.SelectFolder(txtPath);
			}
			catch (Exception ex)
			{
				// Any error from the folder selection is shown to the user rather than thrown out
				// of the click event.
				CBMessageBox.Show(ex);
			}
		}
		#endregion Button Events

		#region Component Events AND Delegates (2) 

		private void txtPath_TextChanged(object sender, System.EventArgs e)
		{
			if (!initialized)
				return;

			if (cfg != null)
			{
				cfg.Path = txtPath.Text;
				OnValueChanged();
			}
		}

		private void cbxEncoding_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!initialized)
				return;

			if (cfg != null)
			{
				cfg.Unicode = (cbxEncoding.SelectedIndex == 1 ? true : false);
				OnValueChanged();
			}
		}
		#endregion Event Handlers

		#region Utility Methods (1) 

		protected override void PopulateControls()
		{
			if (cfg == null)
				return;

			txtPath.Text = cfg.Path;
			cbxEncoding.SelectedIndex = (cfg.Unicode ? 1 : 0);
		}
		#endregion Utility Methods

		#region System Generated Code (3)

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblPath = new System.Windows.Forms.Label();
			this.txtPath = new ServerManager.Lib.Forms.CBTextBox();
			this.lblHelp = new System.Windows.Forms.Label();
			this.btnPath = new System.Windows.Forms.Button();
			this.cbxEncoding = new System.Windows.Forms.ComboBox();
			this.lblEncoding = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblPath
			// 
			this.lblPath.AutoSize = true;
			this.lblPath.Location = new System.Drawing.Point(0, 0);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(32, 13);
			this.lblPath.TabIndex = 0;
			this.lblPath.Text = "&Path:";
			// 
			// txtPath
			// 
			this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtPath.Location = new System.Drawing.Point(0, 16);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new System.Drawing.Size(288, 20);
			this.txtPath.TabIndex = 1;
			this.txtPath.TextChanged += new System.EventHandler(this.txtPath_TextChanged);
			// 
			// lblHelp
			// 
			this.lblHelp.AutoSize = true;
			this.lblHelp.Location = new System.Drawing.Point(0, 40);
			this.lblHelp.Name = "lblHelp";
			this.lblHelp.Size = new System.Drawing.Size(264, 26);
			this.lblHelp.TabIndex = 4;
			this.lblHelp.Text = "Note: Use UNC syntax when specifying a remote path.\r\nFor example: \\\\servername\\c$\\temp";
			// 
			// btnPath
			// 
			this.btnPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPath.Image = ServerManager.Lib.Properties.Resources.browse_folder;
			this.btnPath.Location = new System.Drawing.Point(296, 14);
			this.btnPath.Name = "btnPath";
			this.btnPath.Size = new System.Drawing.Size(24, 24);
			this.btnPath.TabIndex = 2;
			this.btnPath.Click += new System.EventHandler(this.btnPath_Click);
			// 
			// cbxEncoding
			// 
			this.cbxEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxEncoding.FormattingEnabled = true;
			this.cbxEncoding.Location = new System.Drawing.Point(72, 80);
			this.cbxEncoding.Name = "cbxEncoding";
			this.cbxEncoding.Size = new System.Drawing.Size(144, 21);
			this.cbxEncoding.TabIndex = 6;
			this.cbxEncoding.SelectedIndexChanged += new System.EventHandler(this.cbxEncoding_SelectedIndexChanged);
			// 
			// lblEncoding
			// 
			this.lblEncoding.AutoSize = true;
			this.lblEncoding.Location = new System.Drawing.Point(8, 83);
			this.lblEncoding.Name = "lblEncoding";
			this.lblEncoding.Size = new System.Drawing.Size(55, 13);
			this.lblEncoding.TabIndex = 5;
			this.lblEncoding.Text = "&Encoding:";
			// 
			// FileSystemConnectionCtrl
			// 
			this.Controls.Add(this.lblEncoding);
			this.Controls.Add(this.cbxEncoding);
			this.Controls.Add(this.lblHelp);
			this.Controls.Add(this.lblPath);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.btnPath);
			this.MinimumSize = new System.Drawing.Size(319, 75);
			this.Name = "FileSystemConnectionCtrl";
			this.Size = new System.Drawing.Size(320, 128);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion

		#endregion
	}
}
