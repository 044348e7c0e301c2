/*
 * Lets the user edit SNMP client settings for one or several host configurations at once. Setting
 * Value or Values loads the configurations into cfgs, and PopulateControls fills the controls
 * while initialized is false. During that load the change handlers only adjust which panels are
 * enabled. After loading, each handler writes its field to every configuration in cfgs and raises
 * ValueChanged. Initialize must supply dats before the Test button is used.
 */
#region Using directives

using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Lextm.SharpSnmpLib;

#endregion Using directives

namespace ServerManager.Lib.Snmp
{
public partial class SnmpClientCfgCtrl:CBCtrl
{
#region Object Ecosystem Code
	#region Private
	
	/// <summary>
	/// Used only by btnTest_Click to reach the IPC client; null until Initialize is called.
	/// </summary>
	private Lib.Dat.Dats dats;
	
	/// <summary>
	/// Member order matters: the constructor adds these names to cbxVersion in value order, so each
	/// item index equals its value. The v2c entry maps to VersionCode.V2.
	/// </summary>
	private enum MyVersionCodes
	{
		v1=0,
		v2c=1,
		v3=2,
	}
	
	/// <summary>
	/// Kept false while PopulateControls runs, so control changes made by loading are not written
	/// back and do not raise ValueChanged. It starts false, so edits made before Value or Values is
	/// set are ignored.
	/// </summary>
	private bool initialized=false;
	/// <summary>
	/// The configurations that every edit is applied to; all handlers share this list.
	/// </summary>
	private List<Lib.Hosts.HostCfg> cfgs=new List<Lib.Hosts.HostCfg>();
	#endregion Private
	
	#region Public
	/// <summary>
	/// Constructor for this control
	/// </summary>
	public SnmpClientCfgCtrl()
	{
		InitializeComponent();
		
		cbxVersion.Items.AddRange(Enum.GetNames(typeof(MyVersionCodes)));
		// The auth and privacy handlers cast SelectedIndex straight to these enums, so item index
		// must equal the enum value.
		cbxAuth.Items.AddRange(Enum.GetNames(typeof(AuthenticationMethods)));
		cbxPrivacy.Items.AddRange(Enum.GetNames(typeof(PrivacyMethods)));
	}
	
	/// <summary>
	/// Initializes the Control
	/// </summary>
	/// <param name="dats">dats</param>
	public void Initialize(Lib.Dat.Dats dats)
	{
		this.dats=dats;
	}
	#endregion Public
	
	#region Properties

	#endregion Properties

	#region Events
	/// <summary>
	/// Indicates that the SNMP settings have changed
	/// </summary>
	public event EventHandler ValueChanged;
	#endregion Events

	#region Private Methods

	#endregion Private Methods
	
	#region Public Methods
	#endregion Public Methods
	
#endregion Object Ecosystem Code

#region Events and Methods not in catagories
	
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public Lib.Hosts.HostCfg Value
	{
		set
		{
			// A single configuration is wrapped in a fresh list; null leaves the list empty, and
			// the controls are populated from no configurations.
			cfgs=new List<Lib.Hosts.HostCfg>();
			if(value!=null)
			{
				cfgs.Add(value);
			}
			initialized=false;
			PopulateControls();
			initialized=true;
		}
	}
	
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public List<Lib.Hosts.HostCfg> Values
	{
		set
		{
			cfgs=value;
			// A null list returns early, so the controls keep their previous contents and
			// initialized is not changed.
			if(cfgs==null){return;}
			initialized=false;
			PopulateControls();
			initialized=true;
		}
	}
	
	private void chkEnabled_CheckStateChanged(object sender,EventArgs e)
	{
		// Enabling follows the check state even during loading. The indeterminate state keeps the
		// panel enabled, and the switch below then leaves each configuration's Enabled flag
		// unchanged.
		pnl.Enabled=chkEnabled.CheckState!=CheckState.Unchecked;
		if(!initialized){return;}
		try
		{
			foreach(Lib.Hosts.HostCfg cfg in cfgs)
			{
				switch(chkEnabled.CheckState)
				{
					case CheckState.Unchecked:cfg.SnmpClientCfg.Enabled=false;break;
					case CheckState.Checked:cfg.SnmpClientCfg.Enabled=true;break;
				}
				// Raised inside the loop, once per configuration; an empty list raises nothing.
				OnValueChanged();
			}
		}
		catch(Exception ex)
		{
			CBMessageBox.Show(ex);
		}
	}
	
