#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using EvriVio.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logs.EventLogs.Filters;
using ServerManager.Lib.Logs.Syslogs.Filters;
using ServerManager.Lib.Logs.TextLogs.Filters;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Schedules;

#endregion

namespace ServerManager.Lib.Logs.Filters
{
	public partial class ComplexFilterCfgCtrl : BaseFilterCfgCtrl
	{
		#region private classes

		//============================================================
		// abstract class BaseCriteriaTreeNode
		//============================================================
		private abstract class BaseCriteriaTreeNode : TreeNode
		{
			/// <summary>
			/// Text is taken from the model's ToString only at construction. This is why every edit
			/// rebuilds the tree with PopulateTree instead of updating a node.
			/// </summary>
			public BaseCriteria CriteriaBase;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="criteriaBase"></param>
			public BaseCriteriaTreeNode( BaseCriteria criteriaBase )
			{
				CriteriaBase = criteriaBase;
				base.Text = criteriaBase.ToString();
			}
		} // end of private class BaseCriteriaTreeNode

		//============================================================
		// class CriteriaTreeNode
		//============================================================
		private class CriteriaTreeNode : BaseCriteriaTreeNode
		{
			public Criteria Criteria;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="criteria"></param>
			public CriteriaTreeNode( Criteria criteria )
				: base( criteria )
			{
				this.Criteria = criteria;
			}
		} // end of private class CriteriaTreeNode

		//============================================================
		// class CriteriaGroupTreeNode
		//============================================================
		private class CriteriaGroupTreeNode : BaseCriteriaTreeNode
		{
			public BaseCriteriaGroup Group;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="group"></param>
			public CriteriaGroupTreeNode( BaseCriteriaGroup group )
				: base( group )
			{
				this.Group = group;
			}
		} // end of private class CriteriaGroupTreeNode

		#endregion

		private BaseComplexFilterCfg cfg;
		/// <summary>
		/// This is the object the editing panel applies to. It is either the selected node's object
		/// or a new Criteria that is not yet in the tree.
		/// </summary>
		private BaseCriteria currentBaseCriteria;
		/// <summary>
		/// While false, the Logical and Not handlers ignore changes, so loading a selection does
		/// not enable the group Apply button.
		/// </summary>
		private bool initialized;

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override BaseFilterCfg Value
		{
			get { return cfg; }
			set
			{
				// The base class gets the value first. The cast requires a complex filter
				// configuration.
				base.Value = value;
				cfg = (BaseComplexFilterCfg) value;

				// Only these three filter types get attributes. Any other type leaves the
				// attribute list empty.
				switch ( cfg.Type )
				{
					case FilterTypes.EventLogComplex:
						cbxAttribute.Items.AddRange( new object[]
							                            	{
							                            		CriteriaType.Host,
							                            		CriteriaType.Message,
							                            		CriteriaType.TimeOfDay,
							                            		CriteriaType.DayOfWeek,
							                            		CriteriaType.Flag,
							                            		CriteriaType.Notes,
							                            		CriteriaType.Log,
							                            		CriteriaType.Level,
							                            		CriteriaType.Source,
							                            		CriteriaType.Category,
							                            		CriteriaType.Event,
							                            		CriteriaType.User
							                            	} );
						break;
					case FilterTypes.Syslog:
						cbxAttribute.Items.AddRange( new object[]
							                            	{
							                            		CriteriaType.Host,
							                            		CriteriaType.Message,
							                            		CriteriaType.TimeOfDay,
							                            		CriteriaType.DayOfWeek,
							                            		CriteriaType.Flag,
							                            		CriteriaType.Notes,
							                            		CriteriaType.Facility,
							                            		CriteriaType.Priority,
							                            	} );
						break;
					case FilterTypes.TextLog:
						cbxAttribute.Items.AddRange( new object[]
							                            	{
							                            		CriteriaType.Message,
							                            		CriteriaType.TimeOfDay,
							                            		CriteriaType.DayOfWeek,
							                            		CriteriaType.Flag,
							                            		CriteriaType.Notes,
							                            	} );
						break;
				}

				// Message is offered for every filter type, so it is a valid default.
				cbxAttribute.SelectedItem = CriteriaType.Message;

				// populate the filter group and criteria tree
				PopulateTree();
				// The first node is selected so the editing controls show an item straight away.
				if ( tvwCriteria.Nodes.Count > 0 )
				{
					tvwCriteria.SelectedNode = tvwCriteria.Nodes[0];
				} // end of if there are existing criteria
			} // end of set value()
		} // end of public override BaseFilterCfg Value

		/// <summary>
		/// Constructor
		/// </summary>
		public ComplexFilterCfgCtrl()
		{
			InitializeComponent();

			// The logical combo starts at its first entry, AND.
			cbxLogical.SelectedIndex = 0;

			DateTimeFormatInfo dtfi = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
			// The picker shows the current culture's long time pattern instead of the designer's
			// format. This affects display only, because the stored value is built from the
			// numeric parts.
			dtTimeOfDayValue.CustomFormat = dtfi.LongTimePattern;
		} // end of ComplexFilterCfgCtrl()

		#region event handlers

