/*
 * Lets the user upgrade one of the licenses held by dats. The combo box is filled from
 * dats.Licenses, and each selection reloads the embedded help HTML, adding the grace-period notice
 * when the chosen license is in its grace period. "Upgrade Online Now" hands the selected key to
 * LicensingHelper.UpgradeOnline. "Update License" re-registers the key and email through
 * dats.IpcClient and closes with OK only when the returned license allows more nodes. The proxy
 * button opens WebProxyForm on the same dats.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Web;

namespace ServerManager.Lib.Licensing
{
    public class UpgradeLicenseForm : Form
	{
        /// <summary>
        /// Wraps a license so the combo box shows its short string while keeping the License object
        /// for the button handlers.
        /// </summary>
        private class MyListItem
        {
            public License License;

            public MyListItem(License license)
            {
                this.License = license;
            }

            public override string ToString()
            {
                return License.ToShortString();
            }
        }
	
		private Dats dats;
        private System.ComponentModel.IContainer components;
        private Button btnUpgradeNow;
        private ComboBox cbxLicenses;
        private Label lbl;
        private Button btnRegister;
        private Button btnCancel;
        private Button btnWebProxy;
        private CBWebBrowserCtrl htmlViewer;
        private LineControl lineControl1;

        /// <summary>
        /// No license to preselect, so the first one in the list is chosen.
        /// </summary>
        public UpgradeLicenseForm(Dats dats) : this(dats, null)
        {

        }

        public UpgradeLicenseForm(Dats dats, License license)
        {
            this.dats = dats;
            // The controls and the SelectedIndexChanged handler must exist before PopulateLicenses
            // selects an item, since that selection is what first loads the help page.
            InitializeComponent();
            PopulateLicenses(license);
        }

        private void btnWebProxy_Click(object sender, EventArgs e)
        {
            try
            {
                new WebProxyForm(dats).ShowDialog(this);
            }
            catch(Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            try
            {
                MyListItem li = cbxLicenses.SelectedItem as MyListItem;
                if(li == null) throw new Exception("Please select the license to update.");

                // Refresh repaints the form so the wait cursor shows before the blocking
                // registration call.
                Cursor = Cursors.WaitCursor;
                Refresh();

                License newLicense = dats.IpcClient.RegisterLicense(li.License.Key, li.License.Email);

                // Success means a strictly higher node limit, for example 5 before and 10 after.
                // An equal limit only shows a warning and leaves the dialog open.
                if(li.License.MaxNodeCount < newLicense.MaxNodeCount)
                {
                    CBMessageBox.ShowInformation("Successfully upgraded.\r\n\r\nThank you for your purchase.");
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    CBMessageBox.ShowWarning("The licensed node count has not increased.  Please verify your license has been upgraded.");
                }
            }
            catch(Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            // Runs after both success and failure, since the catch above does not rethrow.
            Cursor = Cursors.Default;
        }

        private void btnUpgradeNow_Click(object sender, EventArgs e)
        {
            try
            {
                MyListItem li = cbxLicenses.SelectedItem as MyListItem;
                if(li == null) throw new Exception("Please select the license to upgrade.");

                LicensingHelper.UpgradeOnline(li.License.Key);
            }
            catch(Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void cbxLicenses_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var li = cbxLicenses.SelectedItem as MyListItem;
                string html = Properties.Resources.embedded_upgrade_help;
                // Replaces the <notice /> placeholder. With no selection, or no grace period, the
                // placeholder is simply removed.
                html = html.Replace("<notice />", li != null && li.License.IsInGracePeriod ? Resources.LICENSE_GRACE_MESSAGE : string.Empty);
                htmlViewer.SetDocumentText(html);
            }
            catch(Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(CBHelpNavigator.UnitID.Registration);
        }

        private void PopulateLicenses(License licenseToSelect)
        {
            foreach(License license in dats.Licenses)
            {
                cbxLicenses.Items.Add(new MyListItem(license));
            }

            // The match uses the == operator on License, and the loop returns on the first hit.
            if(licenseToSelect != null)
            {
                foreach(MyListItem li in cbxLicenses.Items)
                {
                    if(li.License == licenseToSelect)
                    {
                        cbxLicenses.SelectedItem = li;
                        return;
                    }
                }
            }

            // Falls back to the first license when none was requested or the requested one is not
            // listed. With an empty list nothing is selected, so the help page is never loaded
            // here.
            if(cbxLicenses.SelectedItem == null && cbxLicenses.Items.Count > 0)
            {
                cbxLicenses.SelectedIndex = 0;
            }
        }

		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpgradeLicenseForm));
            this.cbxLicenses = new System.Windows.Forms.ComboBox();
            this.lbl = new System.Windows.Forms.Label();
            this.btnUpgradeNow = new System.Windows.Forms.Button();
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnWebProxy = new System.Windows.Forms.Button();
            this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
            this.htmlViewer = new ServerManager.Lib.Forms.CBWebBrowserCtrl();
            this.SuspendLayout();
            // 
            // cbxLicenses
            // 
            this.cbxLicenses.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLicenses.FormattingEnabled = true;
            this.cbxLicenses.Location = new System.Drawing.Point(8, 296);
            this.cbxLicenses.Name = "cbxLicenses";
            this.cbxLicenses.Size = new System.Drawing.Size(560, 21);
            this.cbxLicenses.TabIndex = 4;
            this.cbxLicenses.SelectedIndexChanged += new System.EventHandler(this.cbxLicenses_SelectedIndexChanged);
            // 
            // lbl
            // 
            this.lbl.AutoSize = true;
            this.lbl.Location = new System.Drawing.Point(5, 280);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(89, 13);
            this.lbl.TabIndex = 3;
            this.lbl.Text = "Current Licenses:";
            // 
            // btnUpgradeNow
            // 
            this.btnUpgradeNow.Location = new System.Drawing.Point(260, 344);
            this.btnUpgradeNow.Name = "btnUpgradeNow";
            this.btnUpgradeNow.Size = new System.Drawing.Size(120, 24);
            this.btnUpgradeNow.TabIndex = 0;
            this.btnUpgradeNow.Text = "Upgrade Online Now";
            this.btnUpgradeNow.Click += new System.EventHandler(this.btnUpgradeNow_Click);
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(386, 344);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(104, 24);
            this.btnRegister.TabIndex = 1;
            this.btnRegister.Text = "Update License";
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(496, 344);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // btnWebProxy
            // 
            this.btnWebProxy.Image = global::ServerManager.Lib.Properties.Resources.web_proxy;
            this.btnWebProxy.Location = new System.Drawing.Point(102, 344);
            this.btnWebProxy.Name = "btnWebProxy";
            this.btnWebProxy.Size = new System.Drawing.Size(152, 24);
            this.btnWebProxy.TabIndex = 5;
            this.btnWebProxy.Text = "Configure Web Proxy...";
            this.btnWebProxy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnWebProxy.UseVisualStyleBackColor = true;
            this.btnWebProxy.Click += new System.EventHandler(this.btnWebProxy_Click);
            // 
            // lineControl1
            // 
            this.lineControl1.Location = new System.Drawing.Point(8, 336);
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.Size = new System.Drawing.Size(560, 2);
            this.lineControl1.TabIndex = 43;
            // 
            // htmlViewer
            // 
            this.htmlViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.htmlViewer.Location = new System.Drawing.Point(8, 8);
            this.htmlViewer.MinimumSize = new System.Drawing.Size(20, 20);
            this.htmlViewer.Name = "htmlViewer";
            this.htmlViewer.ScrollBarsEnabled = false;
            this.htmlViewer.Size = new System.Drawing.Size(560, 244);
            this.htmlViewer.TabIndex = 6;
            this.htmlViewer.TabStop = false;
            // 
            // UpgradeLicenseForm
            // 
            this.AcceptButton = this.btnUpgradeNow;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(578, 375);
            this.Controls.Add(this.lineControl1);
            this.Controls.Add(this.htmlViewer);
            this.Controls.Add(this.btnWebProxy);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.cbxLicenses);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnUpgradeNow);
            this.Controls.Add(this.lbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpgradeLicenseForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Upgrade License";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
	}
}
