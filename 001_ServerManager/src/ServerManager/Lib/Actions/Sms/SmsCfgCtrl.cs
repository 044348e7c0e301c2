/*
 * A WinForms editor that binds an SMS action configuration (SmsCfg) to controls for the provider,
 * URL, three provider-dependent parameter boxes, a phone number list and the message text.
 * Assigning Value stores the config and fills the controls while the initialized flag is false, so
 * the TextChanged handlers ignore those writes. Afterwards each user edit is copied into cfg and
 * reported through OnValueChanged. The parameter boxes mean different things per provider:
 * Clickatell and ISMSNetAU use username, password and ApiId in boxes 1 to 3, while CDYNE uses only
 * box 1 for ApiId.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.CDYNEWS;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Actions.Sms
{
	public class SmsCfgCtrl : BaseActionCfgCtrl
	{
		#region Private Fields

		private SmsCfg cfg;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblAddrs;
		private System.Windows.Forms.ListBox lstAddrs;
		private ServerManager.Lib.Forms.CBTextBox txtAddr;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnMsg;
		private ServerManager.Lib.Forms.CBTextBox txtMsg;
		private ServerManager.Lib.Forms.CBTextBox txtUrl;
		private System.Windows.Forms.Label lblMsg;
		private System.Windows.Forms.Label lblUrl;
		private System.Windows.Forms.Label lblParam1;
		private System.Windows.Forms.Label lblParam2;
		private System.Windows.Forms.Label lblParam3;
		private ServerManager.Lib.Forms.CBTextBox txtParam1;
		private ServerManager.Lib.Forms.CBTextBox txtParam2;
		private ServerManager.Lib.Forms.CBTextBox txtParam3;
		private System.Windows.Forms.Label lblProvider;
		private System.Windows.Forms.ComboBox cbxProvider;
		private System.Windows.Forms.Button btnClear;

		#endregion
		#region Constructor

		public SmsCfgCtrl()
		{
			InitializeComponent();
			// The provider list holds every SmsTypes value, and the handlers cast SelectedItem
			// straight back to SmsTypes.
			cbxProvider.DataSource = Enum.GetValues( typeof( SmsTypes ) );
		}

		#endregion
		#region Public Properties

		[System.ComponentModel.Browsable( false )]
		[System.ComponentModel.DesignerSerializationVisibility(
			System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		public override BaseActionCfg Value
		{
			get
			{
				return cfg;
			}
			set
			{
				base.Value = value;
				cfg = ( SmsCfg )value;
				// Clearing the flag before PopulateControls stops each control assignment from
				// writing back into cfg or raising change notifications mid-population.
				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		#endregion
		#region Private Event Handlers

		private void txtUrl_TextChanged( object sender, EventArgs e )
		{
			if ( !initialized ) return;
			try
			{
				// Comparing first avoids a change notification when the text already matches cfg.
				if ( cfg != null && cfg.Url != txtUrl.Text )
				{
					cfg.Url = txtUrl.Text;
					OnValueChanged();
				}
			}
			catch ( Exception ex ) { CBMessageBox.Show( ex ); }
		}

		private void txtParam1_TextChanged( object sender, EventArgs e )
		{
			if ( !initialized ) return;
			try
			{
				if ( cfg != null )
				{
					// Box 1 maps to UserName for Clickatell and ISMSNetAU, but to ApiId for CDYNE.
					switch ( cfg.SmsType )
					{
						case SmsTypes.Clickatell:
						case SmsTypes.ISMSNetAU:
							if ( cfg.UserName != txtParam1.Text )
							{
								cfg.UserName = txtParam1.Text;
								OnValueChanged();
							}
							break;
						case SmsTypes.CDYNE:
							if ( cfg.ApiId != txtParam1.Text )
							{
								cfg.ApiId = txtParam1.Text;
								OnValueChanged();
							}
							break;
					}
				}
			}
			catch ( Exception ex ) { CBMessageBox.Show( ex ); }
		}

		private void txtParam2_TextChanged( object sender, EventArgs e )
		{
			if ( !initialized ) return;
			try
			{
				if ( cfg != null )
				{
					switch ( cfg.SmsType )
					{
						case SmsTypes.Clickatell:
						case SmsTypes.ISMSNetAU:
							if ( cfg.Password != txtParam2.Text )
							{
								cfg.Password = txtParam2.Text;
								OnValueChanged();
							}
							break;
					}
				}
			}
			catch ( Exception ex ) { CBMessageBox.Show( ex ); }
		}

		private void txtParam3_TextChanged( object sender, EventArgs e )
		{
			if ( !initialized ) return;
			try
			{
				if ( cfg != null )
				{
					switch ( cfg.SmsType )
					{
						case SmsTypes.Clickatell:
						case SmsTypes.ISMSNetAU:
							// The third box feeds ApiId whether it is labelled API ID or
							// Originator.
							if ( cfg.ApiId != txtParam3.Text )
							{
								cfg.ApiId = txtParam3.Text;
								OnValueChanged();
							}
							break;
					}
				}
			}
			catch ( Exception ex ) { CBMessageBox.Show( ex ); }
		}

		private void btnAdd_Click( object sender, EventArgs e )
		{
			try
			{
				// The config list and the list box are kept in step by adding the same text to
				// both. No duplicate check is made.
				cfg.PhoneNumbers.Add( txtAddr.Text );
				lstAddrs.Items.Add( txtAddr.Text );
				txtAddr.Text = string.Empty;
				OnValueChanged();
				txtAddr.Focus();
			}
			catch ( Exception ex ) { CBMessageBox.Show( ex ); }
		}

		private void btnClear_Click( object sender, EventArgs e )
		{
			try
			{
				// With no numbers present, nothing is cleared and no change is raised.
				if ( cfg.PhoneNumbers.Count > 0 )
				{
					cfg.ClearPhoneNumbers();
				    lstAddrs.Items.Clear();
				    OnValueChanged();
				}
			}
			catch ( Exception ex ) { CBMessageBox.Show( ex ); }
		}

		private void btnRemove_Click( object sender, EventArgs e )
		{
			try
			{
				if ( lstAddrs.SelectedItem != null )
				{
					string itemText = lstAddrs.SelectedItem.ToString();
					int itemIndex = lstAddrs.SelectedIndex;
					// Entries are removed by text, not index, in both lists.
					cfg.PhoneNumbers.Remove( itemText );
					lstAddrs.Items.Remove( itemText );
					OnValueChanged();
					lstAddrs.Focus();
					// Keeps a selection near the removed row: removing index 2 of 3 leaves 2
					// items, so index 1 is selected, while removing index 0 of 3 selects the new
					// index 0.
					if ( lstAddrs.Items.Count > 0 )
					{
						if ( lstAddrs.Items.Count > itemIndex )
							lstAddrs.SelectedIndex = itemIndex;
						else
							lstAddrs.SelectedIndex = --itemIndex;
					}
				}
			}
			catch ( Exception ex ) { CBMessageBox.Show( ex ); }
		}

		private void txtAddr_TextChanged( object sender, EventArgs e )
		{
			btnAdd.Enabled = txtAddr.Text.Length > 0;
		}

		private void lstAddrs_SelectedValueChanged( object sender, EventArgs e )
		{
			btnRemove.Enabled = lstAddrs.SelectedItem != null;
		}

		private void txtAddr_KeyPress( object sender, KeyPressEventArgs e )
		{
			// Enter in the address box runs the same add path as the Add button.
			if ( e.KeyChar == '\r' )
				btnAdd_Click( sender, e );
		}

		private void txtMsg_TextChanged( object sender, EventArgs e )
		{
			if ( !initialized ) return;
			try
			{
				if ( cfg != null && cfg.Message != txtMsg.Text )
				{
					cfg.Message = txtMsg.Text;
					OnValueChanged();
				}
			}
			catch ( Exception ex ) { CBMessageBox.Show( ex ); }
		}

		private void btnMsg_Click( object sender, EventArgs e )
		{
			InsertTag( txtMsg, this.replacementTag );
		}

		private void cbxProvider_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Labels, visibility and the default URL are updated even during population, before
			// the initialized check.
			switch ( ( SmsTypes )cbxProvider.SelectedItem )
			{
				case SmsTypes.Clickatell:
					txtUrl.Text = "http://api.clickatell.com/http/sendmsg";
					lblParam1.Text = "&Username:";
					lblParam3.Text = "&API ID:";
					lblParam2.Visible = true;
					txtParam2.Visible = true;
					lblParam3.Visible = true;
					txtParam3.Visible = true;
					break;

				case SmsTypes.ISMSNetAU:
					txtUrl.Text = "http://services.isms.net.au/sendsms.htm";
					lblParam1.Text = "&Username:";
					lblParam3.Text = "&Originator:";
					lblParam2.Visible = true;
					txtParam2.Visible = true;
					lblParam3.Visible = true;
					txtParam3.Visible = true;
					break;

				case SmsTypes.CDYNE:
					// For CDYNE the URL is the default Url of the SOAP proxy class.
					txtUrl.Text = new sms2SOAPbasicHttpBinding().Url;
					lblParam1.Text = "&License:";
					lblParam2.Visible = false;
					txtParam2.Visible = false;
					lblParam3.Visible = false;
					txtParam3.Visible = false;
					break;
			}

			// Once initialized, these clears run the parameter handlers while cfg.SmsType still
			// holds the old provider. Switching from Clickatell to CDYNE therefore blanks
			// UserName, Password and ApiId before SmsType changes.
			txtParam1.Text = string.Empty;
			txtParam2.Text = string.Empty;
			txtParam3.Text = string.Empty;

			// During population this returns before cfg is touched.
			if ( !initialized ) return;
			try
			{
				if ( cfg != null && cfg.SmsType != ( SmsTypes )cbxProvider.SelectedItem )
				{
					cfg.SmsType = ( SmsTypes )cbxProvider.SelectedItem;
					OnValueChanged();
				}
			}
			catch ( Exception ex ) { CBMessageBox.Show( ex ); }
		}

		#endregion
		#region Protected Methods

		protected override void PopulateControls()
		{
			if ( cfg == null ) return;
			// Selecting the provider first matters: its handler resets the URL and clears the
			// parameter boxes, and the lines below then restore them from cfg.
			cbxProvider.SelectedItem = cfg.SmsType;
			txtUrl.Text = cfg.Url;
			switch ( cfg.SmsType )
			{
				case SmsTypes.Clickatell:
				case SmsTypes.ISMSNetAU:
					txtParam1.Text = cfg.UserName;
					txtParam2.Text = cfg.Password;
					txtParam3.Text = cfg.ApiId;
					break;
				case SmsTypes.CDYNE:
					txtParam1.Text = cfg.ApiId;
					break;
			}
			// Clearing first prevents a repeated Value assignment from appending duplicates.
			lstAddrs.Items.Clear();
			lstAddrs.Items.AddRange( cfg.PhoneNumbers.ToArray() );
			txtMsg.Text = cfg.Message;
		}

		/// <summary>
		/// Releases the designer components container before base disposal.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Designer layout: Add and Remove start disabled, the password box is masked, and the
		/// provider box is a sorted drop-down list, so only enum values can be chosen.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblAddrs = new System.Windows.Forms.Label();
			this.lstAddrs = new System.Windows.Forms.ListBox();
			this.txtAddr = new ServerManager.Lib.Forms.CBTextBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnMsg = new System.Windows.Forms.Button();
			this.txtMsg = new ServerManager.Lib.Forms.CBTextBox();
			this.txtUrl = new ServerManager.Lib.Forms.CBTextBox();
			this.lblMsg = new System.Windows.Forms.Label();
			this.lblUrl = new System.Windows.Forms.Label();
			this.lblParam1 = new System.Windows.Forms.Label();
			this.lblParam2 = new System.Windows.Forms.Label();
			this.lblParam3 = new System.Windows.Forms.Label();
			this.txtParam1 = new ServerManager.Lib.Forms.CBTextBox();
			this.txtParam2 = new ServerManager.Lib.Forms.CBTextBox();
			this.txtParam3 = new ServerManager.Lib.Forms.CBTextBox();
			this.lblProvider = new System.Windows.Forms.Label();
			this.cbxProvider = new System.Windows.Forms.ComboBox();
			this.btnClear = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblAddrs
			// 
			this.lblAddrs.AutoSize = true;
			this.lblAddrs.Location = new System.Drawing.Point( 22, 131 );
			this.lblAddrs.Name = "lblAddrs";
			this.lblAddrs.Size = new System.Drawing.Size( 56, 13 );
			this.lblAddrs.TabIndex = 10;
			this.lblAddrs.Text = "&Phone #s:";
			// 
			// lstAddrs
			// 
			this.lstAddrs.FormattingEnabled = true;
			this.lstAddrs.Location = new System.Drawing.Point( 88, 149 );
			this.lstAddrs.Name = "lstAddrs";
			this.lstAddrs.Size = new System.Drawing.Size( 280, 56 );
			this.lstAddrs.TabIndex = 13;
			this.lstAddrs.SelectedValueChanged += new System.EventHandler( this.lstAddrs_SelectedValueChanged );
			// 
			// txtAddr
			// 
			this.txtAddr.Location = new System.Drawing.Point( 88, 128 );
			this.txtAddr.Name = "txtAddr";
			this.txtAddr.Size = new System.Drawing.Size( 280, 20 );
			this.txtAddr.TabIndex = 11;
			this.txtAddr.TextChanged += new System.EventHandler( this.txtAddr_TextChanged );
			this.txtAddr.KeyPress += new System.Windows.Forms.KeyPressEventHandler( this.txtAddr_KeyPress );
			// 
			// btnAdd
			// 
			this.btnAdd.Enabled = false;
			this.btnAdd.Image = global::ServerManager.Lib.Properties.Resources.add;
			this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnAdd.Location = new System.Drawing.Point( 376, 126 );
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size( 72, 24 );
			this.btnAdd.TabIndex = 12;
			this.btnAdd.Text = "&Add";
			this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler( this.btnAdd_Click );
			// 
			// btnRemove
			// 
			this.btnRemove.Enabled = false;
			this.btnRemove.Image = global::ServerManager.Lib.Properties.Resources.delete;
			this.btnRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnRemove.Location = new System.Drawing.Point( 376, 150 );
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size( 72, 24 );
			this.btnRemove.TabIndex = 14;
			this.btnRemove.Text = "&Remove";
			this.btnRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler( this.btnRemove_Click );
			// 
			// btnMsg
			// 
			this.btnMsg.Anchor = ( ( System.Windows.Forms.AnchorStyles )( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
			this.btnMsg.Location = new System.Drawing.Point( 376, 208 );
			this.btnMsg.Name = "btnMsg";
			this.btnMsg.Size = new System.Drawing.Size( 72, 24 );
			this.btnMsg.TabIndex = 18;
			this.btnMsg.Text = "<Var>";
			this.btnMsg.UseVisualStyleBackColor = true;
			this.btnMsg.Click += new System.EventHandler( this.btnMsg_Click );
			// 
			// txtMsg
			// 
			this.txtMsg.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
						| System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.txtMsg.Location = new System.Drawing.Point( 88, 208 );
			this.txtMsg.Multiline = true;
			this.txtMsg.Name = "txtMsg";
			this.txtMsg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtMsg.Size = new System.Drawing.Size( 280, 52 );
			this.txtMsg.TabIndex = 17;
			this.txtMsg.TextChanged += new System.EventHandler( this.txtMsg_TextChanged );
			// 
			// txtUrl
			// 
			this.txtUrl.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) );
			this.txtUrl.Location = new System.Drawing.Point( 88, 32 );
			this.txtUrl.Name = "txtUrl";
			this.txtUrl.Size = new System.Drawing.Size( 360, 20 );
			this.txtUrl.TabIndex = 3;
			this.txtUrl.TextChanged += new System.EventHandler( this.txtUrl_TextChanged );
			// 
			// lblMsg
			// 
			this.lblMsg.AutoSize = true;
			this.lblMsg.Location = new System.Drawing.Point( 25, 211 );
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size( 53, 13 );
			this.lblMsg.TabIndex = 16;
			this.lblMsg.Text = "&Message:";
			// 
			// lblUrl
			// 
			this.lblUrl.AutoSize = true;
			this.lblUrl.Location = new System.Drawing.Point( 46, 35 );
			this.lblUrl.Name = "lblUrl";
			this.lblUrl.Size = new System.Drawing.Size( 32, 13 );
			this.lblUrl.TabIndex = 2;
			this.lblUrl.Text = "&URL:";
			// 
			// lblParam1
			// 
			this.lblParam1.Location = new System.Drawing.Point( 0, 59 );
			this.lblParam1.Name = "lblParam1";
			this.lblParam1.Size = new System.Drawing.Size( 78, 13 );
			this.lblParam1.TabIndex = 4;
			this.lblParam1.Text = "&Username:";
			this.lblParam1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblParam2
			// 
			this.lblParam2.Location = new System.Drawing.Point( 0, 83 );
			this.lblParam2.Name = "lblParam2";
			this.lblParam2.Size = new System.Drawing.Size( 78, 13 );
			this.lblParam2.TabIndex = 6;
			this.lblParam2.Text = "&Password:";
			this.lblParam2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblParam3
			// 
			this.lblParam3.Location = new System.Drawing.Point( 0, 107 );
			this.lblParam3.Name = "lblParam3";
			this.lblParam3.Size = new System.Drawing.Size( 78, 13 );
			this.lblParam3.TabIndex = 8;
			this.lblParam3.Text = "&API ID:";
			this.lblParam3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// txtParam1
			// 
			this.txtParam1.Location = new System.Drawing.Point( 88, 56 );
			this.txtParam1.Name = "txtParam1";
			this.txtParam1.Size = new System.Drawing.Size( 280, 20 );
			this.txtParam1.TabIndex = 5;
			this.txtParam1.TextChanged += new System.EventHandler( this.txtParam1_TextChanged );
			// 
			// txtParam2
			// 
			this.txtParam2.Location = new System.Drawing.Point( 88, 80 );
			this.txtParam2.Name = "txtParam2";
			this.txtParam2.PasswordChar = '*';
			this.txtParam2.Size = new System.Drawing.Size( 280, 20 );
			this.txtParam2.TabIndex = 7;
			this.txtParam2.TextChanged += new System.EventHandler( this.txtParam2_TextChanged );
			// 
			// txtParam3
			// 
			this.txtParam3.Location = new System.Drawing.Point( 88, 104 );
			this.txtParam3.Name = "txtParam3";
			this.txtParam3.Size = new System.Drawing.Size( 280, 20 );
			this.txtParam3.TabIndex = 9;
			this.txtParam3.TextChanged += new System.EventHandler( this.txtParam3_TextChanged );
			// 
			// lblProvider
			// 
			this.lblProvider.AutoSize = true;
			this.lblProvider.Location = new System.Drawing.Point( 29, 4 );
			this.lblProvider.Name = "lblProvider";
			this.lblProvider.Size = new System.Drawing.Size( 49, 13 );
			this.lblProvider.TabIndex = 0;
			this.lblProvider.Text = "&Provider:";
			// 
			// cbxProvider
			// 
			this.cbxProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxProvider.FormattingEnabled = true;
			this.cbxProvider.Location = new System.Drawing.Point( 88, 1 );
			this.cbxProvider.Name = "cbxProvider";
			this.cbxProvider.Size = new System.Drawing.Size( 152, 21 );
			this.cbxProvider.Sorted = true;
			this.cbxProvider.TabIndex = 1;
			this.cbxProvider.SelectedIndexChanged += new System.EventHandler( this.cbxProvider_SelectedIndexChanged );
			// 
			// btnClear
			// 
			this.btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
			this.btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClear.Location = new System.Drawing.Point( 376, 174 );
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size( 72, 24 );
			this.btnClear.TabIndex = 15;
			this.btnClear.Text = "&Clear";
			this.btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler( this.btnClear_Click );
			// 
			// SmsCfgCtrl
			// 
			this.AutoScroll = true;
			this.Controls.Add( this.btnClear );
			this.Controls.Add( this.cbxProvider );
			this.Controls.Add( this.lblProvider );
			this.Controls.Add( this.txtParam3 );
			this.Controls.Add( this.txtParam2 );
			this.Controls.Add( this.txtParam1 );
			this.Controls.Add( this.lblParam3 );
			this.Controls.Add( this.lblParam2 );
			this.Controls.Add( this.lblParam1 );
			this.Controls.Add( this.btnMsg );
			this.Controls.Add( this.txtMsg );
			this.Controls.Add( this.txtUrl );
			this.Controls.Add( this.lblMsg );
			this.Controls.Add( this.lblUrl );
			this.Controls.Add( this.btnRemove );
			this.Controls.Add( this.btnAdd );
			this.Controls.Add( this.txtAddr );
			this.Controls.Add( this.lstAddrs );
			this.Controls.Add( this.lblAddrs );
			this.Name = "SmsCfgCtrl";
			this.Size = new System.Drawing.Size( 448, 260 );
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		#endregion
	}
}
