/*
 * A WinForms user control for choosing remote files, or building file masks, on an SFTP host, and
 * handing each chosen entry to subscribers through the MaskAdded event. Initialize passes the Dats
 * and this control, as the IStatus sink, to the embedded sftpCtrl, and DiscoverShares stores the
 * HostCfg and points the browser at that host. Double clicks, checked files, the mask dialog and
 * the path box all end in AddItem, which only raises the event, so the control keeps no list of
 * its own. The button and browser handlers catch exceptions and show them in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Hosts;
using Renci.SshNet.Sftp;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;
using System.ComponentModel;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
	public class SelectSftpMasksCtrl :CBCtrl,IStatus
	{
		Dats dats = null;
		/// <summary>
		/// Stays null until DiscoverShares runs; while null, ValidateMask accepts any non-empty
		/// text without querying the host.
		/// </summary>
		HostCfg hostCfg = null;
		#region event MaskAdded (the handler)
		public delegate void MaskAddedDelegate (object sender, String mask);
		/// <summary>
		/// Raised once per added file or mask; with no subscriber, additions are dropped without
		/// notice.
		/// </summary>
		public event MaskAddedDelegate MaskAdded;
		#endregion

		#region constructor
		public SelectSftpMasksCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion
		
		public void Initialize(Dats dats)
		{
			this.dats = dats;
			// Passing this as the status sink routes the browser's messages into Status and so
			// into lstErrors.
			sftpCtrl.Initialize(dats,this);
		}

		[DefaultValue(true)]
		public bool ShowFiles
		{
			get{return sftpCtrl.ShowFiles;}
			set{sftpCtrl.ShowFiles = value;}
		}

		public void DiscoverShares(HostCfg hostCfg)
		{
			this.hostCfg = hostCfg;
			sftpCtrl.SetHost(hostCfg);
		}

		#region Event Handeling
		#region shareCtrl_AfterSelect
		private void shareCtrl_AfterSelect(object sender,String path)
		{
		    try
		    {
                // Selecting a node only copies its path into the text box so it can be edited into
                // a mask; nothing is added.
                txtPath.Text = path;
            }
            catch(Exception x)
            {
                CBMessageBox.Show(x);
            }
		}
		#endregion

		#region shareCtrl_FileDoubleClicked
		private void shareCtrl_FileDoubleClicked(object sender,String fileName)
		{
			try
			{
				AddItem(fileName);
			}
			catch(Exception x)
			{
				CBMessageBox.Show(x);
			}
		}
		#endregion

		#region Handel btnAddFiles_Click
		private void btnAddFiles_Click(object sender, System.EventArgs e)
		{
			try
			{
				List<SftpFile> sftpFiles = sftpCtrl.SelectedFiles;
				// An empty or null selection is reported through the catch below, so nothing is
				// added and the checkboxes stay as they are.
				if(sftpFiles == null || sftpFiles.Count == 0)
					throw new Exception(Properties.Resources.STR_NO_FILES_SELECTED);

				foreach(SftpFile sftpFile in sftpFiles)
					AddItem(sftpFile.FullName);

				// Checkboxes are cleared only after every file was raised; if a handler throws
				// midway, earlier files stay added and the boxes stay checked.
				sftpCtrl.ClearCheckBoxes();
			}
			catch(Exception x)
			{
				CBMessageBox.Show(x);
			}
		}
		#endregion

		#region btnSelectAll_Click
		private void btnSelectAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				sftpCtrl.SelectLevel1(true);
			}
			catch(Exception x)
			{
				CBMessageBox.Show(x);
			}
		}
		#endregion
		
		#region btnDeSelectAll_Click
		private void btnDeSelectAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				sftpCtrl.SelectLevel1(false);
			}
			catch(Exception x)
			{
				CBMessageBox.Show(x);
			}
		}
		#endregion

		#region Handle btnAddMasks_Click

		private void btnAddMasks_Click(object sender, EventArgs e)
		{
			try
			{
				AssignSftpMasksForm found = new AssignSftpMasksForm(this.hostCfg);
				DialogResult result = found.ShowDialog(this);
				// Only OK adds, raising each returned value separately.
				if(DialogResult.OK == result)
				{
					foreach(String aValue in found.Values)
						AddItem(aValue);
				}
			}
			catch(Exception x)
			{
				CBMessageBox.Show(x);
			}
		}
		#endregion

		#region txtPath_KeyPress
		private void txtPath_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter runs the test path, not the plain add, so the text is checked against the host
			// and the user must confirm before it is added.
			if((char)13 == e.KeyChar)
				btnTestMask_Click(sender,e);
		}
		#endregion
		
		#region Handle btnAddPath_Click
		private void btnAddPath_Click(object sender, System.EventArgs e)
		{
			try 
			{
				this.SetWaitCursor();
				if(this.ValidateMask(txtPath.Text,false))
				{
					AddItem(this.txtPath.Text);
					// The box is cleared only after a successful add, ready for the next entry.
					this.txtPath.Text = String.Empty;
					this.txtPath.Focus();
				}
			}
			catch(Exception x)
			{
				CBMessageBox.Show(x);
			}
			// Placed after the try/catch so the cursor is restored whether or not validation
			// threw.
			this.SetDefaultCursor();
		}
		#endregion

		#region Handle btnTestMask_Click
		private void btnTestMask_Click(object sender, System.EventArgs e)
		{
			try 
			{
				this.SetWaitCursor();
				if (this.ValidateMask(this.txtPath.Text, true))
				{
					// On Yes, btnAddPath_Click validates again without host queries and raises the
					// event.
					if (DialogResult.Yes
							== CBMessageBox.AskYesQuestion(Properties.Resources.CONFIRM_ADD_MASK))
						this.btnAddPath_Click(sender, e);
				}
			}
			catch (Exception x)
			{
				CBMessageBox.Show(x);
			}
			this.SetDefaultCursor();
		}
		#endregion
		#endregion

		#region AddItem

		private void AddItem(String mask)
		{
			if(this.MaskAdded != null)
				this.MaskAdded(this,mask);
		}
		#endregion

		#region ValidateMask
		/// <summary>
		/// Returns true to accept, false when the user declines an empty match, and throws for
		/// empty, unsplittable or missing input.
		/// </summary>
		private bool ValidateMask(String mask,bool showResults)
		{
			String maskName = FileSystemHelper.EscapePath(mask);
			if(String.IsNullOrEmpty(maskName))
				throw new Exception("Invalid directory or file.");

			// Adding via btnAddPath passes showResults false, and a missing hostCfg also ends
			// here, so a non-empty text is accepted without touching the host. Only the test path
			// queries it.
			if(!showResults || this.hostCfg == null)
				return true;
				
			if(CBFile.IsMask(maskName))
			{
				// A mask to a file? ok.
				if(this.sftpCtrl.Exists(maskName))
					return true;

				// Pull the directory and search to make sure it exists
				int index = maskName.LastIndexOf('/');
				// A mask without '/' cannot be split into a directory and a file pattern, so it is
				// rejected.
				if(index == -1)
					throw new Exception("Invalid mask.");

				// For "/var/log/<yyyyMMdd>.log" the last '/' is at 8, so path is "/var/log"; index
				// then becomes 9 and file is "<yyyyMMdd>.log".
				String path = maskName.Substring(0,index++);
				String file = maskName.Substring(index,maskName.Length - index);
				SftpFile[] files = this.sftpCtrl.GetFiles(path,file);
				// Zero matches ask for confirmation; No returns false, otherwise the matches are
				// listed.
				if(files.Length == 0 && DialogResult.Yes 
				!= CBMessageBox.AskYesQuestion(String.Format(Properties.Resources.CONFIRM_ADD_EMPTY_DIRECTORY,maskName)))
					return false;
				else
				{
				    if(showResults)
					    CBMessageBox.ShowInformation(String.Format("Discovered:\r\n\r\n{0}",files.ToListString()));
				}
			}
			else
			{
				// It must to a file
				if(!this.sftpCtrl.Exists(maskName))
					throw new Exception(String.Format("File '{0}' not found.",maskName));
			    
                if(showResults)
				    CBMessageBox.ShowInformation(String.Format("Discovered:\r\n\r\n{0}",maskName));
			}
			
			return true;
		}
		#endregion

		#region IStatus Members

		public void Status(Priority pri, String msg)
		{
			// Every status message is appended to lstErrors with its priority.
			this.lstErrors.AddItem(new LogMessage(pri,msg),true);
		}

		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Designer components are released only on an explicit Dispose, not from the
				// finalizer path.
				if(components != null)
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
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnAddPath = new System.Windows.Forms.Button();
            this.btnTestMask = new System.Windows.Forms.Button();
            this.btnAddDirectories = new System.Windows.Forms.Button();
            this.lblAvailableFiles = new System.Windows.Forms.Label();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnDeSelectAll = new System.Windows.Forms.Button();
            this.btnAddMasks = new System.Windows.Forms.Button();
            this.txtPath = new ServerManager.Lib.Forms.CBTextBox();
            this.lstErrors = new ServerManager.Lib.Logging.StatusCtrl();
            this.lblPath = new System.Windows.Forms.Label();
            this.sftpCtrl = new ServerManager.Lib.Forms.SftpCtrl();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.UseFading = false;
            // 
            // btnAddPath
            // 
            this.btnAddPath.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnAddPath.Image = global::ServerManager.Lib.Properties.Resources.add_directory;
            this.btnAddPath.Location = new System.Drawing.Point(696, 278);
            this.btnAddPath.Name = "btnAddPath";
            this.btnAddPath.Size = new System.Drawing.Size(24, 24);
            this.btnAddPath.TabIndex = 9;
            this.btnAddPath.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnAddPath, "Add date, time and wildcard (e.g. *, ?) search critieria");
            this.btnAddPath.UseVisualStyleBackColor = true;
            this.btnAddPath.Click += new System.EventHandler(this.btnAddPath_Click);
            // 
            // btnTestMask
            // 
            this.btnTestMask.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnTestMask.Image = global::ServerManager.Lib.Properties.Resources.test;
            this.btnTestMask.Location = new System.Drawing.Point(672, 278);
            this.btnTestMask.Name = "btnTestMask";
            this.btnTestMask.Size = new System.Drawing.Size(24, 24);
            this.btnTestMask.TabIndex = 8;
            this.btnTestMask.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnTestMask, "Test search critieria");
            this.btnTestMask.UseVisualStyleBackColor = true;
            this.btnTestMask.Click += new System.EventHandler(this.btnTestMask_Click);
            // 
            // btnAddDirectories
            // 
            this.btnAddDirectories.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnAddDirectories.Image = global::ServerManager.Lib.Properties.Resources.add_directory;
            this.btnAddDirectories.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddDirectories.Location = new System.Drawing.Point(632, 16);
            this.btnAddDirectories.Name = "btnAddDirectories";
            this.btnAddDirectories.Size = new System.Drawing.Size(88, 24);
            this.btnAddDirectories.TabIndex = 2;
            this.btnAddDirectories.Text = "&Add";
            this.btnAddDirectories.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAddDirectories.UseVisualStyleBackColor = true;
            this.btnAddDirectories.Click += new System.EventHandler(this.btnAddFiles_Click);
            // 
            // lblAvailableFiles
            // 
            this.lblAvailableFiles.AutoSize = true;
            this.lblAvailableFiles.Location = new System.Drawing.Point(0, 0);
            this.lblAvailableFiles.Name = "lblAvailableFiles";
            this.lblAvailableFiles.Size = new System.Drawing.Size(77, 13);
            this.lblAvailableFiles.TabIndex = 0;
            this.lblAvailableFiles.Text = "Available &Files:";
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSelectAll.Image = global::ServerManager.Lib.Properties.Resources.check_box_checked;
            this.btnSelectAll.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnSelectAll.Location = new System.Drawing.Point(632, 40);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(88, 48);
            this.btnSelectAll.TabIndex = 3;
            this.btnSelectAll.Text = "Check &Sub Directory Files";
            this.btnSelectAll.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnSelectAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnDeSelectAll
            // 
            this.btnDeSelectAll.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnDeSelectAll.Image = global::ServerManager.Lib.Properties.Resources.check_box;
            this.btnDeSelectAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDeSelectAll.Location = new System.Drawing.Point(632, 88);
            this.btnDeSelectAll.Name = "btnDeSelectAll";
            this.btnDeSelectAll.Size = new System.Drawing.Size(88, 24);
            this.btnDeSelectAll.TabIndex = 4;
            this.btnDeSelectAll.Text = "&Uncheck";
            this.btnDeSelectAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDeSelectAll.Click += new System.EventHandler(this.btnDeSelectAll_Click);
            // 
            // btnAddMasks
            // 
            this.btnAddMasks.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnAddMasks.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnAddMasks.Location = new System.Drawing.Point(632, 112);
            this.btnAddMasks.Name = "btnAddMasks";
            this.btnAddMasks.Size = new System.Drawing.Size(88, 48);
            this.btnAddMasks.TabIndex = 5;
            this.btnAddMasks.Text = "Assign &Masks to Multiple Directories";
            this.btnAddMasks.UseVisualStyleBackColor = true;
            this.btnAddMasks.Click += new System.EventHandler(this.btnAddMasks_Click);
            // 
            // txtPath
            // 
            this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPath.Location = new System.Drawing.Point(0, 280);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(664, 20);
            this.txtPath.TabIndex = 7;
            this.txtPath.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPath_KeyPress);
            // 
            // lstErrors
            // 
            this.lstErrors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstErrors.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lstErrors.Location = new System.Drawing.Point(0, 176);
            this.lstErrors.MessageColumnCaption = "Errors";
            this.lstErrors.Name = "lstErrors";
            this.lstErrors.SeparatorColor = System.Drawing.Color.Silver;
            this.lstErrors.ShowCustomizeSection = false;
            this.lstErrors.ShowTime = false;
            this.lstErrors.Size = new System.Drawing.Size(624, 64);
            this.lstErrors.TabIndex = 10;
            // 
            // lblPath
            // 
            this.lblPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPath.AutoEllipsis = true;
            this.lblPath.Location = new System.Drawing.Point(0, 242);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(718, 32);
            this.lblPath.TabIndex = 6;
            this.lblPath.Text = "Use the text box below to specify date and time masks.  For example: /var/log/<yyyyMMdd>.log";
            this.lblPath.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // sftpCtrl
            // 
            this.sftpCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sftpCtrl.AutoCheckChildNodes = false;
            this.sftpCtrl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sftpCtrl.Location = new System.Drawing.Point(0, 16);
            this.sftpCtrl.Name = "sftpCtrl";
            this.sftpCtrl.ShowFiles = true;
            this.sftpCtrl.Size = new System.Drawing.Size(624, 152);
            this.sftpCtrl.TabIndex = 1;
            this.sftpCtrl.FileDoubleClicked += new ServerManager.Lib.Forms.SftpCtrl.FileDoubleClickedHandler(this.shareCtrl_FileDoubleClicked);
            this.sftpCtrl.AfterSelect += new ServerManager.Lib.Forms.SftpCtrl.FileSystemItemClickedHandler(this.shareCtrl_AfterSelect);
            // 
            // SelectSftpMasksCtrl
            // 
            this.Controls.Add(this.btnAddMasks);
            this.Controls.Add(this.btnTestMask);
            this.Controls.Add(this.lblAvailableFiles);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.btnDeSelectAll);
            this.Controls.Add(this.lstErrors);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.btnAddPath);
            this.Controls.Add(this.btnAddDirectories);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.sftpCtrl);
            this.Name = "SelectSftpMasksCtrl";
            this.Size = new System.Drawing.Size(720, 302);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip;
		private ServerManager.Lib.Logging.StatusCtrl lstErrors;
		/// <summary>
		/// Captioned Add and wired to btnAddFiles_Click, so it adds the checked files.
		/// </summary>
		private System.Windows.Forms.Button btnAddDirectories;
		private System.Windows.Forms.Label lblAvailableFiles;
		private System.Windows.Forms.Button btnSelectAll;
		private System.Windows.Forms.Button btnDeSelectAll;
		/// <summary>
		/// All SFTP access in this control goes through this browser: listing, Exists and GetFiles.
		/// </summary>
		private ServerManager.Lib.Forms.SftpCtrl sftpCtrl;
		private System.Windows.Forms.Label lblPath;
		private ServerManager.Lib.Forms.CBTextBox txtPath;
		private System.Windows.Forms.Button btnAddPath;
		private System.Windows.Forms.Button btnTestMask;
		private System.Windows.Forms.Button btnAddMasks;



	}
}
