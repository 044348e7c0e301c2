using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// A form's settings: one XML file per form Name under the user's application data folder,
	/// the same SerializationState layout CBCtrl writes.
	/// </summary>
	public partial class CBForm
	{
		/// <summary>
		/// Returns the attributes of the section, or null if the file or the section is missing or
		/// cannot be read.
		/// </summary>
		public Dictionary<string, string> LoadSettings(string section)
		{
			try
			{
				if (!File.Exists(SerializeFileName))
					return null;
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(SerializeFileName);
				XmlNode n = doc.SelectSingleNode("/SerializationState/" + section);
				if (n == null)
					return null;
				Dictionary<string, string> attributes = new Dictionary<string, string>();
				foreach (XmlAttribute a in n.Attributes)
					attributes.Add(a.Name, a.Value);
				return attributes;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Rewrites the form's file with this section. Errors are ignored: settings are a
		/// convenience and must not stop the form.
		/// </summary>
		public void SaveSettings(string section, Dictionary<string, string> attributes)
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(SerializeFileName));
				using (XmlTextWriter writer = new XmlTextWriter(File.CreateText(SerializeFileName)))
				{
					writer.Formatting = System.Xml.Formatting.Indented;
					writer.WriteStartElement("SerializationState");
					writer.WriteStartElement(section);
					foreach (KeyValuePair<string, string> p in attributes)
						writer.WriteAttributeString(p.Key, p.Value);
					writer.WriteEndElement();
					writer.WriteEndElement();
				}
			}
			catch (Exception) { }
		}

		private string SerializeFileName
		{
			get { return string.Format("{0}\\{1}.xml", FileSystemHelper.UserApplicationDataPath, Name); }
		}
	}
}
