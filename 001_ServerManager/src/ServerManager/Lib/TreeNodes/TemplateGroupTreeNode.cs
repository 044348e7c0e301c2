using System;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.TreeNodes {
    /// <summary>
    /// Group node for templates; the overrides tell the shared group logic which dats, node types
    /// and commands to use. Without a main form (mainForm null) it serves the template pickers.
    /// </summary>
    public class TemplateGroupTreeNode : BaseGroupTreeNode {
        public TemplateGroupTreeNode(IMainForm mainForm, TemplateGroupCfg cfg)
            : base(mainForm, cfg) {
            SelectedImageIndex = ImageIndex = 36;
        }

        public TemplateGroupCfg TemplateGroupCfg { get { return cfg as TemplateGroupCfg; } }

        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, BaseTreeNode sourceTN) {
            return new TemplateTreeNode(mainForm, ((TemplateTreeNode)sourceTN).Cfg, this);
        }

        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, BasePkIdCfg cfg) {
            return new TemplateTreeNode(mainForm, (TemplateCfg)cfg, this);
        }

        protected override BaseGroupTreeNode CreateObjectGroupTreeNode(IMainForm mainForm, BaseGroupCfg groupCfg) {
            return new TemplateGroupTreeNode(mainForm, (TemplateGroupCfg)groupCfg);
        }

        protected override BaseGroupsDat GroupsDat { get { return this.cfg.Dats.TemplateGroupsDat; } }

        protected override BaseGroupAssignmentsDat ObjectDat { get { return this.cfg.Dats.TemplatesDat; } }

        protected override string NewObjectToolbarName { get { return "File.NewTemplate"; } }

        protected override Type ObjectTreeNodeType { get { return typeof(TemplateTreeNode); } }

        protected override Type ParentObjectTreeNodeType { get { return typeof(TemplateGroupTreeNode); } }

        protected override bool ShowPasteCommand {
            get { return (Clipboard.GetDataObject() ?? new DataObject()).GetData(typeof(TemplateCfg)) is TemplateCfg; }
        }

        protected override void Copy() {
            Clipboard.SetData(typeof(TemplateGroupCfg).ToString(), this.cfg);
        }

        protected override void Delete() {
            // Id 0 is the root group shown by TemplatesTreeNode, so it may not be deleted.
            if (cfg.Id == 0) throw new Exception(string.Format("The '{0}' node cannot be deleted.", Text));

            new DeleteObjectHelper(this.dats).DeleteGroup(TemplateGroupCfg);
        }

        /// <summary>
        /// A copied template from this server is linked to this group or copied into it (Yes
        /// copies, No links); one from another server is always copied.
        /// </summary>
        protected override void Paste() {
            if (Clipboard.GetData(typeof(TemplateGroupCfg).ToString()) is TemplateGroupCfg)
                throw new Exception(Resources.POPUP_UNABLE_PASTE_GROUP_OF_SAME_TYPE);
            TemplateCfg templateCfg = Clipboard.GetData(typeof(TemplateCfg).ToString()) as TemplateCfg;
            if (templateCfg == null) return;

            bool copy = true;
            if (templateCfg.IpcServerCfgId == dats.IpcClient.Id && !templateCfg.GroupAssignmentsCfg.IsLinkedToGroup(cfg.Id)) {
                switch (CBMessageBox.AskYesQuestion(string.Format("Would you like to create a copy of the '{1}' template or would you like to link the '{1}' template to the '{0}' group.  Click Yes to create a copy or No to create a link.", cfg.Name, templateCfg.Name))) {
                    case DialogResult.Yes:
                        break;
                    case DialogResult.No:
                        copy = false;
                        break;
                    default:
                        return;
                }
            }
            if (copy) {
                TemplateCfg newCfg = new TemplateCfg(dats, templateCfg, true);
                newCfg.GroupAssignmentsCfg.MoveGroup(0, cfg.Id);
                dats.TemplatesDat.SetItem(newCfg, true);
            } else {
                templateCfg.GroupAssignmentsCfg.AddGroup(cfg.Id);
                if (templateCfg.IsDirty) dats.TemplatesDat.SetItem(templateCfg, true);
            }
            if (!Expanded) Expand();
        }
    }
}
