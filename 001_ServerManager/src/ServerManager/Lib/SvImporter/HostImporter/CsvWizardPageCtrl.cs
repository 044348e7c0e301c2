/*
 * Builds a preview grid of the chosen CSV file and lets the user map each column index to a
 * ColumnTypes value, storing the choices in the shared cfg. Changing the start line or delimiter
 * writes that setting into cfg and rebuilds the grid through PopulateListView, which also refills
 * the column picker. Picking a column shows its current mapping in the type box, and picking a
 * type adds, replaces or removes that index in cfg.Columns and retitles the grid header. The
 * initialized flag is cleared during rebuilds so the handlers ignore the selection changes the
 * rebuild itself causes.
 */
using System;
using System.IO;
using System.Web;
using System.Linq;
using System.Net.Sockets;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.SvImporter.HostImporter
{
	public class CsvWizardPageCtrl : BaseSvImporterWizardPageCtrl
	{
		private System.Windows.Forms.Label lblPosition;
		private System.Windows.Forms.ComboBox cbxDelimiter;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListView lvw;
		private System.Windows.Forms.Label lblIndex;
		private System.Windows.Forms.Label lblColmunType;
		private System.Windows.Forms.ComboBox cbxType;
		private System.Windows.Forms.ComboBox cbxColumns;
		private System.Windows.Forms.NumericUpDown numLineNumber;

		public CsvWizardPageCtrl()
		{
			InitializeComponent();

			// Combo indexes are later cast straight to SvDelimiters and ColumnTypes, so this
			// assumes each enum member's value equals its position in Enum.GetNames.
			cbxDelimiter.Items.AddRange(Enum.GetNames(typeof(SvDelimiters)));
			cbxType.Items.AddRange(Enum.GetNames(typeof(ColumnTypes)));
		}

		/// <summary>
		/// An exception here leaves the wizard's OnNextClick before the next page is appended, so
		/// the user stays on this page.
		/// </summary>
		public override void ValidateConfiguration()
		{
			// Make sure there is a column for host or ip address
			if (this.cfg.GetHostColumn() == null && this.cfg.GetIpColumn() == null)
			{
				throw new Exception("Please define the HOST and/or IP column.");
			}
		}

		protected override void PopulateControls()
		{
		}

		private void numLineNumber_ValueChanged(object sender, EventArgs e)
		{
			if (initialized == false)
			{
				return;
			}

			try
			{
				this.cfg.StartOnLineNumber = (int)numLineNumber.Value;
				PopulateListView();
			}
			catch (Exception ex)
			{
				ServerManager.Lib.Forms.CBMessageBox.Show(ex);
			}
		}

		private void cbxDelimiter_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (initialized == false)
			{
				return;
			}

			try
			{
				this.cfg.Delimiter = (SvDelimiters)cbxDelimiter.SelectedIndex;
				PopulateListView();
			}
			catch (Exception ex)
			{
				ServerManager.Lib.Forms.CBMessageBox.Show(ex);
			}
		}

		private void cbxColumns_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (initialized == false)
			{
				return;
			}

			try
			{
				int key = cbxColumns.SelectedIndex;

				if (cfg.Columns.ContainsKey(key))
				{
					cbxType.SelectedIndex = (int)cfg.Columns[key].ColumnType;
				}
				else
				{
					cbxType.SelectedIndex = 0;
				}
			}
			catch (Exception ex)
			{
				ServerManager.Lib.Forms.CBMessageBox.Show(ex);
			}
		}

		private void cbxType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (initialized == false)
			{
				return;
			}

			try
			{
				// The key is the zero-based data column picked in cbxColumns; -1 means none is
				// picked and nothing changes.
				int key = cbxColumns.SelectedIndex;

				if (key >= 0)
				{
					ColumnTypes columnType = (ColumnTypes)cbxType.SelectedIndex;

					if (columnType == ColumnTypes.NULL)
					{
						if (cfg.Columns.ContainsKey(key))
						{
							cfg.Columns.Remove(key);
							// Grid column 0 holds line numbers, so data column key sits at key +
							// 1; for example, key 2 restores the header "Column 3".
							lvw.Columns[key + 1].Text = "Column " + (key + 1).ToString();
						}
					}
					else
					{
						ColumnDefinition cd = new ColumnDefinition(key, columnType);

						if (!cfg.Columns.ContainsKey(key))
						{
							cfg.Columns.Add(key, cd);
						}
						else
						{
							cfg.Columns[key] = cd;
						}
						lvw.Columns[key + 1].Text = columnType.ToString();
					}
				}
			}
			catch (Exception ex)
			{
				ServerManager.Lib.Forms.CBMessageBox.Show(ex);
			}
		}

		private void PopulateListView()
		{
			initialized = false;

			try
			{
				lvw.Items.Clear();
				lvw.Columns.Clear();
				cbxColumns.Items.Clear();
				cbxType.SelectedItem = null;

				Cursor = Cursors.WaitCursor;
				Refresh();

				bool hitBottom = false;

				// hitBottom is not read after the call; the grid shows only the rows returned for
				// the count of 100.
				List<string[]> values = cfg.ReadCsvList(100, ref hitBottom);
				int columnCount = 0;

				List<ListViewItem> lstItems = new List<ListViewItem>();
				// Rows are numbered from the start line, one per returned row: starting at 5 with
				// three rows gives 5, 6, 7.
				int lineNumber = cfg.StartOnLineNumber;

				foreach (string[] strs in values)
				{
					// Rows may differ in length, and the widest row decides how many columns and
					// picker entries are built.
					columnCount = Math.Max(columnCount, strs.Length);

					string[] vals = new string[1 + strs.Length];

					vals[0] = lineNumber.ToString();
					strs.CopyTo(vals, 1);

					ListViewItem lvi = new ListViewItem(vals);
					lstItems.Add(lvi);

					lineNumber++;
				}

				if (values.Count > 0)
				{
					// Add the line number column
					lvw.Columns.Add("Line");

					// Add the remaining columns;
					for (int i = 0; i < columnCount; i++)
					{
						string colDesc = string.Format("Column {0}", (i + 1).ToString());
						// Indexes already in cfg.Columns show their mapped type, so mappings stay
						// visible after a rebuild.
						string headerText = cfg.Columns.ContainsKey(i) ? cfg.Columns[i].ColumnType.ToString() : colDesc;

						cbxColumns.Items.Add(colDesc);
						lvw.Columns.Add(headerText);
					}

					lvw.Items.AddRange(lstItems.ToArray());

					// Correct the column widths
					foreach (ColumnHeader header in lvw.Columns)
					{
						// Width -1 fits the widest cell and -2 fits the header text; the larger of
						// the two keeps both unclipped.
						header.Width = -1;
						int wLength = header.Width;

						header.Width = -2;
						int hLength = header.Width;

						header.Width = Math.Max(wLength, hLength);
					}
				}
			}
			catch (Exception ex)
			{
				ServerManager.Lib.Forms.CBMessageBox.Show(ex);
			}
			finally
			{
				// Restored in finally so the handlers work again even when reading the file
				// throws.
				initialized = true;
			}

			Cursor = Cursors.Default;
		}

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components = null;

		#region Designer generated code

		private void InitializeComponent()
		{
			lblPosition = new System.Windows.Forms.Label();
			cbxDelimiter = new System.Windows.Forms.ComboBox();
			label3 = new System.Windows.Forms.Label();
			lvw = new System.Windows.Forms.ListView();
			lblIndex = new System.Windows.Forms.Label();
			lblColmunType = new System.Windows.Forms.Label();
			cbxType = new System.Windows.Forms.ComboBox();
			cbxColumns = new System.Windows.Forms.ComboBox();
			numLineNumber = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)numLineNumber).BeginInit();
			this.SuspendLayout();
			// 
			// lblPosition
			// 
			lblPosition.AutoSize = true;
			lblPosition.Location = new System.Drawing.Point(35, 115);
			lblPosition.Name = "lblPosition";
			lblPosition.Size = new System.Drawing.Size(66, 13);
			lblPosition.TabIndex = 2;
			lblPosition.Text = "Start on &line:";
			// 
			// cbxDelimiter
			// 
			cbxDelimiter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbxDelimiter.FormattingEnabled = true;
			cbxDelimiter.Location = new System.Drawing.Point(112, 88);
			cbxDelimiter.Name = "cbxDelimiter";
			cbxDelimiter.Size = new System.Drawing.Size(144, 21);
			cbxDelimiter.TabIndex = 1;
			cbxDelimiter.SelectedIndexChanged += new System.EventHandler(cbxDelimiter_SelectedIndexChanged);
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(51, 91);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(50, 13);
			label3.TabIndex = 0;
			label3.Text = "&Delimiter:";
			// 
			// lvw
			// 
			lvw.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			lvw.FullRowSelect = true;
			lvw.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			lvw.Location = new System.Drawing.Point(8, 192);
			lvw.Name = "lvw";
			lvw.Size = new System.Drawing.Size(616, 216);
			lvw.TabIndex = 8;
			lvw.UseCompatibleStateImageBehavior = false;
			lvw.View = System.Windows.Forms.View.Details;
			// 
			// lblIndex
			// 
			lblIndex.AutoSize = true;
			lblIndex.Location = new System.Drawing.Point(56, 139);
			lblIndex.Name = "lblIndex";
			lblIndex.Size = new System.Drawing.Size(45, 13);
			lblIndex.TabIndex = 4;
			lblIndex.Text = "&Column:";
			// 
			// lblColmunType
			// 
			lblColmunType.AutoSize = true;
			lblColmunType.Location = new System.Drawing.Point(67, 163);
			lblColmunType.Name = "lblColmunType";
			lblColmunType.Size = new System.Drawing.Size(34, 13);
			lblColmunType.TabIndex = 6;
			lblColmunType.Text = "&Type:";
			// 
			// cbxType
			// 
			cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbxType.FormattingEnabled = true;
			cbxType.Location = new System.Drawing.Point(112, 160);
			cbxType.Name = "cbxType";
			cbxType.Size = new System.Drawing.Size(144, 21);
			cbxType.TabIndex = 7;
			cbxType.SelectedIndexChanged += new System.EventHandler(cbxType_SelectedIndexChanged);
			// 
			// cbxColumns
			// 
			cbxColumns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbxColumns.FormattingEnabled = true;
			cbxColumns.Location = new System.Drawing.Point(112, 136);
			cbxColumns.Name = "cbxColumns";
			cbxColumns.Size = new System.Drawing.Size(144, 21);
			cbxColumns.TabIndex = 5;
			cbxColumns.SelectedIndexChanged += new System.EventHandler(cbxColumns_SelectedIndexChanged);
			// 
			// numLineNumber
			// 
			numLineNumber.Location = new System.Drawing.Point(112, 112);
			numLineNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			numLineNumber.Name = "numLineNumber";
			numLineNumber.Size = new System.Drawing.Size(72, 20);
			numLineNumber.TabIndex = 3;
			numLineNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			numLineNumber.ValueChanged += new System.EventHandler(numLineNumber_ValueChanged);
			// 
			// CsvWizardPageCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(numLineNumber);
			this.Controls.Add(cbxColumns);
			this.Controls.Add(lblIndex);
			this.Controls.Add(lblColmunType);
			this.Controls.Add(cbxType);
			this.Controls.Add(lvw);
			this.Controls.Add(cbxDelimiter);
			this.Controls.Add(label3);
			this.Controls.Add(lblPosition);
			this.Description = "Use the controls below to specify the line to start reading, the column delimiter" +
	" (COMMA, SEMICOLON, TAB or SPACE) and the column types (HOST, IP, USER, PASSWORD" +
	", DOMAIN and ALIAS).";
			this.Name = "CsvWizardPageCtrl";
			this.Title = "Import CSV File Contents";
			this.Controls.SetChildIndex(lblPosition, 0);
			this.Controls.SetChildIndex(label3, 0);
			this.Controls.SetChildIndex(cbxDelimiter, 0);
			this.Controls.SetChildIndex(lvw, 0);
			this.Controls.SetChildIndex(cbxType, 0);
			this.Controls.SetChildIndex(lblColmunType, 0);
			this.Controls.SetChildIndex(lblIndex, 0);
			this.Controls.SetChildIndex(cbxColumns, 0);
			this.Controls.SetChildIndex(numLineNumber, 0);
			((System.ComponentModel.ISupportInitialize)(numLineNumber)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#endregion
	}
}
