#region using

using System;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using ServerManager.Lib.Properties;
using ServerManager.Lib.IO;

#endregion

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// A WebBrowser that replaces embedded image and css resources with actual
	/// filenames before loading the contents into the browser.
	/// </summary>
	public class CBWebBrowserCtrl : WebBrowser
	{
		private const string HREF = "href";
		private const string LINK = "link";
		private const string SRC = "src";
		private const string IMG = "img";

		public CBWebBrowserCtrl()
		{
			ScrollBarsEnabled = false;
		}

		/// <summary>
		/// Sets the document contents.
		/// </summary>
		public void SetDocumentText(string html)
		{
			// Every link href and img src is taken as the name of an embedded resource, copied to
			// a file, and replaced with that file's path before the HTML is loaded.
			MIL.Html.HtmlDocument doc = MIL.Html.HtmlDocument.Create(html, false);

			MIL.Html.HtmlNodeCollection links = new MIL.Html.HtmlNodeCollection();
			MIL.Html.HtmlNodeCollection imgs = new MIL.Html.HtmlNodeCollection();

			GetNodes(doc.Nodes, LINK, links);
			ReplaceNodes(links, HREF);
			GetNodes(doc.Nodes, IMG, imgs);
			ReplaceNodes(imgs, SRC);
			DocumentText = doc.HTML;
		}

		/// <summary>
		/// Builds a list of all the nodes in the specified node that match the
		/// specified tag.
		/// </summary>
		private void GetNodes(MIL.Html.HtmlNodeCollection nodes, string tag, MIL.Html.HtmlNodeCollection list)
		{
			foreach (MIL.Html.HtmlNode n in nodes)
			{
				if (n is MIL.Html.HtmlElement)
				{
					MIL.Html.HtmlElement e = n as MIL.Html.HtmlElement;
					// Tag names match case-insensitively, so LINK and link are both found.
					if (String.Compare(e.Name, tag, true) == 0)
					{
						list.Add(e);
					}
					// Children of a matching element are searched too, so nested tags are
					// collected.
					if (e.Nodes.Count > 0)
					{
						GetNodes(e.Nodes, tag, list);
					}
				}
			}
		}

		/// <summary>
		/// Replaces resource attributes with file names.
		/// </summary>
		private void ReplaceNodes(MIL.Html.HtmlNodeCollection nodes, string tag)
		{
			foreach (MIL.Html.HtmlElement e in nodes)
			{
				string value = e.Attributes[tag].Value;
				e.Attributes[tag].Value = GetResourceFilename(value);
			}
		}

		/// <summary>
		/// Returns the filename of a resource.
		/// </summary>
		private string GetResourceFilename(string src)
		{
			// Example: src "logo.png" becomes resource "ServerManager.Lib.Resources.logo.png" and
			// file "<UserApplicationDataPath>\logo.png".
			string resource = "ServerManager.Lib.Resources." + src;

			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);

			// A single missing resource throws, so the whole document fails to load.
			if (stream == null)
			{
				throw new Exception(
					String.Format(
					Resources.STR_UNABLE_LOAD_RESOURCE,
					src));
			}

			byte[] bytes = new byte[stream.Length];
			stream.Read(bytes, 0, bytes.Length);

			string fileName = String.Format(@"{0}\{1}",
				FileSystemHelper.UserApplicationDataPath,
				src
				);

			CBFile.Delete(fileName);
			CBFile.BytesToFile(bytes, fileName);

			return fileName;
		}
	} // CBWebBrowserCtrl

} // ServerManager.Lib.Forms
