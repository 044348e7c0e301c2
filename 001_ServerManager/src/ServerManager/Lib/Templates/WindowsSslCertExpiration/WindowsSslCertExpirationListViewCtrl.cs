/*
 * Shows a list of X509 certificates, one row each, with a status icon, subject, issuer, expiry
 * date, friendly name, an expiry gauge, thumbprint and a status message. SetValues wraps each
 * certificate with the template configuration in a MyListItem. The column accessors and the custom
 * cell painters then read state and text from that item, so the exclusion list and the warning-day
 * threshold drive both. Double-clicking opens the first selected certificate in the system
 * certificate dialog. Right-clicking raises an event with the selected certificates, and focus
 * entering or leaving turns the main form's delete shortcut on or off.
 */
using System;
using System.Collections.Generic;
using BinaryComponents.SuperList;
using System.Management;
using System.Windows.Forms;
using System.Drawing;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib;
using System.Web;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Monitors;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace ServerManager.Lib.Templates.WindowsSslCertExpiration
{
    public class WindowsSslCertExpirationListViewCtrl : ListControl
    {
        private Column issuedToClm;
        private Column issuedByClm;
        private Column extDateClm;
        private Column nameClm;
        private Column thumbprintClm;
        private Column messageClm;

        /// <summary>
        /// Configuration last given to SetValues; each row item also keeps its own reference.
        /// </summary>
        private WindowsSslCertExpirationTemplateCfg cfg;

        public event RightMouseButtonClickedDelegate RightMouseButtonClicked;

        public WindowsSslCertExpirationListViewCtrl()
        {
            this.SeparatorColor = Color.Silver;

            this.MouseUp += new MouseEventHandler(lst_MouseUp);
            this.RowDoubleClicked += new EventHandler(lst_RowDoubleClicked);
            this.Leave += new EventHandler(lst_Leave);
            this.Enter += new EventHandler(lst_Enter);

            // The custom factory picks painters by column name, so the "img" and "gauge" names
            // below must stay in step with the strings it compares.
            this.SectionFactory = new MySectionFactory();

            Column col;
            // The cell value is the MonitorState, which is what the list sorts on; the icon itself
            // is drawn by MonitorStateCellSection.
            col = new Column("img", "Image", 20, delegate(object item) { return ((MyListItem)item).MonitorState; });
            col.IsFixedWidth = true;
            col.ShowHeaderSortArrow = false;
            col.ShowHeaderText = false;
            col.IsFixedWidth = true;
            col.HeaderIcon = Properties.Resources.priority;
            this.issuedToClm = new Column("issuedTo", "Issued To", 150, delegate(object item) { return ((MyListItem)item).Cert.Subject; });
            this.issuedByClm = new Column("issuedBy", "Issued By", 150, delegate(object item) { return ((MyListItem)item).Cert.Issuer; });
            this.extDateClm = new Column("expDate", "Expiration Date", 150, delegate(object item) { return ((MyListItem)item).Cert.NotAfter; });
            // Sorting uses the raw NotAfter DateTime, while the cell shows the certificate's own
            // formatted expiration string.
            this.extDateClm.ColumnItemFormattedAccessor = delegate(object item) { return ((MyListItem)item).Cert.GetExpirationDateString(); };
            this.nameClm = new Column("name", "Friendly Name", 150, delegate(object item) { return ((MyListItem)item).Cert.FriendlyName; });
            Column gaugeClm;
            // The value is the NotAfter tick count, so sorting orders rows by expiry; the bar
            // itself is drawn by GaugeCellSection.
            gaugeClm = new Column("gauge", "Gauge", 200, delegate(object item) { return ((MyListItem)item).Cert.NotAfter.Ticks; });
            this.thumbprintClm = new Column("thumbprint", "Thumbprint", 150, delegate(object item) { return ((MyListItem)item).Cert.Thumbprint; });
            this.messageClm = new Column("message", "Message", 150, delegate(object item) { return ((MyListItem)item).Message; });

            // The order of this array is the display order of the columns.
            this.Columns.AddRange(new Column[] { col, issuedToClm, issuedByClm, extDateClm, nameClm, gaugeClm, thumbprintClm, messageClm });
        }

        public void SetValues(WindowsSslCertExpirationTemplateCfg cfg, X509Certificate2[] certs)
        {
            this.cfg = cfg;

            // A null array clears the list and returns before any resizing; an empty array also
            // ends with an empty list but still runs SizeColumnsToFit.
            if (certs == null)
            {
                this.ClearItems();
                return;
            }

            this.ClearItems();
            MyListItem[] items = new MyListItem[certs.Length];
            for (int i = 0; i < items.Length; i++)
                items[i] = new MyListItem(cfg, certs[i]);

            this.AddItems(items, true);
            // The icon and gauge columns are left out, so they keep their set widths.
            this.SizeColumnsToFit(this.issuedToClm, this.issuedByClm, this.extDateClm, this.nameClm, this.thumbprintClm, this.messageClm);
        }

        private void lst_RowDoubleClicked(object sender, EventArgs e)
        {
            try
            {
                // The break after the first pass means only one certificate is shown, even when
                // several rows are selected; with no selection nothing happens. Any exception,
                // including one from the dialog, goes to a message box.
                foreach (RowIdentifier item in this.SelectedItems)
                {
                    X509Certificate2UI.DisplayCertificate(((MyListItem)item.Items[0]).Cert);
                    break;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// This fires on the right mouse button only and passes every selected certificate, and an
        /// empty list when nothing is selected.
        /// </summary>
        private void lst_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                List<X509Certificate2> certs = new List<X509Certificate2>();
                // Each row holds one MyListItem at Items[0]. The list is built before the button
                // check, so it is collected on every button release.
                foreach (RowIdentifier item in this.SelectedItems)
                    certs.Add(((MyListItem)item.Items[0]).Cert);
                if (e.Button == MouseButtons.Right && this.RightMouseButtonClicked != null)
                    RightMouseButtonClicked(certs);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void lst_Enter(object sender, EventArgs e)
        {
            if (MainFormHelper.IMainForm != null)
                MainFormHelper.IMainForm.EnableDeleteKeyboardShortCut(true);
        }

        private void lst_Leave(object sender, EventArgs e)
        {
            if (MainFormHelper.IMainForm != null)
                MainFormHelper.IMainForm.EnableDeleteKeyboardShortCut(false);
        }

        private class MySectionFactory : SectionFactory
        {
            public override BinaryComponents.SuperList.Sections.CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                // Column names "img" and "gauge" get custom painters; every other column uses the
                // default text cell.
                if (hcs.Column.Name == "img")
                    return new MonitorStateCellSection(host, hcs, item);
                else if(hcs.Column.Name == "gauge")
                    return new GaugeCellSection(host, hcs, item);
                return new BinaryComponents.SuperList.Sections.CellSection(host, hcs, item);
            }
        }

        /// <summary>
        /// Receives all selected certificates, in selection order, when the right mouse button is
        /// released.
        /// </summary>
        public delegate void RightMouseButtonClickedDelegate(List<X509Certificate2> certs);

        public class MyListItem : IComparable
        {
            public WindowsSslCertExpirationTemplateCfg Cfg;
            public X509Certificate2 Cert;

            public MyListItem(WindowsSslCertExpirationTemplateCfg cfg, X509Certificate2 cert)
            {
                this.Cfg = cfg;
                this.Cert = cert;
            }

            /// <summary>
            /// Checks run in a fixed order: exclusion first, then outside the validity window
            /// (Critical), then inside the warning window (Warning), otherwise OK. Days is
            /// converted to ticks at 10,000,000 ticks per second. The cast to Int64 happens before
            /// the multiplication so it cannot overflow int. Example: with Days = 30, the warning
            /// starts 30 × 86,400 × 10,000,000 = 25,920,000,000,000 ticks before NotAfter.
            /// </summary>
            public MonitorStates MonitorState
            {
                get
                {
                    if (Cfg.ContainsExclusion(this.Cert))
                        return MonitorStates.Disabled;

                    DateTime now = DateTime.Now;

                    if( now < this.Cert.NotBefore
                        || now > this.Cert.NotAfter)
                        return MonitorStates.Critical;

                    if( now.Ticks >= this.Cert.NotAfter.Ticks - (System.Int64)this.Cfg.Days * 24 * 60 * 60 * 10000000)
                        return MonitorStates.Warning;

                    return MonitorStates.OK;
                }
            }

            /// <summary>
            /// Uses the same order of checks as MonitorState and returns null for a certificate
            /// that is neither excluded nor close to expiry. The cast to int truncates, so 2.9 days
            /// left reads "Expires in 2 days."
            /// </summary>
            public string Message
            {
                get
                {
                    if (Cfg.ContainsExclusion(this.Cert))
                        return "Excluded from monitoring.";

                    DateTime now = DateTime.Now;

                    if (now < this.Cert.NotBefore)
                        return string.Format("Not valid until {0}.", this.Cert.NotBefore);
                    
                    if (now > this.Cert.NotAfter)
                        return string.Format("Expired on {0}.", this.Cert.NotAfter);

                    // DateTime.Now is read again here, not the earlier now, so the two readings
                    // can differ slightly.
                    TimeSpan diff = new TimeSpan(this.Cert.NotAfter.Ticks - DateTime.Now.Ticks);
                    if (diff.TotalDays <= this.Cfg.Days)
                        return string.Format("Expires in {0} days.", (int)diff.TotalDays);

                    return null;
                }
            }

            public override string ToString()
            {
                return this.Cert.ToString();
            }

            #region IComparable Members

            /// <summary>
            /// Every item compares equal to any object.
            /// </summary>
            public virtual int CompareTo(object obj)
            {
                return 0;
            }

            #endregion
        }

        private class MonitorStateCellSection : BinaryComponents.SuperList.Sections.CellSection
        {
            public MonitorStateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
            }

            /// <summary>
            /// Draws the state icon two pixels in from the cell's left edge and at its top, without
            /// scaling.
            /// </summary>
            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                Image img = ImageIndexHelper.GetMonitorImage(((MyListItem)this.Item).MonitorState);
                gs.Graphics.DrawImage(img, this.HostBasedRectangle.X + 2, this.HostBasedRectangle.Y);
            }
        }

        private class GaugeCellSection : BinaryComponents.SuperList.Sections.CellSection
        {
            public GaugeCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            { }

            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                MyListItem myItem = (MyListItem)this.Item;
                // The rectangle starts at the origin with the cell's size because the gauge is
                // rendered into its own bitmap, which is then placed at the cell's host position.
                Rectangle rect = new Rectangle(new Point(), this.HostBasedRectangle.Size);
                // The using block disposes the generated bitmap after drawing; a null result
                // leaves the cell blank.
                using (Bitmap bmp = BarGaugeHelper.GenerateExpirationBitmap(gs.Graphics, rect, myItem.Cfg.Days, myItem.Cert))
                {
                    if (bmp != null)
                        gs.Graphics.DrawImage(bmp, this.HostBasedRectangle.X, this.HostBasedRectangle.Y);
                }
            }
        }
    }
}
