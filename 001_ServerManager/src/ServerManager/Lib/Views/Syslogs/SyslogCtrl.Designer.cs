using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using BinaryComponents.SuperList;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Views.Syslogs
{
	partial class SyslogCtrl
	{
		private System.ComponentModel.IContainer components = null;

		private BinaryComponents.SuperList.ListControl lst;
		private BarManager ctrlBarManager;
		private ActiproSoftware.UIStudio.Bar.ToolBar toolBar;
		private DockManager dockManager;
		private CBTextBox txtMessage;
		private ToolWindow twMessage;
		private ToolWindowContainer toolWindowContainer1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ActiproSoftware.UIStudio.Bar.BarButtonCommand filterInformationBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Information", "Information", -1);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyslogCtrl));
			ActiproSoftware.UIStudio.Bar.BarButtonCommand filterWarningBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Warning", "Warning", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand filterErrorBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Error", "Error", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand filterSuccessAuditBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "SuccessAudit", "SuccessAudit", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand filterFailureAuditBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "FailureAudit", "FailureAudit", -1);
			ActiproSoftware.UIStudio.Bar.BarLabelCommand filterLabelCommand = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Filter", "Filter:", "Filter:", -1);
			ActiproSoftware.UIStudio.Bar.BarComboBoxCommand filterSelectedFilterBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarComboBoxCommand("Filter", "SelectedFilter", "Filter", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand filterConfigureFiltersBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ConfigureFilters", "", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand filterClearFilterBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ClearFilter", "", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand viewMessagePreviewBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "MessagePreview", "Preview Message", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand editCopyBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Copy", "Copy", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand editFindBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Find", "Find", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand editFindNextBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "FindNext", "Find Next", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand viewMessageBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Message", "Message", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand viewDataBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Data", "Data", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand editClearViewBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "ClearView", "ClearView", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand realTimeResumeBarCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("RealTime", "Resume", "Resume", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand realTimePauseBarCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("RealTime", "Pause", "Pause", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand flagFollowUpBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "FollowUp", "Follow Up", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand filePrintSelectedEntriesBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "PrintSelectedEntries", "Print Selected Entries", -1);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand filterFilterSelectedEntryBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "FilterSelectedEntry", "Filter Selected Entries...", -1);
			ActiproSoftware.UIStudio.Bar.PopupMenu syslogPopupPopupMenu = new ActiproSoftware.UIStudio.Bar.PopupMenu("Syslog Popup");
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(filterFilterSelectedEntryBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editCopyBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink3 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewMessagePreviewBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink4 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewMessageBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink5 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editFindBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink6 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editFindNextBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink7 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editCopyBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink8 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(realTimeResumeBarCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink9 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(realTimePauseBarCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink10 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editClearViewBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink11 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(filterInformationBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink12 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(filterWarningBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink13 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(filterErrorBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink14 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(filterConfigureFiltersBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarLabelLink barLabelLink = new ActiproSoftware.UIStudio.Bar.BarLabelLink(filterLabelCommand);
			ActiproSoftware.UIStudio.Bar.BarComboBoxLink barComboBoxLink = new ActiproSoftware.UIStudio.Bar.BarComboBoxLink(filterSelectedFilterBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink15 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(filterClearFilterBarButtonCommand);
			ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink16 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(flagFollowUpBarButtonCommand);
			this.lst = new BinaryComponents.SuperList.ListControl();
			this.ctrlBarManager = new ActiproSoftware.UIStudio.Bar.BarManager(this.components);
			this.toolBar = new ActiproSoftware.UIStudio.Bar.ToolBar();
			this.dockManager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
			this.txtMessage = new ServerManager.Lib.Forms.CBTextBox();
			this.twMessage = new ActiproSoftware.UIStudio.Dock.ToolWindow();
			this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
			((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
			this.twMessage.SuspendLayout();
			this.toolWindowContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lst
			// 
			this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lst.IndentColor = System.Drawing.Color.Transparent;
			this.lst.Location = new System.Drawing.Point(0, 89);
			this.lst.Name = "lst";
			this.lst.SeparatorColor = System.Drawing.Color.Silver;
			this.lst.Size = new System.Drawing.Size(800, 265);
			this.lst.TabIndex = 0;
			this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
			this.lst.RowDoubleClicked += new System.EventHandler(this.lst_RowDoubleClicked);
			this.lst.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lst_MouseUp);
			// 
			// filterInformationBarButtonCommand
			// 
			filterInformationBarButtonCommand.Checkable = true;
			filterInformationBarButtonCommand.Checked = true;
			filterInformationBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filterInformationBarButtonCommand.Image")));
			filterInformationBarButtonCommand.Text = "Information";
			// 
			// filterWarningBarButtonCommand
			// 
			filterWarningBarButtonCommand.Checkable = true;
			filterWarningBarButtonCommand.Checked = true;
			filterWarningBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filterWarningBarButtonCommand.Image")));
			filterWarningBarButtonCommand.Text = "Warning";
			// 
			// filterErrorBarButtonCommand
			// 
			filterErrorBarButtonCommand.Checkable = true;
			filterErrorBarButtonCommand.Checked = true;
			filterErrorBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filterErrorBarButtonCommand.Image")));
			filterErrorBarButtonCommand.Text = "Error";
			// 
			// filterSuccessAuditBarButtonCommand
			// 
			filterSuccessAuditBarButtonCommand.Checkable = true;
			filterSuccessAuditBarButtonCommand.Checked = true;
			filterSuccessAuditBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filterSuccessAuditBarButtonCommand.Image")));
			filterSuccessAuditBarButtonCommand.Text = "SuccessAudit";
			// 
			// filterFailureAuditBarButtonCommand
			// 
			filterFailureAuditBarButtonCommand.Checkable = true;
			filterFailureAuditBarButtonCommand.Checked = true;
			filterFailureAuditBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filterFailureAuditBarButtonCommand.Image")));
			filterFailureAuditBarButtonCommand.Text = "FailureAudit";
			// 
			// filterLabelCommand
			// 
			filterLabelCommand.Text = "Filter:";
			// 
			// filterSelectedFilterBarButtonCommand
			// 
			filterSelectedFilterBarButtonCommand.Style = ActiproSoftware.UIStudio.Bar.BarComboBoxCommandStyle.DropDownList;
			filterSelectedFilterBarButtonCommand.Text = "Filter";
			filterSelectedFilterBarButtonCommand.Width = 300;
			// 
			// filterConfigureFiltersBarButtonCommand
			// 
			filterConfigureFiltersBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filterConfigureFiltersBarButtonCommand.Image")));
			filterConfigureFiltersBarButtonCommand.Text = "";
			filterConfigureFiltersBarButtonCommand.ToolTipText = "Add, modify, and remove filters";
			// 
			// filterClearFilterBarButtonCommand
			// 
			filterClearFilterBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filterClearFilterBarButtonCommand.Image")));
			filterClearFilterBarButtonCommand.Text = "";
			filterClearFilterBarButtonCommand.ToolTipText = "";
			// 
			// viewMessagePreviewBarButtonCommand
			// 
			viewMessagePreviewBarButtonCommand.Checkable = true;
			viewMessagePreviewBarButtonCommand.Checked = true;
			viewMessagePreviewBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewMessagePreviewBarButtonCommand.Image")));
			viewMessagePreviewBarButtonCommand.Text = "Preview Message";
			viewMessagePreviewBarButtonCommand.ToolTipText = "Previews the message within the list";
			// 
			// editCopyBarButtonCommand
			// 
			editCopyBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editCopyBarButtonCommand.Image")));
			editCopyBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)});
			editCopyBarButtonCommand.Text = "Copy";
			editCopyBarButtonCommand.ToolTipText = "Copy the selected entries to the clipboard";
			// 
			// editFindBarButtonCommand
			// 
			editFindBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editFindBarButtonCommand.Image")));
			editFindBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)});
			editFindBarButtonCommand.Text = "Find";
			editFindBarButtonCommand.ToolTipText = "Search the view for specific entries";
			// 
			// editFindNextBarButtonCommand
			// 
			editFindNextBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editFindNextBarButtonCommand.Image")));
			editFindNextBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.F3)});
			editFindNextBarButtonCommand.Text = "Find Next";
			editFindNextBarButtonCommand.ToolTipText = "Find the next entry that matches the search criteria";
			// 
			// viewMessageBarButtonCommand
			// 
			viewMessageBarButtonCommand.Checkable = true;
			viewMessageBarButtonCommand.Checked = true;
			viewMessageBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewMessageBarButtonCommand.Image")));
			viewMessageBarButtonCommand.Text = "Message";
			viewMessageBarButtonCommand.ToolTipText = "Displays the full message in a docking window";
			// 
			// viewDataBarButtonCommand
			// 
			viewDataBarButtonCommand.Checkable = true;
			viewDataBarButtonCommand.Checked = true;
			viewDataBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewDataBarButtonCommand.Image")));
			viewDataBarButtonCommand.Text = "Data";
			viewDataBarButtonCommand.ToolTipText = "Displays Event Log entry data";
			// 
			// editClearViewBarButtonCommand
			// 
			editClearViewBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editClearViewBarButtonCommand.Image")));
			editClearViewBarButtonCommand.Text = "ClearView";
			editClearViewBarButtonCommand.ToolTipText = "Clears the view of all entries";
			// 
			// realTimeResumeBarCommand
			// 
			realTimeResumeBarCommand.Checkable = true;
			realTimeResumeBarCommand.Image = ((System.Drawing.Image)(resources.GetObject("realTimeResumeBarButtonCommand.Image")));
			realTimeResumeBarCommand.Text = "Resume";
			realTimeResumeBarCommand.ToolTipText = "Resume the real-time viewer";
			// 
			// realTimePauseBarCommand
			// 
			realTimePauseBarCommand.Checkable = true;
			realTimePauseBarCommand.Image = ((System.Drawing.Image)(resources.GetObject("realTimePauseBarButtonCommand.Image")));
			realTimePauseBarCommand.Text = "Pause";
			realTimePauseBarCommand.ToolTipText = "Pause the real-time viewer";
			// 
			// flagFollowUpBarButtonCommand
			// 
			flagFollowUpBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("flagFollowUpBarButtonCommand.Image")));
			flagFollowUpBarButtonCommand.Text = "Follow Up";
			flagFollowUpBarButtonCommand.ToolTipText = "Flag the selected entry for follow up";
			// 
			// filePrintSelectedEntriesBarButtonCommand
			// 
			filePrintSelectedEntriesBarButtonCommand.Text = "Print Selected Entries";
			// 
			// filterFilterSelectedEntryBarButtonCommand
			// 
			filterFilterSelectedEntryBarButtonCommand.Text = "Filter Selected Entries...";
			// 
			// ctrlBarManager
			// 
			this.ctrlBarManager.Commands.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommand[] {
            filterInformationBarButtonCommand,
            filterWarningBarButtonCommand,
            filterErrorBarButtonCommand,
            filterSuccessAuditBarButtonCommand,
            filterFailureAuditBarButtonCommand,
            filterLabelCommand,
            filterSelectedFilterBarButtonCommand,
            filterConfigureFiltersBarButtonCommand,
            filterClearFilterBarButtonCommand,
            viewMessagePreviewBarButtonCommand,
            editCopyBarButtonCommand,
            editFindBarButtonCommand,
            editFindNextBarButtonCommand,
            viewMessageBarButtonCommand,
            viewDataBarButtonCommand,
            editClearViewBarButtonCommand,
            realTimeResumeBarCommand,
            realTimePauseBarCommand,
            flagFollowUpBarButtonCommand,
            filePrintSelectedEntriesBarButtonCommand,
            filterFilterSelectedEntryBarButtonCommand});
			syslogPopupPopupMenu.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink,
            barButtonLink2});
			this.ctrlBarManager.PopupMenus.Add(syslogPopupPopupMenu);
			this.ctrlBarManager.CommandClick += new ActiproSoftware.UIStudio.Bar.BarCommandLinkEventHandler(this.ctrlBarManager_CommandClick);
			// 
			// toolBar
			// 
			this.toolBar.BarManager = this.ctrlBarManager;
			barButtonLink5.BeginAGroup = true;
			barButtonLink8.BeginAGroup = true;
			barButtonLink11.BeginAGroup = true;
			barButtonLink14.BeginAGroup = true;
			barButtonLink16.BeginAGroup = true;
			this.toolBar.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink3,
            barButtonLink4,
            barButtonLink5,
            barButtonLink6,
            barButtonLink7,
            barButtonLink8,
            barButtonLink9,
            barButtonLink10,
            barButtonLink11,
            barButtonLink12,
            barButtonLink13,
            barButtonLink14,
            barLabelLink,
            barComboBoxLink,
            barButtonLink15,
            barButtonLink16});
			this.toolBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolBar.Location = new System.Drawing.Point(0, 64);
			this.toolBar.Name = "toolBar";
			this.toolBar.Size = new System.Drawing.Size(800, 25);
			this.toolBar.TabIndex = 3;
			this.toolBar.Text = "Toolbar";
			// 
			// dockManager
			// 
			this.dockManager.HostContainerControl = this;
			// 
			// txtMessage
			// 
			this.txtMessage.BackColor = System.Drawing.SystemColors.Window;
			this.txtMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtMessage.Location = new System.Drawing.Point(0, 0);
			this.txtMessage.Multiline = true;
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.ReadOnly = true;
			this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtMessage.Size = new System.Drawing.Size(800, 224);
			this.txtMessage.TabIndex = 2;
			// 
			// twMessage
			// 
			this.twMessage.Controls.Add(this.txtMessage);
			this.twMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.twMessage.DockedSize = new System.Drawing.Size(200, 242);
			this.twMessage.DockManager = this.dockManager;
			this.twMessage.Image = ((System.Drawing.Image)(Resources.message));
			this.twMessage.Key = "Message";
			this.twMessage.Location = new System.Drawing.Point(0, 22);
			this.twMessage.Name = "twMessage";
			this.twMessage.Size = new System.Drawing.Size(800, 224);
			this.twMessage.TabIndex = 1;
			this.twMessage.Text = "Message";
			this.twMessage.Closed += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.twMessage_Closed);
			// 
			// toolWindowContainer1
			// 
			this.toolWindowContainer1.Controls.Add(this.twMessage);
			this.toolWindowContainer1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.toolWindowContainer1.DockManager = this.dockManager;
			this.toolWindowContainer1.Location = new System.Drawing.Point(0, 354);
			this.toolWindowContainer1.Name = "toolWindowContainer1";
			this.toolWindowContainer1.Size = new System.Drawing.Size(800, 246);
			this.toolWindowContainer1.TabIndex = 3;
			// 
			// SyslogCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.lst);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.toolWindowContainer1);
			this.Image = ((System.Drawing.Image)(Resources.log_realtime));
			this.Name = "SyslogCtrl";
			this.Size = new System.Drawing.Size(800, 600);
			this.Title = "Syslog Server";
			this.TitleCtrlAlignTexts = true;
			this.Controls.SetChildIndex(this.toolWindowContainer1, 0);
			this.Controls.SetChildIndex(this.toolBar, 0);
			this.Controls.SetChildIndex(this.lst, 0);
			((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
			this.twMessage.ResumeLayout(false);
			this.twMessage.PerformLayout();
			this.toolWindowContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
