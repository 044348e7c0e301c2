/*
 * Modal dialog that asks for a name. OK accepts it only when the text box is non-empty, stores it
 * in ViewName and closes with DialogResult.OK. Cancel closes through its button's DialogResult.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Views
{
  public class AddViewForm : Form
  {
    /// <summary>
    /// Filled only after a successful OK, so it stays null if the dialog is cancelled.
    /// </summary>
    public String ViewName;

    private IContainer components = null;
    private Label lbl;
    private CBTextBox txtName;
    private LineControl line;
    private Button btnCancel;
    private Button btnOK;

    public AddViewForm()
    {
      InitializeComponent();
    }

    private void btnOK_Click( object sender, EventArgs e )
    {
      try
      {
        // Throwing sends the empty case into the catch below, which shows the message and leaves
        // the dialog open because DialogResult is never set.
        if ( txtName.Text.Length == 0 ) throw new Exception( Resources.STR_SPECIFY_NAME );
        ViewName = txtName.Text;
        DialogResult = DialogResult.OK;
      }
      catch ( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }

    private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      ServerManager.Lib.Forms.CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Dialogs_NewReport);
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( AddViewForm ) );
      this.lbl = new System.Windows.Forms.Label();
      this.txtName = new ServerManager.Lib.Forms.CBTextBox();
      this.line = new ServerManager.Lib.Forms.LineControl();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // lbl
      // 
      this.lbl.AutoSize = true;
      this.lbl.Location = new System.Drawing.Point( 16, 16 );
      this.lbl.Name = "lbl";
      this.lbl.Size = new System.Drawing.Size( 38, 13 );
      this.lbl.TabIndex = 0;
      this.lbl.Text = "Name:";
      // 
      // txtName
      // 
      this.txtName.Location = new System.Drawing.Point( 16, 32 );
      this.txtName.Name = "txtName";
      this.txtName.Size = new System.Drawing.Size( 264, 20 );
      this.txtName.TabIndex = 1;
      // 
      // line
      // 
      this.line.Location = new System.Drawing.Point( 8, 80 );
      this.line.Name = "line";
      this.line.Size = new System.Drawing.Size( 280, 2 );
      this.line.TabIndex = 23;
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point( 153, 88 );
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size( 80, 24 );
      this.btnCancel.TabIndex = 3;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point( 65, 88 );
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size( 80, 24 );
      this.btnOK.TabIndex = 2;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler( this.btnOK_Click );
      // 
      // AddViewForm
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size( 298, 119 );
      this.Controls.Add( this.line );
      this.Controls.Add( this.btnCancel );
      this.Controls.Add( this.btnOK );
      this.Controls.Add( this.txtName );
      this.Controls.Add( this.lbl );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "$this.Icon" ) ) );
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AddViewForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "New Report Name";
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
      this.ResumeLayout( false );
      this.PerformLayout();

    }
    #endregion
  }
}
