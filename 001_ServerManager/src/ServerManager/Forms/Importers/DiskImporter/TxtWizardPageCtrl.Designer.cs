using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.SvImporter.DiskImporter
{
	partial class TxtWizardPageCtrl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lstDisks = new System.Windows.Forms.ListView();
			this.clm = new System.Windows.Forms.ColumnHeader();
			this.numLineNumber = new System.Windows.Forms.NumericUpDown();
			this.lblPosition = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numLineNumber)).BeginInit();
			this.SuspendLayout();
			// 
			// lstDisks
			// 
			this.lstDisks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lstDisks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clm});
			this.lstDisks.FullRowSelect = true;
			this.lstDisks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstDisks.Location = new System.Drawing.Point(8, 120);
			this.lstDisks.Name = "lstDisks";
			this.lstDisks.Size = new System.Drawing.Size(616, 288);
			this.lstDisks.TabIndex = 12;
			this.lstDisks.UseCompatibleStateImageBehavior = false;
			this.lstDisks.View = System.Windows.Forms.View.SmallIcon;
			// 
			// clm
			// 
			this.clm.Text = "Selected Computers";
			this.clm.Width = 300;
			// 
			// numLineNumber
			// 
			this.numLineNumber.Location = new System.Drawing.Point(112, 88);
			this.numLineNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numLineNumber.Name = "numLineNumber";
			this.numLineNumber.Size = new System.Drawing.Size(72, 20);
			this.numLineNumber.TabIndex = 1;
			this.numLineNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numLineNumber.ValueChanged += new System.EventHandler(this.numLineNumber_ValueChanged);
			// 
			// lblPosition
			// 
			this.lblPosition.AutoSize = true;
			this.lblPosition.Location = new System.Drawing.Point(35, 91);
			this.lblPosition.Name = "lblPosition";
			this.lblPosition.Size = new System.Drawing.Size(66, 13);
			this.lblPosition.TabIndex = 0;
			this.lblPosition.Text = "Start on &line:";
			// 
			// TxtWizardPageCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.numLineNumber);
			this.Controls.Add(this.lblPosition);
			this.Controls.Add(this.lstDisks);
			this.Description = "Use the controls below to specify the line to begin reading.  Text files are read" +
				" line by line.  Each line must only contain a single valid share (e.g. \\\\servern" +
				"ame\\c$).";
			this.Name = "TxtWizardPageCtrl";
			this.Title = "Import Text File Contents";
			this.Controls.SetChildIndex(this.lstDisks, 0);
			this.Controls.SetChildIndex(this.lblPosition, 0);
			this.Controls.SetChildIndex(this.numLineNumber, 0);
			((System.ComponentModel.ISupportInitialize)(this.numLineNumber)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.ListView lstDisks;
		private System.Windows.Forms.ColumnHeader clm;
		private System.Windows.Forms.NumericUpDown numLineNumber;
		private System.Windows.Forms.Label lblPosition;
	}
}
