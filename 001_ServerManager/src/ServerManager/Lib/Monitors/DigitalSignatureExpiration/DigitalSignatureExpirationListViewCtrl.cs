/*
 * Shows the certificate results of one digital signature expiration monitor as rows of a SuperList
 * control. Initialize stores the host/template container and its config, then RefreshState
 * rebuilds the columns, fetches the current state through the config's IPC client and wraps each
 * result item in a MyListItem row. SynchronizePointerObject swaps the container and config without
 * reloading. MySectionFactory picks how cells draw: the image column paints the monitor state icon
 * and the gauge column paints an expiration bar from the certificate and the config's Days. A
 * double-click, a right-click menu or the Edit.Properties command opens the certificate dialog for
 * the first selected row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Templates.DigitalSignatureExpiration;

namespace ServerManager.Lib.Monitors.DigitalSignatureExpiration
{
    /// <summary>
    /// The Column objects are built once in the constructor. RefreshState only clears them and adds
    /// them back to the Columns collection, in a layout that depends on the config.
    /// </summary>
    public class DigitalSignatureExpirationListViewCtrl : ListControl
    {
        /// <summary>
        /// Every column accessor casts its item to MyListItem, so each row handed to this list must
        /// be a MyListItem.
        /// </summary>
        Column imgClm, maskClm, nameClm, extDateClm, gaugeClm, messageClm, issuedToClm, issuedByClm;
        /// <summary>
        /// Set by Initialize or SynchronizePointerObject. RefreshState dereferences both container
        /// and cfg, so one of those methods must run before it.
        /// </summary>
        HostTemplateContainer container;
        DigitalSignatureExpirationTemplateCfg cfg;

        public DigitalSignatureExpirationListViewCtrl()
        {
            this.SeparatorColor = Color.Silver;

            this.MouseUp += new MouseEventHandler(lst_MouseUp);
            this.RowDoubleClicked += new EventHandler(lst_RowDoubleClicked);

            // Must be set for the image and gauge columns to get custom painting. MySectionFactory
            // matches the column names "img" and "gauge".
            this.SectionFactory = new MySectionFactory();

            // The image column's value is the MonitorState, which MonitorStateCellSection turns
            // into an icon. Its header shows an icon instead of text and keeps a 20-pixel width.
            this.imgClm = new Column("img", "Image", 20, new ColumnItemValueAccessor(delegate(object item)
            { return ((MyListItem)item).MonitorState; }));
            imgClm.IsFixedWidth = true;
            imgClm.ShowHeaderSortArrow = false;
            imgClm.ShowHeaderText = false;
            imgClm.IsFixedWidth = true;
            imgClm.HeaderIcon = ServerManager.Lib.Properties.Resources.priority;

            this.maskClm = new Column("mask", "Mask", 150, new ColumnItemValueAccessor(delegate(object item)
            { return ((MyListItem)item).ResultItem.Key; }));
            this.nameClm = new Column("name", "Filename", 150, new ColumnItemValueAccessor(delegate(object item)
            { return ((MyListItem)item).ResultItem.FileName; }));
            // Sorting uses the DateTime value while the cell shows the formatted string. With no
            // certificate the value is DateTime's default and the text is empty.
            this.extDateClm = new Column("expDate", "Expiration Date", 150, new ColumnItemValueAccessor(delegate(object item)
            { return ((MyListItem)item).ResultItem.ExpirationDate; }));
            this.extDateClm.ColumnItemFormattedAccessor = new ColumnItemValueAccessor(delegate(object item)
            { return ((MyListItem)item).ResultItem.ExpirationDateString; });
            // The gauge column's value is the expiration date's Ticks, so the column orders by
            // expiry. The visible bar is drawn by GaugeCellSection.
            this.gaugeClm = new Column("gauge", "Gauge", 200, new ColumnItemValueAccessor(delegate(object item)
            { return ((MyListItem)item).ResultItem.ExpirationDate.Ticks; }));
            this.messageClm = new Column("message", "Message", 150, new ColumnItemValueAccessor(delegate(object item)
            { return ((MyListItem)item).ResultItem.Message; }));
            this.issuedToClm = new Column("issuedTo", "Issued To", 150, new ColumnItemValueAccessor(delegate(object item)
            { return ((MyListItem)item).ResultItem.IssuedTo; }));
            this.issuedByClm = new Column("issuedBy", "Issued By", 150, new ColumnItemValueAccessor(delegate(object item)
            { return ((MyListItem)item).ResultItem.IssuedBy; }));
        }

        /// <summary>
        /// Stores the container and fills the list at once. SynchronizePointerObject below does the
        /// same assignment without reloading rows.
        /// </summary>
        public void Initialize(HostTemplateContainer container)
        {
            this.container = container;
            this.cfg = (DigitalSignatureExpirationTemplateCfg)container.TemplateCfg.BaseCfg;
            this.RefreshState();
        }

        /// <summary>
        /// Points the control at a new container and config without touching the rows; the next
        /// RefreshState uses the new values.
        /// </summary>
        public void SynchronizePointerObject(HostTemplateContainer container)
        {
            this.container = container;
            this.cfg = (DigitalSignatureExpirationTemplateCfg)container.TemplateCfg.BaseCfg;
        }

        /// <summary>
        /// Rows, grouping and columns are all cleared first, so repeated calls never duplicate
        /// columns or groups.
        /// </summary>
        public void RefreshState()
        {
            this.ClearItems();

            this.Columns.GroupedItems.Clear();
            this.Columns.Clear();

            Column[] cols = null;
            // With search criteria, rows are grouped by mask and the mask column is left out of
            // the flat list. That gives 7 columns here against 8 in the other branch.
            if (cfg.ContainsSearchCriteria)
            {
                Columns.GroupedItems.Add(maskClm);
                cols = new Column[] { imgClm, nameClm, extDateClm, gaugeClm, 
                    messageClm, issuedToClm, issuedByClm };
            }
            else
            {
                cols = new Column[] { imgClm, maskClm, nameClm, extDateClm, gaugeClm, 
                    messageClm, issuedToClm, issuedByClm };
            }
            this.Columns.AddRange(cols);

            // Fetches the current state over IPC for this host and template. The casts require the
            // state's result to be a DigitalSignatureExpirationResult.
            StateDat stateDat = (StateDat)cfg.Dats.IpcClient.GetMonitorStateDat(container.HostCfg, 
                container.TemplateCfg);
            DigitalSignatureExpirationResult result = (DigitalSignatureExpirationResult)stateDat.Result;

            List<MyListItem> items = new List<MyListItem>();
            foreach (DigitalSignatureExpirationResultItem resultItem in result.Items)
            {
                items.Add(new MyListItem(cfg, resultItem));
            }

            this.AddItems(items, true);
            // Only the columns placed in cols are resized. In the grouped case that excludes the
            // mask column.
            this.SizeColumnsToFit(cols);
        }

        /// <summary>
        /// An exception from opening the dialog is shown in a message box rather than escaping the
        /// event handler.
        /// </summary>
        void lst_RowDoubleClicked(object sender, EventArgs e)
        {
            try
            {
                ViewProperties();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        void lst_MouseUp(Object sender, MouseEventArgs e)
        {
            try
            {
                // The menu appears only on a right-click with at least one row selected, because
                // its only command acts on the selection.
                if (e.Button == MouseButtons.Right && this.SelectedItems.Count > 0)
                    ShowPopup(GetPopupButtons());
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles a command routed from the main form's bar manager. It returns true only for
        /// Edit.Properties, telling the caller the command was handled here.
        /// </summary>
        public bool CommandClick(BarCommandLinkEventArgs e)
        {
            string cmdName = e.Command.FullName;

            if (cmdName == "Edit.Properties")
            {
                this.ViewProperties();
                return true;
            }

            return false;
        }


        BarCommandLink GetBarButtonLink(string key)
        {
            // Looks up the command by key in the main form's shared command collection. The cast
            // requires that command to be a BarButtonCommand.
            return new BarButtonLink((BarButtonCommand)MainFormHelper.IMainForm.BarManager.Commands[key]);
        }

        List<BarCommandLink> GetPopupButtons()
        {
            return new List<BarCommandLink> { GetBarButtonLink("Edit.Properties") };
        }

        void ShowPopup(List<BarCommandLink> cmds)
        {
            // The menu is registered with the bar manager only for the call to Show and is removed
            // right after Show returns.
            PopupMenu popupMenu = new PopupMenu("Popup");
            popupMenu.CommandLinks.AddRange(this.GetPopupButtons().ToArray());
            MainFormHelper.IMainForm.BarManager.PopupMenus.Add(popupMenu);
            popupMenu.Show(this, MousePosition, false);
            MainFormHelper.IMainForm.BarManager.PopupMenus.Remove(popupMenu);
        }

        /// <summary>
        /// Only the first selected row is shown; the break ends the loop after one iteration.
        /// </summary>
        void ViewProperties()
        {
            foreach (RowIdentifier ri in this.SelectedItems)
            {
                X509Certificate2UI.DisplayCertificate(((MyListItem)ri.Items[0]).Cert);
                break;
            }
        }

        /// <summary>
        /// Chooses the cell painter by column name, so renaming the "img" or "gauge" column changes
        /// how that column draws.
        /// </summary>
        class MySectionFactory : SectionFactory
        {
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                if (hcs.Column.Name == "img")
                    return new MonitorStateCellSection(host, hcs, item);
                else if (hcs.Column.Name == "gauge")
                    return new GaugeCellSection(host, hcs, item);
                else
                    return new CellSection(host, hcs, item);
            }
        }

        /// <summary>
        /// Row object that pairs one result item with the template config, so the painters can
        /// reach both the certificate and the config's Days. Cert is taken from the result item
        /// once, at construction.
        /// </summary>
        public class MyListItem : IComparable
        {
            public DigitalSignatureExpirationTemplateCfg Cfg;
            public DigitalSignatureExpirationResultItem ResultItem;
            public X509Certificate2 Cert;

            public MyListItem(DigitalSignatureExpirationTemplateCfg cfg, DigitalSignatureExpirationResultItem resultItem)
            {
                this.Cfg = cfg;
                this.ResultItem = resultItem;
                this.Cert = resultItem.Cert;
            }

            public MonitorStates MonitorState
            {
                get { return ResultItem.MonitorState; }
            }

            public string Message
            {
                get { return ResultItem.Message; }
            }

            public override string ToString()
            {
                return string.Format("");
            }

            public virtual int CompareTo(object obj)
            {
                return 0;
            }
        }

        class MonitorStateCellSection : CellSection
        {
            public MonitorStateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
            }

            /// <summary>
            /// Draws the state icon 2 pixels in from the cell's left edge, at its top.
            /// </summary>
            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                Image image = ImageIndexHelper.GetMonitorImage(((MyListItem)Item).MonitorState);
                gs.Graphics.DrawImage(image, this.HostBasedRectangle.X + 2, this.HostBasedRectangle.Y);
            }
        }

        class GaugeCellSection : CellSection
        {
            public GaugeCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
            }

            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                MyListItem listItem = (MyListItem)Item;
                // A row without a certificate leaves the gauge cell blank.
                if (listItem.Cert != null)
                {
                    // The bitmap is generated at the cell's size with an origin of (0,0), then
                    // drawn at the cell's host position. The using block disposes it after
                    // drawing.
                    Rectangle hostRect = new Rectangle(new Point(), this.HostBasedRectangle.Size);
                    using (Bitmap bmp = BarGaugeHelper.GenerateExpirationBitmap(gs.Graphics, hostRect,
                        listItem.Cfg.Days, listItem.Cert))
                    {
                        if (bmp != null)
                            gs.Graphics.DrawImage(bmp, this.HostBasedRectangle.X, this.HostBasedRectangle.Y);
                    }
                }
            }
        }
    }
}
