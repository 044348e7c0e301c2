/*
 * Dialog that turns a typed URL into a new HTTP template assigned to a host. Pressing OK parses
 * the text, finds or registers the host, and builds a TemplateCfg whose BaseCfg is an
 * HttpTemplateCfg. It then stores the result in Value. Any error is shown in a message box and the
 * dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Http;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Templates.ServerMonitors.Http
{
	public partial class SelectUrlForm : Form
	{
		#region Fields - Public

		/// <summary>
		/// Template built by a successful OK click; callers read it after the dialog returns OK.
		/// </summary>
		public TemplateCfg Value;

		#endregion

		#region Fields - Private

		Dats dats;

		#endregion

		#region Construction - Public

		public SelectUrlForm(Dats dats)
		{
			this.dats = dats;

			InitializeComponent();
		}

		#endregion

		#region Methods - Events - Private

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				string txt = txtUrl.Text.Trim();

				if (txt.Length == 0)
				{
					throw new Exception("Please type the URL to monitor.");
				}

				// The lower-cased copy is only used for the scheme test; value keeps the user's
				// original case.
				string url = txt.ToLower();
				HttpProtocols protocol;
				string value;

				if (url.StartsWith("https://"))
				{
					protocol = HttpProtocols.https;
					value = txt;
				}
				else if (url.StartsWith("http://"))
				{
					protocol = HttpProtocols.http;
					value = txt;
				}
				else
				{
					protocol = HttpProtocols.http;
					value = String.Format("http://{0}", txt);
				}

				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(value);

				Uri uri = request.RequestUri;
				string hostname = uri.Host;

				HostCfg hostCfg = dats.HostsDat.GetItem(hostname);

				// An unknown host name is registered as a new HostCfg through the IPC client
				// before the template uses it.
				if (hostCfg == null)
				{
					hostCfg = new HostCfg(dats, hostname);
					dats.IpcClient.SetHost(hostCfg);
				}

				string document = String.Empty;
				int x = value.IndexOf('/', protocol.ToString().Length + 3);

				if (x > -1)
				{
					document = value.Remove(0, x);
				}

				Value = new TemplateCfg(dats);
				HttpTemplateCfg cfg = new HttpTemplateCfg(Value);
				cfg.Protocol = protocol;
				cfg.Document = document;
				cfg.Port = (ushort)uri.Port;

				Value.BaseCfg = cfg;

				if (String.IsNullOrEmpty(document))
				{
					Value.Name = dats.TemplatesDat.GetNextAvailableName(Value.BaseCfg.Definition.Name);
				}
				else
				{
					Value.Name = dats.TemplatesDat.GetNextAvailableName(String.Format("{0} ({1})", Value.BaseCfg.Definition.Name, document));
				}

				Value.AssignHost(hostCfg);

				// Setting DialogResult to OK closes the modal dialog.
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		#endregion
	}
}
