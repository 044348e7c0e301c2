/*
 * Sends email over SMTP with an HTML, text or plain body plus file attachments. Configurations
 * with no security or with SSL use a hand-written SMTP dialogue over a socket, and TLS
 * configurations use the framework SmtpClient. Callers set recipients, subject, body and
 * attachments through properties, then call SendMail, which checks the configured throttle, picks
 * a path by security type and counts successful sends. The hand-written path nests MIME containers
 * (mixed around related around alternative) and streams them with dot-stuffing. After each command
 * it reads the server's numbered reply into shared fields. Attachments, the open stream and the
 * last reply live in instance fields that every step of one send reads and writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Net.Security;
using System.Net.Sockets;
using System.Net;
using System.Net.Mime;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Linq;
using MIL.Html;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Net;
namespace ServerManager.Lib.Email
{
	public class SmtpMail
	{
		public static SmtpMail CreateInstance()
		{
			return new SmtpMail();
		}

        public static List<string>
        ConvertStringToList ( string emailAddresses )
        {
            char[] delimiters = new char[] { ',', ' ', ';' };
            string[] emailAddressesArr = emailAddresses.Split(delimiters);
            List<string> emails = new List<string>();
            foreach (string addr in emailAddressesArr)
            {
                string cleanAddr = addr.Trim();
                if (!String.IsNullOrEmpty(cleanAddr))
                {
                    emails.Add(cleanAddr);
                }
            }
            return emails;
        }

        /// <summary>
        /// Setting To also rebuilds ToList from the parsed string; setting ToList directly does not
        /// change To.
        /// </summary>
        public string To 
		{
			get { return to; }
			set { 
                to = value;
                toList = ConvertStringToList(to).ToArray();
            }
		}

		public string [] ToList 
		{
			get { return toList; }
			set { toList = value; }
		}

        /// <summary>
        /// Merges the current ToList with the given addresses and lowercases every entry, so
        /// addresses that differ only in case collapse to one. Either side may be null, and the
        /// array built from the set, with no guaranteed order, replaces ToList.
        /// </summary>
        public void AddAddresses ( List<string> addresses )
        {
            // Push these values into a hashset to get good performance while avoiding duplicates
            HashSet<string> set = new HashSet<string>();

            if (toList != null)
            {
                foreach ( string address in toList )
                {
                    if (!set.Contains(address.ToLower()))
                    {
                        set.Add(address.ToLower());
                    }
                }
            }

            if (addresses != null)
            {
                foreach (string address in addresses)
                {
                    if (!set.Contains(address.ToLower()))
                    {
                        set.Add(address.ToLower());
                    }
                }
            }

            toList = set.ToArray();
        }

		/// <summary>
		/// Setting Filename reads the file at once and builds the HTML attachment from it, so
		/// IgnoreHtmlReferences must already be set for it to take effect.
		/// </summary>
		public string Filename
		{
			get { return filename; }
			set
			{
				filename = value;
				CreateHtmlAttachmentsFromFile();
			}
		}

		public bool IgnoreHtmlReferences 
		{
			get { return ignoreHtmlReferences; }
			set { ignoreHtmlReferences = value; }
		}

		public string Subject 
		{
			get { return subject; }
			set { subject = value; }
		}
		
		public string Message 
		{
			get { return message; }
			set { message = value; }
		}

        /// <summary>
        /// Tries the primary configuration and, on any exception, including a throttle refusal,
        /// retries once through the backup if one exists. An exception from the backup attempt
        /// reaches the caller, and without a backup the original exception is rethrown.
        /// </summary>
        public void
        SendMail ( Dats dats )
        {
            try
            {
                this.SendMail(dats.EmailDat.Cfg);
            }
            catch ( Exception e )
            {
                if (dats.EmailDat.BackupCfg == null)
                {
                    throw;
                }

                Logger.Log(Priority.Error, String.Format("Unable to send email using the primary server.  Attempting to send through the backup server...  Error: {0}", e.Message));

                this.SendMail(dats.EmailDat.BackupCfg);
            }
            
        }

        public void
        SendMail ( EmailClientCfg cfg )
		{
			this.cfg = cfg;

			// The throttle is checked before any connection is made, so a refused message never
			// reaches the server.
			if ( ! cfg.CheckThrottle() )
			{
				throw new Exception(string.Format("Dropping email per limiter configuration.  Subject: {0}", this.subject));
			}

			// None and SSL go through the hand-written dialogue; TLS goes through SmtpClient,
			// since Open has no step that upgrades a plain connection.
			switch ( cfg.SecurityType )
			{
				case SecurityTypes.None:
				case SecurityTypes.SSL:
					SendCBMail();
					break;
				case SecurityTypes.TLS:
					SendMSMail();
					break;
				default:
				throw new Exception ( string.Format("Invalid security type.  Type: {0}", (byte)cfg.SecurityType));
			}
			
			// Static counter shared by all instances; reached only when the send did not throw.
			NumberOfEmailsFired++;
		}

        /// <summary>
        /// Checks that the server accepts a connection, the greeting, HELO or EHLO and the login
        /// when credentials are set, then quits without sending a message. TLS is rejected because
        /// Open cannot handle it.
        /// </summary>
        public void
        Test ( EmailClientCfg cfg )
		{
			this.cfg = cfg;

			if ( cfg.SecurityType == SecurityTypes.TLS )
			{
				throw new NotSupportedException();
			}

			try
			{
				Open();
				SendQuit();
			}
			finally
			{
				// Closes whatever Open managed to create, even when it failed part-way.
				if ( this.stream != null )
				{
					stream.Close();
				}

				if ( this.streamReader != null )
				{
					streamReader.Close();
				}

				if ( tcpClient != null )
				{
					tcpClient.Close();
				}
			}
		}

		public TextAttachment TextAttachment
		{
			get { return textAttachment; }
			set { textAttachment = value; }
		}

		public HtmlAttachment HtmlAttachment
		{
			get { return htmlAttachment; }
			set { htmlAttachment = value; }
		}
		
		/// <summary>
		/// Mixed attachments are sent as ordinary attachments, while related ones are referenced
		/// from the HTML by content id.
		/// </summary>
		public void AddMixedAttachment(FileAttachment fileAttachment)
		{
			mixedFileAttachments.Add(fileAttachment);
		}

		public void AddRelatedAttachment(FileAttachment fileAttachment)
		{
			relatedFileAttachments.Add(fileAttachment);
		}

		/// <summary>
		/// Loads the HTML file and, unless references are ignored, turns each local image into a
		/// related attachment and rewrites its src to a cid: reference. The quick check looks only
		/// for the literal text "&lt;img src=", so markup without that exact text is sent as
		/// written without parsing.
		/// </summary>
		private void CreateHtmlAttachmentsFromFile() {
			string fileContents = CBFile.FileToString(this.filename);

			if (ignoreHtmlReferences || !fileContents.Contains("<img src="))
			{
				htmlAttachment = new HtmlAttachment(fileContents);
				return;
			}

			HtmlDocument htmlDocument = HtmlDocument.Create(fileContents, false);

			// Reset so images from a previously loaded file are not carried over.
			imageNodes = new HtmlNodeCollection();

			GetImageNodes(htmlDocument.Nodes);

			FileInfo fileInfo = new FileInfo(filename);
			Dictionary<string, string> references = new Dictionary<string, string>();
			Dictionary<string, string> contentIds = new Dictionary<string, string>();

			foreach (HtmlElement imgNode in imageNodes)
			{
				string value = imgNode.Attributes["src"].Value;
				// A web address or data URI names no file and is left as written.
				if (HtmlImageHelper.NamesNoFile(value))
				{
					continue;
				}
				// Relative src values are resolved against the folder holding the HTML file.
				FileInfo fileReference = new FileInfo(Path.Combine(fileInfo.DirectoryName, value));
				string contentId;

				// Each distinct src gets one attachment and one new GUID; two tags that both point
				// at "logo.png" give a single related attachment, and both become "cid:" followed
				// by the same GUID.
				if (!references.ContainsKey(value))
				{
					references.Add(value, fileReference.FullName);
					contentId = Guid.NewGuid().ToString();
					this.AddRelatedAttachment(new FileAttachment(fileReference, contentId, null));
					contentIds.Add(value, contentId);
				}
				else
				{
					contentId = contentIds[value];
				}

				imgNode.Attributes["src"].Value = string.Format("cid:{0}", contentId);
			}

			// The HTML serialized from the edited document, with rewritten src values, becomes the
			// body.
			htmlAttachment = new HtmlAttachment(htmlDocument.HTML);
		}

		/// <summary>
		/// Walks the tree depth-first, appending every element named img, in any letter case, to
		/// imageNodes, including images nested inside other elements.
		/// </summary>
		private void GetImageNodes(HtmlNodeCollection nodes) {
			foreach (HtmlNode node in nodes)
			{
				HtmlElement htmlElement = node as HtmlElement;
				if (htmlElement != null)
				{
					if (string.Compare(htmlElement.Name, "img", true) == 0)
					{
						imageNodes.Add(htmlElement);
					}

					if (htmlElement.Nodes.Count > 0)
					{
						GetImageNodes(htmlElement.Nodes);
					}
				}
			}
		}

		private void SendMSMail()
		{
			this.Status ( Priority.Info, string.Format("Connecting to {0}:{1}...", this.cfg.Host, this.cfg.Port ) );

			// These ServicePointManager settings are process-wide, so they also apply to other
			// connections the process makes. TLS is added to and SSL 3 removed from the allowed
			// protocols, and the callback accepts a certificate only when there are no policy
			// errors.
			ServicePointManager.SecurityProtocol = (ServicePointManager.SecurityProtocol | SecurityProtocolType.Tls) & ~SecurityProtocolType.Ssl3;
			
			ServicePointManager.ServerCertificateValidationCallback =
				delegate(object s,
				X509Certificate certificate,
				X509Chain chain,
				SslPolicyErrors sslPolicyErrors)
				{
					return sslPolicyErrors == SslPolicyErrors.None;
	         };

            SmtpClient client = new SmtpClient ( cfg.Host, cfg.Port );

			// Credentials are set only when both user name and password are non-empty.
			if (!String.IsNullOrEmpty(cfg.User) && !String.IsNullOrEmpty(cfg.Pswd))
			{
				client.Credentials = new NetworkCredential(cfg.User, cfg.Pswd);
			}

			client.EnableSsl = true;
	
			MailMessage mail = new MailMessage();
			
			// To
			foreach ( string val in toList )
			{
				mail.To.Add(new MailAddress(val));
			}
			
			// Subject
			mail.Subject = this.subject;

			// Build the message
			if ( htmlAttachment != null )
			{
				// The body follows the same priority as the hand-written path: HTML, else the text
				// attachment, else Message. The HTML goes in as an alternate view, and its linked
				// resources carry the related images under the content ids written into the
				// markup.
				AlternateView alternateView = AlternateView.CreateAlternateViewFromString(htmlAttachment.Contents, null, MediaTypeNames.Text.Html);
				mail.AlternateViews.Add(alternateView);

				if ( relatedFileAttachments != null )
				{
					foreach(FileAttachment fileAttachment in relatedFileAttachments)
					{
						LinkedResource linkedResource = new LinkedResource(fileAttachment.FileInfo.FullName, fileAttachment.ContentType);
						linkedResource.ContentId = fileAttachment.ContentId;

						linkedResource.TransferEncoding = System.Net.Mime.TransferEncoding.Base64;

						alternateView.LinkedResources.Add(linkedResource);
					}
				}
			}
			else if ( textAttachment != null )
			{
				mail.Body = textAttachment.Contents;
			}
			else 
			{
				mail.Body = message;
			}

			// Mixed attachments are added whatever body was chosen. Unlike SendCBMail, this path
			// leaves the attachment lists and bodies as they are after sending.
			if ( mixedFileAttachments != null )
			{
				foreach(FileAttachment fileAttachment in mixedFileAttachments)
				{
					Attachment attachment = new Attachment(fileAttachment.FileInfo.FullName);
					attachment.Name = fileAttachment.FileName;

					mail.Attachments.Add(attachment);
				}
			}

			mail.From = new MailAddress(cfg.FromAddr, cfg.FromName);

			client.Send(mail);
			
			mail.Dispose();

			this.Status(Priority.Info, string.Format("Successfully sent message.") );
		}

		/// <summary>
		/// Speaks SMTP directly: after Open it sends MAIL FROM, one RCPT TO per recipient and DATA,
		/// each expecting its reply code, then the headers, the MIME body and QUIT. Recipients the
		/// server rejects are skipped as long as at least one is accepted.
		/// </summary>
		void
		SendCBMail()
		{
			try
			{
				Open();
				
				SendCommand("MAIL FROM: <" + cfg.FromAddr + ">", true );

				if ( resultCode != 250 )
				{
					throw new Exception ( result );
				}

				int successfulRcpts = 0;

				// Add all the users
				for ( int i = 0; i < toList.Length; i++ )
				{
					SendCommand("RCPT TO: <" + toList[i] + ">", true );

					if ( resultCode == 250 )
					{
						successfulRcpts++;
					}
				}

				if ( successfulRcpts == 0 )
				{
					throw new Exception ( "No valid recipients specified" );
				}

				SendCommand("DATA", true );
		
				if ( resultCode !=354 )
				{
					throw new Exception(result);
				}

				// Header lines are sent without waiting for replies, since during DATA the server
				// answers only after the closing dot line.
				SendDate();
				SendFrom(cfg);
				// The To header lists every address, including any the server refused at RCPT TO.
				for ( int i = 0; i<toList.Length; i++ )
				{
					SendCommand("To: " + toList[i], false );
				}
				SendSubject();
				SendMime();

				string mimeHeader;
				if ( mixedFileAttachments.Count > 0 )
				{
					// The boundary in this header is this.mimeBoundary, which ToDataStringBody
					// assigns to the outermost container (mixed, else related, else alternative),
					// so the type here is chosen in the same order.
					mimeHeader = "Content-Type: multipart/mixed;\r\n" +
									"        boundary=\"" + mimeBoundary.Boundary + "\"\r\n";
				}
				else if ( relatedFileAttachments.Count > 0 )
				{
					mimeHeader = "Content-Type: multipart/related;\r\n" +
									"        boundary=\"" + mimeBoundary.Boundary + "\"\r\n";
				}
				else if ( htmlAttachment != null )
				{
					mimeHeader = "Content-Type: multipart/alternative;\r\n" +
									"        boundary=\"" + mimeBoundary.Boundary + "\"\r\n";
				}
				else
				{
					mimeHeader = "Content-Type: text/plain; charset=\"us-ascii\"; format=flowed\r\n";
				}

				// Sends the content-type header, the blank line that ends the headers and the body
				// together. sendData adds the end-of-data marker and reads the reply into
				// resultCode.
				sendData ( mimeHeader + "\r\n" + this.ToDataStringBody() );

				// Both 250 and 450 seem to meen success
				if ( resultCode != 250 && resultCode != 450 )
				{
					throw new Exception(result);
				}

				SendQuit();

				// Per-message content is cleared only after a successful send, so a failed send
				// leaves it in place; Message and ToList are kept.
				this.htmlAttachment = null;
				this.textAttachment = null;
				this.mixedFileAttachments.Clear();
				this.relatedFileAttachments.Clear();
				this.filename = null;
			}
			finally
			{
				if ( this.stream != null )
				{
					stream.Close();
				}

				if ( this.streamReader != null )
				{
					streamReader.Close();
				}

				if ( tcpClient != null )
				{
					tcpClient.Close();
				}
			}
		}


		/// <summary>
		/// Connects, wraps the socket in an SSL stream when the type is SSL, reads the 220
		/// greeting, then greets the server. Any failure while connecting is replaced by one
		/// exception naming the host and port.
		/// </summary>
		private void Open()
		{
			try
			{
				tcpClient = new TcpClient(cfg.Host, cfg.Port);

				if ( cfg.SecurityType == SecurityTypes.SSL )
				{
					this.stream = new SslStream( tcpClient.GetStream(), false );
					// Reads and writes time out after SOCKET_TIMEOUT, 30000 milliseconds.
					stream.ReadTimeout = SOCKET_TIMEOUT;
					stream.WriteTimeout = SOCKET_TIMEOUT;

					((SslStream)stream).AuthenticateAsClient(cfg.Host);
				}
				else
				{
					stream = tcpClient.GetStream();

					stream.ReadTimeout = SOCKET_TIMEOUT;
					stream.WriteTimeout = SOCKET_TIMEOUT;
				}

				streamReader = new StreamReader(stream, Encoding.ASCII);

			}
			catch (Exception)
			{
				throw new Exception(string.Format("Unable to connect to SMTP server '{0}:{1}'", cfg.Host, cfg.Port));
			}

			ReadResponse();

			if ( resultCode !=220 )
			{
				throw new Exception(result);
			}

			// With both credentials set, EHLO is tried first. A 250 leads to AUTH LOGIN, with user
			// name and password each sent in Base64; the replies must be 334, 334 and then 235. A
			// 500 falls back to HELO, and the mail is then sent without logging in.
			if ( !String.IsNullOrEmpty(cfg.User) && !String.IsNullOrEmpty(cfg.Pswd) )
			{
				SendCommand("EHLO " + this.domain, true );

				switch ( resultCode )
				{
					case 250:
					SendCommand("AUTH LOGIN", true );
					if ( resultCode !=334 )
					{
						throw new Exception(result);
					}

					// Declare a string variable that will be used to hold the username and password
					string userInformation = System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes( cfg.User.ToCharArray() ));

					SendCommand(userInformation, true );
					if ( resultCode != 334 )
					{
						throw new Exception(result);
					}

							string passwordInformation = System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes( cfg.Pswd.ToCharArray() ));
					// The observer sees asterisks in place of the encoded password.
					SendCommand( passwordInformation, true, "********" );
					if ( resultCode != 235 )
					{
						throw new Exception(result);
					}
					break;

					case 500:
					SendCommand("HELO " + this.domain, true );
					if ( resultCode != 250 )
					{
						throw new Exception(result);
					}
					break;

					default:
					throw new Exception(result);
				}
			}
			else
			{
				SendCommand("HELO " + this.domain, true );
				if ( resultCode != 250 )
				{
					throw new Exception(result);
				}
			}
		}

		/// <summary>
		/// Reads one reply line into result and reports it. A line whose fourth character is '-' is
		/// a continuation, so it recurses until the last line, which then sits in result and gives
		/// the code; "250-hello" then "250 OK" leaves resultCode at 250.
		/// </summary>
		private void ReadResponse()
		{
			result = streamReader.ReadLine();
			if ( result == null )
			{
				throw new Exception("No response");
			}
			ResponseReceived(result );

			// resultCode is set to -1 before throwing so later checks do not see an earlier code.
			if ( result.Length<3 )
			{
				resultCode = -1;
				throw new Exception("Invalid response");
			}

			if( result.Length>3 && result.ToCharArray()[3] == '-' )
			{
				ReadResponse();
			}

			resultCode = int.Parse ( result.Substring(0,3) );
		}
		
		/// <summary>
		/// Appends CRLF and writes the command as ASCII; when loggedCommand is given, the observer
		/// sees it instead of the command. With getResponse false no reply is read, so result and
		/// resultCode keep their earlier values.
		/// </summary>
		private void SendCommand(string command, bool getResponse, string loggedCommand = null)
		{
			byte [] data = System.Text.Encoding.ASCII.GetBytes ( (command + "\r\n" ).ToCharArray() );
			stream.Write ( data, 0, data.Length );
			RequestSent(loggedCommand ?? command);
			if ( getResponse )
			{
				ReadResponse();
			}
		}

		/// <summary>
		/// Builds the Date header from local time with a numeric zone offset. An offset of +2:00
		/// gives "+0200", and for -5:30 Hours is -5 and the absolute minutes 30, giving "-0530".
		/// The invariant culture keeps day and month names in English.
		/// </summary>
		private void SendDate()
		{
			System.TimeZone localZone = System.TimeZone.CurrentTimeZone;

			System.DateTime now = System.DateTime.Now;
			System.TimeSpan utcOffset = localZone.GetUtcOffset(now);
			string utcOffsetString = String.Format("{0:00}{1:00}", utcOffset.Hours, System.Math.Abs ( utcOffset.Minutes%60 ) );
			if ( utcOffset.TotalHours >= 0)
			{
				utcOffsetString = "+" + utcOffsetString;
			}

			string dateString = "DATE: " + now.ToString("ddd, d MMM yyyy HH:mm:ss " + utcOffsetString, System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat );

			SendCommand(dateString, false);
		}

		private void SendFrom(EmailClientCfg cfg)
		{
			string fromString = string.Empty;

			if ( cfg.FromName == null ) 
			{
				fromString="From: " + cfg.FromAddr;
			}
			else
			{
				fromString="From: " + cfg.FromName + " <" + cfg.FromAddr + ">";
			}
			SendCommand(fromString, false);
		}

		private void SendMime()
		{
			SendCommand ( "MIME-Version: 1.0", false );
		}

		private void SendQuit()
		{
			SendCommand	( "QUIT", false );
		}

		private void SendSubject() 
		{
			// The subject is encoded as a UTF-8 quoted-printable header because SendCommand writes
			// ASCII, which cannot carry other characters as they are.
			IEncoder encoder = QPEncoder.GetInstance();
			string encodedSubject = encoder.EncodeHeaderString("Subject", subject, Encoding.UTF8, false);

			SendCommand ( "Subject: " + encodedSubject, false );
		}

		/// <summary>
		/// With no HTML and no file attachments, returns the text attachment's contents, else
		/// Message (empty when null), to go under the text/plain header. Otherwise it nests
		/// containers: alternative holds text and HTML, related wraps alternative plus the related
		/// files, and mixed wraps the result plus the mixed files.
		/// </summary>
		private string ToDataStringBody() 
		{			
			if (htmlAttachment == null && mixedFileAttachments.Count == 0 && relatedFileAttachments.Count == 0)
			{
				// A lone text attachment is the whole body, as in SendMSMail.
				if (textAttachment != null)
				{
					return textAttachment.Contents;
				}
				if (message == null)
				{
					message=string.Empty;
				}
				return message;
			}

			bool hasMixedAttachments = false;
			bool hasRelatedAttachments = false;
			bool hasMultiPartAttachments = false;
			MimeBoundary mimeBoundaryMixed = null;
			MimeBoundary mimeBoundaryRelated = null;
			MimeBoundary mimeBoundaryMultipart = null;

			// The outermost container takes this.mimeBoundary, which is already written into the
			// Content-Type header, and inner containers get fresh boundaries. The flag passed to
			// each container is true only for that outermost one; with one mixed and two related
			// files the nesting runs mixed, related, alternative.
			if ( mixedFileAttachments.Count > 0 )
			{
				hasMixedAttachments = true;
				mimeBoundaryMixed = this.mimeBoundary; //mixed
				mimeBoundaryRelated = new MimeBoundary(); //related
				mimeBoundaryMultipart = new MimeBoundary(); //alt (html & text);
			}
			else if ( relatedFileAttachments.Count > 0 )
			{
				hasRelatedAttachments = true;
				mimeBoundaryRelated = this.mimeBoundary;
				mimeBoundaryMultipart = new MimeBoundary();
			}
			else
			{
				hasMultiPartAttachments = true;
				mimeBoundaryMultipart = this.mimeBoundary;
			}

			MimeContainer alternateMimeContainer = new MimeContainer(mimeBoundaryMultipart, "multipart/alternative", hasMultiPartAttachments);
			MimeContainer mimeContainer = alternateMimeContainer;

			if ( textAttachment != null )
			{
				alternateMimeContainer.AddAttachment(this.textAttachment);
			}

			if ( htmlAttachment != null )
			{
				alternateMimeContainer.AddAttachment(this.htmlAttachment);
			}

			if ( relatedFileAttachments.Count > 0 )
			{
				mimeContainer = new MimeContainer(mimeBoundaryRelated, "multipart/related;\r\n       type=\"multipart/alternative\"", hasRelatedAttachments);
				mimeContainer.AddMimeContainer(alternateMimeContainer);
			
				foreach ( FileAttachment fileAttachment in relatedFileAttachments )
				{
					mimeContainer.AddAttachment(fileAttachment);
				}
			}
			
			if ( mixedFileAttachments.Count > 0 )
			{
				MimeContainer parentMimeContainer = mimeContainer;
				mimeContainer = new MimeContainer(mimeBoundaryMixed, "multipart/mixed", hasMixedAttachments);
				mimeContainer.AddMimeContainer(parentMimeContainer);
							
				foreach ( FileAttachment fileAttachment in mixedFileAttachments )
				{
					mimeContainer.AddAttachment(fileAttachment);
				}
			}

			// A non-null Message goes before the first boundary as a preamble, followed by a
			// period and a blank line.
			if ( message == null ) 
			{
				return mimeContainer.ToDataString();
			}

			return message + ".\r\n\r\n" + mimeContainer.ToDataString();
		}

		/// <summary>
		/// Sends the body line by line, doubling a leading '.' so no line can end the data early.
		/// It then sends an empty line and the lone '.' that ends DATA, and reads the reply.
		/// </summary>
		private void sendData( string message )
		{
			StringReader sr = new StringReader(message);
			string line = null;
			while ( (line = sr.ReadLine() ) != null )
			{
				if ( line.Length > 0 && line[0] == '.' )
				{
					sendLine ( "." + line );
				}
				else
				{
					sendLine(line );
				}
			}

			sendLine ( "\r\n." );

			this.ReadResponse();
		}

		private void sendLine ( string line )
		{
			byte [] data = System.Text.Encoding.ASCII.GetBytes ( (line + "\r\n" ).ToCharArray() );
			stream.Write ( data, 0, data.Length );
			RequestSent(line);
		}

		
		/// <summary>
		/// Rejects null or empty input, then checks each address separated by semicolons, commas or
		/// spaces, throwing on the first bad one.
		/// </summary>
		public static void
		ValidateEmailAddresses ( string val )
		{
			if (String.IsNullOrEmpty(val))
			{
				throw new Exception("Please specify a target email address.");
			}

			foreach ( string addrToVal in val.Split ( new char[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries ) )
			{
				ValidateEmailAddress ( addrToVal );
			}
		}

		public static void
		ValidateEmailAddress ( string val )
		{
			if ( string.Compare(val, AD_USER_TAG, true) == 0 )
			{
				return;
			}

			if ( string.IsNullOrEmpty(val) )
			{
				throw new Exception("Invalid email address.");
			}

			int atSignIndex = val.IndexOf("@", 0);
			if (atSignIndex < 1)
			{
				throw new Exception("Invalid email address.");
			}

			if ( val.IndexOf(".", atSignIndex) < atSignIndex + 2 )
			{
				throw new Exception("Invalid email address.");
			}
		}

		// Set custom delegate...
		public IClientObserverEx IClientObserverEx
		{
			set { this.observer = value; }
		}

		// ...and implement delegate method
		protected void
		Status( Priority pri, string msg )
		{
			if ( observer != null )
			{
				observer.ClientStatus ( pri, msg );
			}
		}
		/// <summary>
		/// The callbacks do nothing when no observer is set; received and sent lines reach the
		/// observer prefixed with "RECV: " and "SEND: ".
		/// </summary>
		protected void ResponseReceived(string response)
		{
			if (observer != null) observer.ResponseReceived("RECV: " + response);
		}
		protected void RequestSent(string request)
		{
			if (observer != null) observer.RequestSent("SEND: " + request);
		}
		const int SOCKET_TIMEOUT = 30000;
		
		const ushort DEFAULT_PORT = 25;

		public const string AD_USER_TAG = "{AD_USER}";

        private string[] toList;
        private string domain = "localhost";
		/// <summary>
		/// Default text used as the MIME preamble and, when no other body is set, as the plain body
		/// itself.
		/// </summary>
		private string message = "This is a multi-part message in MIME format";
		private string filename;
		private bool ignoreHtmlReferences = false;
		private string subject = String.Empty;
		private string to = String.Empty;
		private TextAttachment textAttachment;
		private HtmlAttachment htmlAttachment;
		private List<FileAttachment> mixedFileAttachments;
		private List<FileAttachment> relatedFileAttachments;
		/// <summary>
		/// Boundary of the outermost MIME container, shared by the Content-Type header in
		/// SendCBMail and by ToDataStringBody.
		/// </summary>
		private MimeBoundary mimeBoundary;
		HtmlNodeCollection imageNodes = new HtmlNodeCollection();
		private EmailClientCfg cfg;
		TcpClient tcpClient;
		Stream stream;
		StreamReader streamReader;
		/// <summary>
		/// result and resultCode hold the last reply line and its three-digit code, set by
		/// ReadResponse and checked after each command.
		/// </summary>
		string result;
		int resultCode;

		public static int NumberOfEmailsFired;

        IClientObserverEx observer;
		/// <summary>
		/// The lists and boundary are created before the FQDN lookup. If the lookup throws and the
		/// catch swallows it, they still exist and domain stays "localhost".
		/// </summary>
		public SmtpMail() {
			try
			{
				this.mixedFileAttachments = new List<FileAttachment>();
				this.relatedFileAttachments = new List<FileAttachment>();
				this.mimeBoundary = new MimeBoundary();

				this.domain = DnsHelper.GetFQDN();
			}
			catch(Exception)
			{
				// Exception can be thrown if on a non network connected machine
			}
		}
	}
}
