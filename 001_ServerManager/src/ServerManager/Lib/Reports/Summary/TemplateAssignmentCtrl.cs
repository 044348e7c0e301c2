/*
 * Edits the template and template-group assignments of one or more summary report configurations
 * at once. Initialize must run before Values is set, because filling the two child selectors looks
 * ids up in the stored data. Setting Values fills both selectors with the union of ids found
 * across all configurations, each with a check state. The selectors then call back into the
 * IGroupsCfgImpl and ITemplatesCfgImpl methods here. Each callback applies its add, remove or
 * clear to every configuration in the list and then raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Reports.Summary
{
    public partial class TemplateAssignmentCtrl : CBCtrl, IGroupsCfgImpl, ITemplatesCfgImpl
    {
        #region Variables

        /// <summary>
        /// Resolves template and group ids to their objects; it stays null until Initialize runs.
        /// </summary>
        private Dats dats;
        /// <summary>
        /// Holds the configurations being edited together; every callback loops over it and will
        /// throw if it is still null.
        /// </summary>
        private List<SummaryReportCfg> cfgs;
 
        #endregion

        #region Events

        /// <summary>
        /// Raised after each change made through the callbacks, but not when Values is assigned.
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion

        #region Constructors

        public TemplateAssignmentCtrl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        public void Initialize(Dats dats)
        {
            this.dats = dats;
            // Passing this as the callback target routes the group selector's edits to AddGroup,
            // RemoveGroup and ClearGroups below.
            selectGroupsCtrl.Initialize(dats, typeof(TemplateGroupCfg), this);
            selectTemplatesCtrl.Initialize(dats, this);
        }

        #endregion
 
        #region Private Methods
 
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<SummaryReportCfg> Values
        {
            set
            {
                // A null list is stored but returns before repopulating, so the selectors keep
                // showing their previous items.
                cfgs = value;
                if (cfgs == null)
                    return;
                PopulateControls();
            }
        }

        private void PopulateControls()
        {
            // With one configuration, every listed id comes from that configuration, so every
            // group check state is Checked and the boxes are hidden; mixed states can only arise
            // with two or more.
            selectGroupsCtrl.ShowCheckBoxes = cfgs.Count > 1;
            selectGroupsCtrl.Value = GetGroupCfgItems(selectGroupsCtrl);
            selectTemplatesCtrl.ShowCheckBoxes = cfgs.Count > 1;
            selectTemplatesCtrl.Values = GetTemplateCfgItems();
        }
 
        #region ITemplatesCfgImpl
 
        public void AddTemplate(object sender, uint id)
        {
            foreach (SummaryReportCfg cfg in cfgs)
                cfg.TemplatesCfg.AddId(id);
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        public void AddTemplates(object sender, List<TemplateCfg> templateCfgs)
        {
            // Each chosen template id is added to every configuration, so after this call every
            // configuration holds all of them.
            foreach (SummaryReportCfg cfg in cfgs)
                foreach (TemplateCfg templateCfg in templateCfgs)
                    cfg.TemplatesCfg.AddId(templateCfg.Id);
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        public void RemoveTemplate(object sender, uint id)
        {
            foreach (SummaryReportCfg cfg in cfgs)
                cfg.TemplatesCfg.RemoveId(id);          
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        public void ClearTemplates(object sender)
        {
            foreach (SummaryReportCfg cfg in cfgs)
                cfg.TemplatesCfg.Clear();
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        public List<TemplateCfgItem> GetTemplateCfgItems(object sender)
        {
            return GetTemplateCfgItems();
        }

        /// <summary>
        /// Builds the union of template ids across all configurations and drops ids with no
        /// template in the data store. The check state for each id comes from the template itself,
        /// and the list is sorted by template name.
        /// </summary>
        private List<TemplateCfgItem> GetTemplateCfgItems()
        {
            // get distinct template ids
            IEnumerable<uint> distinctIds = cfgs.SelectMany(i => i.TemplatesCfg.Ids, (i, n) => n).Distinct();
            // get template assignments into a list
            IEnumerable<FkIdsCfg> templatesCfg = cfgs.Select(i => i.TemplatesCfg);
            List<TemplateCfgItem> templateCfgItems = new List<TemplateCfgItem>();
            foreach (uint id in distinctIds)
            {
                TemplateCfg templateCfg = dats.TemplatesDat.GetItem(id);
                if (templateCfg != null)
                    templateCfgItems.Add(new TemplateCfgItem(templateCfg, templateCfg.GetCheckState(templatesCfg.ToList())));
            }

            return templateCfgItems.OrderBy(i => i.TemplateCfg.Name).ToList();
        }
 
        #endregion
 
        #region IGroupsCfgImpl

        public void AddGroup(object sender, BaseGroupCfg groupCfg)
        {
            foreach (SummaryReportCfg cfg in cfgs)
                cfg.TemplateGroupsCfg.AddId(groupCfg.Id);
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        public void RemoveGroup(object sender, BaseGroupCfg groupCfg)
        {
            foreach (SummaryReportCfg cfg in cfgs)
                cfg.TemplateGroupsCfg.RemoveId(groupCfg.Id);
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        public void ClearGroups(object sender)
        {
            foreach (SummaryReportCfg cfg in cfgs)
                cfg.TemplateGroupsCfg.Clear();
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        /// <summary>
        /// Gets a list of group configurations and their associations with the cfgs.
        /// </summary>
        public List<GroupCfgItem> GetGroupCfgItems(object sender)
        {
            // get distinct group ids
            IEnumerable<uint> distinctIds = cfgs.SelectMany(i => i.TemplateGroupsCfg.Ids, (i, n) => n).Distinct();
            // get group assignments into a list
            IEnumerable<FkIdsCfg> groupsCfg = cfgs.Select(i => i.TemplateGroupsCfg);
            List<GroupCfgItem> groupCfgItems = new List<GroupCfgItem>();
            foreach (uint id in distinctIds)
            {
                BaseGroupCfg bgroupCfg = dats.TemplateGroupsDat.GetItem(id);
                if (bgroupCfg != null)
                    groupCfgItems.Add(new GroupCfgItem(bgroupCfg, GetCheckState(bgroupCfg, groupsCfg.ToList())));
            }

            return groupCfgItems.OrderBy(i => i.GroupCfg.Name).ToList();
        }

        /// <summary>
        /// Returns Checked when every configuration holds the group id and Unchecked when none
        /// does, including an empty list. Otherwise it returns Indeterminate; for example, with the
        /// id present in the first configuration and absent in the second, the second pass sets
        /// both flags.
        /// </summary>
        private CheckState GetCheckState(BaseGroupCfg groupCfg, List<FkIdsCfg> groupsCfg)
        {
            bool containsFalse = false;
            bool containsTrue = false;
            CheckState state = CheckState.Unchecked;

            // test against group configuration Ids to determine the check state
            foreach (FkIdsCfg cfg in groupsCfg)
            {
                if (cfg.ContainsId(groupCfg.Id))
                {
                    containsTrue = true;
                    state = CheckState.Checked;
                }
                else 
                {
                    containsFalse = true;
                    state = CheckState.Unchecked;
                }
                // The mixed state cannot change after this, so the loop stops early rather than
                // letting a later configuration overwrite it with Checked or Unchecked.
                if (containsTrue && containsFalse)
                {
                    state = CheckState.Indeterminate;
                    break;
                }
            }
            return state;
        }

        #endregion
 
        #endregion
    }
}
