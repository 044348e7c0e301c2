using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace ServerManager.Lib.IO
{
	public static class SignFileHelper
	{
		const byte VERSION_1 = 0x01;

		static public string Sign(string certificate, string password, string outputFileName)
		{
			//Read raw file to pass along...
			byte[] content = File.ReadAllBytes(outputFileName);
			byte[] wrapper;
			using (MemoryStream output = new MemoryStream())
			{
				BinaryWriter bw = new BinaryWriter(output);
				// Layout read back by Extract: version byte, length-prefixed file name, then the
				// raw bytes.
				bw.Write(VERSION_1);
				// Only the bare name is stored, so Extract places the file in its chosen folder.
				bw.Write(new FileInfo(outputFileName).Name);
				bw.Write(content);
				wrapper = output.ToArray();
			}

			// Create the signer object from a certificate file, containing the private key or 
			// the certificate store that has the private key of the signing certificate 
			CmsSigner signer = new CmsSigner(new X509Certificate2(certificate, password));

			// Create the object that represents the signed PKCS #7 message
			SignedCms signedCms = new SignedCms(new ContentInfo(wrapper));

			// Compute the signature. 
			signedCms.ComputeSignature(signer, true);

			// Render the certificate file name
			String signedFileName = outputFileName + ".signed";

			// Encode the PKCS #7 message
			byte[] encodedMessage = signedCms.Encode();

			// Write the PKCS #7 signed message to a file 
			using (FileStream fileToSave = CBFile.Open(signedFileName, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				BinaryWriter writer = new BinaryWriter(fileToSave, Encoding.UTF8);
				// Write(byte[]) adds no length prefix, so the file holds exactly the encoded
				// message. The UTF8 encoding has no effect on it.
				writer.Write(encodedMessage);
			}
			return signedFileName;
		}

        static public string Extract(string signedFileName, string outputDirectory)
        {
            // Extract the current content of the file.
            byte[] signedContent = File.ReadAllBytes(signedFileName);

            // Create object representing the message and decode the signature. 
            SignedCms signedCms = new SignedCms();
            signedCms.Decode(signedContent);

            // Check the signature
            signedCms.CheckSignature(verifySignatureOnly: false);

            // Read only after CheckSignature(false), which also validates the signer's
            // certificate. A failure throws before anything is written.
            byte[] cmsContent = signedCms.ContentInfo.Content;

            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write(cmsContent, 0, cmsContent.Length);
                ms.Seek(0, SeekOrigin.Begin);
                BinaryReader br = new BinaryReader(ms, Encoding.UTF8);
                byte version = br.ReadByte();
                // Only version 1 is accepted.
                if (version > 0x01 || version == 0x00)
                    throw new Exception("Invalid file or unsupported version.");

                string outputFileName = br.ReadString();
                // Names containing a directory part, ".", or ".." are rejected, so the output
                // lands directly in outputDirectory.
                if (string.IsNullOrEmpty(outputFileName) || outputFileName == "." || outputFileName == ".." ||
                    Path.GetFileName(outputFileName) != outputFileName)
                    throw new Exception("Invalid file name in signed file.");
                // The rest of the content is the file body. A file of the same name is
                // overwritten.
                byte[] output = br.ReadBytes(cmsContent.Length - (int)ms.Position);
                string fileName = outputDirectory + @"\" + outputFileName;
                File.WriteAllBytes(fileName, output);
                return fileName;
            }
        }
	}
}
