using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Actions
{
	public class ActionPropertiesDocumentViewCtrl : BaseDocumentViewCtrl
	{
		private bool ignoreNextCloseEventHandler;
		private IContainer components;
		private Button btnApply;
		private Button btnCancel;
		private Button btnClose;
		private ActionCtrl ctrl;
		private Button btnDefault;
		private Button btnTest;

		public ActionPropertiesDocumentViewCtrl()
		{
			InitializeComponent();
		}

		public override void Initialize(Dats dats, BaseCfg baseCfg)
		{
			this.dats = dats;
			ctrl.Initialize(dats);
			ActionCfg actionCfg = new ActionCfg(dats, (ActionCfg)baseCfg, false);
			SetTitle(actionCfg);
			ctrl.Value = actionCfg;
		}

		public override void Close(TabbedMdiWindowClosingEventArgs e)
		{
			if (e == null) {
				base.Close(e);
				return;
			}
			TabbedMdiWindowCloseReason reason = e.Reason;
			if (reason == TabbedMdiWindowCloseReason.ApplicationClosing || reason == TabbedMdiWindowCloseReason.CloseAll) {
				base.Close(e);
				return;
			}
			if (ignoreNextCloseEventHandler)
				return;
			try {
				e.Cancel = !Save(true);
				if (e.Cancel)
					return;
				base.Close(e);
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
				e.Cancel = true;
			}
		}

		private bool Save(bool prompt)
		{
			try {
				SetWaitCursor();
				if (!prompt) {
					ctrl.ValidateConfiguration();
					dats.ActionsDat.SetItem(ctrl.Value, true);
					return true;
				}
				if (ctrl.Value.IsDirty) {
					switch (CBMessageBox.AskYesQuestion(Resources.CONFIRM_SAVE_CHANGES)) {
						case DialogResult.Cancel:
							return false;
						case DialogResult.Yes:
							ctrl.ValidateConfiguration();
							dats.ActionsDat.SetItem(ctrl.Value, true);
							return true;
						case DialogResult.No:
							return true;
					}
				}
			} finally {
				SetDefaultCursor();
			}
			return true;
		}

		public void SetTitle(ActionCfg actionCfg)
		{
			if (dw.Text != actionCfg.Name)
				dw.Text = actionCfg.Name;
			Title = actionCfg.Name;
			if (!actionCfg.Name.Contains("Action"))
				Title += " (Action)";
		}

		protected override bool OnF1Pressed()
		{
			CBHelpNavigator.Show(HelpTopics.ACTION_PROPERTIES);
			return true;
		}

		private void ctrl_ValueChanged(object sender, EventArgs e)
		{
			btnApply.Enabled = true;
			btnCancel.Enabled = true;
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			try {
				btnApply.Enabled = !Save(false);
				btnCancel.Enabled = btnApply.Enabled;
				if (!btnApply.Enabled) {
					ActionCfg actionCfg = new ActionCfg(dats, ctrl.Value, false);
					SetTitle(actionCfg);
					ctrl.Value = actionCfg;
				}
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			try {
				if (Save(true)) {
					ignoreNextCloseEventHandler = true;
					dw.Close();
				}
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			try {
				ignoreNextCloseEventHandler = true;
				dw.Close();
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void btnDefault_Click(object sender, EventArgs e)
		{
			try {
				ctrl.SetDefaultValues();
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void btnTest_Click(object sender, EventArgs e)
		{
			try {
				this.Cursor = Cursors.WaitCursor;
				this.Refresh();
				CBMessageBox.ShowInformation(ctrl.Value.Test());
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
			this.Cursor = Cursors.Default;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.btnApply = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.ctrl = new ServerManager.Lib.Actions.ActionCtrl();
			this.btnDefault = new System.Windows.Forms.Button();
			this.btnTest = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			//btnApply
			//
			this.btnApply.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
			this.btnApply.Enabled = false;
			this.btnApply.Image = global::ServerManager.Lib.Properties.Resources.save;
			this.btnApply.Location = new System.Drawing.Point(176, 440);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(72, 24);
			this.btnApply.TabIndex = 1;
			this.btnApply.Text = "&Apply";
			this.btnApply.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			//
			//btnCancel
			//
			this.btnCancel.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
			this.btnCancel.Enabled = false;
			this.btnCancel.Location = new System.Drawing.Point(336, 440);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			//btnClose
			//
			this.btnClose.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
			this.btnClose.Location = new System.Drawing.Point(256, 440);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(72, 24);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			//
			//ctrl
			//
			this.ctrl.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.ctrl.Location = new System.Drawing.Point(16, 72);
			this.ctrl.MaximumSize = new System.Drawing.Size(640, 480);
			this.ctrl.Name = "ctrl";
			this.ctrl.Size = new System.Drawing.Size(448, 360);
			this.ctrl.TabIndex = 5;
			this.ctrl.ValueChanged += new System.EventHandler(this.ctrl_ValueChanged);
			//
			//btnDefault
			//
			this.btnDefault.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
			this.btnDefault.Location = new System.Drawing.Point(16, 440);
			this.btnDefault.Name = "btnDefault";
			this.btnDefault.Size = new System.Drawing.Size(72, 24);
			this.btnDefault.TabIndex = 100;
			this.btnDefault.Text = "&Reset";
			this.btnDefault.UseVisualStyleBackColor = true;
			this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
			//
			//btnTest
			//
			this.btnTest.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
			this.btnTest.Image = global::ServerManager.Lib.Properties.Resources.test;
			this.btnTest.Location = new System.Drawing.Point(96, 440);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(72, 24);
			this.btnTest.TabIndex = 101;
			this.btnTest.Text = "&Test";
			this.btnTest.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnTest.UseVisualStyleBackColor = true;
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			//
			//ActionPropertiesDocumentViewCtrl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.btnDefault);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.ctrl);
			this.Controls.Add(this.btnApply);
			this.Detail = "Use the controls below to modify the action, alert or notification.";
			this.HelpTopic = HelpTopics.ACTION_PROPERTIES;
			this.Image = global::ServerManager.Lib.Properties.Resources.action;
			this.MinimumSize = new System.Drawing.Size(480, 480);
			this.Name = "ActionPropertiesDocumentViewCtrl";
			this.Size = new System.Drawing.Size(480, 480);
			this.Title = "Actions, Alerts and Notifications";
			this.Controls.SetChildIndex(this.btnApply, 0);
			this.Controls.SetChildIndex(this.ctrl, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.Controls.SetChildIndex(this.btnClose, 0);
			this.Controls.SetChildIndex(this.btnDefault, 0);
			this.Controls.SetChildIndex(this.btnTest, 0);
			this.ResumeLayout(false);
		}
	}
}