		/// <summary>
		/// New Criteria Button click event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnNew_Click( object sender, EventArgs e )
		{
			try
			{
				if ( cfg == null )
					return;

				BaseCriteriaGroup parent;
				BaseCriteriaTreeNode eltn = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;

				// figure out who is going to be the parent
				if ( eltn == null )
				{
					parent = cfg.Group;
				}
				else if ( eltn is CriteriaTreeNode )
				{
					parent = ( (CriteriaTreeNode) eltn ).Criteria.Parent;
				}
				else
				{
					BaseCriteriaGroup group = ( (CriteriaGroupTreeNode) eltn ).Group;
					// Selecting an opening group puts the new criteria inside it. Selecting its
					// end marker puts it in the enclosing group, because the marker is a sibling
					// of the group it closes.
					parent = group.IsEndOfGroup ? group.Parent : group;
				} // end of else group selected

				// new criteria
				currentBaseCriteria = new Criteria( parent );

				// set its logical operator
				if ( parent.Children != null && parent.Children.Count > 0 )
				{
					cbxLogical.Enabled = true;
					currentBaseCriteria.Logical = cbxLogical.Text;
				}
				else
				{
					cbxLogical.Enabled = false;
				}

				currentBaseCriteria.Not = chkNot.Checked;

				// clear the value controls for new Criteria entry
				ClearValueControls();
				// Message is reselected after the controls are cleared, so the operand and value
				// controls are rebuilt for it.
				cbxAttribute.SelectedItem = CriteriaType.Message;

				// The new criteria is only added to the tree when Apply is clicked.
				pnlCriteria.Enabled = true;
			}
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
			} // end of catch
		} // end of btnNew_Click()

