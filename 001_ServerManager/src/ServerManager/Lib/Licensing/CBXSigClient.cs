/*
 * Stores and reads signed XML license files for several applications. StringToFile writes license
 * XML into the license folder under a per-application file name. GetCustomerOrderLicenseInfo loads
 * the XML and picks the RSA public key for the application. It checks the enveloped XML signature
 * with VerifyXmlDocument, then turns the hex text of the license element into bytes for a
 * LegacyLicense. The FileInfo overload tries several applications in turn, so one file can be
 * checked against each key until one verifies.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;
using ServerManager.Lib.RegistrationWS;

namespace ServerManager.Lib.Licensing
{
	public class CBXSigClient
	{
		/// <summary>
		/// There is one public key per application, in the RSA XML key format that
		/// RSA.FromXmlString reads; the switch in GetCustomerOrderLicenseInfo picks among them.
		/// </summary>
		const string ismPublicKey="<RSAKeyValue><Modulus>uA6Asw+vJwnwaB9vJ7d4g+3d3zfEjmnGh7ZV0PIICh8W/vzhv1QOyON/bp4IYZSUJH90ic4a5qXVWmex4zjoUKcQVkJvQf5XqSYlA5wMM9t2/hL/gA0ssA99SBXS5PV7q/XYCWH4shZCPRHKUQK0cLCPkZa/m/NX8LB+XMz0GR0=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
		const string dmPublicKey="<RSAKeyValue><Modulus>6blRqUSo5ItJ9+lj8cJhFOfg0qeRVEiJtPEGBcl4oAGjsBducFtZAjisnWqg9LgAkK4x+8xoD+O4TFFDxg5T+61GzbNO/yevprH68upQ46x0q5PWwB53TruetIetUpPpWX9DaW1bumLcrJJLDVZw3JubX5y5zrBHyA+Ek73sXq0=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
		const string lmPublicKey="<RSAKeyValue><Modulus>5G4NOfzTtIPuWGdAKkrvhz1R26etx9T6/uLlj/h3rDk4J6zPq/jKFqeEyccUi9ewL4uBUx47TFCSjAyZlwm5MoNnUp64m17KeE8eFy4GTVNO6krTTjaHUftZC4o/C+aYt/h5XPvo0Ku5KZ7fTn/lsjrzbcb0n88850S1bTbufH8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
		const string smPublicKey="<RSAKeyValue><Modulus>yWWhJs1oZaxbnnPuqdSp/u2FwentXJ37ENFEyYPBAd+eg5jlTKJYuQMpVP5stPkUFBszgxlGtBS2GylKLrftoPg1RapVX82L867xP9rWL/kxktZ41DdQa6TOYxETz4+rsElSFFFEtId847QnhFcRik5DwC8woovfTwVZPOVf5rE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

		public static string StringToFile(ApplicationName appName, string xml)
		{
			// The folder is created first so File.CreateText does not fail on a missing directory;
			// an existing file with the same name is overwritten.
			if(!Directory.Exists(FileSystemHelper.LicensePath))
			{
				Directory.CreateDirectory(FileSystemHelper.LicensePath);
			}
			
			string lFileName;
			
			switch(appName)
			{
				case ApplicationName.CBLogManager:
					lFileName=String.Format(@"{0}\lm_license.xml",FileSystemHelper.LicensePath);
					break;

				case ApplicationName.DiskMonitor:
					lFileName=String.Format(@"{0}\dm_license.xml",FileSystemHelper.LicensePath);
					break;

				case ApplicationName.InternetServerMonitor:
					lFileName=String.Format(@"{0}\ism_license.xml",FileSystemHelper.LicensePath);
					break;

				case ApplicationName.ServerManager:
					lFileName=String.Format(@"{0}\sm_license.xml",FileSystemHelper.LicensePath);
					break;

				default:
					// Applications without a fixed prefix use the enum name, so a value Foo gives
					// Foo_license.xml.
					lFileName=String.Format(@"{0}\{1}_license.xml",FileSystemHelper.LicensePath,appName);
					break;
			}

			using(StreamWriter sw=File.CreateText(lFileName))
			{
				sw.Write(xml);
			}

			return lFileName;
		}

		public static LegacyLicense GetCustomerOrderLicenseInfo(FileInfo fi, ApplicationName[] appNames)
		{
			string xml=CBFile.FileToString(fi.FullName);

			Exception ex=null;
			// Keys are tried in the given order and the first one that verifies wins; for
			// {DiskMonitor, ServerManager} where only the ServerManager key matches, the
			// ServerManager license is returned.
			foreach(ApplicationName appName in appNames)
			{
				try
				{
					return GetCustomerOrderLicenseInfo(appName,fi.FullName,xml);
				}
				catch(Exception _ex)
				{
					// Only the first failure is kept, so when every key fails the caller sees the
					// error from the first application tried; an empty array returns null.
					if(ex==null)
					{
						ex=_ex;
					}
				}
			}

			if(ex!=null)
			{
				throw ex;
			}

			return null;
		}

		public static LegacyLicense GetCustomerOrderLicenseInfo(ApplicationName appName, string fileName, string xml)
		{
			string puk;

			switch(appName)
			{
				case ApplicationName.InternetServerMonitor:
					puk=ismPublicKey;
					break;

				case ApplicationName.DiskMonitor:
					puk=dmPublicKey;
					break;

				case ApplicationName.CBLogManager:
					puk=lmPublicKey;
					break;

				case ApplicationName.ServerManager:
					puk=smPublicKey;
					break;

				default:
					throw new Exception("Application not supported.");
			}

			XmlDocument doc=new XmlDocument();
			doc.LoadXml(xml);

			RSA rsa=RSA.Create();
			rsa.FromXmlString(puk);		

			// The signature is checked before any license content is read, so an unsigned or
			// altered document never reaches the hex decoding.
			if(!VerifyXmlDocument(rsa,doc))
			{
				throw new Exception("Unable to verify authenticity of license file.");
			}

			XmlNodeList nodes=doc.GetElementsByTagName("license");
			if(nodes.Count<=0)
			{
				throw new Exception("License xml node missing.");
			}

			// Only the text of the first child of the first license element is decoded as hex.
			byte[] licenseBytes=ByteHelper.HexStringToBytes(nodes[0].FirstChild.Value);
			return new LegacyLicense(appName,fileName,licenseBytes);
		}

		private static bool VerifyXmlDocument(RSA key, XmlDocument doc)
		{
			SignedXml sigXml=new SignedXml(doc);
			try
			{
				// A missing or unreadable Signature element makes this block throw, and that is
				// reported as a failed verification rather than an exception.
				XmlNode node=doc.GetElementsByTagName("Signature","http://www.w3.org/2000/09/xmldsig#")[0];
				sigXml.LoadXml((XmlElement)node);
			}
			catch
			{
				return false;
			}
			return sigXml.CheckSignature(key);
		}

		public CBXSigClient()
		{
		}
	}
}
