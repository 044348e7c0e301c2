/*
 * A tabbed WinForms editor that edits one or more NTP templates at once. Assigning Values or Value
 * narrows the base cfgs to their NtpTemplateCfg parts in typeCfgs and refills every control while
 * initialized is false. Because of that, change events fired during filling are not written back.
 * User edits to the server box or the sibling checkbox are applied to every config in typeCfgs,
 * and then OnValueChanged is raised. Child editors report changes through the same handler. The
 * host selector's test button runs an NtpMonitor once against a chosen host. Validation switches
 * to the General tab on the first failure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.Ntp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.Ntp
{
	public class TemplateCfgCtrl: BaseTemplateCfgCtrl
	{
		#region Fields & Properties

		#region Private

		/// <summary>
		/// False while PopulateControls runs; the edit handlers return early until it is set back
		/// to true.
		/// </summary>
		private bool initialized = false;

		/// <summary>
		/// NTP parts of the configs being edited, rebuilt on every Values or Value assignment.
		/// </summary>
		private List<NtpTemplateCfg> typeCfgs = new List<NtpTemplateCfg>();
		
		#endregion

		#region Designer

		private IContainer components = null;
		private TabPage tpActions;
		private CheckBox chkOnlyFireWhenSiblingsAreOK;
		private PictureBox picError;
		private Label label1;
		private ActionsCfgCtrl errorActionsCtrl;
		private TabPage tpOptions;
		private TabPage tpGeneral;
		private GeneralFunctionCtrl generalCtrl;
		private TabControl tabCtrl;
		private CompleteActionIdsCtrl completeActionsCtrl;
		private TabPage tpAdvanced;
		private AdvancedCtrl advancedCtrl;
		private ComboBox cbxNtpServer;
		private Label lblServer;
		private SelectHostCtrl2 selectHostCtrl;

		#endregion

		#endregion

		#region Constructor

		public TemplateCfgCtrl()
		{
			InitializeComponent();
			
			selectHostCtrl.AssignClicked += AssignClicked;
			selectHostCtrl.ValueChanged += SelectedHostChanged;
		}

		#endregion

		#region Methods

		#region Public

		/// <summary>
		/// Hands the shared data to each child editor that needs it.
		/// </summary>
		public override void Initialize(Dats dats)
		{
			base.Initialize(dats);

			generalCtrl.Initialize(dats);
			selectHostCtrl.Initialize(dats);

			completeActionsCtrl.Initialize(dats);
			errorActionsCtrl.Initialize(dats);

			advancedCtrl.Initialize(dats);
		}

		#region Properties

		#region Interface Implementation

		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public override List<TemplateCfg> Values
		{
			set
			{
				base.Values = value;

				// Configs whose BaseCfg is not an NtpTemplateCfg are dropped, so typeCfgs can hold
				// fewer entries than cfgs.
				var typeCfgs1 = from i in cfgs where (i.BaseCfg is NtpTemplateCfg) select (i.BaseCfg as NtpTemplateCfg);
				typeCfgs = typeCfgs1.ToList<NtpTemplateCfg>();

				// Filling the controls fires TextChanged and CheckStateChanged; the flag stops
				// those from being treated as user edits.
				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public override TemplateCfg Value
		{
			set
			{
				base.Value = value;

				// Same narrowing and refill as the Values setter, for a single assigned template.
				var typeCfgs1 = from i in cfgs where (i.BaseCfg is NtpTemplateCfg) select (i.BaseCfg as NtpTemplateCfg);
				typeCfgs = typeCfgs1.ToList<NtpTemplateCfg>();

				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		#endregion

		#endregion

		#region Validate

		public override void ValidateConfiguration()
		{
			// General checks run on every template before any schedule check. Either kind of
			// failure selects the General tab and then rethrows to the caller.
			foreach (TemplateCfg templateCfg in cfgs)
			{
				try
				{
					templateCfg.ValidateGeneral();
				}
				catch (Exception)
				{
					tabCtrl.SelectedTab = tpGeneral;

					throw;
				}
			}

			foreach (NtpTemplateCfg typeCfg in typeCfgs)
			{
				try
				{
					typeCfg.ValidateSchedule();
				}
				catch (Exception)
				{
					tabCtrl.SelectedTab = tpGeneral;

					throw;
				}
			}
		}

		#endregion

		#endregion
		
		#region Private 

		#region Event Handlers

		#region Event Consumers

		private void OnValueChanged(object sender, EventArgs e)
		{
			this.OnValueChanged();
		}

		/// <summary>
		/// Wired to both SelectedIndexChanged and TextChanged, so typing updates the configs on
		/// each keystroke. Text that is empty or only whitespace is ignored, and the previous
		/// server name stays.
		/// </summary>
		private void cbxServer_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!initialized) return;

			try
			{
				string networkPath = cbxNtpServer.Text.Trim();
				if (!string.IsNullOrEmpty(networkPath))
				{
					foreach (NtpTemplateCfg typeCfg in typeCfgs)
					{
						typeCfg.NtpServer = networkPath;
					}
										
					OnValueChanged();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (!initialized) return;

			try
			{
				foreach (NtpTemplateCfg typeCfg in typeCfgs)
				{
					// An Indeterminate state, as shown for mixed values, leaves each config's flag
					// as it was.
					switch (this.chkOnlyFireWhenSiblingsAreOK.CheckState)
					{
						case CheckState.Unchecked:
							typeCfg.OnlyFireWhenSiblingsAreOK = false;
							break;

						case CheckState.Checked:
							typeCfg.OnlyFireWhenSiblingsAreOK = true;
							break;
					}
				}

				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
		{
			try
			{
				// The test runs only for a single template. It monitors cfgs[0] with no observer.
				if (typeCfgs.Count > 1) throw (new Exception(Resources.STR_SELECT_SINGLE_TEMPLATE));

				SetWaitCursor();

				TemplateCfg templateCfg = cfgs[0];

				MonitorResult monitorResult = new NtpMonitor(hostCfg, templateCfg, DateTime.Now, null).Execute(false, false, false);
				// A passing result goes to OnTestComplete; any other state shows the monitor's
				// message as an alert status.
				if (monitorResult.MonitorState == MonitorStates.OK)
				{
					OnTestComplete(monitorResult, templateCfg, hostCfg);
				}
				else
				{
					Status(Priority.Alert, monitorResult.Message);
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			// Placed after the catch, so the cursor is restored whether or not the test threw.
			SetDefaultCursor();
		}

		#endregion

		#endregion

		#region UI

		/// <summary>
		/// The action editors and the two server and checkbox helpers each get one value per NTP
		/// config, in typeCfgs order. The general and advanced editors get the full template list
		/// instead.
		/// </summary>
		private void PopulateControls()
		{
			generalCtrl.Values = cfgs;

			// NTP server

			CBControl.SetComboBox(typeCfgs.Select<NtpTemplateCfg, string>(i => i.NtpServer).ToList<string>(), cbxNtpServer);

			// Complete
			
			IEnumerable<FkIdsCfg> completeActionsEnum = from n in typeCfgs select n.CompleteActionIdsCfg;
			completeActionsCtrl.Values = completeActionsEnum.ToList<FkIdsCfg>();

			// Error

			IEnumerable<ActionsCfg> errorActionsEnum = from n in typeCfgs select n.ErrorActionsCfg;
			errorActionsCtrl.Values = errorActionsEnum.ToList<ActionsCfg>();

			CBControl.SetCheckBox(typeCfgs.Select<NtpTemplateCfg, bool>(i => i.OnlyFireWhenSiblingsAreOK).ToList<bool>(), this.chkOnlyFireWhenSiblingsAreOK);

			advancedCtrl.Values = base.Values;
		}

		#endregion

		#endregion

		#region Designer

		/// <summary>
		/// Disposes designer-owned components before the base releases the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The server box is preloaded with a fixed list of names, and its
		/// selection and text events both feed cbxServer_SelectedIndexChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.tpActions = new TabPage();
			this.chkOnlyFireWhenSiblingsAreOK = new CheckBox();
			this.completeActionsCtrl = new CompleteActionIdsCtrl();
			this.picError = new PictureBox();
			this.label1 = new Label();
			this.errorActionsCtrl = new ActionsCfgCtrl();
			this.tpOptions = new TabPage();
			this.selectHostCtrl = new SelectHostCtrl2();
			this.cbxNtpServer = new ComboBox();
			this.lblServer = new Label();
			this.tpGeneral = new TabPage();
			this.generalCtrl = new GeneralFunctionCtrl();
			this.tabCtrl = new TabControl();
			this.tpAdvanced = new TabPage();
			this.advancedCtrl = new AdvancedCtrl();
			this.tpActions.SuspendLayout();
			((ISupportInitialize)(this.picError)).BeginInit();
			this.tpOptions.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tabCtrl.SuspendLayout();
			this.tpAdvanced.SuspendLayout();
			this.SuspendLayout();
			// 
			// tpActions
			// 
			this.tpActions.Controls.Add(this.chkOnlyFireWhenSiblingsAreOK);
			this.tpActions.Controls.Add(this.completeActionsCtrl);
			this.tpActions.Controls.Add(this.picError);
			this.tpActions.Controls.Add(this.label1);
			this.tpActions.Controls.Add(this.errorActionsCtrl);
			this.tpActions.Location = new Point(4, 22);
			this.tpActions.Name = "tpActions";
			this.tpActions.Padding = new Padding(3);
			this.tpActions.Size = new Size(632, 454);
			this.tpActions.TabIndex = 7;
			this.tpActions.Text = "Actions";
			this.tpActions.UseVisualStyleBackColor = true;
			// 
			// chkOnlyFireWhenSiblingsAreOK
			// 
			this.chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
			this.chkOnlyFireWhenSiblingsAreOK.Location = new Point(16, 344);
			this.chkOnlyFireWhenSiblingsAreOK.Name = "chkOnlyFireWhenSiblingsAreOK";
			this.chkOnlyFireWhenSiblingsAreOK.Size = new Size(264, 17);
			this.chkOnlyFireWhenSiblingsAreOK.TabIndex = 3;
			this.chkOnlyFireWhenSiblingsAreOK.Text = "&Only fire error actions when sibling monitors are OK";
			this.chkOnlyFireWhenSiblingsAreOK.UseVisualStyleBackColor = true;
			this.chkOnlyFireWhenSiblingsAreOK.CheckStateChanged += new EventHandler(this.chkOnlyFireWhenSiblingsAreOK_CheckStateChanged);
			// 
			// completeActionsCtrl
			// 
			this.completeActionsCtrl.Location = new Point(16, 16);
			this.completeActionsCtrl.Name = "completeActionsCtrl";
			this.completeActionsCtrl.Size = new Size(400, 120);
			this.completeActionsCtrl.TabIndex = 0;
			this.completeActionsCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
			// 
			// picError
			// 
			this.picError.Image = Resources.error_alpha;
			this.picError.Location = new Point(16, 160);
			this.picError.Name = "picError";
			this.picError.Size = new Size(16, 16);
			this.picError.SizeMode = PictureBoxSizeMode.AutoSize;
			this.picError.TabIndex = 30;
			this.picError.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new Point(40, 160);
			this.label1.Name = "label1";
			this.label1.Size = new Size(200, 32);
			this.label1.TabIndex = 1;
			this.label1.Text = "Fire a error alert when service is unable to scan the computer(s):";
			// 
			// errorActionsCtrl
			// 
			this.errorActionsCtrl.Location = new Point(16, 192);
			this.errorActionsCtrl.Name = "errorActionsCtrl";
			this.errorActionsCtrl.Size = new Size(400, 152);
			this.errorActionsCtrl.TabIndex = 2;
			this.errorActionsCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
			// 
			// tpOptions
			// 
			this.tpOptions.Controls.Add(this.selectHostCtrl);
			this.tpOptions.Controls.Add(this.cbxNtpServer);
			this.tpOptions.Controls.Add(this.lblServer);
			this.tpOptions.Location = new Point(4, 22);
			this.tpOptions.Name = "tpOptions";
			this.tpOptions.Padding = new Padding(3);
			this.tpOptions.Size = new Size(632, 454);
			this.tpOptions.TabIndex = 6;
			this.tpOptions.Text = "Options";
			this.tpOptions.UseVisualStyleBackColor = true;
			// 
			// selectHostCtrl
			// 
			this.selectHostCtrl.Location = new Point(16, 16);
			this.selectHostCtrl.Name = "selectHostCtrl";
			this.selectHostCtrl.Size = new Size(448, 40);
			this.selectHostCtrl.TabIndex = 0;
			this.selectHostCtrl.Text = "Windows &server/workstation:";
			this.selectHostCtrl.TestClicked += new SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
			// 
			// cbxNtpServer
			// 
			this.cbxNtpServer.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.cbxNtpServer.FormattingEnabled = true;
			this.cbxNtpServer.Items.AddRange(new object[] {
				"time-a.nist.gov",
				"time-b.nist.gov",
				"time-a.timefreq.bldrdoc.gov",
				"time-b.timefreq.bldrdoc.gov",
				"time-c.timefreq.bldrdoc.gov",
				"utcnist.colorado.edu",
				"time.nist.gov",
				"time-nw.nist.gov",
				"nist1.datum.com",
				"nist1.dc.certifiedtime.com",
				"nist1.nyc.certifiedtime.com",
				"nist1.sjc.certifiedtime.com"});
			this.cbxNtpServer.Location = new Point(16, 96);
			this.cbxNtpServer.Name = "cbxNtpServer";
			this.cbxNtpServer.Size = new Size(344, 21);
			this.cbxNtpServer.TabIndex = 2;
			this.cbxNtpServer.SelectedIndexChanged += new EventHandler(this.cbxServer_SelectedIndexChanged);
			this.cbxNtpServer.TextChanged += new EventHandler(this.cbxServer_SelectedIndexChanged);
			// 
			// lblServer
			// 
			this.lblServer.AutoSize = true;
			this.lblServer.Location = new Point(16, 80);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new Size(181, 13);
			this.lblServer.TabIndex = 1;
			this.lblServer.Text = "&Network Time Protocol (NTP) server:";
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.Add(this.generalCtrl);
			this.tpGeneral.Location = new Point(4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Padding = new Padding(3);
			this.tpGeneral.Size = new Size(632, 454);
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "General";
			this.tpGeneral.UseVisualStyleBackColor = true;
			// 
			// generalCtrl
			// 
			this.generalCtrl.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.generalCtrl.Location = new Point(16, 16);
			this.generalCtrl.Name = "generalCtrl";
			this.generalCtrl.Size = new Size(600, 272);
			this.generalCtrl.TabIndex = 0;
			this.generalCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
			// 
			// tabCtrl
			// 
			this.tabCtrl.Controls.Add(this.tpGeneral);
			this.tabCtrl.Controls.Add(this.tpOptions);
			this.tabCtrl.Controls.Add(this.tpActions);
			this.tabCtrl.Controls.Add(this.tpAdvanced);
			this.tabCtrl.Dock = DockStyle.Fill;
			this.tabCtrl.Location = new Point(0, 0);
			this.tabCtrl.Name = "tabCtrl";
			this.tabCtrl.SelectedIndex = 0;
			this.tabCtrl.Size = new Size(640, 480);
			this.tabCtrl.TabIndex = 0;
			// 
			// tpAdvanced
			// 
			this.tpAdvanced.Controls.Add(this.advancedCtrl);
			this.tpAdvanced.Location = new Point(4, 22);
			this.tpAdvanced.Name = "tpAdvanced";
			this.tpAdvanced.Padding = new Padding(3);
			this.tpAdvanced.Size = new Size(632, 454);
			this.tpAdvanced.TabIndex = 8;
			this.tpAdvanced.Text = "Advanced";
			this.tpAdvanced.UseVisualStyleBackColor = true;
			// 
			// advancedCtrl
			// 
			this.advancedCtrl.Location = new Point(16, 16);
			this.advancedCtrl.Name = "advancedCtrl";
			this.advancedCtrl.Size = new Size(592, 208);
			this.advancedCtrl.TabIndex = 0;
			this.advancedCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
			// 
			// TemplateCfgCtrl
			// 
			this.Controls.Add(this.tabCtrl);
			this.Name = "TemplateCfgCtrl";
			this.Size = new Size(640, 480);
			this.tpActions.ResumeLayout(false);
			this.tpActions.PerformLayout();
			((ISupportInitialize)(this.picError)).EndInit();
			this.tpOptions.ResumeLayout(false);
			this.tpOptions.PerformLayout();
			this.tpGeneral.ResumeLayout(false);
			this.tabCtrl.ResumeLayout(false);
			this.tpAdvanced.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
		
		#endregion
	}
}
