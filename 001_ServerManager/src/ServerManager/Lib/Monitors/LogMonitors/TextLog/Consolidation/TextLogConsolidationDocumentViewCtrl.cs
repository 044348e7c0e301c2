/*
 * Shows a monitor document with a General tab and a Consolidated Log tab. Initialize,
 * SynchronizePointerObject and OnMonitorStateUpdated each call the base class first and then
 * forward to the general detail control. The Consolidated Log tab is filled the first time it is
 * selected: the file names from the template state's consolidation result go into the combo box.
 * Picking a name makes the consolidated log control visible and initializes it for that file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation
{
	/// <summary>
	/// Text log consolidation monitor document view control.
	/// </summary>
	public class TextLogConsolidationDocumentViewCtrl : BaseMonitorDocumentViewCtrl
	{
		#region Member Variables

		/// <summary>
		/// Set only once the combo box holds at least one file name. If the result has no items,
		/// this stays false and the load is tried again each time the tab is selected.
		/// </summary>
		private bool consolidatedLogLoaded;
        #endregion

        #region Controls

        private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.TabControl tabCtrl;
		private System.Windows.Forms.TabPage tpGeneral;
		private MonitorDetailCtrl generalCtrl;
		private System.Windows.Forms.TabPage tpLogRepSummary;
		private TextLogConsolidatedLogCtrl consolidatedLogCtrl;
		private System.Windows.Forms.Label lblLog;
		private System.Windows.Forms.ComboBox cbxConsolidatedLog;
        #endregion

        #region Constructors

        public TextLogConsolidationDocumentViewCtrl()
		{
			InitializeComponent();
		}

		#endregion

        #region Methods

        public override void Initialize(HostTemplateContainer container)
		{
			base.Initialize(container);
			generalCtrl.Initialize(container, state);
		}

		public override void SynchronizePointerObject()
		{
			base.SynchronizePointerObject();
			generalCtrl.SynchronizePointerObject(container);
		}

		public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
		{
			base.OnMonitorStateUpdated(data);
			generalCtrl.OnMonitorStateUpdated(data);
		}

        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
			// Returns false for every command, so no toolbar command is handled by this view.
			return false;
        }

		private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (tabCtrl.SelectedTab == tpLogRepSummary && !consolidatedLogLoaded)
				{
					SetWaitCursor();
					// The template state's result is cast to a consolidation result. A result of
					// any other type throws here, and the catch below shows it in a message box.
					TextLogConsolidationResult result = (TextLogConsolidationResult) TemplateFactory.GetState(container.HostCfg, container.TemplateCfg).Result;
					foreach (TextLogConsolidationResultItem item in result.Items)
					{
						cbxConsolidatedLog.Items.Add(item.FileName);
					}
					if (cbxConsolidatedLog.Items.Count > 0) consolidatedLogLoaded = true;
					// With exactly one file, setting the index fires
					// cbxConsolidatedLog_SelectedIndexChanged, which loads that log straight away.
					// With several files, the user has to choose one.
					if (cbxConsolidatedLog.Items.Count == 1) cbxConsolidatedLog.SelectedIndex = 0;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			// Runs after success, after the error box, and also when a tab other than the summary
			// tab was selected.
			SetDefaultCursor();
		}

		private void cbxConsolidatedLog_SelectedIndexChanged(object sender, EventArgs e)
		{
			PopulateControls();
		}

		private void PopulateControls()
		{
			try
			{
				// The combo box is a DropDownList, so Text is either the selected file name or
				// empty when nothing is selected.
				string fileName = cbxConsolidatedLog.Text;
				if (!String.IsNullOrEmpty(fileName))
				{
					consolidatedLogCtrl.Visible = true;
					consolidatedLogCtrl.Initialize(container, fileName);
				}
				else
				{
					consolidatedLogCtrl.Visible = false;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			// Also resets the wait cursor that tabCtrl_SelectedIndexChanged set when its
			// auto-selection led to this method.
			SetDefaultCursor();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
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
			this.tabCtrl = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.generalCtrl = new ServerManager.Lib.Monitors.MonitorDetailCtrl();
			this.tpLogRepSummary = new System.Windows.Forms.TabPage();
			this.consolidatedLogCtrl = new ServerManager.Lib.LogRepository.TextLogConsolidatedLogCtrl();
			this.lblLog = new System.Windows.Forms.Label();
			this.cbxConsolidatedLog = new System.Windows.Forms.ComboBox();
			this.tabCtrl.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpLogRepSummary.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabCtrl
			// 
			this.tabCtrl.Controls.Add(this.tpGeneral);
			this.tabCtrl.Controls.Add(this.tpLogRepSummary);
			this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabCtrl.Location = new System.Drawing.Point(0, 64);
			this.tabCtrl.Name = "tabCtrl";
			this.tabCtrl.SelectedIndex = 0;
			this.tabCtrl.Size = new System.Drawing.Size(643, 442);
			this.tabCtrl.TabIndex = 1;
			this.tabCtrl.SelectedIndexChanged += new System.EventHandler(this.tabCtrl_SelectedIndexChanged);
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.Add(this.generalCtrl);
			this.tpGeneral.Location = new System.Drawing.Point(4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.tpGeneral.Size = new System.Drawing.Size(635, 416);
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "General";
			this.tpGeneral.UseVisualStyleBackColor = true;
			// 
			// generalCtrl
			// 
			this.generalCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalCtrl.Location = new System.Drawing.Point(3, 3);
			this.generalCtrl.Name = "generalCtrl";
			this.generalCtrl.Size = new System.Drawing.Size(629, 410);
			this.generalCtrl.TabIndex = 1;
			// 
			// tpLogRepSummary
			// 
			this.tpLogRepSummary.Controls.Add(this.lblLog);
			this.tpLogRepSummary.Controls.Add(this.cbxConsolidatedLog);
			this.tpLogRepSummary.Controls.Add(this.consolidatedLogCtrl);
			this.tpLogRepSummary.Location = new System.Drawing.Point(4, 22);
			this.tpLogRepSummary.Name = "tpLogRepSummary";
			this.tpLogRepSummary.Padding = new System.Windows.Forms.Padding(3);
			this.tpLogRepSummary.Size = new System.Drawing.Size(635, 416);
			this.tpLogRepSummary.TabIndex = 2;
			this.tpLogRepSummary.Text = "Consolidated Log";
			this.tpLogRepSummary.UseVisualStyleBackColor = true;
			// 
			// consolidatedLogCtrl
			// 
			this.consolidatedLogCtrl.Location = new System.Drawing.Point(3, 56);
			this.consolidatedLogCtrl.Name = "consolidatedLogCtrl";
			this.consolidatedLogCtrl.Size = new System.Drawing.Size(629, 360);
			this.consolidatedLogCtrl.TabIndex = 0;
			this.consolidatedLogCtrl.Visible = false;
			// 
			// lblLog
			// 
			this.lblLog.AutoSize = true;
			this.lblLog.Location = new System.Drawing.Point(16, 27);
			this.lblLog.Name = "lblLog";
			this.lblLog.Size = new System.Drawing.Size(28, 13);
			this.lblLog.TabIndex = 1;
			this.lblLog.Text = "&Log:";
			// 
			// cbxConsolidatedLog
			// 
			this.cbxConsolidatedLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cbxConsolidatedLog.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxConsolidatedLog.FormattingEnabled = true;
			this.cbxConsolidatedLog.Location = new System.Drawing.Point(56, 24);
			this.cbxConsolidatedLog.Name = "cbxConsolidatedLog";
			this.cbxConsolidatedLog.Size = new System.Drawing.Size(560, 21);
			this.cbxConsolidatedLog.TabIndex = 2;
			this.cbxConsolidatedLog.SelectedIndexChanged += new System.EventHandler(this.cbxConsolidatedLog_SelectedIndexChanged);
			// 
			// TextLogConsolidationDocumentViewCtrl
			// 
			this.Controls.Add(this.tabCtrl);
			this.Name = "TextLogConsolidationDocumentViewCtrl";
			this.Size = new System.Drawing.Size(643, 506);
			this.Controls.SetChildIndex(this.tabCtrl, 0);
			this.tabCtrl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpLogRepSummary.ResumeLayout(false);
			this.tpLogRepSummary.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
