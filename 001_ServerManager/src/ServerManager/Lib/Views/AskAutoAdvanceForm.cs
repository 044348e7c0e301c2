/*
 * Yes/No dialog about auto-advancing, whose text comes in through Message. Both buttons carry a
 * DialogResult (Yes or Cancel), so the form closes after either click. When "Do not ask again" is
 * ticked, the click handler first saves the matching choice as a user preference.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Views
{
  public class AskAutoAdvanceForm : Form
  {
    private IContainer components = null;
    private Label lbl;
    private CheckBox chk;
    private Button btnOk;
    private Button btnCancel;
    private LineControl lineControl1;

    public AskAutoAdvanceForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Write-only property that sets the label text, so it can be assigned any time after
    /// construction.
    /// </summary>
    public String Message
    {
      set
      {
        lbl.Text = value;
      }
    }

    private void btnOk_Click( object sender, EventArgs e )
    {
      try
      {
        // Yes maps to Advance. An unticked box saves nothing, so the question is asked again next
        // time.
        if ( chk.Checked ) UserPreferencesDat.SetAutoAdvanceOption( AutoAdvanceOptions.Advance, true );
      }
      catch ( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }

    private void btnCancel_Click( object sender, EventArgs e )
    {
      try
      {
        if ( chk.Checked ) UserPreferencesDat.SetAutoAdvanceOption( AutoAdvanceOptions.DoNotAdvance, true );
      }
      catch ( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }

    private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      ServerManager.Lib.Forms.CBHelpNavigator.Show(HelpTopics.LOG_VIEWERS);
    }
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( AskAutoAdvanceForm ) );
      this.lbl = new System.Windows.Forms.Label();
      this.chk = new System.Windows.Forms.CheckBox();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
      this.SuspendLayout();
      // 
      // lbl
      // 
      this.lbl.Location = new System.Drawing.Point( 24, 24 );
      this.lbl.Name = "lbl";
      this.lbl.Size = new System.Drawing.Size( 248, 64 );
      this.lbl.TabIndex = 0;
      // 
      // chk
      // 
      this.chk.AutoSize = true;
      this.chk.Location = new System.Drawing.Point( 24, 96 );
      this.chk.Name = "chk";
      this.chk.Size = new System.Drawing.Size( 107, 17 );
      this.chk.TabIndex = 1;
      this.chk.Text = "Do not ask again";
      this.chk.UseVisualStyleBackColor = true;
      // 
      // btnOk
      // 
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.Yes;
      this.btnOk.Location = new System.Drawing.Point( 76, 144 );
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size( 64, 24 );
      this.btnOk.TabIndex = 2;
      this.btnOk.Text = "Yes";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler( this.btnOk_Click );
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point( 148, 144 );
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size( 64, 24 );
      this.btnCancel.TabIndex = 3;
      this.btnCancel.Text = "No";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler( this.btnCancel_Click );
      // 
      // lineControl1
      // 
      this.lineControl1.Location = new System.Drawing.Point( 8, 136 );
      this.lineControl1.Name = "lineControl1";
      this.lineControl1.Size = new System.Drawing.Size( 272, 2 );
      this.lineControl1.TabIndex = 4;
      // 
      // AskAutoAdvanceForm
      // 
      this.AcceptButton = this.btnOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size( 289, 177 );
      this.Controls.Add( this.lineControl1 );
      this.Controls.Add( this.btnCancel );
      this.Controls.Add( this.btnOk );
      this.Controls.Add( this.chk );
      this.Controls.Add( this.lbl );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "$this.Icon" ) ) );
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AskAutoAdvanceForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Auto Advance";
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
      this.ResumeLayout( false );
      this.PerformLayout();

    }
    #endregion
	}
}