		/// <summary>
		/// New Criteria Group Button click event handker
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnNewGroup_Click( object sender, EventArgs e )
		{
			try
			{
				if ( cfg == null )
					return;

				BaseCriteriaGroup parent;
				BaseCriteriaGroup newGroup;
				BaseCriteriaGroup endGroup;
				int criteriaSeq = 0;
				BaseCriteriaTreeNode eltn = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;

				// if nothing is selected on the grid, add the new group to the end of the Group
				if ( eltn == null )
				{
					parent = cfg.Group;
					newGroup = new CriteriaGroup( parent, false );
					criteriaSeq = parent.Children.Count;
				}
				else if ( eltn.CriteriaBase is BaseCriteriaGroup )
				{
					BaseCriteriaGroup parentGroup = (BaseCriteriaGroup) eltn.CriteriaBase;
					// An opening group is selected. Its current children are moved into a new
					// subgroup, and criteriaSeq stays 0, so the subgroup and its end marker become
					// the first two entries.
					if ( !parentGroup.IsEndOfGroup )
					{
						parent = parentGroup;
						// move the current children down to be the sub group's
						newGroup = new CriteriaGroup( parent, false );
						newGroup.Children = parent.Children;
						parent.Children = new SortedList<int, BaseCriteria>();
					}
					else
					{
						criteriaSeq = eltn.CriteriaBase.Sequence;
						parent = eltn.CriteriaBase.Parent;
						newGroup = new CriteriaGroup( parent, false );
						newGroup.Logical = cbxLogical.Text;
					} // end of else is end of group
				}
				else
				{
					criteriaSeq = eltn.CriteriaBase.Sequence;
					parent = eltn.CriteriaBase.Parent;
					newGroup = new CriteriaGroup( parent, false );
					newGroup.Logical = cbxLogical.Text;
				} // end of else a Criteria is selected

				newGroup.Not = chkNot.Checked;
				parent.InsertChild( criteriaSeq, newGroup );

				// move the end of group the to the end of the new group
				endGroup = new CriteriaGroup( parent, true );
				parent.InsertChild( criteriaSeq + 1, endGroup );

				// repopulate the tree
				PopulateTree();

				// select the node
				SelectTreeNode( newGroup );

				FilterValueChanged();
			}
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
			} // end of catch
		} // end of btnNewGroup_Click()

		/// <summary>
		/// Attribute combo box selected index change event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cbxAttribute_SelectedIndexChanged( object sender, EventArgs e )
		{
			try
			{
				this.cbxOperand.Items.Clear();
				txtValue.Visible = false;
				chkMatchCase.Visible = false;
				chkUseRegEx.Visible = false;
				lstEnums.Visible = false;
				dtTimeOfDayValue.Visible = false;
				cbxFlag.Visible = false;

				if ( cbxAttribute.SelectedItem == null )
					return;

				CriteriaType criteria = (CriteriaType) cbxAttribute.SelectedItem;

				switch ( criteria )
				{
					case CriteriaType.Host:
					case CriteriaType.Log:
					case CriteriaType.Message:
					case CriteriaType.Notes:
					case CriteriaType.Source:
					case CriteriaType.Category:
					case CriteriaType.User:
						txtValue.Visible = true;
						chkMatchCase.Visible = true;
						chkUseRegEx.Visible = true;
						cbxOperand.Items.AddRange( new string[] { "=", "!=", "Contains", "Does Not Contain" } );
						if ( criteria == CriteriaType.Message )
						{
							cbxOperand.Text = "Contains";
						}
						else
						{
							cbxOperand.Text = "=";
						}
						break;
					case CriteriaType.Event:
						txtValue.Visible = true;
						cbxOperand.Items.AddRange( new string[] { "=", "!=", "<", ">", "<=", ">=" } );
						cbxOperand.Text = "=";
						break;
					case CriteriaType.TimeOfDay:
						dtTimeOfDayValue.Visible = true;
						cbxOperand.Items.AddRange( new string[] { "=", "!=", "<", ">", "<=", ">=" } );
						cbxOperand.Text = "=";
						break;
					case CriteriaType.DayOfWeek:
						// fill up the enums list
						lstEnums.Items.Clear();
						lstEnums.Visible = true;
						foreach ( DayOfWeek dayOfWeek in Enum.GetValues( typeof( DayOfWeek ) ) )
						{
							lstEnums.Items.Add( DayOfWeekHelper.GetLocalizedDayOfWeek( dayOfWeek ) );
						}
						cbxOperand.Items.AddRange( new string[] { "=", "!=" } );
						cbxOperand.Text = "=";
						break;
					case CriteriaType.Level:
						// fill up the enums list
						lstEnums.Items.Clear();
						lstEnums.Visible = true;
						foreach ( EventLogEntryType type in Enum.GetValues( typeof( EventLogEntryType ) ) )
						{
							lstEnums.Items.Add( type.ToString() );
						}
						cbxOperand.Items.AddRange( new string[] { "=", "!=" } );
						cbxOperand.Text = "=";
						break;
					case CriteriaType.Facility:
						// fill up the enums list
						lstEnums.Items.Clear();
						lstEnums.Visible = true;
						foreach ( Facility facility in Enum.GetValues( typeof( Facility ) ) )
						{
							lstEnums.Items.Add( facility.ToString() );
						}
						cbxOperand.Items.AddRange( new string[] { "=", "!=" } );
						cbxOperand.Text = "=";
						break;
					case CriteriaType.Priority:
						// fill up the enums list
						lstEnums.Items.Clear();
						lstEnums.Visible = true;
						foreach ( Priority priority in Enum.GetValues( typeof( Priority ) ) )
						{
							lstEnums.Items.Add( priority.ToString() );
						}
						cbxOperand.Items.AddRange( new string[] { "=", "!=" } );
						cbxOperand.Text = "=";
						break;
					case CriteriaType.Flag:
						cbxFlag.Visible = true;
						cbxOperand.Items.AddRange( new string[] { "=", "!=" } );
						cbxOperand.Text = "=";
						break;
				} // end of select criteria Switch

				// This brings the regular-expression checkbox in line with the default operand
				// just set.
				cbxOperand_SelectedIndexChanged( null, null );
			}
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
			} // end of catch
		} // end of cbxAttribute_SelectedIndexChanged()

		/// <summary>
		/// Operand dropdown selected index changed event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cbxOperand_SelectedIndexChanged( object sender, EventArgs e )
		{
			try
			{
				// Regular expressions apply only to Contains and Does Not Contain, or to = and !=
				// on Event. Otherwise the box is unchecked so that UseRegEx is never stored for an
				// operand that cannot use it.
				if ( cbxOperand.Text == "Contains" || cbxOperand.Text == "Does Not Contain" )
				{
					chkUseRegEx.Enabled = true;
				}
				else if ( CriteriaType.Event == (CriteriaType) cbxAttribute.SelectedItem && ( cbxOperand.Text == "=" || cbxOperand.Text == "!=" ) )
				{
					chkUseRegEx.Enabled = true;
				}
				else
				{
					chkUseRegEx.Checked = false;
					chkUseRegEx.Enabled = false;
				} // end of else not valid for regex
			}
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
			} // end of catch
		} // end of cbxOperand_SelectedIndexChanged()

		/// <summary>
		/// Apply Criteria button click event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnApplyCriteria_Click( object sender, EventArgs e )
		{
			// Validation failures are thrown as exceptions and shown to the user by the catch
			// block below.
			try
			{
				if ( cfg == null || currentBaseCriteria == null )
					return;

				BaseCriteriaGroup group = currentBaseCriteria as BaseCriteriaGroup;
				Criteria criteria = currentBaseCriteria as Criteria;
				if ( group != null )
				{
					// End markers carry no operator or Not flag, so applying one changes nothing.
					if ( group.IsEndOfGroup == false )
					{
						// The first child of a group has no preceding operator, so only later
						// groups take the AND/OR choice.
						if ( group.Sequence > 0 )
							group.Logical = cbxLogical.Text;
						group.Not = chkNot.Checked;
					} // end of if not end of group
				}
				else if ( criteria != null )
				{
					// validate the data
					if ( cbxAttribute.SelectedItem == null )
					{
						throw new Exception( "Please select the criteria type." );
					}
					else if ( cbxOperand.SelectedItem == null )
					{
						throw new Exception( "Please select an operand." );
					}

					// The attribute is parsed back from its display text, which is the
					// CriteriaType name. The combo is sorted, so positions do not map to types.
					CriteriaType criteriaType = (CriteriaType) Enum.Parse( typeof( CriteriaType ), cbxAttribute.Text );
					switch ( criteriaType )
					{
						case CriteriaType.TimeOfDay:
						case CriteriaType.Flag:
							break;
						case CriteriaType.Host:
						case CriteriaType.Log:
						case CriteriaType.Message:
						case CriteriaType.Notes:
						case CriteriaType.Source:
						case CriteriaType.Category:
						case CriteriaType.User:
						// Any type not listed here, as well as the string types, requires a
						// non-empty text value. Whitespace alone passes.
						default:
							if ( txtValue.Text == String.Empty )
								throw new Exception( "Please specify a value." );
							break;
						case CriteriaType.Level:
							if ( lstEnums.CheckedItems.Count == 0 )
								throw new Exception( "Please check at least one level." );
							break;
						case CriteriaType.DayOfWeek:
							if ( lstEnums.CheckedItems.Count == 0 )
								throw new Exception( "Please check at least one day of the week." );
							break;
						case CriteriaType.Event:
							if ( txtValue.Text == String.Empty )
								throw new Exception( "Please specify a value." );
							break;
						case CriteriaType.Facility:
							if ( lstEnums.CheckedItems.Count == 0 )
								throw new Exception( "Please check at least one facility." );
							break;
						case CriteriaType.Priority:
							if ( lstEnums.CheckedItems.Count == 0 )
								throw new Exception( "Please check at least one priority." );
							break;
					} // end of switch

					// fill in the fields of the Criteria
					criteria.MatchCase = false;
					criteria.UseRegEx = false;
					criteria.CriteriaType = criteriaType;
					// The combo is disabled for the first child of a group, and in that case no
					// operator is stored.
					if ( cbxLogical.Enabled )
						criteria.Logical = cbxLogical.Text;
					criteria.Not = chkNot.Checked;
					criteria.Operand = cbxOperand.Text;

					// fill in different fields (depending on the type of entry)
					switch ( criteria.CriteriaType )
					{
						case CriteriaType.Host:
						case CriteriaType.Log:
						case CriteriaType.Message:
						case CriteriaType.Notes:
						case CriteriaType.Source:
						case CriteriaType.Category:
						case CriteriaType.User:
							criteria.MatchCase = chkMatchCase.Checked;
							criteria.UseRegEx = chkUseRegEx.Checked;
							criteria.Value = txtValue.Text;
							break;
						case CriteriaType.Event:
							criteria.UseRegEx = chkUseRegEx.Checked;
							criteria.Value = txtValue.Text;
							break;
						case CriteriaType.TimeOfDay:
							// format the datetime value into something better manageable
							criteria.Value = String.Format(
								"{0:00}:{1:00}:{2:00}",
								this.dtTimeOfDayValue.Value.Hour,
								this.dtTimeOfDayValue.Value.Minute,
								this.dtTimeOfDayValue.Value.Second );
							break;
						case CriteriaType.DayOfWeek:
							criteria.IntValue = this.GetDaysOfWeek();
							break;
						case CriteriaType.Level:
							criteria.IntValue = this.GetLevels();
							break;
						case CriteriaType.Facility:
							criteria.ByteValues = this.GetFacilities();
							break;
						case CriteriaType.Priority:
							criteria.ByteValues = this.GetPriorities();
							break;
						case CriteriaType.Flag:
							// If cbxFlag matches none of these texts, IntValue keeps its previous
							// value. The 1, 2 and 3 written here are read back at PopulateCriteria.
							if ( cbxFlag.Text == "Flagged" )
							{
								criteria.IntValue = 2; // flagged
							}
							else if ( cbxFlag.Text == "Not Flagged" )
							{
								criteria.IntValue = 1; // not flagged
							}
							else if ( cbxFlag.Text == "Flag Complete" )
							{
								criteria.IntValue = 3; // flag complete
							}
							break;
					} // end of switch

					// Placement uses the current selection. That is still the selection from
					// btnNew_Click, because selecting another node replaces currentBaseCriteria.
					// After that, Apply would edit the selected item instead.
					if ( criteria.IsNew )
					{
						BaseCriteriaTreeNode eltn = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;

						// if nothing is selected on the grid, add to the end of the Group
						if ( eltn == null )
						{
							criteria.Parent.AddChild( criteria );
						}
						else if ( eltn.CriteriaBase is BaseCriteriaGroup )
						{
							group = (BaseCriteriaGroup) eltn.CriteriaBase;
							if ( group.IsEndOfGroup )
							{
								// A selected end marker puts the new criteria at the marker's
								// position in the enclosing group, where btnNew_Click chose its
								// parent.
								criteria.Parent.InsertChild( eltn.CriteriaBase.Sequence, criteria );
							}
							else
							{
								criteria.Parent.InsertChild( -1, criteria );
							} // end of else is not end of group
						}
						else
						{
							criteria.Parent.InsertChild( eltn.CriteriaBase.Sequence, criteria );
						}

						// Once it is placed, later Apply clicks update this object in place
						// instead of inserting it again.
						criteria.IsNew = false;
					} // end of if new Criteria
				} // end of if Criteria

				// The group Apply button stays disabled until Logical or Not is changed again by
				// the user.
				this.btnApplyGroup.Enabled = false;

				PopulateTree();
				// When a group was applied, criteria is null. No node then matches, and the
				// controls fall back to the nothing-selected state.
				SelectTreeNode( criteria );

				cfg.IsDirty = true;
				FilterValueChanged();
			}
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
			} // end of catch
		} // end of btnApplyCriteria_Click()

		/// <summary>
		/// Tree view after select event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tvwCriteria_AfterSelect( object sender, TreeViewEventArgs e )
		{
			try
			{
				ClearValueControls();

				if ( tvwCriteria.SelectedNode is CriteriaGroupTreeNode )
				{
					BaseCriteriaGroup grp = ( (CriteriaGroupTreeNode) tvwCriteria.SelectedNode ).Group;
					// End markers only allow Clear. They have no operator, Not flag, delete, move
					// or grouping of their own.
					cbxLogical.Enabled = ( grp.IsEndOfGroup == false );
					chkNot.Enabled = ( grp.IsEndOfGroup == false );
					pnlCriteria.Enabled = false;
					this.btnClear.Enabled = true;
					btnDelete.Enabled = ( grp.IsEndOfGroup == false );
					btnMoveUp.Enabled = ( grp.IsEndOfGroup == false );
					btnMoveDown.Enabled = ( grp.IsEndOfGroup == false );
					btnGroupCriteria.Enabled = ( grp.IsEndOfGroup == false );
					PopulateCriteria( grp );
				}
				else if ( tvwCriteria.SelectedNode is CriteriaTreeNode )
				{
					cbxLogical.Enabled = true;
					chkNot.Enabled = true;
					pnlCriteria.Enabled = true;
					this.btnClear.Enabled = true;
					btnDelete.Enabled = true;
					btnMoveUp.Enabled = true;
					btnMoveDown.Enabled = true;
					PopulateCriteria( ( (CriteriaTreeNode) tvwCriteria.SelectedNode ).Criteria );
					btnGroupCriteria.Enabled = true;
				}
				else
				{
					cbxLogical.Enabled = false;
					chkNot.Enabled = false;
					pnlCriteria.Enabled = false;
					this.btnClear.Enabled = false;
					btnDelete.Enabled = false;
					btnMoveUp.Enabled = false;
					btnMoveDown.Enabled = false;
					btnGroupCriteria.Enabled = false;
				} // end of else nothing is selected

				BaseCriteriaTreeNode eltn = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;
				if ( eltn != null )
				{
					currentBaseCriteria = eltn.CriteriaBase;
				}
				else
				{
					currentBaseCriteria = null;
				} // end of else not selectable
			}
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
			} // end of catch
		} // end of tvwCriteria_AfterSelect()

		/// <summary>
		/// Delete Button click event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnDelete_Click( object sender, EventArgs e )
		{
			try
			{
				BaseCriteriaTreeNode eltn = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;
				if ( eltn == null )
					return;

				// The parent is captured before deleting so it can be reselected once the tree is
				// rebuilt.
				BaseCriteriaGroup parent = eltn.CriteriaBase.Parent;

				if ( eltn.CriteriaBase is BaseCriteriaGroup )
				{
					BaseCriteriaGroup cg = (BaseCriteriaGroup) eltn.CriteriaBase;
					if ( cg.IsEndOfGroup ) // delete the parent group if it was end of group
						cg = (BaseCriteriaGroup) cg.Parent.Children[cg.Sequence - 1];
					cg.Delete();
				}
				else
				{
					( eltn.CriteriaBase as Criteria ).Delete();
				}

				this.btnApplyGroup.Enabled = false;

				// repopulate the tree
				PopulateTree();
				SelectTreeNode( parent );

				FilterValueChanged();
			}
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
			} // end of catch
		} // end of btnDelete_Click()

		/// <summary>
		/// Clear Button click event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnClear_Click( object sender, EventArgs e )
		{
			try
			{
				if ( cfg == null )
					return;

				if ( DialogResult.Yes == CBMessageBox.AskYesQuestion( "Are you sure you want to clear all the filter criteria?" ) )
				{
					cfg.Clear();
					tvwCriteria.Nodes.Clear();
					tvwCriteria_AfterSelect( null, null );

					FilterValueChanged();
				} // end of if
			}
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
			} // end of catch
		} // end of btnClear_Click()

		/// <summary>
		/// Move Up Button click event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnMoveUp_Click( object sender, EventArgs e )
		{
			MoveCriteria( false );
		} // end of btnMoveUp_Click()

		/// <summary>
		/// Move Down Button click event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnMoveDown_Click( object sender, EventArgs e )
		{
			MoveCriteria( true );
		} // end of btnMoveDown_Click()

		/// <summary>
		/// CopyTo Button click events handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCopyTo_Click( object sender, EventArgs e )
		{
			try
			{
				Dats dats = cfg.FilterCfg.Dats;
				List<FilterCfg> cfgs = null;

				// The target filter kind follows the runtime type of this configuration. Any other
				// type leaves cfgs null and stops here.
				if ( cfg is Syslogs.Filters.ComplexFilterCfg )
					cfgs = dats.FiltersDat.GetItems( FilterTypes.Syslog );
				if ( cfg is EventLogs.Filters.ComplexFilterCfg )
					cfgs = dats.FiltersDat.GetItems( FilterTypes.EventLogComplex );
				if ( cfg is TextLogs.Filters.ComplexFilterCfg )
					cfgs = dats.FiltersDat.GetItems( FilterTypes.TextLog );
				if ( cfgs == null )
					throw new Exception( "Sorry there are no other filters of this type which to append this filter's criteria too." );

				// take out this filter (since you won't be appending to itself)
				var f = from i in cfgs
				        where i.Id != cfg.FilterCfg.Id
				        select i;
				if ( f.Count() <= 0 )
					throw new Exception( "Sorry there are no other filters of this type which to append this filter's criteria too." );

				CopyCriteriaForm frm = new CopyCriteriaForm( f.ToList() );
				if ( DialogResult.OK == frm.ShowDialog( this ) )
				{
					// create a copy of this complex section and append it to the selected one
					frm.FilterCfg.BaseCfg.AppendCriteria( cfg );

					// show a nice message to the user
					CBMessageBox.ShowInformation( String.Format( "Successfully appended this criteria to the '{0}' filter.", frm.FilterCfg.Name ) );
				}
			}
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
			} // end of catch
		} // end of btnCopyTo_Click()

		/// <summary>
		/// Group the selected criteria with a new ( )
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnGroupCriteria_Click( object sender, EventArgs e )
		{
			try
			{
				BaseCriteriaTreeNode eltn = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;
				if ( eltn == null )
					return;

				BaseCriteria criteria = eltn.CriteriaBase;
				criteria.InsertGroup();

				// repopulate the tree
				PopulateTree();
				SelectTreeNode( criteria );

				FilterValueChanged();
			}
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
			} // end of catch
		} // end of btnGroupCriteria_Click()

		#endregion

		#region private method

		/// <summary>
		/// Clear all the value controls
		/// </summary>
		private void ClearValueControls()
		{
			this.btnApplyGroup.Enabled = false;
			cbxAttribute.Text = string.Empty;
			txtValue.Text = string.Empty;

			for ( int i = 0; i < lstEnums.Items.Count; i++ )
			{
				lstEnums.SetItemChecked( i, false );
			}
		} // end of ClearValueControls()

		/// <summary>
		/// Move the selected, single criterion up or down, within the current criterion group.
		/// </summary>
		/// <param name="down"></param>
		private void MoveCriteria( bool down )
		{
			try
			{
				BaseCriteriaTreeNode eltn = tvwCriteria.SelectedNode as BaseCriteriaTreeNode;
				if ( eltn == null )
					return;

				BaseCriteria criteria = eltn.CriteriaBase;
				criteria.Move( down );

				// repopulate the tree
				PopulateTree();
				SelectTreeNode( criteria );

				FilterValueChanged();
			}
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
			} // end of catch
		} // end of MoveCriteria()

		/// <summary>
		/// Select a node in the tree
		/// </summary>
		/// <param name="cb"></param>
		private void SelectTreeNode( BaseCriteria cb )
		{
			// If the object has no node, the editing controls are reset as if nothing were
			// selected.
			if ( !SelectTreeNode( cb, tvwCriteria.Nodes ) )
				tvwCriteria_AfterSelect( null, null );
		} // end of SelectTreeNode()

		/// <summary>
		/// Recursively iterate through the entire tree to select the node in the tree
		/// </summary>
		/// <param name="cb"></param>
		/// <param name="nodes"></param>
		private bool SelectTreeNode( BaseCriteria cb, TreeNodeCollection nodes )
		{
			// Every node is a BaseCriteriaTreeNode, because PopulateTree only adds those types.
			foreach ( BaseCriteriaTreeNode node in nodes )
			{
				if ( node.CriteriaBase == cb )
				{
					tvwCriteria.SelectedNode = node;
					return true;
				}

				if ( SelectTreeNode( cb, node.Nodes ) )
					return true;
			} // end of foreach
			return false;
		} // end of SelectTreeNode()

		/// <summary>
		/// Populate the criteria tree view
		/// </summary>
		private void PopulateTree()
		{
			// AfterSelect is called directly so the controls and currentBaseCriteria match an
			// empty tree. This also drops any unapplied new criteria.
			tvwCriteria.Nodes.Clear();
			tvwCriteria_AfterSelect( null, null );

			if ( cfg == null )
				return;

			foreach ( BaseCriteria cb in cfg.Group.Children.Values )
			{
				BaseCriteriaTreeNode node = null;
				if ( cb is BaseCriteriaGroup )
				{
					node = new CriteriaGroupTreeNode( (BaseCriteriaGroup) cb );
					PopulateTree( (CriteriaGroupTreeNode) node );
				}
				else if ( cb is Criteria )
				{
					node = new CriteriaTreeNode( (Criteria) cb );
				}

				// Nodes are expanded after their children are added, because the tree shows no
				// plus/minus buttons to expand them by hand.
				node.ExpandAll();
				tvwCriteria.Nodes.Add( node );
			} // end of foreach
		} // end of populateTree()

		/// <summary>
		/// Recursively populate a group's children in the tree
		/// </summary>
		/// <param name="gtn"></param>
		private void PopulateTree( CriteriaGroupTreeNode gtn )
		{
			if ( gtn.Group.Children == null )
				return;

			foreach ( BaseCriteria cb in gtn.Group.Children.Values )
			{
				BaseCriteriaTreeNode node = null;
				if ( cb is BaseCriteriaGroup )
				{
					node = new CriteriaGroupTreeNode( (BaseCriteriaGroup) cb );
					PopulateTree( (CriteriaGroupTreeNode) node );
				}
				else if ( cb is Criteria )
				{
					node = new CriteriaTreeNode( (Criteria) cb );
				}

				gtn.Nodes.Add( node );
			} // end of foreach
		} // end of populateTree()

		/// <summary>
		/// Populate the criteria
		/// </summary>
		/// <param name="cg"></param>
		private void PopulateCriteria( BaseCriteriaGroup cg )
		{
			btnApplyGroup.Enabled = false;
			// Loading values into the controls raises their change handlers. The flag stops those
			// handlers from enabling the group Apply button.
			initialized = false;

			cbxLogical.Text = cg.Logical;
			chkNot.Checked = cg.Not;

			initialized = true;
		} // end of PopulateCriteria()

		/// <summary>
		/// Populate the criteria
		/// </summary>
		/// <param name="c"></param>
		private void PopulateCriteria( Criteria c )
		{
			btnApplyGroup.Enabled = false;
			initialized = false;

			// The first child of a group has no preceding operator, so it is shown as a fixed AND.
			if ( c.Parent.IsHead( c ) )
			{
				cbxLogical.Text = "AND";
				cbxLogical.Enabled = false;
			}
			else
			{
				cbxLogical.Text = c.Logical;
			}

			chkNot.Checked = c.Not;
			// Changing the attribute runs cbxAttribute_SelectedIndexChanged, which rebuilds the
			// operand list and lstEnums and sets a default operand. For that reason the operand,
			// value and checks are restored after this line.
			cbxAttribute.SelectedItem = c.CriteriaType;
			cbxOperand.Text = c.Operand;

			chkMatchCase.Checked = false;
			chkUseRegEx.Checked = false;
			switch ( c.CriteriaType )
			{
				case CriteriaType.Host:
				case CriteriaType.Log:
				case CriteriaType.Message:
				case CriteriaType.Notes:
				case CriteriaType.Source:
				case CriteriaType.Category:
				case CriteriaType.User:
					chkMatchCase.Checked = c.MatchCase;
					chkUseRegEx.Checked = c.UseRegEx;
					txtValue.Text = c.Value;
					break;
				case CriteriaType.Event:
					chkUseRegEx.Checked = c.UseRegEx;
					txtValue.Text = c.Value;
					break;
				case CriteriaType.TimeOfDay:
					// time is already stored in 24 hour format so use the convert 24 hour to 12 hour am/pm format
					dtTimeOfDayValue.Value =
						new DateTime( 2012, 1, 1,
						              Convert.ToInt32( c.Value.Substring( 0, 2 ) ),
						              Convert.ToInt32( c.Value.Substring( 3, 2 ) ),
						              Convert.ToInt32( c.Value.Substring( 6, 2 ) ) );
					break;
				case CriteriaType.DayOfWeek:
					CheckDaysOfWeek( (DaysOfWeek) (byte) c.IntValue );
					break;
				case CriteriaType.Level:
					CheckEnums( typeof( EventLogEntryType ), c.IntValue );
					break;
				case CriteriaType.Facility:
					CheckEnums( typeof( Facility ), c.ByteValues );
					break;
				case CriteriaType.Priority:
					CheckEnums( typeof( Priority ), c.ByteValues );
					break;
				case CriteriaType.Flag:
					if ( c.IntValue == 1 )
						cbxFlag.Text = "Not Flagged";
					else if ( c.IntValue == 3 )
						cbxFlag.Text = "Flag Complete";
					else
						cbxFlag.Text = ( (CriteriaFlag) (byte) c.IntValue ).ToString();
					break;
			} // end of switch

			initialized = true;
		} // end of PopulateCriteria()

		/// <summary>
		/// Check enums
		/// </summary>
		/// <param name="type"></param>
		/// <param name="valueSet"></param>
		private void CheckEnums( Type type, int valueSet )
		{
			foreach ( object value in Enum.GetValues( type ) )
			{
				// This is a bit-mask test, because GetLevels stores the checked levels combined
				// into one int. For example, a stored 5 checks Error (1) and Information (4).
				if ( (int) value == ( valueSet & (int) value ) )
				{
					// The item is found by its enum name, which is how these lists are filled.
					// Missing names are skipped.
					int idx = lstEnums.Items.IndexOf( value.ToString() );
					if ( idx >= 0 )
					{
						lstEnums.SetItemChecked( idx, true );
					} // end of if the value was found in the grid
				} // end of if the value was a match
			} // end of foreach of known enum values
		} // end of CheckEnums()

		/// <summary>
		/// Check enums
		/// </summary>
		/// <param name="type"></param>
		/// <param name="valueSet"></param>
		private void CheckEnums( Type type, List<byte> valueSet )
		{
			foreach ( object value in Enum.GetValues( type ) )
			{
				// Unboxing with (byte) works only while Facility and Priority have byte as their
				// underlying type. With any other underlying type it throws InvalidCastException.
				if ( valueSet.Contains( (byte) value ) )
				{
					int idx = lstEnums.Items.IndexOf( value.ToString() );
					if ( idx >= 0 )
					{
						lstEnums.SetItemChecked( idx, true );
					} // end of if the value was found in the grid
				} // end of if the value was a match
			} // end of foreach of known enum values
		} // end of CheckEnums()

		/// <summary>
		/// Check the days of the week
		/// </summary>
		/// <param name="daysOfWeekValue"></param>
		private void CheckDaysOfWeek( DaysOfWeek daysOfWeekValue )
		{
			for ( int i = 0; i < lstEnums.Items.Count; i++ )
			{
				// The list position is taken as the DayOfWeek, matching the Sunday-first order the
				// list is filled in. Names cannot be compared here because they are localized.
				if ( IsDayOfWeekSet( daysOfWeekValue, (DayOfWeek) i ) )
				{
					lstEnums.SetItemChecked( i, true );
				} // end of if the value was found in the grid
			} // end of foreach of known enum values
		} // end of CheckDaysOfWeek()

		/// <summary>
		/// Get the event log type
		/// </summary>
		/// <returns></returns>
		private int GetLevels()
		{
			int levels = 0;
			foreach ( string item in lstEnums.CheckedItems )
			{
				// The item text is the enum name written by cbxAttribute_SelectedIndexChanged, so
				// Enum.Parse reads it back directly.
				EventLogEntryType type = (EventLogEntryType) Enum.Parse( typeof( EventLogEntryType ), item );
				// Adding gives the same result as OR-ing only because each EventLogEntryType
				// member is a distinct single bit. Each item can appear only once, so no bit is
				// counted twice.
				levels += (int) type;
			} // end of check items/facility
			return levels;
		} // end of GetLevels()

		/// <summary>
		/// Get the facilities
		/// </summary>
		/// <returns></returns>
		private List<byte> GetFacilities()
		{
			List<byte> facilities = new List<byte>();
			foreach ( string item in lstEnums.CheckedItems )
			{
				Facility facility = (Facility) Enum.Parse( typeof( Facility ), item );
				facilities.Add( (byte) facility );
			} // end of check items/facility
			return facilities;
		} // end of GetFacilities()

		/// <summary>
		/// Get the priorities
		/// </summary>
		/// <returns></returns>
		private List<byte> GetPriorities()
		{
			List<byte> priorities = new List<byte>();
			foreach ( string item in lstEnums.CheckedItems )
			{
				Priority facility = (Priority) Enum.Parse( typeof( Priority ), item );
				priorities.Add( (byte) facility );
			} // end of check items/facility
			return priorities;
		} // end of GetPriorities()

		/// <summary>
		/// Get the checked days of the week (as bit values.)
		/// </summary>
		/// <returns></returns>
		private int GetDaysOfWeek()
		{
			DaysOfWeek daysOfWeekValue = DaysOfWeek.None;

			foreach ( string item in lstEnums.CheckedItems )
			{
				// The list index is used as the DayOfWeek because the entries are localized names
				// that Enum.Parse could not read. This needs the list filled in Enum.GetValues
				// order (Sunday = 0 to Saturday = 6), as cbxAttribute_SelectedIndexChanged does.
				switch ( (DayOfWeek) lstEnums.Items.IndexOf( item ) )
				{
					case DayOfWeek.Sunday:
						daysOfWeekValue |= DaysOfWeek.Sunday;
						break;
					case DayOfWeek.Monday:
						daysOfWeekValue |= DaysOfWeek.Monday;
						break;
					case DayOfWeek.Tuesday:
						daysOfWeekValue |= DaysOfWeek.Tuesday;
						break;
					case DayOfWeek.Wednesday:
						daysOfWeekValue |= DaysOfWeek.Wednesday;
						break;
					case DayOfWeek.Thursday:
						daysOfWeekValue |= DaysOfWeek.Thursday;
						break;
					case DayOfWeek.Friday:
						daysOfWeekValue |= DaysOfWeek.Friday;
						break;
					case DayOfWeek.Saturday:
						daysOfWeekValue |= DaysOfWeek.Saturday;
						break;
				} // end of selected day of week switch
			} // end of check items/dayofweek
			// The day flags are narrowed to a byte. PopulateCriteria reads them back through the
			// same byte cast, so the DaysOfWeek values must stay within 8 bits.
			return (byte) daysOfWeekValue;
		} // end of GetDaysOfWeek()

		/// <summary>
		/// Is the specific day of week set
		/// </summary>
		/// <param name="daysOfWeekValue"></param>
		/// <param name="dayOfWeek"></param>
		/// <returns></returns>
		private bool IsDayOfWeekSet( DaysOfWeek daysOfWeekValue, DayOfWeek dayOfWeek )
		{
			// An empty set short-circuits so that no day is reported as set.
			if ( daysOfWeekValue == DaysOfWeek.None )
				return false;

			DaysOfWeek dowValue = DaysOfWeek.None;
			switch ( dayOfWeek )
			{
				case DayOfWeek.Sunday:
					dowValue = DaysOfWeek.Sunday;
					break;
				case DayOfWeek.Monday:
					dowValue = DaysOfWeek.Monday;
					break;
				case DayOfWeek.Tuesday:
					dowValue = DaysOfWeek.Tuesday;
					break;
				case DayOfWeek.Wednesday:
					dowValue = DaysOfWeek.Wednesday;
					break;
				case DayOfWeek.Thursday:
					dowValue = DaysOfWeek.Thursday;
					break;
				case DayOfWeek.Friday:
					dowValue = DaysOfWeek.Friday;
					break;
				case DayOfWeek.Saturday:
					dowValue = DaysOfWeek.Saturday;
					break;
			} // end of swtich

			// For example, Monday|Friday tested for Friday gives Friday, so the result is true.
			return ( daysOfWeekValue & dowValue ) == dowValue;
		} // end of IsDayOfWeekSet()

		#endregion

		/// <summary>
		/// Only user changes enable the group Apply button. Programmatic loads are screened out by
		/// initialized.
		/// </summary>
		private void cbxLogical_SelectedIndexChanged( object sender, EventArgs e )
		{
			if ( !initialized )
				return;

			this.btnApplyGroup.Enabled = true;
		} // end of cbxLogical_SelectedIndexChanged()

		private void chkNot_CheckedChanged( object sender, EventArgs e )
		{
			if ( !initialized )
				return;

			this.btnApplyGroup.Enabled = true;
		} // end of chkNot_CheckedChanged()
	} // end of public partial class ComplexFilterCfgCtrl : BaseFilterCfgCtrl
} // end of namespace ServerManager.Lib.Logs.Filters
