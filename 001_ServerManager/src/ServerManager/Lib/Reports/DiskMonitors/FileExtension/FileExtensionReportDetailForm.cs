/*
 * Lists every file with one extension found under a directory tree node and its descendants,
 * grouped by directory path, and lets the user save, print or email that list. The constructor
 * restores the list control's saved layout, walks the tree once with Recurse to fill items, then
 * hands them to the control in one batch. Save and Print write the control's current items through
 * Export, while Email builds the same action data and passes it to EmailForm instead. The column
 * layout is written back to the same per-user XML file when the form closes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.DiskMonitors.FileExtension
{
    public class FileExtensionReportDetailForm: CBForm, IStatus
    {
        /// <summary>
        /// Picks the cell painter by column name: only the column named "img" gets
        /// ImageCellSection, so that name must stay in step with colImg below or the icon cell
        /// falls back to plain text.
        /// </summary>
        private class MySectionFactory
            : BinaryComponents.SuperList.Sections.SectionFactory
        {
            public override BinaryComponents.SuperList.Sections.CellSection CreateCellSection(BinaryComponents.SuperList.Sections.ISectionHost host, BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item)
            {
                if (hcs.Column.Name == "img")
                {
                    return new ImageCellSection(host, hcs, item);
                }
                else
                {
                    return new BinaryComponents.SuperList.Sections.CellSection(host, hcs, item);
                }
            }
        }

        private class ImageCellSection
            : BinaryComponents.SuperList.Sections.CellSection
        {
            public ImageCellSection(BinaryComponents.SuperList.Sections.ISectionHost host, BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
            }

            /// <summary>
            /// Replaces the base painting entirely, so only the icon is drawn, 2 pixels in from the
            /// cell's left edge and at its top; the column's text value is not painted by this
            /// override.
            /// </summary>
            public override void Paint(BinaryComponents.SuperList.Sections.Section.GraphicsSettings gs, System.Drawing.Rectangle clipRect)
            {
                // Items of another type, or with a null icon, leave the cell blank.
                FileExtensionDetailListItem r = this.Item as FileExtensionDetailListItem;
                if (r != null)
                {
                    System.Drawing.Icon icon = r.Icon;
                    if (icon != null)
                    {
                        gs.Graphics.DrawIcon(icon, this.HostBasedRectangle.X + 2, this.HostBasedRectangle.Y);
                    }
                }
            }
        }

		private FileExtensionReportCfg typeCfg;
		private Dats dats;
        /// <summary>
        /// Filled only by Recurse during construction; the exports and email read the list
        /// control's Items, not this field.
        /// </summary>
        private List<FileExtensionDetailListItem> items = new List<FileExtensionDetailListItem>();
        private FileExtensionDirectoryTreeNode tn;
		private string extension;
		private const string REPORT_NAME = "File Extension Drill Down Report";
		private BinaryComponents.SuperList.ListControl lst;
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnPrint;
		private ServerManager.Lib.Forms.LineControl lineControl1;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnEmail;
		
        public FileExtensionReportDetailForm(
            FileExtensionReportCfg typeCfg,
            FileExtensionDirectoryTreeNode tn,
            string extension)
		{
			this.typeCfg = typeCfg;
			this.dats = typeCfg.ReportCfg.Dats;
            this.tn = tn;
			this.extension = extension;
			InitializeComponent();

            // For example, a node with FullPath "C:\Data" and extension ".log" appends " -
            // C:\Data\*.log" to the designer title.
            this.Text += string.Format(" - {0}\\*{1}", tn.FullPath, extension);

			// Set before the columns and items are added, so every cell the control creates goes
			// through this factory.
			this.lst.SectionFactory = new MySectionFactory();

            // Setup columns
			Column colImg = new Column("img", "Extension", 20, delegate(object item) { return ((FileExtensionDetailListItem)item).fi.extension; });
            colImg.IsFixedWidth = true;
            colImg.ShowHeaderSortArrow = false;
            colImg.ShowHeaderText = false;
            colImg.HeaderIcon = Resources.file_extension;

            // Top alignment and wrapping let long directory paths show in full on group headers.
            Column colPath = new Column("path", "Path", 100, delegate(object item) { return ((FileExtensionDetailListItem)item).di.FullPath; });
            colPath.VerticalAlignment = VerticalAlignment.Top;
            colPath.WrapText = true;

            Column colFilename = new Column("filename", "Filename", 100, delegate(object item) { return ((FileExtensionDetailListItem)item).fi.fileName; });
			
            // Sorting uses the raw length, while SizeString supplies the displayed text;
            // descending puts the largest files first.
            Column colSize = new Column("size", "Size", 100, delegate(object item) { return ((FileExtensionDetailListItem)item).fi.length; });
            colSize.ColumnItemFormattedAccessor = delegate(object item) { return ((FileExtensionDetailListItem)item).fi.SizeString; };
			colSize.Alignment = BinaryComponents.SuperList.Alignment.Right;
            colSize.SortOrder = SortOrder.Descending;

			// The path column is a grouping column, so files appear under one heading per
			// directory rather than as a separate column.
			lst.Columns.GroupedItems.Add(colPath);
			lst.Columns.Add(colImg);
            lst.Columns.Add(colFilename);
            lst.Columns.Add(colSize);

            // Load control state
            lst.DeSerializeState(ListCtrlSettingsFileName);

            // Runs after the saved state is loaded; every matching file from tn and all its
            // descendants is collected before the single AddItems call.
            this.Recurse(tn);

            lst.AddItems(items.ToArray(), false);
            lst.SizeColumnsToFit();
		}

        /// <summary>
        /// Per-user path shared by DeSerializeState in the constructor and SerializeState on
        /// closing.
        /// </summary>
        private string ListCtrlSettingsFileName
        {
            get { return FileSystemHelper.UserApplicationDataPath + "\\FileExtensionReportDetailListViewCtrl.xml"; }
        }

		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			try
			{
                // The dialog opens with the last chosen output settings, and the new choices are
                // saved as the user's preference before exporting.
                FileTypeForm frm = new FileTypeForm(UserPreferencesDat.OutputFileType, UserPreferencesDat.OutputSaveOption, UserPreferencesDat.OutputUnicode);
				// Print hides the save options, but the dialog's SaveOption value is still stored
				// and passed on to Export.
				frm.ShowSaveOptions = false;
				if (DialogResult.OK == frm.ShowDialog(this))
				{
					this.SetWaitCursor();

                    UserPreferencesDat.OutputFileType = frm.FileType;
                    UserPreferencesDat.OutputSaveOption = frm.SaveOption;
                    UserPreferencesDat.OutputUnicode = frm.Unicode;
                    UserPreferencesDat.Instance.Save();

					// Writes to a temporary file whose extension matches the chosen type, then
					// opens it with the shell's default handler for that type.
					string fn = CBFile.GetTempFileName(FileTypeHelper.ToString(frm.FileType));
					this.Export(frm.FileType, frm.SaveOption, frm.Unicode, fn);
					System.Diagnostics.Process.Start(fn);
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			// Reached after success, after a caught failure, and when the dialog is cancelled.
			this.SetDefaultCursor();
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			try
			{
                FileTypeForm frm = new FileTypeForm(UserPreferencesDat.OutputFileType, UserPreferencesDat.OutputSaveOption, UserPreferencesDat.OutputUnicode);
				if (DialogResult.OK == frm.ShowDialog(this))
				{
                    UserPreferencesDat.OutputFileType = frm.FileType;
                    UserPreferencesDat.OutputSaveOption = frm.SaveOption;
                    UserPreferencesDat.OutputUnicode = frm.Unicode;
                    UserPreferencesDat.Instance.Save();

					// A null name returns before the wait cursor is set, so no cursor reset is
					// needed on that path.
					string fn = CBFile.GetFileName(frm.FileType);
					if (fn == null)
						return;

					this.SetWaitCursor();
					this.Export(frm.FileType, frm.SaveOption, frm.Unicode, fn);
					if (DialogResult.Yes == CBMessageBox.AskYesQuestion("Would you like to view the output now?"))
					{
						System.Diagnostics.Process.Start(fn);
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			this.SetDefaultCursor();
		}

        private void btnEmail_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Built from the list control's current items, so the email carries what the
                // control holds at click time.
                FileExtensionReportActionData ad = new FileExtensionReportActionData(this.typeCfg);
                List<FileExtensionDetailListItem> lstItems = new List<FileExtensionDetailListItem>();
                foreach (FileExtensionDetailListItem item in lst.Items.ToArray())
                {
                    lstItems.Add(item);
                }

                ad.Extension = this.extension;
                ad.DetailListItems = lstItems;

                new EmailForm(this.dats, ad, this.dats.CommonHtmlTemplatesDat.FileExtensionDetailReport.FullPath).ShowDialog(this);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

		/// <summary>
		/// Persisting here lets the next instance of this form restore column widths and sort order
		/// through DeSerializeState.
		/// </summary>
		private void Form_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
            lst.SerializeState(ListCtrlSettingsFileName);
		}

		private void Form_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(HelpTopics.FILE_EXTENSION_REPORTS);
		}

        /// <summary>
        /// A node whose Extensions is null returns before its children are visited, so its whole
        /// subtree is skipped.
        /// </summary>
        private void Recurse(FileExtensionDirectoryTreeNode tn)
        {
            if (tn.MyDirInfo.Extensions == null)
                return;

            // See if the dir contains files with this extension
            if (tn.MyDirInfo.Extensions.ContainsKey(this.extension))
            {
                if (tn.MyDirInfo.FileInfos != null)
                {
                    foreach (FileExtensionFileInfo fi in tn.MyDirInfo.FileInfos)
                    {
                        // Plain string equality, so the match is case-sensitive and must agree
                        // exactly with how the extension keys are stored.
                        if (fi.extension == this.extension)
                        {
                            this.items.Add(new FileExtensionDetailListItem(tn.MyDirInfo, fi));
                        }
                    }
                }
            }
            foreach (FileExtensionDirectoryTreeNode t in tn.Nodes)
            {
                this.Recurse(t);
            }
        }

		/// <summary>
		/// Copies the control's current items into fresh action data each call, then chooses the
		/// writer by file type.
		/// </summary>
		private void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
		{
			FileExtensionReportActionData ad = new FileExtensionReportActionData(this.typeCfg);
			List<FileExtensionDetailListItem> lstItems = new List<FileExtensionDetailListItem>();
            ad.Extension = this.extension;
            foreach (FileExtensionDetailListItem item in lst.Items.ToArray())
            {
                lstItems.Add(item);
            }

			ad.DetailListItems = lstItems;

			switch (fileType)
			{
				// Text and CSV run in opposite directions: the Txt writer is handed the action
				// data, while for CSV the action data writes itself through the Csv writer.
				case FileTypes.TXT:
					Txt txt = new Txt(fileName, this);
					txt.Export(unicode, saveOption, ad, null);
					break;
				case FileTypes.CSV:
					Csv csv = new Csv(fileName, this);
					ad.Export(unicode, saveOption, csv);
					break;
				// HTML and PDF render the same file extension detail template that the email uses.
				case FileTypes.HTML:
					Html html = new Html(this.dats, fileName, this);
					html.Export(unicode, saveOption, ad, this.dats.CommonHtmlTemplatesDat.FileExtensionDetailReport.FullPath);
					break;
                case FileTypes.PDF:
                    Pdf pdf = new Pdf(this.dats, fileName, this);
                    pdf.Export(unicode, saveOption, ad, this.dats.CommonHtmlTemplatesDat.FileExtensionDetailReport.FullPath);
                    break;
				default:
					// Callers catch this and show it in a message box.
					throw new Exception(Resources.STR_FILE_TYPE_NOT_SUPPORTED);
			}
		}

		#region IStatus Members

		/// <summary>
		/// Passed as the status sink to every exporter; the fixed prefix marks these messages in
		/// the log.
		/// </summary>
		public void Status(Priority pri, string msg)
		{
			Logger.Log(pri, string.Format("[File Extension Detail Report Form] {0}", msg));
		}

		#endregion

        #region Dispose/InitializeComponent
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit Dispose call, not from a
            // finalizer.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileExtensionReportDetailForm));
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.btnPrint = new System.Windows.Forms.Button();
            this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnEmail = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lst
            // 
            this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lst.IndentColor = System.Drawing.Color.Transparent;
            this.lst.Location = new System.Drawing.Point(8, 8);
            this.lst.Name = "lst";
            this.lst.Size = new System.Drawing.Size(616, 400);
            this.lst.TabIndex = 0;
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPrint.Image = ServerManager.Lib.Properties.Resources.print;
            this.btnPrint.Location = new System.Drawing.Point(104, 424);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(88, 24);
            this.btnPrint.TabIndex = 2;
            this.btnPrint.Text = "&Print";
            this.btnPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // lineControl1
            // 
            this.lineControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lineControl1.Location = new System.Drawing.Point(8, 416);
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.Size = new System.Drawing.Size(615, 2);
            this.lineControl1.TabIndex = 18;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(536, 424);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(88, 24);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSave.Image = ServerManager.Lib.Properties.Resources.save;
            this.btnSave.Location = new System.Drawing.Point(8, 424);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(88, 24);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "&Save";
            this.btnSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnEmail
            // 
            this.btnEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnEmail.Image = ServerManager.Lib.Properties.Resources.email;
            this.btnEmail.Location = new System.Drawing.Point(200, 424);
            this.btnEmail.Name = "btnEmail";
            this.btnEmail.Size = new System.Drawing.Size(88, 24);
            this.btnEmail.TabIndex = 3;
            this.btnEmail.Text = "&Email";
            this.btnEmail.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnEmail.UseVisualStyleBackColor = true;
            this.btnEmail.Click += new System.EventHandler(this.btnEmail_Click);
            // 
            // FileExtensionReportDetailForm
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(632, 453);
            this.Controls.Add(this.btnEmail);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.lineControl1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lst);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "FileExtensionReportDetailForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "File Extension Detail";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
