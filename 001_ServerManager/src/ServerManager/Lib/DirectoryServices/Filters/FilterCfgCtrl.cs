/*
 * Provides a WinForms editor for the criteria tree of a DirectoryServiceFilterCfg: a TreeView
 * mirrors the children of cfg.Group, and the controls on the left edit whichever item is selected.
 * Selecting a node loads its values into the controls and stores the item in currentBaseCriteria,
 * which the Apply buttons later write back to. Actions that change the tree edit the model first,
 * then rebuild every node with PopulateTree, reselect the affected item with SelectTreeNode and
 * call FilterValueChanged. A group is stored as two sibling entries: the group itself and an
 * end-of-group marker placed right after it. The initialized flag stops programmatic loads of the
 * controls from enabling the group Apply button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.DirectoryServices.Filters
{
    public class FilterCfgCtrl : BaseFilterCfgCtrl
    {
        /// <summary>
        /// Configuration being edited; it stays null until Value is set, and the handlers that edit
        /// the model return early while it is null.
        /// </summary>
        private DirectoryServiceFilterCfg cfg;
        /// <summary>
        /// Item that Apply writes to: the selected node's item, or a fresh unattached Criteria
        /// created by btnNew_Click. Any later selection change replaces it, so a pending new
        /// criterion is dropped if the user selects another node before applying.
        /// </summary>
        private BaseCriteria currentBaseCriteria;
        /// <summary>
        /// False while PopulateCriteria writes to the controls, so the Not and Logical change
        /// handlers do not treat the load as a user edit. It starts false, so those handlers do
        /// nothing until the first load finishes.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Owns the tooltip component and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private GroupBox grpItems;
        private Button btnMoveDown;
        private Button btnMoveUp;
        private Button btnClear;
        private Button btnDelete;
        private TreeView tvwCriteria;
        private Button btnNewGroup;
        private CheckBox chkNot;
        private DateTimePicker dtValue;
        private Button btnApplyCriteria;
        private CheckBox chkUseRegEx;
        private ComboBox cbxOperand;
        private CheckBox chkMatchCase;
        private CBTextBox txtValue;
        private Button btnNew;
        private ComboBox cbxLogical;
        private ComboBox cbxDataType;
        private ComboBox cbxBooleanValue;
        private ComboBox cbxAttribute;
        private Label lblValue;
        private Label lblOperation;
        private Label lblDataType;
        private Label lblAttribute;
        private Panel pnlString;
        private ToolTip toolTip;
        private Button btnGroupCriteria;
        private Button btnApplyGroup;
        private GroupBox grpCriteria;

        public FilterCfgCtrl()
        {
            // Must run first, because every control field used below is created here.
            this.InitializeComponent();

            #region Populate combo boxes

            // Known attributes come from ComputerPropertyCollection; free text is also accepted
            // because the combo is not a drop-down list.
            this.cbxAttribute.Items.AddRange(ComputerPropertyCollection.Items.ToArray());

            this.cbxDataType.DataSource = Enum.GetValues(typeof(DataTypes));

            // Selects the fourth enum value, which sets up the operand list and value editors
            // through cbxDataType_SelectedIndexChanged.
            this.cbxDataType.SelectedIndex = 3;

            // Index 0 is "AND" in cbxLogical and "True" in cbxBooleanValue, matching the item
            // lists built in InitializeComponent.
            this.cbxLogical.SelectedIndex = 0;
            this.cbxBooleanValue.SelectedIndex = 0;

            var dtFormat = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat;
            // Takes the long time pattern of the current thread's culture.
            this.dtValue.CustomFormat = dtFormat.LongTimePattern;

            #endregion
        }

        #region Value property

        /// <summary>
        /// Hidden from the designer and from designer serialization, so the value is set only at
        /// run time.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseFilterCfg Value
        {
            get
            {
                return this.cfg;
            }
            set
            {
                // The base class gets the value first; the cast then throws for any other
                // BaseFilterCfg subclass, while null passes and leaves an empty tree.
                base.Value = value;
                this.cfg = (DirectoryServiceFilterCfg)value;
                // Editing stays off until the user selects a criterion or presses New Criteria.
                this.grpCriteria.Enabled = false;
                this.PopulateTree();

                if (this.tvwCriteria.Nodes.Count > 0)
                {
                    // Setting SelectedNode raises AfterSelect, which loads the first top-level
                    // item into the controls.
                    this.tvwCriteria.SelectedNode = this.tvwCriteria.Nodes[0];
                }
            }
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Prepares a new Criteria without adding it to the model; btnApplyCriteria_Click inserts
        /// it after validation. Parent choice: with no selection it is the root group, for a
        /// selected criterion it is that criterion's parent (so they are siblings), for a group end
        /// marker it is the marker's parent, and for a group start it is the group itself.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.cfg == null)
                {
                    return;
                }

                var node = this.tvwCriteria.SelectedNode as BaseCriteriaTreeNode;
                BaseCriteriaGroup parent;

                if (node == null)
                {
                    parent = this.cfg.Group;
                }
                else if (node is CriteriaTreeNode)
                {
                    parent = ((CriteriaTreeNode)node).Criteria.Parent;
                }
                else
                {
                    var cgParent = ((CriteriaGroupTreeNode)node).Group;
                    parent = cgParent.IsEndOfGroup ? cgParent.Parent : cgParent;
                }

                this.currentBaseCriteria = new Criteria(parent);

                // A leading connective only applies when the parent already has children; the
                // first child of a group gets none, so the Logical combo is locked.
                if (parent.Children != null && parent.Children.Count > 0)
                {
                    this.cbxLogical.Enabled = true;
                    this.currentBaseCriteria.Logical = this.cbxLogical.Text;
                }
                else
                {
                    this.cbxLogical.Enabled = false;
                }

                this.currentBaseCriteria.Not = this.chkNot.Checked;
                // Only the attribute and value text are reset; data type and operand keep their
                // current values.
                this.ClearValueControls();
                this.grpCriteria.Enabled = true;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Adds a group as two entries, the group at sequence and its end marker at sequence + 1 in
        /// the same parent.
        /// </summary>
        private void btnNewGroup_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.cfg == null)
                {
                    return;
                }

                var node = this.tvwCriteria.SelectedNode as BaseCriteriaTreeNode;
                var sequence = 0;
                BaseCriteriaGroup parent;
                BaseCriteriaGroup newGroup;

                // With no selection the pair is appended after the root's last child: with 3
                // children, sequence is 3 and the marker goes to 4.
                if (node == null)
                {
                    parent = this.cfg.Group;
                    newGroup = new CriteriaGroup(parent, false);
                    sequence = parent.Children.Count;
                }
                else if (node.BaseCriteria is BaseCriteriaGroup)
                {
                    var nodeGroup = (BaseCriteriaGroup)node.BaseCriteria;

                    // For a selected group start, the new group takes over all of that group's
                    // current children, and the selected group is left holding only the new pair
                    // at 0 and 1. For example, G with [a, b] becomes G with [N, end], and N holds
                    // [a, b].
                    if (!nodeGroup.IsEndOfGroup)
                    {
                        parent = nodeGroup;
                        newGroup = new CriteriaGroup(parent, false);
                        newGroup.Children = parent.Children;
                        parent.Children = new System.Collections.Generic.SortedList<int, BaseCriteria>();
                    }
                    else
                    {
                        // On an end marker, the new pair goes to the marker's position in the
                        // marker's parent and takes the chosen connective.
                        sequence = node.BaseCriteria.Sequence;
                        parent = node.BaseCriteria.Parent;
                        newGroup = new CriteriaGroup(parent, false) {Logical = this.cbxLogical.Text};
                    }
                }
                else
                {
                    // On a criterion, the new pair goes to that criterion's position in its
                    // parent.
                    sequence = node.BaseCriteria.Sequence;
                    parent = node.BaseCriteria.Parent;
                    newGroup = new CriteriaGroup(parent, false) {Logical = this.cbxLogical.Text};
                }

                newGroup.Not = this.chkNot.Checked;

                parent.InsertChild(sequence, newGroup);

                var endOfGroup = new CriteriaGroup(parent, true);
                parent.InsertChild(sequence + 1, endOfGroup);

                this.PopulateTree();
                // PopulateTree built new node objects, so the new group is found again by its
                // model item and not by an old node.
                this.SelectTreeNode(newGroup);
                this.FilterValueChanged();
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }

        /// <summary>
        /// Wired to TextChanged. If the text matches a listed ComputerProperty, its data type is
        /// forced and locked. Free text falls back to String and unlocks the data type. Changing
        /// the data type here rebuilds the operand list, so choosing an attribute also resets the
        /// operand.
        /// </summary>
        private void AttributeChanged(object sender, EventArgs e)
        {
            try
            {
                var compProp = this.cbxAttribute.SelectedItem as ComputerProperty;

                if (compProp != null)
                {
                    this.cbxDataType.SelectedItem = compProp.DataType;
                    this.cbxDataType.Enabled = false;
                }
                else
                {
                    this.cbxDataType.SelectedItem = DataTypes.String;
                    this.cbxDataType.Enabled = true;
                }
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }

        /// <summary>
        /// Rebuilds the operand choices and shows the one value editor that fits the type: a
        /// True/False combo, a date picker, or the text panel. The Match case box is shown only for
        /// String.
        /// </summary>
        private void cbxDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var dataType = (DataTypes)this.cbxDataType.SelectedValue;
                this.cbxOperand.Items.Clear();

                switch (dataType)
                {
                    case DataTypes.Boolean:
                        this.cbxOperand.Items.AddRange(new object[] { "=", "!=" });
                        this.cbxOperand.Text = "=";

                        this.pnlString.Visible = false;
                        this.dtValue.Visible = false;
                        this.cbxBooleanValue.Visible = true;
                        break;

                    case DataTypes.DateTime:
                        this.cbxOperand.Items.AddRange(new object[] { "=", "!=", "<", ">", "<=", ">=" });
                        // DateTime defaults to ">", Boolean and Integer to "=", and String to
                        // "Contains".
                        this.cbxOperand.Text = ">";

                        this.pnlString.Visible = false;
                        this.cbxBooleanValue.Visible = false;
                        this.dtValue.Visible = true;
                        break;

                    case DataTypes.Integer:
                        this.cbxOperand.Items.AddRange(new object[] { "=", "!=", "<", ">", "<=", ">=" });
                        this.cbxOperand.Text = "=";

                        this.cbxBooleanValue.Visible = false;
                        this.dtValue.Visible = false;
                        this.chkMatchCase.Visible = false;
                        this.pnlString.Visible = true;
                        break;

                    case DataTypes.String:
                        this.cbxOperand.Items.AddRange(new object[] { "=", "!=", "Contains", "Does Not Contain" });
                        this.cbxOperand.Text = "Contains";

                        this.cbxBooleanValue.Visible = false;
                        this.dtValue.Visible = false;
                        this.chkMatchCase.Visible = true;
                        this.pnlString.Visible = true;
                        break;
                }

                // Refreshes the regex checkbox for the new operand list directly instead of
                // relying on the operand selection event.
                this.cbxOperand_SelectedIndexChanged(null, null);
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }

        private void cbxOperand_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Regular expressions are allowed only for Contains and Does Not Contain, and for
                // Integer with = or !=. For example, a DateTime with ">" or a String with "="
                // unchecks and disables the box, while an Integer with "=" enables it.
                if (this.cbxOperand.Text != "Contains" && this.cbxOperand.Text != "Does Not Contain" && !((DataTypes)this.cbxDataType.SelectedItem == DataTypes.Integer && (this.cbxOperand.Text == "=" || this.cbxOperand.Text == "!=")))
                {
                    this.chkUseRegEx.Checked = false;
                    this.chkUseRegEx.Enabled = false;
                }
                else
                {
                    this.chkUseRegEx.Enabled = true;
                }
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }

        /// <summary>
        /// Handles both the criteria Apply button and the group Apply button, and branches on the
        /// type of currentBaseCriteria.
        /// </summary>
        private void btnApplyCriteria_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.cfg == null || this.currentBaseCriteria == null)
                {
                    return;
                }

                var citeriaGroup = this.currentBaseCriteria as BaseCriteriaGroup;
                var criteria = this.currentBaseCriteria as Criteria;

                if (citeriaGroup != null)
                {
                    if (!citeriaGroup.IsEndOfGroup) // Just in case...
                    {
                        // A group at sequence 0 comes first in its parent and has no leading
                        // connective, so only later groups take the Logical value.
                        if (citeriaGroup.Sequence > 0)
                        {
                            citeriaGroup.Logical = this.cbxLogical.Text;
                        }

                        citeriaGroup.Not = this.chkNot.Checked;
                    }
                }
                else if (criteria != null)
                {
                    // Validation failures throw a message that the catch at the end shows. Every
                    // check runs before any field is assigned, so a failed apply leaves the
                    // criterion unchanged. DateTime has no check because the picker always holds a
                    // value.
                    if (string.IsNullOrEmpty(this.cbxAttribute.Text))
                    {
                        throw new Exception("Please specify the attribute.");
                    }

                    if (this.cbxOperand.SelectedItem == null)
                    {
                        throw new Exception("Please select an operand.");
                    }

                    var dataType = (DataTypes)this.cbxDataType.SelectedItem;

                    switch (dataType)
                    {
                        case DataTypes.Boolean:
                            if (this.cbxBooleanValue.SelectedItem == null)
                            {
                                throw new Exception("Please select TRUE of FALSE.");
                            }
                            break;

                        case DataTypes.Integer:
                            if (string.IsNullOrEmpty(this.txtValue.Text))
                            {
                                throw new Exception("Please specify an integer value or range.");
                            }
                            break;

                        case DataTypes.String:
                            if (string.IsNullOrEmpty(this.txtValue.Text))
                            {
                                throw new Exception("Please specify a value.");
                            }
                            break;
                    }

                    criteria.Attribute = this.cbxAttribute.Text;
                    criteria.DataType = dataType;

                    // The combo is disabled for the first child of a group, which then keeps
                    // whatever Logical value it already had.
                    if (this.cbxLogical.Enabled)
                    {
                        criteria.Logical = this.cbxLogical.Text;
                    }

                    criteria.Not = this.chkNot.Checked;
                    criteria.Operand = this.cbxOperand.Text;

                    switch (criteria.DataType)
                    {
                        case DataTypes.Boolean:
                            // Index 0 of the boolean combo is "True".
                            criteria.BoolValue = this.cbxBooleanValue.SelectedIndex == 0;
                            criteria.MatchCase = false;
                            criteria.UseRegEx = false;
                            break;

                        case DataTypes.DateTime:
                            // Stored as ticks; PopulateCriteria rebuilds the DateTime from them
                            // with new DateTime(ticks).
                            criteria.DateTimeValue = this.dtValue.Value.Ticks;
                            criteria.MatchCase = false;
                            criteria.UseRegEx = false;
                            break;

                        case DataTypes.Integer:
                            // Integer values are kept as text, because the validation message
                            // allows a single value or a range.
                            criteria.StringValue = this.txtValue.Text;
                            criteria.MatchCase = false;
                            criteria.UseRegEx = this.chkUseRegEx.Checked;
                            break;

                        case DataTypes.String:
                            criteria.StringValue = this.txtValue.Text;
                            criteria.MatchCase = this.chkMatchCase.Checked;
                            criteria.UseRegEx = this.chkUseRegEx.Checked;
                            break;

                        default:
                            break;
                    }

                    // A new criterion is placed relative to the node that is selected now. Because
                    // any selection change replaces currentBaseCriteria, this is the node that was
                    // selected when New Criteria was pressed.
                    if (criteria.IsNew)
                    {
                        var node = this.tvwCriteria.SelectedNode as BaseCriteriaTreeNode;

                        if (node == null)
                        {
                            criteria.Parent.AddChild(criteria);
                        }
                        else if (node.BaseCriteria is BaseCriteriaGroup)
                        {
                            citeriaGroup = (BaseCriteriaGroup)node.BaseCriteria;

                            if (citeriaGroup.IsEndOfGroup)
                            {
                                // On an end marker, the criterion goes to the marker's position in
                                // the same parent that btnNew_Click chose.
                                criteria.Parent.InsertChild(node.BaseCriteria.Sequence, criteria);
                            }
                            else
                            {
                                // On a group start, the criterion is added to that group, which
                                // btnNew_Click set as its parent.
                                criteria.Parent.InsertChild(-1, criteria);
                            }
                        }
                        else
                        {
                            criteria.Parent.InsertChild(node.BaseCriteria.Sequence, criteria);
                        }

                        criteria.IsNew = false;
                    }
                }

                this.btnApplyGroup.Enabled = false;
                // Nodes cache their text, so the tree is rebuilt to show the edited values.
                this.PopulateTree();
                // For a group apply, criteria is null and no node matches, so the editor ends with
                // no selection.
                this.SelectTreeNode(criteria);
                this.FilterValueChanged();
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }

        /// <summary>
        /// Also called with null arguments to bring the controls in line with the current selection
        /// after the nodes change. Three states are handled: a group (start or end marker), a
        /// criterion, or nothing selected.
        /// </summary>
        private void tvwCriteria_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                this.ClearValueControls();

                if (this.tvwCriteria.SelectedNode is CriteriaGroupTreeNode)
                {
                    var group = ((CriteriaGroupTreeNode)this.tvwCriteria.SelectedNode).Group;
                    // An end marker has nothing to edit, so only Clear stays available. A group
                    // start can change Logical and Not, and the change handlers enable the group
                    // Apply button for that.
                    this.cbxLogical.Enabled = !group.IsEndOfGroup;
                    this.chkNot.Enabled = !group.IsEndOfGroup;
                    this.grpCriteria.Enabled = false;
                    this.btnClear.Enabled = true;
                    this.btnDelete.Enabled = !group.IsEndOfGroup;
                    this.btnMoveUp.Enabled = !group.IsEndOfGroup;
                    this.btnMoveDown.Enabled = !group.IsEndOfGroup;
                    this.btnGroupCriteria.Enabled = !group.IsEndOfGroup;
                    this.PopulateCriteria(group);
                }
                else if (this.tvwCriteria.SelectedNode is CriteriaTreeNode)
                {
                    // The Logical combo is enabled before PopulateCriteria, which disables it
                    // again when the criterion is the first in its group; this order must be kept.
                    this.cbxLogical.Enabled = true;
                    this.chkNot.Enabled = true;
                    this.grpCriteria.Enabled = true;
                    this.btnClear.Enabled = true;
                    this.btnDelete.Enabled = true;
                    this.btnMoveUp.Enabled = true;
                    this.btnMoveDown.Enabled = true;
                    var node = (CriteriaTreeNode)this.tvwCriteria.SelectedNode;
                    this.PopulateCriteria(node.Criteria);
                    this.btnGroupCriteria.Enabled = true;
                }
                else
                {
                    this.cbxLogical.Enabled = false;
                    this.chkNot.Enabled = false;
                    this.grpCriteria.Enabled = false;
                    this.btnClear.Enabled = false;
                    this.btnDelete.Enabled = false;
                    this.btnMoveUp.Enabled = false;
                    this.btnMoveDown.Enabled = false;
                    this.btnGroupCriteria.Enabled = false;
                }

                var selectedNode = this.tvwCriteria.SelectedNode as BaseCriteriaTreeNode;

                if (selectedNode != null)
                {
                    // Keeps Apply pointed at the selected item and drops any pending criterion
                    // from btnNew_Click.
                    this.currentBaseCriteria = selectedNode.BaseCriteria;
                }
                else
                {
                    this.currentBaseCriteria = null;
                }
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                var node = this.tvwCriteria.SelectedNode as BaseCriteriaTreeNode;

                if (node == null)
                {
                    return;
                }

                // The parent is captured before deletion so it can be reselected afterwards.
                var parent = node.BaseCriteria.Parent;

                if (node.BaseCriteria is BaseCriteriaGroup)
                {
                    var critGroup = (BaseCriteriaGroup)node.BaseCriteria;

                    if (critGroup.IsEndOfGroup)
                    {
                        // Relies on a group's start entry having the key just below its end marker
                        // in the parent's children, so deleting from either entry removes the
                        // group.
                        critGroup = (BaseCriteriaGroup)critGroup.Parent.Children[critGroup.Sequence - 1];
                    }

                    critGroup.Delete();
                }
                else
                {
                    (node.BaseCriteria as Criteria).Delete();
                }

                this.btnApplyGroup.Enabled = false;
                this.PopulateTree();
                // A top-level item's parent is the root group, which has no node, so the selection
                // clears in that case.
                this.SelectTreeNode(parent);
                this.FilterValueChanged();
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.cfg == null)
                {
                    return;
                }

                // Asks for confirmation first; answering No leaves everything unchanged.
                if (DialogResult.Yes == CBMessageBox.AskYesQuestion("Are you sure you want to clear all the filter criteria?"))
                {
                    this.cfg.Clear();
                    // The tree is emptied directly instead of rebuilt, and the AfterSelect call
                    // that follows disables the controls for the empty selection.
                    this.tvwCriteria.Nodes.Clear();
                    this.tvwCriteria_AfterSelect(null, null);
                    this.FilterValueChanged();
                }
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }

        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            // false moves the selected item up, and true moves it down.
            this.MoveCriteria(false);
        }

        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            this.MoveCriteria(true);
        }

        private void btnGroupCriteria_Click(object sender, EventArgs e)
        {
            try
            {
                var node = this.tvwCriteria.SelectedNode as BaseCriteriaTreeNode;

                if (node == null)
                {
                    return;
                }

                // The selected item can be a criterion or a group; InsertGroup is called on it,
                // and the same item is reselected once the tree is rebuilt.
                var critGroup = node.BaseCriteria;

                critGroup.InsertGroup();
                this.PopulateTree();
                this.SelectTreeNode(critGroup);
                this.FilterValueChanged();
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Also disables the group Apply button, so a fresh selection or new criterion starts with
        /// nothing pending.
        /// </summary>
        private void ClearValueControls()
        {
            this.btnApplyGroup.Enabled = false;
            this.cbxAttribute.Text = string.Empty;
            this.txtValue.Text = string.Empty;
        }

        private void MoveCriteria(bool down)
        {
            try
            {
                var node = this.tvwCriteria.SelectedNode as BaseCriteriaTreeNode;

                if (node == null)
                {
                    return;
                }

                var critBase = node.BaseCriteria;

                // The model performs the move; the tree is then rebuilt, and the item is
                // reselected by reference because all node objects are new.
                critBase.Move(down);
                this.PopulateTree();
                this.SelectTreeNode(critBase);
                this.FilterValueChanged();
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }

        /// <summary>
        /// Loads a group's connective and Not flag, with initialized cleared so the change handlers
        /// do not enable the Apply button.
        /// </summary>
        private void PopulateCriteria(BaseCriteriaGroup cg)
        {
            this.btnApplyGroup.Enabled = false;
            this.initialized = false;
            this.cbxLogical.Text = cg.Logical;
            this.chkNot.Checked = cg.Not;
            this.initialized = true;
        }

        /// <summary>
        /// Loads every criterion field into the controls. The order matters: setting the attribute
        /// text runs AttributeChanged, which may reset the data type. The stored data type is then
        /// applied, which rebuilds the operand list. Only after that can the operand be chosen and
        /// the checkboxes set.
        /// </summary>
        private void PopulateCriteria(Criteria c)
        {
            this.btnApplyGroup.Enabled = false;
            this.initialized = false;

            // The first criterion in its group has no connective, so the combo shows "AND" and is
            // locked.
            if (c.Parent.IsHead(c))
            {
                this.cbxLogical.Text = "AND";
                this.cbxLogical.Enabled = false;
            }
            else
            {
                this.cbxLogical.Text = c.Logical;
            }

            this.chkNot.Checked = c.Not;
            this.cbxAttribute.Text = c.Attribute;
            this.cbxDataType.SelectedItem = c.DataType;
            this.cbxOperand.Text = c.Operand;
            this.chkMatchCase.Checked = c.MatchCase;
            this.chkUseRegEx.Checked = c.UseRegEx;

            switch (c.DataType)
            {
                case DataTypes.Boolean:
                    // True maps to index 0 and false to index 1, the reverse of what
                    // btnApplyCriteria_Click reads.
                    this.cbxBooleanValue.SelectedIndex = c.BoolValue ? 0 : 1;
                    break;

                case DataTypes.DateTime:
                    this.dtValue.Value = new DateTime(c.DateTimeValue);
                    break;

                case DataTypes.Integer:
                case DataTypes.String:
                    this.txtValue.Text = c.StringValue;
                    break;
            }

            this.initialized = true;
        }

        /// <summary>
        /// Rebuilds all nodes from the model. Clearing first, then calling AfterSelect with nothing
        /// selected, disables the controls and nulls currentBaseCriteria until a caller reselects
        /// an item. The root group gets no node; its children become the top-level nodes.
        /// </summary>
        private void PopulateTree()
        {
            this.tvwCriteria.Nodes.Clear();
            this.tvwCriteria_AfterSelect(null, null);

            if (this.cfg == null)
            {
                return;
            }

            // SortedList values come in ascending key order, so siblings appear in sequence order
            // and each end marker follows its group.
            foreach (var item in this.cfg.Group.Children.Values)
            {
                BaseCriteriaTreeNode node = null;

                if (item is BaseCriteriaGroup)
                {
                    node = new CriteriaGroupTreeNode((BaseCriteriaGroup)item);
                    this.PopulateTree((CriteriaGroupTreeNode)node);
                }
                else if (item is Criteria)
                {
                    node = new CriteriaTreeNode((Criteria)item);
                }

                // Expanding each top-level node expands everything under it, which matters because
                // the tree shows no plus/minus buttons.
                node.ExpandAll();
                this.tvwCriteria.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Adds child nodes for a group, recursing into nested groups; a group with null Children
        /// gets no child nodes.
        /// </summary>
        private void PopulateTree(CriteriaGroupTreeNode gtn)
        {
            if (gtn.Group.Children == null)
            {
                return;
            }

            foreach (var item in gtn.Group.Children.Values)
            {
                BaseCriteriaTreeNode node = null;

                if (item is BaseCriteriaGroup)
                {
                    node = new CriteriaGroupTreeNode((BaseCriteriaGroup)item);
                    this.PopulateTree((CriteriaGroupTreeNode)node);
                }
                else if (item is Criteria)
                {
                    node = new CriteriaTreeNode((Criteria)item);
                }

                gtn.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Selecting a node raises AfterSelect, which loads the controls. When no node holds the
        /// item, AfterSelect is called directly so the controls match the empty selection.
        /// </summary>
        private void SelectTreeNode(BaseCriteria cb)
        {
            if (!this.SelectTreeNode(cb, this.tvwCriteria.Nodes))
            {
                this.tvwCriteria_AfterSelect(null, null);
            }
        }

        /// <summary>
        /// Depth-first pre-order search that selects the first node whose BaseCriteria == cb. The
        /// cast in foreach holds because PopulateTree adds only BaseCriteriaTreeNode instances.
        /// </summary>
        private bool SelectTreeNode(BaseCriteria cb, TreeNodeCollection nodes)
        {
            foreach (BaseCriteriaTreeNode item in nodes)
            {
                if (item.BaseCriteria == cb)
                {
                    this.tvwCriteria.SelectedNode = item;
                    return true;
                }
                else if (this.SelectTreeNode(cb, item.Nodes))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Enables the group Apply button only for user edits; during PopulateCriteria, initialized
        /// is false.
        /// </summary>
        private void chkNot_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            this.btnApplyGroup.Enabled = true;
        }

        /// <summary>
        /// Same rule as chkNot_CheckedChanged, applied to the connective combo.
        /// </summary>
        private void cbxLogical_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            this.btnApplyGroup.Enabled = true;
        }

        #endregion

        /// <summary>
        /// Disposes the components container when disposing is true, then lets the base class
        /// release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            grpItems = new GroupBox();
            btnGroupCriteria = new Button();
            btnMoveDown = new Button();
            btnMoveUp = new Button();
            btnClear = new Button();
            btnDelete = new Button();
            tvwCriteria = new TreeView();
            btnNewGroup = new Button();
            chkNot = new CheckBox();
            pnlString = new Panel();
            chkMatchCase = new CheckBox();
            chkUseRegEx = new CheckBox();
            txtValue = new CBTextBox();
            btnApplyCriteria = new Button();
            lblValue = new Label();
            lblOperation = new Label();
            cbxAttribute = new ComboBox();
            dtValue = new DateTimePicker();
            lblDataType = new Label();
            cbxDataType = new ComboBox();
            lblAttribute = new Label();
            cbxBooleanValue = new ComboBox();
            cbxOperand = new ComboBox();
            btnNew = new Button();
            cbxLogical = new ComboBox();
            toolTip = new ToolTip(components);
            btnApplyGroup = new Button();
            grpCriteria = new GroupBox();
            grpItems.SuspendLayout();
            this.pnlString.SuspendLayout();
            this.grpCriteria.SuspendLayout();
            SuspendLayout();
            // 
            // grpItems
            // 
            grpItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grpItems.Controls.Add(btnGroupCriteria);
            grpItems.Controls.Add(btnMoveDown);
            grpItems.Controls.Add(btnMoveUp);
            grpItems.Controls.Add(btnClear);
            grpItems.Controls.Add(btnDelete);
            grpItems.Controls.Add(tvwCriteria);
            grpItems.Location = new System.Drawing.Point(272, 32);
            grpItems.Name = "grpItems";
            grpItems.Size = new System.Drawing.Size(272, 304);
            grpItems.TabIndex = 7;
            grpItems.TabStop = false;
            grpItems.Text = "Group and Criteria Tree";
            // 
            // btnGroupCriteria
            // 
            btnGroupCriteria.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnGroupCriteria.Enabled = false;
            btnGroupCriteria.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnGroupCriteria.Location = new System.Drawing.Point(168, 120);
            btnGroupCriteria.Name = "btnGroupCriteria";
            btnGroupCriteria.Size = new System.Drawing.Size(96, 24);
            btnGroupCriteria.TabIndex = 6;
            btnGroupCriteria.Text = "&Group Criteria";
            btnGroupCriteria.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnGroupCriteria.UseVisualStyleBackColor = true;
            btnGroupCriteria.Click += new EventHandler(this.btnGroupCriteria_Click);
            // 
            // btnMoveDown
            // 
            btnMoveDown.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnMoveDown.Image = global::ServerManager.Lib.Properties.Resources.arrow_down;
            btnMoveDown.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnMoveDown.Location = new System.Drawing.Point(168, 96);
            btnMoveDown.Name = "btnMoveDown";
            btnMoveDown.Size = new System.Drawing.Size(96, 23);
            btnMoveDown.TabIndex = 5;
            btnMoveDown.Text = "Move &Down";
            btnMoveDown.TextImageRelation = TextImageRelation.ImageBeforeText;
            toolTip.SetToolTip(btnMoveDown, "Move the selected criteria or group down");
            btnMoveDown.UseVisualStyleBackColor = true;
            btnMoveDown.Click += new EventHandler(this.btnMoveDown_Click);
            // 
            // btnMoveUp
            // 
            btnMoveUp.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnMoveUp.Image = global::ServerManager.Lib.Properties.Resources.arrow_up;
            btnMoveUp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnMoveUp.Location = new System.Drawing.Point(168, 72);
            btnMoveUp.Name = "btnMoveUp";
            btnMoveUp.Size = new System.Drawing.Size(96, 23);
            btnMoveUp.TabIndex = 4;
            btnMoveUp.Text = "Move &Up";
            btnMoveUp.TextImageRelation = TextImageRelation.ImageBeforeText;
            toolTip.SetToolTip(btnMoveUp, "Move the selected criteria or group up");
            btnMoveUp.UseVisualStyleBackColor = true;
            btnMoveUp.Click += new EventHandler(this.btnMoveUp_Click);
            // 
            // btnClear
            // 
            btnClear.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
            btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnClear.Location = new System.Drawing.Point(168, 48);
            btnClear.Name = "btnClear";
            btnClear.Size = new System.Drawing.Size(96, 23);
            btnClear.TabIndex = 3;
            btnClear.Text = "&Clear";
            btnClear.TextImageRelation = TextImageRelation.ImageBeforeText;
            toolTip.SetToolTip(btnClear, "Remove all criteria and groups");
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // btnDelete
            // 
            btnDelete.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnDelete.Image = global::ServerManager.Lib.Properties.Resources.delete;
            btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnDelete.Location = new System.Drawing.Point(168, 24);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new System.Drawing.Size(96, 23);
            btnDelete.TabIndex = 2;
            btnDelete.Text = "&Delete";
            btnDelete.TextImageRelation = TextImageRelation.ImageBeforeText;
            toolTip.SetToolTip(btnDelete, "Delete the selected criteria or group");
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // tvwCriteria
            // 
            tvwCriteria.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            tvwCriteria.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tvwCriteria.HideSelection = false;
            tvwCriteria.Location = new System.Drawing.Point(8, 24);
            tvwCriteria.Name = "tvwCriteria";
            tvwCriteria.ShowLines = false;
            tvwCriteria.ShowPlusMinus = false;
            tvwCriteria.ShowRootLines = false;
            tvwCriteria.Size = new System.Drawing.Size(152, 272);
            tvwCriteria.TabIndex = 1;
            tvwCriteria.AfterSelect += new TreeViewEventHandler(this.tvwCriteria_AfterSelect);
            // 
            // btnNewGroup
            // 
            btnNewGroup.Image = global::ServerManager.Lib.Properties.Resources.add;
            btnNewGroup.Location = new System.Drawing.Point(288, 0);
            btnNewGroup.Name = "btnNewGroup";
            btnNewGroup.Size = new System.Drawing.Size(88, 23);
            btnNewGroup.TabIndex = 4;
            btnNewGroup.Text = "New &Group";
            btnNewGroup.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnNewGroup.UseVisualStyleBackColor = true;
            btnNewGroup.Click += new EventHandler(this.btnNewGroup_Click);
            // 
            // chkNot
            // 
            chkNot.AutoSize = true;
            chkNot.Location = new System.Drawing.Point(72, 3);
            chkNot.Name = "chkNot";
            chkNot.Size = new System.Drawing.Size(43, 17);
            chkNot.TabIndex = 1;
            chkNot.Text = "&Not";
            chkNot.UseVisualStyleBackColor = true;
            chkNot.CheckedChanged += new EventHandler(this.chkNot_CheckedChanged);
            // 
            // pnlString
            // 
            pnlString.Controls.Add(chkMatchCase);
            pnlString.Controls.Add(chkUseRegEx);
            pnlString.Controls.Add(txtValue);
            pnlString.Location = new System.Drawing.Point(8, 120);
            pnlString.Name = "pnlString";
            pnlString.Size = new System.Drawing.Size(248, 146);
            pnlString.TabIndex = 1;
            // 
            // chkMatchCase
            // 
            chkMatchCase.AutoSize = true;
            chkMatchCase.Location = new System.Drawing.Point(8, 109);
            chkMatchCase.Name = "chkMatchCase";
            chkMatchCase.Size = new System.Drawing.Size(82, 17);
            chkMatchCase.TabIndex = 2;
            chkMatchCase.Text = "&Match case";
            chkMatchCase.UseVisualStyleBackColor = true;
            // 
            // chkUseRegEx
            // 
            chkUseRegEx.AutoSize = true;
            chkUseRegEx.Location = new System.Drawing.Point(8, 88);
            chkUseRegEx.Name = "chkUseRegEx";
            chkUseRegEx.Size = new System.Drawing.Size(138, 17);
            chkUseRegEx.TabIndex = 1;
            chkUseRegEx.Text = "Use &regular expressions";
            chkUseRegEx.UseVisualStyleBackColor = true;
            // 
            // txtValue
            // 
            txtValue.Location = new System.Drawing.Point(0, 0);
            txtValue.Multiline = true;
            txtValue.Name = "txtValue";
            txtValue.ScrollBars = ScrollBars.Vertical;
            txtValue.Size = new System.Drawing.Size(248, 80);
            txtValue.TabIndex = 0;
            // 
            // btnApplyCriteria
            // 
            btnApplyCriteria.Image = global::ServerManager.Lib.Properties.Resources.save;
            btnApplyCriteria.Location = new System.Drawing.Point(100, 272);
            btnApplyCriteria.Name = "btnApplyCriteria";
            btnApplyCriteria.Size = new System.Drawing.Size(64, 23);
            btnApplyCriteria.TabIndex = 0;
            btnApplyCriteria.Text = "&Apply";
            btnApplyCriteria.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnApplyCriteria.UseVisualStyleBackColor = true;
            btnApplyCriteria.Click += new EventHandler(this.btnApplyCriteria_Click);
            // 
            // lblValue
            // 
            lblValue.AutoSize = true;
            lblValue.Location = new System.Drawing.Point(8, 99);
            lblValue.Name = "lblValue";
            lblValue.Size = new System.Drawing.Size(37, 13);
            lblValue.TabIndex = 7;
            lblValue.Text = "&Value:";
            // 
            // lblOperation
            // 
            lblOperation.AutoSize = true;
            lblOperation.Location = new System.Drawing.Point(8, 75);
            lblOperation.Name = "lblOperation";
            lblOperation.Size = new System.Drawing.Size(56, 13);
            lblOperation.TabIndex = 5;
            lblOperation.Text = "&Operation:";
            // 
            // cbxAttribute
            // 
            cbxAttribute.DropDownHeight = 120;
            cbxAttribute.FormattingEnabled = true;
            cbxAttribute.IntegralHeight = false;
            cbxAttribute.Location = new System.Drawing.Point(72, 24);
            cbxAttribute.Name = "cbxAttribute";
            cbxAttribute.Size = new System.Drawing.Size(184, 21);
            cbxAttribute.Sorted = true;
            cbxAttribute.TabIndex = 2;
            cbxAttribute.TextChanged += new EventHandler(this.AttributeChanged);
            // 
            // dtValue
            // 
            dtValue.Format = DateTimePickerFormat.Short;
            dtValue.Location = new System.Drawing.Point(72, 96);
            dtValue.Name = "dtValue";
            dtValue.Size = new System.Drawing.Size(184, 20);
            dtValue.TabIndex = 8;
            // 
            // lblDataType
            // 
            lblDataType.AutoSize = true;
            lblDataType.Location = new System.Drawing.Point(8, 51);
            lblDataType.Name = "lblDataType";
            lblDataType.Size = new System.Drawing.Size(60, 13);
            lblDataType.TabIndex = 3;
            lblDataType.Text = "&Data Type:";
            // 
            // cbxDataType
            // 
            cbxDataType.DropDownHeight = 120;
            cbxDataType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxDataType.FormattingEnabled = true;
            cbxDataType.IntegralHeight = false;
            cbxDataType.Location = new System.Drawing.Point(72, 48);
            cbxDataType.Name = "cbxDataType";
            cbxDataType.Size = new System.Drawing.Size(184, 21);
            cbxDataType.Sorted = true;
            cbxDataType.TabIndex = 4;
            cbxDataType.SelectedIndexChanged += new EventHandler(this.cbxDataType_SelectedIndexChanged);
            // 
            // lblAttribute
            // 
            lblAttribute.AutoSize = true;
            lblAttribute.Location = new System.Drawing.Point(8, 27);
            lblAttribute.Name = "lblAttribute";
            lblAttribute.Size = new System.Drawing.Size(49, 13);
            lblAttribute.TabIndex = 1;
            lblAttribute.Text = "&Attribute:";
            // 
            // cbxBooleanValue
            // 
            cbxBooleanValue.FormattingEnabled = true;
            cbxBooleanValue.Items.AddRange(new object[] {
            "True",
            "False"});
            cbxBooleanValue.Location = new System.Drawing.Point(72, 96);
            cbxBooleanValue.Name = "cbxBooleanValue";
            cbxBooleanValue.Size = new System.Drawing.Size(184, 21);
            cbxBooleanValue.TabIndex = 10;
            // 
            // cbxOperand
            // 
            cbxOperand.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxOperand.FormattingEnabled = true;
            cbxOperand.Items.AddRange(new object[] {
            "=",
            "!=",
            "<",
            ">",
            "<=",
            ">="});
            cbxOperand.Location = new System.Drawing.Point(72, 72);
            cbxOperand.Name = "cbxOperand";
            cbxOperand.Size = new System.Drawing.Size(184, 21);
            cbxOperand.TabIndex = 6;
            cbxOperand.SelectedIndexChanged += new EventHandler(this.cbxOperand_SelectedIndexChanged);
            // 
            // btnNew
            // 
            btnNew.Image = global::ServerManager.Lib.Properties.Resources.add;
            btnNew.Location = new System.Drawing.Point(192, 0);
            btnNew.Name = "btnNew";
            btnNew.Size = new System.Drawing.Size(88, 23);
            btnNew.TabIndex = 3;
            btnNew.Text = "New &Criteria";
            btnNew.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnNew.UseVisualStyleBackColor = true;
            btnNew.Click += new EventHandler(this.btnNew_Click);
            // 
            // cbxLogical
            // 
            cbxLogical.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxLogical.Enabled = false;
            cbxLogical.FormattingEnabled = true;
            cbxLogical.Items.AddRange(new object[] {
            "AND",
            "OR"});
            cbxLogical.Location = new System.Drawing.Point(0, 0);
            cbxLogical.Name = "cbxLogical";
            cbxLogical.Size = new System.Drawing.Size(64, 21);
            cbxLogical.TabIndex = 0;
            cbxLogical.SelectedIndexChanged += new EventHandler(this.cbxLogical_SelectedIndexChanged);
            // 
            // btnApplyGroup
            // 
            btnApplyGroup.Enabled = false;
            btnApplyGroup.Image = global::ServerManager.Lib.Properties.Resources.save;
            btnApplyGroup.Location = new System.Drawing.Point(120, 0);
            btnApplyGroup.Name = "btnApplyGroup";
            btnApplyGroup.Size = new System.Drawing.Size(64, 23);
            btnApplyGroup.TabIndex = 2;
            btnApplyGroup.Text = "&Apply";
            btnApplyGroup.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnApplyGroup.UseVisualStyleBackColor = true;
            btnApplyGroup.Click += new EventHandler(this.btnApplyCriteria_Click);
            // 
            // grpCriteria
            // 
            grpCriteria.Controls.Add(btnApplyCriteria);
            grpCriteria.Controls.Add(pnlString);
            grpCriteria.Controls.Add(cbxDataType);
            grpCriteria.Controls.Add(cbxOperand);
            grpCriteria.Controls.Add(lblValue);
            grpCriteria.Controls.Add(cbxBooleanValue);
            grpCriteria.Controls.Add(lblOperation);
            grpCriteria.Controls.Add(lblAttribute);
            grpCriteria.Controls.Add(cbxAttribute);
            grpCriteria.Controls.Add(lblDataType);
            grpCriteria.Controls.Add(dtValue);
            grpCriteria.Location = new System.Drawing.Point(0, 32);
            grpCriteria.Name = "grpCriteria";
            grpCriteria.Size = new System.Drawing.Size(264, 304);
            grpCriteria.TabIndex = 8;
            grpCriteria.TabStop = false;
            grpCriteria.Text = "Criteria";
            // 
            // FilterCfgCtrl
            // 
            Controls.Add(grpCriteria);
            Controls.Add(btnApplyGroup);
            Controls.Add(grpItems);
            Controls.Add(btnNewGroup);
            Controls.Add(chkNot);
            Controls.Add(cbxLogical);
            Controls.Add(btnNew);
            Name = "FilterCfgCtrl";
            Size = new System.Drawing.Size(544, 336);
            grpItems.ResumeLayout(false);
            this.pnlString.ResumeLayout(false);
            this.pnlString.PerformLayout();
            this.grpCriteria.ResumeLayout(false);
            this.grpCriteria.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion

        /// <summary>
        /// Tree node that keeps the model item it shows. Its text is taken once from ToString when
        /// the node is built, which is why every edit is followed by a full tree rebuild.
        /// </summary>
        private abstract class BaseCriteriaTreeNode : TreeNode
        {
            public BaseCriteria BaseCriteria;

            public BaseCriteriaTreeNode(BaseCriteria criteriaBase)
            {
                this.BaseCriteria = criteriaBase;
                this.Text = criteriaBase.ToString();
            }
        }

        /// <summary>
        /// Node for a single criterion; the typed field spares the handlers a cast.
        /// </summary>
        private class CriteriaTreeNode : BaseCriteriaTreeNode
        {
            public Criteria Criteria;

            public CriteriaTreeNode(Criteria criteria)
                : base(criteria)
            {
                this.Criteria = criteria;
            }
        }

        /// <summary>
        /// Node for a group start or its end marker; AfterSelect checks IsEndOfGroup on this field
        /// to decide which buttons to enable.
        /// </summary>
        private class CriteriaGroupTreeNode : BaseCriteriaTreeNode
        {
            public BaseCriteriaGroup Group;

            public CriteriaGroupTreeNode(BaseCriteriaGroup group)
                : base(group)
            {
                this.Group = group;
            }
        }
    }
}
