/*
 * Lets the user set how a CSV file is split into columns and which column holds which kind of
 * data, with a live preview of the parsed rows. The delimiter and start-line controls write to the
 * shared cfg and then rebuild the preview through PopulateListView. The column and type combos
 * read and edit cfg.Columns, keyed by zero-based column index. Every handler returns at once while
 * the inherited initialized flag is false. PopulateListView clears that flag while it rebuilds the
 * controls, so the selection changes it causes do not write back into cfg.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.SvImporter.DiskImporter
{
	public class CsvWizardPageCtrl : BaseSvImporterWizardPageCtrl
	{

		#region Var

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label lblPosition;
		private System.Windows.Forms.ComboBox cbxDelimiter;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListView lvw;
		private System.Windows.Forms.Label lblIndex;
		private System.Windows.Forms.Label lblColmunType;
		private System.Windows.Forms.ComboBox cbxType;
		private System.Windows.Forms.ComboBox cbxColumns;
		private System.Windows.Forms.NumericUpDown numLineNumber;
		#endregion

		#region Constructors and Destructors

		public CsvWizardPageCtrl()
		{
			InitializeComponent();

			// Both combos are filled with enum names, and the handlers cast SelectedIndex straight
			// back to the enum, so a combo position stands for an enum value by index.
			this.cbxDelimiter.Items.AddRange(Enum.GetNames(typeof(SvDelimiters)));
			this.cbxType.Items.AddRange(Enum.GetNames(typeof(ColumnTypes)));

		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Rejects the page while no column has been marked as SHARE; the thrown message is the
		/// text the user sees.
		/// </summary>
		public override void ValidateConfiguration()
		{
			if (this.cfg.GetShareColumn() == null)
			{
				throw new Exception("Please define the SHARE column.");
			}
		}

		#endregion

		#region Protected Methods

		protected override void PopulateControls()
		{
		}
		#endregion

		#region Private Methods

		private void numLineNumber_ValueChanged(object sender, System.EventArgs e)
		{
			if (!this.initialized)
			{
				return;
			}

			try
			{
				// The control's minimum is 1, so StartOnLineNumber never gets a value below 1 from
				// here.
				cfg.StartOnLineNumber = (int)numLineNumber.Value;

				this.PopulateListView();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void cbxDelimiter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!initialized)
			{
				return;
			}

			try
			{
				this.cfg.Delimiter = (SvDelimiters)this.cbxDelimiter.SelectedIndex;
				this.PopulateListView();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void cbxColumns_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!initialized) return;

			try
			{
				// cbxColumns lists columns in order, so its index is also the key into
				// cfg.Columns; an unmapped column shows type index 0.
				if (this.cfg.Columns.ContainsKey(this.cbxColumns.SelectedIndex))
				{
					this.cbxType.SelectedIndex = (int)this.cfg.Columns[this.cbxColumns.SelectedIndex].ColumnType;
				}
				else
				{
					this.cbxType.SelectedIndex = 0;// NULL;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void cbxType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!initialized) return;

			try
			{
				int col = this.cbxColumns.SelectedIndex;
				// SelectedIndex is -1 when no column is chosen, and then nothing is changed.
				if (col >= 0)
				{
					ColumnTypes type = (ColumnTypes)this.cbxType.SelectedIndex;
					if (type == ColumnTypes.NULL)
					{
						if (this.cfg.Columns.ContainsKey(col))
						{
							this.cfg.Columns.Remove(col);
							// ListView column 0 is the "Line" column, so data column col sits at
							// col + 1; its header goes back to the default "Column n" text.
							this.lvw.Columns[col + 1].Text = "Column " + (col + 1).ToString();
						}
					}
					else
					{
						// A fresh definition replaces any existing one for that column, so the
						// mapping stays at one entry per column.
						ColumnDefinition coldef = new ColumnDefinition(col, type);
						if (!this.cfg.Columns.ContainsKey(col))
						{
							this.cfg.Columns.Add(col, coldef);

						}
						else
						{
							this.cfg.Columns[col] = coldef;
						}
						this.lvw.Columns[col + 1].Text = type.ToString();
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void PopulateListView()
		{
			// Suppresses the handlers while controls are cleared and refilled; the finally block
			// turns them back on even if reading fails.
			this.initialized = false;

			try
			{
				//clear
				this.lvw.Items.Clear();
				this.lvw.Columns.Clear();
				this.cbxColumns.Items.Clear();
				this.cbxType.SelectedItem = null;
				this.Cursor = Cursors.WaitCursor;
				this.Refresh();

				bool isCsvHeader = false;
				List<string[]> csvList = cfg.ReadCsvList(100, ref isCsvHeader);

				int columns = 0;
				List<ListViewItem> lvItems = new List<ListViewItem>();

				// Rows are labelled from the start line upward; with a start of 3 and three rows
				// the labels are 3, 4 and 5.
				int line = cfg.StartOnLineNumber;
				foreach (string[] fields in csvList)
				{
					// Rows can differ in length; the header count follows the widest row, so rows
					// of 2 and 4 fields give four data columns plus "Line".
					columns = Math.Max(columns, fields.Length);

					string[] lines = new string[1 + fields.Length];
					lines[0] = line.ToString();

					fields.CopyTo(lines, 1);

					ListViewItem lvi = new ListViewItem(lines);
					lvItems.Add(lvi);
					line++;
				}



				if (csvList.Count > 0)
				{
					//add columns
					this.lvw.Columns.Add("Line");
					for (int i = 0; i < columns; i++)
					{
						string c = string.Format("Column {0}", (i + 1).ToString());
						// A column that already has a type shows the type name as its header, so
						// mappings survive a change of delimiter or start line.
						string t = cfg.Columns.ContainsKey(i)
							? cfg.Columns[i].ColumnType.ToString()
							: c;

						cbxColumns.Items.Add(c);
						this.lvw.Columns.Add(t);


					}

					this.lvw.Items.AddRange(lvItems.ToArray());

					//resize columns
					foreach (ColumnHeader ch in this.lvw.Columns)
					{
						// In WinForms a width of -1 sizes the column to its content and -2 to its
						// header; the larger of the two is kept.
						ch.Width = -1;
						int contentWidth = ch.Width;
						ch.Width = -2;
						int headerWidth = ch.Width;
						ch.Width = Math.Max(contentWidth, headerWidth);
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			finally
			{
				this.initialized = true;
			}

			this.Cursor = Cursors.Default;
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblPosition = new System.Windows.Forms.Label();
			this.cbxDelimiter = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.lvw = new System.Windows.Forms.ListView();
			this.lblIndex = new System.Windows.Forms.Label();
			this.lblColmunType = new System.Windows.Forms.Label();
			this.cbxType = new System.Windows.Forms.ComboBox();
			this.cbxColumns = new System.Windows.Forms.ComboBox();
			this.numLineNumber = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.numLineNumber)).BeginInit();
			this.SuspendLayout();
			// 
			// lblPosition
			// 
			this.lblPosition.AutoSize = true;
			this.lblPosition.Location = new System.Drawing.Point(35, 115);
			this.lblPosition.Name = "lblPosition";
			this.lblPosition.Size = new System.Drawing.Size(66, 13);
			this.lblPosition.TabIndex = 2;
			this.lblPosition.Text = "Start on &line:";
			// 
			// cbxDelimiter
			// 
			this.cbxDelimiter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxDelimiter.FormattingEnabled = true;
			this.cbxDelimiter.Location = new System.Drawing.Point(112, 88);
			this.cbxDelimiter.Name = "cbxDelimiter";
			this.cbxDelimiter.Size = new System.Drawing.Size(144, 21);
			this.cbxDelimiter.TabIndex = 1;
			this.cbxDelimiter.SelectedIndexChanged += new System.EventHandler(this.cbxDelimiter_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(51, 91);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(50, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "&Delimiter:";
			// 
			// lvw
			// 
			this.lvw.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			            | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.lvw.FullRowSelect = true;
			this.lvw.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvw.Location = new System.Drawing.Point(8, 192);
			this.lvw.Name = "lvw";
			this.lvw.Size = new System.Drawing.Size(616, 216);
			this.lvw.TabIndex = 8;
			this.lvw.UseCompatibleStateImageBehavior = false;
			this.lvw.View = System.Windows.Forms.View.Details;
			// 
			// lblIndex
			// 
			this.lblIndex.AutoSize = true;
			this.lblIndex.Location = new System.Drawing.Point(56, 139);
			this.lblIndex.Name = "lblIndex";
			this.lblIndex.Size = new System.Drawing.Size(45, 13);
			this.lblIndex.TabIndex = 4;
			this.lblIndex.Text = "&Column:";
			// 
			// lblColmunType
			// 
			this.lblColmunType.AutoSize = true;
			this.lblColmunType.Location = new System.Drawing.Point(67, 163);
			this.lblColmunType.Name = "lblColmunType";
			this.lblColmunType.Size = new System.Drawing.Size(34, 13);
			this.lblColmunType.TabIndex = 6;
			this.lblColmunType.Text = "&Type:";
			// 
			// cbxType
			// 
			this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxType.FormattingEnabled = true;
			this.cbxType.Location = new System.Drawing.Point(112, 160);
			this.cbxType.Name = "cbxType";
			this.cbxType.Size = new System.Drawing.Size(144, 21);
			this.cbxType.TabIndex = 7;
			this.cbxType.SelectedIndexChanged += new System.EventHandler(this.cbxType_SelectedIndexChanged);
			// 
			// cbxColumns
			// 
			this.cbxColumns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxColumns.FormattingEnabled = true;
			this.cbxColumns.Location = new System.Drawing.Point(112, 136);
			this.cbxColumns.Name = "cbxColumns";
			this.cbxColumns.Size = new System.Drawing.Size(144, 21);
			this.cbxColumns.TabIndex = 5;
			this.cbxColumns.SelectedIndexChanged += new System.EventHandler(this.cbxColumns_SelectedIndexChanged);
			// 
			// numLineNumber
			// 
			this.numLineNumber.Location = new System.Drawing.Point(112, 112);
			this.numLineNumber.Minimum = new decimal(new int[] {
			        1,
			        0,
			        0,
			        0});
			this.numLineNumber.Name = "numLineNumber";
			this.numLineNumber.Size = new System.Drawing.Size(72, 20);
			this.numLineNumber.TabIndex = 3;
			this.numLineNumber.Value = new decimal(new int[] {
			        1,
			        0,
			        0,
			        0});
			this.numLineNumber.ValueChanged += new System.EventHandler(this.numLineNumber_ValueChanged);
			// 
			// CsvWizardPageCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.numLineNumber);
			this.Controls.Add(this.cbxColumns);
			this.Controls.Add(this.lblIndex);
			this.Controls.Add(this.lblColmunType);
			this.Controls.Add(this.cbxType);
			this.Controls.Add(this.lvw);
			this.Controls.Add(this.cbxDelimiter);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.lblPosition);
			this.Description = "Use the controls below to specify the line to start reading, the column delimiter" +
"" +
 " (COMMA, SEMICOLON, TAB or SPACE) and the column types (HOST, IP, USER, PASSWORD," +
" DOMAIN, ALIAS and SHARE).";
			this.Name = "CsvWizardPageCtrl";
			this.Title = "Import CSV File Contents";
			this.Controls.SetChildIndex(this.lblPosition, 0);
			this.Controls.SetChildIndex(this.label3, 0);
			this.Controls.SetChildIndex(this.cbxDelimiter, 0);
			this.Controls.SetChildIndex(this.lvw, 0);
			this.Controls.SetChildIndex(this.cbxType, 0);
			this.Controls.SetChildIndex(this.lblColmunType, 0);
			this.Controls.SetChildIndex(this.lblIndex, 0);
			this.Controls.SetChildIndex(this.cbxColumns, 0);
			this.Controls.SetChildIndex(this.numLineNumber, 0);
			((System.ComponentModel.ISupportInitialize)(this.numLineNumber)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
