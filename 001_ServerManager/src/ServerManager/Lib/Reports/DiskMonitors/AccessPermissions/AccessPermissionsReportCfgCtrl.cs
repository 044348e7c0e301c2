/*
 * Binds a set of access-permission report configurations to the check boxes laid out in the
 * designer part, so one panel edits several configs at once. Assigning Value or Values filters the
 * base class's config list down to AccessPermissionsReportCfg objects. PopulateControls then reads
 * their options into the boxes while the initialized flag is false, so the CheckStateChanged
 * handlers ignore those changes made by code. After that, each handler writes its box's state into
 * the OptionsCfg of every config in typeCfgs and then raises OnValueChanged; the state goes either
 * into a bool property or into one flag of AceMaskFilter. The Select All and De-Select All buttons
 * drive those same handlers by toggling every box in the permissions group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports.DiskMonitors.AccessPermissions
{
    public partial class AccessPermissionsReportCfgCtrl : BaseReportTypeCfgCtrl
    {
        /// <summary>
        /// Builds the child controls only; typeCfgs stays empty until Value or Values is assigned,
        /// so any handler that runs before then changes no config.
        /// </summary>
        public AccessPermissionsReportCfgCtrl()
        {
            // InitializeComponent attaches every CheckStateChanged and Click handler below, so
            // from here on any change to a box reaches its handler.
            this.InitializeComponent();
        }

        /// <summary>
        /// Hidden from the designer's serializer and from the property grid, so the forms designer
        /// does not write a config list into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override List<ReportCfg> Values
        {
            // Multi-selection entry point: the base handles the new list first, then the filter
            // reads back from cfgs.
            set
            {
                // Runs before the filter so that cfgs is read after the base has handled the new
                // value; with the order swapped, typeCfgs could be built from the previous
                // selection.
                base.Values = value;
                // Keeps only configs whose BaseCfg is an AccessPermissionsReportCfg, so other
                // report types in a mixed selection are neither shown nor edited here. The is test
                // before the as cast keeps nulls out of the list. For example, three selected
                // configs of which one is another report type give a typeCfgs of two. The handlers
                // write into the objects held in this list.
                typeCfgs = cfgs.Where(i => i.BaseCfg is AccessPermissionsReportCfg).Select(i => i.BaseCfg as AccessPermissionsReportCfg).ToList();
                // With initialized false, every CheckStateChanged handler returns at once, so
                // setting boxes from the configs neither writes back into the configs nor raises
                // OnValueChanged.
                this.initialized = false;
                // Must run between clearing and restoring the flag; called after the flag is set,
                // each box it changes would raise OnValueChanged and rewrite the configs.
                this.PopulateControls();
                // Set only after populating, so later clicks by the user are written through. If
                // PopulateControls throws, nothing sets the flag back to true, and box changes are
                // then ignored.
                this.initialized = true;
            }
        }

        /// <summary>
        /// Single-config counterpart of Values: the same filter, flag and populate sequence runs
        /// after the base setter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override ReportCfg Value
        {
            set
            {
                // Runs first for the same reason as in Values: the filter below reads cfgs.
                base.Value = value;
                // Filters whatever cfgs the base now holds, exactly as the Values setter does; if
                // the new config is of another report type, typeCfgs is empty.
                typeCfgs = cfgs.Where(i => i.BaseCfg is AccessPermissionsReportCfg).Select(i => i.BaseCfg as AccessPermissionsReportCfg).ToList();
                // Suppresses the handlers while the boxes are refreshed, as in Values.
                this.initialized = false;
                this.PopulateControls();
                // Restored after PopulateControls so that only changes made by the user are
                // written to the configs.
                this.initialized = true;
            }
        }

        /// <summary>
        /// The configs this panel edits. It is rebuilt on each Value or Values assignment, and
        /// PopulateControls and every handler read it. It starts empty, so early events change
        /// nothing.
        /// </summary>
        List<AccessPermissionsReportCfg> typeCfgs = new List<AccessPermissionsReportCfg>();

        /// <summary>
        /// Checks every CheckBox in the permissions group; the as cast yields null for the two
        /// buttons, so they are skipped. Each change fires that box's CheckStateChanged handler, so
        /// the flags are written and OnValueChanged is raised once for each box whose state
        /// actually changes. chkIncludeOwner sits in this group too, so it is checked along with
        /// the mask boxes.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            // The loop works on the group's Controls collection, so a check box later added to
            // grpAceMask is included without changing this code.
            foreach (Control control in grpAceMask.Controls)
            {
                CheckBox check = control as CheckBox;
                if (check != null)
                {
                    check.Checked = true;
                }
            }
        }

        /// <summary>
        /// Mirror of Select All. Unchecking each box clears its flag, or IncludeOwner, in every
        /// config through the handlers. Boxes that are already unchecked raise no event.
        /// </summary>
        private void btnDeSelectAll_Click(object sender, EventArgs e)
        {
            foreach (Control control in grpAceMask.Controls)
            {
                CheckBox check = control as CheckBox;
                if (check != null)
                {
                    check.Checked = false;
                }
            }
        }

        #region Sub-Directory Controls

        /// <summary>
        /// Writes the box into HideRoot on every config. The same pattern repeats in every handler
        /// below: return early while initialized is false, map Checked or Unchecked to the option
        /// for each config, then raise OnValueChanged.
        /// </summary>
        private void chkHideRoot_CheckStateChanged(object sender, EventArgs e)
        {
            // False while PopulateControls is setting the boxes from the configs; returning here
            // stops that refresh from being echoed back into the configs.
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                // Only the two definite states are mapped. Indeterminate matches neither case, so
                // each config keeps its own value, yet OnValueChanged below still fires.
                switch (chkHideRoot.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.HideRoot = false;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.HideRoot = true;
                        break;
                }
            }

            // Raised after the loop, so listeners see every config already updated. It is raised
            // even when typeCfgs is empty.
            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Sets IncludeSubDirs on each config, with the same guard, mapping and notification as the
        /// HideRoot handler.
        /// </summary>
        private void chkIncludeSubDirs_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkIncludeSubDirs.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.IncludeSubDirs = false;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.IncludeSubDirs = true;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Sets IncludeFiles on each config. This option and the sub-directory option are written
        /// on their own; neither handler changes the other.
        /// </summary>
        private void chkIncludeFiles_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkIncludeFiles.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.IncludeFiles = false;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.IncludeFiles = true;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Sets DetailSubDirsAndFiles on each config. It is stored independently of IncludeSubDirs
        /// and IncludeFiles, so this panel can save it even when both of those are off.
        /// </summary>
        private void chkDetailSubDirectoriesAndFiles_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkDetailSubDirectoriesAndFiles.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.DetailSubDirsAndFiles = false;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.DetailSubDirsAndFiles = true;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        #endregion

        #region Columns

        /// <summary>
        /// Column switches. These three handlers set the bool properties AccessMask, AccessType and
        /// AccessFlags. OptionsCfg.AccessMask here is a bool, not the AccessMask flags type used
        /// for the filter below.
        /// </summary>
        private void chkAceMask_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                // Same two-state mapping as the other handlers; an Indeterminate state leaves the
                // column choice of each config as it was.
                switch (chkAceMask.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AccessMask = false;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AccessMask = true;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Sets AccessType, the second column switch, on each config.
        /// </summary>
        private void chkAceType_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkAceType.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AccessType = false;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AccessType = true;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Sets AccessFlags, the third column switch, on each config.
        /// </summary>
        private void chkAceFlags_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkAceFlags.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AccessFlags = false;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AccessFlags = true;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        #endregion

        #region DirFileRights Rights

        /// <summary>
        /// From here on, each box owns one flag of AceMaskFilter. Unchecking clears just that flag
        /// with &amp;= ~flag; checking sets it with |=. For example, with the filter holding Read
        /// and Write, unchecking Write leaves only Read, and checking Read again changes nothing,
        /// because OR with a set bit is a no-op. No other flag in the filter is touched.
        /// </summary>
        private void chkFileReadData_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkFileReadData.CheckState)
                {
                    case CheckState.Unchecked:
                        // ~AccessMask.Read keeps every bit except Read's, so the AND removes only
                        // this right and leaves the other rights of this config as they were.
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.Read;
                        break;
                    case CheckState.Checked:
                        // OR adds the flag without disturbing the others. Configs that already had
                        // it are unchanged, so after this every config in the selection holds
                        // Read.
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.Read;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same clear-or-set toggle for the Write flag.
        /// </summary>
        private void chkFileWriteData_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkFileWriteData.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.Write;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.Write;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the Execute flag.
        /// </summary>
        private void chkFileExecute_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkFileExecute.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.Execute;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.Execute;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the Delete flag. This is separate from DeleteChild below, and each box
        /// changes only its own flag.
        /// </summary>
        private void chkDelete_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkDelete.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.Delete;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.Delete;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the Append flag.
        /// </summary>
        private void chkFileAppendData_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkFileAppendData.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.Append;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.Append;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for ReadEA. Its WriteEA counterpart below is a separate flag, so checking
        /// one never checks the other.
        /// </summary>
        private void chkFileReadEA_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkFileReadEA.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.ReadEA;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.ReadEA;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the WriteEA flag.
        /// </summary>
        private void chkFileWriteEA_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkFileWriteEA.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.WriteEA;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.WriteEA;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the DeleteChild flag.
        /// </summary>
        private void chkFileDeleteChild_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkFileDeleteChild.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.DeleteChild;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.DeleteChild;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for ReadAttributes; WriteAttributes is handled separately below.
        /// </summary>
        private void chkFileReadAttributes_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkFileReadAttributes.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.ReadAttributes;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.ReadAttributes;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the WriteAttributes flag.
        /// </summary>
        private void chkFileWriteAttributes_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkFileWriteAttributes.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.WriteAttributes;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.WriteAttributes;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the ReadControl flag.
        /// </summary>
        private void chkReadControl_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkReadControl.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.ReadControl;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.ReadControl;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the WriteDAC flag.
        /// </summary>
        private void chkWriteDac_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkWriteDac.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.WriteDAC;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.WriteDAC;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the WriteOwner flag.
        /// </summary>
        private void chkWriteOwner_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkWriteOwner.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.WriteOwner;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.WriteOwner;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the Synchronize flag.
        /// </summary>
        private void chkSynchronize_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkSynchronize.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.Synchronize;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.Synchronize;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the SystemSecurity flag, driven by the box captioned System Security.
        /// </summary>
        private void chkAccessSystemSecurity_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkAccessSystemSecurity.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.SystemSecurity;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.SystemSecurity;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for MaximumAllowed. Like the generic flags below, it is set and cleared on
        /// its own: checking it does not change any other box, and PopulateControls tests it
        /// separately.
        /// </summary>
        private void chkMaximumAllowed_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkMaximumAllowed.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.MaximumAllowed;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.MaximumAllowed;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Checking GenericAll adds only the GenericAll flag; it does not check the specific-rights
        /// boxes or add their flags, and unchecking it does not clear them.
        /// </summary>
        private void chkGenericAll_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkGenericAll.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.GenericAll;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.GenericAll;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the GenericExecute flag.
        /// </summary>
        private void chkGenericExecute_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkGenericExecute.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.GenericExecute;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.GenericExecute;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the GenericWrite flag.
        /// </summary>
        private void chkGenericWrite_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkGenericWrite.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.GenericWrite;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.GenericWrite;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Same toggle for the GenericRead flag.
        /// </summary>
        private void chkGenericRead_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkGenericRead.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.AceMaskFilter &= ~AccessMask.GenericRead;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.AceMaskFilter |= AccessMask.GenericRead;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// IncludeOwner sits among the permission boxes but is a plain bool, not a flag of
        /// AceMaskFilter. Because it is inside grpAceMask, Select All and De-Select All change it
        /// too.
        /// </summary>
        private void chkIncludeOwner_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkIncludeOwner.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.IncludeOwner = false;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.IncludeOwner = true;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Sets ValidateADUser on each config; the Users and Groups options from here down are
        /// independent bools.
        /// </summary>
        private void chkValidateADUser_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkValidateADUser.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.ValidateADUser = false;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.ValidateADUser = true;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Sets HideSystemAccount on each config.
        /// </summary>
        private void chkHideSystemAccount_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkHideSystemAccount.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.HideSystemAccount = false;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.HideSystemAccount = true;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Sets HideInstallerServiceAccount on each config.
        /// </summary>
        private void chkHideInstallerServiceAccount_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkHideInstallerServiceAccount.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.HideInstallerServiceAccount = false;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.HideInstallerServiceAccount = true;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        /// <summary>
        /// Sets HideBuiltInAccounts on each config; this is the last handler, and it follows the
        /// same guard and notification rules.
        /// </summary>
        private void chkHideBuiltInAccounts_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            foreach (AccessPermissionsReportCfg typeCfg in typeCfgs)
            {
                switch (chkHideBuiltInAccounts.CheckState)
                {
                    case CheckState.Unchecked:
                        typeCfg.OptionsCfg.HideBuiltInAccounts = false;
                        break;
                    case CheckState.Checked:
                        typeCfg.OptionsCfg.HideBuiltInAccounts = true;
                        break;
                }
            }

            this.OnValueChanged(sender, e);
        }

        #endregion

        /// <summary>
        /// Reads the filtered configs into the boxes; both setters clear initialized first, so the
        /// CheckStateChanged events raised here are ignored. For each box it builds one bool per
        /// config, in typeCfgs order, and passes that list and the box to CBControl.SetCheckBox.
        /// When typeCfgs is empty, every list passed is empty.
        /// </summary>
        private void PopulateControls()
        {
            // The first seven calls map bool options directly to their boxes: the sub-directory
            // and file options, then the three column switches.
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OptionsCfg.HideRoot).ToList(), chkHideRoot);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OptionsCfg.IncludeSubDirs).ToList(), chkIncludeSubDirs);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OptionsCfg.IncludeFiles).ToList(), chkIncludeFiles);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OptionsCfg.DetailSubDirsAndFiles).ToList(), chkDetailSubDirectoriesAndFiles);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OptionsCfg.AccessType).ToList(), chkAceType);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OptionsCfg.AccessFlags).ToList(), chkAceFlags);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OptionsCfg.AccessMask).ToList(), chkAceMask);
            // A mask box counts as true for a config only when every bit of its flag is present,
            // tested as (filter & flag) == flag. For example, a filter holding Read and Delete
            // gives true here and false for Write, because Write's bits are absent from it. A flag
            // made of several bits counts only when all of them are set.
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.Read) == AccessMask.Read ? true : false).ToList(), chkFileReadData);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.Write) == AccessMask.Write ? true : false).ToList(), chkFileWriteData);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.Append) == AccessMask.Append ? true : false).ToList(), chkFileAppendData);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.ReadEA) == AccessMask.ReadEA ? true : false).ToList(), chkFileReadEA);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.WriteEA) == AccessMask.WriteEA ? true : false).ToList(), chkFileWriteEA);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.Execute) == AccessMask.Execute ? true : false).ToList(), chkFileExecute);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.DeleteChild) == AccessMask.DeleteChild ? true : false).ToList(), chkFileDeleteChild);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.ReadAttributes) == AccessMask.ReadAttributes ? true : false).ToList(), chkFileReadAttributes);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.WriteAttributes) == AccessMask.WriteAttributes ? true : false).ToList(), chkFileWriteAttributes);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.Delete) == AccessMask.Delete ? true : false).ToList(), chkDelete);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.ReadControl) == AccessMask.ReadControl ? true : false).ToList(), chkReadControl);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.WriteDAC) == AccessMask.WriteDAC ? true : false).ToList(), chkWriteDac);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.WriteOwner) == AccessMask.WriteOwner ? true : false).ToList(), chkWriteOwner);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.Synchronize) == AccessMask.Synchronize ? true : false).ToList(), chkSynchronize);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.SystemSecurity) == AccessMask.SystemSecurity ? true : false).ToList(), chkAccessSystemSecurity);
            // MaximumAllowed and the four generic flags are tested one by one like the specific
            // rights, so a config holding GenericAll alone shows only that box as checked.
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.MaximumAllowed) == AccessMask.MaximumAllowed ? true : false).ToList(), chkMaximumAllowed);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.GenericAll) == AccessMask.GenericAll ? true : false).ToList(), chkGenericAll);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.GenericExecute) == AccessMask.GenericExecute ? true : false).ToList(), chkGenericExecute);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.GenericWrite) == AccessMask.GenericWrite ? true : false).ToList(), chkGenericWrite);
            CBControl.SetCheckBox(typeCfgs.Select(i => (i.OptionsCfg.AceMaskFilter & AccessMask.GenericRead) == AccessMask.GenericRead ? true : false).ToList(), chkGenericRead);
            // The remaining boxes map straight to bool options: the Owner box, then the Users and
            // Groups options.
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OptionsCfg.IncludeOwner).ToList(), chkIncludeOwner);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OptionsCfg.ValidateADUser).ToList(), chkValidateADUser);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OptionsCfg.HideSystemAccount).ToList(), chkHideSystemAccount);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OptionsCfg.HideInstallerServiceAccount).ToList(), chkHideInstallerServiceAccount);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OptionsCfg.HideBuiltInAccounts).ToList(), chkHideBuiltInAccounts);
        }

        #region Tool Tips

        /// <summary>
        /// Tooltip handlers: each one sets fixed hover text for its box through the shared toolTip
        /// component. SetToolTip replaces any earlier text for that control, so repeated mouse
        /// moves leave a single tip.
        /// </summary>
        private void chkAceFlags_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkAceFlags, "Bit flags that specify inheritance of the ACE.");
        }

        private void chkAceType_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkAceType, "Type of ACE.");
        }

        private void chkAceMask_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkAceMask, "Bit flags that indicate rights granted or denied to the trustee.");
        }

        /// <summary>
        /// The two-part tips join their halves with Environment.NewLine, so the tooltip wraps at
        /// that point instead of showing one wide line.
        /// </summary>
        private void chkFileReadData_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkFileReadData,
                "Grants the right to read data from the file. For a directory, this" + Environment.NewLine +
                "value grants the right to list the contents of the directory.");
        }

        private void chkFileWriteData_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkFileWriteData,
                "Grants the right to write data to the file. For a directory, this" + Environment.NewLine +
                "value grants the right to create a file in the directory.");
        }

        private void chkFileAppendData_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkFileAppendData,
                "Grants the right to append data to the file. For a directory, this" + Environment.NewLine +
                "value grants the right to create a subdirectory.");
        }

        /// <summary>
        /// One-line tips need no line break.
        /// </summary>
        private void chkFileReadEA_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkFileReadEA,
                "Grants the right to read extended attributes.");
        }

        private void chkFileWriteEA_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkFileWriteEA,
                "Grants the right to write extended attributes.");
        }

        private void chkFileExecute_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkFileExecute,
                "Grants the right to execute a file. For a directory, the directory" + Environment.NewLine +
                "can be traversed.");
        }

        private void chkFileDeleteChild_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkFileDeleteChild,
                "Grants the right to delete a directory and all the files it" + Environment.NewLine +
                "contains (its children), even if the files are read-only.");
        }

        private void chkFileReadAttributes_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkFileReadAttributes,
                "Grants the right to read file attributes.");
        }

        private void chkFileWriteAttributes_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkFileWriteAttributes,
                "Grants the right to change file attributes.");
        }

        private void chkDelete_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkDelete,
                "Grants delete access.");
        }

        /// <summary>
        /// The text of these tips does not depend on the selected configs, so no refresh is needed
        /// when Value or Values changes.
        /// </summary>
        private void chkReadControl_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkReadControl,
                "Grants read access to the security descriptor and owner.");
        }

        private void chkWriteDac_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkWriteDac,
                "Grants write access to the discretionary ACL.");
        }

        private void chkWriteOwner_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkWriteOwner,
                "Assigns the write owner.");
        }

        /// <summary>
        /// This text also needs two lines and is joined with Environment.NewLine, like the
        /// file-rights tips above.
        /// </summary>
        private void chkSynchronize_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkSynchronize,
                "Synchronizes access and allows a process to wait for an object" + Environment.NewLine +
                "to enter the signaled state.");
        }

        private void chkGenericExecute_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkGenericExecute, "Execute access.");
        }

        private void chkGenericWrite_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkGenericWrite, "Read access.");
        }

        private void chkGenericRead_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkGenericRead, "Write access.");
        }

        /// <summary>
        /// The last tip, set the same way as the others; it is constant text for the GenericAll
        /// box.
        /// </summary>
        private void chkGenericAll_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip.SetToolTip(chkGenericAll, "Read, write, and execute access.");
        }

        #endregion
    }
}