	private void txtPort_TextChanged(object sender,EventArgs e)
	{
		if(!initialized){return;}
		try
		{
			ushort port=0;
			// Non-numeric text, or a value outside the ushort range such as "70000", fails
			// TryParse. Zero is also skipped, so the configurations keep their old port; "161" is
			// applied.
			if(ushort.TryParse(txtPort.Text,out port))
			{
				if(port>0)
				{
					foreach(Lib.Hosts.HostCfg cfg in cfgs)
					{
						cfg.SnmpClientCfg.Port=port;
					}
					OnValueChanged();
				}
			}
		}
		catch(Exception ex)
		{
			CBMessageBox.Show(ex);
		}
	}
	
	private void txtTimeout_TextChanged(object sender,EventArgs e)
	{
		if(!initialized){return;}
		try
		{
			ushort port=0;
			// Unlike the port, a parsed value of 0 is accepted.
			if(ushort.TryParse(txtTimeout.Text,out port))
			{
				foreach(Lib.Hosts.HostCfg cfg in cfgs)
				{
					cfg.SnmpClientCfg.Timeout=port;
				}
				OnValueChanged();
			}
		}
		catch(Exception ex)
		{
			CBMessageBox.Show(ex);
		}
	}
	
	private void cbxVersion_SelectedIndexChanged(object sender,EventArgs e)
	{
		try
		{
			// With no selection (SelectedIndex -1) the switch matches nothing and the version
			// stays V2.
			VersionCode version=VersionCode.V2;
			switch(cbxVersion.SelectedIndex)
			{
				case (int)MyVersionCodes.v1:version=VersionCode.V1;break;
				case (int)MyVersionCodes.v2c:version=VersionCode.V2;break;
				case (int)MyVersionCodes.v3:version=VersionCode.V3;break;
			}
			// This runs before the initialized check, so the v3 panel follows the loaded version
			// as well as user changes.
			pnlV3.Enabled=version==VersionCode.V3;
			if(!initialized){return;}
			foreach(Lib.Hosts.HostCfg cfg in cfgs)
			{
				cfg.SnmpClientCfg.Version=version;
			}
			OnValueChanged();
		}
		catch(Exception ex)
		{
			CBMessageBox.Show(ex);
		}
	}
	
	private void txtGet_TextChanged(object sender,EventArgs e)
	{
		if(!initialized){return;}
		try
		{
			foreach(Lib.Hosts.HostCfg cfg in cfgs)
			{
				cfg.SnmpClientCfg.CommunityGet=txtGet.Text;
			}
			OnValueChanged();
		}
		catch(Exception ex)
		{
			CBMessageBox.Show(ex);
		}
	}
	
	private void txtSet_TextChanged(object sender,EventArgs e)
	{
		if(!initialized){return;}
		try
		{
			foreach(Lib.Hosts.HostCfg cfg in cfgs)
			{
				cfg.SnmpClientCfg.CommunitySet=txtSet.Text;
			}
			OnValueChanged();
		}
		catch(Exception ex)
		{
			CBMessageBox.Show(ex);
		}
	}
	
	private void txtUserName_TextChanged(object sender,EventArgs e)
	{
		if(!initialized){return;}
		try
		{
			foreach(Lib.Hosts.HostCfg cfg in cfgs)
			{
				cfg.SnmpClientCfg.UserName=txtUserName.Text;
			}
			OnValueChanged();
		}
		catch(Exception ex)
		{
			CBMessageBox.Show(ex);
		}
	}
	
	private void cbxAuth_SelectedIndexChanged(object sender,EventArgs e)
	{
		// Only the first listed method leaves the password panel disabled; any later method
		// enables it.
		pnlAuth.Enabled=cbxAuth.SelectedIndex>0;
		if(!initialized){return;}
		try
		{
			foreach(Lib.Hosts.HostCfg cfg in cfgs)
			{
				cfg.SnmpClientCfg.AuthenticationMethod =(AuthenticationMethods)cbxAuth.SelectedIndex;
			}
			OnValueChanged();
		}
		catch(Exception ex)
		{
			CBMessageBox.Show(ex);
		}
	}
	
	private void txtAuth_TextChanged(object sender,EventArgs e)
	{
		if(!initialized){return;}
		try
		{
			foreach(Lib.Hosts.HostCfg cfg in cfgs)
			{
				cfg.SnmpClientCfg.AuthenticationPassphrase=txtAuth.Text;
			}
			OnValueChanged();
		}
		catch(Exception ex)
		{
			CBMessageBox.Show(ex);
		}
	}
	
	private void cbxPrivacy_SelectedIndexChanged(object sender,EventArgs e)
	{
		// The privacy password label and box are enabled only when a method after the first is
		// selected.
		lbl2Privcy.Enabled=txtPrivacy.Enabled=cbxPrivacy.SelectedIndex>0;
		if(!initialized){return;}
		try
		{
			foreach(Lib.Hosts.HostCfg cfg in cfgs)
			{
				cfg.SnmpClientCfg.PrivacyMethod=(PrivacyMethods)cbxPrivacy.SelectedIndex;
			}
			OnValueChanged();
		}
		catch(Exception ex)
		{
			CBMessageBox.Show(ex);
		}
	}
	
