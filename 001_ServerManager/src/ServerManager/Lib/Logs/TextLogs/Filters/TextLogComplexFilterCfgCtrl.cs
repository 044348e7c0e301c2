/*
 * Edits a table-style text log filter: how records are split (delimiter, first record index,
 * column definitions) and a tree of criteria and groups evaluated against them. Setting Value
 * stores the TableFilterCfg, fills the delimiter, index, column list and tree, then sets
 * initialized so the change handlers start writing edits back into that same cfg object. Selecting
 * a tree node loads it into currentBaseCriteria and the editor controls; New Criteria creates an
 * unattached Criteria, and Apply copies the control values into currentBaseCriteria and inserts it
 * if new. Each structural change rebuilds the whole tree with PopulateTree, reselects the edited
 * item with SelectTreeNode and calls FilterValueChanged. Groups are inserted as a pair of
 * siblings: the opening group, then an end-of-group marker at the next sequence.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logs.Filters;

namespace ServerManager.Lib.Logs.TextLogs.Filters
{
	public partial class TextLogComplexFilterCfgCtrl : BaseFilterCfgCtrl
	{
		#region Fields (6)

		/// <summary>
		/// Gets or sets the FilterConfig object used by this FilterCtrl. This is the complex filter
		/// part of the FilterConfig.
		/// </summary>
		private TableFilterCfg cfg;
		/// <summary>
		/// Gets or sets the currently selected criteria.
		/// </summary>
		private BaseCriteria currentBaseCriteria;
		/// <summary>
		/// Indicates whether the control is done initializing and it is ready to handle event processing.
		/// </summary>
		private bool initialized;

		#endregion Fields 
		#region Constructors (1)

		/// <summary>
		/// Creates a new instance of the TextLogComplexFilterCfgCtrl class.
		/// </summary>
		public TextLogComplexFilterCfgCtrl()
		{
			// Must run first, because the list columns and combo defaults below use the controls
			// it creates.
			InitializeComponent();

			// Each getter casts the row item to ColumnFilterCfg, so lst may only hold those
			// objects; PopulateColumns fills it from cfg.ColumnFilterCfgs.
			Column columnIndex = new Column("index", "Index", 100, item => ((ColumnFilterCfg) item).Index);
			Column columnName = new Column("name", "Name", 100, item => ((ColumnFilterCfg) item).Name);
			Column columnDataType = new Column("dataType", "Data Type", 100, item => ((ColumnFilterCfg) item).DataType.ToString());
			
			lst.Columns.AddRange(
				new [] {columnIndex, columnName, columnDataType}
			);

			// Picks "AND", the first designer item, so a new criteria gets a Logical value even if
			// the user never opens this combo.
			cbxLogical.SelectedIndex = 0;
			DateTimeFormatInfo dtfi = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
			// Replaces the designer's fixed 12-hour pattern with the current culture's long time
			// pattern; only Hour, Minute and Second are read back in btnApplyCriteria_Click, so
			// the pattern affects display only.
			dtTimeOfDayValue.CustomFormat = dtfi.LongTimePattern;
		}

		#endregion Constructors 
		#region Properties (1)

		/// <summary>
		/// Gets or sets the FilterConfig object used by this FilterCtrl.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseFilterCfg Value
		{
			// Returns the same TableFilterCfg that was assigned; the handlers change it in place
			// rather than working on a copy.
			get
			{
				return this.cfg;
			}
			set
			{
				// the base value...
				base.Value = value;

				// Any BaseFilterCfg that is not a TableFilterCfg makes this cast throw.
				this.cfg = (TableFilterCfg) value;

				// On the first assignment initialized is still false, so the text-changed handlers
				// fired by these assignments do not write back; on later assignments it is already
				// true and they write the same values back and raise FilterValueChanged.
				txtFirstRecordIndex.Text = this.cfg.FirstRecordIndex.ToString();

				// Mirrors cbxDelimiter_TextChanged: only "," and ";" are shown by name, any other
				// delimiter string is shown as stored.
				if (this.cfg.Delimiter == ",")
				{
					cbxDelimiter.Text = "COMMA";
				}
				else if (this.cfg.Delimiter == ";")
				{
					cbxDelimiter.Text = "SEMICOLON";
				}
				else
				{
					cbxDelimiter.Text = this.cfg.Delimiter;
				}

				// Columns come before the tree because selecting a node calls PopulateCriteria,
				// which sets cbxAttribute.SelectedItem and needs the attribute items to exist
				// already.
				PopulateColumns();
				PopulateTree();

				// select the first headNode by default...
				if (tvwCriteria.Nodes.Count > 0)
				{
					// Assigning SelectedNode raises AfterSelect, which loads the node into the
					// editor and sets currentBaseCriteria.
					tvwCriteria.SelectedNode = tvwCriteria.Nodes[0];
				}

				this.initialized = true;
			}
		}

		#endregion Properties 
		#region Custom Classes (3)

		/// <summary>
		/// Keeps the wrapped model object so handlers can reach it from the tree selection and
		/// SelectTreeNode can find a node by reference after a rebuild.
		/// </summary>
		private abstract class BaseCriteriaTreeNode : TreeNode
		{
			public BaseCriteria CriteriaBase;

			public BaseCriteriaTreeNode(BaseCriteria criteriaBase)
			{
				CriteriaBase = criteriaBase;
				Text = criteriaBase.ToString();
			}
		}

		/// <summary>
		/// Tree node to wrap a criteria object.
		/// </summary>
		private class CriteriaTreeNode : BaseCriteriaTreeNode
		{
			#region Constructors (1)

			/// <summary>
			/// Column criteria get a label built from their column definition; if cfg has no column
			/// with that index, the base ToString text set by the base constructor stays.
			/// </summary>
			public CriteriaTreeNode(TableFilterCfg cfg, Criteria criteria)
				: base(criteria)
			{
				Criteria = criteria;

				switch (criteria.CriteriaType)
				{
					case CriteriaType.DecimalColumn:
					case CriteriaType.StringColumn:
						ColumnFilterCfg column = cfg.GetColumn(criteria.Column);
						if (column != null)
							Text = criteria.ToString(column);
						break;
				}
			}

			#endregion Constructors 
			#region Fields (1)

			/// <summary>
			/// The same object as CriteriaBase, typed as Criteria.
			/// </summary>
			public Criteria Criteria;

			#endregion Fields 
		}

		/// <summary>
		/// Wraps both opening groups and end-of-group markers; IsEndOfGroup tells them apart.
		/// </summary>
		private class CriteriaGroupTreeNode : BaseCriteriaTreeNode
		{
			#region Constructors (1)

			public CriteriaGroupTreeNode(BaseCriteriaGroup group)
				: base(group)
			{
				Group = group;
			}

			#endregion Constructors 
			#region Fields (1)

			/// <summary>
			/// The same object as CriteriaBase, typed as a group.
			/// </summary>
			public BaseCriteriaGroup Group;

			#endregion Fields 
		}

		#endregion Custom Classes 
		#region Event Handlers (16)

		/// <summary>
		/// Adds a criteria to the filter.
		/// </summary>
		private void btnNew_Click(object sender, EventArgs e)
		{
			try
			{
				if (cfg == null)
					return;

				// Parent choice: no selection uses the root group; a selected criteria gives its
				// own parent, so the new one becomes a sibling; an opening group becomes the
				// parent itself; an end marker gives the marker's parent.
				BaseCriteriaTreeNode selectedNode = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;
				BaseCriteriaGroup parent;

				if (selectedNode == null)
				{
					parent = cfg.Group;
				}
				else if (selectedNode is CriteriaTreeNode)
				{
					parent = ((CriteriaTreeNode) selectedNode).Criteria.Parent;
				}
				else
				{
					BaseCriteriaGroup group = ((CriteriaGroupTreeNode) selectedNode).Group;
					parent = group.IsEndOfGroup ? group.Parent : group;
				}

				// Only created here, not attached; btnApplyCriteria_Click inserts it into parent
				// when c.IsNew is set. Selecting another node before Apply replaces
				// currentBaseCriteria and drops it.
				currentBaseCriteria = new Criteria(parent);

				// A connective is only meaningful when siblings already exist; for a first child
				// the combo is disabled, and btnApplyCriteria_Click copies Logical only while it
				// is enabled.
				if (parent.Children != null && parent.Children.Count > 0)
				{
					cbxLogical.Enabled = true;
					currentBaseCriteria.Logical = cbxLogical.Text;
				}
				else
				{
					cbxLogical.Enabled = false;
				}

				currentBaseCriteria.Not = chkNot.Checked;

				ClearValueControls();
				pnlCriteria.Enabled = true;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Inserts a group into the filter.
		/// </summary>
		private void btnNewGroup_Click(object sender, EventArgs e)
		{
			try
			{
				if (cfg == null)
					return;

				// Stays 0 when an opening group is selected, so the new group becomes that group's
				// first child.
				int sequence = 0;

				BaseCriteriaTreeNode selectedNode = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;
				BaseCriteriaGroup parent;
				BaseCriteriaGroup newGroup;

				if (selectedNode == null)
				{
					parent = cfg.Group;
					newGroup = new CriteriaGroup(parent, false);
					// With nothing selected the group is appended to the root: e.g. 3 children
					// gives the group sequence 3 and its end marker 4.
					sequence = parent.Children.Count;
				}
				else if (selectedNode.CriteriaBase is BaseCriteriaGroup)
				{
					BaseCriteriaGroup group = (BaseCriteriaGroup) selectedNode.CriteriaBase;

					if (!group.IsEndOfGroup)
					{
						// new group is added below the existing headNode...
						parent = group;

						// add a new heap...
						newGroup = new CriteriaGroup(parent, false);
						// The new group takes over every existing child list of the selected
						// group, which then gets an empty list, so the selected group's contents
						// end up wrapped inside the new one: G{A,B} becomes G{new{A,B}, end}.
						newGroup.Children = parent.Children;
						parent.Children = new SortedList<int, BaseCriteria>();
					}
					else
					{
						// new group is added on the same level as the current goup...
						sequence = selectedNode.CriteriaBase.Sequence;
						parent = selectedNode.CriteriaBase.Parent;
						newGroup = new CriteriaGroup(parent, false);
						newGroup.Logical = cbxLogical.Text;
					}
				}
				else
				{
					// A criteria is selected: the new group goes at that criteria's sequence in
					// the same parent, with the combo's connective.
					sequence = selectedNode.CriteriaBase.Sequence;
					parent = selectedNode.CriteriaBase.Parent;
					newGroup = new CriteriaGroup(parent, false);
					newGroup.Logical = cbxLogical.Text;
				}

				newGroup.Not = chkNot.Checked;
				parent.InsertChild(sequence, newGroup);

				// Every group inserted here gets its end marker at the next sequence;
				// btnDelete_Click relies on the marker sitting directly after its group.
				CriteriaGroup cg2 = new CriteriaGroup(parent, true);
				parent.InsertChild(sequence + 1, cg2);

				PopulateTree();
				SelectTreeNode(newGroup);

				FilterValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void cbxAttribute_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Resets every value editor, then shows only the one that fits the chosen
				// attribute.
				cbxOperand.Items.Clear();
				chkMatchCase.Enabled = false;
				txtValue.Visible = false;
				dtTimeOfDayValue.Visible = false;
				cbxFlag.Visible = false;

				if (cbxAttribute.SelectedItem == null)
					return;

				// Items are either ColumnFilterCfg objects or CriteriaType values (see
				// PopulateColumns); the as-cast tells them apart and the else branch casts to the
				// enum.
				ColumnFilterCfg col = (cbxAttribute.SelectedItem as ColumnFilterCfg);
				if (col != null)
				{
					switch (col.DataType)
					{
						// Decimal columns get the full comparison set, defaulting to ">"; string
						// columns get equality and contains tests, defaulting to "Contains", and
						// allow match case.
						case TableColumnDataTypes.Decimal:
							txtValue.Visible = true;
							cbxOperand.Items.AddRange(new object[] { "=", "!=", "<", ">", "<=", ">=" });
							cbxOperand.Text = ">";
							break;
						case TableColumnDataTypes.String:
							chkMatchCase.Enabled = true;
							txtValue.Visible = true;
							cbxOperand.Items.AddRange(new object[] { "=", "!=", "Contains", "Does Not Contain" });
							cbxOperand.Text = "Contains";
							break;
					}
				}
				else
				{
					CriteriaType type = (CriteriaType)cbxAttribute.SelectedItem;
					switch (type)
					{
						case CriteriaType.Message:
						case CriteriaType.Notes:
							chkMatchCase.Enabled = true;
							txtValue.Visible = true;
							cbxOperand.Items.AddRange(new object[] { "=", "!=", "Contains", "Does Not Contain" });
							// Message defaults to "Contains" and Notes to "=", although both offer
							// the same four operands.
							if (type == CriteriaType.Message)
								cbxOperand.Text = "Contains";
							else
								cbxOperand.Text = "=";
							break;
						case CriteriaType.TimeOfDay:
							dtTimeOfDayValue.Visible = true;
							cbxOperand.Items.AddRange(new object[] { "=", "!=", "<", ">", "<=", ">=" });
							cbxOperand.Text = "=";
							break;
						case CriteriaType.Flag:
							cbxFlag.Visible = true;
							cbxOperand.Items.AddRange(new object[] { "=", "!=" });
							cbxOperand.Text = "=";
							break;
					}
				}

				// Called directly so the regex box always matches the default operand just set,
				// including when no operand items were added.
				cbxOperand_SelectedIndexChanged(null, null);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Ignored until Value is set and while PopulateCriteria fills the controls; otherwise a
		/// change marks the group edit as pending.
		/// </summary>
		private void cbxLogical_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!this.initialized)
				return;

			btnApplyGroup.Enabled = true;
		}

		private void cbxOperand_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (cbxOperand.Text == "Contains" || cbxOperand.Text == "Does Not Contain")
				{
					// use regular expressions is only valid when the operand is Contains
					// or Does not Contain...
					chkUseRegEx.Enabled = true;
				}
				else
				{
					// Other operands also clear the check, so btnApplyCriteria_Click never stores
					// UseRegEx as true with them.
					chkUseRegEx.Checked = false;
					chkUseRegEx.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void chkNot_CheckedChanged(object sender, EventArgs e)
		{
			if (!this.initialized)
				return;

			btnApplyGroup.Enabled = true;
		}

		/// <summary>
		/// Wired to both Apply buttons. A group only takes Logical and Not; a Criteria is
		/// validated, rebuilt from the controls and inserted if new.
		/// </summary>
		private void btnApplyCriteria_Click(object sender, EventArgs e)
		{
			try
			{
				if (cfg == null || currentBaseCriteria == null)
					return;

				// apply the values to currentBaseCriteria...
				BaseCriteriaGroup cg = currentBaseCriteria as BaseCriteriaGroup;
				Criteria c = currentBaseCriteria as Criteria;

				if (cg != null)
				{
					// End markers carry no settings, so applying to one only rebuilds the tree.
					if (!cg.IsEndOfGroup)
					{
						// Sequence 0 is the first child of its parent and takes no connective.
						if (cg.Sequence > 0)
						{
							cg.Logical = cbxLogical.Text;
						}
						
						cg.Not = chkNot.Checked;
					}
				}
				else if (c != null)
				{
					// A thrown message ends the method in the catch block, so the fields after it
					// are not copied, the tree is not rebuilt and FilterValueChanged is not
					// raised.
					if (cbxAttribute.SelectedItem == null)
						throw new Exception("Please select the criteria type.");

					if (cbxOperand.SelectedItem == null)
						throw new Exception("Please select an operand.");

					CriteriaType cType = CriteriaType.Message;

					ColumnFilterCfg col = (cbxAttribute.SelectedItem as ColumnFilterCfg);
					if (col != null)
					{
						switch (col.DataType)
						{
							case TableColumnDataTypes.Decimal:
								cType = CriteriaType.DecimalColumn;
								c.Column = col.Index;
								break;
							case TableColumnDataTypes.String:
								cType = CriteriaType.StringColumn;
								c.Column = col.Index;
								break;
						}

						// ensure a valid value was selected...
						if (txtValue.Text == String.Empty)
						{
							throw new Exception("Please specify a value.");
						}
					}
					else
					{
						// Works because the enum items display their names, so the combo text
						// parses back to the same CriteriaType.
						cType = (CriteriaType) Enum.Parse(typeof (CriteriaType), cbxAttribute.Text);

						// ensure a criteria was selected...
						if (cType != CriteriaType.TimeOfDay && cType != CriteriaType.Flag && txtValue.Text == String.Empty)
						{
							throw new Exception("Please specify a value.");
						}
					}
					
					// Reset first so a criteria switched from a string type to another type does
					// not keep old match-case or regex flags.
					c.MatchCase = false;
					c.UseRegEx = false;
					c.CriteriaType = cType;

					// The combo is disabled for a first child (btnNew_Click) and for the head
					// (PopulateCriteria), so those keep their Logical unchanged.
					if (cbxLogical.Enabled == true)
					{
						c.Logical = cbxLogical.Text;
					}

					c.Not = chkNot.Checked;
					c.Operand = cbxOperand.Text;

					switch (c.CriteriaType)
					{
						case CriteriaType.Message:
						case CriteriaType.Notes:
						case CriteriaType.StringColumn:
							c.MatchCase = chkMatchCase.Checked;
							c.UseRegEx = chkUseRegEx.Checked;
							c.Value = txtValue.Text;
							break;
						case CriteriaType.DecimalColumn:
							c.UseRegEx = chkUseRegEx.Checked;
							c.Value = txtValue.Text;
							break;
						case CriteriaType.TimeOfDay:
							// Stored as zero-padded 24-hour text, e.g. 2:05:09 PM becomes
							// "14:05:09"; PopulateCriteria reads it back by substrings at 0, 3 and
							// 6.
							c.Value = String.Format("{0:00}:{1:00}:{2:00}", dtTimeOfDayValue.Value.Hour,
							                        dtTimeOfDayValue.Value.Minute, dtTimeOfDayValue.Value.Second);
							break;
						case CriteriaType.Flag:
							// These numbers are read back in PopulateCriteria, so the two must
							// stay in step. If the text matches none of the three, IntValue keeps
							// its previous value.
							if (cbxFlag.Text == "Flagged")
							{
								c.IntValue = 2;
							}
							else if (cbxFlag.Text == "Not Flagged")
							{
								c.IntValue = 1;
							}
							else if (cbxFlag.Text == "Flag Complete")
							{
								c.IntValue = 3;
							}
							break;
					}

					// add the criteria to the filter if it is new...
					if (c.IsNew)
					{
						// This is the same selection btnNew_Click used to pick c.Parent, since
						// changing it would have replaced currentBaseCriteria. None appends; an
						// end marker or criteria inserts at its sequence; an opening group passes
						// -1.
						BaseCriteriaTreeNode node = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;

						if (node == null)
						{
							c.Parent.AddChild(c);
						}
						else if (node.CriteriaBase is BaseCriteriaGroup)
						{
							cg = (BaseCriteriaGroup) node.CriteriaBase;

							if (cg.IsEndOfGroup)
							{
								c.Parent.InsertChild(node.CriteriaBase.Sequence, c);
							}
							else
							{
								c.Parent.InsertChild(-1, c);
							}
						}
						else
						{
							c.Parent.InsertChild(node.CriteriaBase.Sequence, c);
						}

						// Cleared so later applies edit this criteria in place instead of
						// inserting it again.
						c.IsNew = false;
					}
				}

				this.btnApplyGroup.Enabled = false;

				PopulateTree();
				// PopulateTree recreates every node, so the edited item must be found again by
				// reference.
				SelectTreeNode(currentBaseCriteria);

				FilterValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Also called with null arguments after the tree is cleared, to put the buttons and editor
		/// into the nothing-selected state.
		/// </summary>
		private void tvwCriteria_AfterSelect(object sender, TreeViewEventArgs e)
		{
			try
			{
				// Cleared first so a criteria's value does not linger when a group or nothing is
				// selected.
				ClearValueControls();

				if (tvwCriteria.SelectedNode is CriteriaGroupTreeNode)
				{
					BaseCriteriaGroup group = ((CriteriaGroupTreeNode) tvwCriteria.SelectedNode).Group;

					// End markers carry no settings, so only Clear stays usable for them.
					cbxLogical.Enabled = !group.IsEndOfGroup;
					chkNot.Enabled = !group.IsEndOfGroup;
					pnlCriteria.Enabled = false;

					btnClear.Enabled = true;
					btnDelete.Enabled = !group.IsEndOfGroup;
					btnMoveUp.Enabled = !group.IsEndOfGroup;
					btnMoveDown.Enabled = !group.IsEndOfGroup;
					btnGroupCriteria.Enabled = !group.IsEndOfGroup;

					PopulateCriteria(group);
				}
				else if (tvwCriteria.SelectedNode is CriteriaTreeNode)
				{
					cbxLogical.Enabled = true;
					chkNot.Enabled = true;
					pnlCriteria.Enabled = true;

					btnClear.Enabled = true;
					btnDelete.Enabled = true;
					btnMoveUp.Enabled = true;
					btnMoveDown.Enabled = true;

					// Runs after cbxLogical is enabled, because PopulateCriteria disables it again
					// for the head criteria.
					PopulateCriteria(((CriteriaTreeNode) tvwCriteria.SelectedNode).Criteria);
					btnGroupCriteria.Enabled = true;
				}
				else
				{
					cbxLogical.Enabled = false;
					chkNot.Enabled = false;
					pnlCriteria.Enabled = false;

					btnClear.Enabled = false;
					btnDelete.Enabled = false;
					btnMoveUp.Enabled = false;
					btnMoveDown.Enabled = false;
					btnGroupCriteria.Enabled = false;
				}

				BaseCriteriaTreeNode node = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;
				// Set last, so it always matches the selection and drops any unapplied new
				// criteria.
				currentBaseCriteria = node != null ? node.CriteriaBase : null;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			try
			{
				BaseCriteriaTreeNode node = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;
				if (node == null)
					return;

				// Taken before deletion so the parent can be reselected after the rebuild.
				BaseCriteriaGroup parent = node.CriteriaBase.Parent;

				if (node.CriteriaBase is BaseCriteriaGroup)
				{
					BaseCriteriaGroup cg = (BaseCriteriaGroup)node.CriteriaBase;

					if (cg.IsEndOfGroup)
					{
						// Deleting an end marker deletes its opening group at the previous
						// sequence, e.g. marker 3 leads to Children[2].
						cg = (BaseCriteriaGroup) cg.Parent.Children[cg.Sequence - 1];
					}

					cg.Delete();
				}
				else
				{
					Criteria c = (node.CriteriaBase as Criteria);
					c.Delete();
				}

				this.btnApplyGroup.Enabled = false;

				PopulateTree();
				SelectTreeNode(parent);

				FilterValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnClear_Click(object sender, EventArgs e)
		{
			try
			{
				if (cfg == null)
					return;

				if (DialogResult.Yes == CBMessageBox.AskYesQuestion("Are you sure you want to clear all the filter criteria?"))
				{
					// The model is cleared first, then the tree; the AfterSelect call with nulls
					// resets the buttons and sets currentBaseCriteria to null.
					cfg.Clear();
					tvwCriteria.Nodes.Clear();
					tvwCriteria_AfterSelect(null, null);

					FilterValueChanged();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnMoveUp_Click(object sender, EventArgs e)
		{
			MoveCriteria(false);
		}

		private void btnMoveDown_Click(object sender, EventArgs e)
		{
			MoveCriteria(true);
		}

		private void btnGroupCriteria_Click(object sender, EventArgs e)
		{
			try
			{
				BaseCriteriaTreeNode node = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;
				if (node == null)
					return;

				BaseCriteria cb = node.CriteriaBase;
				// The model restructures itself; the tree is then rebuilt and cb reselected.
				cb.InsertGroup();

				PopulateTree();
				SelectTreeNode(cb);

				FilterValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Sets the filter index based upon the text in the Read Filter From txt.
		/// </summary>
		private void txtFirstRecordIndex_TextChanged(object sender, EventArgs e)
		{
			if (!this.initialized)
				return;

			try
			{
				ushort l;

				// Accepts 0 to 65535 only; text such as "-1", "70000" or "abc" is ignored and cfg
				// keeps its previous index.
				if (ushort.TryParse(txtFirstRecordIndex.Text, out l))
				{
					cfg.FirstRecordIndex = l;
					FilterValueChanged();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void cbxDelimiter_TextChanged(object sender, EventArgs e)
		{
			if (!this.initialized)
				return;

			try
			{
				// Inverse of the mapping in the Value setter; any other text, typed or picked, is
				// stored as it stands. Fires on every keystroke.
				if (cbxDelimiter.Text == "COMMA")
				{
					cfg.Delimiter = ",";
				}
				else if (cbxDelimiter.Text == "SEMICOLON")
				{
					cfg.Delimiter = ";";
				}
				else
				{
					cfg.Delimiter = cbxDelimiter.Text;
				}

				FilterValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The chosen folder is saved to UserPreferencesDat.CsvPath so the next dialog
				// starts there.
				OpenFileDialog od = CBFile.CreateCsvDialog(UserPreferencesDat.CsvPath);
				if (DialogResult.OK == od.ShowDialog())
				{
					// Reset by SetDefaultCursor after the try block, so it runs after success,
					// cancel or error.
					SetWaitCursor();

					FileInfo fi = new FileInfo(od.FileName);
					UserPreferencesDat.CsvPath = fi.DirectoryName;

					// the top lines are needed by the column loader...
					var topLines = cfg.GetTopLines(fi.FullName);

					// load the columns...
					CsvLoaderForm clf = new CsvLoaderForm(cfg, topLines);
					// On OK the control rereads the first record index and columns from cfg;
					// setting the index text also runs txtFirstRecordIndex_TextChanged.
					if (DialogResult.OK == clf.ShowDialog())
					{
						// update all the UI elements...
						txtFirstRecordIndex.Text = cfg.FirstRecordIndex.ToString();
						
						PopulateColumns();
						FilterValueChanged();
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			SetDefaultCursor();
		}

		/// <summary>
		/// Handles the Add Column Definition click event.
		/// </summary>
		private void btnAddColumn_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The form receives cfg; on OK the list and attribute combo are rebuilt from it.
				ColumnDefinitionForm cdform = new ColumnDefinitionForm(cfg);
				if (DialogResult.OK == cdform.ShowDialog())
				{
					PopulateColumns();
					FilterValueChanged();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Handles the Delete Column Definition click event.
		/// </summary>
		private void btnDeleteColumn_Click(object sender, System.EventArgs e)
		{
			try
			{
				// determine which rows were selected for removal...
				var forRemoval = new System.Collections.Generic.List<ColumnFilterCfg>();
				StringBuilder errorBuffer = null;

				// The local cfg shadows the field, so this.cfg is used for the model.
				foreach (RowIdentifier selection in lst.SelectedItems)
				{
					ColumnFilterCfg cfg = (ColumnFilterCfg) selection.Items[0];
					// Columns still referenced by any criteria are kept and reported; the rest are
					// removed from cfg, the list and the attribute combo.
					if (ContainsColumnFilterCfg(cfg))
					{
						if (errorBuffer == null)
						{
							errorBuffer = new StringBuilder();
						}

						errorBuffer.AppendLine(String.Format("The filter contains a reference to the '{0}' column definition.",
						                                     cfg.Name));
					}
					else
					{
						this.cfg.RemoveColumn(cfg);
						forRemoval.Add(cfg);
					}
				}

				// remove the ColumnFilterCfgs from the ui...
				lst.RemoveItems(forRemoval.ToArray());

				// remove the ColumnFilterCfgs from the combobox list...
				foreach (ColumnFilterCfg cfg in forRemoval)
				{
					this.cbxAttribute.Items.Remove(cfg);
				}

				if (errorBuffer != null)
				{
					// Raised after the unreferenced columns are already removed, so those removals
					// stand while FilterValueChanged is skipped.
					throw new Exception(errorBuffer.ToString());
				}

				FilterValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Handles the Clear Columns button by clearing all the columns in the cfg.
		/// </summary>
		private void btnClearColumns_Click(object sender, EventArgs e)
		{
			try
			{
				cfg.ClearColumns();
				PopulateColumns();
				FilterValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Handles the row double clicked event by displaying the edit column defining form.
		/// </summary>
		private void lst_RowDoubleClicked(object sender, System.EventArgs e)
		{
			try
			{
				// ensure only one row is selected...
				if (lst.SelectedItems.Count > 0)
				{
					// Only the first selected row is edited.
					ColumnFilterCfg lfcfg = (ColumnFilterCfg) lst.SelectedItems[0].Items[0];
					ColumnDefinitionForm cdform = new ColumnDefinitionForm(cfg, lfcfg);

					if (DialogResult.OK == cdform.ShowDialog())
					{
						PopulateColumns();
						FilterValueChanged();
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Handles the SelectionChanged event of the lst control by enabling or disabling the Delete Column button.
		/// </summary>
		private void lst_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs)
		{
			btnDeleteColumn.Enabled = eventArgs.NewFocus != null;
		}

		/// <summary>
		/// Tests column definitions against a csv file...
		/// </summary>
		private void btnTest_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog od = CBFile.CreateCsvDialog(UserPreferencesDat.CsvPath);
				if (DialogResult.OK == od.ShowDialog())
				{
					SetWaitCursor();

					FileInfo fi = new FileInfo(od.FileName);
					UserPreferencesDat.CsvPath = fi.DirectoryName;

					// the top lines are needed by the column loader...
					var topLines = cfg.GetTopLines(fi.FullName);
					// Only shows the test dialog; nothing here is refreshed from cfg afterwards.
					ColumnDefinitionTestForm cdtform = new ColumnDefinitionTestForm(cfg, topLines);
					cdtform.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			SetDefaultCursor();
		}

		#endregion Event Handlers 
		#region Methods (7)

		/// <summary>
		/// Leaves the operand, check boxes, time picker and flag combo as they were.
		/// </summary>
		private void ClearValueControls()
		{
			btnApplyGroup.Enabled = false;
			cbxAttribute.Text = String.Empty;
			txtValue.Text = String.Empty;
		}

		/// <summary>
		/// Searches the whole criteria tree from the root group's children.
		/// </summary>
		private bool ContainsColumnFilterCfg(ColumnFilterCfg columnFilterCfg)
		{
			// search for all criteria that uses the ColumnFilterCfg...
			foreach (BaseCriteria child in this.cfg.Group.Children.Values)
			{
				if (ContainsColumnFilterCfg(child, columnFilterCfg))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Depth-first; a column criteria matches by column Index, not by object reference.
		/// </summary>
		private bool ContainsColumnFilterCfg(BaseCriteria ccb, ColumnFilterCfg columnFilterCfg)
		{
			Criteria c = ccb as Criteria;
			if (c != null)
			{
				if (c.CriteriaType == CriteriaType.DecimalColumn ||
				    c.CriteriaType == CriteriaType.StringColumn)
				{
					if (c.Column == columnFilterCfg.Index)
					{
						return true;
					}
				}
			}

			BaseCriteriaGroup group = ccb as BaseCriteriaGroup;
			if (group != null && group.Children != null)
			{
				foreach (BaseCriteria child in group.Children.Values)
				{
					if (ContainsColumnFilterCfg(child, columnFilterCfg))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Moves the criteria up or down in the list box.
		/// </summary>
		private void MoveCriteria(bool down)
		{
			try
			{
				BaseCriteriaTreeNode node = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;
				if (node == null)
					return;

				BaseCriteria childBaseCriteria = node.CriteriaBase;
				// The model moves itself; the tree is rebuilt and the moved item reselected.
				childBaseCriteria.Move(down);

				PopulateTree();
				SelectTreeNode(childBaseCriteria);

				FilterValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void PopulateColumns()
		{
			lst.AddItems(cfg.ColumnFilterCfgs, true);
			lst.SizeColumnsToFit();
			// Clear is only enabled while the list has rows.
			btnClearColumns.Enabled = lst.Items.Count > 0;

			// Rebuilt with the columns followed by the four built-in types; the designer sets
			// Sorted, so the combo shows them in text order.
			cbxAttribute.Items.Clear();

			foreach (ColumnFilterCfg col in cfg.ColumnFilterCfgs)
			{
				cbxAttribute.Items.Add(col);
			}

			// add the builtin criteria...
			cbxAttribute.Items.AddRange(new object[]
				{
					CriteriaType.Message,
					CriteriaType.TimeOfDay,
					CriteriaType.Flag,
					CriteriaType.Notes
				});

			// only preselect the headNode if there are no criterias...
			if (tvwCriteria.Nodes.Count == 0 &&
			    cfg.ColumnFilterCfgs != null &&
			    cfg.ColumnFilterCfgs.Count > 0)
			{
				// A first column is preselected only when the tree is still empty.
				cbxAttribute.SelectedItem = cfg.ColumnFilterCfgs[0];
			}
		}

		/// <summary>
		/// Populates the controls with all the values from cb.
		/// </summary>
		private void PopulateCriteria(BaseCriteriaGroup cg)
		{
			this.btnApplyGroup.Enabled = false;
			// Cleared so the change events raised while setting the controls do not enable
			// btnApplyGroup.
			this.initialized = false;

			// deal with the and/or logical...
			cbxLogical.Text = cg.Logical;

			// not...
			chkNot.Checked = cg.Not;

			this.initialized = true;
		}

		/// <summary>
		/// Populates the controls with all the values from cb.
		/// </summary>
		private void PopulateCriteria(Criteria c)
		{
			this.btnApplyGroup.Enabled = false;
			// Same guard as the group overload, restored at the end.
			this.initialized = false;

			// deal with the and/or logical...
			if (c.Parent.IsHead(c))
			{
				// the head doesn't display the logical...
				cbxLogical.Text = "AND";
				// The head criteria shows "AND" and cannot change it.
				cbxLogical.Enabled = false;
			}
			else
			{
				cbxLogical.Text = c.Logical;
			}

			// not...
			chkNot.Checked = c.Not;

			// the criteria type...
			switch (c.CriteriaType)
			{
				case CriteriaType.DecimalColumn:
				case CriteriaType.StringColumn:
					// Selecting an attribute runs its change handler, which rebuilds the operand
					// items, so the operand is assigned after this switch.
					cbxAttribute.SelectedItem = this.cfg.GetColumn(c.Column);
					break;
				default:
					cbxAttribute.SelectedItem = c.CriteriaType;
					break;
			}

			// match case, use regex, operand and value...
			cbxOperand.Text = c.Operand;
			chkMatchCase.Checked = false;
			chkUseRegEx.Checked = false;

			switch (c.CriteriaType)
			{
				case CriteriaType.Message:
				case CriteriaType.Notes:
				case CriteriaType.StringColumn:
					chkMatchCase.Checked = c.MatchCase;
					chkUseRegEx.Checked = c.UseRegEx;
					txtValue.Text = c.Value;
					break;
				case CriteriaType.DecimalColumn:
					txtValue.Text = c.Value;
					break;
				case CriteriaType.TimeOfDay:
					// Parses the "HH:mm:ss" text written by btnApplyCriteria_Click, e.g.
					// "14:05:09" gives 14, 5 and 9; only the time part matters.
					dtTimeOfDayValue.Value = new DateTime(2012, 1, 1,
					                                      // hh
					                                      Convert.ToInt32(c.Value.Substring(0, 2)),
					                                      // mm
					                                      Convert.ToInt32(c.Value.Substring(3, 2)),
					                                      // ss
					                                      Convert.ToInt32(c.Value.Substring(6, 2)));
					break;
				case CriteriaType.Flag:
					// Values 1 and 3 have fixed texts; any other value, such as 2, is shown
					// through its CriteriaFlag name.
					if (c.IntValue == 1)
						cbxFlag.Text = "Not Flagged";
					else if (c.IntValue == 3)
						cbxFlag.Text = "Flag Complete";
					else
						cbxFlag.Text = ((CriteriaFlag) (byte) c.IntValue).ToString();
					break;
			}

			this.initialized = true;
		}

		private void PopulateTree()
		{
			// remove all the nodes...
			tvwCriteria.Nodes.Clear();

			// Resets the editor and buttons, since no node is selected after the clear.
			tvwCriteria_AfterSelect(null, null);

			if (cfg == null)
				return;

			foreach (BaseCriteria cb in cfg.Group.Children.Values)
			{
				BaseCriteriaTreeNode tn = null;

				if (cb is BaseCriteriaGroup)
				{
					tn = new CriteriaGroupTreeNode((BaseCriteriaGroup) cb);
					PopulateTree((CriteriaGroupTreeNode) tn);
				}
				else if (cb is Criteria)
				{
					tn = new CriteriaTreeNode(this.cfg, (Criteria) cb);
				}

				// Top-level nodes are expanded together with everything below them.
				tn.ExpandAll();
				tvwCriteria.Nodes.Add(tn);
			}
		}

		private void PopulateTree(CriteriaGroupTreeNode gtn)
		{
			// A group with no child list adds no nodes.
			if (gtn.Group.Children == null)
				return;

			foreach (BaseCriteria cb in gtn.Group.Children.Values)
			{
				BaseCriteriaTreeNode tn = null;

				if (cb is BaseCriteriaGroup)
				{
					tn = new CriteriaGroupTreeNode((BaseCriteriaGroup) cb);
					PopulateTree((CriteriaGroupTreeNode) tn);
				}
				else if (cb is Criteria)
				{
					tn = new CriteriaTreeNode(this.cfg, (Criteria) cb);
				}

				gtn.Nodes.Add(tn);
			}
		}

		/// <summary>
		/// Selects the TreeNode wrapper of the passed in BaseCriteria. If the
		/// BaseCriteria does not appear anywhere in the TreeNodes it is not selected.
		/// </summary>
		private void SelectTreeNode(BaseCriteria cb)
		{
			// If the item is not found after a rebuild, nothing is selected, so the editor is
			// reset to the empty state.
			if (!SelectTreeNode(cb, tvwCriteria.Nodes))
			{
				tvwCriteria_AfterSelect(null, null);
			}
		}

		private bool SelectTreeNode(BaseCriteria cb, TreeNodeCollection nodes)
		{
			// Each node is cast to BaseCriteriaTreeNode; PopulateTree only adds nodes of that
			// type.
			foreach (BaseCriteriaTreeNode node in nodes)
			{
				if (node.CriteriaBase == cb)
				{
					tvwCriteria.SelectedNode = node;
					return true;
				}
				if (SelectTreeNode(cb, node.Nodes))
				{
					return true;
				}
			}

			return false;
		}

		#endregion Methods 
	}
}
