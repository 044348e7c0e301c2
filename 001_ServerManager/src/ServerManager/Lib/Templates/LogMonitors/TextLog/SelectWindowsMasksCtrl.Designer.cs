namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    partial class SelectWindowsMasksCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.toolTip = new System.Windows.Forms.ToolTip( this.components );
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
            this.shareCtrl = new ServerManager.Lib.Forms.ShareCtrl();
            this.SuspendLayout();
            //
            // toolTip
            //
            this.toolTip.UseFading = false;
            //
            // btnAddPath
            //
            this.btnAddPath.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnAddPath.Image = global::ServerManager.Lib.Properties.Resources.add_directory;
            this.btnAddPath.Location = new System.Drawing.Point( 696, 278 );
            this.btnAddPath.Name = "btnAddPath";
            this.btnAddPath.Size = new System.Drawing.Size( 24, 24 );
            this.btnAddPath.TabIndex = 9;
            this.btnAddPath.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip( this.btnAddPath, "Add date, time and wildcard (e.g. *, ?) search critieria" );
            this.btnAddPath.UseVisualStyleBackColor = true;
            this.btnAddPath.Click += new System.EventHandler( this.btnAddPath_Click );
            //
            // btnTestMask
            //
            this.btnTestMask.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnTestMask.Image = global::ServerManager.Lib.Properties.Resources.test;
            this.btnTestMask.Location = new System.Drawing.Point( 672, 278 );
            this.btnTestMask.Name = "btnTestMask";
            this.btnTestMask.Size = new System.Drawing.Size( 24, 24 );
            this.btnTestMask.TabIndex = 8;
            this.btnTestMask.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip( this.btnTestMask, "Test search critieria" );
            this.btnTestMask.UseVisualStyleBackColor = true;
            this.btnTestMask.Click += new System.EventHandler( this.btnTestMask_Click );
            //
            // btnAddDirectories
            //
            this.btnAddDirectories.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnAddDirectories.Image = global::ServerManager.Lib.Properties.Resources.add_directory;
            this.btnAddDirectories.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddDirectories.Location = new System.Drawing.Point( 632, 16 );
            this.btnAddDirectories.Name = "btnAddDirectories";
            this.btnAddDirectories.Size = new System.Drawing.Size( 88, 24 );
            this.btnAddDirectories.TabIndex = 2;
            this.btnAddDirectories.Text = "&Add";
            this.btnAddDirectories.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAddDirectories.UseVisualStyleBackColor = true;
            this.btnAddDirectories.Click += new System.EventHandler( this.btnAddFiles_Click );
            //
            // lblAvailableFiles
            //
            this.lblAvailableFiles.AutoSize = true;
            this.lblAvailableFiles.Location = new System.Drawing.Point( 0, 0 );
            this.lblAvailableFiles.Name = "lblAvailableFiles";
            this.lblAvailableFiles.Size = new System.Drawing.Size( 77, 13 );
            this.lblAvailableFiles.TabIndex = 0;
            this.lblAvailableFiles.Text = "Available &Files:";
            //
            // btnSelectAll
            //
            this.btnSelectAll.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnSelectAll.Image = global::ServerManager.Lib.Properties.Resources.check_box_checked;
            this.btnSelectAll.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnSelectAll.Location = new System.Drawing.Point( 632, 40 );
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size( 88, 48 );
            this.btnSelectAll.TabIndex = 3;
            this.btnSelectAll.Text = "Check &Sub Directory Files";
            this.btnSelectAll.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnSelectAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSelectAll.Click += new System.EventHandler( this.btnSelectAll_Click );
            //
            // btnDeSelectAll
            //
            this.btnDeSelectAll.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnDeSelectAll.Image = global::ServerManager.Lib.Properties.Resources.check_box;
            this.btnDeSelectAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDeSelectAll.Location = new System.Drawing.Point( 632, 88 );
            this.btnDeSelectAll.Name = "btnDeSelectAll";
            this.btnDeSelectAll.Size = new System.Drawing.Size( 88, 24 );
            this.btnDeSelectAll.TabIndex = 4;
            this.btnDeSelectAll.Text = "&Uncheck";
            this.btnDeSelectAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDeSelectAll.Click += new System.EventHandler( this.btnDeSelectAll_Click );
            //
            // btnAddMasks
            //
            this.btnAddMasks.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnAddMasks.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnAddMasks.Location = new System.Drawing.Point( 632, 112 );
            this.btnAddMasks.Name = "btnAddMasks";
            this.btnAddMasks.Size = new System.Drawing.Size( 88, 48 );
            this.btnAddMasks.TabIndex = 5;
            this.btnAddMasks.Text = "Assign &Masks to Multiple Directories";
            this.btnAddMasks.UseVisualStyleBackColor = true;
            this.btnAddMasks.Click += new System.EventHandler( this.btnAddMasks_Click );
            //
            // txtPath
            //
            this.txtPath.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.txtPath.Location = new System.Drawing.Point( 0, 280 );
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size( 664, 20 );
            this.txtPath.TabIndex = 7;
            this.txtPath.KeyPress += new System.Windows.Forms.KeyPressEventHandler( this.txtPath_KeyPress );
            //
            // lstErrors
            //
            this.lstErrors.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lstErrors.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lstErrors.Location = new System.Drawing.Point( 0, 176 );
            this.lstErrors.MessageColumnCaption = "Errors";
            this.lstErrors.Name = "lstErrors";
            this.lstErrors.SeparatorColor = System.Drawing.Color.Silver;
            this.lstErrors.ShowCustomizeSection = false;
            this.lstErrors.ShowTime = false;
            this.lstErrors.Size = new System.Drawing.Size( 624, 64 );
            this.lstErrors.TabIndex = 10;
            //
            // lblPath
            //
            this.lblPath.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lblPath.AutoEllipsis = true;
            this.lblPath.Location = new System.Drawing.Point( 0, 242 );
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size( 718, 32 );
            this.lblPath.TabIndex = 6;
            this.lblPath.Text = "Use the text box below to specify date and time masks.  For example: \\\\servername\\c$\\serverlogs\\<yyyyMMdd>.log";
            this.lblPath.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // shareCtrl
            //
            this.shareCtrl.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.shareCtrl.AutoCheckChildNodes = false;
            this.shareCtrl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.shareCtrl.Location = new System.Drawing.Point( 0, 16 );
            this.shareCtrl.Name = "shareCtrl";
            this.shareCtrl.ShowFiles = true;
            this.shareCtrl.Size = new System.Drawing.Size( 624, 152 );
            this.shareCtrl.TabIndex = 1;
            this.shareCtrl.FileDoubleClicked += new ServerManager.Lib.Forms.ShareCtrl.FileDoubleClickedHandler( this.shareCtrl_FileDoubleClicked );
            this.shareCtrl.AfterSelect += new ServerManager.Lib.Forms.ShareCtrl.FileSystemItemClickedHandler( this.shareCtrl_AfterSelect );
            //
            // SelectWindowsMasksCtrl
            //
            this.Controls.Add( this.btnAddMasks );
            this.Controls.Add( this.btnTestMask );
            this.Controls.Add( this.lblAvailableFiles );
            this.Controls.Add( this.txtPath );
            this.Controls.Add( this.btnDeSelectAll );
            this.Controls.Add( this.lstErrors );
            this.Controls.Add( this.btnSelectAll );
            this.Controls.Add( this.btnAddPath );
            this.Controls.Add( this.btnAddDirectories );
            this.Controls.Add( this.lblPath );
            this.Controls.Add( this.shareCtrl );
            this.Name = "SelectWindowsMasksCtrl";
            this.Size = new System.Drawing.Size( 720, 302 );
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip;
        private ServerManager.Lib.Logging.StatusCtrl lstErrors;
        private System.Windows.Forms.Button btnAddDirectories;
        private System.Windows.Forms.Label lblAvailableFiles;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.Button btnDeSelectAll;
        private ServerManager.Lib.Forms.ShareCtrl shareCtrl;
        private System.Windows.Forms.Label lblPath;
        private ServerManager.Lib.Forms.CBTextBox txtPath;
        private System.Windows.Forms.Button btnAddPath;
        private System.Windows.Forms.Button btnTestMask;
        private System.Windows.Forms.Button btnAddMasks;
    }
}
