/*
 * Represents the 'Text Logs' folder that holds the consolidated text logs of one host under a log
 * repository, with one TextLogTreeNode per log name. RefreshState asks the enclosing
 * LogRepositoryTreeNode for the host's log names, and RefreshChildren reconciles the child nodes
 * with them. Folder commands act on all children at once: merge, save, e-mail and delete, where
 * delete also removes the folder itself. The data provider is kept here and pushed down to every
 * child by SynchronizePointerObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.LogRepository;


namespace ServerManager.Lib.TreeNodes
{
    public class TextLogsTreeNode : BaseTreeNode
    {
        // CONSTANTS
        public const String TEXT = "Text Logs";

        // MEMBERS
        private String host;
        /// <summary>
        /// This provider is passed to each new child and is named in the empty-folder error raised
        /// by GetRepLogs.
        /// </summary>
        private DataProviderCfg dataProviderCfg;

        // CONSTRUCTORS
        public TextLogsTreeNode(Dats dats, IMainForm mainForm, 
                               DataProviderCfg dataProviderCfg, String host) : 
            base(dats, mainForm) 
        {
            this.dataProviderCfg = dataProviderCfg;
            this.host = host;
            this.Text = TEXT;
            ImageIndex = SelectedImageIndex = (int)ImageIndexes.FOLDER;
        }

        // METHODS
        public override bool IsRepresentativeOf(object obj)
        {
            // The folder is found by type rather than by name: only typeof(TextLogsTreeNode)
            // matches.
            Type z = obj as Type;
            if (z == null)
                return false;

            if (z == typeof(TextLogsTreeNode))
                return true;

            return false;
        }

        // OVERRIDES
        public override void ShowPopupMenu() { mainForm.ShowPopup(GetPopupCommands()); }
        private List<BarCommandLink> GetPopupCommands()
        {
            return new List<BarCommandLink>() 
            {
                mainForm.GetBarButtonLink("Logs.Merge"),
                mainForm.GetBeginBarButtonLink("Logs.SaveLogsAs"),
                mainForm.GetBarButtonLink("Logs.EmailLogs"),
                mainForm.GetBeginBarButtonLink("Edit.Delete")  
            };
        }
        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            if (base.CommandClick(e))
                return true;

            switch (e.Command.FullName)
            {
                case "Logs.Merge": Merge(); return true;
                case "View.Refresh": RefreshState(); return true;
                case "Edit.Delete": Delete(); return true;
                case "Logs.SaveLogsAs": SaveLogsAs(); return true;
                case "Logs.EmailLogs": EmailLogs(); return true;
            }

            return false;
        }
        public void RefreshChildren(List<String> names)
        {
            List<BaseTreeNode> itemsToRemove = null;
            foreach (object i in Nodes)
            {
                TextLogTreeNode node = i as TextLogTreeNode;
                if (node != null)
                {
                    // Matching for removal is exact and case-sensitive, unlike the
                    // case-insensitive match that ContainsRepresentative uses when adding.
                    bool found = false;
                    foreach (String name in names)
                    {
                        if (name == node.Text)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        if (itemsToRemove == null) 
                            itemsToRemove = new List<BaseTreeNode>();
                        itemsToRemove.Add(node);
                    }
                }
            }

            if (itemsToRemove != null)
                RemoveNodes(itemsToRemove);

            List<TextLogTreeNode> itemsToAdd = null;
            foreach (String name in names)
            {
                // Adding runs after removal. With children {a.log, b.log} and names {b.log,
                // c.log}, a.log is removed and only c.log is created. ContainsRepresentative sees
                // only nodes already in the tree, not those queued in itemsToAdd.
                if (!ContainsRepresentative(name))
                {
                    if (itemsToAdd == null)
                        itemsToAdd = new List<TextLogTreeNode>();
                    itemsToAdd.Add(new TextLogTreeNode(dats, mainForm, dataProviderCfg, host, name));
                }
            }

            if (itemsToAdd != null)
            {
                // New children are sorted by log name, then cast to BaseTreeNode for AddNodeRange.
                IEnumerable<BaseTreeNode> sorted = itemsToAdd.OrderBy(i => i.Text).Select(i => (BaseTreeNode)i);
                AddNodeRange(sorted.ToList());
            }
        }
        public override void RefreshState()
        {
            // Without an enclosing LogRepositoryTreeNode the refresh does nothing.
            LogRepositoryTreeNode logRepo = GetParent(typeof(LogRepositoryTreeNode)) as LogRepositoryTreeNode;
            if (logRepo != null)
                RefreshChildren(logRepo.GetTextLogNames(host, true));
        }
        public void SynchronizePointerObject(DataProviderCfg cfg)
        {
            dataProviderCfg = cfg;
            // Every child is cast to TextLogTreeNode, so the folder is expected to hold only log
            // nodes.
            foreach (object i in Nodes)
                ((TextLogTreeNode)i).SynchronizePointerObject(cfg);
        }
        private void SaveLogsAs()
        {
            (new SaveLogsAsForm(dats, GetRepLogs())).ShowDialog(TreeView);
        }
        private void EmailLogs()
        {
            (new EmailLogsForm(dats, GetRepLogs())).ShowDialog(this.TreeView);
        }
        private List<IRepositoryTextLog> GetRepLogs()
        {
            List<IRepositoryTextLog> repLogs = new List<IRepositoryTextLog>();
            foreach (object i in Nodes)
            {
                TextLogTreeNode node = i as TextLogTreeNode;
                if (node != null)
                    repLogs.Add(TextLogRepositoryFactory.Create(node.RepositoryLogId));
            }

            // An empty folder raises an error naming the provider and host, so Save and E-mail
            // never open their forms with nothing to act on.
            if (repLogs.Count == 0)
                throw new Exception(String.Format("Sorry there are no consolidated logs under '{0}\\{1}'.", dataProviderCfg.Name, host));

            return repLogs;
        }
        private void Delete()
        {
            List<RepositoryTextLogId> logIds = new List<RepositoryTextLogId>();
            foreach (object i in Nodes)
            {
                TextLogTreeNode node = i as TextLogTreeNode;
                if (node != null)
                    logIds.Add(node.RepositoryLogId);
            }

            // An empty folder has nothing to delete in the repository, so it is only removed from
            // the tree.
            if (logIds.Count <= 0)
            {
                Remove();
                return;
            }

            try
            {
                DeleteObjectHelper helper = new DeleteObjectHelper(dats);
                // All logs are deleted in one call, and the folder leaves the tree only if that
                // call returns true. Any failure is shown in a message box.
                if (helper.DeleteConsolidatedLogs(dataProviderCfg, logIds))
                    Remove();
            }
            catch (System.Exception e)
            {
                CBMessageBox.Show(e);
            }
        }
        private void Merge() 
        {
            List<RepositoryTextLogId> logIds = new List<RepositoryTextLogId>();
            // Each child is cast directly rather than filtered as in GetRepLogs and Delete, and
            // the list is passed on even when the folder has no children.
            foreach (TextLogTreeNode i in Nodes)
                logIds.Add(i.RepositoryLogId);

            Views.TextLogs.TextLogConsolidationCtrl.Merge(
                dats, logIds, TreeView);
        }
    }
}
