/*
 * Turns a signed XML license document into an ITALicense. It loads the XML and verifies its XML
 * digital signature against the RSA public key embedded as an XML key string. It then requires the
 * license element to be covered by one of the signature's references before hex-decoding the
 * element's text and deserializing it. An ITALicense2 element is read as binary version 2,
 * otherwise an ITALicense element as version 1, and every verification failure throws
 * IxteRoException with Err.InvalidSerialNumber.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace ZalroTro
{
    public class XSigClient
    {
        private const string smPublicKey = "<RSAKeyValue><Modulus>yWWhJs1oZaxbnnPuqdSp/u2FwentXJ37ENFEyYPBAd+eg5jlTKJYuQMpVP5stPkUFBszgxlGtBS2GylKLrftoPg1RapVX82L867xP9rWL/kxktZ41DdQa6TOYxETz4+rsElSFFFEtId847QnhFcRik5DwC8woovfTwVZPOVf5rE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        public static ITALicense GetLicense(string xml)
        {
            // Text beginning with "<license>" is not handled here and yields null instead of a
            // license.
            if (xml.StartsWith("<license>"))
            {
                return null;
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            // FromXmlString loads only the public modulus and exponent, which is enough to check
            // signatures.
            RSA key = RSA.Create();
            key.FromXmlString(smPublicKey);
            // CheckSignature shows the signed content is intact but not that the license element
            // is part of it, hence the IsSignedNode checks below.
            if (!VerifyXmlDocument(key, doc))
            {
                throw new IxteRoException(Err.InvalidSerialNumber);
            }

            XmlNodeList list = doc.GetElementsByTagName("ITALicense2");
            byte[] byteArray;
            
            // A version 2 element takes priority; when one is present, the version 1 element is
            // never looked at.
            if (list.Count > 0)
            {
                if (!IsSignedNode(doc, list[0]))
                {
                    throw new IxteRoException(Err.InvalidSerialNumber);
                }

                // FirstChild must be the element's text node holding the hex payload.
                byteArray = HexStringToBytes(list[0].FirstChild.Value);
                return new ITALicense(ITALicense.VERSION_2, byteArray);
            }

            list = doc.GetElementsByTagName("ITALicense");
            if (list.Count <= 0 || !IsSignedNode(doc, list[0]))
            {
                throw new IxteRoException(Err.InvalidSerialNumber);
            }

            byteArray = HexStringToBytes(list[0].FirstChild.Value);
            return new ITALicense(ITALicense.VERSION_1, byteArray);
        }

        private static bool VerifyXmlDocument(RSA key, XmlDocument doc)
        {
            SignedXml signedXml = new SignedXml(doc);

            try
            {
                // The first Signature in the XML-DSig namespace is used. Whether the element is
                // missing or malformed, the exception is caught and the document counts as
                // unverified.
                XmlNode node = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0];
                signedXml.LoadXml((XmlElement)node);
            }
            catch
            {
                return false;
            }

            return signedXml.CheckSignature(key);
        }

        /// <summary>
        /// Decides whether node lies inside content that a reference of the first signature covers.
        /// An empty URI refers to the whole document, so any node outside the Signature element
        /// counts. A "#id" URI is resolved with GetIdElement and counts only if node is that
        /// element or a descendant of it. References with other URIs are ignored.
        /// </summary>
        private static bool IsSignedNode(XmlDocument doc, XmlNode node)
        {
            XmlElement signature = (XmlElement)doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0];
            SignedXml signedXml = new SignedXml(doc);
            signedXml.LoadXml(signature);

            foreach (Reference reference in signedXml.SignedInfo.References)
            {
                string uri = reference.Uri;
                if (uri == "")
                {
                    if (!IsWithin(node, signature))
                    {
                        return true;
                    }
                }
                else if (uri != null && uri.StartsWith("#"))
                {
                    XmlElement target = signedXml.GetIdElement(doc, uri.Substring(1));
                    if (target != null && IsWithin(node, target))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Walks parent links up from node, so a node counts as within itself.
        /// </summary>
        private static bool IsWithin(XmlNode node, XmlNode ancestor)
        {
            for (XmlNode cur = node; cur != null; cur = cur.ParentNode)
            {
                if (cur == ancestor)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Converts two hex characters per byte, in either case: "0AFF" gives {0x0A, 0xFF}.
        /// </summary>
        private static byte[] HexStringToBytes(string data)
        {
            byte[] bytes = new byte[data.Length / 2];
            int j = 0;
            for (int i = 0; i < data.Length; i += 2)
            {
                int n = Convert.ToUInt16(data.Substring(i, 2), 16);
                bytes[j] = (byte)n;
                j++;
            }

            return bytes;
        }
    }
}
