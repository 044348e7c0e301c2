/*
 * A dialog that lists the installed licenses and shows an expiry notice for the selected one in an
 * embedded HTML view. It offers online renewal, upgrade, web proxy setup and a license refresh.
 * The constructor fills the combo box after InitializeComponent and preselects a license, which
 * fires SelectedIndexChanged and renders the notice. Update License asks dats.IpcClient to
 * register the key again, and closes the dialog with OK only when the expiry date has moved later.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Web;
using ServerManager.Lib.Properties;
using ZalroTro;

namespace ServerManager.Lib.Licensing
{
    public class MaintenanceRenewalForm : Form
    {
        #region Private Variables

        /// <summary>
        /// Supplies the license list and the IPC client, and is passed on to WebProxyForm.
        /// </summary>
        private Dats dats;
        private System.ComponentModel.IContainer components;

        #endregion Private Variables

        #region Controls

        private Button btnRenewNow;
        private ComboBox cbxLicenses;
        private Label lbl;
        private Button btnRegister;
        private Button btnCancel;
        private Button btnWebProxy;
        private CBWebBrowserCtrl htmlViewer;
        private LineControl lineControl1;
        private Button btnUpgradeNow;

        #endregion Controls

        #region Constructors

        /// <summary>
        /// Preselects the license that expires first.
        /// </summary>
        public MaintenanceRenewalForm(Dats dats) : this(dats, dats.FirstLicenseToExpire)
        {
        }

        public MaintenanceRenewalForm(Dats dats, License license)
        {
            this.dats = dats;

            //Required for Windows Form Designer support
            this.InitializeComponent();

            // Must follow InitializeComponent, which creates the combo box that this call fills.
            PopulateLicenses(license);
        }

        #endregion Constructors

        #region Event Handlers

        private void btnWebProxy_Click(object sender, EventArgs e)
        {
            try
            {
                (new WebProxyForm(this.dats)).ShowDialog(this);
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            try
            {
                MyListItem item = this.cbxLicenses.SelectedItem as MyListItem;
                // With nothing selected, this message is shown as the error dialog by the catch
                // below.
                if (item == null) throw new Exception("Please select the license to update.");
                this.Cursor = Cursors.WaitCursor;
                this.Refresh();

                // Registers the same key and email again; the license that comes back is judged
                // only by its expiry date.
                License updatedLicense = dats.IpcClient.RegisterLicense(item.License.Key, item.License.Email);
                // An unchanged or earlier expiry leaves the dialog open with a warning.
                if (item.License.DateExpires < updatedLicense.DateExpires)
                {
                    CBMessageBox.ShowInformation("Successfully renewed.\r\n\r\nThank you for your purchase.");
                    // Setting DialogResult closes the modal dialog and reports OK to the caller.
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    CBMessageBox.ShowWarning("The expiration date has not increased.  Please verify your license has been renewed.");
                }

            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
            // Outside the try, so the cursor is restored after both success and error.
            this.Cursor = Cursors.Default;
        }

        private void btnRenewNow_Click(object sender, EventArgs e)
        {
            try
            {
                MyListItem item = this.cbxLicenses.SelectedItem as MyListItem;
                if (item == null) throw new Exception("Please select the license to renew.");
                LicensingHelper.RenewOnline(item.License.Key);
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
        }

        private void btnUpgradeNow_Click(object sender, EventArgs e)
        {
            try
            {
                MyListItem item = this.cbxLicenses.SelectedItem as MyListItem;
                if (item == null) throw new Exception("Please select the license to upgrade.");
                LicensingHelper.UpgradeOnline(item.License.Key);
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
        }

        /// <summary>
        /// Builds the expiry notice from DaysRemaining and inserts it into the HTML help text.
        /// </summary>
        private void cbxLicenses_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                MyListItem item = this.cbxLicenses.SelectedItem as MyListItem;
                if (item == null) return;
                License license = item.License;
                string notice = null;
                // Example: a DaysRemaining of 10 gives "Your license will expire in 10 days!"; a
                // negative value shows the expiry date instead.
                if (license.DaysRemaining < 0)
                {
                    notice = String.Format("Your license expired on {0}!", license.DateExpires.ToLongDateString());
                }
                else if (license.DaysRemaining == 0)
                {
                    // On the last day the time of day decides: before the expiry moment it warns
                    // of midnight, and after it the text says the license already expired.
                    if (license.DateExpires > DateTime.Now)
                        notice = "Your license will expire at midnight!";
                    else
                        notice = "Your license expired this morning at 12:00 AM!";
                }
                else if (license.DaysRemaining == 1)
                {
                    notice = String.Format("Your license will expire on {0} at {1}!", license.DateExpires.ToLongDateString(), license.DateExpires.ToShortTimeString());
                }
                else
                {
                    notice = String.Format("Your license will expire in {0} days!", license.DaysRemaining);
                }
                string text;
                // DiskMonitor licenses get their own help page; all other products share one page.
                if (license.Product == Product.DiskMonitor)
                {
                    text = Resources.embedded_renewal_help_diskmonitor;
                }
                else
                {
                    text = Resources.embedded_renewal_help;
                }
                // The resource holds a <notice /> marker, which is replaced with the sentence
                // built above.
                text = text.Replace("<notice />", notice);
                this.htmlViewer.SetDocumentText(text);
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(HelpTopics.LICENSING_AND_REGISTRATION);
        }

        #endregion Event Handlers

        #region Private Methods

        /// <summary>
        /// Adds every license in dats.Licenses, then selects the item whose License equals
        /// licenseToSelect by ==. With null or no match nothing is selected, and the viewer stays
        /// blank.
        /// </summary>
        private void PopulateLicenses(License licenseToSelect)
        {
            foreach (License license in this.dats.Licenses)
            {
                this.cbxLicenses.Items.Add(new MyListItem(license));
            }
            if (licenseToSelect != null)
            {
                foreach (MyListItem item in cbxLicenses.Items)
                {
                    if (item.License == licenseToSelect)
                    {
                        this.cbxLicenses.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        #endregion Private Methods

        #region MyListItem class

        /// <summary>
        /// Wraps a License so that the combo box shows its ToShortString text.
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
                return this.License.ToShortString();
            }

        } // end of MyListItem class

        #endregion MyListItem class

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: Enter triggers Renew Online Now, and Esc triggers Cancel, whose
        /// DialogResult closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaintenanceRenewalForm));
            this.cbxLicenses = new System.Windows.Forms.ComboBox();
            this.lbl = new System.Windows.Forms.Label();
            this.btnRenewNow = new System.Windows.Forms.Button();
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnWebProxy = new System.Windows.Forms.Button();
            this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
            this.htmlViewer = new ServerManager.Lib.Forms.CBWebBrowserCtrl();
            this.btnUpgradeNow = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbxLicenses
            // 
            this.cbxLicenses.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLicenses.FormattingEnabled = true;
            this.cbxLicenses.Location = new System.Drawing.Point(111, 296);
            this.cbxLicenses.Name = "cbxLicenses";
            this.cbxLicenses.Size = new System.Drawing.Size(508, 21);
            this.cbxLicenses.TabIndex = 4;
            this.cbxLicenses.SelectedIndexChanged += new System.EventHandler(this.cbxLicenses_SelectedIndexChanged);
            // 
            // lbl
            // 
            this.lbl.AutoSize = true;
            this.lbl.Location = new System.Drawing.Point(16, 299);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(89, 13);
            this.lbl.TabIndex = 3;
            this.lbl.Text = "Current Licenses:";
            // 
            // btnRenewNow
            // 
            this.btnRenewNow.Location = new System.Drawing.Point(264, 344);
            this.btnRenewNow.Name = "btnRenewNow";
            this.btnRenewNow.Size = new System.Drawing.Size(112, 24);
            this.btnRenewNow.TabIndex = 0;
            this.btnRenewNow.Text = "Renew Online Now";
            this.btnRenewNow.Click += new System.EventHandler(this.btnRenewNow_Click);
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(384, 344);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(104, 24);
            this.btnRegister.TabIndex = 1;
            this.btnRegister.Text = "Update License";
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(547, 344);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // btnWebProxy
            // 
            this.btnWebProxy.Image = global::ServerManager.Lib.Properties.Resources.web_proxy;
            this.btnWebProxy.Location = new System.Drawing.Point(8, 344);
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
            this.lineControl1.Size = new System.Drawing.Size(611, 2);
            this.lineControl1.TabIndex = 43;
            // 
            // htmlViewer
            // 
            this.htmlViewer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.htmlViewer.Location = new System.Drawing.Point(8, 8);
            this.htmlViewer.MinimumSize = new System.Drawing.Size(20, 20);
            this.htmlViewer.Name = "htmlViewer";
            this.htmlViewer.ScrollBarsEnabled = false;
            this.htmlViewer.Size = new System.Drawing.Size(611, 272);
            this.htmlViewer.TabIndex = 7;
            this.htmlViewer.TabStop = false;
            // 
            // btnUpgradeNow
            // 
            this.btnUpgradeNow.Location = new System.Drawing.Point(168, 344);
            this.btnUpgradeNow.Name = "btnUpgradeNow";
            this.btnUpgradeNow.Size = new System.Drawing.Size(88, 24);
            this.btnUpgradeNow.TabIndex = 6;
            this.btnUpgradeNow.Text = "Upgrade Now";
            this.btnUpgradeNow.Click += new System.EventHandler(this.btnUpgradeNow_Click);
            // 
            // MaintenanceRenewalForm
            // 
            this.AcceptButton = this.btnRenewNow;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(624, 375);
            this.Controls.Add(this.btnUpgradeNow);
            this.Controls.Add(this.lineControl1);
            this.Controls.Add(this.htmlViewer);
            this.Controls.Add(this.btnWebProxy);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.cbxLicenses);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnRenewNow);
            this.Controls.Add(this.lbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MaintenanceRenewalForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Renew License";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
