/*
 * Modal dialog that offers the given filter configurations in a drop-down list and returns the
 * chosen one in FilterCfg. Pressing OK with nothing selected shows an error and leaves the dialog
 * open, while Cancel closes it through the button's DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Filters;

namespace ServerManager.Lib.Logs.Filters
{
  public class CopyCriteriaForm : Form
  {
    public FilterCfg FilterCfg;

    private IContainer components;
    private Label label1;
    private Forms.LineControl line;
    private Button btnCancel;
    private Button btnOK;

    private ComboBox cbxFilters;

    private Label label2;

    public CopyCriteriaForm(List<FilterCfg> filterCfgs)
    {
        InitializeComponent();
        cbxFilters.Items.AddRange(filterCfgs.ToArray());
        
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
        try
        {
            // SelectedItem is null until the user picks an entry, and the as cast leaves FilterCfg
            // null for any item that is not a FilterCfg.
            this.FilterCfg = this.cbxFilters.SelectedItem as FilterCfg;
            if (this.FilterCfg == null)
            {
                throw new Exception("Please select a target filter.");
            }
            base.DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
            Forms.CBMessageBox.Show(ex);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(CopyCriteriaForm));
        this.label1 = new Label();
        this.btnCancel = new Button();
        this.btnOK = new Button();
        this.cbxFilters = new ComboBox();
        this.label2 = new Label();
        this.line = new Forms.LineControl();
        base.SuspendLayout();
        this.label1.AutoSize = true;
        this.label1.Location = new Point(0x10, 0x10);
        this.label1.Name = "label1";
        this.label1.Size = new Size(0x3f, 13);
        this.label1.TabIndex = 0;
        this.label1.Text = "Target filter:";
        this.btnCancel.DialogResult = DialogResult.Cancel;
        this.btnCancel.Location = new Point(150, 0x70);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new Size(0x40, 0x18);
        this.btnCancel.TabIndex = 0x1d;
        this.btnCancel.Text = "Cancel";
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnOK.Location = new Point(0x4e, 0x70);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new Size(0x40, 0x18);
        this.btnOK.TabIndex = 0x1c;
        this.btnOK.Text = "OK";
        this.btnOK.UseVisualStyleBackColor = true;
        this.btnOK.Click += new EventHandler(this.btnOK_Click);
        this.cbxFilters.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cbxFilters.FormattingEnabled = true;
        this.cbxFilters.Location = new Point(0x12, 0x20);
        this.cbxFilters.Name = "cbxFilters";
        this.cbxFilters.Size = new Size(0x100, 0x15);
        this.cbxFilters.TabIndex = 0x1b;
        this.label2.Location = new Point(0x2b, 0x40);
        this.label2.Name = "label2";
        this.label2.Size = new Size(200, 0x20);
        this.label2.TabIndex = 0x1f;
        this.label2.Text = "Please note you can only copy criteria to other filters that are of the same type";
        this.line.Location = new Point(10, 0x68);
        this.line.Name = "line";
        this.line.Size = new Size(0x110, 2);
        this.line.TabIndex = 30;
        base.AutoScaleDimensions = new SizeF(96f, 96f);
        base.AutoScaleMode = AutoScaleMode.Dpi;
        base.ClientSize = new Size(290, 0x8f);
        base.Controls.Add(this.label2);
        base.Controls.Add(this.line);
        base.Controls.Add(this.btnCancel);
        base.Controls.Add(this.btnOK);
        base.Controls.Add(this.cbxFilters);
        base.Controls.Add(this.label1);
        base.FormBorderStyle = FormBorderStyle.FixedDialog;
        base.Icon = (Icon)resources.GetObject("$this.Icon");
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = "CopyCriteriaForm";
        base.ShowInTaskbar = false;
        base.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Copy Criteria to Filter";
        base.ResumeLayout(false);
        base.PerformLayout();
    }
  }
}