	private void txtPrivacy_TextChanged(object sender,EventArgs e)
	{
		if(!initialized){return;}
		try
		{
			foreach(Lib.Hosts.HostCfg cfg in cfgs)
			{
				cfg.SnmpClientCfg.PrivacyPassphrase=txtPrivacy.Text;
			}
			OnValueChanged();
		}
		catch(Exception ex)
		{
			CBMessageBox.Show(ex);
		}
	}
	
	/// <summary>
	/// Only the controls are set here; their change handlers then write the values to cfgs if
	/// initialized is true. The v3 fields and the Enable box are left as they are.
	/// </summary>
	private void btnDefault_Click(object sender,EventArgs e)
	{
		try
		{
			cbxVersion.SelectedIndex=(int)MyVersionCodes.v2c;
			txtPort.Text=((ushort)161).ToString();
			txtTimeout.Text=((ushort)15).ToString();
			txtGet.Text="public";
			txtSet.Text="private";
		}
		catch(Exception ex)
		{
			CBMessageBox.Show(ex);
		}
	}
	
	private void btnTest_Click(object sender,EventArgs e)
	{
		if(!initialized){return;}
		try
		{
			// With an empty list, cfgs[0] throws, and that exception is shown by the catch below.
			if(cfgs.Count>1){throw new Exception("Please select a single computer, device or host to test the connection settings against.");}
			Lib.Hosts.HostCfg cfg=cfgs[0];
			if(!cfg.SnmpClientCfg.Enabled){throw new Exception("Unable to to test.  Please enable and configure SNMP.");}
			// Validation runs before the wait cursor is set, so a bad configuration is reported
			// with the normal cursor.
			cfg.SnmpClientCfg.ValidateConfiguration();
			
			SetWaitCursor();
			// The test runs against a new HostCfg built from dats and the selected configuration,
			// and its result is shown as information.
			CBMessageBox.ShowInformation(dats.IpcClient.TestSnmpClient(new Lib.Hosts.HostCfg(dats,cfg)));
		}
		catch(Exception ex)
		{
			CBMessageBox.Show(ex);
		}
		// Reached after both success and caught failure, so the wait cursor is always cleared; the
		// early return above never sets it.
		SetDefaultCursor();
	}
	
	private void PopulateControls()
	{
		// Each helper receives one value per configuration, in cfgs order.
		CBControl.SetCheckBox(cfgs.Select(i=>i.SnmpClientCfg.Enabled).ToList(),chkEnabled);
		CBControl.SetTextBox(cfgs.Select(i=>i.SnmpClientCfg.Port.ToString()).ToList(),txtPort);
		CBControl.SetTextBox(cfgs.Select(i=>i.SnmpClientCfg.Timeout.ToString()).ToList(),txtTimeout);
		List<string> versions=new List<string>();
		foreach(Lib.Hosts.HostCfg cfg in cfgs)
		{
			// A version outside these three cases adds nothing, so versions can end up shorter
			// than cfgs.
			switch(cfg.SnmpClientCfg.Version)
			{
				case VersionCode.V1:versions.Add(MyVersionCodes.v1.ToString());break;
				case VersionCode.V2:versions.Add(MyVersionCodes.v2c.ToString());break;
				case VersionCode.V3:versions.Add(MyVersionCodes.v3.ToString());break;
			}
		}
		CBControl.SetComboBox(versions,cbxVersion);
		CBControl.SetTextBox(cfgs.Select(i=>i.SnmpClientCfg.UserName).ToList(),txtUserName);
		CBControl.SetComboBox(cfgs.Select(i=>(int)i.SnmpClientCfg.AuthenticationMethod).ToList(),cbxAuth);
		CBControl.SetTextBox(cfgs.Select(i=>i.SnmpClientCfg.AuthenticationPassphrase).ToList(),txtAuth);
		CBControl.SetComboBox(cfgs.Select(i=>(int)i.SnmpClientCfg.PrivacyMethod).ToList(),cbxPrivacy);
		CBControl.SetTextBox(cfgs.Select(i=>i.SnmpClientCfg.PrivacyPassphrase).ToList(),txtPrivacy);
		CBControl.SetTextBox(cfgs.Select(i=>i.SnmpClientCfg.CommunityGet).ToList(),txtGet);
		CBControl.SetTextBox(cfgs.Select(i=>i.SnmpClientCfg.CommunitySet).ToList(),txtSet);
	}
	
	
	private void OnValueChanged()
	{
		if(ValueChanged!=null)
		{
			ValueChanged(this,new EventArgs());
		}
	}
#endregion Events and Methods not in catagories
}
}
