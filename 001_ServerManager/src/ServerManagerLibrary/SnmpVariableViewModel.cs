/*
 * Tree node for one SNMP variable in the SNMP browser document, labelled with the MIB caption for
 * its OID and exposing its value and data type as text. Selection is forwarded to the document
 * unless the node is used as a list-view item, and the copy and new-template menu actions also go
 * to the document. FindOidTreeNode searches a tree of such nodes for an exact OID by following
 * prefix matches downward.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace ServerManagerLibrary
{
    public class SnmpVariableViewModel : TreeNodeViewModel
    {
        public SnmpBrowserDocViewModel DocumentVM;
        public SnmpVariableModel Model { get; set; }
        public bool IsListViewItem { get; set; }

        public SnmpVariableViewModel(SnmpBrowserDocViewModel docVM, SnmpVariableModel model) : base(true)
        {
            DocumentVM = docVM;
            Model = model;
            Text = SnmpMibDefinitions.Caption(model.Oid);
            this.ImageStyle = "FolderTreeNodeStyle";
        }

        public string Oid
        {
            get
            {
                return Model.Oid;
            }
        }

        protected override void OnIsExpanded()
        {
            // Swaps between the open and closed folder icons to match the expanded state.
            ImageStyle = IsExpanded ? "FolderTreeNodeStyleOpen" : "FolderTreeNodeStyle";
        }

        public override string ToString()
        {
            return Model.Oid + ", " + Text + ", " + Value + ", " + DataType;
        }

        protected override void OnIsSelected()
        {
            // Nodes shown as list items don't report selection to the document.
            if (!IsListViewItem)
            {
                DocumentVM.OnIsSelected(this);
            }
        }

        public string DataType
        {
            get
            {
                return Model.DataType.ToString();
            }
        }

        public string Value
        {
            get
            {
                // Picks the typed field matching DataType; e.g. an Int32 variable shows IntValue
                // as text, and any type not listed returns null.
                switch (Model.DataType)
                {
                    case EvriVio.SnmpDataTypes.ObjectIdentifier:
                    case EvriVio.SnmpDataTypes.String:
                    case EvriVio.SnmpDataTypes.IPAddress:
                        return Model.StringValue;

                    case EvriVio.SnmpDataTypes.Int32:
                        return Model.IntValue.ToString();

                    case EvriVio.SnmpDataTypes.UInt32:
                        return Model.UIntValue.ToString();

                    case EvriVio.SnmpDataTypes.UInt64:
                        return Model.ULongValue.ToString();

                    case EvriVio.SnmpDataTypes.TimeSpan:
                        return Model.TimeSpanValue.ToString();
                }

                return null;
            }
        }

        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                return new ObservableCollection<MenuItemModel>()
                {
                    new MenuItemModel(Resources.MENU_ITEM_NEW_SNMP_GET_MONITOR_TEMPLATE, "VectorPlusMenuItemStyle", DocumentVM.NewCommand),
                    new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(Copy), Resources.MENU_ITEM_COPY_SHORTCUT)
                };
            }
        }

        public override void Copy(object sender)
        {
            DocumentVM.Copy(sender);
        }

        public static SnmpVariableViewModel FindOidTreeNode(ObservableCollection<TreeNodeViewModel> Children, string oid)
        {
            // A null OID, like a search with no match, returns null.
            if (oid == null)
            {
                return null;
            }

            // Descends only into nodes whose OID is a string prefix of the target; e.g. searching
            // 1.3.6.1.2 enters 1.3.6, and if that subtree has no match the loop moves on to the
            // next sibling.
            foreach (var child in Children)
            {
                // Children that are not SnmpVariableViewModel become null here and are skipped.
                var node = child as SnmpVariableViewModel;

                if (node != null && oid.StartsWith(node.Oid))
                {
                    if (node.Oid == oid)
                    {
                        return node;
                    }

                    node = FindOidTreeNode(child.Children, oid) as SnmpVariableViewModel;
                    if (node != null)
                    {
                        return node;
                    }
                }
            }

            return null;
        }

    }
}
