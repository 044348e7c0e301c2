/*
 * Tree nodes for watching syslog traffic. RealTimeSyslogViewModel sits under a host and takes an
 * id derived from that host's id. It starts watching that host's syslog when selected, passing
 * false, and when its detail or Watch menu item is used, passing true.
 * SyslogServerRealTimeViewTreeNode is the real-time view under the syslog server and uses the
 * fixed viewer id. Expanding it, selecting it or choosing Watch opens its detail view. Both nodes
 * always show a one-item context menu.
 */
using XPlatformShared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using XPlatformShared.Protocols;
using XPlatformShared.Formatting;

namespace ServerManagerLibrary
{
    public class RealTimeSyslogViewModel : TreeNodeViewModel, IHostViewModel
    {
        public HostModel HostModel
        {
            get;
            private set;
        }

        #region Constructors

        public RealTimeSyslogViewModel(TreeNodeViewModel parent, HostModel hostModel)
            : base(parent, true)
        {
            this.HostModel = hostModel;
            ImageStyle = "LogTreeNodeStyle";
        }

        #endregion

        #region Id

        public override uint Id
        {
            get
            {
                // Offsets the shared viewer id by the host id so each host's viewer node gets its
                // own id; for host id 7 the id is SYSLOG_VIEWER + 7. Values given to the setter
                // are discarded.
                return ViewIds.SYSLOG_VIEWER + this.HostModel.Id;
            }
            set
            {

            }
        }

        #endregion

        #region Text

        public override string Text
        {
            get
            {
                return Resources.SYSLOG_VIEWER;
            }
        }
        #endregion

        #region IsSelected

        /// <summary>
        /// Errors from starting the watch are shown to the user instead of propagating out of
        /// selection.
        /// </summary>
        protected override void OnIsSelected()
        {
            try
            {
                MainViewModel.Instance.WatchSyslog(this, false);
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        #endregion

        #region ViewDetail

        public override void ViewDetail()
        {
            MainViewModel.Instance.WatchSyslog(this, true);
        }
        #endregion

        #region Close

        /// <summary>
        /// After the base close, the node is also removed from the main view's tree items.
        /// </summary>
        public override void Close()
        {
            base.Close();
            MainViewModel.Instance.CloseTreeNodeItem(this);
        }
        #endregion

        #region DetailTitle

        /// <summary>
        /// Combines the HOST resource with the parent node's string form.
        /// </summary>
        public string DetailTitle => $"{Resources.HOST}: {Parent}";

        #endregion

        #region MenuItems

        public override bool MenuItemVisibility
        {
            get
            {
                return true;
            }
        }

        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                // A new menu collection and command are built on each read.
                return new ObservableCollection<MenuItemModel>
                {
                    new MenuItemModel(Resources.MENU_ITEM_WATCH, "VectorBinocularsMenuItemStyle", new Command(Watch))
                };
            }
        }

        public void Watch(object sender)
        {
            ViewDetail();
        }

        #endregion
    }

    public class SyslogServerRealTimeViewTreeNode : TreeNodeViewModel
    {
        #region Constructors

        public SyslogServerRealTimeViewTreeNode()
            : base(false)
        {
            ImageStyle = "SyslogServerTreeNodeStyle";
            Text = Resources.SYSLOG_SERVER_REAL_TIME_VIEWER;
        }

        #endregion

        #region Id

        public override uint Id
        {
            get
            {
                // Always returns the plain SYSLOG_VIEWER id. The setter passes values to the base,
                // but this getter does not read them back, unlike the per-host node, which offsets
                // the id by host id.
                return ViewIds.SYSLOG_VIEWER;
            }
            set
            {
                base.Id = value;
            }
        }

        #endregion

        #region IsSelected/IsExpanded

        /// <summary>
        /// Expanding and selecting both open this node's detail. Failures are shown to the user
        /// instead of being thrown.
        /// </summary>
        protected override void OnIsExpanded()
        {
            try
            {
                MainViewModel.Instance.ViewDetail(this);
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        protected override void OnIsSelected()
        {
            try
            {
                MainViewModel.Instance.ViewDetail(this);
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }
        #endregion

        #region MenuItems

        public override bool MenuItemVisibility
        {
            get
            {
                return true;
            }
        }

        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                return new ObservableCollection<MenuItemModel>(new List<MenuItemModel>
                {
                    new MenuItemModel(Resources.MENU_ITEM_WATCH, "VectorBinocularsMenuItemStyle", new Command(Watch))
                });
            }
        }

        /// <summary>
        /// Opens the detail directly, whereas the per-host node goes through ViewDetail to
        /// WatchSyslog.
        /// </summary>
        public void Watch(object sender)
        {
            MainViewModel.Instance.ViewDetail(this);
        }
        #endregion
    }
}
