/*
 * Shows a remote file system over SFTP as a checkable tree. SetHost connects through the host
 * settings and lists the working directory as top-level nodes. Directory nodes are re-listed
 * through RefreshChildren, while a ".." node changes the client's working directory and rebuilds
 * the whole top level. File nodes appear only if ShowFiles was set before the nodes were built.
 * Initialize must run before SetHost, because both the nodes and SetHost's error path use its
 * observer.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace ServerManager.Lib.Forms
{
	public class SftpCtrl : CBCtrl
	{
		public delegate void FileDoubleClickedHandler(object sender, string fileName);
		public event FileDoubleClickedHandler FileDoubleClicked;

		public delegate void FileSystemItemClickedHandler(object sender, string path);
		public event FileSystemItemClickedHandler AfterSelect;

		private bool showFiles = false;

		private Dats dats;
		private IStatus observer;
		private SftpClient sftpClient;
		private HostCfg hostCfg;
		/// <summary>
		/// Set by PopulateParentDirectory just before it selects the first new node, so
		/// tvw_AfterSelect skips that one selection made in code.
		/// </summary>
		private bool ignoreNext_tvw_AfterSelect = false;

		private System.ComponentModel.IContainer components;
		private CBTreeView tvw;
		private System.Windows.Forms.ImageList img;

		/// <summary>
		/// Values are indexes into img: 0 is the folder bitmap and 1 the file bitmap.
		/// </summary>
		private enum Images
		{
			DIRECTORY,
			FILE
		}
		

		public SftpCtrl()
		{
			InitializeComponent();
		}

		#region Public Methods

		public void Initialize(Dats dats, IStatus observer)
		{
			this.dats = dats;
			this.observer = observer;
		}

		/// <summary>
		/// Disconnects and drops the client; SetHost creates a new one.
		/// </summary>
		public override void Close()
		{
			if (sftpClient != null)
			{
				sftpClient.Disconnect();
				sftpClient = null;
			}
		}

		public void ClearCheckBoxes()
		{
			this.tvw.CheckAll(false);
		}

		public void SelectLevel1(bool check)
		{
			this.tvw.SelectLevel1(check);
		}

		/// <summary>
		/// This method and GetFiles pass straight to the current client, so SetHost must have
		/// connected one first.
		/// </summary>
		public bool Exists(string path)
		{
			return sftpClient.Exists(path);
		}

		public SftpFile[] GetFiles(string directory, string fileMask)
		{
			return sftpClient.GetFiles(directory, fileMask);			
		}
		#endregion


		#region Public Properties
		[DefaultValue(true)]
		public bool AutoCheckChildNodes
		{
			get
			{
				return tvw.AutoCheckChildNodes;
			}
			set
			{
				tvw.AutoCheckChildNodes = value;
			}
		}

		[Browsable(false)]
		public System.Collections.Generic.List<SftpFile> SelectedFiles
		{
			get
			{
				System.Collections.Generic.List<SftpFile> selectedFiles = new System.Collections.Generic.List<SftpFile>();
				// An unchecked selected file takes precedence and is returned alone; otherwise
				// every checked file node in the tree is collected depth-first.
				if (tvw.SelectedNode != null && !tvw.SelectedNode.Checked)
				{
					FileTreeNode ftn = tvw.SelectedNode as FileTreeNode;
					if (ftn != null)
					{
						selectedFiles.Add(ftn.SftpFile);
						return selectedFiles;
					}
				}
				
				foreach (TreeNode tn in this.tvw.Nodes)
				{
					GetSelectedFiles(tn, selectedFiles);
				}
				return selectedFiles;
			}
		}
		/// <summary>
		/// Descends even below unchecked nodes, because a child can be checked on its own.
		/// </summary>
		private void GetSelectedFiles(TreeNode tn, System.Collections.Generic.List<SftpFile> selectedFiles)
		{
			if (tn.Checked)
			{
				FileTreeNode ftn = tn as FileTreeNode;
				if (ftn != null)
				{
					selectedFiles.Add(ftn.SftpFile);
				}
			}

			foreach (TreeNode child in tn.Nodes)
			{
				GetSelectedFiles(child, selectedFiles);
			}
		}

		[Browsable(false)]
		public System.Collections.Generic.List<string> SelectedDirectories
		{
			get
			{
				System.Collections.Generic.List<string> selectedDirectories = new System.Collections.Generic.List<string>();
				// When the tree reports a checked node, only checked directories are returned and
				// the selection is ignored. Otherwise an unchecked selected directory is returned
				// alone; failing that, the same walk runs again.
				if (tvw.IsNodeChecked)
				{
					foreach (TreeNode tn in this.tvw.Nodes)
					{
						GetSelectedDirectories(tn, selectedDirectories);
					}
					return selectedDirectories;
				}
				
				if (tvw.SelectedNode != null && !tvw.SelectedNode.Checked)
				{
					// Only DirectoryTreeNode derives from FileSystemTreeNode, so this cast never
					// matches a file node.
					FileSystemTreeNode fstn = tvw.SelectedNode as FileSystemTreeNode;
					if (fstn != null)
					{
						selectedDirectories.Add(fstn.SftpFile.FullName);
						return selectedDirectories;
					}
				}

				foreach (TreeNode tn in this.tvw.Nodes)
				{
					GetSelectedDirectories(tn, selectedDirectories);
				}
				return selectedDirectories;
			}
		}
		private void GetSelectedDirectories(TreeNode tn, System.Collections.Generic.List<string> selectedDirectories)
		{
			if (tn.Checked)
			{
				FileSystemTreeNode fstn = tn as FileSystemTreeNode;
				if (fstn != null)
				{
					selectedDirectories.Add(fstn.SftpFile.FullName);
				}
			}

			foreach (TreeNode child in tn.Nodes)
			{
				GetSelectedDirectories(child, selectedDirectories);
			}
		}

		/// <summary>
		/// Copied into each directory node when it is built, so a change affects only nodes created
		/// afterwards.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowFiles
		{
			get
			{
				return showFiles;
			}
			set
			{
				showFiles = value;
			}
		}


		/// <summary>
		/// Order matters. The old tree is cleared and listeners get an empty path, meaning nothing
		/// is selected. The previous connection is dropped, and only then is a new client created
		/// and "." listed. Any failure is reported to the observer as an error instead of thrown,
		/// which can leave the tree empty.
		/// </summary>
		public void SetHost(HostCfg hostCfg)
		{
			try
			{
				tvw.Nodes.Clear();
				if (AfterSelect != null)
				{
					AfterSelect(this, String.Empty);
				}

				if (sftpClient != null)
				{
					sftpClient.Disconnect();
					sftpClient = null;
				}

				this.hostCfg = hostCfg;
				this.sftpClient = hostCfg.CreateSftpClient();
				PopulateDirectory(".");
			}
			catch (Exception ex)
			{
				observer.Status(Priority.Error, ex.Message);
			}
		}


		#endregion

		#region Event Handling
		/// <summary>
		/// Expanding ".." does not open it but moves the whole view up one directory. The finally
		/// block restores the cursor even on that early return.
		/// </summary>
		private void tvw_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try
			{
				SetWaitCursor();

				BaseTreeNode treeNode = e.Node as BaseTreeNode;

				if (treeNode != null)
				{
					DirectoryTreeNode dtn = treeNode as DirectoryTreeNode;
					if (dtn != null && dtn.Text == "..")
					{
						PopulateParentDirectory();
						return;
					}

					treeNode.CBExpand();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			finally
			{
				SetDefaultCursor();
			}
		}

		/// <summary>
		/// A collapsed node is opened through CBExpand, while an already expanded one re-lists its
		/// children. Listeners then receive the full remote path of the file or directory node.
		/// </summary>
		private void tvw_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (this.ignoreNext_tvw_AfterSelect)
			{
				this.ignoreNext_tvw_AfterSelect = false;
				return;
			}

			try
			{
				BaseTreeNode treeNode = e.Node as BaseTreeNode;

				if (treeNode != null)
				{
					if (!treeNode.Expanded)
					{
						DirectoryTreeNode dtn = treeNode as DirectoryTreeNode;
						if (dtn != null && dtn.Text == "..")
						{
							PopulateParentDirectory();
							return;
						}

						treeNode.CBExpand();
					}
					else
					{
						treeNode.RefreshChildren();
					}
				}

				if (AfterSelect != null)
				{
					FileTreeNode ftn = treeNode as FileTreeNode;
					if (ftn != null)
					{
						this.AfterSelect(this, ftn.SftpFile.FullName);
					}

					// FileTreeNode and DirectoryTreeNode are unrelated types, so at most one of
					// these two calls fires per selection.
					DirectoryTreeNode dtn = treeNode as DirectoryTreeNode;
					if (dtn != null)
					{
						this.AfterSelect(this, dtn.SftpFile.FullName);
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Double-clicks that arrive while the tree is collapsing a node are ignored. Otherwise the
		/// selected node is re-listed and expanded, and a file is reported through
		/// FileDoubleClicked with its full path.
		/// </summary>
		private void tvw_OnMouseDoubleClicked(object sender, EventArgs e)
		{
			try
			{
				if (tvw.Collapsing)
				{
					return;
				}

				SetWaitCursor();

				BaseTreeNode btn = this.tvw.SelectedNode as BaseTreeNode;
				if (btn != null)
				{
					DirectoryTreeNode dtn = btn as DirectoryTreeNode;
					if (dtn != null && dtn.Text == "..")
					{
						PopulateParentDirectory();
						return;
					}

					btn.RefreshChildren();
					this.tvw.SelectedNode.Expand();
				}

				if (FileDoubleClicked != null)
				{
					FileTreeNode ftn = tvw.SelectedNode as FileTreeNode;
					if (ftn != null)
					{
						this.FileDoubleClicked(this, ftn.SftpFile.FullName);
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			finally
			{
				SetDefaultCursor();
			}
			return;
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Appends to the existing nodes, so callers clear the tree first. For "..", the client's
		/// working directory moves up and "." is listed; from /home/u this lists /home. The "."
		/// entry is skipped but ".." is kept, so the user can climb again. Directories sorted by
		/// full path come before files sorted by name.
		/// </summary>
		private void PopulateDirectory(string directory)
		{
			if (directory == "..")
			{
				this.sftpClient.ChangeDirectory(directory);
				directory = ".";
			}
			IEnumerable<SftpFile> files = this.sftpClient.ListDirectory(directory);
			List<DirectoryTreeNode> directories = new List<DirectoryTreeNode>();
			List<FileTreeNode> files2 = new List<FileTreeNode>();
			foreach (SftpFile file in files)
			{
				if (file.IsDirectory)
				{
					if (file.Name == ".")
					{
						continue;
					}
					directories.Add(new DirectoryTreeNode(this.dats, this.sftpClient, file, this.showFiles, this.observer));
				}
				else if (file.IsRegularFile && this.showFiles)
				{
					files2.Add(new FileTreeNode(file));
				}
			}
			IOrderedEnumerable<DirectoryTreeNode> orderedDirectories = from i in directories orderby i.SftpFile.FullName select i;
			this.tvw.Nodes.AddRange(orderedDirectories.ToArray<DirectoryTreeNode>());
			IOrderedEnumerable<FileTreeNode> orderedFiles = from i in files2 orderby i.SftpFile.Name select i;
			this.tvw.Nodes.AddRange(orderedFiles.ToArray<FileTreeNode>());
		}

		/// <summary>
		/// Rebuilds the top level one directory up, selects the first node while AfterSelect
		/// handling is suppressed, and reports the new working directory.
		/// </summary>
		private void PopulateParentDirectory()
		{
			this.tvw.Nodes.Clear();
			this.PopulateDirectory("..");
			if (this.tvw.Nodes.Count > 0)
			{
				this.ignoreNext_tvw_AfterSelect = true;
				this.tvw.SelectedNode = this.tvw.Nodes[0];
			}
			if (this.AfterSelect != null)
			{
				this.AfterSelect(this, this.sftpClient.WorkingDirectory);
			}
		}
        #endregion

        #region FileSystemTreeNode

        /// <summary>
        /// Base for directory nodes, holding the shared client, the listing entry, the files flag
        /// and the observer. The EmptyTreeNode child added in the constructor gives each new node
        /// an expander before its contents are read.
        /// </summary>
        private abstract class FileSystemTreeNode : BaseTreeNode
		{
			protected SftpClient sftpClient;
			protected SftpFile sftpFile;
			protected bool showFiles = false;
			protected IStatus observer = null;

			protected FileSystemTreeNode(Dats dats, SftpClient sftpClient, SftpFile sftpFile, bool showFiles, IStatus observer)
				: base(dats)
			{
				this.sftpClient = sftpClient;
				this.sftpFile = sftpFile;
				this.showFiles = showFiles;
				this.observer = observer;
				this.Nodes.Add(new EmptyTreeNode());
			}

			public SftpFile SftpFile
			{
				get
				{
					return sftpFile;
				}
			}

			/// <summary>
			/// Does nothing when files are hidden. Otherwise it adds name-sorted nodes for regular
			/// files not yet present, then removes file nodes whose name is missing from this
			/// listing.
			/// </summary>
			protected void RefreshFiles(IEnumerable<SftpFile> files)
			{
				if (!showFiles)
				{
					return;
				}

				List<BaseTreeNode> filesToAdd = null;
				foreach (SftpFile file in files)
				{
					if (file.IsRegularFile)
					{
                        if (ContainsRepresentative(file) == false)
						{
							if (filesToAdd == null)
							{
								filesToAdd = new List<BaseTreeNode>();
							}
							filesToAdd.Add(new FileTreeNode(file));
						}
					}
				}

				if (filesToAdd != null)
				{
					var orderedFilesToAdd = from i in filesToAdd orderby i.Text select i;
					AddNodeRange(orderedFilesToAdd.ToList<BaseTreeNode>());
				}

				// Remove from the list any node files that are now non-existent
				List<BaseTreeNode> filesToRemove = null;
				foreach (BaseTreeNode n in Nodes)
				{
					if (n is FileTreeNode)
					{
						bool exists = false;
						foreach (SftpFile file in files)
						{
							if (n.IsRepresentativeOf(file))
							{
								exists = true;
								break;
							}
						}
						if (!exists)
						{
							if (filesToRemove == null)
							{
								filesToRemove = new List<BaseTreeNode>();
							}
							filesToRemove.Add(n);
						}
					}
				}

				if (filesToRemove != null)
				{
					RemoveNodes(filesToRemove);
				}
			}

			/// <summary>
			/// Only entries of the same kind with the same full path match, so a file and a
			/// directory sharing a path never count as the same node.
			/// </summary>
			public override bool IsRepresentativeOf(object obj)
			{
				SftpFile file = obj as SftpFile;

				if (file == null)
					return false;

				if (sftpFile.IsDirectory && file.IsDirectory)
					return (sftpFile.FullName == file.FullName);

				else if (sftpFile.IsRegularFile && file.IsRegularFile)
					return (sftpFile.FullName == file.FullName);

				return false;
			}
		}

		#endregion

		#region DirectoryTreeNode
		private class DirectoryTreeNode : FileSystemTreeNode
		{
			public DirectoryTreeNode(Dats dats, SftpClient sftpClient, SftpFile sftpFile, bool showFiles, IStatus observer)
				: base(dats, sftpClient, sftpFile, showFiles, observer)
			{
				this.Text = sftpFile.Name;
				this.ImageIndex = this.SelectedImageIndex = (int)Images.DIRECTORY;
			}

			/// <summary>
			/// Lists this directory's full path once and uses that one listing for three passes.
			/// First it drops non-file children with no matching entry, then it adds sorted nodes
			/// for new subdirectories other than "." and "..", and finally RefreshFiles syncs the
			/// file nodes.
			/// </summary>
			public override void RefreshChildren()
			{
				IEnumerable<SftpFile> files = sftpClient.ListDirectory(sftpFile.FullName);

				// Remove from the list any existing nodes that have been deleted
				List<BaseTreeNode> removed = null;
				foreach (BaseTreeNode n in this.Nodes)
				{
					if (!(n is FileTreeNode)) // Files are managed by RefreshFiles()
					{
						bool found = false;

						foreach (SftpFile folder in files)
						{
							if (n.IsRepresentativeOf(folder))
							{
								found = true;
								break;
							}
						}

						if (!found)
						{
							if (removed == null)
							{
								removed = new List<BaseTreeNode>();
							}
							removed.Add(n);
						}
					}
				}

				if (removed != null)
				{
					RemoveNodes(removed);
				}

				#region Add New Nodes

				List<BaseTreeNode> newFolders = null;
				foreach (SftpFile folder in files)
				{
					if (folder.IsDirectory)
					{
						if (!folder.Name.Equals(".") && !folder.Name.Equals(".."))
						{
							if (!this.ContainsRepresentative(folder))
							{
								if (newFolders == null)
								{
									newFolders = new List<BaseTreeNode>();
								}
								newFolders.Add(new DirectoryTreeNode(dats, sftpClient, folder, showFiles, observer));
							}
						}
					}
				}
				
				if (newFolders != null)
				{
					var orderedFolders = from i in newFolders orderby i.Text select i;
					AddNodeRange(orderedFolders.ToList<BaseTreeNode>());
				}

				RefreshFiles(files);

				#endregion
			}
		}
		#endregion

		#region FileTreeNode

		private class FileTreeNode : BaseTreeNode
		{
			public SftpFile SftpFile;

			public FileTreeNode(SftpFile fi)
			{
				this.SftpFile = fi;
				this.Text = fi.Name;
				this.ImageIndex = this.SelectedImageIndex = (int)Images.FILE;
			}

			/// <summary>
			/// Compares by name only; within RefreshFiles every entry comes from a single directory
			/// listing, so a name identifies a file there.
			/// </summary>
			public override bool IsRepresentativeOf(object obj)
			{
				SftpFile file = obj as SftpFile;

				if (file == null)
					return false;

				return (this.Text == file.Name);
			}
		}
		#endregion

        #region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null ) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SftpCtrl));
            this.img = new System.Windows.Forms.ImageList(this.components);
            this.tvw = new ServerManager.Lib.Forms.CBTreeView();
            this.SuspendLayout();
            // 
            // img
            // 
            this.img.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("img.ImageStream")));
            this.img.TransparentColor = System.Drawing.Color.Fuchsia;
            this.img.Images.SetKeyName(0, "folder.bmp");
            this.img.Images.SetKeyName(1, "log.bmp");
            // 
            // tvw
            // 
            this.tvw.AutoCheckChildNodes = false;
            this.tvw.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvw.CheckBoxes = true;
            this.tvw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvw.HideSelection = false;
            this.tvw.ImageIndex = 0;
            this.tvw.ImageList = this.img;
            this.tvw.Location = new System.Drawing.Point(0, 0);
            this.tvw.Name = "tvw";
            this.tvw.SelectedImageIndex = 0;
            this.tvw.Size = new System.Drawing.Size(150, 150);
            this.tvw.TabIndex = 0;
            this.tvw.OnMouseDoubleClicked += new System.EventHandler(this.tvw_OnMouseDoubleClicked);
            this.tvw.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterExpand);
            this.tvw.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterSelect);
            // 
            // SFtpCtrl
            // 
            this.Controls.Add(this.tvw);
            this.Name = "SFtpCtrl";
            this.ResumeLayout(false);

		}
		#endregion

	}
}
