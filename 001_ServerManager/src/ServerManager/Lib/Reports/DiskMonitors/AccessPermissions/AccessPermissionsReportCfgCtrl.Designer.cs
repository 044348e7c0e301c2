namespace ServerManager.Lib.Reports.DiskMonitors.AccessPermissions
{
    partial class AccessPermissionsReportCfgCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.grpDirFiles = new System.Windows.Forms.GroupBox();
            this.chkHideRoot = new System.Windows.Forms.CheckBox();
            this.chkDetailSubDirectoriesAndFiles = new System.Windows.Forms.CheckBox();
            this.chkIncludeFiles = new System.Windows.Forms.CheckBox();
            this.chkIncludeSubDirs = new System.Windows.Forms.CheckBox();
            this.grpColumns = new System.Windows.Forms.GroupBox();
            this.chkAceMask = new System.Windows.Forms.CheckBox();
            this.chkAceFlags = new System.Windows.Forms.CheckBox();
            this.chkAceType = new System.Windows.Forms.CheckBox();
            this.grpAceMask = new System.Windows.Forms.GroupBox();
            this.chkIncludeOwner = new System.Windows.Forms.CheckBox();
            this.chkWriteDac = new System.Windows.Forms.CheckBox();
            this.btnDeSelectAll = new System.Windows.Forms.Button();
            this.chkFileReadData = new System.Windows.Forms.CheckBox();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.chkFileWriteData = new System.Windows.Forms.CheckBox();
            this.chkGenericRead = new System.Windows.Forms.CheckBox();
            this.chkFileAppendData = new System.Windows.Forms.CheckBox();
            this.chkGenericWrite = new System.Windows.Forms.CheckBox();
            this.chkFileReadEA = new System.Windows.Forms.CheckBox();
            this.chkGenericExecute = new System.Windows.Forms.CheckBox();
            this.chkFileWriteEA = new System.Windows.Forms.CheckBox();
            this.chkGenericAll = new System.Windows.Forms.CheckBox();
            this.chkFileExecute = new System.Windows.Forms.CheckBox();
            this.chkMaximumAllowed = new System.Windows.Forms.CheckBox();
            this.chkFileDeleteChild = new System.Windows.Forms.CheckBox();
            this.chkAccessSystemSecurity = new System.Windows.Forms.CheckBox();
            this.chkFileReadAttributes = new System.Windows.Forms.CheckBox();
            this.chkSynchronize = new System.Windows.Forms.CheckBox();
            this.chkFileWriteAttributes = new System.Windows.Forms.CheckBox();
            this.chkWriteOwner = new System.Windows.Forms.CheckBox();
            this.chkDelete = new System.Windows.Forms.CheckBox();
            this.chkReadControl = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.chkValidateADUser = new System.Windows.Forms.CheckBox();
            this.chkHideSystemAccount = new System.Windows.Forms.CheckBox();
            this.chkHideInstallerServiceAccount = new System.Windows.Forms.CheckBox();
            this.chkHideBuiltInAccounts = new System.Windows.Forms.CheckBox();
            this.grpAccounts = new System.Windows.Forms.GroupBox();
            this.grpDirFiles.SuspendLayout();
            this.grpColumns.SuspendLayout();
            this.grpAceMask.SuspendLayout();
            this.grpAccounts.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpDirFiles
            // 
            this.grpDirFiles.Controls.Add(this.chkHideRoot);
            this.grpDirFiles.Controls.Add(this.chkDetailSubDirectoriesAndFiles);
            this.grpDirFiles.Controls.Add(this.chkIncludeFiles);
            this.grpDirFiles.Controls.Add(this.chkIncludeSubDirs);
            this.grpDirFiles.Location = new System.Drawing.Point(8, 8);
            this.grpDirFiles.Name = "grpDirFiles";
            this.grpDirFiles.Size = new System.Drawing.Size(200, 88);
            this.grpDirFiles.TabIndex = 0;
            this.grpDirFiles.TabStop = false;
            this.grpDirFiles.Text = "Sub-Directories and Files";
            // 
            // chkHideRoot
            // 
            this.chkHideRoot.AutoSize = true;
            this.chkHideRoot.Location = new System.Drawing.Point(16, 16);
            this.chkHideRoot.Name = "chkHideRoot";
            this.chkHideRoot.Size = new System.Drawing.Size(130, 17);
            this.chkHideRoot.TabIndex = 0;
            this.chkHideRoot.Text = "Hide the root directory";
            this.chkHideRoot.UseVisualStyleBackColor = true;
            this.chkHideRoot.CheckStateChanged += new System.EventHandler(this.chkHideRoot_CheckStateChanged);
            // 
            // chkDetailSubDirectoriesAndFiles
            // 
            this.chkDetailSubDirectoriesAndFiles.AutoSize = true;
            this.chkDetailSubDirectoriesAndFiles.Location = new System.Drawing.Point(16, 64);
            this.chkDetailSubDirectoriesAndFiles.Name = "chkDetailSubDirectoriesAndFiles";
            this.chkDetailSubDirectoriesAndFiles.Size = new System.Drawing.Size(166, 17);
            this.chkDetailSubDirectoriesAndFiles.TabIndex = 3;
            this.chkDetailSubDirectoriesAndFiles.Text = "Detail sub-directories and files";
            this.chkDetailSubDirectoriesAndFiles.UseVisualStyleBackColor = true;
            this.chkDetailSubDirectoriesAndFiles.CheckStateChanged += new System.EventHandler(this.chkDetailSubDirectoriesAndFiles_CheckStateChanged);
            // 
            // chkIncludeFiles
            // 
            this.chkIncludeFiles.AutoSize = true;
            this.chkIncludeFiles.Location = new System.Drawing.Point(16, 48);
            this.chkIncludeFiles.Name = "chkIncludeFiles";
            this.chkIncludeFiles.Size = new System.Drawing.Size(82, 17);
            this.chkIncludeFiles.TabIndex = 2;
            this.chkIncludeFiles.Text = "Include files";
            this.chkIncludeFiles.UseVisualStyleBackColor = true;
            this.chkIncludeFiles.CheckStateChanged += new System.EventHandler(this.chkIncludeFiles_CheckStateChanged);
            // 
            // chkIncludeSubDirs
            // 
            this.chkIncludeSubDirs.AutoSize = true;
            this.chkIncludeSubDirs.Location = new System.Drawing.Point(16, 32);
            this.chkIncludeSubDirs.Name = "chkIncludeSubDirs";
            this.chkIncludeSubDirs.Size = new System.Drawing.Size(132, 17);
            this.chkIncludeSubDirs.TabIndex = 1;
            this.chkIncludeSubDirs.Text = "Include sub-directories";
            this.chkIncludeSubDirs.UseVisualStyleBackColor = true;
            this.chkIncludeSubDirs.CheckStateChanged += new System.EventHandler(this.chkIncludeSubDirs_CheckStateChanged);
            // 
            // grpColumns
            // 
            this.grpColumns.Controls.Add(this.chkAceMask);
            this.grpColumns.Controls.Add(this.chkAceFlags);
            this.grpColumns.Controls.Add(this.chkAceType);
            this.grpColumns.Location = new System.Drawing.Point(216, 8);
            this.grpColumns.Name = "grpColumns";
            this.grpColumns.Size = new System.Drawing.Size(144, 88);
            this.grpColumns.TabIndex = 1;
            this.grpColumns.TabStop = false;
            this.grpColumns.Text = "Columns";
            // 
            // chkAceMask
            // 
            this.chkAceMask.AutoSize = true;
            this.chkAceMask.Location = new System.Drawing.Point(16, 16);
            this.chkAceMask.Name = "chkAceMask";
            this.chkAceMask.Size = new System.Drawing.Size(119, 17);
            this.chkAceMask.TabIndex = 0;
            this.chkAceMask.Text = "Access Permissions";
            this.chkAceMask.UseVisualStyleBackColor = true;
            this.chkAceMask.CheckStateChanged += new System.EventHandler(this.chkAceMask_CheckStateChanged);
            // 
            // chkAceFlags
            // 
            this.chkAceFlags.AutoSize = true;
            this.chkAceFlags.Location = new System.Drawing.Point(16, 48);
            this.chkAceFlags.Name = "chkAceFlags";
            this.chkAceFlags.Size = new System.Drawing.Size(89, 17);
            this.chkAceFlags.TabIndex = 2;
            this.chkAceFlags.Text = "Access Flags";
            this.chkAceFlags.UseVisualStyleBackColor = true;
            this.chkAceFlags.CheckStateChanged += new System.EventHandler(this.chkAceFlags_CheckStateChanged);
            // 
            // chkAceType
            // 
            this.chkAceType.AutoSize = true;
            this.chkAceType.Location = new System.Drawing.Point(16, 32);
            this.chkAceType.Name = "chkAceType";
            this.chkAceType.Size = new System.Drawing.Size(88, 17);
            this.chkAceType.TabIndex = 1;
            this.chkAceType.Text = "Access Type";
            this.chkAceType.UseVisualStyleBackColor = true;
            this.chkAceType.CheckStateChanged += new System.EventHandler(this.chkAceType_CheckStateChanged);
            // 
            // grpAceMask
            // 
            this.grpAceMask.Controls.Add(this.chkIncludeOwner);
            this.grpAceMask.Controls.Add(this.chkWriteDac);
            this.grpAceMask.Controls.Add(this.btnDeSelectAll);
            this.grpAceMask.Controls.Add(this.chkFileReadData);
            this.grpAceMask.Controls.Add(this.btnSelectAll);
            this.grpAceMask.Controls.Add(this.chkFileWriteData);
            this.grpAceMask.Controls.Add(this.chkGenericRead);
            this.grpAceMask.Controls.Add(this.chkFileAppendData);
            this.grpAceMask.Controls.Add(this.chkGenericWrite);
            this.grpAceMask.Controls.Add(this.chkFileReadEA);
            this.grpAceMask.Controls.Add(this.chkGenericExecute);
            this.grpAceMask.Controls.Add(this.chkFileWriteEA);
            this.grpAceMask.Controls.Add(this.chkGenericAll);
            this.grpAceMask.Controls.Add(this.chkFileExecute);
            this.grpAceMask.Controls.Add(this.chkMaximumAllowed);
            this.grpAceMask.Controls.Add(this.chkFileDeleteChild);
            this.grpAceMask.Controls.Add(this.chkAccessSystemSecurity);
            this.grpAceMask.Controls.Add(this.chkFileReadAttributes);
            this.grpAceMask.Controls.Add(this.chkSynchronize);
            this.grpAceMask.Controls.Add(this.chkFileWriteAttributes);
            this.grpAceMask.Controls.Add(this.chkWriteOwner);
            this.grpAceMask.Controls.Add(this.chkDelete);
            this.grpAceMask.Controls.Add(this.chkReadControl);
            this.grpAceMask.Location = new System.Drawing.Point(8, 96);
            this.grpAceMask.Name = "grpAceMask";
            this.grpAceMask.Size = new System.Drawing.Size(352, 184);
            this.grpAceMask.TabIndex = 2;
            this.grpAceMask.TabStop = false;
            this.grpAceMask.Text = "Access Permissions";
            // 
            // chkIncludeOwner
            // 
            this.chkIncludeOwner.AutoSize = true;
            this.chkIncludeOwner.Location = new System.Drawing.Point(256, 16);
            this.chkIncludeOwner.Name = "chkIncludeOwner";
            this.chkIncludeOwner.Size = new System.Drawing.Size(57, 17);
            this.chkIncludeOwner.TabIndex = 20;
            this.chkIncludeOwner.Text = "Owner";
            this.chkIncludeOwner.UseVisualStyleBackColor = true;
            this.chkIncludeOwner.CheckStateChanged += new System.EventHandler(this.chkIncludeOwner_CheckStateChanged);
            // 
            // chkWriteDac
            // 
            this.chkWriteDac.AutoSize = true;
            this.chkWriteDac.Location = new System.Drawing.Point(128, 32);
            this.chkWriteDac.Name = "chkWriteDac";
            this.chkWriteDac.Size = new System.Drawing.Size(76, 17);
            this.chkWriteDac.TabIndex = 11;
            this.chkWriteDac.Text = "Write DAC";
            this.chkWriteDac.UseVisualStyleBackColor = true;
            this.chkWriteDac.CheckStateChanged += new System.EventHandler(this.chkWriteDac_CheckStateChanged);
            // 
            // btnDeSelectAll
            // 
            this.btnDeSelectAll.Location = new System.Drawing.Point(256, 152);
            this.btnDeSelectAll.Name = "btnDeSelectAll";
            this.btnDeSelectAll.Size = new System.Drawing.Size(88, 23);
            this.btnDeSelectAll.TabIndex = 22;
            this.btnDeSelectAll.Text = "&De-Select All";
            this.btnDeSelectAll.UseVisualStyleBackColor = true;
            this.btnDeSelectAll.Click += new System.EventHandler(this.btnDeSelectAll_Click);
            // 
            // chkFileReadData
            // 
            this.chkFileReadData.AutoSize = true;
            this.chkFileReadData.Location = new System.Drawing.Point(16, 16);
            this.chkFileReadData.Name = "chkFileReadData";
            this.chkFileReadData.Size = new System.Drawing.Size(52, 17);
            this.chkFileReadData.TabIndex = 0;
            this.chkFileReadData.Text = "Read";
            this.chkFileReadData.UseVisualStyleBackColor = true;
            this.chkFileReadData.CheckStateChanged += new System.EventHandler(this.chkFileReadData_CheckStateChanged);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Location = new System.Drawing.Point(256, 128);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(88, 23);
            this.btnSelectAll.TabIndex = 21;
            this.btnSelectAll.Text = "&Select All";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // chkFileWriteData
            // 
            this.chkFileWriteData.AutoSize = true;
            this.chkFileWriteData.Location = new System.Drawing.Point(16, 32);
            this.chkFileWriteData.Name = "chkFileWriteData";
            this.chkFileWriteData.Size = new System.Drawing.Size(51, 17);
            this.chkFileWriteData.TabIndex = 1;
            this.chkFileWriteData.Text = "Write";
            this.chkFileWriteData.UseVisualStyleBackColor = true;
            this.chkFileWriteData.CheckStateChanged += new System.EventHandler(this.chkFileWriteData_CheckStateChanged);
            // 
            // chkGenericRead
            // 
            this.chkGenericRead.AutoSize = true;
            this.chkGenericRead.Location = new System.Drawing.Point(128, 160);
            this.chkGenericRead.Name = "chkGenericRead";
            this.chkGenericRead.Size = new System.Drawing.Size(92, 17);
            this.chkGenericRead.TabIndex = 19;
            this.chkGenericRead.Text = "Generic Read";
            this.chkGenericRead.UseVisualStyleBackColor = true;
            this.chkGenericRead.CheckStateChanged += new System.EventHandler(this.chkGenericRead_CheckStateChanged);
            // 
            // chkFileAppendData
            // 
            this.chkFileAppendData.AutoSize = true;
            this.chkFileAppendData.Location = new System.Drawing.Point(16, 80);
            this.chkFileAppendData.Name = "chkFileAppendData";
            this.chkFileAppendData.Size = new System.Drawing.Size(63, 17);
            this.chkFileAppendData.TabIndex = 4;
            this.chkFileAppendData.Text = "Append";
            this.chkFileAppendData.UseVisualStyleBackColor = true;
            this.chkFileAppendData.CheckStateChanged += new System.EventHandler(this.chkFileAppendData_CheckStateChanged);
            // 
            // chkGenericWrite
            // 
            this.chkGenericWrite.AutoSize = true;
            this.chkGenericWrite.Location = new System.Drawing.Point(128, 144);
            this.chkGenericWrite.Name = "chkGenericWrite";
            this.chkGenericWrite.Size = new System.Drawing.Size(91, 17);
            this.chkGenericWrite.TabIndex = 18;
            this.chkGenericWrite.Text = "Generic Write";
            this.chkGenericWrite.UseVisualStyleBackColor = true;
            this.chkGenericWrite.CheckStateChanged += new System.EventHandler(this.chkGenericWrite_CheckStateChanged);
            // 
            // chkFileReadEA
            // 
            this.chkFileReadEA.AutoSize = true;
            this.chkFileReadEA.Location = new System.Drawing.Point(16, 96);
            this.chkFileReadEA.Name = "chkFileReadEA";
            this.chkFileReadEA.Size = new System.Drawing.Size(69, 17);
            this.chkFileReadEA.TabIndex = 5;
            this.chkFileReadEA.Text = "Read EA";
            this.chkFileReadEA.UseVisualStyleBackColor = true;
            this.chkFileReadEA.CheckStateChanged += new System.EventHandler(this.chkFileReadEA_CheckStateChanged);
            // 
            // chkGenericExecute
            // 
            this.chkGenericExecute.AutoSize = true;
            this.chkGenericExecute.Location = new System.Drawing.Point(128, 128);
            this.chkGenericExecute.Name = "chkGenericExecute";
            this.chkGenericExecute.Size = new System.Drawing.Size(105, 17);
            this.chkGenericExecute.TabIndex = 17;
            this.chkGenericExecute.Text = "Generic Execute";
            this.chkGenericExecute.UseVisualStyleBackColor = true;
            this.chkGenericExecute.CheckStateChanged += new System.EventHandler(this.chkGenericExecute_CheckStateChanged);
            // 
            // chkFileWriteEA
            // 
            this.chkFileWriteEA.AutoSize = true;
            this.chkFileWriteEA.Location = new System.Drawing.Point(16, 112);
            this.chkFileWriteEA.Name = "chkFileWriteEA";
            this.chkFileWriteEA.Size = new System.Drawing.Size(68, 17);
            this.chkFileWriteEA.TabIndex = 6;
            this.chkFileWriteEA.Text = "Write EA";
            this.chkFileWriteEA.UseVisualStyleBackColor = true;
            this.chkFileWriteEA.CheckStateChanged += new System.EventHandler(this.chkFileWriteEA_CheckStateChanged);
            // 
            // chkGenericAll
            // 
            this.chkGenericAll.AutoSize = true;
            this.chkGenericAll.Location = new System.Drawing.Point(128, 112);
            this.chkGenericAll.Name = "chkGenericAll";
            this.chkGenericAll.Size = new System.Drawing.Size(77, 17);
            this.chkGenericAll.TabIndex = 16;
            this.chkGenericAll.Text = "Generic All";
            this.chkGenericAll.UseVisualStyleBackColor = true;
            this.chkGenericAll.CheckStateChanged += new System.EventHandler(this.chkGenericAll_CheckStateChanged);
            // 
            // chkFileExecute
            // 
            this.chkFileExecute.AutoSize = true;
            this.chkFileExecute.Location = new System.Drawing.Point(16, 48);
            this.chkFileExecute.Name = "chkFileExecute";
            this.chkFileExecute.Size = new System.Drawing.Size(65, 17);
            this.chkFileExecute.TabIndex = 2;
            this.chkFileExecute.Text = "Execute";
            this.chkFileExecute.UseVisualStyleBackColor = true;
            this.chkFileExecute.CheckStateChanged += new System.EventHandler(this.chkFileExecute_CheckStateChanged);
            // 
            // chkMaximumAllowed
            // 
            this.chkMaximumAllowed.AutoSize = true;
            this.chkMaximumAllowed.Location = new System.Drawing.Point(128, 96);
            this.chkMaximumAllowed.Name = "chkMaximumAllowed";
            this.chkMaximumAllowed.Size = new System.Drawing.Size(110, 17);
            this.chkMaximumAllowed.TabIndex = 15;
            this.chkMaximumAllowed.Text = "Maximum Allowed";
            this.chkMaximumAllowed.UseVisualStyleBackColor = true;
            this.chkMaximumAllowed.CheckStateChanged += new System.EventHandler(this.chkMaximumAllowed_CheckStateChanged);
            // 
            // chkFileDeleteChild
            // 
            this.chkFileDeleteChild.AutoSize = true;
            this.chkFileDeleteChild.Location = new System.Drawing.Point(16, 128);
            this.chkFileDeleteChild.Name = "chkFileDeleteChild";
            this.chkFileDeleteChild.Size = new System.Drawing.Size(83, 17);
            this.chkFileDeleteChild.TabIndex = 7;
            this.chkFileDeleteChild.Text = "Delete Child";
            this.chkFileDeleteChild.UseVisualStyleBackColor = true;
            this.chkFileDeleteChild.CheckStateChanged += new System.EventHandler(this.chkFileDeleteChild_CheckStateChanged);
            // 
            // chkAccessSystemSecurity
            // 
            this.chkAccessSystemSecurity.AutoSize = true;
            this.chkAccessSystemSecurity.Location = new System.Drawing.Point(128, 80);
            this.chkAccessSystemSecurity.Name = "chkAccessSystemSecurity";
            this.chkAccessSystemSecurity.Size = new System.Drawing.Size(101, 17);
            this.chkAccessSystemSecurity.TabIndex = 14;
            this.chkAccessSystemSecurity.Text = "System Security";
            this.chkAccessSystemSecurity.UseVisualStyleBackColor = true;
            this.chkAccessSystemSecurity.CheckStateChanged += new System.EventHandler(this.chkAccessSystemSecurity_CheckStateChanged);
            // 
            // chkFileReadAttributes
            // 
            this.chkFileReadAttributes.AutoSize = true;
            this.chkFileReadAttributes.Location = new System.Drawing.Point(16, 144);
            this.chkFileReadAttributes.Name = "chkFileReadAttributes";
            this.chkFileReadAttributes.Size = new System.Drawing.Size(99, 17);
            this.chkFileReadAttributes.TabIndex = 8;
            this.chkFileReadAttributes.Text = "Read Attributes";
            this.chkFileReadAttributes.UseVisualStyleBackColor = true;
            this.chkFileReadAttributes.CheckStateChanged += new System.EventHandler(this.chkFileReadAttributes_CheckStateChanged);
            // 
            // chkSynchronize
            // 
            this.chkSynchronize.AutoSize = true;
            this.chkSynchronize.Location = new System.Drawing.Point(128, 64);
            this.chkSynchronize.Name = "chkSynchronize";
            this.chkSynchronize.Size = new System.Drawing.Size(84, 17);
            this.chkSynchronize.TabIndex = 13;
            this.chkSynchronize.Text = "Synchronize";
            this.chkSynchronize.UseVisualStyleBackColor = true;
            this.chkSynchronize.CheckStateChanged += new System.EventHandler(this.chkSynchronize_CheckStateChanged);
            // 
            // chkFileWriteAttributes
            // 
            this.chkFileWriteAttributes.AutoSize = true;
            this.chkFileWriteAttributes.Location = new System.Drawing.Point(16, 160);
            this.chkFileWriteAttributes.Name = "chkFileWriteAttributes";
            this.chkFileWriteAttributes.Size = new System.Drawing.Size(98, 17);
            this.chkFileWriteAttributes.TabIndex = 9;
            this.chkFileWriteAttributes.Text = "Write Attributes";
            this.chkFileWriteAttributes.UseVisualStyleBackColor = true;
            this.chkFileWriteAttributes.CheckStateChanged += new System.EventHandler(this.chkFileWriteAttributes_CheckStateChanged);
            // 
            // chkWriteOwner
            // 
            this.chkWriteOwner.AutoSize = true;
            this.chkWriteOwner.Location = new System.Drawing.Point(128, 48);
            this.chkWriteOwner.Name = "chkWriteOwner";
            this.chkWriteOwner.Size = new System.Drawing.Size(85, 17);
            this.chkWriteOwner.TabIndex = 12;
            this.chkWriteOwner.Text = "Write Owner";
            this.chkWriteOwner.UseVisualStyleBackColor = true;
            this.chkWriteOwner.CheckStateChanged += new System.EventHandler(this.chkWriteOwner_CheckStateChanged);
            // 
            // chkDelete
            // 
            this.chkDelete.AutoSize = true;
            this.chkDelete.Location = new System.Drawing.Point(16, 64);
            this.chkDelete.Name = "chkDelete";
            this.chkDelete.Size = new System.Drawing.Size(57, 17);
            this.chkDelete.TabIndex = 3;
            this.chkDelete.Text = "Delete";
            this.chkDelete.UseVisualStyleBackColor = true;
            this.chkDelete.CheckStateChanged += new System.EventHandler(this.chkDelete_CheckStateChanged);
            // 
            // chkReadControl
            // 
            this.chkReadControl.AutoSize = true;
            this.chkReadControl.Location = new System.Drawing.Point(128, 16);
            this.chkReadControl.Name = "chkReadControl";
            this.chkReadControl.Size = new System.Drawing.Size(88, 17);
            this.chkReadControl.TabIndex = 10;
            this.chkReadControl.Text = "Read Control";
            this.chkReadControl.UseVisualStyleBackColor = true;
            this.chkReadControl.CheckStateChanged += new System.EventHandler(this.chkReadControl_CheckStateChanged);
            // 
            // chkValidateADUser
            // 
            this.chkValidateADUser.AutoSize = true;
            this.chkValidateADUser.Location = new System.Drawing.Point(16, 16);
            this.chkValidateADUser.Name = "chkValidateADUser";
            this.chkValidateADUser.Size = new System.Drawing.Size(279, 17);
            this.chkValidateADUser.TabIndex = 0;
            this.chkValidateADUser.Text = "Limit results to valid Active Directory users and groups";
            this.chkValidateADUser.UseVisualStyleBackColor = true;
            this.chkValidateADUser.CheckStateChanged += new System.EventHandler(this.chkValidateADUser_CheckStateChanged);
            // 
            // chkHideSystemAccount
            // 
            this.chkHideSystemAccount.AutoSize = true;
            this.chkHideSystemAccount.Location = new System.Drawing.Point(16, 32);
            this.chkHideSystemAccount.Name = "chkHideSystemAccount";
            this.chkHideSystemAccount.Size = new System.Drawing.Size(125, 17);
            this.chkHideSystemAccount.TabIndex = 1;
            this.chkHideSystemAccount.Text = "Hide system account";
            this.chkHideSystemAccount.UseVisualStyleBackColor = true;
            this.chkHideSystemAccount.CheckStateChanged += new System.EventHandler(this.chkHideSystemAccount_CheckStateChanged);
            // 
            // chkHideInstallerServiceAccount
            // 
            this.chkHideInstallerServiceAccount.AutoSize = true;
            this.chkHideInstallerServiceAccount.Location = new System.Drawing.Point(16, 48);
            this.chkHideInstallerServiceAccount.Name = "chkHideInstallerServiceAccount";
            this.chkHideInstallerServiceAccount.Size = new System.Drawing.Size(200, 17);
            this.chkHideInstallerServiceAccount.TabIndex = 2;
            this.chkHideInstallerServiceAccount.Text = "Hide trusted installer service account";
            this.chkHideInstallerServiceAccount.UseVisualStyleBackColor = true;
            this.chkHideInstallerServiceAccount.CheckStateChanged += new System.EventHandler(this.chkHideInstallerServiceAccount_CheckStateChanged);
            // 
            // chkHideBuiltInAccounts
            // 
            this.chkHideBuiltInAccounts.AutoSize = true;
            this.chkHideBuiltInAccounts.Location = new System.Drawing.Point(16, 64);
            this.chkHideBuiltInAccounts.Name = "chkHideBuiltInAccounts";
            this.chkHideBuiltInAccounts.Size = new System.Drawing.Size(177, 17);
            this.chkHideBuiltInAccounts.TabIndex = 3;
            this.chkHideBuiltInAccounts.Text = "Hide BUILTIN users and groups";
            this.chkHideBuiltInAccounts.UseVisualStyleBackColor = true;
            this.chkHideBuiltInAccounts.CheckStateChanged += new System.EventHandler(this.chkHideBuiltInAccounts_CheckStateChanged);
            // 
            // grpAccounts
            // 
            this.grpAccounts.Controls.Add(this.chkHideSystemAccount);
            this.grpAccounts.Controls.Add(this.chkHideBuiltInAccounts);
            this.grpAccounts.Controls.Add(this.chkValidateADUser);
            this.grpAccounts.Controls.Add(this.chkHideInstallerServiceAccount);
            this.grpAccounts.Location = new System.Drawing.Point(8, 280);
            this.grpAccounts.Name = "grpAccounts";
            this.grpAccounts.Size = new System.Drawing.Size(352, 88);
            this.grpAccounts.TabIndex = 3;
            this.grpAccounts.TabStop = false;
            this.grpAccounts.Text = "Users and Groups";
            // 
            // AccessPermissionsReportCfgCtrl
            // 
            this.Controls.Add(this.grpAccounts);
            this.Controls.Add(this.grpDirFiles);
            this.Controls.Add(this.grpColumns);
            this.Controls.Add(this.grpAceMask);
            this.Name = "AccessPermissionsReportCfgCtrl";
            this.Size = new System.Drawing.Size(388, 380);
            this.MinimumSize = new System.Drawing.Size(352, 352);
            this.grpDirFiles.ResumeLayout(false);
            this.grpDirFiles.PerformLayout();
            this.grpColumns.ResumeLayout(false);
            this.grpColumns.PerformLayout();
            this.grpAceMask.ResumeLayout(false);
            this.grpAceMask.PerformLayout();
            this.grpAccounts.ResumeLayout(false);
            this.grpAccounts.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        System.Windows.Forms.GroupBox grpDirFiles;
        System.Windows.Forms.CheckBox chkDetailSubDirectoriesAndFiles;
        System.Windows.Forms.CheckBox chkIncludeFiles;
        System.Windows.Forms.CheckBox chkIncludeSubDirs;
        System.Windows.Forms.GroupBox grpColumns;
        System.Windows.Forms.CheckBox chkAceMask;
        System.Windows.Forms.CheckBox chkAceFlags;
        System.Windows.Forms.CheckBox chkAceType;
        System.Windows.Forms.GroupBox grpAceMask;
        System.Windows.Forms.CheckBox chkWriteDac;
        System.Windows.Forms.Button btnDeSelectAll;
        System.Windows.Forms.CheckBox chkFileReadData;
        System.Windows.Forms.Button btnSelectAll;
        System.Windows.Forms.CheckBox chkFileWriteData;
        System.Windows.Forms.CheckBox chkGenericRead;
        System.Windows.Forms.CheckBox chkFileAppendData;
        System.Windows.Forms.CheckBox chkGenericWrite;
        System.Windows.Forms.CheckBox chkFileReadEA;
        System.Windows.Forms.CheckBox chkGenericExecute;
        System.Windows.Forms.CheckBox chkFileWriteEA;
        System.Windows.Forms.CheckBox chkGenericAll;
        System.Windows.Forms.CheckBox chkFileExecute;
        System.Windows.Forms.CheckBox chkMaximumAllowed;
        System.Windows.Forms.CheckBox chkFileDeleteChild;
        System.Windows.Forms.CheckBox chkAccessSystemSecurity;
        System.Windows.Forms.CheckBox chkFileReadAttributes;
        System.Windows.Forms.CheckBox chkSynchronize;
        System.Windows.Forms.CheckBox chkFileWriteAttributes;
        System.Windows.Forms.CheckBox chkWriteOwner;
        System.Windows.Forms.CheckBox chkDelete;
        System.Windows.Forms.CheckBox chkReadControl;
        System.Windows.Forms.ToolTip toolTip;
        System.Windows.Forms.CheckBox chkIncludeOwner;
        System.Windows.Forms.CheckBox chkValidateADUser;
        System.Windows.Forms.CheckBox chkHideRoot;
        System.Windows.Forms.CheckBox chkHideSystemAccount;
        System.Windows.Forms.CheckBox chkHideInstallerServiceAccount;
        System.Windows.Forms.CheckBox chkHideBuiltInAccounts;
        System.Windows.Forms.GroupBox grpAccounts;
    }
}
